/*
 * Runs the main window as a hidden, topmost panel in the bottom-right corner of the work area,
 * driven by a tray icon and by messages from the view model. The constructor positions the window,
 * registers for NotificationMessage, builds the tray icon and its context menu, and sets the two
 * checkable items from the MainViewModel in DataContext. A tray click runs the view model's
 * DisplayWindowCommand. The view model then sends ShowMainView or HideMainView, and this window
 * answers with its showMe or hideMe storyboard. The tray icon is disposed either on Closing or by
 * the Exit item.
 */
using ClickToGet.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Animation;

namespace ClickToGet
{
    public partial class MainWindow : Window
    {
        private NotifyIcon ni;

        public MainWindow()
        {
            InitializeComponent();

            // Aligns the window's bottom-right corner with the work area's: a 1920-wide work area
            // and a 300-wide window give Left = 1620.
            Left = SystemParameters.WorkArea.Width - Width;
            Top = SystemParameters.WorkArea.Height - Height;
            Topmost = true;

            this.Closing += (s, e) => { ViewModelLocator.Cleanup(); ni.Dispose(); };
            this.ShowInTaskbar = false;
            // The window starts hidden and transparent, and it becomes visible only when a
            // notification message calls Show().
            this.Visibility = Visibility.Hidden;
            this.Opacity = 0;

            Messenger.Default.Register<NotificationMessage>(this, NotificationMessageReceived);

            ni = new NotifyIcon()
            {
                Icon = Properties.Resources.icone_ca,
                Visible = true
            };
            ni.MouseClick += new MouseEventHandler(Ni_MouseClick);

            // create a context menu
            ContextMenu cm = new ContextMenu();
            ni.ContextMenu = cm;
            // fill the context menu
            cm.MenuItems.Add(0, (new MenuItem("Exit", new EventHandler(Exit_Click))));
            cm.MenuItems.Add(1, (new MenuItem("About", new EventHandler(About_Click))));
            cm.MenuItems.Add(2, (new MenuItem("Auto Startup", new EventHandler(AutoStart_Click))));
            cm.MenuItems.Add(3, (new MenuItem("Auto Display", new EventHandler(AutoDisplay_Click))));
            // These casts assume DataContext is a MainViewModel once InitializeComponent returns;
            // otherwise the as-cast yields null and the property access throws.
            cm.MenuItems[2].Checked = (this.DataContext as MainViewModel).AutoStart;
            cm.MenuItems[3].Checked = (this.DataContext as MainViewModel).AutoDisplay;
        }

        private void AutoStart_Click(object sender, EventArgs e)
        {
            MainViewModel mainViewModel = (this.DataContext as MainViewModel);
            // The toggle goes through the view model, which writes or removes the registry Run
            // entry. The value is then read back from the registry, so the check mark shows what
            // was actually stored.
            mainViewModel.AutoStart = !mainViewModel.AutoStart;
            (sender as MenuItem).Checked = (this.DataContext as MainViewModel).AutoStart;
        }

        private void AutoDisplay_Click(object sender, EventArgs e)
        {
            MainViewModel mainViewModel = (this.DataContext as MainViewModel);
            // The view model saves the new value to application settings right away, so the check
            // state survives a restart.
            mainViewModel.AutoDisplay = !mainViewModel.AutoDisplay;
            (sender as MenuItem).Checked = (this.DataContext as MainViewModel).AutoDisplay;
            
        }

        private void Ni_MouseClick(object sender, MouseEventArgs e)
        {
            MainViewModel mainViewModel = (this.DataContext as MainViewModel);
            // The click goes through the command, so it follows the same path as any other display
            // request.
            if (mainViewModel.DisplayWindowCommand.CanExecute(null))
            {
                mainViewModel.DisplayWindowCommand.Execute(null);
            }
        }

        private void NotificationMessageReceived(NotificationMessage msg)
        {
            // Show() runs for both notifications, so the hide storyboard always runs on a window
            // that has already been shown.
            Show();
            if (msg.Notification == "ShowMainView")
            {
                // Recomputed on every show, so the panel follows the current work-area size rather
                // than the size at start-up.
                Left = SystemParameters.WorkArea.Width - Width;
                Top = SystemParameters.WorkArea.Height - Height;
                (this.FindResource("showMe") as Storyboard).Begin(this);
            }

            if (msg.Notification == "HideMainView")
            {
                (this.FindResource("hideMe") as Storyboard).Begin(this);
            }
        }

        protected void About_Click(object sender, EventArgs e)
        {
            System.Windows.MessageBox.Show("Click To Get" + "\nVersion " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor + "\n\nsupport@company.example", "About");
        }

        protected void Exit_Click(object sender, EventArgs e)
        {
            // Ends the process directly, so the Closing handler and Cleanup do not run: the tray
            // icon is removed here first.
            ni.Dispose();
            System.Environment.Exit(0);
        }
    }
}
