using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Album;
using GaldaLia.Classes.Global;

namespace GaldaLia
{
    /// <summary>
    /// Holds the answer to an album request and reads it: the album object, or the error object.
    /// </summary>
    internal class ResponseHolder
    {
        internal HttpResponseMessage Response;

        internal async Task<(int, object)> ParseResponseAsync()
        {
            var json = await Response.Content.ReadAsStringAsync();
            var data = JsonConvert.DeserializeObject<CreateAlbumObject>(json);
            if (data?.Status == 200)
                return (200, data);

            return (400, JsonConvert.DeserializeObject<ErrorObject>(json));
        }
    }
}
