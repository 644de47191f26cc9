/*
 * Command-line driver for the libraries. It picks a mode by the first argument and the exact
 * argument count, and a wrong command line prints the usage and returns 2. Any failure becomes one
 * localized error line and exit code 1. Upload creates a session, finds the target folder and
 * uploads each file. It adds a sharing policy when one is asked for, applies a watch if the
 * repository supports it, and prints one name and link pair per document.
 */
using alraRa.Attributes;
using alraRa.Constants.Utils;
using BranoLix.DotCMIS;
using BranoLix.Exceptions;
using BranoLix.Exceptions.Constants;
using BranoLix.Exceptions.Utils;
using BranoLix.Resources;
using BranoLix.UI.Forms;
using DotCMIS.Client;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Example
{
    /// <summary>
    /// Plays the libraries' caller: opens the proxy dialog, checks a connection, or uploads files
    /// and prints their links.
    /// </summary>
    public static class Program
    {
        private const string USAGE = "usage: example proxy\n"
            + "       example check URL USER PASSWORD REPOSITORY\n"
            + "       example upload URL USER PASSWORD REPOSITORY FOLDER DOWNLOAD_URI [--password P] [--valid-until yyyy-MM-dd] FILE...";

        [STAThread]
        public static int Main(string[] args)
        {
            // This is set first, so the catch block can localize its error text even when no
            // dialog has been opened.
            LocalizedDisplayValueAttribute.SetResourceManager(UILabels.ResourceManager);
            try
            {
                switch (args.FirstOrDefault())
                {
                    case "proxy" when args.Length == 1:
                        new ProxyForm().ShowDialog();
                        return 0;
                    case "check" when args.Length == 5:
                        SessionUtils.CheckConnection(new Uri(args[1]), args[2], args[3], args[4]);
                        Console.WriteLine("The connection works.");
                        return 0;
                    case "upload" when args.Length >= 8:
                        Upload(args);
                        return 0;
                    default:
                        Console.Error.WriteLine(USAGE);
                        return 2;
                }
            }
            catch (Exception ex)
            {
                // A credentials failure maps straight to Credentials. A general wrapper is mapped
                // by its inner exception, which is the original repository failure. Anything else
                // is mapped directly.
                DortaRexError error = ex is DortaRexCredentialsException ? DortaRexError.Credentials
                    : ex is DortaRexGeneralException ? ex.InnerException.GetDortaRexError()
                    : ex.GetDortaRexError();
                // A cancelled upload has no message to show.
                Console.Error.WriteLine(error == DortaRexError.CancelUploading ? error.ToString() : error.GetLocalizedDisplayValue());
                return 1;
            }
        }

        private static void Upload(string[] args)
        {
            string user = args[2];
            // This takes arguments from index 7 on, the options and files mixed; TakeOption
            // removes each option with its value, so only paths remain, e.g. "a.txt --password P
            // b.txt" leaves a.txt and b.txt.
            List<string> options = args.Skip(7).ToList();
            string password = TakeOption(options, "--password");
            string validUntil = TakeOption(options, "--valid-until");

            ISession session = SessionUtils.CreateSession(new Uri(args[1]), user, args[3], args[4]);
            IFolder folder = FolderUtils.GetFolder(session, args[5]);
            // ToList runs every upload here, before any policy work, and keeps the order of the
            // files, which the watch step needs.
            List<IDocument> documents = options.Select(file => DocumentUtils.UploadFile(session, folder, Path.GetFullPath(file))).ToList();
            foreach (IDocument document in documents)
            {
                Dictionary<string, object> policyProperties = password != null && validUntil != null ? PropertyCreationUtils.GetPropertyToCreatePasswordAndValidUntilPolicy(password, ParseDate(validUntil))
                    : password != null ? PropertyCreationUtils.GetPropertyToCreatePasswordPolicy(password)
                    : validUntil != null ? PropertyCreationUtils.GetPropertyToCreateValidUntilPolicy(ParseDate(validUntil))
                    : null;
                // A policy is created only when one was asked for and the user has none on this
                // document yet.
                if (policyProperties != null && !DocumentUtils.PolicyExists(session, user, document))
                {
                    DocumentUtils.CreatePolicy(session, user, document, policyProperties);
                }
                if (WatchUtils.IsWatchPluginInstalled(session))
                {
                    // The document's position in the list is also its file's position in options,
                    // so the watch gets the path the document was uploaded from.
                    WatchUtils.ApplyWatch(document, options[documents.IndexOf(document)], user);
                }
            }
            foreach (KeyValuePair<string, string> link in DocumentUtils.GetUploadedFilenames2Link(args[6], documents))
            {
                Console.WriteLine(link.Key + " " + link.Value);
            }
        }

        private static string TakeOption(List<string> options, string name)
        {
            int index = options.IndexOf(name);
            // An option with no value after it, such as a trailing --password, counts as absent
            // and stays in the list, so it is then treated as a file.
            if (index < 0 || index + 1 >= options.Count)
            {
                return null;
            }
            string value = options[index + 1];
            options.RemoveRange(index, 2);
            return value;
        }

        private static DateTime ParseDate(string date)
        {
            return DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
