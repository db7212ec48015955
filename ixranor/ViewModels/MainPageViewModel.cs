/*
 * View model for the main screen and its three sections: Destaques (featured videos), Series and
 * Assistidos (watched videos). The constructor fills the icons and flags, then starts loading the
 * featured list, the series list and finally the watched list. The watched list joins local
 * records with videos fetched by id. ControlMenuCommand switches the section and reloads a list
 * when it is empty. Playing a video fetches the full video and records it as watched; then iOS
 * plays the URL natively and other platforms open PlayerPage. A series opens SeriesPage. The
 * splash closes when the intro VideoView reports Stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Connectivity;
using Prism;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using ixranor.Models;
using Rox;
using Xamarin.Forms;
namespace ixranor.ViewModels
{
    public class MainPageViewModel : BaseViewModel, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        /// <summary>
        /// Icon resource names; the selected section's icon is the variant ending in "br".
        /// </summary>
        private string _iconeDestaque, _iconeSerie, _iconeAssistidos;
        private string _menuSelecionado;
        /// <summary>
        /// Each menu branch sets exactly one of these three flags to true, matching
        /// MenuSelecionado.
        /// </summary>
        private bool _titleDestaques, _titleSeries, _titleAssistidos;
        /// <summary>
        /// The splash stays visible and the menus hidden until PropertyChangedCommand sees the
        /// intro video stop.
        /// </summary>
        private bool _visibleSplash, _visibleMenus;
        private bool _visibleAssistidosNotFound;
        public bool stopPlayer = false;
        /// <summary>
        /// Read by PropertyChangedCommand, so it must be assigned before a VideoState change is
        /// forwarded.
        /// </summary>
        public VideoView VideoView;
        private int _imageHeght;
        private int _imageWidth;
        public Command PlayVideoCommand { get; }
        public Command GoPageVideoSeries { get;}
        public Command ControlSoundCommand { get; }
        public Command ControlMenuCommand { get; }
        public Command ControlSoundScrollCommand { get; }
        /// <summary>
        /// RestService and RestServiceSerie are assigned before GetListas, because GetListas calls
        /// RestService before its first await.
        /// </summary>
        public MainPageViewModel(IPageDialogService pageDialogService , INavigationService navigationService)
        {
            _pageDialogService = pageDialogService;
 
            _navigationService = navigationService;
            PlayVideoCommand = new Command(ExecutePlayVideoCommand);
            GoPageVideoSeries = new Command(ExecuteGoPageVideoSeries);
            ControlSoundCommand = new Command(ExecuteControlSoundCommand);
            ControlSoundScrollCommand = new Command(ExecuteControlSoundScrollCommand);
            ControlMenuCommand = new Command(ExecuteControlMenuCommand);
            IconeDestaque = "iconplaybr";
            IconeSerie = "icontv";
            IconeAssistidos = "icoeye";
            IconeSound = "musicon";
            MenuSelecionado = "Destaques";
            TitleSeries = false;
            TitleDestaques = true;
            TitleAssistidos = false;
            VisibleSplash = true;
 
            VisibleMenus = false;
            VisibleAssistidosNotFound = false;
            RestService = new VideosWS();
            RestServiceSerie = new SerieWS();
            ((App)Application.Current).MusicOn = true;
           
            // Not awaited, so the constructor returns at once and each list is filled when its
            // request completes.
            GetListas();
            ImageHeight = CalculeImageSize();
            ImageWidth = CalculeImageWidth();

        }

        /// <summary>
        /// Requests run one after another. A null result leaves that list null; anything else is
        /// copied into a new List. The watched list is refreshed last and is not awaited.
        /// </summary>
        private async Task GetListas()
        {
            var resultDestaques = await RestService.GetVideosDestaques();
            if (resultDestaques == null)
                ListaVideosDestaques = null;
            else
                ListaVideosDestaques = new List<Video>(resultDestaques);

            var resultSeries = await RestServiceSerie.GetSeries();
            if (resultSeries == null)
                ListaSeries = null;
            else
                ListaSeries = new List<Serie>(resultSeries);


            GetListaAssitidos();
        }

        /// <summary>
        /// Starts from an empty list, so the count comparison below is 0 against the number of
        /// stored records. An exception from the DAO leaves the empty list in place. An empty or
        /// null store ends with ListaAssistidos set to null.
        /// </summary>
        private async Task GetListaAssitidos()
        {   ListaAssistidos = new List<Assistido>();
            dao = new AssistidoDAO();

            List<Assistido> lstasssitidos;
           
            try
            {   
                lstasssitidos = dao?.Lista;
                if(lstasssitidos == null || lstasssitidos.Count() == 0){
                    ListaAssistidos = null; 
                }
            }
            catch (System.Exception)
            {
                lstasssitidos = null;
            }
            // Example: with stored records for ids 12 and 7, the count 0 differs from 2, and the
            // videos are requested with "id=12&id=7".
            if(lstasssitidos!=null && ListaAssistidos?.Count != lstasssitidos.Count){
                
                
                if(lstasssitidos.Count >=1){
                  
                    var videos = new List<Video>();

                    var listaId = "";                    
                    foreach(var item in lstasssitidos){
                        listaId += "id="+item.VideoId.ToString()+"&";
                    }
                    // Removes the "&" left after the last id.
                    listaId = listaId.TrimEnd("&".ToCharArray());
                    videos = await RestService.GetVideosList(listaId);
                    

                    foreach (var i in lstasssitidos)
                    {
                        
                        // Find returns null when the service did not send that id, so the entry
                        // keeps a null Video.
                        i.Video = videos.Find(v => v.Id.Equals(i.VideoId));
                
                    }  
                    ListaAssistidos = new List<Assistido>(lstasssitidos);
                }
                else{
                    ListaAssistidos = null;
                }
           }
        }

        /// <summary>
        /// Fetches the full video by id and records it as watched. It then swaps background music
        /// for the tap sound. iOS hands the stream URL to the native player; other platforms pass
        /// the Video to PlayerPage.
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

                DependencyService.Get<IAudio>().PlayAudioFile(Constants.onTapVideoSound,((App)Application.Current).MusicOn);
                

                if (Device.RuntimePlatform == "iOS")
                {
                    // A fetched video without VideoVersions makes getVideoURI null, so this line
                    // throws and the catch shows the region alert.
                    string url = videoCompleto.getVideoURI.Url;
                    DependencyService.Get<IPlayVideo>().playVid(url);

                }
                else
                {
                    var navigationParameters = new NavigationParameters();
                    navigationParameters.Add("Video", videoCompleto);
                    // The "Video" key is what PlayerPageViewModel.OnNavigatedTo reads; the page
                    // opens modally without animation.
                    await _navigationService.NavigateAsync("PlayerPage", navigationParameters, true, false);
                }
            }
            catch (Exception ex)
            {
                
                // videoCompleto starts as an empty Video, so a failed fetch also has a null
                // getVideoURI and shows the region alert. Other failures show no alert.
                if(videoCompleto.getVideoURI == null)
                {
                    await _pageDialogService.DisplayAlertAsync("Ops!","Esse conteúdo não está disponível na sua região","OK");
                }
                // Music may have been suspended above, so it is restarted here when enabled.
                if (((App)Application.Current).MusicOn)
                    DependencyService.Get<IAudio>().PlayBackgroundMusic(Constants.onBackgroundSound, ((App)Application.Current).MusicOn);

            }
        }


        /// <summary>
        /// The "Serie" key is what SeriesPageViewModel.OnNavigatingTo casts.
        /// </summary>
        private  async Task GetSeries(Models.Serie serieSelecionado)
        {
            
            DependencyService.Get<IAudio>().PlayAudioFile(Constants.onTapVideoSound,((App)Application.Current).MusicOn);
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("Serie", serieSelecionado);
            await _navigationService.NavigateAsync("SeriesPage", navigationParameters, true, false);
        }


        /// <summary>
        /// Image height is 40% of the screen height, e.g. 800 gives 320.
        /// </summary>
        private int CalculeImageSize()
        {
            return (int)(App.SreenHeight * 0.4);
        }

        private int CalculeImageWidth()
        {
            int multiploscreen = 2;
            // The cast happens before doubling: 812 * 0.4 = 324.8 becomes 324, so the width is
            // 648.
            return (int)(App.SreenHeight * 0.4) * multiploscreen;
        }

        #region AttributesBindingProperty
        /// <summary>
        /// Each setter raises a change notification through SetProperty so the bound views update.
        /// </summary>
        public bool TitleDestaques
        {
            get { return _titleDestaques; }
            set { SetProperty(ref _titleDestaques, value); }
        }
        public bool TitleSeries
        {
            get { return _titleSeries; }
            set { SetProperty(ref _titleSeries, value); }
        }
        public bool TitleAssistidos
        {
            get { return _titleAssistidos; }
            set { SetProperty(ref _titleAssistidos, value); }
        }
        public string IconeDestaque
        {
            get { return _iconeDestaque; }
            set { SetProperty(ref _iconeDestaque, value); }
        }
        public string IconeSerie
        {
            get { return _iconeSerie; }
            set { SetProperty(ref _iconeSerie, value); }
        }
        public string IconeAssistidos
        {
            get { return _iconeAssistidos; }
            set { SetProperty(ref _iconeAssistidos, value); }
        }
        public string MenuSelecionado
        {
            get { return _menuSelecionado; }
            set { SetProperty(ref _menuSelecionado, value); }
        }
        public bool VisibleSplash
        {
            get { return _visibleSplash; }
            set { SetProperty(ref _visibleSplash, value); }
        }
        public bool VisibleMenus
        {
            get { return _visibleMenus; }
            set { SetProperty(ref _visibleMenus, value); }
        }
        public bool VisibleAssistidosNotFound
        {
            get { return _visibleAssistidosNotFound; }
            set { SetProperty(ref _visibleAssistidosNotFound, value); }
        }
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
        #endregion


        #region Actions
        /// <summary>
        /// The parameter must be a string section name; anything else makes the cast throw. A name
        /// other than the three below updates MenuSelecionado but leaves the flags and icons as
        /// they were.
        /// </summary>
        private void ExecuteControlMenuCommand(object obj)
        {

            DependencyService.Get<IAudio>().PlayAudioFile(Constants.onButtonSound,((App)Application.Current).MusicOn);
            MenuSelecionado = (string)obj;
            
            if (MenuSelecionado == "Series")
            {
                GASConnect.Track_App_Page("SECAO - SERIES");
                if(ListaSeries == null || ListaSeries.Count == 0)
                {
                    // GetListas reloads both remote lists and the watched list, not only Series.
                    GetListas();
                }

                TitleSeries = true;
                TitleDestaques = false;
                TitleAssistidos = false;
                IconeDestaque = "iconplay";
                IconeSerie = "icontvbr";
                IconeAssistidos = "icoeye";
            }
            else if (MenuSelecionado == "Destaques")
            {   
                GASConnect.Track_App_Page("SECAO - DESTAQUES");
                if(ListaVideosDestaques == null || ListaVideosDestaques.Count == 0)
                {
                    GetListas();
                }

                TitleSeries = false;
                TitleDestaques = true;
                TitleAssistidos = false;
                IconeDestaque = "iconplaybr";
                IconeSerie = "icontv";
                IconeAssistidos = "icoeye";
            }
            else if (MenuSelecionado == "Assistidos")
            {  
                // Reloaded on every visit because playing a video adds watched records. The reload
                // is not awaited, so the list updates after the flags switch.
                GetListaAssitidos();
                GASConnect.Track_App_Page("SECAO - ASSISTIDOS");
                TitleSeries = false;
                TitleDestaques = false;
                TitleAssistidos = true;
                IconeDestaque = "iconplay";
                IconeSerie = "icontv";
                IconeAssistidos = "icoeyebr";
            }
        }
        /// <summary>
        /// A new command is built on every read. It reacts only to "VideoState" and compares the
        /// state by its name, "Stopped".
        /// </summary>
        public ICommand PropertyChangedCommand
        {
            get
            {
                return new Command<string>((propertyName) =>
                {
                    switch (propertyName)
                    {
                        case "VideoState":
                            if (VideoView.VideoState.ToString().Equals("Stopped"))
                            {
                                VisibleSplash = false;
                                VisibleMenus = true;
                                // Background music starts only after the intro video has stopped,
                                // so the two do not overlap.
                                DependencyService.Get<IAudio>().PlayBackgroundMusic(Constants.onBackgroundSound, ((App)Application.Current).MusicOn);
                            }
                            break;
                        default:
                            break;
                    }
                });
            }
        }
        private void ExecuteControlSoundScrollCommand(object obj)
        {
             DependencyService.Get<IAudio>().PlayAudioFile(Constants.onScrollSound, ((App)Application.Current).MusicOn);
        }
        private void ExecuteControlSoundCommand(object obj)
        {
            // ManagerSound returns the icon name to show for the new sound state.
            IconeSound = ManagerSound();
        }
        private void ExecuteGoPageVideoSeries(object s)
        {
            Models.Serie serie = (Models.Serie)s;
            // Not awaited; the tap sound plays and navigation runs in the background.
            GetSeries(serie);
        }
        private void ExecutePlayVideoCommand(object v)
        {
            // Checked before any request, so an offline tap shows only this alert and fetches
            // nothing.
            if (!CrossConnectivity.Current.IsConnected)
            {
                _pageDialogService.DisplayAlertAsync("Error", "Sem internet", "OK");
                return;
            }
            Models.Video video = (Models.Video)v;


            // Not awaited; its failures are handled in its own catch.
            RunVideoPlayer(video);
        }
        #endregion

        #region Events IPageLifecycleAware
       
        /// <summary>
        /// The main page takes nothing from navigation parameters.
        /// </summary>
        public  void OnNavigatedFrom(INavigationParameters parameters)
        {
            
           
        }

        public  void OnNavigatedTo(INavigationParameters parameters)
        {
           
        }

        public  void OnNavigatingTo(INavigationParameters parameters)
        {
            
        }
        #endregion

    }
}
