/*
 * Holds one post record as exchanged through Newtonsoft.Json, with each JSON key mapped to a
 * public get/set property, including nested comments, albums, groups and users pulled in from the
 * Album, Comments and Global namespaces. Every attributed property uses NullValueHandling.Ignore,
 * so a null property is left out when serializing and a JSON null leaves the property at its
 * current value when deserializing. Several keys are handed to custom converter types instead of
 * default mapping. The class has no methods or constructor, so all state lives in these
 * properties, and any caller may read or overwrite any of them in any order.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Album;
using GaldaLia.Classes.Comments;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Posts;

/// <summary>
/// With no constructor or initializers, every reference and nullable property starts as null and
/// each plain value property starts at its type default until JSON or a caller sets it.
/// </summary>
public class PostDataObject
{
    /// <summary>
    /// "id" and "post_id" are separate keys held in separate properties; reading one never fills
    /// the other. Ids are typed as strings, so equality checks compare text: "007" and "7" do not
    /// match.
    /// </summary>
    [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
    public string? Id { get; set; }

    [JsonProperty("post_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostId { get; set; }

    [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? UserId { get; set; }

    [JsonProperty("recipient_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? RecipientId { get; set; }

    /// <summary>
    /// "postText", "postText_API" and "Orginaltext" are three independent keys; setting PostText
    /// does not change PostTextApi or Orginaltext, so code that edits the text must update each
    /// copy it relies on.
    /// </summary>
    [JsonProperty("postText", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostText { get; set; }

    [JsonProperty("page_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? PageId { get; set; }

    [JsonProperty("group_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? GroupId { get; set; }

    [JsonProperty("event_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? EventId { get; set; }

    [JsonProperty("page_event_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? PageEventId { get; set; }

    [JsonProperty("postLink", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostLink { get; set; }

    [JsonProperty("postLinkTitle", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostLinkTitle { get; set; }

    [JsonProperty("postLinkImage", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostLinkImage { get; set; }

    [JsonProperty("postLinkContent", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostLinkContent { get; set; }

    [JsonProperty("postVimeo", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostVimeo { get; set; }

    [JsonProperty("postDailymotion", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostDailymotion { get; set; }

    [JsonProperty("postFacebook", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostFacebook { get; set; }

    [JsonProperty("postFile", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostFile { get; set; }

    [JsonProperty("postRecord", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostRecord { get; set; }

    [JsonProperty("postSticker", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostSticker { get; set; }

    [JsonProperty("post_url", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostUrl { get; set; }

    [JsonProperty("parent_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? ParentId { get; set; }
    
	/// <summary>
	/// Cache is declared without the nullable marker, unlike its neighbours, but nullable
	/// annotations are checked only at compile time; when the key is missing or null the property
	/// still holds null, so readers should null-check it like the others.
	/// </summary>
	[JsonProperty("cache", NullValueHandling = NullValueHandling.Ignore)]
	public string Cache { get; set; }

    [JsonProperty("comments_status", NullValueHandling = NullValueHandling.Ignore)]
    public string? CommentsStatus { get; set; }

    [JsonProperty("blur", NullValueHandling = NullValueHandling.Ignore)]
    public string? Blur { get; set; }

    [JsonProperty("color_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? ColorId { get; set; }

    [JsonProperty("job_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? JobId { get; set; }

    [JsonProperty("offer_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? OfferId { get; set; }

    [JsonProperty("fund_raise_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? FundRaiseId { get; set; }

    [JsonProperty("fund_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? FundId { get; set; }

    [JsonProperty("active", NullValueHandling = NullValueHandling.Ignore)]
    public string? Active { get; set; }

    [JsonProperty("stream_name", NullValueHandling = NullValueHandling.Ignore)]
    public string? StreamName { get; set; }

    /// <summary>
    /// LiveTime is a nullable long, so an absent key leaves null rather than 0; callers can tell
    /// "not sent" apart from an actual zero, and a JSON number beyond the long range fails to
    /// convert.
    /// </summary>
    [JsonProperty("live_time", NullValueHandling = NullValueHandling.Ignore)]
    public long? LiveTime { get; set; }

    [JsonProperty("live_ended", NullValueHandling = NullValueHandling.Ignore)]
    public string? LiveEnded { get; set; }

    [JsonProperty("postFileName", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostFileName { get; set; }

    [JsonProperty("postFileThumb", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostFileThumb { get; set; }

    [JsonProperty("postYoutube", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostYoutube { get; set; }

    [JsonProperty("postVine", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostVine { get; set; }

    [JsonProperty("postSoundCloud", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostSoundCloud { get; set; }

    [JsonProperty("postPlaytube", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostPlaytube { get; set; }

    [JsonProperty("postDeepsound", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostDeepsound { get; set; }

    [JsonProperty("postMap", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostMap { get; set; }

    /// <summary>
    /// "postShare" here and "post_share" in DatumPostShare are different keys; both may be present
    /// with different values, and neither property is derived from the other.
    /// </summary>
    [JsonProperty("postShare", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostShare { get; set; }

    [JsonProperty("postPrivacy", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostPrivacy { get; set; }

    [JsonProperty("postType", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostType { get; set; }

    [JsonProperty("postFeeling", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostFeeling { get; set; }

    [JsonProperty("postListening", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostListening { get; set; }

    [JsonProperty("postTraveling", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostTraveling { get; set; }

    [JsonProperty("postWatching", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostWatching { get; set; }

    [JsonProperty("postPlaying", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostPlaying { get; set; }

    [JsonProperty("postPhoto", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostPhoto { get; set; }

    /// <summary>
    /// Time and PostTime come from the separate keys "time" and "post_time" and are both kept as
    /// raw strings, so any date arithmetic needs the caller to parse them first.
    /// </summary>
    [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
    public string? Time { get; set; }

    [JsonProperty("registered", NullValueHandling = NullValueHandling.Ignore)]
    public string? Registered { get; set; }

    [JsonProperty("album_name", NullValueHandling = NullValueHandling.Ignore)]
    public string? AlbumName { get; set; }

    [JsonProperty("multi_image", NullValueHandling = NullValueHandling.Ignore)]
    public string? MultiImage { get; set; }

    [JsonProperty("multi_image_post", NullValueHandling = NullValueHandling.Ignore)]
    public string? MultiImagePost { get; set; }
     
    /// <summary>
    /// Boosted, PostIsPromoted and IsPostBoosted hold flags as text, not bool, so tests must
    /// compare strings; a value such as "1" is never treated as true by the type itself.
    /// </summary>
    [JsonProperty("boosted", NullValueHandling = NullValueHandling.Ignore)]
    public string? Boosted { get; set; }
     
    [JsonProperty("product_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? ProductId { get; set; }
     
    [JsonProperty("poll_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? PollId { get; set; }
     
    [JsonProperty("blog_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? BlogId { get; set; }
     
    [JsonProperty("forum_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? ForumId { get; set; }
     
    [JsonProperty("thread_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? ThreadId { get; set; }
     
    [JsonProperty("videoViews", NullValueHandling = NullValueHandling.Ignore)]
    public string? VideoViews { get; set; }

    /// <summary>
    /// Publisher is a nested object that Newtonsoft fills with PublisherPost's own property
    /// mapping; when "publisher" is absent it stays null.
    /// </summary>
    [JsonProperty("publisher", NullValueHandling = NullValueHandling.Ignore)]
    public PublisherPost? Publisher { get; set; }
    
    /// <summary>
    /// LimitComments (text, key "limit_comments") and LimitedComments (bool?, key
    /// "limited_comments") are unrelated keys of different types despite the similar names.
    /// </summary>
    [JsonProperty("limit_comments", NullValueHandling = NullValueHandling.Ignore)]
    public string? LimitComments { get; set; }

    [JsonProperty("limited_comments", NullValueHandling = NullValueHandling.Ignore)]
    public bool? LimitedComments { get; set; }
    
    /// <summary>
    /// Each bool? here has three states: true, false, or null when the key was absent, so `== true`
    /// is the check that treats missing as false.
    /// </summary>
    [JsonProperty("is_group_post", NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsGroupPost { get; set; }

    [JsonProperty("group_recipient_exists", NullValueHandling = NullValueHandling.Ignore)]
    public bool? GroupRecipientExists { get; set; }

    /// <summary>
    /// GroupRecipient is deserialized with GroupDataObject's own mapping and is null when
    /// "group_recipient" is absent, regardless of GroupRecipientExists.
    /// </summary>
    [JsonProperty("group_recipient", NullValueHandling = NullValueHandling.Ignore)]
    public GroupDataObject? GroupRecipient { get; set; }

    [JsonProperty("group_admin", NullValueHandling = NullValueHandling.Ignore)]
    public bool? GroupAdmin { get; set; }

    [JsonProperty("post_is_promoted", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostIsPromoted { get; set; }

    [JsonProperty("postText_API", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostTextApi { get; set; }

    [JsonProperty("Orginaltext", NullValueHandling = NullValueHandling.Ignore)]
    public string? Orginaltext { get; set; }

    [JsonProperty("post_time", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostTime { get; set; }

    [JsonProperty("page", NullValueHandling = NullValueHandling.Ignore)]
    public string? Page { get; set; }

    [JsonProperty("url", NullValueHandling = NullValueHandling.Ignore)]
    public string? Url { get; set; }    
    
    [JsonProperty("via_type", NullValueHandling = NullValueHandling.Ignore)]
    public string? ViaType { get; set; } 
    
    [JsonProperty("recipient_exists", NullValueHandling = NullValueHandling.Ignore)]
    public bool? RecipientExists { get; set; }
    
    /// <summary>
    /// The attribute makes Newtonsoft hand reading and writing of "recipient" to
    /// RecipientUnionConverter instead of its default object mapping, so that converter decides
    /// what RecipientUnion value a given JSON shape yields.
    /// </summary>
    [JsonProperty("recipient", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(RecipientUnionConverter))]
    public RecipientUnion Recipient { get; set; }

    [JsonProperty("admin", NullValueHandling = NullValueHandling.Ignore)]
    public bool? Admin { get; set; }

    [JsonProperty("post_share", NullValueHandling = NullValueHandling.Ignore)]
    public string? DatumPostShare { get; set; }

    [JsonProperty("is_post_saved", NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsPostSaved { get; set; }

    [JsonProperty("is_post_reported", NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsPostReported { get; set; }
    
    [JsonProperty("is_post_boosted", NullValueHandling = NullValueHandling.Ignore)]
    public string? IsPostBoosted { get; set; }

    [JsonProperty("is_liked", NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsLiked { get; set; }

    [JsonProperty("is_wondered", NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsWondered { get; set; }

    /// <summary>
    /// Comment, share, like and wonder counts are strings; to show or change a count locally the
    /// caller must parse it, for example "12" to 12, add 1, and store "13" back.
    /// </summary>
    [JsonProperty("post_comments", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostComments { get; set; }

    [JsonProperty("post_shares", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostShares { get; set; }

    [JsonProperty("post_likes", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostLikes { get; set; }

    [JsonProperty("post_wonders", NullValueHandling = NullValueHandling.Ignore)]
    public string? PostWonders { get; set; }

    [JsonProperty("is_post_pinned", NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsPostPinned { get; set; }

    /// <summary>
    /// AgoraToken and the video and processing strings below are declared non-nullable but behave
    /// like the rest: they stay null when their key is missing.
    /// </summary>
    [JsonProperty("agora_token", NullValueHandling = NullValueHandling.Ignore)]
    public string AgoraToken { get; set; }

    /// <summary>
    /// JSON keys starting with a digit cannot be C# identifiers, so "240p" through "4096p" map to
    /// The240P through The4096P; each of the seven keys is independent and any subset may be
    /// present.
    /// </summary>
    [JsonProperty("240p", NullValueHandling = NullValueHandling.Ignore)]
    public string The240P { get; set; }

    [JsonProperty("360p", NullValueHandling = NullValueHandling.Ignore)]
    public string The360P { get; set; }

    [JsonProperty("480p", NullValueHandling = NullValueHandling.Ignore)]
    public string The480P { get; set; }

    [JsonProperty("720p", NullValueHandling = NullValueHandling.Ignore)]
    public string The720P { get; set; }

    [JsonProperty("1080p", NullValueHandling = NullValueHandling.Ignore)]
    public string The1080P { get; set; }

    [JsonProperty("2048p", NullValueHandling = NullValueHandling.Ignore)]
    public string The2048P { get; set; }

    [JsonProperty("4096p", NullValueHandling = NullValueHandling.Ignore)]
    public string The4096P { get; set; }

    [JsonProperty("processing", NullValueHandling = NullValueHandling.Ignore)]
    public string Processing { get; set; }

    [JsonProperty("seo_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? SeoId { get; set; }

    [JsonProperty("have_next_image", NullValueHandling = NullValueHandling.Ignore)]
    public bool? HaveNextImage { get; set; }

    [JsonProperty("have_pre_image", NullValueHandling = NullValueHandling.Ignore)]
    public bool? HavePreImage { get; set; }

    /// <summary>
    /// An absent "get_post_comments" leaves null while a JSON [] gives an empty list, so consumers
    /// must handle both before iterating.
    /// </summary>
    [JsonProperty("get_post_comments", NullValueHandling = NullValueHandling.Ignore)]
    public List<GetCommentObject>? GetPostComments { get; set; }

    [JsonProperty("photo_album", NullValueHandling = NullValueHandling.Ignore)]
    public List<PhotoAlbumObject>? PhotoAlbum { get; set; }

    /// <summary>
    /// The EventUnionConverter, not the default mapper, turns "event" into an EventUnion; the same
    /// applies below to fund, fund_data, mutual_friends_data, offer, job, shared_info, blog and
    /// product with their named converters.
    /// </summary>
    [JsonProperty("event", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(EventUnionConverter))]
    public EventUnion? Event { get; set; }

    /// <summary>
    /// Options is declared non-nullable but is null when "options" is missing; VotedId is a
    /// separate string and is not checked against the option list.
    /// </summary>
    [JsonProperty("options", NullValueHandling = NullValueHandling.Ignore)]
    public List<PollsOptionObject> Options { get; set; }

    [JsonProperty("voted_id", NullValueHandling = NullValueHandling.Ignore)]
    public string VotedId { get; set; }

    [JsonProperty("postFile_full", NullValueHandling = NullValueHandling.Ignore)]
    public string PostFileFull { get; set; }

    [JsonProperty("reaction", NullValueHandling = NullValueHandling.Ignore)]
    public Reaction Reaction { get; set; }

    [JsonProperty("fund", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(FundUnionConverter))]
    public FundUnion? Fund { get; set; }

    [JsonProperty("fund_data", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(FundDataUnionJsonConverter))]
    public FundDataUnion? FundData { get; set; }

    [JsonProperty("mutual_friends_data", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(MutualFriendsJsonConverter))]
    public MutualFriendsData? MutualFriendsData { get; set; }

    [JsonProperty("offer", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(OfferUnionConverter))]
    public OfferUnion? Offer { get; set; }

    [JsonProperty("job", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(JobInfoUnionJsonConverter))]
    public JobInfoUnion? Job { get; set; }

    [JsonProperty("is_still_live", NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsStillLive { get; set; }

    [JsonProperty("live_sub_users", NullValueHandling = NullValueHandling.Ignore)]
    public long? LiveSubUsers { get; set; }

    /// <summary>
    /// SharedInfo has no nullable marker, yet its converter is still skipped for a JSON null
    /// because of NullValueHandling.Ignore, leaving the property at its prior value.
    /// </summary>
    [JsonProperty("shared_info", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(SharedInfoUnionJsonConverter))]
    public SharedInfoUnion SharedInfo { get; set; }

    [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
    public UserDataObject UserData { get; set; }

    [JsonProperty("blog", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(BlogUnionConverter))]
    public BlogUnion? Blog { get; set; }

    [JsonProperty("product", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(ProductUnionConverter))]
    public ProductUnion? Product { get; set; }

    [JsonProperty("postFeelingIcon", NullValueHandling = NullValueHandling.Ignore)]
    public string PostFeelingIcon { get; set; }

    /// <summary>
    /// PhotoMulti ("photo_multi") and PhotoAlbum ("photo_album") share the PhotoAlbumObject element
    /// type but are filled from different keys and are never merged.
    /// </summary>
    [JsonProperty("photo_multi", NullValueHandling = NullValueHandling.Ignore)]
    public List<PhotoAlbumObject> PhotoMulti { get; set; }

    [JsonProperty("first_image", NullValueHandling = NullValueHandling.Ignore)]
    public string FirstImage { get; set; }

    /// <summary>
    /// Name through Spent are plain string keys; numeric-looking ones such as budget, clicks, views
    /// and spent stay text and must be parsed before comparison or sums, since "9" sorts after "10"
    /// as a string.
    /// </summary>
    [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
    public string Name { get; set; }

    [JsonProperty("headline", NullValueHandling = NullValueHandling.Ignore)]
    public string Headline { get; set; }

    [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
    public string Description { get; set; }

    [JsonProperty("location", NullValueHandling = NullValueHandling.Ignore)]
    public string? Location { get; set; }

    [JsonProperty("audience", NullValueHandling = NullValueHandling.Ignore)]
    public string Audience { get; set; }

    [JsonProperty("ad_media", NullValueHandling = NullValueHandling.Ignore)]
    public string AdMedia { get; set; }

    [JsonProperty("gender", NullValueHandling = NullValueHandling.Ignore)]
    public string Gender { get; set; }

    [JsonProperty("bidding", NullValueHandling = NullValueHandling.Ignore)]
    public string Bidding { get; set; }

    [JsonProperty("clicks", NullValueHandling = NullValueHandling.Ignore)]
    public string Clicks { get; set; }

    [JsonProperty("views", NullValueHandling = NullValueHandling.Ignore)]
    public string Views { get; set; }

    [JsonProperty("posted", NullValueHandling = NullValueHandling.Ignore)]
    public string Posted { get; set; }

    [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
    public string Status { get; set; }

    [JsonProperty("appears", NullValueHandling = NullValueHandling.Ignore)]
    public string Appears { get; set; }

    [JsonProperty("start", NullValueHandling = NullValueHandling.Ignore)]
    public string Start { get; set; }

    [JsonProperty("end", NullValueHandling = NullValueHandling.Ignore)]
    public string End { get; set; }

    [JsonProperty("budget", NullValueHandling = NullValueHandling.Ignore)]
    public string Budget { get; set; }

    /// <summary>
    /// CountryIds must arrive as a JSON array of integers that fit in long; an absent key leaves
    /// null, not an empty list.
    /// </summary>
    [JsonProperty("country_ids", NullValueHandling = NullValueHandling.Ignore)]
    public List<long>? CountryIds { get; set; }

    [JsonProperty("spent", NullValueHandling = NullValueHandling.Ignore)]
    public string Spent { get; set; }

    [JsonProperty("is_owner", NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsOwner { get; set; }

    [JsonProperty("agora_resource_id", NullValueHandling = NullValueHandling.Ignore)]
    public string AgoraResourceId { get; set; }

    [JsonProperty("agora_sid", NullValueHandling = NullValueHandling.Ignore)]
    public string AgoraSid { get; set; }

    [JsonProperty("send_notify", NullValueHandling = NullValueHandling.Ignore)]
    public string SendNotify { get; set; }
 

    /// <summary>
    /// Properties from here on carry no JsonProperty attribute, so under Newtonsoft's default
    /// contract rules they are read and written under their C# names, such as "RegexFilterList",
    /// and without NullValueHandling.Ignore a null value is written out as null.
    /// </summary>
    public Dictionary<string, string>? RegexFilterList { get; set; }
    /// <summary>
    /// As plain doubles, the coordinates start at 0.0, so an unset location cannot be told apart
    /// from latitude 0, longitude 0.
    /// </summary>
    public double CurrentLatitude { get; set; }
    public double CurrentLongitude { get; set; }
    public string ImageUrlMap { get; set; }

    /// <summary>
    /// These are typed as object, so they hold whatever the caller assigns; if serialized,
    /// Newtonsoft writes the runtime value's public data, and if read back from JSON they come back
    /// as JSON token objects, not the original type.
    /// </summary>
    public object ColorBoxTextColor { get; set; }
    public string ColorBoxImageUrl { get; set; }
    public object ColorBoxGradientDrawable { get; set; }

    public string PrevButtonViewText { get; set; }


    /// <summary>
    /// PostTikTok, PostTwitter and PostTwitterEmbad have no attribute and are keyed by their C#
    /// names, so they do not pick up any snake_case or camelCase key from the post JSON.
    /// </summary>
    public string PostTikTok { get; set; }
    public string PostTwitter { get; set; }
    public string PostTwitterEmbad { get; set; }
    
    /// <summary>
    /// IsPlay is a non-nullable bool, so it starts false and, under the default rules, is always
    /// written as false when never set; it cannot express "unknown".
    /// </summary>
    public bool IsPlay { get; set; }
}
