/*
 * Reads only recaptcha_lang, as a string; the property keeps the JSON key's own name.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Global
{
    public class StatusResponse
    {
        [JsonProperty("recaptcha_lang", NullValueHandling = NullValueHandling.Ignore)]
        public string recaptcha_lang { get; set; }
    }
}
