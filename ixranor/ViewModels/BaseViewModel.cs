/*
 * A shared Prism view-model base exposing bindable REST service references and lists of series,
 * featured videos and watched records, each setter raising change notification through
 * SetProperty. It records a watched video through a lazily created DAO and then sends a
 * page-tracking event. It also reads or toggles the app-wide music flag held on the running App
 * instance, returning an icon name for the sound button.
 */
using System;
using System.Collections.Generic;
using Prism.Mvvm;
using Prism.Services;
using ixranor.Models;
using Xamarin.Forms;

namespace ixranor.ViewModels
{
    public class BaseViewModel : BindableBase
    {
        iRestVideoService<Video> _restService;
        iRestSerieService<Serie> _restServiceSerie;
        /// <summary>
        /// Protected and created only on first use in AtualizaVideosAssistidos, so a subclass may
        /// assign its own instance beforehand.
        /// </summary>
        protected AssistidoDAO dao;

        public iRestVideoService<Video> RestService
        {
            get { return _restService; }
            set { SetProperty(ref _restService, value); }
        }
        public iRestSerieService<Serie> RestServiceSerie
        {
            get { return _restServiceSerie; }
            set { SetProperty(ref _restServiceSerie, value); }
        }


        List<Serie> _listaSeries;

        List<Video> _listaVideosDestaques;
        
        List<Assistido> _listaAssistidos;

        String _iconeSound;
        public List<Video> ListaVideosDestaques
        {
            get { return _listaVideosDestaques; }
            set { SetProperty(ref _listaVideosDestaques, value); }
        }
        public List<Assistido> ListaAssistidos
        {
            get { return _listaAssistidos; }
            set { SetProperty(ref _listaAssistidos, value); }
        }
        public List<Serie> ListaSeries
        {
            get { return _listaSeries; }
            set { SetProperty(ref _listaSeries, value); }
        }

        public string IconeSound
        {
            get { return _iconeSound; }
            set { SetProperty(ref _iconeSound, value); }
        }
        
        public string LoadSoundIcon()
        {
            // Only reads the flag and maps it to an icon name; playback is left unchanged.
            if (((App)Application.Current).MusicOn)
            {
                return "musicon";
            }
            else
            {
                return "musicoff";
            }
        }

        public void AtualizaVideosAssistidos(Video video)
        {
            // Any exception from creating the DAO or updating it is swallowed, so the tracking
            // call below still runs.
            try
            {
                if (dao == null)
                {
                    dao = new AssistidoDAO();
                }
                dao.AtualizarAssistido(video);

            }
            catch (Exception)
            {

            }

            // Outside the try, so an exception here reaches the caller; series "Terra" and video
            // "Ep 1" give "VIDEO - TERRA - EP 1".
            GASConnect.Track_App_Page("VIDEO - " + video.Series.Title.ToUpper() + " - " + video.Title.ToUpper());


        }

        /// <summary>
        /// Flips the flag, suspends or restarts playback, and returns the icon name for the new
        /// state, suitable for IconeSound.
        /// </summary>
        public String ManagerSound()
        {

            if (((App)Application.Current).MusicOn)
            {
                ((App)Application.Current).MusicOn = false;
                DependencyService.Get<IAudio>().SuspendBackgroundMusic();
                return "musicoff";
            }
            else
            {
                ((App)Application.Current).MusicOn = true;
                DependencyService.Get<IAudio>().RestartBackgroundMusic(((App)Application.Current).MusicOn);
                ((App)Application.Current).MusicOn = true;
                return "musicon";
            }
        }
    }
}
