/*
 * Closes the player through its view model when the video view's state moves away from playing.
 */
using ixranor.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ixranor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerPage : ContentPage
    {

        public PlayerPage()
        {

            InitializeComponent();
            // PropertyChanging fires before the new value is set, so VideoState below still holds
            // the old state.
            this.VideoView.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == nameof(VideoView.VideoState))
                {

                    // The BindingContext must be a PlayerPageViewModel, or this cast throws.
                    if (VideoView.VideoState.ToString().ToUpper().Trim().Equals("PLAYING"))
                    {
                        ((PlayerPageViewModel)BindingContext).ExitPlayer();
                    }
                }
                    
       
            };
        }

        
    }


}
