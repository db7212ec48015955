/*
 * Runs the app's jobs end to end through AppHost, building a new host in each test, so each test
 * starts on the main page with the intro already ended. The tests act through the view models'
 * commands and public methods. They check three things: the page on top, the labels and image
 * sources visible on it, and the console lines the app prints, which Count matches as whole lines.
 * Work the app does on other threads is waited for with AppHost.Until, which polls every 50 ms up
 * to 200 times before asserting. Static state such as the connectivity flag,
 * Constants.UrlWebService and the catalog server is shared between tests, which run one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Graphics;
using ixranor.Custon;
using ixranor.Droid;
using ixranor.Models;
using ixranor.ViewModels;
using ixranor.Views;
using Plugin.Connectivity;
using Plugin.GoogleAnalytics;
using Xamarin.Forms;
using Xunit;

namespace ixranor.Tests
{
    // The app's jobs, through the app as MainActivity starts it.
    public class AppTests
    {
        /// <summary>
        /// Count compares whole lines after trimming trailing whitespace, so these texts must equal
        /// the printed line in full; a longer or shorter line is not counted.
        /// </summary>
        const string NoInternet = "[alert] Error: Sem internet (OK)";
        /// <summary>
        /// Printed each time the background music starts, which happens once at launch. Later
        /// starts raise this count, and the tests follow the music's state through it.
        /// </summary>
        const string Music = "[sound] play background.mp3 (loop)";

        [Fact]
        public void StartPlaysTheIntroThenOpensDestaquesWithMusic()
        {
            // The checks below run at once, without Until, so all of this start-up state has to be
            // set by the time the host's constructor returns.
            var host = new AppHost();

            Assert.Contains("[activity] start MainActivity", host.Printed);
            Assert.IsType<MainPage>(host.App.MainPage);
            Assert.Equal("Destaques", host.Main.MenuSelecionado);
            Assert.True(host.App.MusicOn);
            // Exactly one: a second start of the music during launch would make this 2.
            Assert.Equal(1, host.Count(Music));
            Assert.Equal("1.0", GoogleAnalytics.Current.Config.AppVersion);
            Assert.Contains("[appcenter] Analytics, Crashes started with YOUR_ANDROID_APP_SECRET", host.Printed);
            // Height and width are compared as one tuple; 432 is twice 216.
            Assert.Equal((216, 432), (host.Main.ImageHeight, host.Main.ImageWidth));
        }

        [Fact]
        public void DestaquesListsTheFeaturedVideos()
        {
            var host = new AppHost();

            // The featured list loads on another thread after start, so the test waits for a title
            // on the visible page before it reads the view model.
            AppHost.Until(() => host.Labels.Contains("O SAPO TENOR"));
            // The server filters the featured videos with Where, which keeps catalog order, so the
            // ids come in that order.
            Assert.Equal(new[] { 3, 5, 8 }, host.Main.ListaVideosDestaques.Select(v => v.Id));
            // Video 3's thumbnail is its 560-wide default image, chosen by the HrefWidth500 rule
            // that RulesTests checks.
            Assert.Contains("https://img.example/v3_560.jpg", host.Images);
        }

        [Fact]
        public void SeriesSectionListsTheSeriesAndIsTracked()
        {
            var host = new AppHost();

            // The command takes the section name as a string; these tests use "Destaques",
            // "Series" and "Assistidos".
            host.Main.ControlMenuCommand.Execute("Series");

            AppHost.Until(() => host.Labels.Contains("MÚSICA NA FLORESTA"));
            // Labels holds only the labels that Phone.Program.Visible returns, so this checks that
            // the featured titles are hidden, not just that the series titles were added.
            Assert.DoesNotContain("O SAPO TENOR", host.Labels);
            Assert.Equal(("iconplay", "icontvbr", "icoeye"), (host.Main.IconeDestaque, host.Main.IconeSerie, host.Main.IconeAssistidos));
            Assert.Contains("Séries", host.Labels);
            // Matched as a substring of everything printed, so any prefix on the analytics line
            // does not matter.
            Assert.Contains(": SECAO - SERIES", host.Printed);
            // The menu choice plays the button sound exactly once.
            Assert.Equal(1, host.Count("[sound] play button.mp3"));
        }

        [Theory]
        [InlineData("Destaques")]
        [InlineData("Series")]
        public void ChoosingASectionWhoseListIsMissingLoadsIt(string section)
        {
            var host = new AppHost();
            // Both first loads must be done before a list is removed; otherwise a late first load
            // could refill it and hide whether the menu choice reloads it.
            AppHost.Until(() => host.Main.ListaSeries != null && host.Main.ListaVideosDestaques != null);
            // Destaques is tested with a null list and Series with an empty one, so both null and
            // empty count as missing; the other list keeps its loaded value.
            host.Main.ListaVideosDestaques = section == "Destaques" ? null : host.Main.ListaVideosDestaques;
            host.Main.ListaSeries = section == "Series" ? new List<Serie>() : host.Main.ListaSeries;

            host.Main.ControlMenuCommand.Execute(section);

            // 3 and 3 are the catalog's counts, so the condition holds only after the removed list
            // has been fetched again.
            AppHost.Until(() => host.Main.ListaVideosDestaques?.Count == 3 && host.Main.ListaSeries.Count == 3);
        }

        [Fact]
        public void ASeriesPageShowsItsEpisodesAndGoesBack()
        {
            var host = new AppHost();
            AppHost.Until(() => host.Main.ListaSeries != null);

            // The type is checked right after this call with no waiting, so the command has to
            // push the series page synchronously.
            host.Main.GoPageVideoSeries.Execute(host.Main.ListaSeries[0]);

            var page = Assert.IsType<SeriesPage>(host.Top);
            var series = (SeriesPageViewModel)page.BindingContext;
            AppHost.Until(() => host.Labels.Contains("CHUVA NO QUINTAL"));
            // These are the videos whose Series id is this series', in catalog order, as the
            // server's series-videos route returns them.
            Assert.Equal(new[] { 3, 4, 12 }, series.ListaVideos.Select(v => v.Id));
            Assert.Contains("A TURMA DO QUINTAL", host.Labels);
            // The analytics line for a series carries its title as the catalog spells it, not
            // upper-cased as the labels are.
            Assert.Contains(": SERIE - A Turma do Quintal", host.Printed);

            series.GoBackCommand.Execute(null);

            Assert.IsType<MainPage>(host.Top);
            // Two tap sounds: one for opening the series page and one for going back.
            Assert.Equal(2, host.Count("[sound] play tap.mp3"));
        }

        [Fact]
        public async Task ReturningFromThePlayerTracksTheSeriesAgain()
        {
            var host = new AppHost();
            AppHost.Until(() => host.Main.ListaSeries != null);
            // Index 2 is the series whose title appears in the tracked line counted below.
            host.Main.GoPageVideoSeries.Execute(host.Main.ListaSeries[2]);
            var series = (SeriesPageViewModel)host.Top.BindingContext;
            // The count is taken after the series page has already been tracked, so the check
            // below sees only the tracking caused by coming back from the player.
            int tracked = host.Count("[analytics] Example Kids Channel 1.0: SERIE - Música na Floresta");

            // The player is run from the series page's own view model, so it must return to that
            // page and not to the main page.
            await series.RunVideoPlayer(new Video { Id = 8 });
            // Setting Stopped ends the video by hand. The checks follow without Until, so the
            // return and the new tracking must both happen during this set.
            host.Top.FindByName<Rox.VideoView>("VideoView").VideoState = Rox.VideoStateType.Stopped;

            // The same view model instance is on top again, so the series page is shown again
            // rather than built anew.
            Assert.Same(series, host.Top.BindingContext);
            Assert.Equal(tracked + 1, host.Count("[analytics] Example Kids Channel 1.0: SERIE - Música na Floresta"));
        }

        [Fact]
        public void PlayingAVideoOpensItsSmallVersionUntilItEnds()
        {
            var host = new AppHost();
            AppHost.Until(() => host.Main.ListaVideosDestaques != null);

            // The first featured video is id 3, as DestaquesListsTheFeaturedVideos shows.
            host.Main.PlayVideoCommand.Execute(host.Main.ListaVideosDestaques[0]);

            // The command runs on another thread; the VideoView prints this line when its source
            // is set with AutoPlay on, which shows that the player page is up.
            AppHost.Until(() => host.Printed.Contains("[video] playing https://media.example/v3_640x360.mp4"));
            // Video 3 has two versions, and the 640x360 one is taken by the getVideoURI rule.
            Assert.Equal("https://media.example/v3_640x360.mp4", ((PlayerPageViewModel)host.Top.BindingContext).UrlVideo);
            Assert.Contains(": VIDEO - A TURMA DO QUINTAL - O CARACOL PERDIDO", host.Printed);
            // Opening the player pauses the background music once and plays the tap sound once.
            Assert.Equal(1, host.Count("[sound] pause background.mp3"));
            Assert.Equal(1, host.Count("[sound] play tap.mp3"));
            // Each host starts with an empty watched table, so playing one video leaves exactly
            // one record, for id 3.
            Assert.Equal(3, new AssistidoDAO().Lista.Single().VideoId);

            host.Top.FindByName<Rox.VideoView>("VideoView").VideoState = Rox.VideoStateType.Stopped;

            AppHost.Until(() => host.Top is MainPage);
            // Back on the main page the music starts again: one play at launch plus this one makes
            // 2.
            Assert.Equal(2, host.Count(Music));
        }

        /// <summary>
        /// The server has no record for 999, so GetVideoByID throws for it, as RulesTests shows.
        /// Both ids must give exactly one region alert and leave the main page on top.
        /// </summary>
        [Theory]
        [InlineData(5)]
        [InlineData(999)]
        public async Task AVideoWithNoVersionsOrNoRecordGivesTheRegionAlert(int id)
        {
            var host = new AppHost();

            // The call is awaited, so the alert has been printed by the time it returns and no
            // polling is needed.
            await host.Main.RunVideoPlayer(new Video { Id = id });

            Assert.Equal(1, host.Count("[alert] Ops!: Esse conteúdo não está disponível na sua região (OK)"));
            Assert.IsType<MainPage>(host.Top);
        }

        [Fact]
        public void LosingTheConnectionAlertsOnThePageOnScreenAndStopsPlaying()
        {
            var host = new AppHost();
            AppHost.Until(() => host.Main.ListaVideosDestaques != null);

            // The alert is counted right after the flag is set, so the loss of connection must be
            // handled synchronously.
            CrossConnectivity.Current.IsConnected = false;
            Assert.Equal(1, host.Count(NoInternet));
            host.Main.PlayVideoCommand.Execute(host.Main.ListaVideosDestaques[0]);

            // Playing while offline only alerts again: no player page opens and no tap sound
            // plays.
            Assert.Equal(2, host.Count(NoInternet));
            Assert.IsType<MainPage>(host.Top);
            Assert.Equal(0, host.Count("[sound] play tap.mp3"));

            // Neither the main page beneath nor a series page closed before alerts again.
            CrossConnectivity.Current.IsConnected = true;
            // The connection is restored first so that the series list can load.
            AppHost.Until(() => host.Main.ListaSeries != null);
            host.Main.GoPageVideoSeries.Execute(host.Main.ListaSeries[0]);
            ((SeriesPageViewModel)host.Top.BindingContext).GoBackCommand.Execute(null);
            host.Main.GoPageVideoSeries.Execute(host.Main.ListaSeries[0]);
            // The same series is opened a second time, and this loss of connection must give
            // exactly one more alert, the third in all, with the series page still on top.
            CrossConnectivity.Current.IsConnected = false;
            Assert.IsType<SeriesPage>(host.Top);
            Assert.Equal(3, host.Count(NoInternet));
        }

        [Fact]
        public async Task AssistidosListsTheWatchedVideosNewestFirst()
        {
            var host = new AppHost();
            host.Main.ControlMenuCommand.Execute("Assistidos");
            // img_assistidos shows while nothing has been watched, and it is gone once the list
            // has entries, as the last check shows.
            AppHost.Until(() => host.Images.Contains("img_assistidos"));
            // Reading an empty history does not fail.
            await (Task)typeof(MainPageViewModel).GetMethod("GetListaAssitidos", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(host.Main, null);
            // With an empty table the list stays null rather than becoming empty.
            Assert.Null(host.Main.ListaAssistidos);

            // Trace: after 3 the table is [3], after 8 it is [8, 3], and after 3 again it is [3,
            // 8]. A replayed video keeps one record and moves to the front.
            await host.PlayToEnd(3);
            await host.PlayToEnd(8);
            await host.PlayToEnd(3);

            Assert.Equal(new[] { 3, 8 }, new AssistidoDAO().Lista.Select(a => a.VideoId));
            // The section is chosen again so that the page reloads the list from the table.
            host.Main.ControlMenuCommand.Execute("Assistidos");
            AppHost.Until(() => host.Labels.Contains("O CARACOL PERDIDO") && host.Labels.Contains("O SAPO TENOR"));
            Assert.DoesNotContain("img_assistidos", host.Images);
        }

        [Fact]
        public void TheSoundSwitchTurnsTheMusicOffAndOn()
        {
            var host = new AppHost();

            // The same command toggles the sound. Each press flips MusicOn and the icon, and
            // turning the sound back on starts the loop again, the second play after launch.
            host.Main.ControlSoundCommand.Execute(null);
            Assert.False(host.App.MusicOn);
            Assert.Equal("musicoff", host.Main.IconeSound);
            Assert.Equal(1, host.Count("[sound] pause background.mp3"));

            host.Main.ControlSoundCommand.Execute(null);
            Assert.True(host.App.MusicOn);
            Assert.Equal("musicon", host.Main.IconeSound);
            Assert.Equal(2, host.Count(Music));
        }

        [Fact]
        public void SleepPausesTheMusicAndResumeRestartsItOnlyWhenOn()
        {
            var host = new AppHost();

            // With the music on, sleep pauses it once and resume plays it again, so 2 plays
            // counting the one at launch.
            host.Activity.Pause();
            host.Activity.Resume();
            Assert.Equal(1, host.Count("[sound] pause background.mp3"));
            Assert.Equal(2, host.Count(Music));

            // Once the music is switched off, sleep and resume start nothing and the play count
            // stays at 2.
            host.Main.ControlSoundCommand.Execute(null);
            host.Activity.Pause();
            host.Activity.Resume();
            Assert.Equal(2, host.Count(Music));
        }

        [Fact]
        public void AListMakesAnItemPerElementAndPlaysTheScrollSoundOnlyWithSound()
        {
            var host = new AppHost();
            // The list is built on its own, outside any page; the host is needed only to capture
            // what it prints.
            var list = new MyScrollView();
            list.ItemTemplate = new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, ".");
                return label;
            });

            // Each ItemsSource set rebuilds the StackLayout from the template with one child per
            // element, and it replaces the earlier children, as the later check with only "c"
            // shows.
            list.ItemsSource = new[] { "a", "b" };
            // Sound is off at first, so this scroll plays nothing.
            list.SetScrolledPosition(100, 0);
            Assert.Equal(new[] { "a", "b" }, ((StackLayout)list.Content).Children.Select(c => ((Label)c).Text));
            Assert.Equal(0, host.Count("[sound] play scroll.mp3"));

            list.Sound = true;
            list.ItemsSource = new[] { "c" };
            list.SetScrolledPosition(200, 0);
            Assert.Equal(new[] { "c" }, ((StackLayout)list.Content).Children.Select(c => ((Label)c).Text));
            Assert.Equal(1, host.Count("[sound] play scroll.mp3"));
        }

        [Fact]
        public void TheAndroidServicesPlayCloseAndClip()
        {
            var host = new AppHost();

            var player = new PlayVideo();
            player.playVid("https://media.example/v3_640x360.mp4");
            AppHost.Until(() => host.Printed.Contains("[sound] play https://media.example/v3_640x360.mp4"));
            // Playing a second URL first stops the one that is playing.
            player.playVid("https://media.example/v8_640x360.mp4");
            Assert.Contains("[sound] stop https://media.example/v3_640x360.mp4", host.Printed);
            AppHost.Until(() => host.Printed.Contains("[sound] play https://media.example/v8_640x360.mp4"));

            var renderer = new MyContentViewRenderer();
            // The clip's radius is 20, twice the CornerRadius of 10, and the clip covers the whole
            // 200 by 100 layout.
            renderer.SetElement(new MyContentView { CornerRadius = 10 });
            renderer.Layout(0, 0, 200, 100);
            var canvas = new Canvas();
            renderer.Draw(canvas);
            Assert.Equal("roundrect 0,0,200,100 r=20,20 closed", canvas.Clips.Single().ToString());

            // Activity.Started holds the activities of every host built so far, so closing must
            // finish all of them, not just this host's.
            DependencyService.Get<ICloseApplication>().closeApplication();
            Assert.All(Android.App.Activity.Started, a => Assert.True(a.IsFinishing));
        }
    }
}
