/*
 * A minimal IResource for the tests: State is settable so tests can reset it between transitions,
 * while the server state and RID are fixed at construction.
 */
namespace Dazzle.Model.Tests
{
    /// <summary>The IResource that the library's caller hands in.</summary>
    class TestResource : IResource
    {
        public TestResource(SubscriptionState state, ServerSubscriptionState serverState = 0, string rid = null)
        {
            State = state;
            ServerState = serverState;
            RID = rid;
        }

        public SubscriptionState State { get; set; }
        public ServerSubscriptionState ServerState { get; }
        public string RID { get; }
        public string FriendlyName => "Resource " + RID;
    }
}
