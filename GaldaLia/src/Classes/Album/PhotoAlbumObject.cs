/*
 * Maps one album photo from JSON. Every field is a string, so numbers in the sample such as id 7
 * arrive as "7".
 */
using Newtonsoft.Json;
using Object = Java.Lang.Object;

namespace GaldaLia.Classes.Album
{
    public class PhotoAlbumObject
    {
        /// <summary>
        /// id : 7
        /// image : upload/photos/2018/11/7PbxbtitPfHOeCPLL7Ck_28_7543e920ac71144282037e031b649bc7_image.jpg
        /// post_id : 0
        /// parent_id : 1
        /// image_org : upload/photos/2018/11/rdl9KA3pDl8yRRDFrnqU_28_7543e920ac71144282037e031b649bc7_image.jpg
        /// </summary>

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }
        /// <summary>
        /// Image and ImageOrg hold relative paths in the sample, with no scheme or host.
        /// </summary>
        [JsonProperty("image", NullValueHandling = NullValueHandling.Ignore)]
        public string Image { get; set; }
        /// <summary>
        /// A post_id of 0 arrives as "0", not as null or empty.
        /// </summary>
        [JsonProperty("post_id", NullValueHandling = NullValueHandling.Ignore)]
        public string PostId { get; set; }
        [JsonProperty("parent_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ParentId { get; set; }
        [JsonProperty("image_org", NullValueHandling = NullValueHandling.Ignore)]
        public string ImageOrg { get; set; }
    }
}
