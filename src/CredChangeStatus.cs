/*
 * Outcomes of a credential change: cancelled, credentials supplied, or no supported auth method.
 */
namespace Dazzle.Model {
    public enum CredChangeStatus {
        Cancelled,
        CredsSupplied,
        NoSupportedAuthMethod,
    }
}
