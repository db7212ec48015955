/*
 * Gives view models a bindable Title, a navigation service taken from the constructor, and virtual
 * navigation and teardown hooks that do nothing until overridden.
 */
using Prism.Navigation;
using Prism.Mvvm;

namespace ixranor.ViewModels
{
    /// <summary>
    /// Prism base with empty lifecycle hooks. Overrides add behaviour, and Destroy runs when Prism
    /// removes the page.
    /// </summary>
    public class ViewModelBase : BindableBase, INavigationAware, IDestructible
    {
        private string _title;

        /// <summary>
        /// Set only by the constructor, so subclasses can read it but cannot replace it.
        /// </summary>
        protected INavigationService NavigationService { get; private set; }

        public string Title
        {
            get { return _title; }
            // SetProperty raises PropertyChanged only when the new title differs from the stored
            // one.
            set { SetProperty(ref _title, value); }
        }

        public ViewModelBase(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatingTo(INavigationParameters parameters)
        {

        }

        public virtual void Destroy()
        {
        }
    }
}
