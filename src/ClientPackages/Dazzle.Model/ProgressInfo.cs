/*
 * Defines the progress contract (job type, percentage, running flag, error kind, and retry, cancel
 * and error-clearing actions) plus two implementations that run no real job. NullProgressInfo is
 * one shared instance that reports nothing in progress and ignores every action.
 * DummyProgressInfo, once Run is called, moves its percentage from 1 to 100 on a dispatcher timer
 * and raises PropertyChanged so bound views update.
 */
using System.ComponentModel;
using System;
using System.Windows.Threading;
using System.Xml;

namespace Dazzle.Model
{
    public enum JobType
    {
        None,
        Install
    }

    /// <summary>
    /// With None as the only member, IsError is false for every named value.
    /// </summary>
    public enum ProgressErrorType
    {
        None
    }

    public static class ProgressErrorTypeExtensions
    {
        public static bool IsError(this ProgressErrorType type)
        {
            return type != ProgressErrorType.None;
        }
    }

    /// <summary>
    /// Progress info interface. Placed here so that ITempFileGarbageCollector could
    /// depend on it without creating an upper-layer dependency.
    /// </summary>
    public interface IProgressInfo : INotifyPropertyChanged, IDbDump
    {
        JobType Job { get; }
        double Percentage { get; }
        bool InProgress { get; }
        ProgressErrorType ErrorType { get; }
        void CancelAllErrors();
        void CancelAllErrorsStatusOnly();
        void Retry();
        void Cancel();
    }

    /// <summary>
    /// Null implementation of ProgressInfo. Use this instead of `null' when you require an IProgressInfo instance.
    /// </summary>
    /// <remarks>
    /// Copied from EE as is.
    /// </remarks>
    public class NullProgressInfo : ObservableBase, IProgressInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Built once during type initialization; the constructor is private, so Singleton is the
        /// only way to obtain it.
        /// </summary>
        private static readonly IProgressInfo Instance = new NullProgressInfo();

        public static IProgressInfo Singleton => Instance;

        private NullProgressInfo()
        {
        }

        public JobType Job => JobType.None;
        public double Percentage => 0;
        public bool InProgress => false;
        public ProgressErrorType ErrorType => ProgressErrorType.None;

        public void CancelAllErrors()
        {
        }

        public void CancelAllErrorsStatusOnly()
        {
        }

        public void Retry()
        {
        }

        public void Cancel()
        {
        }

        /// <summary>
        /// Writes a NullProgressInfo element under parent and fills it through DbDumpSelf; no child
        /// objects exist.
        /// </summary>
        public override void DbDumpChild(XmlElement parent, string options)
        {
            /* no children */
            XmlElement dispProgressInfo = Utils.AppendChild(parent, "NullProgressInfo");
            DbDumpSelf(dispProgressInfo, options);
        }
    }

    /// <summary>
    /// Dummy implementation of DummyProgressInfo.  Use this instead of `null` when you require an IProgressInfo instance.
    /// </summary>
    /// <remarks>
    /// Copied from EE as is.
    /// </remarks>
    public class DummyProgressInfo : IProgressInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Percentage and timer live on the instance, so Run on Singleton changes what every holder
        /// of Singleton sees.
        /// </summary>
        public static readonly DummyProgressInfo Singleton = new DummyProgressInfo();

        /// <summary>
        /// Starts at 0, so InProgress is already true before Run is first called.
        /// </summary>
        private double percentage;
        private DispatcherTimer timer;

        public void Run()
        {
            // The timer is created on the first Run and reused, so a later Run restarts from 1
            // without attaching a second Tick handler.
            if (timer == null)
            {
                // A DispatcherTimer ticks on the dispatcher of the creating thread, so Run must be
                // called on a thread whose dispatcher is running.
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(100);
                timer.Tick += new EventHandler(timer_Tick);
            }
            percentage = 1;
            OnPropertyChanged("Percentage");
            OnPropertyChanged("InProgress");
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Each 100 ms tick adds 5: starting from 1 the value goes 6, 11, …, 96, then 101,
            // which is clamped to 100 on the 20th tick, about two seconds after Run.
            percentage += 5;
            if (percentage >= 100)
            {
                timer.Stop();
                percentage = 100;
                OnPropertyChanged("InProgress");
            }
            OnPropertyChanged("Percentage");
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public JobType Job => JobType.Install;
        public double Percentage => percentage;
        public bool InProgress => percentage < 100.0;
        public ProgressErrorType ErrorType => ProgressErrorType.None;
        public event PropertyChangedEventHandler PropertyChanged;

        public void CancelAllErrors()
        {
        }

        public void CancelAllErrorsStatusOnly()
        {
        }

        public void Retry()
        {
        }

        public void Cancel()
        {
        }

        public void DbDumpChild(XmlElement parent, string options)
        {
        }

        public void DbDumpSelf(XmlElement self, string options)
        {
        }
    }
}
