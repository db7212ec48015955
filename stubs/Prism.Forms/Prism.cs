// Stand-in for the Prism.Forms package (not served here): only the members this app calls.
// Pages are created by the name they were registered under, their view models are wired by
// naming convention, and navigation goes through Xamarin.Forms' own INavigation.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
    }
}

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterForNavigation<TView>() where TView : Page;
    }
}

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false,
            propertyChanged: (view, oldValue, newValue) => { if ((bool)newValue) Autowire((Page)view); });

        public static bool GetAutowireViewModel(BindableObject view) => (bool)view.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject view, bool value) => view.SetValue(AutowireViewModelProperty, value);

        // Views.XPage gets ViewModels.XPageViewModel; its constructor receives services bound to the page.
        public static void Autowire(Page page)
        {
            var viewType = page.GetType();
            var viewModelType = viewType.Assembly.GetType(viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel", true);
            var constructor = viewModelType.GetConstructors().First();
            var arguments = constructor.GetParameters().Select(p =>
                p.ParameterType == typeof(INavigationService) ? new PageNavigationService(page)
                : p.ParameterType == typeof(IPageDialogService) ? (object)new PageDialogService(page)
                : throw new InvalidOperationException("No service for " + p.ParameterType)).ToArray();
            page.BindingContext = constructor.Invoke(arguments);
        }
    }
}

namespace Prism.Navigation
{
    public interface INavigationParameters
    {
        object this[string key] { get; }
    }

    public class NavigationParameters : Dictionary<string, object>, INavigationParameters
    {
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
        void OnNavigatingTo(INavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name);
        Task NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated);
        Task GoBackAsync();
    }

    public class PageNavigationService : INavigationService
    {
        public static readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();
        readonly Page _page;

        public PageNavigationService(Page page)
        {
            _page = page;
        }

        static Page CreatePage(string name)
        {
            // A name that was never registered throws KeyNotFoundException. The name is looked up
            // whole, with no path or query string parsed, unlike Prism, which navigates by URI.
            var page = (Page)Activator.CreateInstance(Pages[name]);
            if (page.BindingContext == null)
                Mvvm.ViewModelLocator.Autowire(page);
            return page;
        }

        public Task NavigateAsync(string name)
        {
            var page = CreatePage(name);
            var aware = page.BindingContext as INavigationAware;
            var parameters = new NavigationParameters();
            aware?.OnNavigatingTo(parameters);
            // This stub always replaces Application.Current.MainPage, so no navigation stack is
            // kept, whereas Prism pushes a relative name onto the current page's navigation. It
            // also never calls OnNavigatedFrom on the page left, which Prism does.
            Application.Current.MainPage = page;
            aware?.OnNavigatedTo(parameters);
            return Task.CompletedTask;
        }

        // A failure in the new page's view model takes the page off again and reaches the caller.
        public async Task NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var page = CreatePage(name);
            var aware = page.BindingContext as INavigationAware;
            aware?.OnNavigatingTo(parameters);
            var modal = useModalNavigation == true;
            await (modal ? _page.Navigation.PushModalAsync(page, animated) : _page.Navigation.PushAsync(page, animated));
            try
            {
                aware?.OnNavigatedTo(parameters);
            }
            catch (Exception)
            {
                await (modal ? _page.Navigation.PopModalAsync(false) : _page.Navigation.PopAsync(false));
                throw;
            }
        }

        public Task GoBackAsync()
        {
            // This pops without calling OnNavigatedFrom, OnNavigatedTo or IDestructible.Destroy on
            // any view model, all of which Prism calls when going back.
            return _page.Navigation.ModalStack.Contains(_page) ? _page.Navigation.PopModalAsync() : _page.Navigation.PopAsync();
        }
    }
}

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        readonly Page _page;

        public PageDialogService(Page page)
        {
            _page = page;
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return _page.DisplayAlert(title, message, cancelButton);
        }
    }
}
