using System;
using Citrix.DeliveryServices.Clients.AuthManager;
using Dazzle.BaseClassLibrary.IO;
using Dazzle.Logger;

namespace Dazzle.Model.Authentication {
    /// <summary>
    /// This class is a wrapper for the Connection class (from AuthManager) and public since it is used in the GatewayFactory class.
    /// This class can also be used to log all exceptions, trace problem soures etc.
    /// </summary>
    public sealed class TracedAuthManagerConnection : IAuthManagerConnection {
        /// <summary>
        /// A single shared instance. Its Dispose does nothing, so disposing it any number of times
        /// has no effect.
        /// </summary>
        public static readonly IAuthManagerConnection Null = new NullAuthManagerConnection();

        private readonly Connection connection;

        /// <summary>
        /// No null check is made; a null connection throws NullReferenceException on the
        /// subscription below. Use Null for the no-connection case.
        /// </summary>
        public TracedAuthManagerConnection(Connection connection) {
            this.connection = connection;

            // This subscription is undone in Dispose. Without that, the connection keeps a
            // reference to this wrapper through the handler.
            connection.OnStatusChanged += OnStatusChanged;
        }

        /// <summary>
        /// IAuthManagerConnection event indicating a status change.  Chains calls to AuthManager Connection.OnStatusChanged but may send null event args.
        /// </summary>
        public event UIStatusChangeDelegate StatusChanged;

        /// <summary>
        /// Calls the AuthManager connection CancelAllCalls method.
        /// </summary>
        public void CancelAllCalls() {
            connection.CancelAllCalls();
        }

        /// <summary>
        /// Calls the AuthManager connection CreateAMHttpRequest method.
        /// </summary>
        /// <returns></returns>
        public IAMHttpRequest CreateAMHttpRequest() {
            return connection.CreateAMHttpRequest();
        }

        /// <summary>
        /// Disposes the IAuthManagerConnection object.
        /// Dispose should be called when you are finished using the IAuthManagerConnection.
        /// </summary>
        public void Dispose() {
            try {
                Tracer.AuthMan.Trace("Disposing AuthManager connection");

                // Unsubscribes before disposing, so no status change raised during teardown
                // reaches this wrapper or its subscribers.
                connection.OnStatusChanged -= OnStatusChanged;
                connection.Dispose();

                Tracer.AuthMan.Trace(TraceKind.Information, "Disposed AuthManager connection");
            }
            catch (ConnectionException ce) {
                Tracer.AuthMan.Trace(@"Dispose threw a {0} with reason ""{1}"" and message ""{2}""", ce.GetType(), ce.ReasonForFailure, ce.Message);
                throw;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("Dispose threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Creates an IAuthRequestContext to use in making HTTP web requests.
        /// As part of creating an AuthManager RequestContext, it will probably try to talk to local LoginConsent process, which involves spawning processes.
        /// Callers should not hold any locks while calling this method.
        /// </summary>
        /// <param name="url">The service url to make the request to.</param>
        /// <param name="displayName"></param>
        /// <param name="authenticationFlags"></param>
        /// <returns></returns>
        public IAuthRequestContext CreateRequestContext(string url, string displayName, AuthenticationFlags authenticationFlags) {
            try {
                Tracer.AuthMan.Trace(TraceKind.InternalTrace, @"Creating AuthManager request context to ""{0}"" under name ""{1}"" with flags ""{2}""...", url, displayName, authenticationFlags.ToString());
                // The returned context is wrapped in a TracedAuthRequestContext. displayName is
                // only traced and is not passed to the connection.
                var authManagerRequestContext = new TracedAuthRequestContext(connection.CreateRequestContext(url, authenticationFlags));
                Tracer.AuthMan.Trace(TraceKind.Information, "Created AuthManager request context");

                return authManagerRequestContext;
            }
            catch (ConnectionException ce) {
                Tracer.AuthMan.Trace(TraceKind.InternalTrace, @"CreateRequestContext threw a {0} with reason ""{1}"" and message ""{2}""", ce.GetType(), ce.ReasonForFailure, ce.Message);
                throw;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace(TraceKind.InternalTrace, "CreateRequestContext threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Calls the AuthManager connection ClearAllCredentials method but traces it.
        /// </summary>
        public void ClearAllCredentials() {
            try {
                Tracer.AuthMan.Trace("Clearing AuthManager credentials");

                connection.ClearAllCredentials();

                Tracer.AuthMan.Trace(TraceKind.Information, "Cleared AuthManager credentials");
            }
            catch (ConnectionException ce) {
                Tracer.AuthMan.Trace(@"ClearAllCredentials threw a {0} with reason ""{1}"" and message ""{2}""", ce.GetType(), ce.ReasonForFailure, ce.Message);
                throw;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("ClearAllCredentials threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Calls the AuthManager connection LogOff method but traces it.
        /// </summary>
        public void LogOff() {
            try {
                Tracer.AuthMan.Trace("Logging off AuthManager");

                connection.LogOff();

                Tracer.AuthMan.Trace(TraceKind.Information, "Logged off AuthManager");
            }
            catch (ConnectionException ce) {
                Tracer.AuthMan.Trace(@"LogOff threw a {0} with reason ""{1}"" and message ""{2}""", ce.GetType(), ce.ReasonForFailure, ce.Message);
                throw;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("LogOff threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Calls the AuthManager connection LogOffAuthService method but traces it.
        /// </summary>
        public void LogOffAuthService(string authTokenServiceUrl) {
            try {
                Tracer.AuthMan.Trace("Logging off AuthManager for {0}", authTokenServiceUrl);

                connection.LogOffAuthService(authTokenServiceUrl);

                Tracer.AuthMan.Trace(TraceKind.Information, "Logged off AuthManager for {0}", authTokenServiceUrl);
            }
            catch (ConnectionException ce) {
                Tracer.AuthMan.Trace(@"LogOff threw a {0} with reason ""{1}"" and message ""{2}""", ce.GetType(), ce.ReasonForFailure, ce.Message);
                throw;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("LogOff threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Check if the active session is allowed to connect to the storefront server
        /// </summary>
        /// <param name="authTokenServiceUrl"></param>
        /// <returns></returns>
        public bool IsLoggedOnToAuthService(string authTokenServiceUrl) {
            try {
                Tracer.AuthMan.Error("Checking if we have a vaild token for storefront server.");

                var result = connection.GetLogonStatus(authTokenServiceUrl);

                // Both full and partial logon count as logged on. Every other status returns
                // false.
                return (result == LogonStatus.FullyLoggedOn || result == LogonStatus.PartiallyLoggedOn);
            }
            catch (ConnectionException ce) {
                Tracer.AuthMan.Trace(@"IsLoggedOnToAuthService threw a {0} with reason ""{1}"" and message ""{2}""", ce.GetType(), ce.ReasonForFailure, ce.Message);
                throw;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("IsLoggedOnToAuthService threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Responds to AuthManager connection's OnStatusChanged event.  Logs the event, handles raising the filter, and chains to invocation list if applicable.
        /// </summary>
        /// <param name="sender">See the OnStatusChanged event handler in the AuthManager connection (sender is the AuthManager connection object).</param>
        /// <param name="eventargs">See the OnStatusChanged event handler in the AuthManager connection (eventargs is a UIStatusEventArgs object).</param>
        private void OnStatusChanged(object sender, UIStatusEventArgs eventargs) {
            Tracer.AuthMan.Trace("AuthManager UI status changed to {0} with window handle {1}", eventargs.Status, eventargs.WindowHandle);

            // LoginConsent is waiting for the target process to strictly become new remote window foreground, to complete its logic in ShowLoginWindow.
            if (eventargs.Status == WindowStatus.ShowWindow) {
                // Window failures are traced and swallowed so that subscribers at the end of this
                // handler are still notified.
                try {
                    var parent = NativeMethodsWrapper.GetParent(eventargs.WindowHandle);
                    if (parent == IntPtr.Zero || !NativeMethodsWrapper.IsWindow(parent) || !NativeMethodsWrapper.IsWindowVisible(parent) || NativeMethodsWrapper.IsIconic(parent)) {
                        // SWP_NOMOVE and SWP_NOSIZE make the zero position and size arguments
                        // ignored, so only the Z order changes, to the top.
                        NativeMethodsWrapper.SetWindowPos(eventargs.WindowHandle, NativeMethodsWrapper.HWND_TOP, 0, 0, 0, 0, (uint)NativeMethodsWrapper.WindowPosFlags.SWP_NOMOVE | (uint)NativeMethodsWrapper.WindowPosFlags.SWP_NOSIZE);
                    }
                }
                catch (Exception e) {
                    Tracer.AuthMan.Trace(TraceKind.Error, "Exception ocurred in OnStatusChanged {0}", e.Message);
                }
            }

            // Forwards the original event args, but the sender becomes this wrapper rather than
            // the AuthManager connection. With no subscribers, nothing is raised.
            StatusChanged?.Invoke(this, eventargs);
        }

        /// <summary>
        /// Calls the AuthManager connection GenerateTrampolineUrl method but traces it.
        /// </summary>
        /// <param name="serviceUrl">Contains a URL. AuthManager will find the service object that this URL belongs to.</param>
        /// <param name="authenticationFlags">Flags used to modify how credentials are collected.</param>
        /// <param name="optionalReferenceUrl">Contains a reference URL to be sent to Gateway.</param>
        /// <param name="outTrampolineUrl">Returns the new URL, which should be used instead of the URL that was originally passed to AuthManager.</param>
        /// <returns>Returns AuthenticationResult for success or failure.</returns>
        public AuthenticationResult GenerateTrampolineUrl(string serviceUrl, AuthenticationFlags authenticationFlags, string optionalReferenceUrl, ref string outTrampolineUrl) {
            // This initial value is never returned, because every catch below rethrows.
            AuthenticationResult result = 0;

            try {
                Tracer.AuthMan.Trace("Generate AuthMan Trampoline Url");

                // outTrampolineUrl is passed through by ref, so whatever the connection writes is
                // seen by the caller.
                result = connection.GenerateTrampolineUrl(serviceUrl, authenticationFlags, optionalReferenceUrl, ref outTrampolineUrl);

                Tracer.AuthMan.Trace(TraceKind.Information, "AuthMan Trampoline Url generated");
            }
            catch (ConnectionException ce) {
                Tracer.AuthMan.Trace(@"GenerateTrampolineUrl threw a {0} with reason ""{1}"" and message ""{2}""", ce.GetType(), ce.ReasonForFailure, ce.Message);
                throw;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("GenerateTrampolineUrl threw an exception: {0}", exception.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Calls the AuthManager connection SetClientWindow method but traces it.
        /// </summary>
        /// <param name="windowHandle">The WindowHandle of the ICA client.</param>
        public void SetClientWindow(IntPtr windowHandle) {
            try {
                Tracer.AuthMan.Trace("SetClientWindow for Handle: {0}", windowHandle);

                connection.SetClientWindow(windowHandle);

                Tracer.AuthMan.Trace(TraceKind.Information, "SetClientWindow done for Handle: {0}", windowHandle);
            }
            catch (ConnectionException ce) {
                Tracer.AuthMan.Trace(@"SetClientWindow threw a {0} with reason ""{1}"" and message ""{2}""", ce.GetType(), ce.ReasonForFailure, ce.Message);
                throw;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("SetClientWindow threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Null_Object variable for the IAuthManagerConnection.
        /// Used by other classes to provide null behavior without using null checks
        /// before making calls to the AuthManager connection.
        /// </summary>
        private sealed class NullAuthManagerConnection : IAuthManagerConnection {
            /// <summary>
            /// Handlers are discarded on add, so subscribers to the null connection never receive a
            /// status change.
            /// </summary>
            public event UIStatusChangeDelegate StatusChanged { add { } remove { } }

            public void Dispose() {}

            /// <summary>
            /// Unlike the other null members, this one throws instead of returning a default. The
            /// exception is a ConnectionException with NullObject, so callers' existing
            /// ConnectionException handling also covers the missing connection.
            /// </summary>
            public IAuthRequestContext CreateRequestContext(string url, string displayName, AuthenticationFlags authenticationFlags) {
                Tracer.AuthMan.Trace("Couldn't create AuthManager.RequestContext because the connection is null.");
                throw new ConnectionException(ConnectionResult.NullObject, null);
            }

            public void ClearAllCredentials() {
                Tracer.AuthMan.Error("Couldn't clear AuthManager credentials because the connection is null.");
            }

            public void LogOff() {
                Tracer.AuthMan.Error("Couldn't log off AuthManager because the connection is null.");
            }

            public void LogOffAuthService(string url) {
                Tracer.AuthMan.Error("Couldn't log off AuthManager because the connection is null.");
            }

            /// <summary>
            /// Reports "not logged on" rather than failing.
            /// </summary>
            public bool IsLoggedOnToAuthService(string authTokenServiceUrl) {
                Tracer.AuthMan.Error("Couldn't check if logged onto AuthManager because the connection is null.");

                return false;
            }

            /// <summary>
            /// Leaves outTrampolineUrl unchanged and reports InternalError, so callers must check
            /// the result before using the URL.
            /// </summary>
            public AuthenticationResult GenerateTrampolineUrl(string serviceUrl, AuthenticationFlags authenticationFlags, string optionalReferenceUrl, ref string outTrampolineUrl) {
                Tracer.AuthMan.Error("Couldn't generate AuthManager TrampolineUrl because the connection is null.");

                return AuthenticationResult.InternalError;
            }

            public void CancelAllCalls() {
                Tracer.AuthMan.Error("Couldn't cancel AuthManager calls because the connection is null.");
            }

            /// <summary>
            /// Returns null, so callers of CreateAMHttpRequest must handle a null request when this
            /// object is in use.
            /// </summary>
            public IAMHttpRequest CreateAMHttpRequest() {
                Tracer.AuthMan.Error("Couldn't create request  because the connection is null.");

                return null;
            }

            public void SetClientWindow(IntPtr windowHandle) {
                Tracer.AuthMan.Error("Couldn't Set Client Window because the connection is null.");
            }
        }
    }
}
