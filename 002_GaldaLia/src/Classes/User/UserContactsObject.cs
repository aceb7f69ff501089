using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class UserContactsObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
        public string Text { get; set; }
        public string Version { get; set; }
        public string ThemeUrl { get; set; }
        public List<UserDataObject> Users { get; set; }
    }
}
