/*
 * Stores and reads this program's per-user Windows startup entry under the HKCU Run key. The
 * getter returns true only when the entry exists and the text before " -StartupMode" equals this
 * assembly's location. The setter either writes that path with the flag appended or deletes the
 * entry.
 */
using Microsoft.Win32;
using System.Windows;

namespace ClickToGet.Model
{
    internal class WinRegistry
    {
        #region Fields

        private bool autoStart;

        #endregion Fields

        #region Properties

        public bool AutoStart
        {
            get
            {
                string keyValue = null;
                using (RegistryKey rkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    if (rkey != null)
                    {
                        keyValue = rkey.GetValue("ClickToGet") as string;
                    }
                }

                // A value of C:\app\ClickToGet.exe -StartupMode yields C:\app\ClickToGet.exe,
                // which must equal ResourceAssembly.Location exactly; an entry pointing to another
                // path reads as false.
                return (keyValue != null ? keyValue.Split(new string[] { " -StartupMode" }, System.StringSplitOptions.None)[0] == Application.ResourceAssembly.Location : false);
            }

            set
            {
                using (RegistryKey rkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    // If the Run key cannot be opened, nothing is written and the getter keeps
                    // reporting the old state.
                    if (rkey != null)
                    {
                        if (value)
                        {
                            rkey.SetValue("ClickToGet", Application.ResourceAssembly.Location + " -StartupMode");
                        }
                        else
                        {
                            // Passing false stops DeleteValue from throwing when the entry is
                            // already absent.
                            rkey.DeleteValue("ClickToGet", false);
                        }
                        this.autoStart = value;
                    }
                }
            }
        }
        #endregion Properties
    }
}
