/*
 * xUnit tests that each build their own Repository fixture inside a using block, call the session,
 * folder, document, policy and watch helpers against it, and then check the state the repository
 * reports back. Constructor flags turn versioning or the watch plugin on for a single test. The
 * proxy test points the shared ProxyCredentials singleton at a local ForwardingProxy and swaps the
 * process-wide default web proxy, restoring it in a finally block.
 */
using BranoLix.DotCMIS;
using BranoLix.Exceptions;
using BranoLix.Exceptions.Constants;
using BranoLix.Exceptions.Utils;
using BranoLix.Proxy;
using DotCMIS.Client;
using DotCMIS.Exceptions;
using System;
using System.Collections.Generic;
using System.Net;
using Xunit;

namespace Tests
{
    public class RepositoryTests
    {
        [Fact]
        public void SessionOpensAndFailuresMapToErrors()
        {
            using (Repository repository = new Repository())
            {
                Assert.Equal("/", ((IFolder)repository.Session.GetObjectByPath("/")).Path);

                // A wrong password does not surface as a raw CMIS error from CreateSession. It
                // arrives wrapped in the general exception, and its inner exception is classified
                // as a credentials error.
                DortaRexGeneralException wrongPassword = Assert.Throws<DortaRexGeneralException>(() => SessionUtils.CreateSession(repository.Url, Repository.USER, "wrong", Repository.REPOSITORY_ID));
                Assert.Equal(DortaRexError.Credentials, wrongPassword.InnerException.GetDortaRexError());

                // CheckConnection, unlike CreateSession, lets the CMIS permission-denied exception
                // through without wrapping it.
                Assert.Throws<CmisPermissionDeniedException>(() => SessionUtils.CheckConnection(repository.Url, Repository.USER, "wrong", Repository.REPOSITORY_ID));
            }
            // The using block has already disposed the server by this point. A freshly chosen free
            // port has nothing listening on it, so session creation fails and the inner exception
            // is classified as a connection error.
            Uri nothingListening = new Uri("http://127.0.0.1:" + Repository.FreePort() + "/cmis/atom");
            DortaRexGeneralException down = Assert.Throws<DortaRexGeneralException>(() => SessionUtils.CreateSession(nothingListening, Repository.USER, Repository.PASSWORD, Repository.REPOSITORY_ID));
            Assert.Equal(DortaRexError.Connection, down.InnerException.GetDortaRexError());
        }

        [Fact]
        public void MissingFoldersAreCreatedParentsFirst()
        {
            using (Repository repository = new Repository())
            {
                // Only the root exists at the start, so GetFolder must create every missing level
                // of the path. The check on the middle level confirms the intermediate folders
                // exist, not just the last one.
                IFolder folder = FolderUtils.GetFolder(repository.Session, "/Uploads/alice/2026");

                Assert.Equal("/Uploads/alice/2026", folder.Path);
                Assert.Equal("alice", repository.Session.GetObjectByPath("/Uploads/alice").Name);
            }
        }

        [Fact]
        public void TakenFolderNamesAreNumbered()
        {
            using (Repository repository = new Repository())
            {
                // Creating a folder whose name is already taken in the same parent appends a
                // counter in parentheses. Here the results are "Docs", then "Docs(1)", then
                // "Docs(2)".
                Assert.Equal("Docs", FolderUtils.CreateFolder(repository.Session, "/", "Docs").Name);
                Assert.Equal("Docs(1)", FolderUtils.CreateFolder(repository.Session, "/", "Docs").Name);
                Assert.Equal("Docs(2)", FolderUtils.CreateFolder(repository.Session, "/", "Docs").Name);
            }
        }

        [Fact]
        public void UploadedFileArrivesAndItsLinkDownloadsIt()
        {
            using (Repository repository = new Repository())
            {
                IFolder folder = FolderUtils.GetFolder(repository.Session, "/Uploads");
                IDocument document = DocumentUtils.UploadFile(repository.Session, folder, Repository.WriteFile("report.txt", "quarterly report"));

                // The link map is keyed by the uploaded file name. Each value is DownloadUri
                // followed by the document id, and the real HTTP download then checks that the
                // server returns the content at that URL.
                Dictionary<string, string> links = DocumentUtils.GetUploadedFilenames2Link(repository.DownloadUri, new List<IDocument> { document });

                // Without the versionable flag, the uploaded document is not left checked out.
                Assert.Equal(new[] { "text/plain" }, Repository.Values(document, "cmis:contentStreamMimeType"));
                Assert.Equal(new[] { "False" }, Repository.Values(document, "cmis:isVersionSeriesCheckedOut"));
                Assert.Equal(repository.DownloadUri + document.Id, links["report.txt"]);
                Assert.Equal("quarterly report", new WebClient().DownloadString(links["report.txt"]));
            }
        }

        [Fact]
        public void UploadIsCheckedOutWhereDocumentsAreVersionable()
        {
            // With versionable set, the same kind of upload leaves the version series checked out.
            using (Repository repository = new Repository(versionable: true))
            {
                IDocument document = DocumentUtils.UploadFile(repository.Session, FolderUtils.GetFolder(repository.Session, "/"), Repository.WriteFile("a.txt", "a"));

                Assert.Equal(new[] { "True" }, Repository.Values(document, "cmis:isVersionSeriesCheckedOut"));
            }
        }

        [Fact]
        public void AfterAProxyErrorTheArrivedDocumentIsReturned()
        {
            // DefaultWebProxy is process-wide, so the original is saved here. Otherwise later
            // tests would keep sending their requests through the forwarding proxy.
            IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
            using (Repository repository = new Repository())
            using (ForwardingProxy forwardingProxy = new ForwardingProxy())
            {
                IFolder folder = FolderUtils.GetFolder(repository.Session, "/Uploads");
                // The Proxy object reads its address, port and user name from this singleton. An
                // empty user name is set alongside the address and port.
                ProxyCredentials.Instance.ProxyAddress = "127.0.0.1";
                ProxyCredentials.Instance.ProxyPort = forwardingProxy.Port.ToString();
                ProxyCredentials.Instance.ProxyUserName = string.Empty;
                // The .NET Framework runtime loads the config's proxy module; mono does not.
                WebRequest.DefaultWebProxy = new Proxy();
                try
                {
                    IDocument document = DocumentUtils.UploadFile(repository.Session, folder, Repository.WriteFile("late.txt", "arrived"));

                    Assert.Equal("late.txt", document.Name);
                    // The forwarding proxy counts exactly one proxy error during the upload, yet
                    // UploadFile still returns a document with the expected name.
                    Assert.Equal(1, forwardingProxy.ProxyErrors);
                }
                finally
                {
                    // Restoring in finally keeps a failed assertion from leaving the forwarding
                    // proxy installed for the rest of the process.
                    WebRequest.DefaultWebProxy = defaultProxy;
                }
            }
        }

        [Fact]
        public void PolicyIsCreatedOnceAndThenApplied()
        {
            using (Repository repository = new Repository())
            {
                IDocument document = DocumentUtils.UploadFile(repository.Session, FolderUtils.GetFolder(repository.Session, "/"), Repository.WriteFile("shared.txt", "s"));
                // Before CreatePolicy runs, PolicyExists must report false for this user and
                // document.
                Assert.False(DocumentUtils.PolicyExists(repository.Session, Repository.USER, document));

                DocumentUtils.CreatePolicy(repository.Session, Repository.USER, document, PropertyCreationUtils.GetPropertyToCreatePasswordAndValidUntilPolicy("pw", new DateTime(2027, 1, 31)));

                // The policy is stored under /policies/, then the user name, then the document id.
                ICmisObject policy = repository.Session.GetObjectByPath("/policies/alice/" + document.Id);
                Assert.Equal(new[] { "pw" }, Repository.Values(policy, "ds:password"));
                // Only the date prefix is compared, because the stored value's string form carries
                // more text after the date.
                Assert.StartsWith("2027-01-31", Repository.Values(policy, "ds:validUntil")[0]);
                // The document's policy ids must list exactly the new policy, which shows it was
                // applied to the document and not merely created.
                Assert.Equal(new[] { policy.Id }, Repository.Values(document, "cmis:policyIds"));
                Assert.True(DocumentUtils.PolicyExists(repository.Session, Repository.USER, document));
            }
        }

        [Fact]
        public void PolicyCallsNameTheMissingArgument()
        {
            using (Repository repository = new Repository())
            {
                IDocument document = DocumentUtils.UploadFile(repository.Session, FolderUtils.GetFolder(repository.Session, "/"), Repository.WriteFile("b.txt", "b"));
                Dictionary<string, object> properties = PropertyCreationUtils.GetPropertyToCreatePasswordPolicy("pw");

                // Each null argument raises NullReferenceException with a message naming what is
                // missing. A null property dictionary is the exception here: it gets a generic
                // message instead.
                Assert.Contains("Session", Assert.Throws<NullReferenceException>(() => DocumentUtils.PolicyExists(null, Repository.USER, document)).Message);
                Assert.Contains("attached Document", Assert.Throws<NullReferenceException>(() => DocumentUtils.PolicyExists(repository.Session, Repository.USER, null)).Message);
                Assert.Contains("credentials", Assert.Throws<NullReferenceException>(() => DocumentUtils.PolicyExists(repository.Session, null, document)).Message);
                Assert.Equal("Something went wrong, please try again", Assert.Throws<NullReferenceException>(() => DocumentUtils.CreatePolicy(repository.Session, Repository.USER, document, null)).Message);
                Assert.Contains("credentials", Assert.Throws<NullReferenceException>(() => DocumentUtils.CreatePolicy(repository.Session, null, document, properties)).Message);
            }
        }

        [Fact]
        public void WatchNeedsThePlugin()
        {
            using (Repository repository = new Repository())
            {
                IDocument document = DocumentUtils.UploadFile(repository.Session, FolderUtils.GetFolder(repository.Session, "/"), Repository.WriteFile("c.txt", "c"));

                // The fixture is built without the watch plugin, so detection reports false and
                // ApplyWatch throws the general exception.
                Assert.False(WatchUtils.IsWatchPluginInstalled(repository.Session));
                Assert.Throws<DortaRexGeneralException>(() => WatchUtils.ApplyWatch(document, "c.txt", Repository.USER));
            }
        }

        [Fact]
        public void WatchMarksTheDocumentAndAddsTheWatcher()
        {
            using (Repository repository = new Repository(watchPlugin: true))
            {
                string path = Repository.WriteFile("d.txt", "d");
                IDocument document = DocumentUtils.UploadFile(repository.Session, FolderUtils.GetFolder(repository.Session, "/"), path);
                Assert.True(WatchUtils.IsWatchPluginInstalled(repository.Session));

                // ApplyWatch takes the document, the local file path and the user name.
                WatchUtils.ApplyWatch(document, path, Repository.USER);

                ICmisObject stored = repository.Session.GetObjectByPath("/d.txt");
                // Watching adds the watched secondary type and one watcher entry built from the
                // user name with download access.
                Assert.Equal(new[] { "dssec:watched" }, Repository.Values(stored, "cmis:secondaryObjectTypeIds"));
                Assert.Equal(new[] { "watch:uid:alice=download" }, Repository.Values(stored, "ds:watchers"));

                ICmisObject root = repository.Session.GetObjectByPath("/");
                // After this extra secondary-type property is added to the root, the watch
                // properties keep the existing id first and append the watched type after it.
                root.Properties.Add(new OtherSecondaryType());
                Assert.Equal(new[] { "x:other", "dssec:watched" }, PropertyCreationUtils.GetPropertiesToWatchFile(root)["cmis:secondaryObjectTypeIds"]);
            }
        }

        /// <summary>
        /// Fake property that carries one existing secondary type id, "x:other". Values returns a
        /// new list on every read.
        /// </summary>
        private class OtherSecondaryType : IProperty
        {
            public string Id { get { return "cmis:secondaryObjectTypeIds"; } }

            public IList<object> Values { get { return new List<object> { "x:other" }; } }
        }
    }
}
