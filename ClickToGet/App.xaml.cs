/*
 * Initializes MVVM Light's DispatcherHelper once, before any App instance is created.
 */
using GalaSoft.MvvmLight.Threading;
using System.Windows;

namespace ClickToGet
{
    public partial class App : Application
    {
        static App()
        {
            DispatcherHelper.Initialize();
        }
    }
}
