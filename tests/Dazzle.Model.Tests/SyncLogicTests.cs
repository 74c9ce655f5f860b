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
    }
}
