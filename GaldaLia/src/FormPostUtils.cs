/*
 * Collects form fields as key and value pairs in arrayContent, in the order they are added, and
 * copies them into a RequestParams for sending. Forms from the parameterized constructor,
 * GetSessionsArray and DeleteSessionsArray each start with server_key, taken from the access token
 * key, followed by access_token.
 */
using System.Collections.Generic;
using InAppBilling.InAppCore;

namespace GaldaLia
{
    /// <summary>
    /// Builds the form of a request to ApiEndpoints.Endpoint: the server key, the access token, the request's number,
    /// the language and each field given, under the API's snake_case names.
    /// </summary>
    internal class FormPostUtils
    {
        /// <summary>
        /// Duplicate keys are kept in this list; ApiPostArray keeps only the last value for each
        /// key.
        /// </summary>
        internal readonly List<KeyValuePair<string, string>> arrayContent = new List<KeyValuePair<string, string>>();

        internal FormPostUtils()
        {
        }

        /// <summary>
        /// When both are given, userId wins over user_id. Each optional field is skipped only when
        /// it is null, so an empty string is still sent.
        /// </summary>
        internal FormPostUtils(int request, string accessToken, string lang, string type = null, string userId = null, string user_id = null, string pokeId = null, string idGift = null, string fetch = null, string limit = null, string offset = null, string searchKey = null, string pro_type = null, string phone__number = null, string code = null, string amount = null, string data = null, string after_post_id = null, string before_post_id = null, string message = null, string name = null, string text = null, string followers_offset = null)
        {
            arrayContent.AddRange(KeyArray(accessToken));
            // The request number is always sent, as its decimal text.
            Add("request", request.ToString());
            Add("lang", lang);
            Add("type", type);
            Add("user_id", userId ?? user_id);
            Add("poke_id", pokeId);
            Add("gift_id", idGift);
            Add("fetch", fetch);
            Add("limit", limit);
            Add("offset", offset);
            Add("search_key", searchKey);
            Add("pro_type", pro_type);
            Add("phone_number", phone__number);
            Add("code", code);
            Add("amount", amount);
            Add("data", data);
            Add("after_post_id", after_post_id);
            Add("before_post_id", before_post_id);
            Add("message", message);
            Add("name", name);
            Add("text", text);
            Add("followers_offset", followers_offset);
        }

        /// <summary>
        /// Set overwrites, so a later pair with the same key replaces an earlier one; after the
        /// parameterless constructor, arrayContent is empty and this gives an empty form.
        /// </summary>
        internal RequestParams ApiPostArray()
        {
            var fields = new RequestParams();
            foreach (var item in arrayContent)
                fields.Set(item.Key, item.Value);
            return fields;
        }

        internal List<KeyValuePair<string, string>> GetSessionsArray(string accessToken) => KeyArray(accessToken);

        /// <summary>
        /// Builds a new list on each call, with the server key and token first and then id;
        /// arrayContent is left untouched.
        /// </summary>
        internal List<KeyValuePair<string, string>> DeleteSessionsArray(string accessToken, string id)
        {
            var fields = KeyArray(accessToken);
            fields.Add(new KeyValuePair<string, string>("id", id));
            return fields;
        }

        private void Add(string key, string value)
        {
            if (value != null)
                arrayContent.Add(new KeyValuePair<string, string>(key, value));
        }

        private static List<KeyValuePair<string, string>> KeyArray(string accessToken)
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                new KeyValuePair<string, string>("access_token", accessToken),
            };
        }
    }
}
