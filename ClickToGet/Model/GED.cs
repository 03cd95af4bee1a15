/*
 * Builds two locations for an article code: a document-viewer query URL filled in from a template,
 * and a folder path found by walking a shared directory tree by code prefixes. CodeArticle must be
 * set before GetXimmURL is read or UpdateConsultURL is called, and the folder result is stored in
 * ConsulURL.
 */
using System;
using System.IO;
using System.Linq;

namespace ClickToGet.Model
{
    /// <summary>
    /// Class des accés aux consultations GEDs
    /// </summary>
    public class GED
    {
        private string _codeArticle;
        private static string _consultURL = @"\\corp-share.example\group\Test&Mesure\Paris\Appli\consult\Ref_Dossier_Definition";

        public string GetXimmURL
        {
            get
            {
                var xidocURL = @"http://docserver.example:80/xemii/GSPAF_A_docsrc.aspx?G_USR=%1&PAC_ENV=ENV001&PAC_ORG=01&PAC_ID=XEPAC_%2&SRC_K1=%3&SRC_V1=%4&PAC_TYP=BLISTE;AVERIF;DATASH;DELCE;DOCCOM;DCOMHD;DOSENV;FDEMAN;FMAINT;FISECU;FICHDP;FICONT;FIMETH;FITECH;GAMME;GVENTE;HISTOR;NAPPLI;NAPLHD;NOTECH;NOPROG;NOTENF;PLANPY;PLANST;PRECOM;SAVTEC;SOURCE&W_OPT=101&W_MNU=100&MODE_AFF=0";
                // The placeholders are replaced in order, with the article code last, so text in
                // the code that looks like a placeholder is never substituted.
                xidocURL = xidocURL.Replace("%1", "XDOCVISU").Replace("%2", "ACTIVITE").Replace("%3", "NOART").Replace("%4", this._codeArticle);
                return xidocURL;
            }
        }

        public string CodeArticle 
        {
            get
            {
                return _codeArticle;
            }
            set
            {
                _codeArticle = value;
            }
        }

        public string ConsulURL { get; set; }

        public GED()
        {
        }

        public void UpdateConsultURL()
        {
            // Only the first six characters are searched; a shorter code throws
            // ArgumentOutOfRangeException and a null code throws NullReferenceException.
            this.ConsulURL = this.FindDirectory(_consultURL, this._codeArticle.Substring(0, 6));
        }

        private string FindDirectory(string url, string codeArticle)
        {
            var subDirectories = Directory.GetDirectories(url).ToList();
            // Tries the longest prefix first. If root holds folder 12, which holds 123456, the
            // code 123456 is first matched at i=2, and the recursive call returns the 123456
            // folder on its first pass.
            for (int i = codeArticle.Length; i > 0; i--)
            {
                var subDirectory = subDirectories.FirstOrDefault(s => s.Contains(url + "\\" + codeArticle.Substring(0, i)));

                if (!string.IsNullOrEmpty(subDirectory) && (i == codeArticle.Length))
                    return subDirectory;

                if (!string.IsNullOrEmpty(subDirectory))
                    return this.FindDirectory(subDirectory, codeArticle);
            }
            // Reached when no subfolder at this level matches any prefix, so the whole search
            // yields an empty string.
            return "";
        }
    }
}
