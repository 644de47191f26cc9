// Stand-in for the DotCMIS client library: a session that talks to the repository at the
// AtomPub URL over plain HTTP (see Wire.cs and stubs/CmisServer) and the objects it returns.
using DotCMIS.Client;
using DotCMIS.Data.Impl;
using DotCMIS.Enums;
using DotCMIS.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace DotCMIS.Client.Impl
{
    public class SessionFactory
    {
        public static SessionFactory NewInstance()
        {
            return new SessionFactory();
        }

        /// <summary>
        /// Asks the repository for itself, so a wrong URL, repository id, user or password fails
        /// here.
        /// </summary>
        public ISession CreateSession(IDictionary<string, string> parameters)
        {
            Session session = new Session(parameters);
            session.Send("GET", "repository");
            return session;
        }
    }

    internal class Session : ISession
    {
        private readonly string repositoryUrl;
        private readonly string authorization;
        private readonly int connectTimeout;
        private readonly int readTimeout;

        public Session(IDictionary<string, string> parameters)
        {
            repositoryUrl = parameters[SessionParameter.AtomPubUrl].TrimEnd('/') + "/" + Uri.EscapeDataString(parameters[SessionParameter.RepositoryId]) + "/";
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(parameters[SessionParameter.User] + ":" + parameters[SessionParameter.Password]));
            connectTimeout = int.Parse(parameters[SessionParameter.ConnectTimeout], CultureInfo.InvariantCulture);
            readTimeout = int.Parse(parameters[SessionParameter.ReadTimeout], CultureInfo.InvariantCulture);
        }

        public ICmisObject GetObjectByPath(string path)
        {
            return CmisObject.Create(this, Send("GET", "object?path=" + Uri.EscapeDataString(path)));
        }

        public ICmisObject GetObjectByPath(string path, IOperationContext context)
        {
            // This stand-in keeps no cache, so every context reads the repository.
            return GetObjectByPath(path);
        }

        public IObjectType GetTypeDefinition(string typeId)
        {
            Dictionary<string, List<string>> type = Send("GET", "type?id=" + Uri.EscapeDataString(typeId));
            if (type["baseId"].Single() != CmisValue.GetCmisValue(BaseTypeId.CmisDocument))
            {
                return new ObjectType();
            }
            return new DocumentType { IsVersionable = bool.Parse(type["versionable"].Single()) };
        }

        public IOperationContext CreateOperationContext()
        {
            return new OperationContext();
        }

        /// <summary>
        /// Sends one request; properties and content, when given, make up its body. An HTTP
        /// failure comes back as the CMIS exception that its status stands for.
        /// </summary>
        internal Dictionary<string, List<string>> Send(string method, string operation, IDictionary<string, object> properties = null, ContentStream content = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(repositoryUrl + operation);
            request.Method = method;
            request.Timeout = connectTimeout;
            request.ReadWriteTimeout = readTimeout;
            request.Headers[HttpRequestHeader.Authorization] = authorization;
            try
            {
                if (properties != null)
                {
                    WriteBody(request, properties, content);
                }
                using (WebResponse response = request.GetResponse())
                {
                    return Wire.Read(ReadText(response));
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                HttpWebResponse response = (HttpWebResponse)ex.Response;
                // Only 401, 403, 404 and 405 get their own exception types here; every other
                // status becomes CmisRuntimeException with the status description, whereas DotCMIS
                // turns a 400 into CmisInvalidArgumentException and most 409s into
                // CmisConstraintException.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        throw new CmisPermissionDeniedException(ReadText(response), ex);
                    case HttpStatusCode.NotFound:
                        throw new CmisObjectNotFoundException(ReadText(response), ex);
                    case HttpStatusCode.MethodNotAllowed:
                        throw new CmisNotSupportedException(ReadText(response), ex);
                    default:
                        throw new CmisRuntimeException(response.StatusDescription, ex);
                }
            }
            catch (WebException ex)
            {
                throw new CmisRuntimeException(ex.Status.ToString(), ex);
            }
        }

        private static void WriteBody(HttpWebRequest request, IDictionary<string, object> properties, ContentStream content)
        {
            byte[] head = Encoding.UTF8.GetBytes(Wire.Write(properties.ToDictionary(property => property.Key, property => ToStrings(property.Value))) + "\n");
            request.ContentLength = head.Length + (content?.Length ?? 0);
            request.AllowWriteStreamBuffering = false;
            Stream body = request.GetRequestStream();
            try
            {
                body.Write(head, 0, head.Length);
                content?.Stream.CopyTo(body);
                body.Close();
            }
            catch (Exception ex) when (ex is IOException || ex is WebException)
            {
                throw new CmisConnectionException("Cannot access " + request.RequestUri + ": " + ex.Message, ex);
            }
        }

        private static List<string> ToStrings(object value)
        {
            if (value is DateTime)
            {
                return new List<string> { ((DateTime)value).ToString("o", CultureInfo.InvariantCulture) };
            }
            if (value is IEnumerable && !(value is string))
            {
                return ((IEnumerable)value).Cast<object>().SelectMany(ToStrings).ToList();
            }
            return new List<string> { Convert.ToString(value, CultureInfo.InvariantCulture) };
        }

        private static string ReadText(WebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }

    internal class OperationContext : IOperationContext
    {
        public bool CacheEnabled { get; set; } = true;
    }

    internal class Property : IProperty
    {
        public string Id { get; set; }

        public IList<object> Values { get; set; }
    }

    internal class ObjectType : IObjectType
    {
    }

    internal class DocumentType : ObjectType, IDocumentType
    {
        public bool? IsVersionable { get; set; }
    }

    internal class CmisObject : ICmisObject
    {
        protected readonly Session Session;

        protected CmisObject(Session session, Dictionary<string, List<string>> properties)
        {
            Session = session;
            Load(properties);
        }

        public static CmisObject Create(Session session, Dictionary<string, List<string>> properties)
        {
            switch (properties["cmis:baseTypeId"].Single())
            {
                case "cmis:folder":
                    return new Folder(session, properties);
                case "cmis:document":
                    return new Document(session, properties);
                default:
                    // Any base type other than folder or document becomes a Policy here,
                    // cmis:relationship included, whereas DotCMIS builds a Relationship object for
                    // it.
                    return new Policy(session, properties);
            }
        }

        public string Id { get { return Value("cmis:objectId"); } }

        public string Name { get { return Value("cmis:name"); } }

        public IList<IProperty> Properties { get; private set; }

        public void UpdateProperties(IDictionary<string, object> properties)
        {
            Load(Session.Send("POST", "update?id=" + Uri.EscapeDataString(Id), properties));
        }

        public void ApplyPolicy(params IObjectId[] policyIds)
        {
            Load(Session.Send("POST", "apply?id=" + Uri.EscapeDataString(Id), new Dictionary<string, object> { { "cmis:policyIds", policyIds.Select(policyId => policyId.Id) } }));
        }

        protected string Value(string propertyId)
        {
            return (string)Properties.Single(property => property.Id == propertyId).Values.Single();
        }

        private void Load(Dictionary<string, List<string>> properties)
        {
            Properties = properties.Select(property => (IProperty)new Property { Id = property.Key, Values = property.Value.Cast<object>().ToList() }).ToList();
        }
    }

    internal class Folder : CmisObject, IFolder
    {
        public Folder(Session session, Dictionary<string, List<string>> properties) : base(session, properties) { }

        public string Path { get { return Value("cmis:path"); } }

        public IDocument CreateDocument(IDictionary<string, object> properties, ContentStream contentStream, VersioningState? versioningState)
        {
            // The content stream is read without a null check, so creating a document without
            // content throws here, which DotCMIS allows.
            return (IDocument)Create("&versioningState=" + CmisValue.GetCmisValue(versioningState ?? VersioningState.None) + "&mimeType=" + Uri.EscapeDataString(contentStream.MimeType), properties, contentStream);
        }

        public IFolder CreateFolder(IDictionary<string, object> properties)
        {
            return (IFolder)Create(string.Empty, properties, null);
        }

        public IPolicy CreatePolicy(IDictionary<string, object> properties)
        {
            return (IPolicy)Create(string.Empty, properties, null);
        }

        private CmisObject Create(string query, IDictionary<string, object> properties, ContentStream contentStream)
        {
            return Create(Session, Session.Send("POST", "create?folderId=" + Uri.EscapeDataString(Id) + query, properties, contentStream));
        }
    }

    internal class Document : CmisObject, IDocument
    {
        public Document(Session session, Dictionary<string, List<string>> properties) : base(session, properties) { }
    }

    internal class Policy : CmisObject, IPolicy
    {
        public Policy(Session session, Dictionary<string, List<string>> properties) : base(session, properties) { }
    }
}
