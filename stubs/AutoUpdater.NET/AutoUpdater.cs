// Stand-in for the AutoUpdater.NET package (namespace AutoUpdaterDotNET), which the package registry here does
// not serve. It holds only the members ClickToGet calls, written from those calls: Start reads the update XML,
// and when its version is newer than the running program's it downloads the installer, starts it and ends the
// program.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace AutoUpdaterDotNET
{
    /// <summary>
    /// ForcedDownload installs an update without asking the user.
    /// </summary>
    public enum Mode
    {
        ForcedDownload
    }

    public static class AutoUpdater
    {
        /// <summary>
        /// The update cannot be skipped; with the only mode, ForcedDownload, nothing offers to skip it anyway.
        /// </summary>
        public static bool Mandatory { get; set; }

        public static Mode UpdateMode { get; set; }

        /// <summary>
        /// When false a failed check or download is dropped silently.
        /// </summary>
        public static bool ReportErrors { get; set; }

        /// <summary>
        /// Checks in the background the XML at appCast, whose item/version and item/url name the newest
        /// build and its installer.
        /// </summary>
        public static void Start(string appCast)
        {
            Task.Run(() =>
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(appCast);
                    Version version = new Version(document.SelectSingleNode("item/version").InnerText.Trim());
                    string url = document.SelectSingleNode("item/url").InnerText.Trim();

                    if (version > Assembly.GetEntryAssembly().GetName().Version)
                    {
                        string installer = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).LocalPath));
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile(url, installer);
                        }
                        Process.Start(installer);
                        Environment.Exit(0);
                    }
                }
                catch (Exception e)
                {
                    if (ReportErrors)
                    {
                        MessageBox.Show(e.Message, "Update check failed");
                    }
                }
            });
        }
    }
}
