/*
 * Drives the tray panel. A one-second timer polls the clipboard, and new text that matches a
 * part-number pattern becomes CodeArticle. That starts a GED lookup on a background thread and,
 * for group members, a description lookup in BddModel. The panel is shown or hidden only through
 * Messenger notifications that MainWindow handles, and a three-second timer hides it unless the
 * window is active or under the mouse. The constructor also reads the license mode through
 * EnvironmentVariable, loads settings and starts a mandatory auto-update from a network share.
 * AutoStart is stored through WinRegistry and AutoDisplay through application settings.
 */
using ClickToGet.Model;
using ClickToGet.Properties;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using AutoUpdaterDotNET;

namespace ClickToGet.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        private GED _Ged;

        public BddModel _BddModel { get; set; }

        private DispatcherTimer _ClipBoardDT;
        private DispatcherTimer _MainViewDisplayDT;
        /// <summary>
        /// The last clipboard text seen, with a trailing space removed; a new copy counts only when
        /// the text differs from this value.
        /// </summary>
        private string cb_Old = "";

        /// <summary>
        /// These two flags are set by MouseWindow; while either one is true, the panel stays shown.
        /// </summary>
        private bool _windowActivated = false;
        private bool _windowMouseEnter = false;

        public RelayCommand LaunchGEDSearchCommand { get; private set; }
        public RelayCommand LaunchConsultSearchCommand { get; private set; }
        public RelayCommand<string> MouseWindowCommand { get; private set; }
        public RelayCommand DisplayWindowCommand { get; private set; }
        public RelayCommand LaunchBddViewCommand { get; private set; }
        public RelayCommand PadsDesignerLicenseModeCommand { get; private set; }

        private WinRegistry _winRegistry;
        private BddView _BddView;

        private EnvironmentVariable _environmentVariable;
        public enum PadsDesignerStates
        {
            Normal = 0,
            Viewer,
        }
        private PadsDesignerStates padsDesignerLicenseModeState;

        private bool consultEnable { get; set; }
        public bool ConsultEnable
        {
            get { return consultEnable; }
            set
            {
                if (consultEnable == value) return;
                consultEnable = value;
                RaisePropertyChanged("ConsultEnable");
            }
        }

        /// <summary>
        /// Reads and writes go through GED. The equality check stops a repeated value from
        /// re-running the lookups in UpdateGUI.
        /// </summary>
        public string CodeArticle
        {
            get { return _Ged.CodeArticle; }
            set
            {
                if (_Ged.CodeArticle == value) return;
                _Ged.CodeArticle = value;
                RaisePropertyChanged("CodeArticle");
            }
        }

        public PadsDesignerStates PadsDesignerLicenseModeState
        {
            get { return padsDesignerLicenseModeState; }
            set
            {
                if (padsDesignerLicenseModeState == value) return;
                padsDesignerLicenseModeState = value;
                RaisePropertyChanged("PadsDesignerLicenseModeState");
            }
        }

        private string caPartNumberDescription { get; set; }
        public string CAPartNumberDescription
        {
            get { return caPartNumberDescription; }
            set
            {
                if (caPartNumberDescription == value) return;
                caPartNumberDescription = value;
                RaisePropertyChanged("CAPartNumberDescription");
            }
        }

        private bool descriptionEnable { get; set; }
        public bool DescriptionEnable
        {
            get { return descriptionEnable; }
            set
            {
                if (DescriptionEnable == value) return;
                descriptionEnable = value;
                RaisePropertyChanged("DescriptionEnable");
            }
        }

        private bool autoDisplay { get; set; }
        public bool AutoDisplay
        {
            get { return autoDisplay; }
            set
            {
                if (autoDisplay == value) return;
                autoDisplay = value;
                RaisePropertyChanged("AutoDisplay");
                // The constructor's load from Settings reaches this save only when the stored
                // value is true, because the field starts false and an equal value returns early.
                Settings.Default.AutoDisplay = autoDisplay;
                Settings.Default.Save();
            }
        }

        private bool autoStart { get; set; }
        public bool AutoStart
        {
            // Nothing is cached: every read opens the registry, so the value follows changes made
            // outside the program.
            get { return _winRegistry.AutoStart; }
            set
            {
                if (_winRegistry.AutoStart == value) return;
                _winRegistry.AutoStart = value;
                RaisePropertyChanged("AutoStart");
            }
        }

        public MainViewModel()
        {
            _Ged = new GED();
            _BddModel = new BddModel();
            _winRegistry = new WinRegistry();

            _ClipBoardDT = new DispatcherTimer();
            _ClipBoardDT.Interval = new TimeSpan(0, 0, 1);
            _ClipBoardDT.Tick += _ClipBoardDT_Tick;
            // Polling starts at construction. Ticks run on the dispatcher thread, which is where
            // the clipboard is read.
            _ClipBoardDT.Start();

            _MainViewDisplayDT = new DispatcherTimer();
            _MainViewDisplayDT.Interval = new TimeSpan(0, 0, 3);
            // Not started here. ShowMainView starts this timer, and its tick hides the panel and
            // stops it.
            _MainViewDisplayDT.Tick += _MainViewDisplayDT_Tick;

            LaunchGEDSearchCommand = new RelayCommand(LaunchGEDSearch);
            LaunchConsultSearchCommand = new RelayCommand(LaunchConsultSearch);
            MouseWindowCommand = new RelayCommand<string>(value => MouseWindow(value));
            DisplayWindowCommand = new RelayCommand(DisplayWindow);
            LaunchBddViewCommand = new RelayCommand(LaunchBddView);

            PadsDesignerLicenseModeCommand = new RelayCommand(PadsDesignerLicenseMode);

            // Subscribed before AutoDisplay is loaded; UpdateGUI reacts only to CodeArticle.
            PropertyChanged += UpdateGUI;
            AutoDisplay = Settings.Default.AutoDisplay;

            _environmentVariable = new EnvironmentVariable();
            PadsDesignerLicenseModeState = _environmentVariable.IsEnablePadsDesignerLicence() ? PadsDesignerStates.Normal : PadsDesignerStates.Viewer;

            // Waits on an Active Directory query at start-up. ActiveDirectory caches the answer,
            // and later CodeArticle changes reuse it.
            if (_BddModel.IsMemberOfSrvdxdesigner)
            {
                _environmentVariable.SetPadsDesignerGlobal(); // Force PadsDesigner Global load settings
            }

            // With a mandatory forced download and error reporting off, an update found at the
            // share is applied without asking, and a failed check stays silent.
            AutoUpdater.Mandatory = true;
            AutoUpdater.UpdateMode = Mode.ForcedDownload;
            AutoUpdater.ReportErrors = false;
            AutoUpdater.Start("\\\\fileserver.example\\group\\Test&Mesure\\Paris\\Groupes\\public_etudes\\tools\\ClickToGet\\ClickToGetAutoUpdater.xml");
        }

        private void PadsDesignerLicenseMode()
        {
            // The toggle follows the current environment value rather than
            // PadsDesignerLicenseModeState, and then sets both to the opposite mode.
            if (_environmentVariable.IsEnablePadsDesignerLicence())
            {
                PadsDesignerLicenseModeState = PadsDesignerStates.Viewer;
                _environmentVariable.EnablePadsDesignerLicence(false);
            }
            else
            {
                PadsDesignerLicenseModeState = PadsDesignerStates.Normal;
                _environmentVariable.EnablePadsDesignerLicence(true);
            }
        }

        private void UpdateGUI(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CodeArticle")
            {
                // Every pattern in IsValidPartNumber is at least six characters long, so codes
                // taken from the clipboard always pass this check. Shorter values set from
                // elsewhere clear both flags.
                if (CodeArticle.Length > 5)
                {
                    ConsultEnable = false;
                    DescriptionEnable = false;
                    // Runs the URL lookup off the UI thread; the lookup itself sets ConsultEnable
                    // when a URL is found.
                    new Thread(UpdateConsulURL_Thread).Start();

                    if (_BddModel.IsMemberOfSrvdxdesigner)
                    {
                        // GetDescription returns null for an unknown code, and IsNullOrEmpty below
                        // treats that as no description.
                        CAPartNumberDescription = _BddModel.GetDescription(CodeArticle);

                        if (!String.IsNullOrEmpty(CAPartNumberDescription))
                        {
                            DescriptionEnable = true;
                        }
                        else
                        {
                            DescriptionEnable = false;
                        }
                    }
                }
                else
                {
                    ConsultEnable = false;
                    DescriptionEnable = false;
                }
            }
        }

        private void MouseWindow(string parameter)
        {
            // Parameter strings come from the view's event bindings. Any other string leaves the
            // flags unchanged and only re-evaluates them.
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

            // After MouseEnter and then Deactivated, the panel stays shown because the mouse flag
            // is still true; it is hidden only when both flags are false. Showing stops the
            // auto-hide timer, so the panel does not vanish under the pointer.
            if (_windowActivated || _windowMouseEnter)
            {
                ShowMainView();
                _MainViewDisplayDT.Stop();
            }
            else
            {
                HideMainView();
            }
        }

        private void _ClipBoardDT_Tick(object sender, EventArgs e)
        {
            try
            {
                string cb_new = System.Windows.Clipboard.GetText();
                // Only one trailing space is removed: "123456 " becomes "123456", but text ending
                // in two spaces keeps one and fails the pattern.
                cb_new = cb_new.EndsWith(" ") ? cb_new.Substring(0, cb_new.Length - 1) : cb_new;

                if (cb_new != cb_Old)
                {
                    cb_Old = cb_new;

                    // Text that fails the pattern still replaces cb_Old. Copying it again is
                    // ignored, but copying the previous valid code after it counts as new.
                    if (!string.IsNullOrEmpty(cb_new) && IsValidPartNumber(cb_new))
                    {
                        CodeArticle = cb_new;
                        if (AutoDisplay)
                        {
                            ShowMainView();
                        }
                    }
                }
            }
            catch { }
        }

        private void UpdateConsulURL_Thread()
        {
            // One lookup at a time, so an older lookup that is slow cannot finish after the one
            // for the code copied last.
            lock (_Ged)
            {
                try
                {
                    ConsultEnable = false;
                    // A network lookup. If it throws, ConsultEnable stays false.
                    _Ged.UpdateConsultURL();
                    if (!String.IsNullOrEmpty(_Ged.ConsulURL))
                    {
                        ConsultEnable = true;
                    }
                }
                catch { }
            }
        }

        private void _MainViewDisplayDT_Tick(object sender, EventArgs e)
        {
            HideMainView();
            (sender as DispatcherTimer).Stop();
        }

        private bool IsValidPartNumber(string partNumber)
        {
            // Accepts six digits, optionally followed by one letter and then optionally two more
            // digits, or an uppercase X plus five digits. 123456, 123456B, 123456B07 and X12345
            // pass; 12345, x12345 and 123456BC fail.
            Regex rg = new Regex(@"^\d{6}$|^\d{6}[a-zA-Z]{1}$|^\d{6}[a-zA-Z]{1}\d{2}$|^[X]{1}\d{5}$");
            return rg.IsMatch(partNumber);
        }

        private void LaunchGEDSearch()
        {
            Process.Start("IExplore.exe", _Ged.GetXimmURL);
            HideMainView();
        }

        private void LaunchConsultSearch()
        {
            Process.Start("explorer.exe", _Ged.ConsulURL);
            HideMainView();
        }

        private void LaunchBddView()
        {
            // Each call creates a new BddView window, and earlier windows stay open.
            _BddView = new BddView();
            _BddView.Show();
        }

        public void ShowMainView()
        {
            // Starts the three-second auto-hide before notifying the window; MouseWindow stops it
            // while the pointer or focus is on the window.
            _MainViewDisplayDT.Start();
            Messenger.Default.Send(new NotificationMessage("ShowMainView"));
        }

        public void HideMainView()
        {
            Messenger.Default.Send(new NotificationMessage("HideMainView"));
        }

        public void DisplayWindow()
        {
            // Tray clicks reach this method through DisplayWindowCommand, so they get the same
            // auto-hide timer as clipboard-triggered shows.
            ShowMainView();
        }
    }
}
