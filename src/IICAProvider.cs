namespace Dazzle.Model {
    public interface IICAProvider {
        /// <summary>
        /// GetICAFile gets the ICA file from Provider after checking all the launch policies for the resource.
        /// </summary>
        /// <param name="privateid">Resource ID</param>
        /// <param name="retryKey">Key to correlate the traces</param>
        /// <param name="allowCredUi">Flag to indicate if the UI can be raised</param>
        /// <param name="url">[Optional parameter]: This URL will be different for web client and in that case is one of the output parameters</param>
        /// <param name="isRequestForPreLaunch">Set true if this is for Prelaunch</param>
        /// <returns>The ICA File in string format</returns>
        string GetICAFile(string privateid, string retryKey, bool allowCredUi, out string url, bool isRequestForPreLaunch);

        /// <summary>
        /// Sets launch Parameter in the Provider so that it can be sent during an ICA File request.
        /// </summary>
        /// <param name="strJasonLaunchParam">A Jason string which contains the values</param>
        bool SetLaunchParam(string strJasonLaunchParam);
    }
}
