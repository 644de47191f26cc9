/*
 * Builds the property maps and the content stream that the DotCMIS create and update calls in this
 * namespace consume. Keys are CMIS or repository property ids, and type ids come from
 * CmisValue.GetCmisValue. GetPropertiesToWatchFile reads the object's current secondary types so
 * that an update keeps them.
 */
using DotCMIS.Data.Impl;
using DotCMIS.Enums;
using alraRa.Utils.General;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BranoLix.DotCMIS
{
    public static class PropertyCreationUtils
    {
        public static Dictionary<string, object> GetPropertiesToCreateFolder(string folderName)
        {
            return new Dictionary<string, object>(2)
            {
                { "cmis:name", folderName },
                { "cmis:objectTypeId", CmisValue.GetCmisValue(BaseTypeId.CmisFolder) }
            };
        }

        /// <summary>
        /// Timestamps come from the local file system in local time, so the document keeps the
        /// file's creation and modification dates. ds:userModificationDate also takes the last
        /// write time.
        /// </summary>
        public static Dictionary<string, object> GetPropertiesToCreateDocument(string path)
        {
            Dictionary<string, object> propertiesToCreateDocument = new Dictionary<string, object>(5);
            string filename = Path.GetFileName(path);
            propertiesToCreateDocument.Add("cmis:name", filename);
            propertiesToCreateDocument.Add("cmis:objectTypeId", CmisValue.GetCmisValue(BaseTypeId.CmisDocument));
            propertiesToCreateDocument.Add("cmis:creationDate", File.GetCreationTime(path));
            propertiesToCreateDocument.Add("cmis:lastModificationDate", File.GetLastWriteTime(path));
            propertiesToCreateDocument.Add("ds:userModificationDate", File.GetLastWriteTime(path));
            return propertiesToCreateDocument;
        }

        public static Dictionary<string, object> GetPropertiesToCreatePublicPolicy(string policyName)
        {
            return new Dictionary<string, object>(2)
            {
                { "cmis:name", policyName },
                { "cmis:objectTypeId", CmisValue.GetCmisValue(DsPolicyTypeId.CmisPolicy) }
            };
        }

        /// <summary>
        /// The policy type's CMIS value serves as the property id, mapped to the password.
        /// </summary>
        public static Dictionary<string, object> GetPropertyToCreatePasswordPolicy(string password)
        {
            return new Dictionary<string, object>(1)
            {
                { CmisValue.GetCmisValue(DsPolicyTypeId.DataspacePasswordPolicy), password }
            };
        }

        public static Dictionary<string, object> GetPropertyToCreateValidUntilPolicy(DateTime validUntilDate)
        {
            return new Dictionary<string, object>(1)
            {
                { CmisValue.GetCmisValue(DsPolicyTypeId.DataspaceValidUntilPolicy), validUntilDate }
            };
        }

        /// <summary>
        /// Merges the valid-until entry into the password map so that one policy carries both.
        /// </summary>
        public static Dictionary<string, object> GetPropertyToCreatePasswordAndValidUntilPolicy(string password, DateTime validUntilDate)
        {
            Dictionary<string, object> result = GetPropertyToCreatePasswordPolicy(password);
            GetPropertyToCreateValidUntilPolicy(validUntilDate).ToList().ForEach(keyValuePair => result.Add(keyValuePair.Key, keyValuePair.Value));
            return result;
        }

        /// <summary>
        /// Setting cmis:secondaryObjectTypeIds replaces the whole list, so the current types are
        /// read first and dssec:watched is appended. Nothing checks for an entry already present,
        /// so a second call lists it twice.
        /// </summary>
        public static Dictionary<string, object> GetPropertiesToWatchFile(global::DotCMIS.Client.ICmisObject uploadedObject)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>(1);
            List<string> secondaryTypeValues = SecondaryTypeUtils.GetSecondaryTypeValues(uploadedObject);
            secondaryTypeValues.Add("dssec:watched");
            properties.Add("cmis:secondaryObjectTypeIds", secondaryTypeValues);

            return properties;
        }

        /// <summary>
        /// ds:watchers becomes a one-element list, so an update with this map replaces any existing
        /// watchers with this user's value.
        /// </summary>
        public static Dictionary<string, object> GetPropertiesToSetDownloadWatchers(global::DotCMIS.Client.ICmisObject uploadedObject, string userId)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>(1);

            List<string> watchers = new List<string> { WatchUtils.CreateWatchersPropertyValue(uploadedObject, userId) };
            properties.Add("ds:watchers", watchers);

            return properties;
        }

        /// <summary>
        /// Reads go through a CryptoStream that feeds each byte to SHA-1 as DotCMIS consumes it;
        /// the hash is not read here. Length comes from the file stream because CryptoStream.Length
        /// is not supported. FileShare.ReadWrite lets other processes keep the file open. The
        /// caller must dispose Stream; disposing the CryptoStream also closes the file.
        /// </summary>
        public static ContentStream GetContentStream(string path)
        {
            ContentStream contentStream = new ContentStream();
            FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            System.Security.Cryptography.SHA1Managed sha1 = new System.Security.Cryptography.SHA1Managed();
            System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(fileStream, sha1, System.Security.Cryptography.CryptoStreamMode.Read);
            string filename = Path.GetFileName(path);
            contentStream.FileName = filename;
            contentStream.MimeType = MimeTypeUtils.GetMIMEType(filename);
            contentStream.Length = fileStream.Length;
            contentStream.Stream = cryptoStream;
            return contentStream;
        }
    }
}
