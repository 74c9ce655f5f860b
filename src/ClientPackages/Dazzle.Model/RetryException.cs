using System;

namespace Dazzle.Model
{
    /// <summary>
    /// An exception indicating the caller should retry after waiting a period. It is explicitly
    /// for things that are expected to take a while to complete. If the retry value is given
    /// zero (TimeSpan.Zero), then it is equivalent to the traditional retry which can be used when
    /// an operation is expected to complete almost immediately.
    /// </summary>
    public class RetryException : Exception
    {
        public TimeSpan retrySpan;
        public string retryKey;
        public override string Message => $"RetryException retrySpan={retrySpan}, retryKey={retryKey}";
    }
}
