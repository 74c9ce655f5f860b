/*
 * Declares an enum with no named members; its values default to zero.
 */
namespace Dazzle.Model {
    public enum RefreshInProgress {
    }
}
