/*
 * Lists the three prompt modes: free trial, corporate, or no prompt.
 */
namespace Dazzle.Model {
    public enum CitrixOnlinePromptMode {
        FreeTrial,
        Corporate,
        NoPrompt
    }
}
