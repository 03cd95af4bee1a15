/*
 * Drives a small pop-up that reacts to part codes copied to the clipboard. A one-second timer
 * reads the clipboard, and new text that fits the part-code pattern becomes CodeArticle and shows
 * the view. Setting a code of six or more characters starts a worker thread that looks up the
 * consult folder and turns ConsultEnable on when one is found. Show and hide requests go out as
 * NotificationMessage values through the default Messenger. A three-second timer hides the view
 * again unless the mouse is over it or it is active.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Threading;
using ClickToSearch.Model;
using System.Diagnostics;
using ClickToSearch.Properties;
using System.Windows.Threading;

namespace ClickToSearch.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm/getstarted
    /// </para>
    /// </summary>
    public class MainViewModel : ViewModelBase
    {


        private GED _Ged;
        private DispatcherTimer _ClipBoardDT;
        private DispatcherTimer _MainViewDisplayDT;
        /// <summary>
        /// Last clipboard text seen, so the same text is handled only once even though it is read
        /// every second.
        /// </summary>
        string cb_Old;
        /// <summary>
        /// Set by MouseWindow; while either flag is true the view stays shown.
        /// </summary>
        bool _windowActivated;
        bool _windowMouseEnter;

        public RelayCommand LaunchGEDSearchCommand
        {
            get;
            private set;
        }
        public RelayCommand LaunchConsultSearchCommand
        {
            get;
            private set;
        }
        public RelayCommand<string> MouseWindowCommand
        {
            get;
            private set;
        }
        public RelayCommand DisplayWindowCommand
        {
            get;
            private set;
        }
        public bool consultEnable { get; set; }
        /// <summary>
        /// Raises a change notification only when the value really changes; the lookup thread sets
        /// it false before each lookup and true once a folder is found.
        /// </summary>
        public bool ConsultEnable
        {
            get
            {
                return consultEnable;
            }

            set
            {
                if (consultEnable == value)
                    return;

                consultEnable = value;


                RaisePropertyChanged("ConsultEnable");
            }
        }


        /// <summary>
        /// Référence Saisie
        /// </summary>
        public string CodeArticle
        {
            get
            {
                return _Ged.CodeArticle;
            }

            set
            {
                if (_Ged.CodeArticle == value)
                    return;

                _Ged.CodeArticle = value;


                RaisePropertyChanged("CodeArticle");

                // Codes of six characters or more get a folder lookup on a new thread, since it
                // walks the file share; shorter codes only turn the consult option off, which also
                // keeps the six-character Substring in GED in range.
                if (_Ged.CodeArticle.Length > 5)
                {
                    new Thread(UpdateConsulURL_Thread).Start();
                }
                else
                {
                    ConsultEnable = false;
                }
            }
        }


        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel()
        {
            cb_Old = "";
            _windowActivated = false;
            _windowMouseEnter = false;

            _Ged = new GED();

            _ClipBoardDT = new DispatcherTimer();
            _ClipBoardDT.Interval = new TimeSpan(0, 0, 1);
            _ClipBoardDT.Tick += _ClipBoardDT_Tick;
            _ClipBoardDT.Start();

            // When you lose the focus (a click outside the view). Then,display the view for 3 sec 
            _MainViewDisplayDT = new DispatcherTimer();
            _MainViewDisplayDT.Interval = new TimeSpan(0, 0, 3);
            _MainViewDisplayDT.Tick += _MainViewDisplayDT_Tick;

            ////Command
            LaunchGEDSearchCommand = new RelayCommand(LaunchGEDSearch);
            LaunchConsultSearchCommand = new RelayCommand(LaunchConsultSearch);
            MouseWindowCommand = new RelayCommand<string>((value) => MouseWindow(value));
            DisplayWindowCommand = new RelayCommand(DisplayWindow);
        }

        void MouseWindow(string parameter)
        {
            Debug.WriteLine(parameter);
            // Any other parameter leaves both flags as they are but still decides again whether to
            // show or hide.
            switch (parameter)
            {
                case "MouseEnter":
                    _windowMouseEnter = true;
                    break;
                case "MouseLeave":
                    _windowMouseEnter = false;
                    break;
                case "Activated":
                    _windowActivated = true;
                    break;
                case "Deactivated":
                    _windowActivated = false;
                    break;
                default:
                    break;
            }

            //If the mouse is on the windows, no dispay timer active
            if (_windowActivated || _windowMouseEnter)
            {
                ShowMainView();
                // ShowMainView starts the hide timer, so it is stopped right after, keeping the
                // view up while the mouse is over it or it is active.
                _MainViewDisplayDT.Stop();

            }
            else
                HideMainView();
        }



        void _ClipBoardDT_Tick(object sender, EventArgs e)
        {
            // Reading the clipboard can throw; that tick is then skipped and the next one a second
            // later tries again.
            try
            {
                var cb = System.Windows.Clipboard.GetText();
                // Drops one trailing space, so "008778A " becomes "008778A" and still fits the
                // pattern.
                cb = cb.EndsWith(" ") ? cb.Substring(0, cb.Length - 1) : cb;
                if (cb != cb_Old)
                {
                    cb_Old = cb;
                    if (!string.IsNullOrEmpty(cb))
                    {
                        if (IsValidPartNumber(cb)) // Check if article number format
                        {
                            CodeArticle = cb;
                            ShowMainView();
                        }
                    }
                }
            }
            catch 
            {
                Debug.WriteLine("Error Clipboard");
            }

        }

        void UpdateConsulURL_Thread()
        {
            // One lookup at a time, so an older lookup that is slow cannot finish after the one
            // for the code copied last.
            lock (_Ged)
            {
                try
                {
                    // Turned off first so the option stays off while the lookup runs; if the
                    // lookup throws, it stays off.
                    ConsultEnable = false;
                    _Ged.UpdateConsultURL();
                    if (!string.IsNullOrEmpty(_Ged.ConsulURL))
                    {
                        ConsultEnable = true;
                    }
                }
                catch
                {

                }
            }
        }

        void _MainViewDisplayDT_Tick(object sender, EventArgs e)
        {
            // Runs three seconds after ShowMainView started the timer: it hides the view and stops
            // the timer so it does not fire again.
            HideMainView();

            (sender as DispatcherTimer).Stop();
        }


        /// <summary>
        /// Check is the string respect the format ex : 008778A or 008778A01 or X12345
        /// </summary>
        bool IsValidPartNumber(string partNumber)
        {
            // Accepts four forms: six digits (008778), six digits and a letter (008778A), that
            // plus two digits (008778A01), or X and five digits (X12345); each alternative is
            // anchored at both ends, so longer text is rejected.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^\d{6}$|^\d{6}[a-zA-Z]{1}$|^\d{6}[a-zA-Z]{1}\d{2}$|^[X]{1}\d{5}$");
            return regex.IsMatch(partNumber);
        }



        /// <summary>
        /// Launch Internet Explorer on the document search
        /// </summary>
        void LaunchGEDSearch()
        {

            // Opens the web search built from the current code, then hides the view.
            Process.Start("IExplore.exe", _Ged.GetXimmURL);
            HideMainView();

        }

        void LaunchConsultSearch()
        {
            // Opens the folder found by the last lookup; it is only meant to be used once
            // ConsultEnable has been turned on.
            Process.Start("explorer.exe", _Ged.ConsulURL);
            HideMainView();
        }






        public void ShowMainView()
        {
            // Starts the three-second hide countdown before asking the window to show itself.
            _MainViewDisplayDT.Start();
            Messenger.Default.Send(new NotificationMessage("ShowMainView"));
        }

        public void HideMainView()
        {
            Messenger.Default.Send(new NotificationMessage("HideMainView"));
        }

        public void DisplayWindow()
        {
            ShowMainView();
        }
    }
}
