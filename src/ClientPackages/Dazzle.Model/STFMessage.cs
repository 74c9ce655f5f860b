/*
 * Carries a secondary token, share-file data and user details, alongside an error message and
 * error code.
 */
namespace Dazzle.Model
{
    /// <remarks>
    /// Copied from EE
    /// </remarks>
    public class STFMessage
    {
        public string SecondaryToken;
        public string ShareFileData;
        public string UserName;
        public string DisplayName;
        public string Address;

        public string ErrMsg;
        public int ErrCode;
    }
}
