// Stand-in for the DotCMIS client library: the session parameter names that the callers set.
namespace DotCMIS
{
    public static class SessionParameter
    {
        public const string BindingType = "binding.type";
        public const string ConnectTimeout = "binding.connect-timeout";
        public const string ReadTimeout = "binding.read-timeout";
        public const string AtomPubUrl = "binding.atompub-url";
        public const string User = "user";
        public const string Password = "password";
        public const string RepositoryId = "repository-id";
        public const string AuthenticationProviderClass = "binding.authentication-provider";
    }

    public static class BindingType
    {
        public const string AtomPub = "atompub";
    }
}
