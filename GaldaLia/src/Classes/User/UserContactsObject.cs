/*
 * Has no JsonProperty attributes, so any JSON binding depends on the keys matching these property
 * names.
 */
using System.Collections.Generic;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class UserContactsObject
    {
        public int Status { get; set; }
        public string Text { get; set; }
        public string Version { get; set; }
        public string ThemeUrl { get; set; }
        public List<UserDataObject> Users { get; set; }
    }
}
