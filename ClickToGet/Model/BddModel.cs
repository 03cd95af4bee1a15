/*
 * Reads component data from a SQLite file on a network share. It exposes the list of views, table
 * contents with an optional package filter, part-number descriptions and a group-membership check.
 * Every query goes through Request, which opens a new connection for each call and returns an
 * empty table if SQLite raises an error. The constructor loads the whole description table into a
 * dictionary once, so GetDescription never touches the database afterwards. Membership is
 * delegated to ActiveDirectory with a fixed group name.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using System.Runtime.CompilerServices;
using System;

namespace ClickToGet.Model
{
    public class BddModel : INotifyPropertyChanged
    {
        private SQLiteCommand _SQLiteCommand;
        private Dictionary<string, string> _DescriptionDic;
        private ActiveDirectory _ActiveDirectory;

        private const string fileName = @"\\dbserver.example\Projets\_Ressources\Databook\ComponentsDB.db";
        private const string adGroup = "paris_dxdesigner_projet_LE";

        #region Properties
        private static bool isMemberOfSrvdxdesigner { get; set; }
        /// <summary>
        /// Evaluated on each read, but the ActiveDirectory cache limits real domain queries to one
        /// per ten minutes.
        /// </summary>
        public bool IsMemberOfSrvdxdesigner { get { return _ActiveDirectory.IsMemberOf(Environment.UserName); } }
        #endregion

        public BddModel()
        {
            // Runs a query at construction, so creating a BddModel waits on the network share.
            _DescriptionDic = DescriptionDicFill();

            _ActiveDirectory = new ActiveDirectory(adGroup);
        }

        #region Private Methods

        private DataTable Request(string request, params SQLiteParameter[] parameters)
        {
            DataTable dataTable = new DataTable("Result");

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + fileName + ";Version=3;", true))
                {
                    conn.Open();
                    _SQLiteCommand = new SQLiteCommand(request, conn);
                    _SQLiteCommand.Parameters.AddRange(parameters);
                    _SQLiteCommand.ExecuteNonQuery();

                    SQLiteDataAdapter da = new SQLiteDataAdapter(_SQLiteCommand);
                    da.Fill(dataTable);
                }
            }
            catch (SQLiteException) { }

            // After a SQLiteException the table is returned with no rows and no columns, so
            // callers get an empty result instead of an error.
            return dataTable;
        }
        #endregion

        #region Public Methods
        public DataTable GetTableContent(string table)
        {
            // A table name cannot be a parameter, so it is bracket-quoted with every ] doubled:
            // a]b becomes [a]]b]. A null name becomes [].
            return Request("SELECT * FROM [" + (table ?? string.Empty).Replace("]", "]]") + "]");
        }

        public DataTable GetTableContent(string table, string package)
        {
            // The package is bound as a parameter and compared with LIKE, so % and _ inside it act
            // as wildcards and ASCII letters match without regard to case.
            return Request("SELECT * FROM [" + (table ?? string.Empty).Replace("]", "]]") + "] WHERE [Package] like @package",
                           new SQLiteParameter("@package", package ?? string.Empty));
        }

        public List<string> GetTablesList()
        {
            // Lists views only, not base tables, sorted by name; these names are what
            // GetTableContent later receives.
            return Request("SELECT name AS TablesList FROM sqlite_master WHERE type = 'view' Order By TablesList").AsEnumerable()
                                                                                                                .Select(r => r.Field<string>("TablesList")).ToList();
        }

        public string GetDescription(string caPartNumber)
        {
            string description = string.Empty;
            // TryGetValue sets description to null on a miss, so an unknown part number returns
            // null, not the empty string. A null part number throws.
            _DescriptionDic.TryGetValue(caPartNumber, out description);
            return description;
        }
        #endregion

        private Dictionary<string, string> DescriptionDicFill()
        {
            Dictionary<string, string> descriptionDic = new Dictionary<string, string>();

            foreach (DataRow row in Request("SELECT [CODE_COMPOSANT], [LIBELLE_COMPOSANT] FROM [As400Data]").Rows)
            {
                // ToString turns a DBNull cell into an empty string.
                string caComponent = row[0].ToString();
                string description = row[1].ToString();

                // When a code appears more than once, the first row read keeps its description.
                if (!descriptionDic.ContainsKey(caComponent))
                {
                    descriptionDic.Add(caComponent, description);
                };
            }

            return descriptionDic;
        }

        #region INotifyPropertyChanged implementation.
        /// <summary>
        /// The event that will be fired to notify the View whenever a public property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Call this method to notify the View whenever a public property is changed.
        /// </summary>
        /// <param name="info"></param>
        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
