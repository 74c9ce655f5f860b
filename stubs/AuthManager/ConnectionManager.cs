// Stand-in for the Auth Manager SDK (the sign-in service), which cannot be had here.
// It keeps the signed-on services in this process, as the Auth Manager process would keep them.
using System;
using System.Collections.Generic;

namespace Citrix.DeliveryServices.Clients.AuthManager
{
    public static class ConnectionManager
    {
        internal static readonly object SyncRoot = new object();

        // Services signed on, by service, with the token that their cookie carries.
        internal static readonly Dictionary<string, string> SignedOn = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        static bool initialized;

        // Counts the Uninitialize calls: a connection made before the latest one has lost its Auth Manager.
        internal static int Generation;

        public static void Initialize()
        {
            lock (SyncRoot)
            {
                initialized = true;
            }
        }

        public static void Uninitialize()
        {
            lock (SyncRoot)
            {
                initialized = false;
                Generation++;
                SignedOn.Clear();
            }
        }

        public static Connection CreateConnection(string id)
        {
            lock (SyncRoot)
            {
                if (!initialized)
                {
                    throw new ConnectionException(ConnectionResult.NotInitialized, null);
                }

                return new Connection(Generation);
            }
        }

        // The service that a URL belongs to: its scheme, host and port.
        internal static string ServiceOf(string url)
        {
            return new Uri(url).GetLeftPart(UriPartial.Authority);
        }
    }
}
