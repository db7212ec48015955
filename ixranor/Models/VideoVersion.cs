/*
 * One rendition of a video: a resolution label and its address.
 */
namespace ixranor.Models
{
    public class VideoVersion
    {
        public string Resolution { get; set; }

        public string Url { get; set; }
    }
}
