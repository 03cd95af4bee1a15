using System.Windows;

namespace ClickToGet
{
    /// <summary>
    /// Database browser: views, their packages and the rows of the chosen view, from BddViewModel.
    /// </summary>
    public partial class BddView : Window
    {
        public BddView()
        {
            InitializeComponent();
        }
    }
}
