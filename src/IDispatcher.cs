using System;
using System.Threading;
using System.Windows.Threading;

namespace Dazzle.Model {
    /// <summary>
    /// The interface is the abstraction of the System.Windows.Threading.Dispatcher class.
    /// The interface methods have the same signature and semantics as the methods of the abstracted Dispatcher class. 
    /// The purpose of this interface is to allow mocking the Dispatcher class by way of the corresponding mock objects.
    /// </summary>
    public interface IDispatcher {
        Thread Thread { get; }

        System.Windows.Threading.Dispatcher DispatcherObject { get; }

        void Invoke(Action a);
        object Invoke(Delegate method);
        object Invoke(Delegate method, object arg);
        bool CheckAccess();
    }
}
