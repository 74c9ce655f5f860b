namespace Dazzle.Model
{
    /// <summary>
    /// CallHome Response state class
    /// </summary>
    public class CallHomeResponseState
    {
        public byte[] ResponseBytes { get; set; }
        public string ResponseStatus { get; set; }

        /// <summary>
        /// Is the response good news or bad news?
        /// </summary>
        /// <returns></returns>
        public bool IsSuccessfulResponse()
        {
            return ResponseStatus.Equals("Success", System.StringComparison.OrdinalIgnoreCase) || ResponseStatus.Equals("NoContent", System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
