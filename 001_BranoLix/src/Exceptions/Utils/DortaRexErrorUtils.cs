/*
 * Classifies an exception first by the simple name of its runtime type. For CMIS exception types,
 * it then compares the message with the texts in DortaRexErrorMessage. Anything left unmatched
 * yields DortaRexError.Unknown. UploadFile uses the result to recognise proxy errors.
 */
using BranoLix.Exceptions.Constants;
using DotCMIS.Exceptions;
using alraRa.Constants.Utils;
using System;

namespace BranoLix.Exceptions.Utils
{
    /// <summary>
    /// Maps exceptions from the CMIS client and the host onto DortaRexError codes that can be
    /// shown to the user.
    /// </summary>
    public static class DortaRexErrorUtils
    {
        private const string COM_OBJECT = "System.__ComObject";
        /// <summary>
        /// The switch matches on Type.Name, not with is, so a subclass of a listed type does not
        /// reach its parent's case and yields Unknown.
        /// </summary>
        public static DortaRexError GetDortaRexError(this Exception ex)
        {
            DortaRexError dortaRexError = DortaRexError.Unknown;

            switch (ex.GetType().Name)
            {
                case "CmisPermissionDeniedException":
                    dortaRexError = GetDortaRexErrorOfCmisPermissionDeniedException(ex);
                    break;
                case "CmisRuntimeException":
                    dortaRexError = GetDortaRexErrorOfCmisRuntimeException(ex);
                    break;
                case "CmisConnectionException":
                    dortaRexError = GetDortaRexErrorOfCmisConnectionException(ex);
                    break;
                case "InvalidCastException":
                    // A failed cast of a COM object names System.__ComObject in its message, and
                    // only that case is reported as an Outlook version problem.
                    if (ex.Message.Contains(COM_OBJECT))
                    {
                        dortaRexError = DortaRexError.OutlookVersionProblem;
                    }
                    break;
                // Every WebException becomes RestApiError, whatever its status.
                case "WebException":
                    dortaRexError = DortaRexError.RestApiError;
                    break;
            }

            return dortaRexError;
        }

        /// <summary>
        /// Comparisons are exact and case-sensitive, so a known text with extra words around it
        /// stays Unknown. Server Error maps to ServerFull.
        /// </summary>
        private static DortaRexError GetDortaRexErrorOfCmisRuntimeException(Exception ex)
        {
            DortaRexError dortaRexError = DortaRexError.Unknown;
            
            if(ex is CmisRuntimeException)
            {
                if ((ex.Message == EnumUtils.GetDisplayValue(DortaRexErrorMessage.NameResolutionFailure)) 
                    || (ex.Message == EnumUtils.GetDisplayValue(DortaRexErrorMessage.ConnectFailure)))
                {
                    dortaRexError = DortaRexError.Connection;
                }
                else if (ex.Message == EnumUtils.GetDisplayValue(DortaRexErrorMessage.ServerError))
                {
                    dortaRexError = DortaRexError.ServerFull;
                }
                else if (ex.Message == EnumUtils.GetDisplayValue(DortaRexErrorMessage.ServiceTemporarilyUnavailable))
                {
                    dortaRexError = DortaRexError.ServiceTemporarilyUnavailable;
                }
                else if (ex.Message == EnumUtils.GetDisplayValue(DortaRexErrorMessage.ProxyError))
                {
                    dortaRexError = DortaRexError.ProxyError;
                }
            }
            return dortaRexError;
        }

        /// <summary>
        /// Both missing-login texts mean the user has never logged in; the wrong-credentials text
        /// maps to Credentials.
        /// </summary>
        private static DortaRexError GetDortaRexErrorOfCmisPermissionDeniedException(Exception ex)
        {
            DortaRexError dortaRexError = DortaRexError.Unknown;
            if(ex is CmisPermissionDeniedException)
            {
                if (ex.Message == EnumUtils.GetDisplayValue(DortaRexErrorMessage.MissingLoginVersion1))
                {
                    dortaRexError = DortaRexError.LoginFirstTime;
                }
                else if (ex.Message == EnumUtils.GetDisplayValue(DortaRexErrorMessage.MissingLoginVersion2))
                {
                    dortaRexError = DortaRexError.LoginFirstTime;
                }
                else if (ex.Message == EnumUtils.GetDisplayValue(DortaRexErrorMessage.WrongCredentials))
                {
                    dortaRexError = DortaRexError.Credentials;
                }
            }
            return dortaRexError;
        }
        private static DortaRexError GetDortaRexErrorOfCmisConnectionException(Exception ex)
        {
            DortaRexError dortaRexError = DortaRexError.Unknown;
            if (ex is CmisConnectionException)
            {
                // For example, a message beginning "Cannot access" gives CancelUploading, while
                // any other message, even an empty one, gives Connection.
                dortaRexError = ex.Message.StartsWith(EnumUtils.GetDisplayValue(DortaRexErrorMessage.CancelUploading)) ? DortaRexError.CancelUploading : DortaRexError.Connection;
            }
            return dortaRexError;
        }
    }
}
