/*
 * Holds JSON fields that vary in shape: a bool or a user, an array or message data; members left
 * unset stay null.
 */
using System.Collections.Generic;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Message
{
    public struct MessageUserUnion
    {
        public bool? Bool;
        public UserDataObject UserDataClass;
    }

    public struct ReplyUnion
    {
        public List<object> AnythingArray;
        public MessageData ReplyClass;
    }
}
