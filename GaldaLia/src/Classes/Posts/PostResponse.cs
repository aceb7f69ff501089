/*
 * Defines three response envelopes that share the same "api_status" field but differ in the shape
 * of "data": a list of posts, reactions grouped by type into lists of users, and a single post.
 * Newtonsoft.Json fills them through JsonProperty names, and NullValueHandling.Ignore leaves any
 * missing or null key at its default. Callers must check Data for null before use, because an
 * absent payload is not replaced with an empty object or list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Posts
{
    public class PostObject
    {
        private int _apiStatus;
        /// <summary>
        /// Null rather than empty when "data" is missing or null, so iterating it directly can
        /// throw.
        /// </summary>
        private List<PostDataObject> _data; 

        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status
        {
            get => _apiStatus;
            set => _apiStatus = value;
        }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<PostDataObject> Data
        {
            get => _data;
            set => _data = value;
        }
    }

    public class PostReactionsObject
    {
        private int _apiStatus;
        private Datum _data;

        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status
        {
            get => _apiStatus;
            set => _apiStatus = value;
        }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public Datum Data
        {
            get => _data;
            set => _data = value;
        }

        /// <summary>
        /// The reactions payload is a JSON object keyed by the digit strings "1" to "6", and each
        /// key is bound to a named list. For example, {"2":[{...}]} fills only Love and leaves the
        /// other five lists null.
        /// </summary>
        public class Datum
        {
            private List<UserDataObject> _like;
            private List<UserDataObject> _love;
            private List<UserDataObject> _haha;
            private List<UserDataObject> _wow;
            private List<UserDataObject> _sad;
            private List<UserDataObject> _angry;

            /// <summary>
            /// The digit-to-reaction mapping is fixed by these attributes; changing a key number
            /// would silently move users to a different reaction list.
            /// </summary>
            [JsonProperty("1", NullValueHandling = NullValueHandling.Ignore)]
            public List<UserDataObject> Like
            {
                get => _like;
                set => _like = value;
            }

            [JsonProperty("2", NullValueHandling = NullValueHandling.Ignore)]
            public List<UserDataObject> Love
            {
                get => _love;
                set => _love = value;
            }

            [JsonProperty("3", NullValueHandling = NullValueHandling.Ignore)]
            public List<UserDataObject> Haha
            {
                get => _haha;
                set => _haha = value;
            }

            [JsonProperty("4", NullValueHandling = NullValueHandling.Ignore)]
            public List<UserDataObject> Wow
            {
                get => _wow;
                set => _wow = value;
            }

            [JsonProperty("5", NullValueHandling = NullValueHandling.Ignore)]
            public List<UserDataObject> Sad
            {
                get => _sad;
                set => _sad = value;
            }

            [JsonProperty("6", NullValueHandling = NullValueHandling.Ignore)]
            public List<UserDataObject> Angry
            {
                get => _angry;
                set => _angry = value;
            }
        }
    }

    public class SharePostToObject
    {
        private int _apiStatus;
        /// <summary>
        /// Holds a single PostDataObject, where PostObject holds a list.
        /// </summary>
        private PostDataObject _data; 

        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status
        {
            get => _apiStatus;
            set => _apiStatus = value;
        }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public PostDataObject Data
        {
            get => _data;
            set => _data = value;
        }
    }
}
