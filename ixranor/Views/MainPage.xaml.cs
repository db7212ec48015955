/*
 * While the page is visible, it warns the user when the connection drops, forces landscape on iOS,
 * and sets the sound icon and background music from the app's MusicOn flag. OnAppearing subscribes
 * to connectivity changes; OnDisappearing unsubscribes and sets the view model's stopPlayer. The
 * casts assume BindingContext is a MainPageViewModel and App.Current is App, and throw otherwise.
 */
using System;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ixranor.ViewModels;
using Plugin.Connectivity;
using Rox;

namespace ixranor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the page on screen listens to the app-wide connectivity event; OnDisappearing
            // lets it go, so no page is held by the event once it is covered or closed.
            CrossConnectivity.Current.ConnectivityChanged += Curret_ConnectivityChanged;
            if (Device.RuntimePlatform == "iOS")
            {
                DependencyService.Get<ixranor.Interface.iDeviceOrientation>().setDeviceOrientationLandscape();

            }
            // MusicOn picks both the icon name and whether music starts; when off, no audio call
            // is made here.
            if (((App)App.Current).MusicOn)
            {
                ((MainPageViewModel)this.BindingContext).IconeSound = "musicon";
                DependencyService.Get<IAudio>().PlayBackgroundMusic(Constants.onBackgroundSound, ((App)App.Current).MusicOn);
            }
            else
            {
                ((MainPageViewModel)this.BindingContext).IconeSound = "musicoff";
            }


        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossConnectivity.Current.ConnectivityChanged -= Curret_ConnectivityChanged;
            ((MainPageViewModel)this.BindingContext).stopPlayer = true;
        }

        public VideoView GetVideoView()
        {
            return null;
        }
        /// <summary>
        /// Only a lost connection raises an alert; regaining it does nothing.
        /// </summary>
        private async void Curret_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            if (!e.IsConnected)
            {
                await DisplayAlert("Error", "Sem internet", "OK");

            }

        }

    }
}
