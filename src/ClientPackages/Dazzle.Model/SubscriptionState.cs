/*
 * Models a resource's subscription status as a bit set and offers predicates over it. Each flag is
 * a distinct power of two, so states combine freely. Every predicate reduces to a few mask tests:
 * all of some flags set, none set, any set, or HasSelectedFlags, which requires one group set and
 * another clear in a single comparison.
 */
namespace Dazzle.Model
{
    /// <summary>
    /// No member is 0, so a state with no flags set is valid but unnamed; e.g. LogicallyGot |
    /// UpdateAvailable is 3.
    /// </summary>
    [System.Flags]
    public enum SubscriptionState
    {
        LogicallyGot = 1,
        UpdateAvailable = 2,
        UpdateSelected = 4,
        RequestCancel = 8,
        NoPlugin = 16,
        DisabledApp = 32,
        DisabledProvider = 64,
        RemovedFromProvider = 128,
        Adding = 256,
        Removing = 512
    }

    /// <remarks>
    /// Copied from EE.
    /// </remarks>
    public static class SubscriptionStateUtils
    {
        /// <summary>
        /// True when every bit of flags is set; with flags 0 it is always true.
        /// </summary>
        private static bool HasAllFlags(this SubscriptionState state, SubscriptionState flags) => (state & flags) == flags;
        private static bool HasNoFlags(this SubscriptionState state, SubscriptionState flags) => (state & flags) == 0;
        public static bool HasAnyFlag(this SubscriptionState state, SubscriptionState flags) => (state & flags) != 0;
        /// <summary>
        /// Masks state to both groups and requires exactly hasAll to remain. With hasAll
        /// LogicallyGot (1) and hasNone Removing (512): state 1 gives true, 513 gives false, 0
        /// gives false. Flags outside both groups are ignored.
        /// </summary>
        private static bool HasSelectedFlags(this SubscriptionState state, SubscriptionState hasAll, SubscriptionState hasNone)
            => ((state & (hasAll | hasNone)) == hasAll);

        public static bool IsLogicallySubscribed(this SubscriptionState s) => HasAllFlags(s, SubscriptionState.LogicallyGot);
        public static bool UpdateIsSelected(this SubscriptionState s) => HasAllFlags(s, SubscriptionState.UpdateSelected);
        public static bool HasRequestCancel(this SubscriptionState s) => HasAllFlags(s, SubscriptionState.RequestCancel);
        public static bool HasNoPlugin(this SubscriptionState s) => HasAllFlags(s, SubscriptionState.NoPlugin);

        /// <summary>
        /// Blocked by LogicallyGot, DisabledProvider, RemovedFromProvider, Adding or Removing;
        /// DisabledApp, NoPlugin and the update flags do not block it, so state 32 returns true.
        /// </summary>
        public static bool CanSubscribe(this SubscriptionState state)
        {
            return HasNoFlags(state, 
                SubscriptionState.LogicallyGot |
                SubscriptionState.DisabledProvider | 
                SubscriptionState.RemovedFromProvider |
                SubscriptionState.Adding | 
                SubscriptionState.Removing);
        }

        public static bool CanUnsubscribe(this SubscriptionState state)
        {
            // Requires LogicallyGot without Removing; Adding does not block it.
            return HasSelectedFlags(state, SubscriptionState.LogicallyGot, SubscriptionState.Removing);
        }

        public static bool IsATranssitionState(this SubscriptionState state)
        {
            return HasAnyFlag(state, SubscriptionState.Adding | SubscriptionState.Removing);
        }

        public static bool IsUnSubscribing(this SubscriptionState state)
        {
            return HasAllFlags(state, SubscriptionState.Removing);
        }

        public static bool IsLogicallySubscribedOrSubscribing(this SubscriptionState state)
        {
            // A state of 256 (Adding alone) counts even without LogicallyGot.
            return IsLogicallySubscribed(state) || IsSubscribing(state);
        }

        public static bool IsSubscribing(this SubscriptionState state)
        {
            return HasAllFlags(state, SubscriptionState.Adding);
        }

        /// <summary>
        /// is LogicallySubscribed &amp; UpdateIsAvailable &amp; UpdateIsSelected
        /// </summary>
        public static bool ReadyToUpdate(this SubscriptionState state)
        {
            // Needs LogicallyGot, UpdateAvailable and UpdateSelected (mask 7) with none of the six
            // listed exclusions; RequestCancel is in neither group, so 15 is true while 7 | 16 is
            // false.
            return HasSelectedFlags(
                  state,
                  SubscriptionState.LogicallyGot
                | SubscriptionState.UpdateAvailable
                | SubscriptionState.UpdateSelected,
                  SubscriptionState.NoPlugin
                | SubscriptionState.DisabledApp
                | SubscriptionState.DisabledProvider
                | SubscriptionState.RemovedFromProvider
                | SubscriptionState.Adding
                | SubscriptionState.Removing);
        }

        /// <summary>
        /// is LogicallySubscribed &amp; !UpdateIsAvailable
        /// </summary>
        public static bool InstalledAndNoUpdate(this SubscriptionState state)
        {
            // Only LogicallyGot is required; either update flag, the disabled, removed or
            // no-plugin flags, or a transition flag makes it false, while RequestCancel is
            // ignored.
            return HasSelectedFlags(state, SubscriptionState.LogicallyGot,
                SubscriptionState.NoPlugin
              | SubscriptionState.DisabledApp
              | SubscriptionState.DisabledProvider
              | SubscriptionState.RemovedFromProvider
              | SubscriptionState.UpdateAvailable
              | SubscriptionState.UpdateSelected
              | SubscriptionState.Adding
              | SubscriptionState.Removing);
        }

        public static bool IsDisabled(this SubscriptionState state)
        {
            return HasAnyFlag(state, SubscriptionState.DisabledApp | SubscriptionState.DisabledProvider);
        }

        public static bool LocallyInstalled(this SubscriptionState state)
        {
            // Only NoPlugin excludes, so a disabled, removed or transitioning subscription still
            // counts.
            return HasSelectedFlags(state, SubscriptionState.LogicallyGot, SubscriptionState.NoPlugin);
        }

        public static bool LocallyInstalledAndEnabled(this SubscriptionState state)
        {
            // Adds the disabled and removed flags to the exclusions, but Adding, Removing and the
            // update flags do not matter.
            return HasSelectedFlags(state, SubscriptionState.LogicallyGot, SubscriptionState.NoPlugin | SubscriptionState.DisabledApp | SubscriptionState.DisabledProvider | SubscriptionState.RemovedFromProvider);
        }

        public static bool UpdateAvailable(this SubscriptionState state)
        {
            // Also requires LogicallyGot, so UpdateAvailable alone (state 2) returns false.
            return HasAllFlags(state, SubscriptionState.LogicallyGot | SubscriptionState.UpdateAvailable);
        }

        public static bool IsSubscribedButNoPlugin(this SubscriptionState state)
        {
            return HasAllFlags(state, SubscriptionState.LogicallyGot | SubscriptionState.NoPlugin);
        }

        public static bool IsLogicallySubscribedAndRemovedFromProvider(this SubscriptionState state)
        {
            return HasAllFlags(state, SubscriptionState.LogicallyGot | SubscriptionState.RemovedFromProvider);
        }

        public static bool IsRemovedFromProvider(this SubscriptionState state)
        {
            return HasAllFlags(state, SubscriptionState.RemovedFromProvider);
        }
    }
}
