using System;
using Xamarin.Forms;

namespace ixranor.Views
{
    public partial class SeriesPage : ContentPage
    {
        public SeriesPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every connectivity change but alerts only when the connection drops; it is async
        /// void because event handlers cannot return a Task.
        /// </summary>
        async void Curret_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            if (e.IsConnected == false)
            {
                await this.DisplayAlert("Error", "Sem internet", "OK");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribes to the static, app-wide event while on screen; OnDisappearing unsubscribes.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += Curret_ConnectivityChanged;
            // Notifies any MessagingCenter subscriber registered for this message that the page is
            // showing again.
            MessagingCenter.Send<Page>(this, "SeriesPage_OnAppearing");
            // Only iOS asks the platform service to force landscape; other platforms leave
            // orientation alone.
            if (Device.RuntimePlatform == "iOS")
                DependencyService.Get<ixranor.Interface.iDeviceOrientation>().setDeviceOrientationLandscape();
            // Both casts assume the app is ixranor.App and the BindingContext is a
            // SeriesPageViewModel; otherwise an InvalidCastException is thrown.
            if (((ixranor.App)App.Current).MusicOn)
            {
                ((ixranor.ViewModels.SeriesPageViewModel)BindingContext).IconeSound = "musicon";
                DependencyService.Get<IAudio>().PlayBackgroundMusic(Constants.onBackgroundSound, ((ixranor.App)App.Current).MusicOn);
            }
            else
            {
                ((ixranor.ViewModels.SeriesPageViewModel)BindingContext).IconeSound = "musicoff";
            }
		}

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Without this, the static event would keep the hidden page alive and still raise
            // alerts from it.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged -= Curret_ConnectivityChanged;
        }
    }
}
