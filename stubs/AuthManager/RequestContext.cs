// Stand-in for the Auth Manager SDK (the sign-in service), which cannot be had here.
using System;
using System.Collections.Generic;

namespace Citrix.DeliveryServices.Clients.AuthManager
{
    public class RequestContext : IDisposable
    {
        private readonly Connection connection;
        private readonly string url;
        private bool disposed;

        internal RequestContext(Connection connection, string url)
        {
            this.connection = connection;
            this.url = url;
        }

        private void CheckUsable()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(RequestContext));
            }

            connection.CheckAlive();
        }

        public void Dispose()
        {
            disposed = true;
        }

        /// <summary>The cookie header of this context's service once it is signed on; none before.</summary>
        public string[] GetHeaders()
        {
            lock (ConnectionManager.SyncRoot)
            {
                CheckUsable();
                string token;
                return ConnectionManager.SignedOn.TryGetValue(ConnectionManager.ServiceOf(url), out token)
                    ? new[] { "Cookie: AuthToken=" + token }
                    : new string[0];
            }
        }

        public string GetTranslatedUrl()
        {
            CheckUsable();
            return url;
        }

        /// <summary>Signs the service on, showing the logon window where it was not signed on yet.</summary>
        public AuthenticationResult Prepare2()
        {
            bool signOn;
            lock (ConnectionManager.SyncRoot)
            {
                CheckUsable();
                signOn = !ConnectionManager.SignedOn.ContainsKey(ConnectionManager.ServiceOf(url));
            }

            if (signOn)
            {
                connection.ShowLogonWindow();
                lock (ConnectionManager.SyncRoot)
                {
                    ConnectionManager.SignedOn[ConnectionManager.ServiceOf(url)] = Guid.NewGuid().ToString("N");
                }
            }

            return AuthenticationResult.Success;
        }

        public void ReportHttpResponse(uint responseStatus, IEnumerable<string> headers)
        {
            CheckUsable();
        }

        public void ReportHttpFailure(HttpFailureReason failReason)
        {
            CheckUsable();
        }

        public void SetReferenceUrl(string referenceUrl)
        {
            CheckUsable();
        }
    }
}
