using System.Drawing;

namespace ClickToSearch.Properties
{
    /// <summary>
    /// Art embedded in the program; icone_ca.ico is a blank placeholder for the tray icon.
    /// </summary>
    internal static class Resources
    {
        internal static Icon icone_ca
        {
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("ClickToSearch.Resources.icone_ca.ico")); }
        }
    }
}
