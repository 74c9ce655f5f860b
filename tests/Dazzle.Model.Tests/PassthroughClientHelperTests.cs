/*
 * Checks that when the native session lookup fails, PassthroughClientHelper traces that failure
 * once on the PassthroughClient category and still allows resource connections and app launches.
 */
using System.Diagnostics;
using Xunit;

namespace Dazzle.Model.Tests
{
    public class PassthroughClientHelperTests
    {
        [Fact]
        public void WithoutTheNativeSessionLookUpItIsNotAPassthroughClient()
        {
            // The listener has to be added before the helper is built, because the asserted
            // failure line is written during construction.
            var trace = new TraceLines("PassthroughClient");
            Trace.Listeners.Add(trace);
            try
            {
                var helper = new PassthroughClientHelper();

                Assert.Equal(1, trace.Count("Failed to check if running in passthrough session."));
                Assert.False(helper.IsPassthroughClient);
                Assert.True(helper.IsConnectionToResourceAllowed(new TestResource(SubscriptionState.LogicallyGot, rid: "Store.Desktop")));
                Assert.True(helper.IsAppLaunchAllowed("Desktop"));
            }
            finally
            {
                Trace.Listeners.Remove(trace);
            }
        }
    }
}
