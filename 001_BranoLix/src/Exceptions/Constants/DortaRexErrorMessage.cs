/*
 * Message texts that DortaRexErrorUtils compares with exception messages to choose an error code.
 */
using alraRa.Attributes;

namespace BranoLix.Exceptions.Constants
{
    /// <summary>
    /// These are exact server or client message texts matched by DortaRexErrorUtils. Editing
    /// them changes which errors are recognized.
    /// </summary>
    public enum DortaRexErrorMessage
    {
        /// <summary>
        /// Both this text and ConnectFailure map to DortaRexError.Connection.
        /// </summary>
        [DisplayValue("NameResolutionFailure")]
        NameResolutionFailure,
        [DisplayValue("Server Error")]
        ServerError,
        [DisplayValue("Service Temporarily Unavailable")]
        ServiceTemporarilyUnavailable,
        [DisplayValue("Unable to create session for workspace default in repository dortaRex: authentication or authorization failed. Check credentials.")]
        WrongCredentials,
        [DisplayValue("Policy from the node doesn't allow the action: canCreateDocument.Folder")]
        MissingLoginVersion1,
        [DisplayValue("Session misses permission canGetProperties.Object")]
        MissingLoginVersion2,
        /// <summary>
        /// This text is matched as a prefix with StartsWith, while the other members must equal the
        /// whole message.
        /// </summary>
        [DisplayValue("Cannot access")]
        CancelUploading,
        [DisplayValue("Proxy Error")]
        ProxyError,
        [DisplayValue("ConnectFailure")]
        ConnectFailure,
    }
}
