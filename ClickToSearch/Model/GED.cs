/*
 * Builds two lookup targets for a part code: a web address with the code filled into a fixed query
 * template, and a folder under a fixed share found by matching prefixes of the code against folder
 * names. Set CodeArticle before calling UpdateConsultURL, which stores its result in ConsulURL.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClickToSearch.Model
{
    public class GED
    {
        string _codeArticle;
        static string _consultURL = @"\\fileserver.example\group\Test&Mesure\Paris\Appli\consult\Ref_Dossier_Definition";

        public string GetXimmURL
        {
            get
            {
                // The placeholders %1 to %4 are replaced in turn, and only %4 changes, taking the
                // current code.
                string GEDurl = "http://docserver.example:80/xemii/GSPAF_A_docsrc.aspx?G_USR=%1&PAC_ENV=ENV001&PAC_ORG=01&PAC_ID=XEPAC_%2&SRC_K1=%3&SRC_V1=%4&PAC_TYP=BLISTE;AVERIF;DATASH;DELCE;DOCCOM;DCOMHD;DOSENV;FDEMAN;FMAINT;FISECU;FICHDP;FICONT;FIMETH;FITECH;GAMME;GVENTE;HISTOR;NAPPLI;NAPLHD;NOTECH;NOPROG;NOTENF;PLANPY;PLANST;PRECOM;SAVTEC;SOURCE&W_OPT=101&W_MNU=100&MODE_AFF=0";
                GEDurl = GEDurl.Replace("%1", "XDOCVISU");
                GEDurl = GEDurl.Replace("%2", "ACTIVITE");
                GEDurl = GEDurl.Replace("%3", "NOART");
                GEDurl = GEDurl.Replace("%4", _codeArticle);

                return GEDurl;
            }
        }


        public string CodeArticle { get { return _codeArticle; } set { _codeArticle = value; } }


        /// <summary>
        /// Consult URL dns windows
        /// </summary>
        public string ConsulURL { get; set; }





        public GED()
        {

        }


        public void UpdateConsultURL()
        {
            // The code must have at least six characters, or Substring throws.
            ConsulURL = FindDirectory(_consultURL, _codeArticle.Substring(0, 6));
        }


        /// <summary>
        /// Tries prefixes from the full code down to one character. A folder matching the full code
        /// is returned, while a folder matching only a shorter prefix is searched again with the
        /// full code: for 008778, a folder matching 0087 is entered and searched for 008778. An
        /// empty string means nothing matched.
        /// </summary>
        string FindDirectory(string url, string codeArticle)
        {
            // Get the sub-directories of the given path. 
            List<string> items =
                System.IO.Directory.GetDirectories(url).ToList();


            // Si le code article n'existe pas dans la reférence, on décrémente le nombre de caractère du code article
            for (int i = codeArticle.Length; i > 0; i--)
            {
                var s = items.FirstOrDefault(t => t.Contains(url + "\\" + codeArticle.Substring(0, i)));
                if ((!string.IsNullOrEmpty(s)) && (i == codeArticle.Length))
                {
                    return s;
                }
                else if (!string.IsNullOrEmpty(s))
                {
                    return FindDirectory(s, codeArticle);
                }
            }

            return "";
        }
    }
}
