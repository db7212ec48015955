/*
 * Video data as a list with a total count. Each Video has helpers that pick what the screens use:
 * a banner image, a thumbnail, a preferred default-image Href and the video version to play.
 * getVideoURI is what the players read the stream URL from.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ixranor.Models
{
    public class Videos
    {
        public List<Video> videos;
        /// <summary>
        /// Total count as sent alongside the list, which may be only one page of it.
        /// </summary>
        public int qtTotal { get; set; }

    }

    public class Video
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Keywords { get; set; }

        public string ShortSynopsis { get; set; }

        public List<Image> Images { get; set; }

        public int Duration { get; set; }

        public Serie Series { get; set; }

        public List<VideoVersion> VideoVersions { get; set; }

        public bool ShowYoutubeVideo { get; set; }

        public string YoutubeUrl { get; set; }

        public string UrIVideo { get; set; }
        /// <summary>
        /// A null Title is returned as null.
        /// </summary>
        public string TitleUpCase 
        {
            get { 
                  if (Title != null){
                        return  Title.ToUpper();
                      }
                  return Title;    
            }
        }
        /// <summary>
        /// The match on "banner" is case-sensitive; with no match the first image is used.
        /// </summary>
        public Image ImageBanner
        {
            get
            {

                foreach (var i in Images)
                {
                    if (i.Type == "banner")
                    {
                        return i;
                    }
                }
                return Images[0];
            }
        }
        /// <summary>
        /// Unlike Serie.ImageTumb, this match is case-sensitive, so "Default" falls back to the
        /// first image.
        /// </summary>
        public Image ImageTumb
        {
            get
            {

                foreach (var i in Images)
                {
                    if (i.Type == "default")
                    {
                        return i;
                    }
                }
                return Images[0];
            }
        }

        /// <summary>
        /// Same rule as Serie.HrefWidth500: a 560-wide default image with a height wins at once.
        /// Otherwise the last default image with a height is used, or "" if there is none.
        /// </summary>
        public string HrefWidth500
        {
            get
            {
                string r= "";
                foreach(var i in Images){
                    
                    if (i.width == 560 && i.Type.ToUpper().Contains("DEFAULT") && i.height!=null)
                    {
                        return i.Href;
                    }
                    else if(i.height!=null && i.Type.ToUpper().Contains("DEFAULT"))
                    {
                        r = i.Href;
                    }
                }
                return r;
                  
            }
        }
        /// <summary>
        /// Picks the 640x360 version if there is one, else the first version, and gives null when
        /// VideoVersions is null. A video built with new Video() has no versions, so the view
        /// models use this null to show their region alert.
        /// </summary>
        public VideoVersion getVideoURI
        {
            get
            {

                if (VideoVersions != null)
                {
                    foreach (var i in VideoVersions)
                    {
                        if (i.Resolution == "640x360")
                        {
                            
                            return i;
                        }
                    }

                    return VideoVersions[0];
                }



                return null;
            }
        }
    }
}
