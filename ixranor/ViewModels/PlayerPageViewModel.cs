/*
 * Backs the player page. When the page is reached, the Video passed under the "Video" key is read
 * and the URL of its chosen version is exposed as UrlVideo for the view. ExitPlayer returns to the
 * previous page.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Rox;
using Xamarin.Forms;
using ixranor.Models;

namespace ixranor.ViewModels
{
    public class PlayerPageViewModel : BaseViewModel, INavigationAware
    {
 

        private Video VideoSelecionado;

        private string _urlVideo;
        private readonly INavigationService _navigationService;
        public PlayerPageViewModel( INavigationService navigationService)
        {
            _navigationService = navigationService;
            // Placeholder until OnNavigatedTo replaces it with the passed video.
            VideoSelecionado = new Video();
          }

        public void ExitPlayer()
        {
            _navigationService.GoBackAsync();
        }

        #region AttributesBindingProperty
        public string UrlVideo
        {
            get { return _urlVideo; }
            // Set only from OnNavigatedTo; the view just reads it.
            private set { SetProperty(ref _urlVideo, value); }
        }
        #endregion


        #region interfaces
         public  void OnNavigatingTo(INavigationParameters parameters)
        {
            
       
        }
        #endregion


        #region Events IPageLifecycleAware
       
        public  void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public  void OnNavigatedTo(INavigationParameters parameters)
        {

             // Only RunVideoPlayer in MainPageViewModel or SeriesPageViewModel navigates here,
             // after fetching the full video by id.
             VideoSelecionado = (Video)parameters["Video"];
          
            // Uses the 640x360 version when present, else the first version.
            UrlVideo = VideoSelecionado.getVideoURI.Url;
           
        }
        #endregion
    }
}
