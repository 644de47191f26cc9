/*
 * Error codes reported to the user; an attribute on a member names the resource key of its
 * localized message.
 */
using alraRa.Attributes;

namespace BranoLix.Exceptions.Constants
{
    public enum DortaRexError
    {
        /// <summary>
        /// Credentials is the first member, so it is also the value of default(DortaRexError).
        /// </summary>
        [LocalizedDisplayValue("CheckCredentials")]
        Credentials,
        [LocalizedDisplayValue("CheckConnection")]
        Connection,
        /// <summary>
        /// Unlike the other members, this one carries no display key.
        /// </summary>
        CancelUploading,
        [LocalizedDisplayValue("FilesTooBig")]
        FilesTooBig,
        [LocalizedDisplayValue("InvalidCharacter")]
        InvalidCharacter,
        [LocalizedDisplayValue("FilesTotalTooBig")]
        FilesTotalTooBig,
        [LocalizedDisplayValue("DoubleFile")]
        DoubleFile,
        [LocalizedDisplayValue("ServiceTemporarilyUnavailable")]
        ServiceTemporarilyUnavailable,
        [LocalizedDisplayValue("ServerFull")]
        ServerFull,
        [LocalizedDisplayValue("LoginFirstTime")]
        LoginFirstTime,
        [LocalizedDisplayValue("OutlookVersionProblem")]
        OutlookVersionProblem,
        [LocalizedDisplayValue("SettingsLocked")]
        SettingsLocked,
        [LocalizedDisplayValue("ProxyError")]
        ProxyError,
        [LocalizedDisplayValue("RestApiError")]
        RestApiError,
        [LocalizedDisplayValue("UnknownError")]
        Unknown
    }
}
