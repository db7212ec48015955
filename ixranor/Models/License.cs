/*
 * Holds three independent boolean flags named Tv, Stream and Vod.
 */
namespace ixranor.Models
{
    public class License
    {
        public bool Tv { get; set; }
        public bool Stream { get; set; }
        public bool Vod { get; set; }
    }
}
