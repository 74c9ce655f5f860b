using System;
using System.Threading;
using System.Windows.Threading;

namespace Dazzle.Model
{
    /// <summary>Dispatcher is a sealed class; hence we have to write a wrapper implementing the
    /// same interface, to allow us to mock out dependencies.
    /// This implementation can be used for the "real" Dispatcher.</summary>
    public interface IDispatcher
    {
        /// <summary>converted from Dispatcher property</summary>
        Thread Thread { get; }

        /// <summary>represents the actual (sealed) Dispatcher</summary>
        Dispatcher DispatcherObject { get; }

        /// <summary>wraps Invoke(Action) method</summary>
        void Invoke(Action callback);

        /// <summary>wraps Invoke(Delegate) method</summary>
        object Invoke(Delegate method);

        /// <summary>wraps Invoke(Delegate, object) method</summary>
        object Invoke(Delegate method, object arg);

        /// <summary>converted from Dispatcher method of same name</summary>
        bool CheckAccess();
    }

    /// <summary>current implentation of IDispatcher: a very straight-forward wrapper of
    /// Windows Dispatcher indirectly accessed through Dispatcher.CurrentDispatcher
    /// as a singleton.
    /// If only this version was used, in theory we could simply use the Dispatcher class
    /// directly, but I wanted to stick to the original architectural brief with the
    /// interface and a wrapper that implements it.</summary>
    public class CurrentDispatcherWrapper : IDispatcher
    {
        /// <summary>IDispatcher property; converted from Dispatcher of the same name</summary>
        public Thread Thread => DispatcherObject.Thread;

        /// <summary>wraps object in singleton pattern</summary>
        public static readonly IDispatcher Instance = new CurrentDispatcherWrapper();

        /// <summary>converted from Dispatcher method of same name</summary>
        public void Invoke(Action a) => DispatcherObject.Invoke(a);

        /// <summary>converted from Dispatcher method of same name</summary>
        public object Invoke(Delegate method) => DispatcherObject.Invoke(method);

        /// <summary>converted from Dispatcher method of same name</summary>
        public object Invoke(Delegate method, object arg) => DispatcherObject.Invoke(method, arg);

        /// <summary>converted from Dispatcher method of same name</summary>
        public bool CheckAccess() => DispatcherObject.CheckAccess();

        /// <summary>IDispatcher property; represents sealed Dispatcher</summary>
        public Dispatcher DispatcherObject { get; private set; }

        /// <summary>private constructor</summary>
        CurrentDispatcherWrapper()
        {
            DispatcherObject = Dispatcher.CurrentDispatcher;
        }
    }
}
