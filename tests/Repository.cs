/*
 * Test fixture that starts a RepositoryServer on a loopback port chosen at runtime, then opens a
 * CMIS session against its AtomPub endpoint with the fixed user, password and repository id. The
 * server must be started before the session is created, because CreateSession connects while the
 * constructor runs. Url and DownloadUri are rebuilt from the server's port on each read, and
 * Dispose shuts down only the server. The static helpers pick a free port, write temporary files
 * into fresh directories, and read a property's values as strings for assertions.
 */
using BranoLix.DotCMIS;
using CmisServer;
using DotCMIS.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>
    /// Starts the repository stand-in on a free port and opens a session on it as alice.
    /// </summary>
    public sealed class Repository : IDisposable
    {
        public const string USER = "alice";
        public const string PASSWORD = "secret";
        public const string REPOSITORY_ID = "dortaRex";

        private readonly RepositoryServer server;

        public Repository(bool versionable = false, bool watchPlugin = false)
        {
            server = new RepositoryServer(FreePort(), USER, PASSWORD, REPOSITORY_ID, versionable, watchPlugin);
            server.Start();
            Session = SessionUtils.CreateSession(Url, USER, PASSWORD, REPOSITORY_ID);
        }

        public Uri Url { get { return new Uri("http://127.0.0.1:" + server.Port + "/cmis/atom"); } }

        public string DownloadUri { get { return "http://127.0.0.1:" + server.Port + "/download/"; } }

        public ISession Session { get; }

        /// <summary>
        /// Binding to port 0 makes the OS pick an unused loopback port. The listener is stopped
        /// before returning, so the server can then bind that port itself.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string WriteFile(string name, string text)
        {
            // Each call makes a new GUID-named directory, so the same file name can be written
            // many times. The file keeps the requested name, and that name becomes the uploaded
            // document's name.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public static List<string> Values(ICmisObject cmisObject, string propertyId)
        {
            // Single throws if the property id is missing or appears more than once. Each value
            // goes through ToString, so boolean properties come back as "True" or "False".
            return cmisObject.Properties.Single(property => property.Id == propertyId).Values.Select(value => value.ToString()).ToList();
        }

        public void Dispose()
        {
            server.Dispose();
        }
    }
}
