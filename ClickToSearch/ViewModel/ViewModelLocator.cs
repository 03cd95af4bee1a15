/*
 * Registers MainViewModel once, in the static constructor, with the SimpleIoc default container,
 * and every MainViewModel read asks that shared container through the service locator for it.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace ClickToSearch.ViewModel
{
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel MainViewModel
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        public static void Cleanup()
        {
        }
    }
}
