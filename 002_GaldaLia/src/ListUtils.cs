using System.Collections.Generic;
using GaldaLia.Classes.Posts;

namespace GaldaLia
{
    internal static class ListUtils
    {
        internal static List<OfferObject> OffersList;
    }
}
