/*
 * Defines the shape of a combined JSON reply that bundles notifications, friend requests, pro
 * users, promoted pages, trending hashtags, message counts, an announcement and group chat
 * requests. It also holds the Json.NET settings and the converter needed to read that reply. Most
 * members are plain properties mapped by their JsonProperty names. The announcement key may arrive
 * either as a JSON boolean or as an object, so it is typed as the AnnouncementUnion struct and
 * decoded by AnnouncementUnionConverter, which is attached both by an attribute and in the shared
 * Settings. NotificationObject and TrendingHashtag describe elements of two of the lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using GaldaLia.Classes.Event;

namespace GaldaLia.Classes.Global
{
    public class GetGeneralDataObject
    {
        /// <summary>
        /// Unlike the sessions reply, api_status is an int here, so a numeric string such as "200"
        /// is converted and a non-numeric value makes deserialization fail.
        /// </summary>
        private int Api_status;
        private List<NotificationObject> _Notifications;
        /// <summary>
        /// The count fields keep the exact strings that were sent and are null when the key is
        /// absent, so parse them before doing arithmetic.
        /// </summary>
        private string New_notifications_count;
        private List<UserDataObject> Friend_requests;
        private string New_friend_requests_count;
        private List<UserDataObject> Pro_users;
        private List<PageDataObject> Promoted_pages;
        private List<TrendingHashtag> Trending_hashtag;
        private string Count_new_messages;
        /// <summary>
        /// Nullable, so an absent or null announcement leaves it null, which is distinct from an
        /// announcement explicitly sent as false.
        /// </summary>
        private AnnouncementUnion? _Announcement;
        private List<GroupChatRequest> Group_chat_requests;
        private string New_group_chat_requests_count;

        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status
        {
            get => Api_status;
            set => Api_status = value;
        }

        /// <summary>
        /// Each list property stays null, not empty, when its key is missing or null, because
        /// nothing initializes the backing fields.
        /// </summary>
        [JsonProperty("notifications", NullValueHandling = NullValueHandling.Ignore)]
        public List<NotificationObject> Notifications
        {
            get => _Notifications;
            set => _Notifications = value;
        }

        [JsonProperty("new_notifications_count", NullValueHandling = NullValueHandling.Ignore)]
        public string NewNotificationsCount
        {
            get => New_notifications_count;
            set => New_notifications_count = value;
        }

        [JsonProperty("friend_requests", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> FriendRequests
        {
            get => Friend_requests;
            set => Friend_requests = value;
        }

        [JsonProperty("new_friend_requests_count", NullValueHandling = NullValueHandling.Ignore)]
        public string NewFriendRequestsCount
        {
            get => New_friend_requests_count;
            set => New_friend_requests_count = value;
        }

        [JsonProperty("pro_users", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> ProUsers
        {
            get => Pro_users;
            set => Pro_users = value;
        }

        [JsonProperty("promoted_pages", NullValueHandling = NullValueHandling.Ignore)]
        public List<PageDataObject> PromotedPages
        {
            get => Promoted_pages;
            set => Promoted_pages = value;
        }

        [JsonProperty("trending_hashtag", NullValueHandling = NullValueHandling.Ignore)]
        public List<TrendingHashtag> TrendingHashtag
        {
            get => Trending_hashtag;
            set => Trending_hashtag = value;
        }

        [JsonProperty("count_new_messages", NullValueHandling = NullValueHandling.Ignore)]
        public string CountNewMessages
        {
            get => Count_new_messages;
            set => Count_new_messages = value;
        }

        /// <summary>
        /// The attribute makes this property use AnnouncementUnionConverter even when the shared
        /// Settings are not passed. With NullValueHandling.Ignore, a null value is skipped on
        /// write, so the converter only ever receives a union that has a value.
        /// </summary>
        [JsonProperty("announcement", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(AnnouncementUnionConverter))]
        public AnnouncementUnion? Announcement
        {
            get => _Announcement;
            set => _Announcement = value;
        }

        [JsonProperty("group_chat_requests", NullValueHandling = NullValueHandling.Ignore)]
        public List<GroupChatRequest> GroupChatRequests
        {
            get => Group_chat_requests;
            set => Group_chat_requests = value;
        }

        [JsonProperty("new_group_chat_requests_count", NullValueHandling = NullValueHandling.Ignore)]
        public string NewGroupChatRequestsCount
        {
            get => New_group_chat_requests_count;
            set => New_group_chat_requests_count = value;
        }

        /// <summary>
        /// Only one field is meant to be set: AnnouncementClass for an object, or Bool for a
        /// boolean. Bool is itself nullable so that a false value can be told apart from one that
        /// was never set.
        /// </summary>
        public struct AnnouncementUnion
        {
            public Announcement AnnouncementClass;
            public bool? Bool;

            /// <summary>
            /// Assigning an Announcement or a bool directly produces a union with only that field
            /// filled.
            /// </summary>
            public static implicit operator AnnouncementUnion(Announcement announcementClass) => new AnnouncementUnion { AnnouncementClass = announcementClass };
            public static implicit operator AnnouncementUnion(bool Bool) => new AnnouncementUnion { Bool = Bool };
        }

        /// <summary>
        /// MetadataPropertyHandling.Ignore stops keys such as $type or $id from being read as
        /// Json.NET metadata. DateParseHandling.None keeps date-looking strings, such as the time
        /// values, as the exact text received. The ISO converter with AssumeUniversal reads any
        /// DateTime value that has no offset as UTC.
        /// </summary>
        internal static class GetGeneralDataSettings
        {
            public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
                MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
                DateParseHandling = DateParseHandling.None,
                Converters = {
                    AnnouncementUnionConverter.Instance, new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
                },
            };
        }

        /// <summary>
        /// Nested inside GetGeneralDataObject, so outside code refers to it through the outer
        /// class; Instance is shared and holds no state.
        /// </summary>
        internal class AnnouncementUnionConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => t == typeof(AnnouncementUnion) || t == typeof(AnnouncementUnion?);

            public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
            {
                // Only two token kinds are accepted. Example: "announcement": false gives a union
                // with Bool set to false and AnnouncementClass null, and an object is deserialized
                // into Announcement. A string, number or array reaches the throw.
                switch (reader.TokenType)
                {
                    case JsonToken.Boolean:
                        {
                            var Bool = serializer.Deserialize<bool>(reader);
                            return new AnnouncementUnion { Bool = Bool };
                        }
                    case JsonToken.StartObject:
                        {
                            var announcementClass = serializer.Deserialize<Announcement>(reader);
                            return new AnnouncementUnion { AnnouncementClass = announcementClass };
                        }
                }
                throw new Exception("Cannot unmarshal type AnnouncementUnion");
            }

            public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
            {
                var value = (AnnouncementUnion)untypedValue;
                // Bool is checked first, so if both fields were set the boolean is written and the
                // object is dropped. A union with neither field set throws instead of writing
                // null.
                if (value.Bool != null)
                {
                    serializer.Serialize(writer, value.Bool.Value);
                    return;
                }
                if (value.AnnouncementClass != null)
                {
                    serializer.Serialize(writer, value.AnnouncementClass);
                    return;
                }
                throw new Exception("Cannot marshal type AnnouncementUnion");
            }

            public static readonly AnnouncementUnionConverter Instance = new AnnouncementUnionConverter();
        }
    }

    /// <summary>
    /// One entry of the notifications list. Identifiers, flags such as Seen and SeenPop, and Time
    /// are all strings as sent. Notifier and Event are nested objects read with their own classes,
    /// and either one is null when its key is absent.
    /// </summary>
    public class NotificationObject
    {
        private string _Id;
        private string Notifier_id;
        private string Recipient_id;
        private string Post_id;
        private string Page_id;
        private string Group_id;
        private string Event_id;
        private string Thread_id;
        private string Seen_pop;
        private string _Type;
        private string _Type2;
        private string _Text;
        private string _Url;
        private string Full_link;
        private string _Seen;
        private string Sent_push;
        private string _Time;
        private UserDataObject _Notifier;
        private string Ajax_url;
        private string Type_text;
        private string _Icon;
        private string Time_text_string;
        private string Time_text;
        private EventDataObject _Event;

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id
        {
            get => _Id;
            set => _Id = value;
        }

        [JsonProperty("notifier_id", NullValueHandling = NullValueHandling.Ignore)]
        public string NotifierId
        {
            get => Notifier_id;
            set => Notifier_id = value;
        }

        [JsonProperty("recipient_id", NullValueHandling = NullValueHandling.Ignore)]
        public string RecipientId
        {
            get => Recipient_id;
            set => Recipient_id = value;
        }

        [JsonProperty("post_id", NullValueHandling = NullValueHandling.Ignore)]
        public string PostId
        {
            get => Post_id;
            set => Post_id = value;
        }

        [JsonProperty("page_id", NullValueHandling = NullValueHandling.Ignore)]
        public string PageId
        {
            get => Page_id;
            set => Page_id = value;
        }

        [JsonProperty("group_id", NullValueHandling = NullValueHandling.Ignore)]
        public string GroupId
        {
            get => Group_id;
            set => Group_id = value;
        }

        [JsonProperty("event_id", NullValueHandling = NullValueHandling.Ignore)]
        public string EventId
        {
            get => Event_id;
            set => Event_id = value;
        }

        [JsonProperty("thread_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ThreadId
        {
            get => Thread_id;
            set => Thread_id = value;
        }

        [JsonProperty("seen_pop", NullValueHandling = NullValueHandling.Ignore)]
        public string SeenPop
        {
            get => Seen_pop;
            set => Seen_pop = value;
        }

        /// <summary>
        /// Type and Type2 map the separate keys "type" and "type2"; both are kept as raw strings
        /// and nothing here interprets them.
        /// </summary>
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type
        {
            get => _Type;
            set => _Type = value;
        }
   
        [JsonProperty("type2", NullValueHandling = NullValueHandling.Ignore)]
        public string Type2
        {
            get => _Type2;
            set => _Type2 = value;
        }

        [JsonProperty("text", NullValueHandling = NullValueHandling.Ignore)]
        public string Text
        {
            get => _Text;
            set => _Text = value;
        }

        [JsonProperty("url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url
        {
            get => _Url;
            set => _Url = value;
        }

        [JsonProperty("full_link", NullValueHandling = NullValueHandling.Ignore)]
        public string FullLink
        {
            get => Full_link;
            set => Full_link = value;
        }

        [JsonProperty("seen", NullValueHandling = NullValueHandling.Ignore)]
        public string Seen
        {
            get => _Seen;
            set => _Seen = value;
        }

        [JsonProperty("sent_push", NullValueHandling = NullValueHandling.Ignore)]
        public string SentPush
        {
            get => Sent_push;
            set => Sent_push = value;
        }

        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time
        {
            get => _Time;
            set => _Time = value;
        }

        /// <summary>
        /// Notifier holds the whole embedded user object, while NotifierId holds the notifier_id
        /// string on its own.
        /// </summary>
        [JsonProperty("notifier", NullValueHandling = NullValueHandling.Ignore)]
        public UserDataObject Notifier
        {
            get => _Notifier;
            set => _Notifier = value;
        }

        [JsonProperty("ajax_url", NullValueHandling = NullValueHandling.Ignore)]
        public string AjaxUrl
        {
            get => Ajax_url;
            set => Ajax_url = value;
        }

        [JsonProperty("type_text", NullValueHandling = NullValueHandling.Ignore)]
        public string TypeText
        {
            get => Type_text;
            set => Type_text = value;
        }

        [JsonProperty("icon", NullValueHandling = NullValueHandling.Ignore)]
        public string Icon
        {
            get => _Icon;
            set => _Icon = value;
        }

        /// <summary>
        /// TimeTextString and TimeText map different keys and are both stored unchanged. When the
        /// shared Settings are applied, DateParseHandling.None keeps either one from being
        /// reformatted as a date.
        /// </summary>
        [JsonProperty("time_text_string", NullValueHandling = NullValueHandling.Ignore)]
        public string TimeTextString
        {
            get => Time_text_string;
            set => Time_text_string = value;
        }

        [JsonProperty("time_text", NullValueHandling = NullValueHandling.Ignore)]
        public string TimeText
        {
            get => Time_text;
            set => Time_text = value;
        }

        /// <summary>
        /// Event uses EventDataObject from GaldaLia.Classes.Event, which is the reason that
        /// namespace is imported.
        /// </summary>
        [JsonProperty("event", NullValueHandling = NullValueHandling.Ignore)]
        public EventDataObject Event
        {
            get => _Event;
            set => _Event = value;
        }
    }

    /// <summary>
    /// One entry of the trending_hashtag list. TrendUseNum, LastTrendTime and Expire are strings,
    /// so ordering by them needs parsing first, because "10" sorts before "9" when compared as
    /// text.
    /// </summary>
    public class TrendingHashtag
    {
        private string _Id;
        private string _Hash;
        private string _Tag;
        private string Last_trend_time;
        private string Trend_use_num;
        private string _Expire;
        private string _Url;

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id
        {
            get => _Id;
            set => _Id = value;
        }

        [JsonProperty("hash", NullValueHandling = NullValueHandling.Ignore)]
        public string Hash
        {
            get => _Hash;
            set => _Hash = value;
        }

        [JsonProperty("tag", NullValueHandling = NullValueHandling.Ignore)]
        public string Tag
        {
            get => _Tag;
            set => _Tag = value;
        }

        [JsonProperty("last_trend_time", NullValueHandling = NullValueHandling.Ignore)]
        public string LastTrendTime
        {
            get => Last_trend_time;
            set => Last_trend_time = value;
        }

        [JsonProperty("trend_use_num", NullValueHandling = NullValueHandling.Ignore)]
        public string TrendUseNum
        {
            get => Trend_use_num;
            set => Trend_use_num = value;
        }

        [JsonProperty("expire", NullValueHandling = NullValueHandling.Ignore)]
        public string Expire
        {
            get => _Expire;
            set => _Expire = value;
        }

        [JsonProperty("url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url
        {
            get => _Url;
            set => _Url = value;
        }
    }
}
