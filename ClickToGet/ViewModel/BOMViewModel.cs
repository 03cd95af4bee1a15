using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ClickToGet.ViewModel
{
    public class BOMViewModel : ViewModelBase
    {
        private Task updateSearchSuggested_Task;
        public string Search
        {
            get
            {
                return search;
            }
            set
            {
                // Returning on an equal value keeps a repeated binding write from raising
                // PropertyChanged again or starting another background run.
                if (search == value) return;
                search = value;
                RaisePropertyChanged("Search");
                // Each distinct value starts its own task. The field keeps only the latest one,
                // and nothing waits for it.
                updateSearchSuggested_Task = new Task(UpdateSearchSuggested_Thread);
                updateSearchSuggested_Task.Start();
            }
        }
        private string search;

        /// <summary>
        /// Sets and gets the SearchSuggested property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<string> SearchSuggested
        {
            get
            {
                return searchSuggested;
            }

            set
            {
                if (searchSuggested == value)
                {
                    return;
                }

                searchSuggested = value;
                RaisePropertyChanged("SearchSuggested");
            }
        }
        private ObservableCollection<string> searchSuggested;
        public BOMViewModel()
        {
            // Starts with an empty collection so bindings never see null before the first search.
            SearchSuggested = new ObservableCollection<string>();
        }
        private void UpdateSearchSuggested_Thread()
        {
            Debug.WriteLine("Start UpdateSearchSuggested_Thread");
            // The new list is filled before it replaces the old one, so a bound view gets only
            // PropertyChanged, and overlapping runs never add to the same list.
            var suggested = new ObservableCollection<string>();
            suggested.Add("Test1");
            suggested.Add("Test2");
            suggested.Add("Test3");
            SearchSuggested = suggested;
            Debug.WriteLine("End UpdateSearchSuggested_Thread");
        }


    }
}
