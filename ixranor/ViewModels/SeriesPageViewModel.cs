/*
 * Shows the videos of one series. Navigation delivers the chosen Serie under "Serie" in
 * OnNavigatingTo, which tracks the page and starts loading that series' videos into ListaVideos.
 * Playing a video follows the main screen: a connectivity check, a full fetch by id, a watched
 * record, then the native player on iOS or PlayerPage elsewhere. A MessagingCenter subscription
 * tracks the page again each time an appearing message arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using ixranor.Models;
using Xamarin.Forms;

namespace ixranor.ViewModels
{
    public class SeriesPageViewModel : BaseViewModel, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// The constructor replaces both nulls with empty objects, so bindings and OnPageAppearing
        /// see non-null values before navigation supplies the series.
        /// </summary>
        private List<Models.Video> _listaVideos = null;
        private Models.Serie _serieSelecionado = null;
        private int _imageHeght;
        private int _imageWidth;

        public Command PlayVideoCommand { get; }
        public Command GoBackCommand { get; }
        public Command ControlSoundCommand { get; }

        public SeriesPageViewModel(INavigationService navigationService,IPageDialogService pageDialogService)
        {
            _pageDialogService = pageDialogService;
            _navigationService = navigationService;
            // The empty Serie has a null Title, so OnPageAppearing skips tracking until the real
            // series arrives.
            SerieSelecionado = new Models.Serie();
            ListaVideos = new List<Models.Video>();
            GoBackCommand = new Command(ExecuteGoBackCommand);
            ControlSoundCommand = new Command(ExecuteControlSoundCommand);
            PlayVideoCommand = new Command(ExecutePlayVideoCommand);
            IconeSound = LoadSoundIcon();
            ImageHeight = CalculeImageSize();
            ImageWidth = CalculeImageWidth();

            // Registered with this instance as subscriber; any Page that sends
            // "SeriesPage_OnAppearing" triggers OnPageAppearing.
            MessagingCenter.Subscribe<Page>(this, "SeriesPage_OnAppearing", OnPageAppearing);
        }

        private void OnPageAppearing(Page page)
        {
            // Prevents tracking a bare "SERIE - " before a series is set.
            if (SerieSelecionado.Title != null)
            {
                GASConnect.Track_App_Page("SERIE - " + SerieSelecionado.Title);
            }
        }

        private void GetVideosSerie()
        {
            
            // Not awaited; ListaVideos updates when the request completes.
            RunGetVideos();
        }

        /// <summary>
        /// Uses SerieSelecionado.Id, so it must run after OnNavigatingTo has set the series; the
        /// result replaces the whole list.
        /// </summary>
        public async Task RunGetVideos()
        {
            RestService = new VideosWS();
            var result = await RestService.GetVideoByIDSerie(SerieSelecionado.Id);
            ListaVideos = new List<Models.Video>(result);
        }

        /// <summary>
        /// Same flow as the main screen: full fetch, watched record, music swapped for the tap
        /// sound, then the native player on iOS or PlayerPage with the "Video" parameter.
        /// </summary>
        public async Task RunVideoPlayer(Video videoSelecionado)
        {
            var videoCompleto = new Models.Video();
            try
            {
                RestService = new VideosWS();
                videoCompleto = await RestService.GetVideoByID(videoSelecionado.Id);

                AtualizaVideosAssistidos(videoCompleto);

                DependencyService.Get<IAudio>().SuspendBackgroundMusic();

                DependencyService.Get<IAudio>().PlayAudioFile(Constants.onTapVideoSound, ((App)Application.Current).MusicOn);


                if (Device.RuntimePlatform == "iOS")
                {
                    // A video without VideoVersions makes getVideoURI null, so this throws and the
                    // catch shows the region alert.
                    string url = videoCompleto.getVideoURI.Url;
                    DependencyService.Get<IPlayVideo>().playVid(url);

                }
                else
                {
                    var navigationParameters = new NavigationParameters();
                    navigationParameters.Add("Video", videoCompleto);
                    await _navigationService.NavigateAsync("PlayerPage", navigationParameters, true, false);
                }
            }
            catch (Exception ex)
            {

                // A failed fetch leaves the empty Video, whose null getVideoURI triggers the
                // region alert. Music is restarted after any failure.
                if (videoCompleto.getVideoURI == null)
                {
                    await _pageDialogService.DisplayAlertAsync("Ops!", "Esse conteúdo não está disponível na sua região", "OK");
                }
                if (((App)Application.Current).MusicOn)
                    DependencyService.Get<IAudio>().PlayBackgroundMusic(Constants.onBackgroundSound, ((App)Application.Current).MusicOn);

            }
        }

        /// <summary>
        /// Same formulas as the main screen, so thumbnails have the same size on both pages: 40% of
        /// screen height, e.g. 800 gives 320.
        /// </summary>
        private int CalculeImageSize()
        {
            return (int)(App.SreenHeight * 0.4);
        }
        private int CalculeImageWidth()
        {
            int multiploscreen = 2;
            // The width is double the already truncated height, e.g. 812 gives 324 * 2 = 648.
            return (int)(App.SreenHeight * 0.4) * multiploscreen;
        }
        private void ExecutePlayVideoCommand(object v)
        {
            // An offline tap shows only this alert, which is not awaited, and makes no request.
            if (!CrossConnectivity.Current.IsConnected)
            {
                _pageDialogService.DisplayAlertAsync("Error", "Sem internet", "OK");
                return;
            }
            var video = (Models.Video)v;
           

            // Not awaited; failures are handled inside RunVideoPlayer.
            RunVideoPlayer(video);
        }
        private void ExecuteControlSoundCommand(object obj)
        {
            IconeSound = ManagerSound();
        }
        /// <summary>
        /// The tap sound is started before the page is popped.
        /// </summary>
        private async void ExecuteGoBackCommand(object s)
        {
           
            DependencyService.Get<IAudio>().PlayAudioFile(Constants.onTapVideoSound,((App)Application.Current).MusicOn);
            await _navigationService.GoBackAsync();
        }


        #region AttributesBindingProperty
       
        public int ImageHeight
        {
            get { return _imageHeght; }
            set { SetProperty(ref _imageHeght, value); }
        }
        public int ImageWidth
        {
            get { return _imageWidth; }
            set { SetProperty(ref _imageWidth, value); }
        }
        public List<ixranor.Models.Video> ListaVideos
        {
            get { return _listaVideos; }
            set { SetProperty(ref _listaVideos, value); }
        }
        public Models.Serie SerieSelecionado
        {
            get { return _serieSelecionado; }
            set { SetProperty(ref _serieSelecionado, value); }
        }
        #endregion


        #region Events IPageLifecycleAware
       
        public  void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public  void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Runs before the page is shown, so tracking and the video request start while navigation
        /// is still in progress.
        /// </summary>
        public  void OnNavigatingTo(INavigationParameters parameters)
        {
            // The cast relies on the "Serie" key that MainPageViewModel.GetSeries adds.
            SerieSelecionado = (Models.Serie)parameters["Serie"];
            GASConnect.Track_App_Page("SERIE - " + SerieSelecionado.Title);
            GetVideosSerie();
        }
        #endregion
    }
}
