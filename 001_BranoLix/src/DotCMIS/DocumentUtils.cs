/*
 * Uploads a local file as a CMIS document into a folder and attaches policies to documents.
 * UploadFile takes its content stream and properties from PropertyCreationUtils. It creates the
 * document checked out when the repository's document type is versionable. On a proxy error it
 * recovers by fetching the document by its path. Policies live under /policies/<username>:
 * PolicyExists looks one up by the document's Id and applies it if found. CreatePolicy gets or
 * creates that user folder through FolderUtils and creates a policy named after the document Id,
 * the same name PolicyExists looks up.
 */
using BranoLix.Exceptions;
using BranoLix.Exceptions.Constants;
using BranoLix.Exceptions.Utils;
using BranoLix.General;
using BranoLix.Resources;
using DotCMIS.Client;
using DotCMIS.Data.Impl;
using DotCMIS.Enums;
using alraRa.Utils.General;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BranoLix.DotCMIS
{
    public class DocumentUtils
    {
        private static readonly NLog.Logger ClassLogger = NLog.LogManager.GetCurrentClassLogger();
        private const string SLASH = "/";

        /// <summary>
        /// Starts from the name and policy-type entries, named after the document Id, then adds the
        /// caller's entries. Dictionary.Add throws ArgumentException if the caller also supplies
        /// cmis:name or cmis:objectTypeId.
        /// </summary>
        private static Dictionary<string, object> CreateFullPolicyProperties(Dictionary<string, object> policyProperties, string documentId)
        {
            Dictionary<string, object> result = PropertyCreationUtils.GetPropertiesToCreatePublicPolicy(documentId);
            policyProperties.ToList().ForEach(keyValuePair => result.Add(keyValuePair.Key, keyValuePair.Value));
            return result;
        }

        /// <summary>
        /// The content stream opened here is disposed in the finally block whether creation
        /// succeeds or fails. Errors from opening the file or reading its properties happen before
        /// the try, so they propagate unwrapped.
        /// </summary>
        public static IDocument UploadFile(ISession session, IFolder uploadFolder, string filepath)
        {
            IDocument createdDoc;

            ContentStream contentStream = PropertyCreationUtils.GetContentStream(filepath);
            Dictionary<string, object> propertiesToCreateDocument = PropertyCreationUtils.GetPropertiesToCreateDocument(filepath);

            try
            {
                // A versionable repository gets the new document created checked out; otherwise no
                // versioning state is requested.
                VersioningState versioningState = VersioningState.None;
                if (isVersionable(session)) versioningState = VersioningState.CheckedOut;

                createdDoc = uploadFolder.CreateDocument(propertiesToCreateDocument, contentStream, versioningState);
            }
            catch(Exception ex)
            {
                // Exceptions that are already DortaRexGeneralException pass through unchanged
                // instead of being wrapped twice.
                if(ex is DortaRexGeneralException) throw;

                // A proxy error is treated as an upload that still reached the server, so the
                // document is fetched by folder path plus file name. If that lookup fails, its
                // exception leaves the method unwrapped.
                if (ex.GetDortaRexError() == DortaRexError.ProxyError)
                {
                    ClassLogger.Info(LogMessages.ProxyErrorWithUpload, Path.GetExtension(filepath), FileUtils.GetSizeReadable(filepath));
                    createdDoc = (IDocument)session.GetObjectByPath(uploadFolder.Path + SLASH + Path.GetFileName(filepath));
                }
                else
                {
                    throw new DortaRexGeneralException(ex);
                }
            }
            finally
            {
                contentStream.Stream.Dispose();
            }

            ClassLogger.Info(LogMessages.CreateDocument, Path.GetExtension(filepath), FileUtils.GetSizeReadable(filepath));
            return createdDoc;
        }

        private static bool isVersionable(ISession session)
        {
            // IsVersionable is nullable, so comparing with true treats an unset value as not
            // versionable.
            return (session.GetTypeDefinition(CmisValue.GetCmisValue(BaseTypeId.CmisDocument)) as IDocumentType).IsVersionable == true;
        }

        /// <summary>
        /// Maps each document name to the download URI with the Id appended directly and no
        /// separator added. For example, Id 42 and name a.pdf give a.pdf -&gt; &lt;uri&gt;42.
        /// ToDictionary throws ArgumentException if two documents share a name.
        /// </summary>
        public static Dictionary<string, string> GetUploadedFilenames2Link(string dortaRexDownloadUri, List<IDocument> uploadedDocuments)
        {
            return uploadedDocuments.ToDictionary(uploadedDocument => uploadedDocument.Name, uploadedDocument => dortaRexDownloadUri + uploadedDocument.Id);
        }

        /// <summary>
        /// Besides returning a flag, this applies the policy to the document when the policy is
        /// found. Only CmisObjectNotFoundException yields false; any other failure from the lookup
        /// or from ApplyPolicy propagates.
        /// </summary>
        public static bool PolicyExists(ISession session, string username, IDocument attachmentDocument)
        {
            bool policyExists = true;
            // Null arguments are reported in the order session, document, username, each with its
            // own message.
            if (session == null || username == null || attachmentDocument == null)
            {
                if (session == null)
                {
                    ClassLogger.Info("Session is null in DotCMIS.DocumentUtils.PolicyExists");
                    throw new NullReferenceException("Something went wrong with your Session, please try again");
                }
                else if (attachmentDocument == null)
                {
                    ClassLogger.Info("Attached Document is null in DotCMIS.DocumentUtils.CreatePolicy");
                    throw new NullReferenceException("Something went wrong with your attached Document, please try again");
                }
                else
                {
                    ClassLogger.Info("Username is null in DotCMIS.DocumentUtils.CreatePolicy");
                    throw new NullReferenceException("Something went wrong with your credentials, please try again");
                }
            }

            // Expected location: the user's policy folder plus the document Id, the name
            // CreatePolicy gives a new policy.
            string path = "/policies/" + username + "/" + attachmentDocument.Id;
            try
            {
                // The uncached context makes the lookup see policies created since the session
                // opened.
                IObjectId createdPolicyId = session.GetObjectByPath(path, SessionUtils.CreateOperationContext(session));
                attachmentDocument.ApplyPolicy(createdPolicyId);
                ClassLogger.Info(LogMessages.ApplyPolicy, attachmentDocument.Id, createdPolicyId.Id);
            }
            catch (global::DotCMIS.Exceptions.CmisObjectNotFoundException)
            {
                policyExists = false;
            }
            return policyExists;
        }

        /// <summary>
        /// Null checks run in the order session, document, properties, username. If the user's
        /// policy folder does not exist yet, FolderUtils creates it together with any missing
        /// ancestors.
        /// </summary>
        public static void CreatePolicy(ISession session, string username, IDocument attachmentDocument, Dictionary<string, object> policyProperties)
        {
            if (session == null || username == null || attachmentDocument == null || policyProperties == null)
            {
                if (session == null)
                {
                    ClassLogger.Info("Session is null in DotCMIS.DocumentUtils.CreatePolicy");
                    throw new NullReferenceException("Something went wrong with your Session, please try again");
                } else if (attachmentDocument == null)
                {
                    ClassLogger.Info("attachedDocument is null in DotCMIS.DocumentUtils.CreatePolicy");
                    throw new NullReferenceException("Something went wrong with your attached Document, please try again");
                }
                else if (policyProperties == null)
                {
                    ClassLogger.Info("PolicyProperties are null in DotCMIS.DocumentUtils.CreatePolicy");
                    throw new NullReferenceException("Something went wrong, please try again");
                }
                else
                {
                    ClassLogger.Info("Username is null in DotCMIS.DocumentUtils.CreatePolicy");
                    throw new NullReferenceException("Something went wrong with your credentials, please try again");
                }
            }
                
            // The new policy carries the caller's properties plus the Id-based name, and is then
            // applied to the document.
            IObjectId createdPolicyId = FolderUtils.GetFolder(session, "/policies/" + username).CreatePolicy(CreateFullPolicyProperties(policyProperties, attachmentDocument.Id));
            attachmentDocument.ApplyPolicy(createdPolicyId);
            ClassLogger.Info(LogMessages.ApplyPolicy, attachmentDocument.Id, createdPolicyId.Id);
        }
    }
}
