/*
 * Hands out one process-wide, reference-counted Auth Manager connection and wraps the SDK's global
 * setup and teardown. CreateConnection builds the shared LazyInitAuthManagerConnection once and
 * raises its usage count on every call, and each Dispose on it lowers the count. The wrapper opens
 * the real auto-reconnecting connection only when a forwarding method first needs it. It disposes
 * that connection when the count returns to zero, so the next forwarded call reopens it. All
 * forwarded calls run under the wrapper's lock, and inner StatusChanged events are raised again
 * with the wrapper as sender.
 */
using System;
using Dazzle.Logger;
using Citrix.DeliveryServices.Clients.AuthManager;

namespace Dazzle.Model.Authentication
{
    public static class AuthManager
    {
        static readonly object lockObject = new object();
        static LazyInitAuthManagerConnection sharedConnection;

        /// <summary>
        /// Any exception is logged rather than rethrown, so startup continues even when the SDK
        /// fails to initialise.
        /// </summary>
        public static void Initialise()
        {
            try
            {
                Tracer.AuthMan.AOLogImportantInfo("Initialising AuthManager");
                ConnectionManager.Initialize();
            }
            catch (Exception exception)
            {
                Tracer.AuthMan.Error(exception, "The Auth Manager SDK {0} class failed to initialise. Possibly Auth Manager is not installed.", typeof(ConnectionManager));
            }
        }
        public static void Uninitialise()
        {
            try
            {
                ConnectionManager.Uninitialize();
            }
            catch (Exception exception)
            {
                Tracer.AuthMan.Error(exception, "Failed to uninitialise " + typeof(ConnectionManager));
            }
        }

        /// <summary>
        /// Double-checked locking: the unlocked null test skips the lock once the wrapper exists,
        /// and the second test inside the lock stops two racing threads from each creating one.
        /// Every caller gets the same instance.
        /// </summary>
        public static IAuthManagerConnection CreateConnection()
        {
            if (sharedConnection == null)
            {
                lock (lockObject)
                {
                    if (sharedConnection == null)
                    {
                        // Only a factory is stored here; no Auth Manager connection is opened
                        // until a method on the wrapper calls EnsureConnection.
                        sharedConnection = new LazyInitAuthManagerConnection(() => new AutoReconnectingAuthManagerConnection());
                    }
                }
            }
            // Each returned reference counts as one user and is balanced by one Dispose. For
            // example, two CreateConnection calls give Usage 2, and only the second Dispose
            // releases the inner connection.
            sharedConnection.IncreaseUsage();
            return sharedConnection;
        }
    }
    public class LazyInitAuthManagerConnection : IAuthManagerConnection, IDisposable
    {
        private readonly object lockObject = new object();
        private readonly Func<IAuthManagerConnection> _internalCtor;
        IAuthManagerConnection _internal;
        private static int _id;
        private int id = _id++;
        int Usage;

        public LazyInitAuthManagerConnection(Func<IAuthManagerConnection> internalCtor)
        {
            _internalCtor = internalCtor;
        }

        /// <summary>
        /// The forwarding methods already hold lockObject when they call this. Monitor locks are
        /// reentrant, so the same thread takes the inner lock again without blocking.
        /// </summary>
        private void EnsureConnection()
        {
            if (_internal == null)
            {
                lock (lockObject)
                {
                    if (_internal == null)
                    {
                        _internal = _internalCtor();
                        // The handler is subscribed once per inner connection. DecreaseUsage
                        // unsubscribes it before disposing, so a recreated connection gets exactly
                        // one handler.
                        _internal.StatusChanged += OnInternalStatusChanged;
                    
                    }
                }
            }
        }

        public event UIStatusChangeDelegate StatusChanged;
        
        public void IncreaseUsage()
        {
            lock (lockObject)
            {
                Usage++;
                Tracer.AuthMan.Trace("LazyInitAuthManagerConnection, IncreaseUsage Usage = {0}", Usage);
            }
        }
        public void DecreaseUsage()
        {
            lock (lockObject)
            {
                Usage--;
                Tracer.AuthMan.Trace("LazyInitAuthManagerConnection, DecreaseUsage Usage = {0}", Usage);
                // Teardown happens only when the count lands exactly on zero and a connection is
                // open. A later forwarding call still reopens the connection through
                // EnsureConnection, whatever the count.
                if (Usage == 0 && _internal != null)
                {
                    _internal.StatusChanged -= OnInternalStatusChanged;
                    _internal.Dispose();
                    _internal = null;
                }
            }
        }

        private void OnInternalStatusChanged(object sender, UIStatusEventArgs eventargs)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null test and the call cannot cause a null invocation.
            UIStatusChangeDelegate dlg = StatusChanged;
            if (dlg != null)
            {
                dlg(this, eventargs);
            }
        }

        public void ClearAllCredentials()
        {
            lock (lockObject)
            {
                EnsureConnection();
                _internal.ClearAllCredentials();
            }
        }

        public IAuthRequestContext CreateRequestContext(string url, string displayName, AuthenticationFlags authenticationFlags)
        {
            lock (lockObject)
            {
                EnsureConnection();
                return _internal.CreateRequestContext(url, displayName, authenticationFlags);
            }
        }

        public void LogOff()
        {
            lock (lockObject)
            {
                EnsureConnection();
                _internal.LogOff();
            }
        }

        public void LogOffAuthService(string authTokenServiceUrl)
        {
            lock (lockObject)
            {
                EnsureConnection();
                _internal.LogOffAuthService(authTokenServiceUrl);
            }
        }

        public bool IsLoggedOnToAuthService(string authTokenServiceUrl)
        {
            lock (lockObject)
            {
                EnsureConnection();
                return _internal.IsLoggedOnToAuthService(authTokenServiceUrl);
            }
        }

        public AuthenticationResult GenerateTrampolineUrl(string serviceUrl, AuthenticationFlags authenticationFlags, string optionalReferenceUrl, ref string outTrampolineUrl)
        {
            lock (lockObject)
            {
                EnsureConnection();
                return _internal.GenerateTrampolineUrl(serviceUrl, authenticationFlags, optionalReferenceUrl, ref outTrampolineUrl);
            }
        }
        public void Dispose()
        {
            DecreaseUsage();
        }

        public void CancelAllCalls()
        {
            lock (lockObject)
            {
                EnsureConnection();
                _internal.CancelAllCalls();
            }
        }

        public IAMHttpRequest CreateAMHttpRequest()
        {
            lock (lockObject)
            {
                EnsureConnection();
                return _internal.CreateAMHttpRequest();
            }
        }

        public void SetClientWindow(IntPtr windowHandle)
        {
            lock (lockObject)
            {
                EnsureConnection();
                _internal.SetClientWindow(windowHandle);
            }
        }
    }
}
