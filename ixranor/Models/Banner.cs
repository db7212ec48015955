/*
 * Plain data classes for a list of banners: each Banner holds its text fields for status, dates,
 * title and URL, an order and a presentation mode, plus a list of Image entries. Image is also
 * used by Video and Serie.
 */
using System;
using System.Collections.Generic;

namespace ixranor.Models
{
    public class BannerList
    {
        public List<Banner> Banners;
    }

    public class Banner
    {
        public string Id { get; set; }

        public string Status { get; set; }

        public string DtRegistration { get; set; }

        public string DtModification { get; set; }

        public string Title { get; set; }

        public string IdItem { get; set; }

        public int IdTrailer { get; set; }

        public List<Image> Images { get; set; }

        public string DtExhibition { get; set; }

        public int Order { get; set; }

        public string PresentationMode { get; set; }

        public string Url { get; set; }

        public string ContentType { get; set; }

    }

    public class Image
    {
        public string Type { get; set; }

        public string Href { get; set; }

        /// <summary>
        /// Width and height are optional; the image pickers in Video and Serie pass over any image
        /// whose height is null.
        /// </summary>
        public int? width { get; set; }

        public int? height { get; set; }

    }
}
