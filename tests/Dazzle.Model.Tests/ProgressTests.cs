/*
 * Exercises the progress types. The null progress object must dump its state as XML, the dummy
 * progress object must run to completion on the WPF dispatcher, and the dispatcher wrapper must
 * report access only for the thread it is bound to.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using System.Xml;
using Xunit;

namespace Dazzle.Model.Tests
{
    public class ProgressTests
    {
        [Fact]
        public void NullProgressInfoDumpsItself()
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement("Root");
            document.AppendChild(root);

            // The dump appears as a child element named after the type, with Job, Percentage and
            // InProgress written as attribute strings.
            NullProgressInfo.Singleton.DbDumpChild(root, "");

            var dumped = (XmlElement)root.SelectSingleNode("NullProgressInfo");
            Assert.Equal("None", dumped.GetAttribute("Job"));
            Assert.Equal("0", dumped.GetAttribute("Percentage"));
            Assert.Equal("False", dumped.GetAttribute("InProgress"));
            Assert.False(ProgressErrorType.None.IsError());
            Assert.True(((ProgressErrorType)1).IsError());
        }

        [Fact]
        public void DummyProgressInfoRunsToTheEndOnTheDispatcher()
        {
            DummyProgressInfo progress = DummyProgressInfo.Singleton;
            var changed = new List<string>();
            // The frame keeps the nested message loop pumping until a property change reports
            // InProgress as false.
            var frame = new DispatcherFrame();
            progress.PropertyChanged += (sender, e) =>
            {
                changed.Add(e.PropertyName);
                frame.Continue = progress.InProgress;
            };
            // Without this timer, a progress that never finishes would hang the test; after 20
            // seconds the frame is released and the asserts fail instead.
            var timeout = new DispatcherTimer { Interval = TimeSpan.FromSeconds(20) };
            timeout.Tick += (sender, e) => frame.Continue = false;
            timeout.Start();

            progress.Run();
            // Run only starts the work, so InProgress is already true before the dispatcher pumps.
            Assert.True(progress.InProgress);
            Dispatcher.PushFrame(frame);
            timeout.Stop();

            Assert.Equal(100, progress.Percentage);
            Assert.False(progress.InProgress);
            Assert.Equal(2, changed.FindAll(name => name == "InProgress").Count);
            Assert.Equal(JobType.Install, progress.Job);
        }

        [Fact]
        public void CurrentDispatcherWrapperBelongsToTheThreadThatFirstTouchedIt()
        {
            IDispatcher dispatcher = CurrentDispatcherWrapper.Instance;
            Assert.Same(Thread.CurrentThread, dispatcher.Thread);
            Assert.Same(Dispatcher.CurrentDispatcher, dispatcher.DispatcherObject);
            Assert.True(dispatcher.CheckAccess());

            bool otherThreadHasAccess = true;
            // The other thread reads the same shared Instance, which stays bound to the test
            // thread, so its CheckAccess returns false.
            var other = new Thread(() => otherThreadHasAccess = CurrentDispatcherWrapper.Instance.CheckAccess());
            other.Start();
            other.Join();
            Assert.False(otherThreadHasAccess);
        }
    }
}
