/*
 * Switches the current user's start-at-logon entry for the running assembly on or off, through a
 * value in the Run registry key.
 */
using Microsoft.Win32;
using System.Reflection;

namespace ClickToGet.Model
{
    public class WinRegistry2
    {
        public WinRegistry2()
        {
        }

        public bool AutoStart
        {
            get
            {
                // Unlike the setter, this getter catches no errors.
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    // The value is named after the assembly, and when enabled its data is the
                    // assembly file path.
                    Assembly curAssembly = Assembly.GetExecutingAssembly();
                    if (rk.GetValue(curAssembly.GetName().Name) != null)
                        return true;
                    return false;
                }
            }
            set
            {
                // Any failure, such as deleting a value that does not exist or a missing key, is
                // swallowed, so the entry stays as it was and the caller gets no error.
                try
                {
                    using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
                    {
                        Assembly curAssembly = Assembly.GetExecutingAssembly();
                        if (value)
                            rk.SetValue(curAssembly.GetName().Name, curAssembly.Location);
                        else
                            rk.DeleteValue(curAssembly.GetName().Name);
                    }
                }
                catch
                {
                    ;
                }
            }
        }
    }
}
