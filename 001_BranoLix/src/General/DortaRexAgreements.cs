namespace BranoLix.General
{
    /// <summary>
    /// Conventions shared with the repository.
    /// </summary>
    public static class DortaRexAgreements
    {
        private const string BACKSLASH = "\\";
        private const string SLASH = "/";

        /// <summary>
        /// A CMIS path separates its segments with "/" only.
        /// </summary>
        public static string ConvertToCmisPath(string path)
        {
            return path.Replace(BACKSLASH, SLASH);
        }
    }
}
