/*
 * Checks, without starting the app, how a video or series picks its thumbnail, how a video picks
 * its playable version, what the visibility converters return, and how the web service classes
 * behave on failure. Only the last test uses the network, through the catalog server that AppHost
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ixranor.Models;
using Xunit;

namespace ixranor.Tests
{
    // The rules the jobs rest on: thumbnail and version choice, the pages' converters and the
    // web service's error paths.
    public class RulesTests
    {
        /// <summary>
        /// Width and height are nullable, so the missing-size cases can be built.
        /// </summary>
        static Image Img(string type, int? width, int? height, string href) => new Image { Type = type, width = width, height = height, Href = href };

        [Fact]
        public void ThumbnailIsTheDefault560ElseTheLastDefaultWithAHeight()
        {
            var images = new List<Image> { Img("banner", 560, 200, "b"), Img("default", 320, 180, "d320"), Img("DEFAULT", 480, 270, "d480"), Img("default", 600, null, "noheight") };
            // No default image here is 560 wide, so the rule falls back to the last default-typed
            // image that has a height. That is d480, since "DEFAULT" matches regardless of case
            // and noheight is skipped.
            Assert.Equal("d480", new Video { Images = images }.HrefWidth500);
            Assert.Equal("d480", new Serie { Images = images }.HrefWidth500);

            // thumb_default counts as a default image, and its 560-wide copy is taken over the
            // later and larger d1280.
            images.Add(Img("thumb_default", 560, 315, "d560"));
            images.Add(Img("default", 1280, 720, "d1280"));
            Assert.Equal("d560", new Video { Images = images }.HrefWidth500);
            Assert.Equal("d560", new Serie { Images = images }.HrefWidth500);

            var none = new List<Image> { Img("banner", 560, 315, "b"), Img("default", 560, null, "noheight") };
            // With no qualifying image the result is an empty string, not null.
            Assert.Equal("", new Video { Images = none }.HrefWidth500);
            Assert.Equal("", new Serie { Images = none }.HrefWidth500);
        }

        [Fact]
        public void VersionIsThe640x360ElseTheFirstElseNone()
        {
            var big = new VideoVersion { Resolution = "1280x720", Url = "big" };
            var small = new VideoVersion { Resolution = "640x360", Url = "small" };
            var other = new VideoVersion { Resolution = "320x180", Url = "other" };

            Assert.Same(small, new Video { VideoVersions = new List<VideoVersion> { big, small } }.getVideoURI);
            // Without a 640x360 version the first one in the list is used, whatever its size.
            Assert.Same(other, new Video { VideoVersions = new List<VideoVersion> { other, big } }.getVideoURI);
            // With no version list the result is null rather than an exception.
            Assert.Null(new Video().getVideoURI);
        }

        [Fact]
        public void ConvertersShowTheChosenSectionTheSpinnerAndTheEmptyImage()
        {
            object Convert(Xamarin.Forms.IValueConverter converter, object value, object parameter = null) =>
                converter.Convert(value, typeof(bool), parameter, CultureInfo.InvariantCulture);

            // True only when the selected section equals the converter parameter.
            Assert.Equal(true, Convert(new IsVisibleScrollView(), "Series", "Series"));
            Assert.Equal(false, Convert(new IsVisibleScrollView(), "Destaques", "Series"));
            Assert.Equal(true, Convert(new IsVisibleViewIfListNull(), null));
            // An empty list counts as loaded here. The empty-list converter is false on null, so
            // for these inputs the two converters are never both true.
            Assert.Equal(false, Convert(new IsVisibleViewIfListNull(), new List<Video>()));
            Assert.Equal(true, Convert(new IsVisibleViewIfListEmpyt(), new List<Video>()));
            Assert.Equal(false, Convert(new IsVisibleViewIfListEmpyt(), new List<Video> { new Video() }));
            Assert.Equal(false, Convert(new IsVisibleViewIfListEmpyt(), null));
        }

        [Fact]
        public async Task TheServiceGivesNoListWhenItFailsAndThrowsForAMissingVideo()
        {
            // Reading AppHost.ServerUrl starts the catalog server if no test has done so yet.
            Constants.UrlWebService = AppHost.ServerUrl;
            var videos = new VideosWS();
            // The order of the ids in the query does not matter and 999 is dropped: the server
            // returns matches in catalog order, 3 before 8.
            Assert.Equal(new[] { 3, 8 }, (await videos.GetVideosList("id=8&id=3&id=999")).Select(v => v.Id));
            Assert.Equal(2, (await videos.GetVideoByID(3)).VideoVersions.Count);
            // A missing single video throws, while the videos of a missing series come back as
            // null.
            await Assert.ThrowsAsync<HttpRequestException>(() => videos.GetVideoByID(999));
            Assert.Null(await videos.GetVideoByIDSerie(999));

            // Nothing is expected to listen on port 1, so the requests fail and both list methods
            // give null instead of throwing.
            Constants.UrlWebService = "http://127.0.0.1:1/";
            Assert.Null(await videos.GetVideosDestaques());
            Assert.Null(await new SerieWS().GetSeries());
        }
    }
}
