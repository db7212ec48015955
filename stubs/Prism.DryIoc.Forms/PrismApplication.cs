// Stand-in for the Prism.DryIoc.Forms package (not served here): the application base that
// registers the pages for navigation and then initializes the app.
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : Application, IContainerRegistry
    {
        protected INavigationService NavigationService { get; }

        protected PrismApplication(IPlatformInitializer initializer)
        {
            NavigationService = new PageNavigationService(null);
            RegisterTypes(this);
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        void IContainerRegistry.RegisterForNavigation<TView>()
        {
            PageNavigationService.Pages[typeof(TView).Name] = typeof(TView);
        }
    }
}
