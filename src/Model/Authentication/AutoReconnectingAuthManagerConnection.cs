namespace Dazzle.Model.Authentication
{
   using System;
   using System.Threading;
   using Dazzle.Logger;
   using Citrix.DeliveryServices.Clients.AuthManager;

   /// <summary>
   /// Creates an Auth Manager connection, then one which spontaneously reconnects the API (but not the Auth Manager process)
   /// if a call fails due to 65528 (the 'IPC' error).  This is to allow scenarios where the Console ui, running as administrator,
   /// talks to an Auth Manager service running under 'Local Service'.
   /// </summary>
   public sealed class AutoReconnectingAuthManagerConnection : IAuthManagerConnection
   {
        // Access MUST be synchronized with lockObject  
        IAuthManagerConnection currentConnection;
        public AutoReconnectingAuthManagerConnection()
           : this(CreateTracedAuthManagerConnection)
        {
        }

        readonly object lockObject = new object();

        public AutoReconnectingAuthManagerConnection(Func<IAuthManagerConnection> createConnection)
        {
            this.createConnection = createConnection;
            CreateNewConnection();
        }

        void CreateNewConnection()
        {
            lock (lockObject)
            {
                // Unwire ourselves to stop propagating events 
                if (currentConnection != null)
                    currentConnection.StatusChanged -= OnStatusChanged;

                currentConnection = createConnection();
                currentConnection.StatusChanged += OnStatusChanged;
            }
        }

        void OnStatusChanged(object sender, UIStatusEventArgs eventargs)
        {
            UIStatusChangeDelegate dlg = StatusChanged;
            if (dlg != null)
                dlg(this, eventargs);
        }

        static IAuthManagerConnection CreateTracedAuthManagerConnection()
        {
            String strRetries = null;
            String strRetryDelaySeconds = null;
            uint retriesDefault = 24;
            uint retryDelayDefault = 15;  // seconds

            try
            {
                // check for retries and retry delay settings
                using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Citrix\Dazzle", false))
                {
                    if (subKey != null)
                    {
                        strRetries = (string)subKey.GetValue(@"AuthManagerCreateConnectionRetries", null);
                        if (strRetries != null)
                            // The registry value exists
                            retriesDefault = uint.Parse(strRetries);

                        if (retriesDefault > 0)
                        {
                            // Only check for delay time setting if retries value is not zero.
                            strRetryDelaySeconds = (string)subKey.GetValue(@"AuthManagerCreateConnectionRetryDelaySeconds", null);
                            if (strRetryDelaySeconds != null)
                                // The registry value exists
                                retryDelayDefault = uint.Parse(strRetryDelaySeconds);
                        }
                    }
                }
            }
            catch (Exception oException)
            {
                // Just log a message and continue with the defaults.  Don't want failure to read this key to interfere with creating the connection.
                Tracer.AuthMan.Error(oException, "ERROR.  Accessing AuthManagerCreateConnectionRetries registry key.");
            }

            Tracer.AuthMan.Trace("AuthManager retries: {0}. Seconds delay between retries: {1}.", retriesDefault.ToString(), retryDelayDefault.ToString());

            uint retries = 0;
            while (retries < 1 + retriesDefault)
            {
                try
                {
                    String id = MakeIDBasedOnProcess();
                    Tracer.AuthMan.Trace("Creating AuthManager connection.  Attempt {0}.", retries.ToString());
                    Connection authConnection = ConnectionManager.CreateConnection(id);
                    Tracer.AuthMan.Trace(TraceKind.Information, "Successfully Created AuthManager connection");
                    return new TracedAuthManagerConnection(authConnection);
                }
                catch (Exception exception)
                {
                    Tracer.AuthMan.Error(
                       exception,
                       "The Auth Manager SDK {0} class threw an exception and did not provide a connection.",
                       typeof(ConnectionManager));
                }

                // put a delay here if it's not the last time through
                if (retries < retriesDefault)
                {
                    Thread.Sleep((int)(retryDelayDefault * 1000));
                }
                retries++;
            }

            // Since we got here, creating a connection failed so log a message and return the null connection.
            Tracer.AuthMan.Error(
               "The Auth Manager SDK {0} class failed to return a connection. Possibly Auth Manager is not installed.",
               typeof(ConnectionManager));

            return TracedAuthManagerConnection.Null;
        }

        // generates an ID based on the process
        static String MakeIDBasedOnProcess()
        {
            System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();

            return process.ProcessName + "-" + process.Id;
        }

        #region IAuthManager2ConnectionInternal Members

        //IDisposable.Dispose
        public void Dispose()
        {
           lock (lockObject)
           {
              try
              {
                  if (currentConnection != null)
                  {
                      currentConnection.Dispose();
                  }
              }
              catch (Exception exception)
              {
                 // This is so expected at shutdown (eg IPC_FAILURE), just log a message at debug
                 Tracer.AuthMan.UninterestingError(exception, "Dispose failed (ignore)");
              }
           }
        }

        public void ClearAllCredentials()
        {
            WithNewConnectionAndRetryOnIpcException(connection => connection.ClearAllCredentials());
        }

        public IAuthRequestContext CreateRequestContext(
            string url,
            string displayName,
            AuthenticationFlags authenticationFlags)
        {
            IAuthRequestContext newContext = null;
            WithNewConnectionAndRetryOnIpcException(connection => newContext = connection.CreateRequestContext(url, displayName, authenticationFlags));
            return newContext;
        }

        public void LogOff()
        {
            WithNewConnectionAndRetryOnIpcException(connection => connection.LogOff());
        }

        public void LogOffAuthService(string authTokenServiceUrl)
        {
            WithNewConnectionAndRetryOnIpcException(connection => connection.LogOffAuthService(authTokenServiceUrl));

        }

        public bool IsLoggedOnToAuthService(string authTokenServiceUrl)
        {
            bool result = false;

            try
            {
                result = currentConnection.IsLoggedOnToAuthService(authTokenServiceUrl);
            }
            catch (ConnectionException ce)
            {
                // 65528 is the IPC (remoting) error code
                if ((int)ce.ReasonForFailure == 65528)
                {
                    using (Tracer.AuthMan.Block("Attempting to replace connection and retry"))
                    {
                        // IPC Error -> the connection is lost e.g. when authentication process dies
                        DestroyConnection();
                        CreateNewConnection();
                        result = currentConnection.IsLoggedOnToAuthService(authTokenServiceUrl);
                    }
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        public AuthenticationResult GenerateTrampolineUrl(
            string serviceUrl, AuthenticationFlags authenticationFlags, string optionalReferenceUrl, ref string outTrampolineUrl)
        {
            AuthenticationResult result = default(AuthenticationResult);

            try
            {
                result = currentConnection.GenerateTrampolineUrl(serviceUrl, authenticationFlags, optionalReferenceUrl, ref outTrampolineUrl);
            }
            catch (ConnectionException ce)
            {
                // 65528 is the IPC (remoting) error code
                if ((int)ce.ReasonForFailure == 65528)
                {
                    using (Tracer.AuthMan.Block("Attempting to replace connection and retry"))
                    {
                        // IPC Error -> the connection is lost e.g. when authentication process dies
                        DestroyConnection();
                        CreateNewConnection();
                        result = currentConnection.GenerateTrampolineUrl(serviceUrl, authenticationFlags, optionalReferenceUrl, ref outTrampolineUrl);
                    }
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        // The strategy here is to replace the connection only when an IPC error occurs.
        void WithNewConnectionAndRetryOnIpcException(Action<IAuthManagerConnection> action)
        {
            try
            {
                action(currentConnection);
            }
            catch (ConnectionException ce)
            {
                // 65528 is the IPC (remoting) error code
                if ((int)ce.ReasonForFailure == 65528)
                {
                    ReplaceConnectionAndRetry(action);
                }
                else
                {
                    throw;
                }
            }
        }

        void ReplaceConnectionAndRetry(Action<IAuthManagerConnection> action)
        {
            using (Tracer.AuthMan.Block("Attempting to replace connection and retry"))
            {
               lock (lockObject)
               {
                  // IPC Error -> the connection is lost e.g. when authentication process dies
                  DestroyConnection();
                  CreateNewConnection();
                  action(currentConnection);
               }
            }
        }

        void DestroyConnection()
        {
            lock (lockObject)
            {
                try
                {
                    currentConnection.Dispose();
                }
                catch (ConnectionException exception)
                {
                    // for example, if fails with a 65528, there's nothing more we can do to clean up the connection, so put an error in the logs these are OK.
                    Tracer.AuthMan.Error(exception, "AuthManager connection dispose failed");
                }

                if (currentConnection != null)
                {
                    currentConnection.StatusChanged -= OnStatusChanged;
                    currentConnection = null;
                }
            }
        }

        public void CancelAllCalls()
        {
            WithNewConnectionAndRetryOnIpcException(connection => connection.CancelAllCalls());
        }

        public IAMHttpRequest CreateAMHttpRequest()
        {
            IAMHttpRequest httpRequest;

            try
            {
                httpRequest = currentConnection.CreateAMHttpRequest();
            }
            catch (ConnectionException ce)
            {
                // 65528 is the IPC (remoting) error code
                if ((int)ce.ReasonForFailure == 65528)
                {
                    ReplaceConnectionAndRetry(_ => { });
                    httpRequest = currentConnection.CreateAMHttpRequest();
                }
                else
                {
                    throw;
                }
            }

            return httpRequest;
        }

        // new API for setting window handle

        public void SetClientWindow(IntPtr windowHandle)
        {
            WithNewConnectionAndRetryOnIpcException (connection => connection.SetClientWindow(windowHandle));
        }


        #endregion  // IAuthManager2ConnectionInternal Members

      #region IAuthManagerConnection Members

      public event UIStatusChangeDelegate StatusChanged;

      #endregion

      #region private

      readonly Func<IAuthManagerConnection> createConnection;

      #endregion
   }
}
