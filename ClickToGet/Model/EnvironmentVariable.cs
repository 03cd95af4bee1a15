/*
 * Writes and reads machine-level environment variables. One method sets a fixed working-directory
 * list, another switches the MGLS_LICENSE_FILE entry between an enabled and a disabled value, and
 * a check reports whether that entry holds exactly the enabled value.
 */
using System;

namespace ClickToGet.Model
{
    public class EnvironmentVariable
    {
        public EnvironmentVariable()
        {
        }

        public void SetPadsDesignerGlobal()
        {
            // The value holds two directories separated by a semicolon and is written at machine
            // scope, not user or process scope.
            Environment.SetEnvironmentVariable("WDIR_PADSVX_2_5", "C:\\PADS Projects;\\\\cad-server.example\\Projets\\_Ressources", EnvironmentVariableTarget.Machine);
        }

        public void EnablePadsDesignerLicence(bool value)
        {
            // Disabling keeps the variable but adds a suffix to its value, so the check below
            // treats any value other than the exact enabled string as off.
            if (value)
                Environment.SetEnvironmentVariable("MGLS_LICENSE_FILE", "1717@cad-server.example", EnvironmentVariableTarget.Machine);

            else
                Environment.SetEnvironmentVariable("MGLS_LICENSE_FILE", "1717@cad-server.example_Disabled", EnvironmentVariableTarget.Machine);                
        }
        /// <summary>
        /// Indique si la variable MGLS_LICENSE_FILE avec la variable d'environnement du site de design
        /// </summary>
        /// <returns></returns>
        public bool IsEnablePadsDesignerLicence()
        {
            // Only machine scope is read, so a user or process value with the same name is
            // ignored; an unset variable gives null, which counts as disabled.
            var variable = Environment.GetEnvironmentVariable("MGLS_LICENSE_FILE", EnvironmentVariableTarget.Machine);
            return (variable == "1717@cad-server.example") ? true : false;            
        }
    }
}
