using System.Text.RegularExpressions;

namespace BranoLix.Proxy
{
    /// <summary>
    /// Patterns that a manually entered proxy address must match.
    /// </summary>
    public static class ProxyUtils
    {
        /// <summary>
        /// A dotted IPv4 address, each part 0 to 255.
        /// </summary>
        public static readonly Regex ValidIpAddressRegex = new Regex(@"^((25[0-5]|2[0-4][0-9]|1[0-9]{2}|[1-9]?[0-9])\.){3}(25[0-5]|2[0-4][0-9]|1[0-9]{2}|[1-9]?[0-9])$");

        /// <summary>
        /// Dot-separated labels of letters and digits with hyphens inside a label.
        /// </summary>
        public static readonly Regex ValidHostnameRegex = new Regex(@"^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\-]*[a-zA-Z0-9])\.)*([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\-]*[a-zA-Z0-9])$");
    }
}
