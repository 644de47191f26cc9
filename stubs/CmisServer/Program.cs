// Stand-in for the document service's CMIS repository server: starts RepositoryServer with the
// options given and serves until the process is ended.
using System;
using System.Linq;
using System.Threading;

namespace CmisServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            RepositoryServer server = new RepositoryServer(
                int.Parse(Option(args, "--port", "8085")),
                Option(args, "--user", "alice"),
                Option(args, "--password", "secret"),
                Option(args, "--repository", "dortaRex"),
                args.Contains("--versionable"),
                args.Contains("--watch"));
            server.Start();
            Console.WriteLine("CMIS repository stand-in listening on http://127.0.0.1:{0}/cmis/atom", server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        private static string Option(string[] args, string name, string defaultValue)
        {
            int index = Array.IndexOf(args, name);
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : defaultValue;
        }
    }
}
