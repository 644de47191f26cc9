/*
 * Resolves folder paths on the CMIS server and creates folders that are missing. GetFolder and
 * CreateFolder call each other: a missing folder is created inside its parent, and fetching that
 * parent goes back through GetFolder. As a result, every missing ancestor is created, from the
 * nearest existing one downward.
 */
using BranoLix.Exceptions;
using BranoLix.General;
using DotCMIS.Client;
using DotCMIS.Exceptions;
using System;
using System.Globalization;
using BranoLix.Resources;
using alraRa.Utils.General;
using System.IO;

namespace BranoLix.DotCMIS
{
    /// <summary>
    /// Looks up folders by path and creates missing ones, wrapping failures in
    /// DortaRexGeneralException.
    /// </summary>
    public class FolderUtils
    {
        private static readonly NLog.Logger ClassLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Any failure other than not-found is wrapped in DortaRexGeneralException. This includes
        /// the InvalidCastException raised when the path names a non-folder object.
        /// </summary>
        public static IFolder GetFolder(ISession session, string path)
        {
            IFolder folder;
            try
            {
                folder = (IFolder)session.GetObjectByPath(DortaRexAgreements.ConvertToCmisPath(path), SessionUtils.CreateOperationContext(session));
            }
            catch (CmisObjectNotFoundException)
            {
                // The missing folder is created under its parent directory path, using the path's
                // last segment as its name.
                folder = CreateFolder(session, Path.GetDirectoryName(path), FileUtils.GetFolderName(path));
            }
            catch (Exception ex)
            {
                if (ex is DortaRexGeneralException) throw;
                throw new DortaRexGeneralException(ex);
            }
            ClassLogger.Info(LogMessages.GetFolder, folder.Name);
            return folder;
        }

        /// <summary>
        /// If folderName is taken, this probes name(1), name(2) and so on, and uses the first free
        /// one. For example, with Reports and Reports(1) present, Reports(2) is created. When
        /// called from GetFolder, the first probe fails, so the plain name is used.
        /// </summary>
        public static IFolder CreateFolder(ISession session, string path, string folderName)
        {
            bool nameAlreadySet = true;
            int folderCounter = 1;
            string newFolderName = folderName;

            try
            {
                session.GetObjectByPath(DortaRexAgreements.ConvertToCmisPath(Path.Combine(path, folderName)), SessionUtils.CreateOperationContext(session));
                while (nameAlreadySet)
                {
                    try
                    {
                        newFolderName = string.Format(CultureInfo.CurrentCulture, folderName + "({0})", folderCounter++);
                        // These probes pass no operation context, so the session's default one
                        // applies instead of the uncached one.
                        session.GetObjectByPath(DortaRexAgreements.ConvertToCmisPath(Path.Combine(path, newFolderName)));
                    }
                    catch (CmisObjectNotFoundException)
                    {
                        nameAlreadySet = false;
                    }
                }
            }
            catch (CmisObjectNotFoundException)
            {
                newFolderName = folderName;
            }
            catch (Exception ex)
            {
                if (ex is DortaRexGeneralException) throw;
                throw new DortaRexGeneralException(ex);
            }

            IFolder createdFolder = GetFolder(session, path).CreateFolder(PropertyCreationUtils.GetPropertiesToCreateFolder(newFolderName));
            ClassLogger.Info(LogMessages.CreateFolder);
            return createdFolder;
        }
    }
}
