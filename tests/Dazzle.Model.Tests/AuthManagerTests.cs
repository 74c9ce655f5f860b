/*
 * Exercise the AuthManager wrapper the way the client uses it. The tests cover sharing and
 * releasing its one connection, request contexts and their cookie headers, sign-on and log-off
 * state, trampoline URLs, reconnecting after the Auth Manager restarts, the registry retry
 * settings, the window status event and DSAuthException. The constructor and Dispose bracket every
 * test with Initialise and Uninitialise and register a trace listener, so assertions can count the
 * lines that Tracer writes. Several assertions match exact trace text, so rewording an AuthMan
 * trace message can break them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Citrix.DeliveryServices.Clients.AuthManager;
using Dazzle.Logger;
using Dazzle.Model.Authentication;
using Microsoft.Win32;
using Xunit;

namespace Dazzle.Model.Tests
{
    /// <summary>
    /// The Auth Manager jobs, through AuthManager.CreateConnection as the client runs them. AuthManager and the
    /// SDK hold static state: these tests run one at a time and leave the SDK uninitialised and no connection in use.
    /// </summary>
    [Collection("AuthManager")]
    public class AuthManagerTests : IDisposable
    {
        /// <summary>
        /// The two stores are on different hosts, so signing one on or off must leave the other as
        /// it was; SignOnStateFollowsPrepareAndEachLogOff depends on that.
        /// </summary>
        const string StoreUrl = "https://store.example.com/Citrix/Store/";
        const string OtherStoreUrl = "https://other.example.com/Citrix/Store/";

        /// <summary>
        /// Tracer writes through System.Diagnostics.Trace.WriteLine with its category, and
        /// "AuthMan" is the category of Tracer.AuthMan, so this listener receives what the wrapper
        /// traces.
        /// </summary>
        readonly TraceLines trace = new TraceLines("AuthMan");

        /// <summary>
        /// The listener is added before Initialise, so nothing AuthMan writes while initialising is
        /// missed.
        /// </summary>
        public AuthManagerTests()
        {
            Trace.Listeners.Add(trace);
            AuthManager.Initialise();
        }

        /// <summary>
        /// Trace.Listeners is process-wide. Removing this instance stops the next test's lines from
        /// reaching it.
        /// </summary>
        public void Dispose()
        {
            AuthManager.Uninitialise();
            Trace.Listeners.Remove(trace);
        }

        /// <summary>
        /// The context is disposed as soon as Prepare returns, so the sign-on state outlives the
        /// context that created it.
        /// </summary>
        static void SignOn(IAuthManagerConnection connection, string url)
        {
            using (IAuthRequestContext context = connection.CreateRequestContext(url, "Store", AuthenticationFlags.None))
            {
                Assert.Equal(AuthenticationResult.Success, context.Prepare());
            }
        }

        /// <summary>
        /// The test expects CreateConnection to hand out one shared instance and to count releases,
        /// so that only the last Dispose really disposes it.
        /// </summary>
        [Fact]
        public void EveryCreateConnectionSharesOneConnectionUntilTheLastRelease()
        {
            IAuthManagerConnection first = AuthManager.CreateConnection();
            IAuthManagerConnection second = AuthManager.CreateConnection();
            Assert.Same(first, second);
            Assert.False(first.IsLoggedOnToAuthService(StoreUrl));

            // Worked counts: two CreateConnection calls, then one Dispose, leave 0 disposal lines;
            // the second Dispose makes it 1.
            second.Dispose();
            Assert.Equal(0, trace.Count("Disposed AuthManager connection"));
            first.Dispose();
            Assert.Equal(1, trace.Count("Disposed AuthManager connection"));

            using (IAuthManagerConnection third = AuthManager.CreateConnection())
            {
                Assert.False(third.IsLoggedOnToAuthService(StoreUrl));
            }
            // Two creations in all: one shared by first and second, and a new one for third after
            // the full release.
            Assert.Equal(2, trace.Count("Creating AuthManager connection.  Attempt 0."));
        }

        /// <summary>
        /// Checks that the request context forwards each call and that header tracing depends on
        /// the trace level.
        /// </summary>
        [Fact]
        public void RequestContextSignsOnAndReachesTheSdk()
        {
            using (IAuthManagerConnection connection = AuthManager.CreateConnection())
            {
                IAuthRequestContext context = connection.CreateRequestContext(StoreUrl, "Store", AuthenticationFlags.None);
                Assert.IsType<TracedAuthRequestContext>(context);
                // Before Prepare the service is not signed on, so no header is returned.
                Assert.Empty(context.GetHeaders());
                Assert.Equal(AuthenticationResult.Success, context.Prepare());

                string header = Assert.Single(context.GetHeaders());
                Assert.StartsWith("Cookie: ", header);
                // At the default InternalTrace level only the number of headers is traced; the
                // cookie text itself must not appear in any line.
                Assert.Equal(1, trace.Count("Got 1 header(s) from AuthManager."));
                Assert.Equal(0, trace.Count(header));

                // Tracer.AuthMan is static, so the level is restored in finally; otherwise a
                // failing assertion would leave CodeFlow tracing on for later tests.
                Tracer.AuthMan.Level = TraceKind.CodeFlow;
                try
                {
                    context.GetHeaders();
                }
                finally
                {
                    Tracer.AuthMan.Level = TraceKind.InternalTrace;
                }
                // At CodeFlow the full header text is traced once, for the one extra GetHeaders
                // call.
                Assert.Equal(1, trace.Count("Got headers: " + header));

                Assert.Equal(StoreUrl, context.GetTranslatedUrl());
                context.ReportHttpResponse(200, new[] { "Content-Type: text/xml" });
                context.ReportHttpFailure(HttpFailureReason.ConnectionFailed);
                context.SetReferenceUrl("https://store.example.com/reference");

                // Once disposed, the SDK refuses the context: each call reaches it.
                context.Dispose();
                // Each call is expected to throw rather than be swallowed. Of the three, only
                // ReportHttpFailure is expected to leave a trace line about the exception.
                Assert.Throws<ObjectDisposedException>(() => context.ReportHttpResponse(200, null));
                Assert.Throws<ObjectDisposedException>(() => context.ReportHttpFailure(HttpFailureReason.ConnectionFailed));
                Assert.Throws<ObjectDisposedException>(() => context.SetReferenceUrl(StoreUrl));
                Assert.Equal(1, trace.Count("ReportHttpFailure threw an exception: "));
            }
        }

        /// <summary>
        /// Sign-on state is kept per service. LogOffAuthService clears one service, while LogOff
        /// and ClearAllCredentials each clear every service.
        /// </summary>
        [Fact]
        public void SignOnStateFollowsPrepareAndEachLogOff()
        {
            using (IAuthManagerConnection connection = AuthManager.CreateConnection())
            {
                SignOn(connection, StoreUrl);
                SignOn(connection, OtherStoreUrl);
                Assert.True(connection.IsLoggedOnToAuthService(StoreUrl));

                connection.LogOffAuthService(StoreUrl);
                Assert.False(connection.IsLoggedOnToAuthService(StoreUrl));
                Assert.True(connection.IsLoggedOnToAuthService(OtherStoreUrl));

                connection.LogOff();
                Assert.False(connection.IsLoggedOnToAuthService(OtherStoreUrl));

                SignOn(connection, StoreUrl);
                connection.ClearAllCredentials();
                Assert.False(connection.IsLoggedOnToAuthService(StoreUrl));
            }
        }

        [Fact]
        public void GenerateTrampolineUrlFillsTheRefUrl()
        {
            using (IAuthManagerConnection connection = AuthManager.CreateConnection())
            {
                string trampolineUrl = null;
                Assert.Equal(AuthenticationResult.Success, connection.GenerateTrampolineUrl(StoreUrl, AuthenticationFlags.None, "https://gateway.example.com/", ref trampolineUrl));
                Assert.StartsWith(StoreUrl, trampolineUrl);
                Assert.Contains(Uri.EscapeDataString("https://gateway.example.com/"), trampolineUrl);
            }
        }

        /// <summary>
        /// Before each of four different calls the Auth Manager is restarted, so the connection
        /// held here was made before the restart. Each call is still expected to succeed.
        /// </summary>
        [Fact]
        public void EachCallReconnectsWhenTheAuthManagerCameBack()
        {
            using (IAuthManagerConnection connection = AuthManager.CreateConnection())
            {
                SignOn(connection, StoreUrl);

                RestartAuthManager();
                connection.LogOffAuthService(StoreUrl);

                RestartAuthManager();
                Assert.False(connection.IsLoggedOnToAuthService(StoreUrl));

                RestartAuthManager();
                string trampolineUrl = null;
                Assert.Equal(AuthenticationResult.Success, connection.GenerateTrampolineUrl(StoreUrl, AuthenticationFlags.None, null, ref trampolineUrl));

                RestartAuthManager();
                Assert.NotNull(connection.CreateAMHttpRequest());

                // Tracer.Block writes "Begin " + name, so each restart is expected to produce one
                // retry block and one failed disposal of the old connection: four of each.
                Assert.Equal(4, trace.Count("Begin Attempting to replace connection and retry"));
                Assert.Equal(4, trace.Count("AuthManager connection dispose failed"));
            }
        }

        /// <summary>
        /// Uninitialise followed by Initialise, so any connection made earlier predates the new
        /// Auth Manager.
        /// </summary>
        static void RestartAuthManager()
        {
            AuthManager.Uninitialise();
            AuthManager.Initialise();
        }

        /// <summary>
        /// With the Auth Manager uninitialised and zero retries configured, there is one creation
        /// attempt, and the connection handed out fails or returns empty results instead of
        /// reaching an Auth Manager.
        /// </summary>
        [Fact]
        public void WithoutAnAuthManagerTheConnectionIsTheNullOne()
        {
            AuthManager.Uninitialise();
            WithRegistrySettings("0", null, () =>
            {
                using (IAuthManagerConnection connection = AuthManager.CreateConnection())
                {
                    ConnectionException exception = Assert.Throws<ConnectionException>(() => connection.CreateRequestContext(StoreUrl, "Store", AuthenticationFlags.None));
                    // The null connection is expected to refuse a request context with NullObject.
                    // Its other calls return not-logged-on, InternalError and null instead of
                    // throwing.
                    Assert.Equal(ConnectionResult.NullObject, exception.ReasonForFailure);
                    Assert.False(connection.IsLoggedOnToAuthService(StoreUrl));
                    string trampolineUrl = null;
                    Assert.Equal(AuthenticationResult.InternalError, connection.GenerateTrampolineUrl(StoreUrl, AuthenticationFlags.None, null, ref trampolineUrl));
                    Assert.Null(connection.CreateAMHttpRequest());
                }
            });
            Assert.Equal(1, trace.Count("Creating AuthManager connection."));
        }

        /// <summary>
        /// Retries "1" with a delay of "0" seconds gives 1 + 1 = 2 creation attempts, with no wait
        /// between them. The first attempt is expected to be traced as failing to return a
        /// connection.
        /// </summary>
        [Fact]
        public void TheRegistryRetryCountAndDelayAreHonoured()
        {
            AuthManager.Uninitialise();
            WithRegistrySettings("1", "0", () =>
            {
                using (IAuthManagerConnection connection = AuthManager.CreateConnection())
                {
                    Assert.False(connection.IsLoggedOnToAuthService(StoreUrl));
                }
            });
            Assert.Equal(1, trace.Count("AuthManager retries: 1. Seconds delay between retries: 0."));
            Assert.Equal(2, trace.Count("Creating AuthManager connection."));
            Assert.Equal(1, trace.Count("failed to return a connection"));
        }

        /// <summary>
        /// The settings are stored as string values under HKLM. Deleting with throwOnMissingValue
        /// false lets the cleanup run even when no delay value was written (retryDelaySeconds
        /// null).
        /// </summary>
        static void WithRegistrySettings(string retries, string retryDelaySeconds, Action action)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Citrix\Dazzle"))
            {
                key.SetValue("AuthManagerCreateConnectionRetries", retries);
                if (retryDelaySeconds != null)
                {
                    key.SetValue("AuthManagerCreateConnectionRetryDelaySeconds", retryDelaySeconds);
                }

                try
                {
                    action();
                }
                finally
                {
                    key.DeleteValue("AuthManagerCreateConnectionRetries", false);
                    key.DeleteValue("AuthManagerCreateConnectionRetryDelaySeconds", false);
                }
            }
        }

        /// <summary>
        /// The window handle is set before Prepare, and the event is expected to arrive through the
        /// wrapper. The sender is the wrapper connection itself, and the handle is the one that was
        /// set.
        /// </summary>
        [Fact]
        public void ShowWindowDuringPrepareReachesTheConnectionsSubscriber()
        {
            var events = new List<Tuple<object, UIStatusEventArgs>>();
            UIStatusChangeDelegate handler = (sender, e) => events.Add(Tuple.Create(sender, e));

            using (IAuthManagerConnection connection = AuthManager.CreateConnection())
            {
                connection.StatusChanged += handler;
                try
                {
                    connection.SetClientWindow(new IntPtr(42));
                    SignOn(connection, StoreUrl);
                }
                finally
                {
                    // The handler is removed in finally, so a failure during SignOn does not leave
                    // this list subscribed to the shared connection.
                    connection.StatusChanged -= handler;
                }

                var raised = Assert.Single(events);
                Assert.Same(connection, raised.Item1);
                Assert.Equal(WindowStatus.ShowWindow, raised.Item2.Status);
                Assert.Equal(new IntPtr(42), raised.Item2.WindowHandle);
                // The test also expects exactly one "Exception ocurred in OnStatusChanged" line to
                // be traced during this sign-on.
                Assert.Equal(1, trace.Count("Exception ocurred in OnStatusChanged"));
            }
        }

        /// <summary>
        /// DSAuthException is expected to keep its result and name it in the message. With an inner
        /// exception, it also carries that exception's text.
        /// </summary>
        [Fact]
        public void DSAuthExceptionCarriesItsResult()
        {
            var exception = new DSAuthException(AuthenticationResult.InternalError);
            Assert.Equal(AuthenticationResult.InternalError, exception.AuthenticationResult);
            Assert.Contains("InternalError", exception.Message);

            var inner = new InvalidOperationException("logon window closed");
            exception = new DSAuthException(AuthenticationResult.InternalError, inner);
            Assert.Equal(AuthenticationResult.InternalError, exception.AuthenticationResult);
            Assert.Same(inner, exception.InnerException);
            Assert.Contains("logon window closed", exception.Message);
        }
    }
}
