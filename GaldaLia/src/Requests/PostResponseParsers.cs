/*
 * Parses Posts responses generically. The body is read once as text, its api_status field decides
 * success, and that same text is then deserialized into either the typed result or ErrorObject.
 * The four derived classes only fix the type argument for create, delete and GIF category replies.
 * A caller sets Response and then awaits Invoke.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Requests
{
    /// <summary>
    /// Reads the response of a Posts request: (200, T) when api_status is 200, else (400, ErrorObject).
    /// </summary>
    internal class PostResponseParser<T>
    {
        internal HttpResponseMessage Response;

        internal async Task<(int, object)> Invoke()
        {
            var respond = await Response.Content.ReadAsStringAsync();
            // Comparing the field's text accepts both a numeric 200 and the string "200". A
            // missing field gives null and takes the error branch. A body that is not a JSON
            // object makes JObject.Parse throw to the caller.
            if (JObject.Parse(respond)["api_status"]?.ToString() == "200")
                return (200, JsonConvert.DeserializeObject<T>(respond));

            return (400, JsonConvert.DeserializeObject<ErrorObject>(respond));
        }
    }

    /// <summary>
    /// Adds nothing; it only binds T so callers need not name the result type.
    /// </summary>
    internal class CreatePostRequest : PostResponseParser<AddPostObject> { }

    internal class DeletePostRequest : PostResponseParser<MessageObject> { }

    internal class PostResponseContext : PostResponseParser<AddPostObject> { }

    internal class PostParser : PostResponseParser<GetGifCategoriesObject> { }
}
