namespace Dazzle.Model
{
    /// <summary>
    /// UserInfo handed over to NGS from CB, JIT Provision and SSO.
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// JIT access.
        /// </summary>
        public string EmailAddress;

        /// <summary>
        /// SSO access.
        /// </summary>
        public string UserID;

        /// <summary>
        /// SSO and JIT.
        /// </summary>
        public string DisplayName;
    }
}
