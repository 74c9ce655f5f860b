/*
 * Check the small model types. CommsError's constructors set its retry, cancellation, error id,
 * certificate and failure-type flags. RetryException builds its message from its fields.
 * FileExtension and FileType compare by name, InstallerJob prints its CtxId, and
 * UserIntent.IsForeground separates the background intents from the rest.
 */
using System;
using Xunit;

namespace Dazzle.Model.Tests
{
    public class ModelTests
    {
        [Fact]
        public void CommsErrorSaysWhatToDoNext()
        {
            // Only BadCredentials asks for new credentials and a retry; None and Cancelled do not.
            Assert.True(new CommsError(null, "bad", CredentialsFailure.BadCredentials).UpdateCredentialsAndRetry);
            Assert.False(new CommsError(null, "ok", CredentialsFailure.None).UpdateCredentialsAndRetry);

            var cancelled = new CommsError("site", "cancelled", CredentialsFailure.Cancelled);
            Assert.False(cancelled.UpdateCredentialsAndRetry);
            Assert.True(cancelled.WasCancelled);
            Assert.Null(cancelled.Site);

            // Each overload sets one extra thing: a string third argument is the error id, a bool
            // is the certificate-error flag, and a fourth argument is the ErrorType.
            Assert.Equal("E42", new CommsError(null, "msg", "E42").ErrorId);
            Assert.True(new CommsError(null, "cert", true).WasCertificateError);
            var failure = new CommsError(null, "msg", CredentialsFailure.None, ErrorType.AppRemoved);
            Assert.Equal(ErrorType.AppRemoved, failure.FailureType);
            Assert.False(failure.WasCancelled);

            var retry = new RetryException { retrySpan = TimeSpan.FromSeconds(5), retryKey = "key" };
            // The span prints in TimeSpan's default form, so 5 seconds gives "00:00:05".
            Assert.Equal("RetryException retrySpan=00:00:05, retryKey=key", retry.Message);
        }

        [Fact]
        public void FileTypesCompareByName()
        {
            // A missing leading dot is added, so "doc" and ".doc" are equal and hash alike. An
            // empty name stays empty.
            Assert.Equal(".doc", new FileExtension("doc").Name);
            Assert.Equal(new FileExtension(".doc"), new FileExtension("doc"));
            Assert.Equal(new FileExtension(".doc").GetHashCode(), new FileExtension("doc").GetHashCode());
            Assert.NotEqual(new FileExtension("docx"), new FileExtension("doc"));
            Assert.Equal("", new FileExtension("").Name);

            // FileType equality uses the first argument only: the second and third differ here. A
            // null name equals another null name, but not "Word".
            Assert.Equal(new FileType("Word", "a", "%1"), new FileType("Word", "b", "%2"));
            Assert.False(new FileType("Word", "a", "%1").Equals(null));
            Assert.Equal(new FileType(null, "a", "%1"), new FileType(null, "b", "%2"));
            Assert.NotEqual(new FileType(null, "a", "%1"), new FileType("Word", "a", "%1"));
            Assert.Equal("ctx-1", new InstallerJob { CtxId = "ctx-1" }.ToString());
        }

        [Fact]
        public void OnlyUserIntentsThatAreNotBackgroundAreForeground()
        {
            // Each of the five named intents is not foreground, while the cast value 100 is.
            Assert.False(UserIntent.Background.IsForeground());
            Assert.False(UserIntent.Automation.IsForeground());
            Assert.False(UserIntent.Unknown.IsForeground());
            Assert.False(UserIntent.Logoff.IsForeground());
            Assert.False(UserIntent.BackgroundRefreshFTU.IsForeground());
            Assert.True(((UserIntent)100).IsForeground());
        }
    }
}
