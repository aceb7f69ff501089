/*
 * Holds one shared string constant whose text is "4".
 */
namespace GaldaLia
{
    internal static class NumberExtensions
    {
        public const string NumberFour = "4";
    }
}
