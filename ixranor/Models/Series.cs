/*
 * Data for a list of series and for one series, with read-only helpers that choose what to
 * display: an uppercase title, a default-typed thumbnail, and the Href of a preferred
 * default-typed image.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ixranor.Models
{
    public class Series
    {

        public List<Serie> series { get; set; }
    }

    public class Serie
    {

        public int Id { get; set; }

        public string Title { get; set; }

        public string Synopsis { get; set; }

        public string TotalEpisodes { get; set; }

        public List<Image> Images { get; set; }

        public string TumbHref { get; set; }
        /// <summary>
        /// A null Title stays null instead of throwing.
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
        /// The type is compared in upper case, so "Default" and "default" both match; with no match
        /// the first image is used.
        /// </summary>
        public Image ImageTumb
        {
            get
            {

                foreach (var i in Images)
                {
                    if (i.Type.ToUpper() == "DEFAULT")
                    {
                        return i;
                    }
                }
                return Images[0];
            }
        }

        /// <summary>
        /// Returns the first default-typed image that is 560 wide and has a height. Otherwise it
        /// returns the last default-typed image with a height, or "" if there is none. Contains
        /// also accepts types such as "default_small". Example: [default 280x158, default_large
        /// 1000x563] has no 560 width and gives the default_large Href.
        /// </summary>
        public string HrefWidth500
        {
            get
            {
                string r = "";
                foreach (var i in Images)
                {

                    if (i.width == 560 && i.Type.ToUpper().Contains("DEFAULT") && i.height != null)
                    {
                        return i.Href;
                    }
                    else if (i.height != null && i.Type.ToUpper().Contains("DEFAULT"))
                    {
                        r = i.Href;
                    }



                }
                return r;
            }
        }
    }
}
