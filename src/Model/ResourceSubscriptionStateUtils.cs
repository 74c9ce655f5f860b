/*
 * Extension methods that move an IResource through subscription states by setting and clearing
 * SubscriptionState bit flags. Each one reads State, combines it with masks and writes it back,
 * leaving unrelated flags untouched.
 */
namespace Dazzle.Model
{
    public static class ResourceSubscriptionStateUtils
    {
        /// <summary>
        /// Adds a flag with all existing values
        /// </summary>
        public static void SetFlag(this IResource resource, SubscriptionState state)
        {
            resource.State = resource.State | state;
        }

        /// <summary>
        /// Clears a set of flags with all existing values
        /// </summary>
        public static void ClearFlag(this IResource resource, SubscriptionState state)
        {
            resource.State = resource.State & ~state;
        }

        /// <summary>
        /// Allows setting and clearing set of flags in a single call
        /// </summary>
        public static void AdjustFlags(this IResource resource, SubscriptionState setFlags, SubscriptionState clearFlags)
        {
            // Clearing runs before setting, so a flag named in both masks ends up set.
            resource.State = (resource.State & ~clearFlags) | setFlags;
        }

        public static void MarkRequestedSubscription(this IResource resource)
        {
            // Because & binds tighter than |, this is State without RequestCancel and
            // LogicallyGot, plus Adding.
            resource.State = (resource.State & ~(SubscriptionState.RequestCancel | SubscriptionState.LogicallyGot) | SubscriptionState.Adding);
        }

        public static void MarkRequestedSubscriptionWithPlugin(this IResource resource)
        {
            resource.State = (resource.State & ~(SubscriptionState.RequestCancel | SubscriptionState.LogicallyGot | SubscriptionState.NoPlugin) | SubscriptionState.Adding);
        }

        public static void MarkRequestedCancel(this IResource resource)
        {
            // Only adds RequestCancel; Adding and every other flag are left as they were.
            resource.State = (resource.State | SubscriptionState.RequestCancel);
        }

        public static void MarkRequestedUnsubscription(this IResource resource)
        {
            // Adds Removing and drops LogicallyGot in one write; Adding is left as it was.
            resource.State = (resource.State | SubscriptionState.Removing) & ~SubscriptionState.LogicallyGot;
        }

        public static void MarkNotSubscribed(this IResource resource)
        {
            // Clears the four progress and ownership flags; NoPlugin and the update flags survive.
            resource.State = (resource.State & ~(SubscriptionState.Removing | SubscriptionState.Adding | SubscriptionState.RequestCancel | SubscriptionState.LogicallyGot));
        }

        public static void MarkSubscriptionSucceeded(this IResource resource, bool downloadRequired)
        {
            if(downloadRequired)
            {
                // Example: State Adding with downloadRequired true becomes LogicallyGot,
                // UpdateAvailable and UpdateSelected, with Adding removed; with false, only
                // LogicallyGot is set.
                resource.State = (resource.State | SubscriptionState.LogicallyGot | SubscriptionState.UpdateAvailable | SubscriptionState.UpdateSelected) & ~SubscriptionState.Adding;
            }
            else
            {
                resource.State = (resource.State | SubscriptionState.LogicallyGot) & ~SubscriptionState.Adding;
            }
        }

        public static void MarkSubscriptionSucceededWithNoPlugin(this IResource resource)
        {
            resource.State = (resource.State | SubscriptionState.LogicallyGot | SubscriptionState.NoPlugin) & ~SubscriptionState.Adding;
        }

        public static void MarkSubscriptionFailed(this IResource resource)
        {
            // Only the in-flight flags go, so LogicallyGot from an earlier success is kept.
            resource.State = (resource.State & ~(SubscriptionState.Adding | SubscriptionState.RequestCancel));
        }

        public static void MarkNotAddingOrRemoving(this IResource resource)
        {
            // Unlike MarkNotSubscribed, this keeps RequestCancel and LogicallyGot.
            resource.State = (resource.State &  ~(SubscriptionState.Removing | SubscriptionState.Adding));
        }
    }

}
