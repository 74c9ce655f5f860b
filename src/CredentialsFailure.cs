/*
 * Reasons a credential check can fail. Cancelled is first, so it is value zero and the default,
 * not None.
 */
namespace Dazzle.Model {
    public enum CredentialsFailure {
        Cancelled,
        None,
        BadCredentials,
        PasswordExpired,
        AccountExpired,
        AccountLockedOut,
        AccountDisabled,
        OutsideLogonHours,
        AuthenticatorError,
        AuthDomainChanged
    }
}
