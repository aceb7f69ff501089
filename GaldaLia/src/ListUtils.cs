using System;
using System.Collections.Generic;
using System.Net.Http;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;

namespace GaldaLia
{
    public static class ListUtils
    {
        internal static Lazy<HttpClient> HttpClient => new Lazy<HttpClient>(() => ApiResponseParser.Client);

        /// <summary>
        /// The site of the accepted licence.
        /// </summary>
        public static SiteSettings SettingsSiteList { get; } = new SiteSettings();

        /// <summary>
        /// The signed-in user's data, as the host app keeps it.
        /// </summary>
        public static List<UserDataObject> MyUserInfoList { get; set; } = new List<UserDataObject>();

        public class SiteSettings
        {
            public string PageUrl => InitializeWoWonder.WebsiteUrl;
        }

        internal static List<OfferObject> OffersList;
    }
}
