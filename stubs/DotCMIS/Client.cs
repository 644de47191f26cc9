// Stand-in for the DotCMIS client library: the client interfaces that the callers use.
using DotCMIS.Data.Impl;
using DotCMIS.Enums;
using System.Collections.Generic;

namespace DotCMIS.Client
{
    public interface ISession
    {
        ICmisObject GetObjectByPath(string path);

        ICmisObject GetObjectByPath(string path, IOperationContext context);

        IObjectType GetTypeDefinition(string typeId);

        IOperationContext CreateOperationContext();
    }

    public interface IOperationContext
    {
        bool CacheEnabled { get; set; }
    }

    public interface IObjectId
    {
        string Id { get; }
    }

    public interface IProperty
    {
        string Id { get; }

        IList<object> Values { get; }
    }

    public interface ICmisObject : IObjectId
    {
        string Name { get; }

        IList<IProperty> Properties { get; }

        /// <summary>
        /// This stub returns nothing, unlike DotCMIS, whose UpdateProperties returns the updated
        /// object.
        /// </summary>
        void UpdateProperties(IDictionary<string, object> properties);

        void ApplyPolicy(params IObjectId[] policyIds);
    }

    public interface IFolder : ICmisObject
    {
        string Path { get; }

        IDocument CreateDocument(IDictionary<string, object> properties, ContentStream contentStream, VersioningState? versioningState);

        IFolder CreateFolder(IDictionary<string, object> properties);

        IPolicy CreatePolicy(IDictionary<string, object> properties);
    }

    public interface IDocument : ICmisObject
    {
    }

    public interface IPolicy : ICmisObject
    {
    }

    public interface IObjectType
    {
    }

    public interface IDocumentType : IObjectType
    {
        bool? IsVersionable { get; }
    }
}
