/*
 * Enumerates reasons an operation runs; IsForeground excludes every listed member, so it is true
 * only for values outside them, such as a later member or a cast integer.
 */
namespace Dazzle.Model
{
    public enum UserIntent
    {
        Unknown,
        Background,
        Automation,
        Logoff,
        BackgroundRefreshFTU
    }

    /// <remarks>
    /// Copied from EE
    /// </remarks>
    public static class UserIntentUtils
    {
        public static bool IsForeground(this UserIntent intent)
        {
            return 
                (intent != UserIntent.Background) &&
                (intent != UserIntent.Automation) && 
                (intent != UserIntent.Unknown) &&
                (intent != UserIntent.Logoff) &&
                (intent != UserIntent.BackgroundRefreshFTU);
        }
    }
}
