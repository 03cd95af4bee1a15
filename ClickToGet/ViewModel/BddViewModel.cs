/*
 * Backs the database browser: it lists the database's views, loads the one chosen, and narrows it
 * by package. Selections flow through the class's own PropertyChanged event into UpdateGUI.
 * Setting TableSelected reloads the table, rebuilds CasesList and sets CaseSelected. That in turn
 * reloads the table again, with or without a package filter.
 */
using ClickToGet.Model;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace ClickToGet.ViewModel
{
    public class BddViewModel : ViewModelBase
    {
        /// <summary>
        /// Sentinel entry meaning no package filter; it is added to CasesList before the real
        /// packages.
        /// </summary>
        private const string _AllPackages = "_All Packages";

        private BddModel _BddModel;

        private List<string> tablesList;
        public List<string> TablesList
        {
            get { return tablesList; }
            set
            {
                tablesList = value;
                RaisePropertyChanged("TablesList");
            }
        }

        private List<string> casesList;
        public List<string> CasesList
        {
            get { return casesList; }
            set
            {
                casesList = value;
                RaisePropertyChanged("CasesList");
            }
        }

        private DataTable dbCollection;
        public DataTable DbCollection
        {
            get { return dbCollection; }
            set
            {
                dbCollection = value;
                RaisePropertyChanged("DbCollection");
            }
        }

        private string tableSelected;
        public string TableSelected
        {
            get { return tableSelected; }
            set
            {
                tableSelected = value;
                RaisePropertyChanged("TableSelected");
            }
        }

        private string caseSelected;
        public string CaseSelected
        {
            get { return caseSelected; }
            set
            {
                caseSelected = value;
                RaisePropertyChanged("CaseSelected");
            }
        }



        public BddViewModel()
        {
            _BddModel = new BddModel();
            // Subscribed before TablesList is set, so that assignment also passes through
            // UpdateGUI, which ignores it.
            PropertyChanged += UpdateGUI;
            TablesList = _BddModel.GetTablesList();
        }

        private void UpdateGUI(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TableSelected")
            {
                // The unfiltered table is loaded first so its columns can be checked for a Package
                // column.
                DbCollection = _BddModel.GetTableContent(TableSelected);
                List<string> packages = new List<string>();
                packages.Add(_AllPackages);

                // populate list 
                if (DbCollection.Columns.Contains("Package"))
                {
                    // Field<string> returns null for a DBNull cell, so null can enter the list, at
                    // most once.
                    foreach (string pack in from row in DbCollection.AsEnumerable()
                                            select row.Field<string>("Package"))
                    {
                        if (!packages.Contains(pack))
                        {
                            packages.Add(pack);
                        }
                    }

                    packages.Sort();
                }

                CasesList = packages;
                // The setter has no equality check, so this always raises CaseSelected and the
                // branch below loads the full table a second time.
                CaseSelected = _AllPackages;
            }

            if (e.PropertyName == "CaseSelected")
            {
                // A null selection is treated the same as the all-packages entry.
                if (CaseSelected == null || CaseSelected == _AllPackages)
                {
                    DbCollection = _BddModel.GetTableContent(TableSelected);
                }
                else
                {
                    DbCollection = _BddModel.GetTableContent(TableSelected, CaseSelected);
                }
            }
        }
    }
}
