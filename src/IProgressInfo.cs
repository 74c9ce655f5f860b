using System.ComponentModel;

namespace Dazzle.Model {
    /// <summary>An interface for objects that hold progress information for UI controls.</summary>
    public interface IProgressInfo : INotifyPropertyChanged, IDbDump {
        JobType Job { get; }
        double Percentage { get; }
        bool InProgress { get; }
        ProgressErrorType ErrorType { get; }

        /// <summary>Provides a method to reset all the error in Job.</summary>
        void CancelAllErrors();

        /// <summary>Provides a method to get only the status and not retry error from a Job</summary>
        void CancelAllErrorsStatusOnly();
        void Retry();
        void Cancel();
    }
}
