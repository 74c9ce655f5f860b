/*
 * Pins down the flag queries on SubscriptionState, the Mark transitions of a resource, and the
 * queries on ServerSubscriptionState and SyncAction. SubscriptionState values combine with |, and
 * each assert shows which extra flag enables or blocks a query.
 */
using Xunit;
using S = Dazzle.Model.SubscriptionState;

namespace Dazzle.Model.Tests
{
    public class SubscriptionStateTests
    {
        [Fact]
        public void QueriesReadTheirFlags()
        {
            // The empty state (0) and a disabled app can be subscribed, but being installed,
            // provider-disabled or removing blocks it.
            Assert.True(((S)0).CanSubscribe());
            Assert.True(S.DisabledApp.CanSubscribe());
            Assert.False(S.LogicallyGot.CanSubscribe());
            Assert.False(S.DisabledProvider.CanSubscribe());
            Assert.False(S.Removing.CanSubscribe());

            Assert.True(S.LogicallyGot.CanUnsubscribe());
            // Unsubscribing needs LogicallyGot with no Removing already pending.
            Assert.False((S.LogicallyGot | S.Removing).CanUnsubscribe());
            Assert.False(((S)0).CanUnsubscribe());

            // An update must be both available and selected, and NoPlugin vetoes it even then.
            Assert.True((S.LogicallyGot | S.UpdateAvailable | S.UpdateSelected).ReadyToUpdate());
            Assert.False((S.LogicallyGot | S.UpdateAvailable).ReadyToUpdate());
            Assert.False((S.LogicallyGot | S.UpdateAvailable | S.UpdateSelected | S.NoPlugin).ReadyToUpdate());

            Assert.True((S.LogicallyGot | S.RequestCancel).InstalledAndNoUpdate());
            Assert.False((S.LogicallyGot | S.UpdateAvailable).InstalledAndNoUpdate());

            // LocallyInstalled ignores DisabledApp but not NoPlugin, while the Enabled variant
            // also rejects DisabledApp.
            Assert.True((S.LogicallyGot | S.DisabledApp).LocallyInstalled());
            Assert.False((S.LogicallyGot | S.DisabledApp).LocallyInstalledAndEnabled());
            Assert.True(S.LogicallyGot.LocallyInstalledAndEnabled());
            Assert.False((S.LogicallyGot | S.NoPlugin).LocallyInstalled());

            Assert.True(S.DisabledProvider.IsDisabled());
            Assert.True(S.Removing.IsATranssitionState());
            Assert.True(S.Removing.IsUnSubscribing());
            Assert.False(S.LogicallyGot.IsATranssitionState());
            Assert.True(S.Adding.IsLogicallySubscribedOrSubscribing());
            Assert.False(S.Removing.IsLogicallySubscribedOrSubscribing());
            Assert.False(S.UpdateAvailable.UpdateAvailable());
            Assert.True((S.LogicallyGot | S.UpdateAvailable).UpdateAvailable());
            Assert.True((S.LogicallyGot | S.NoPlugin).IsSubscribedButNoPlugin());
            Assert.False(S.RemovedFromProvider.IsLogicallySubscribedAndRemovedFromProvider());
            Assert.True(S.RemovedFromProvider.IsRemovedFromProvider());
            Assert.True((S.UpdateSelected | S.RequestCancel | S.NoPlugin).UpdateIsSelected());
        }

        [Fact]
        public void TransitionsOfAResource()
        {
            // Each step starts from the state the previous call left, so reordering these calls
            // changes every later expectation.
            var resource = new TestResource(S.RequestCancel | S.NoPlugin);
            // From RequestCancel|NoPlugin, requesting a subscription clears RequestCancel and adds
            // Adding but keeps NoPlugin.
            resource.MarkRequestedSubscription();
            Assert.Equal(S.NoPlugin | S.Adding, resource.State);
            resource.MarkRequestedCancel();
            Assert.Equal(S.NoPlugin | S.Adding | S.RequestCancel, resource.State);
            // The WithPlugin variant also drops NoPlugin and the pending RequestCancel, which
            // leaves only Adding.
            resource.MarkRequestedSubscriptionWithPlugin();
            Assert.Equal(S.Adding, resource.State);

            // Success clears Adding and sets LogicallyGot. Passing true also sets UpdateAvailable
            // and UpdateSelected, and the no-plugin variant adds NoPlugin.
            resource.MarkSubscriptionSucceeded(true);
            Assert.Equal(S.LogicallyGot | S.UpdateAvailable | S.UpdateSelected, resource.State);
            // State is reset directly so each success variant starts from Adding alone.
            resource.State = S.Adding;
            resource.MarkSubscriptionSucceeded(false);
            Assert.Equal(S.LogicallyGot, resource.State);
            resource.State = S.Adding;
            resource.MarkSubscriptionSucceededWithNoPlugin();
            Assert.Equal(S.LogicallyGot | S.NoPlugin, resource.State);

            // From LogicallyGot|NoPlugin, unsubscribing drops LogicallyGot and sets Removing,
            // which MarkNotAddingOrRemoving then clears.
            resource.MarkRequestedUnsubscription();
            Assert.Equal(S.NoPlugin | S.Removing, resource.State);
            resource.MarkNotAddingOrRemoving();
            Assert.Equal(S.NoPlugin, resource.State);

            resource.State = S.Adding | S.RequestCancel | S.DisabledApp;
            // Failure clears Adding and RequestCancel but keeps DisabledApp, as MarkNotSubscribed
            // does for LogicallyGot, Removing and RequestCancel.
            resource.MarkSubscriptionFailed();
            Assert.Equal(S.DisabledApp, resource.State);

            resource.State = S.LogicallyGot | S.Removing | S.RequestCancel | S.DisabledApp;
            resource.MarkNotSubscribed();
            Assert.Equal(S.DisabledApp, resource.State);

            // Starting from DisabledApp, adding NoPlugin|Adding and then clearing
            // DisabledApp|Adding leaves NoPlugin.
            resource.SetFlag(S.NoPlugin | S.Adding);
            resource.ClearFlag(S.DisabledApp | S.Adding);
            Assert.Equal(S.NoPlugin, resource.State);
            // Starting from NoPlugin, passing LogicallyGot|NoPlugin and NoPlugin yields
            // LogicallyGot|NoPlugin.
            resource.AdjustFlags(S.LogicallyGot | S.NoPlugin, S.NoPlugin);
            Assert.Equal(S.LogicallyGot | S.NoPlugin, resource.State);
        }

        [Fact]
        public void ServerStatesAndSyncActions()
        {
            // The zero server state counts as subscribable, like NotSubscribed and
            // RequiresApproval.
            Assert.True(((ServerSubscriptionState)0).IsSubscribable());
            Assert.True(ServerSubscriptionState.NotSubscribed.IsSubscribable());
            Assert.True(ServerSubscriptionState.RequiresApproval.IsSubscribable());
            Assert.False(ServerSubscriptionState.Subscribed.IsSubscribable());

            Assert.True(ServerSubscriptionState.Revoked.IsUnsubscribable());
            Assert.False(ServerSubscriptionState.NotSubscribed.IsUnsubscribable());
            Assert.False(ServerSubscriptionState.RequiresApproval.IsUnsubscribable());

            Assert.True(ServerSubscriptionState.Subscribed.IsLaunchable());
            Assert.False(ServerSubscriptionState.Approved.IsLaunchable());
            Assert.True(ServerSubscriptionState.Pending.IsSubscribedOrPending());
            Assert.True(ServerSubscriptionState.Approved.IsApproved());
            Assert.True(ServerSubscriptionState.Pending.IsApprovedOrPending());
            Assert.False(ServerSubscriptionState.Subscribed.IsApprovedOrPending());
            Assert.True(ServerSubscriptionState.Denied.IsDeniedOrRevoked());
            Assert.False(ServerSubscriptionState.Pending.IsDeniedOrRevoked());
            Assert.True(ServerSubscriptionState.Revoked.IsApprovedPendingDeniedOrRevoked());
            Assert.False(ServerSubscriptionState.Subscribed.IsApprovedPendingDeniedOrRevoked());

            // RemoveFromServer is a server change but AddToHost is not, and RemoveFromHost is a
            // local change but NoChange is not.
            Assert.True(SyncAction.RemoveFromServer.IsServerChange());
            Assert.False(SyncAction.AddToHost.IsServerChange());
            Assert.True(SyncAction.RemoveFromHost.IsLocalChange());
            Assert.False(SyncAction.NoChange.IsLocalChange());
        }
    }
}
