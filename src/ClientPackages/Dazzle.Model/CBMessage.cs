using Dazzle.Model;

namespace Dazzle.Model
{
    /// <summary>
    /// Citrix Bridge channel Terminal Service will send back NGS Cookie and a error string.
    /// </summary>
    public class CBMessage
    {
        /// <summary>
        /// Fields never set stay null, and ErrCode stays 0.
        /// </summary>
        public string NgsCookie;
        public string ErrMsg;
        public int ErrCode;
    }
}
