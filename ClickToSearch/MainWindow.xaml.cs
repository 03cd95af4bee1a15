using System;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using ClickToSearch.Properties;
using System.Windows.Forms; 
using ClickToSearch.ViewModel;
using System.Reflection;

namespace ClickToSearch
{
	/// <summary>
	/// Logique d'interaction pour MainWindow.xaml
	/// </summary>
	
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "We need additional dependencies for the view logic.")]
	public partial class MainWindow : Window, System.Windows.Markup.IComponentConnector
	{
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Border Border1;
        private bool _contentLoaded;
        private NotifyIcon ni;

        public MainWindow()
        {
            InitializeComponent();

            Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - Width;
            Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - Height;
            Topmost = true; // important

            Closing += (s, e) => { ViewModelLocator.Cleanup(); ni.Dispose(); };
            ShowInTaskbar = false;
            Visibility = System.Windows.Visibility.Hidden;
            Opacity = 0; 
            Messenger.Default.Register<NotificationMessage>(this, NotificationMessageReceived);


            ni = new NotifyIcon();
            ni.Icon = Properties.Resources.icone_ca;
            ni.Visible = true;
            ni.MouseClick += new System.Windows.Forms.MouseEventHandler(ni_MouseClick);
            // Create a simple tray menu.
            var notify_cm = new System.Windows.Forms.ContextMenu();
            ni.ContextMenu = notify_cm;
            notify_cm.MenuItems.Add(0, new System.Windows.Forms.MenuItem("Exit", new System.EventHandler(Exit_Click)));
            notify_cm.MenuItems.Add(0, new System.Windows.Forms.MenuItem("About", new System.EventHandler(About_Click)));

        }

        void ni_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            var MVM = (MainViewModel)DataContext;
            if (MVM.DisplayWindowCommand.CanExecute(null))
                MVM.DisplayWindowCommand.Execute(null);
        }

        private void NotificationMessageReceived(NotificationMessage msg)
        {
            Show();
            if (msg.Notification == "ShowMainView")
            {
                (FindResource("showMe") as Storyboard).Begin(this);
            }
            if (msg.Notification == "HideMainView")
            {
                (FindResource("hideMe") as Storyboard).Begin(this);
            }

        }

        protected void About_Click(object sender, EventArgs e)
        {
            System.Windows.MessageBox.Show("Part Finder\nVersion "+ Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "\n\njane.doe@example.com", 
                "About");
        }


        protected void Exit_Click(object sender, EventArgs e)
        {
            // The tray icon is removed first, as ending the process would leave it in the tray.
            ni.Dispose();
            System.Environment.Exit(0);
        }




        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ClickToSearch;component/mainwindow.xaml", System.UriKind.Relative);

#line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

#line default
#line hidden
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    this.Border1 = ((System.Windows.Controls.Border)(target));
                    return;
            }
            this._contentLoaded = true;
        }
    }
}
