// Stand-in for the Auth Manager SDK (the sign-in service), which cannot be had here.
using System;

namespace Citrix.DeliveryServices.Clients.AuthManager
{
    public class Connection : IDisposable
    {
        private readonly int generation;
        private IntPtr clientWindow;

        internal Connection(int generation)
        {
            this.generation = generation;
        }

        public event UIStatusChangeDelegate OnStatusChanged;

        // Fails with the IPC failure once the Auth Manager this connection was made to has gone.
        internal void CheckAlive()
        {
            if (generation != ConnectionManager.Generation)
            {
                throw new ConnectionException(ConnectionResult.IpcFailure, null);
            }
        }

        internal void ShowLogonWindow()
        {
            OnStatusChanged?.Invoke(this, new UIStatusEventArgs(WindowStatus.ShowWindow, clientWindow));
        }

        public void CancelAllCalls()
        {
            CheckAlive();
        }

        public IAMHttpRequest CreateAMHttpRequest()
        {
            CheckAlive();
            return new AMHttpRequest();
        }

        public void Dispose()
        {
            CheckAlive();
        }

        public RequestContext CreateRequestContext(string url, AuthenticationFlags flags)
        {
            CheckAlive();
            return new RequestContext(this, url);
        }

        public void ClearAllCredentials()
        {
            LogOff();
        }

        public void LogOff()
        {
            lock (ConnectionManager.SyncRoot)
            {
                CheckAlive();
                ConnectionManager.SignedOn.Clear();
            }
        }

        public void LogOffAuthService(string authTokenServiceUrl)
        {
            lock (ConnectionManager.SyncRoot)
            {
                CheckAlive();
                ConnectionManager.SignedOn.Remove(ConnectionManager.ServiceOf(authTokenServiceUrl));
            }
        }

        public LogonStatus GetLogonStatus(string authTokenServiceUrl)
        {
            lock (ConnectionManager.SyncRoot)
            {
                CheckAlive();
                return ConnectionManager.SignedOn.ContainsKey(ConnectionManager.ServiceOf(authTokenServiceUrl))
                    ? LogonStatus.FullyLoggedOn
                    : LogonStatus.NotLoggedOn;
            }
        }

        public AuthenticationResult GenerateTrampolineUrl(string serviceUrl, AuthenticationFlags flags, string optionalReferenceUrl, ref string outTrampolineUrl)
        {
            CheckAlive();
            outTrampolineUrl = optionalReferenceUrl == null
                ? serviceUrl
                : serviceUrl + "?ReferenceUrl=" + Uri.EscapeDataString(optionalReferenceUrl);
            return AuthenticationResult.Success;
        }

        public void SetClientWindow(IntPtr windowHandle)
        {
            CheckAlive();
            clientWindow = windowHandle;
        }

        private sealed class AMHttpRequest : IAMHttpRequest
        {
        }
    }
}
