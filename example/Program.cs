/*
 * Walks through the library from the command line with exactly three arguments: the store URL, the
 * local state name and the server state name. It signs on to the store through an Auth Manager
 * connection and request context, then reports whether it is logged on before and after logging
 * off. Last, it builds an in-memory resource from the two state names and prints the sync it
 * requires and whether it is out of sync.
 */
using System;
using System.Diagnostics;
using Citrix.DeliveryServices.Clients.AuthManager;
using Dazzle.Model;
using Dazzle.Model.Authentication;

namespace Dazzle.Model.Example
{
    /// <summary>
    /// The library's caller: signs on to a store and back off, then resolves the sync of one resource.
    /// Usage: Example.exe STORE_URL LOCAL_STATE SERVER_STATE, e.g. https://store.example.com/ LogicallyGot NotSubscribed
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: Example.exe STORE_URL LOCAL_STATE SERVER_STATE");
                // A wrong argument count exits with 2, and a full run exits with 0.
                return 2;
            }

            // Without this listener, System.Diagnostics.Trace output would not reach the console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            string storeUrl = args[0];

            // Initialise runs before any connection is made, and Uninitialise runs only after the
            // using block below has disposed the connection.
            AuthManager.Initialise();
            using (IAuthManagerConnection connection = AuthManager.CreateConnection())
            {
                // The context is disposed before the logged-on checks, so those checks run without
                // an open context.
                using (IAuthRequestContext context = connection.CreateRequestContext(storeUrl, "Store", AuthenticationFlags.None))
                {
                    Console.WriteLine("Prepare: " + context.Prepare());
                    Console.WriteLine("Headers: " + string.Join("; ", context.GetHeaders()));
                }

                Console.WriteLine("Logged on: " + connection.IsLoggedOnToAuthService(storeUrl));
                connection.LogOffAuthService(storeUrl);
                Console.WriteLine("Logged on after log off: " + connection.IsLoggedOnToAuthService(storeUrl));
            }
            AuthManager.Uninitialise();

            // Enum.Parse is case-sensitive and throws on a name it cannot match, so a mistyped
            // state fails only after the sign-on steps above have already run.
            var resource = new Resource
            {
                State = (SubscriptionState)Enum.Parse(typeof(SubscriptionState), args[1]),
                ServerState = (ServerSubscriptionState)Enum.Parse(typeof(ServerSubscriptionState), args[2])
            };
            Console.WriteLine("Required sync: " + SyncLogic.ResolveRequiredSync(resource.State, resource.ServerState));
            Console.WriteLine("Out of sync: " + resource.IsStateOutOfSync());
            return 0;
        }

        /// <summary>
        /// A fixed identity is all that IResource needs here; only the two states vary.
        /// </summary>
        class Resource : IResource
        {
            public SubscriptionState State { get; set; }
            public ServerSubscriptionState ServerState { get; set; }
            public string RID => "example";
            public string FriendlyName => "Example";
        }
    }
}
