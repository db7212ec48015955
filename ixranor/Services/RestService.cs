/*
 * Reads the catalog from the web service with one HttpClient shared by every call, decoding each
 * JSON reply with Newtonsoft. The list calls go through GetOrNull and unwrap the Videos or Series
 * wrapper. A failed request, an error status or unreadable JSON therefore comes back as null
 * rather than an exception; GetVideoByID alone lets the exception through.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ixranor.Models;
using Newtonsoft.Json;

namespace ixranor
{
    public interface iRestVideoService<T>
    {
        Task<List<T>> GetVideosDestaques();
        Task<List<T>> GetVideosList(string ids);
        Task<T> GetVideoByID(int id);
        Task<List<T>> GetVideoByIDSerie(int id);
    }

    public interface iRestSerieService<T>
    {
        Task<List<T>> GetSeries();
    }

    /// <summary>
    /// The catalog web service at Constants.UrlWebService. A list whose request fails is null.
    /// </summary>
    public class VideosWS : iRestVideoService<Video>
    {
        static readonly HttpClient client = new HttpClient();

        internal static async Task<T> Get<T>(string path)
        {
            // The path is appended to the base as is, so the base must end with a slash, as
            // Constants.UrlWebService does; GetStringAsync throws on a non-success status.
            return JsonConvert.DeserializeObject<T>(await client.GetStringAsync(Constants.UrlWebService + path));
        }

        internal static async Task<T> GetOrNull<T>(string path) where T : class
        {
            try
            {
                return await Get<T>(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<List<Video>> GetVideosDestaques()
        {
            return (await GetOrNull<Videos>("videos/destaques"))?.videos;
        }

        public async Task<List<Video>> GetVideosList(string ids)
        {
            // ids goes after the question mark unchanged, so the caller passes a finished query
            // string.
            return (await GetOrNull<Videos>("videos?" + ids))?.videos;
        }

        /// <summary>
        /// The full record, with its versions; throws when the service answers an error.
        /// </summary>
        public Task<Video> GetVideoByID(int id)
        {
            return Get<Video>("videos/" + id);
        }

        public async Task<List<Video>> GetVideoByIDSerie(int id)
        {
            return (await GetOrNull<Videos>("series/" + id + "/videos"))?.videos;
        }
    }

    public class SerieWS : iRestSerieService<Serie>
    {
        public async Task<List<Serie>> GetSeries()
        {
            return (await VideosWS.GetOrNull<Series>("series"))?.series;
        }
    }
}
