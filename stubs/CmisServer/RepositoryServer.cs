// Stand-in for the document service's CMIS repository server: one repository held in memory
// behind an HttpListener on 127.0.0.1, spoken to by the DotCMIS stand-in (stubs/DotCMIS) in the
// plain format of Wire.cs. Requests go to {any prefix}/{repository id}/{operation}; each
// document's content is also served at /download/{id}.
using DotCMIS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace CmisServer
{
    public class RepositoryServer : IDisposable
    {
        private const string DOCUMENT = "cmis:document";
        private const string FOLDER = "cmis:folder";
        private const string POLICY = "cmis:policy";
        private const string WATCHED = "dssec:watched";
        private const string SECONDARY_TYPES = "cmis:secondaryObjectTypeIds";
        private const string POLICY_IDS = "cmis:policyIds";

        private readonly string user;
        private readonly string password;
        private readonly string repositoryId;
        private readonly bool versionable;
        private readonly Dictionary<string, string> baseTypes = new Dictionary<string, string>();
        private readonly Dictionary<string, StoredObject> objects = new Dictionary<string, StoredObject>();
        private readonly HttpListener listener = new HttpListener();
        private int lastId;

        public RepositoryServer(int port, string user, string password, string repositoryId, bool versionable, bool watchPlugin)
        {
            Port = port;
            this.user = user;
            this.password = password;
            this.repositoryId = repositoryId;
            this.versionable = versionable;
            baseTypes.Add(DOCUMENT, DOCUMENT);
            baseTypes.Add(FOLDER, FOLDER);
            baseTypes.Add(POLICY, POLICY);
            if (watchPlugin)
            {
                baseTypes.Add(WATCHED, "cmis:secondary");
            }
            Add(null, FOLDER, new Dictionary<string, List<string>> { { "cmis:name", new List<string> { string.Empty } } }, null, false, null);
            listener.Prefixes.Add(string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}/", port));
        }

        public int Port { get; }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context.Response, 200, Handle(context));
                }
                catch (RefusedException ex)
                {
                    Answer(context.Response, ex.Status, Encoding.UTF8.GetBytes(ex.Message));
                }
                catch (Exception ex)
                {
                    Answer(context.Response, 500, Encoding.UTF8.GetBytes(ex.Message));
                }
            }
        }

        private static void Answer(HttpListenerResponse response, int status, byte[] body)
        {
            try
            {
                response.StatusCode = status;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
            catch (Exception)
            {
                // The client has gone; nothing is left to answer.
            }
        }

        private byte[] Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] segments = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (segments.Length == 2 && segments[0] == "download")
            {
                StoredObject document = Find(segments[1], DOCUMENT);
                context.Response.ContentType = document.Properties["cmis:contentStreamMimeType"].Single();
                return document.Content;
            }
            if (request.Headers["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)))
            {
                throw new RefusedException(401, "Unable to create session for workspace default in repository " + repositoryId + ": authentication or authorization failed. Check credentials.");
            }
            if (segments.Length < 2 || segments[segments.Length - 2] != repositoryId)
            {
                throw new RefusedException(404, "Repository not found");
            }

            string operation = request.HttpMethod + " " + segments[segments.Length - 1];
            if (operation == "GET repository")
            {
                return Encode(new Dictionary<string, List<string>> { { "repositoryId", new List<string> { repositoryId } } });
            }
            if (operation == "GET type")
            {
                return Encode(Type(request.QueryString["id"]));
            }
            if (operation == "GET object")
            {
                return Encode(FindByPath(request.QueryString["path"]).Properties);
            }

            byte[] body = ReadBody(request);
            int end = Enumerable.Range(0, body.Length).First(index => body[index] == '\n' && (index == 0 || body[index - 1] == '\n'));
            Dictionary<string, List<string>> properties = Wire.Read(Encoding.UTF8.GetString(body, 0, end));
            switch (operation)
            {
                case "POST create":
                    StoredObject folder = Find(request.QueryString["folderId"], FOLDER);
                    string typeId = properties["cmis:objectTypeId"].Single();
                    byte[] content = body.Skip(end + 1).ToArray();
                    return Encode(Add(folder, Type(typeId)["baseId"].Single(), properties, content, request.QueryString["versioningState"] == "checkedout", request.QueryString["mimeType"]).Properties);
                case "POST update":
                    StoredObject updated = Find(request.QueryString["id"], null);
                    properties.TryGetValue(SECONDARY_TYPES, out List<string> secondaryTypes);
                    secondaryTypes?.ForEach(secondaryType => Type(secondaryType));
                    properties.ToList().ForEach(property => updated.Properties[property.Key] = property.Value);
                    return Encode(updated.Properties);
                case "POST apply":
                    StoredObject target = Find(request.QueryString["id"], null);
                    properties[POLICY_IDS].ForEach(policyId => Find(policyId, POLICY));
                    target.Properties[POLICY_IDS] = target.Properties[POLICY_IDS].Union(properties[POLICY_IDS]).ToList();
                    return Encode(target.Properties);
                default:
                    throw new RefusedException(405, "Not supported: " + operation);
            }
        }

        private Dictionary<string, List<string>> Type(string typeId)
        {
            if (typeId == null || !baseTypes.ContainsKey(typeId))
            {
                throw new RefusedException(404, "Type not found: " + typeId);
            }
            return new Dictionary<string, List<string>>
            {
                { "id", new List<string> { typeId } },
                { "baseId", new List<string> { baseTypes[typeId] } },
                { "versionable", new List<string> { (versionable && typeId == DOCUMENT).ToString() } }
            };
        }

        private StoredObject Add(StoredObject folder, string baseTypeId, Dictionary<string, List<string>> properties, byte[] content, bool checkedOut, string mimeType)
        {
            string name = properties["cmis:name"].Single();
            if (baseTypeId == "cmis:secondary")
            {
                throw new RefusedException(400, "Not a creatable type: " + baseTypeId);
            }
            if (folder != null && Children(folder).Any(child => child.Name == name))
            {
                throw new RefusedException(409, "Name already taken: " + name);
            }
            StoredObject created = new StoredObject { Parent = folder, Content = content, Properties = properties };
            string id = (++lastId).ToString(CultureInfo.InvariantCulture);
            properties["cmis:objectId"] = new List<string> { id };
            properties["cmis:baseTypeId"] = new List<string> { baseTypeId };
            properties["cmis:createdBy"] = new List<string> { user };
            properties[POLICY_IDS] = new List<string>();
            if (baseTypeId == FOLDER)
            {
                properties["cmis:path"] = new List<string> { folder == null ? "/" : Path(folder) + name };
            }
            if (baseTypeId == DOCUMENT)
            {
                properties["cmis:contentStreamLength"] = new List<string> { content.Length.ToString(CultureInfo.InvariantCulture) };
                properties["cmis:isVersionSeriesCheckedOut"] = new List<string> { checkedOut.ToString() };
                properties["cmis:contentStreamMimeType"] = new List<string> { mimeType };
            }
            objects.Add(id, created);
            return created;
        }

        private StoredObject Find(string id, string baseTypeId)
        {
            StoredObject found;
            if (id == null || !objects.TryGetValue(id, out found) || (baseTypeId != null && found.BaseTypeId != baseTypeId))
            {
                throw new RefusedException(404, "Object not found: " + id);
            }
            return found;
        }

        private StoredObject FindByPath(string path)
        {
            StoredObject found = objects["1"];
            foreach (string name in (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                found = Children(found).FirstOrDefault(child => child.Name == name);
                if (found == null)
                {
                    throw new RefusedException(404, "Object not found: " + path);
                }
            }
            return found;
        }

        private IEnumerable<StoredObject> Children(StoredObject folder)
        {
            return objects.Values.Where(child => child.Parent == folder);
        }

        private static string Path(StoredObject folder)
        {
            return folder.Properties["cmis:path"].Single().TrimEnd('/') + "/";
        }

        private static byte[] Encode(Dictionary<string, List<string>> properties)
        {
            return Encoding.UTF8.GetBytes(Wire.Write(properties));
        }

        private static byte[] ReadBody(HttpListenerRequest request)
        {
            using (MemoryStream body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                return body.ToArray();
            }
        }

        private class StoredObject
        {
            public StoredObject Parent;
            public byte[] Content;
            public Dictionary<string, List<string>> Properties;

            public string Name { get { return Properties["cmis:name"].Single(); } }

            public string BaseTypeId { get { return Properties["cmis:baseTypeId"].Single(); } }
        }

        private class RefusedException : Exception
        {
            public RefusedException(int status, string message) : base(message)
            {
                Status = status;
            }

            public int Status { get; }
        }
    }
}
