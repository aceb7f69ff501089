/*
 * Carries one chat message event from the socket layer: sender and receiver, the text in plain and
 * HTML form, media and location fields, and ids and times. The keys mix snake_case and camelCase,
 * so each attribute name must match the payload as it is spelled.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Socket
{
    public class PrivateMessageObject
    {
        private string messagesHtml;
        private string id;
        private string username;
        private string avatar;
        private long? status;
        private string receiver;
        private string sender;
        private string color;
        private bool? self;
        private string message;
        private string messageHtml;
        private string time;
        private bool? isMedia;
        private bool? isRecord;
        private string lng;
        private string lat;
        private string messageId;
        private long? timeApi;
        private string mediaLink;
        private string position;
        /// <summary>
        /// Separate from message_html. The two keys differ only by the s and bind to different
        /// properties.
        /// </summary>
        [JsonProperty("messages_html", NullValueHandling = NullValueHandling.Ignore)]
        public string MessagesHtml { get => messagesHtml; set => messagesHtml = value; }

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get => id; set => id = value; }

        [JsonProperty("username", NullValueHandling = NullValueHandling.Ignore)]
        public string Username { get => username; set => username = value; }

        [JsonProperty("avatar", NullValueHandling = NullValueHandling.Ignore)]
        public string Avatar { get => avatar; set => avatar = value; }

        /// <summary>
        /// Numeric here, while ReactionMessageObject keeps its status as a string.
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public long? Status { get => status; set => status = value; }

        [JsonProperty("receiver", NullValueHandling = NullValueHandling.Ignore)]
        public string Receiver { get => receiver; set => receiver = value; }

        [JsonProperty("sender", NullValueHandling = NullValueHandling.Ignore)]
        public string Sender { get => sender; set => sender = value; }

        [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore)]
        public string Color { get => color; set => color = value; }

        /// <summary>
        /// These nullable bools stay null when the key is missing, so false and absent remain
        /// distinct.
        /// </summary>
        [JsonProperty("self", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Self { get => self; set => self = value; }

        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get => message; set => message = value; }

        [JsonProperty("message_html", NullValueHandling = NullValueHandling.Ignore)]
        public string MessageHtml { get => messageHtml; set => messageHtml = value; }

        /// <summary>
        /// Time is text while TimeApi holds a number, and this class does no conversion between
        /// them.
        /// </summary>
        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get => time; set => time = value; }

        [JsonProperty("isMedia", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsMedia { get => isMedia; set => isMedia = value; }

        [JsonProperty("isRecord", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsRecord { get => isRecord; set => isRecord = value; }

        /// <summary>
        /// The coordinates are held as strings, so any numeric use needs parsing first.
        /// </summary>
        [JsonProperty("lng", NullValueHandling = NullValueHandling.Ignore)]
        public string Lng { get => lng; set => lng = value; }

        [JsonProperty("lat", NullValueHandling = NullValueHandling.Ignore)]
        public string Lat { get => lat; set => lat = value; }

        [JsonProperty("message_id", NullValueHandling = NullValueHandling.Ignore)]
        public string MessageId { get => messageId; set => messageId = value; }

        [JsonProperty("time_api", NullValueHandling = NullValueHandling.Ignore)]
        public long? TimeApi { get => timeApi; set => timeApi = value; }

        [JsonProperty("mediaLink", NullValueHandling = NullValueHandling.Ignore)]
        public string MediaLink { get => mediaLink; set => mediaLink = value; }

        /// <summary>
        /// This property has no JsonProperty attribute, so Newtonsoft uses the name Position. With
        /// default settings a null value here is written out rather than skipped.
        /// </summary>
        public string Position { get => position; set => position = value; }
    }
}
