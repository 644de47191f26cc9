/*
 * Marks an uploaded document as watched and registers a user as a download watcher, for
 * repositories that define the dssec:watched type. ApplyWatch first adds the secondary type and
 * then writes ds:watchers, as two separate property updates. The local file path is used only for
 * log entries.
 */
using BranoLix.Exceptions;
using BranoLix.Resources;
using DotCMIS.Client;
using alraRa.Utils.General;
using System;
using System.IO;

namespace BranoLix.DotCMIS
{
    public static class WatchUtils
    {
        private static readonly NLog.Logger ClassLogger = NLog.LogManager.GetCurrentClassLogger();
        private const string WATCHERS_PROPERTY_VALUE = "watch:uid:{0}=download";

        /// <summary>
        /// Any exception from fetching the type definition counts as not installed, including a
        /// connection failure.
        /// </summary>
        public static bool IsWatchPluginInstalled(ISession session)
        {
            bool isWatchPluginInstalled = true;
            try
            {
                session.GetTypeDefinition("dssec:watched");
            }
            catch (Exception)
            {
                isWatchPluginInstalled = false;
            }
            return isWatchPluginInstalled;
        }

        /// <summary>
        /// Nothing is undone on failure: if AddWatcher fails, the secondary type added by
        /// ActivateWatch stays on the object.
        /// </summary>
        public static void ApplyWatch(ICmisObject uploadedObject, string path, string userId)
        {
            try
            {
                ActivateWatch(uploadedObject, path);
                AddWatcher(uploadedObject, path, userId);
            }
            catch (Exception ex)
            {
                if (ex is DortaRexGeneralException) throw;
                throw new DortaRexGeneralException(ex);
            }
            
        }

        public static string CreateWatchersPropertyValue(ICmisObject uploadedObject, string userId)
        {
            // Only userId shapes the value; for example, u17 gives watch:uid:u17=download.
            return string.Format(WATCHERS_PROPERTY_VALUE, userId);
        }

        private static void ActivateWatch(ICmisObject uploadedObject, string path)
        {
            uploadedObject.UpdateProperties(PropertyCreationUtils.GetPropertiesToWatchFile(uploadedObject));
            ClassLogger.Info(LogMessages.ActivatedWatch, Path.GetExtension(path), FileUtils.GetSizeReadable(path));
        }

        private static void AddWatcher(ICmisObject uploadedObject, string path, string userId)
        {
            uploadedObject.UpdateProperties(PropertyCreationUtils.GetPropertiesToSetDownloadWatchers(uploadedObject, userId));
            ClassLogger.Info(LogMessages.AddedWatchers, Path.GetExtension(path), FileUtils.GetSizeReadable(path));
        }
    }
}
