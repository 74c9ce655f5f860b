/*
 * Checks SyncLogic on small string arrays that can be traced by hand. It covers local/server
 * disagreement, the single action that makes the host follow the server, list diffs against a
 * backup, and playlist merging.
 */
using Xunit;

namespace Dazzle.Model.Tests
{
    public class SyncLogicTests
    {
        [Fact]
        public void IsStateOutOfSyncWhenLocalAndServerDisagree()
        {
            Assert.True(new TestResource(SubscriptionState.LogicallyGot, ServerSubscriptionState.NotSubscribed).IsStateOutOfSync());
            Assert.False(new TestResource(SubscriptionState.LogicallyGot, ServerSubscriptionState.Subscribed).IsStateOutOfSync());
        }

        [Fact]
        public void ResolveRequiredSyncMakesTheHostFollowTheServer()
        {
            // While Adding is in progress, or the server is still Pending, no action is taken;
            // Revoked leaves an installed resource alone, while Denied removes it.
            Assert.Equal(SyncAction.NoChange, SyncLogic.ResolveRequiredSync(SubscriptionState.Adding, ServerSubscriptionState.Subscribed));
            Assert.Equal(SyncAction.NoChange, SyncLogic.ResolveRequiredSync(0, ServerSubscriptionState.Pending));
            Assert.Equal(SyncAction.NoChange, SyncLogic.ResolveRequiredSync(SubscriptionState.LogicallyGot, ServerSubscriptionState.Revoked));
            Assert.Equal(SyncAction.RemoveFromHost, SyncLogic.ResolveRequiredSync(SubscriptionState.LogicallyGot, ServerSubscriptionState.Denied));
            // NoPlugin without LogicallyGot, against a Subscribed server, means the host must add
            // it.
            Assert.Equal(SyncAction.AddToHost, SyncLogic.ResolveRequiredSync(SubscriptionState.NoPlugin, ServerSubscriptionState.Subscribed));
        }

        [Fact]
        public void ListsAreResolvedAgainstTheBackup()
        {
            // Local has a, b and c and the server has a. Because c is in the backup it is skipped,
            // so only b is added.
            Assert.Equal(new[] { "b" }, SyncLogic.GetItemsToAddToServer(new[] { "a", "b", "c" }, new[] { "a" }, new[] { "c" }));
            Assert.Equal(new[] { "b" }, SyncLogic.GetItemsToRemoveFromServer(new[] { "a" }, new[] { "a", "b", "c" }, new[] { "b" }));
            Assert.Equal(new[] { "b" }, SyncLogic.GetItemsToAddLocally(new[] { "a" }, new[] { "a", "b" }));
            Assert.Equal(new[] { "b" }, SyncLogic.GetItemsToRemoveLocally(new[] { "a", "b" }, new[] { "a" }));
        }

        [Fact]
        public void PlaylistsKeepWhatIsNewOnEitherSide()
        {
            // Items on both sides stay and items new on either side are added. Names in the third
            // list are dropped from whichever side still has them.
            Assert.Equal(new[] { "both", "newLocal", "newServer" },
                SyncLogic.ResolvePlaylists(new[] { "both", "newLocal", "goneServer" }, new[] { "both", "newServer", "goneLocal" }, new[] { "goneServer", "goneLocal" }));

            string[] server = { "a", "b" };
            // Without a backup the server list wins as a new array, so c is dropped, and a null
            // server list gives an empty result.
            var copy = SyncLogic.ResolvePlaylists(new[] { "c" }, server);
            Assert.Equal(server, copy);
            Assert.NotSame(server, copy);
            Assert.Empty(SyncLogic.ResolvePlaylists(new[] { "c" }, null));
        }
    }
}
