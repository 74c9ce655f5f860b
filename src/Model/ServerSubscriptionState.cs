/*
 * Server-reported subscription states, with predicates that group them for decisions such as
 * whether to offer subscribe, unsubscribe or launch. Each predicate is a plain equality test on
 * the enum value.
 */
namespace Dazzle.Model
{
    /// <summary>The subscription state that the server reports; 0 is the unset state.</summary>
    public enum ServerSubscriptionState
    {
        /// <summary>
        /// Numbering starts at 1 so the default 0 means no state was set; the rest follow as 2 to
        /// 7.
        /// </summary>
        Subscribed = 1,
        Pending,
        Approved,
        Denied,
        Revoked,
        RequiresApproval,
        NotSubscribed
    }

    public static class ServerSubscriptionStateUtils
    {
        public static bool IsSubscribed(this ServerSubscriptionState s)
        {
            return s == ServerSubscriptionState.Subscribed;
        }

        public static bool IsSubscribedOrPending(this ServerSubscriptionState state)
        {
           return state.IsSubscribed() || (state == ServerSubscriptionState.Pending);
        }

       public static bool IsApproved(this ServerSubscriptionState s)
        {
            return s == ServerSubscriptionState.Approved;
        }

        public static bool IsApprovedOrPending(this ServerSubscriptionState state)
        {
            return state == ServerSubscriptionState.Approved || state ==ServerSubscriptionState.Pending;
        }

        public static bool IsDeniedOrRevoked(this ServerSubscriptionState state)
        {
            return state == ServerSubscriptionState.Denied || state == ServerSubscriptionState.Revoked;
        }
        
        public static bool IsApprovedPendingDeniedOrRevoked(this ServerSubscriptionState state)
        {
            // True for exactly four states: Approved, Denied, Revoked and Pending.
            return state == ServerSubscriptionState.Approved || state == ServerSubscriptionState.Denied || state == ServerSubscriptionState.Revoked || state == ServerSubscriptionState.Pending;
        }

        /// <summary>
        /// Only Subscribed is launchable; Pending and Approved are not.
        /// </summary>
        public static bool IsLaunchable(this ServerSubscriptionState state)
        {
            return state.IsSubscribed();
        }

        public static bool IsSubscribable(this ServerSubscriptionState state)
        {
            // The unset value 0 counts as subscribable, and Approved is in both this set and the
            // unsubscribable one.
            return state == ServerSubscriptionState.RequiresApproval || state == ServerSubscriptionState.Approved || state == ServerSubscriptionState.NotSubscribed || state == 0;
        }

        public static bool IsUnsubscribable(this ServerSubscriptionState state)
        {
            // RequiresApproval, NotSubscribed and 0 are the states that cannot be unsubscribed.
            return state == ServerSubscriptionState.Subscribed || state == ServerSubscriptionState.Pending || state == ServerSubscriptionState.Approved || state == ServerSubscriptionState.Denied || state == ServerSubscriptionState.Revoked;
        }

    }   
}
