/*
 * Table-driven check of the mapping from exceptions to error codes. The same exception type maps
 * to different codes depending on its message, and messages outside the recognised ones, such as
 * "Forbidden" or "Conflict", give Unknown.
 */
using BranoLix.Exceptions.Constants;
using BranoLix.Exceptions.Utils;
using DotCMIS.Exceptions;
using System;
using System.Net;
using Xunit;

namespace Tests
{
    public class ErrorTests
    {
        [Fact]
        public void FailuresMapToErrorCodes()
        {
            var cases = new (Exception failure, DortaRexError expected)[]
            {
                (new CmisPermissionDeniedException("Unable to create session for workspace default in repository dortaRex: authentication or authorization failed. Check credentials."), DortaRexError.Credentials),
                (new CmisPermissionDeniedException("Policy from the node doesn't allow the action: canCreateDocument.Folder"), DortaRexError.LoginFirstTime),
                (new CmisPermissionDeniedException("Session misses permission canGetProperties.Object"), DortaRexError.LoginFirstTime),
                (new CmisPermissionDeniedException("Forbidden"), DortaRexError.Unknown),
                (new CmisRuntimeException("NameResolutionFailure"), DortaRexError.Connection),
                (new CmisRuntimeException("ConnectFailure"), DortaRexError.Connection),
                (new CmisRuntimeException("Server Error"), DortaRexError.ServerFull),
                (new CmisRuntimeException("Service Temporarily Unavailable"), DortaRexError.ServiceTemporarilyUnavailable),
                (new CmisRuntimeException("Proxy Error"), DortaRexError.ProxyError),
                (new CmisRuntimeException("Conflict"), DortaRexError.Unknown),
                (new CmisConnectionException("Cannot access http://127.0.0.1/: broken pipe"), DortaRexError.CancelUploading),
                (new CmisConnectionException("Timeout"), DortaRexError.Connection),
                (new InvalidCastException("Unable to cast COM object of type 'System.__ComObject'"), DortaRexError.OutlookVersionProblem),
                (new InvalidCastException("Unable to cast"), DortaRexError.Unknown),
                (new WebException("The remote server returned an error"), DortaRexError.RestApiError),
                (new CmisObjectNotFoundException("Object not found"), DortaRexError.Unknown),
            };

            // The first mismatch fails the test, and the remaining cases are not checked in that
            // run.
            foreach (var (failure, expected) in cases)
            {
                Assert.Equal(expected, failure.GetDortaRexError());
            }
        }
    }
}
