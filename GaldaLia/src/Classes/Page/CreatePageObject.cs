/*
 * Defines the shapes that page-related JSON responses are read into with Newtonsoft.Json. Each
 * class pairs an api_status code with one payload: a single PageDataObject, a list of pages or
 * users, a like or rate value, or a list of reviews. PageDataObject and UserDataObject come from
 * the Global namespace. Every mapped property ignores JSON nulls, so a missing or null field
 * leaves it at its default: 0 for status numbers and null for strings, objects and lists. Callers
 * must check for those defaults before use.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Page
{
    public class CreatePageObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        /// <summary>
        /// Read-only alias of Status. JsonIgnore keeps it out of serialized output, so the status
        /// is written only once, under api_status.
        /// </summary>
        [JsonIgnore]
        public int ApiStatus => Status;

        [JsonProperty("page_data", NullValueHandling = NullValueHandling.Ignore)]
        public PageDataObject PageData { get; set; }
    }

    public class GetInvitesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long Status { get; set; }

        /// <summary>
        /// Invites are read as full page records. Data is null, not an empty list, when the key is
        /// absent or null.
        /// </summary>
        [JsonProperty("invites", NullValueHandling = NullValueHandling.Ignore)]
        public List<PageDataObject> Data { get; set; }
    }

    public class GetPageDataObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("page_data", NullValueHandling = NullValueHandling.Ignore)]
        public PageDataObject PageData { get; set; }
    }

    public class GetPageMembersObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("users", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> Users { get; set; }
    }

    public class LikePageObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        /// <summary>
        /// The same non-serialized alias of Status as in CreatePageObject.
        /// </summary>
        [JsonIgnore]
        public int ApiStatus => Status;

        /// <summary>
        /// Kept as text, so callers compare the like result as a string rather than as a number or
        /// boolean.
        /// </summary>
        [JsonProperty("like_status", NullValueHandling = NullValueHandling.Ignore)]
        public string LikeStatus { get; set; }
    }

    public class ListPagesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long Status { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<PageDataObject> Data { get; set; }
    }

    public class RatePageObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        /// <summary>
        /// Val is text, so a numeric rating has to be parsed by the caller.
        /// </summary>
        [JsonProperty("val", NullValueHandling = NullValueHandling.Ignore)]
        public string Val { get; set; }
    }

    public class ReviewsPageObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<Datum> Reviews { get; set; }

        /// <summary>
        /// One review row. Every scalar here, including the numeric-looking ids and valuation, is
        /// mapped as a string, and UserData nests the user record attached to the review.
        /// </summary>
        public class Datum
        {
            [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
            public string Id { get; set; }

            [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
            public string UserId { get; set; }

            [JsonProperty("page_id", NullValueHandling = NullValueHandling.Ignore)]
            public string PageId { get; set; }

            [JsonProperty("valuation", NullValueHandling = NullValueHandling.Ignore)]
            public string Valuation { get; set; }

            [JsonProperty("review", NullValueHandling = NullValueHandling.Ignore)]
            public string Review { get; set; }

            [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
            public UserDataObject UserData { get; set; }
        }
    }
}
