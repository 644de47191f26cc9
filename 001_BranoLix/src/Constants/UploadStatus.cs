/*
 * Upload states for a file: uploaded, in progress or still pending.
 */
namespace BranoLix.Constants
{
    public enum UploadStatus
    {
        Uploaded,
        Uploading,
        Outstanding
    }
}
