
/*
 * Numbers message layouts 1 to 21 in kind pairs, Left odd and Right even, except maps, where
 * RightMap is 19 and LeftMap 20, so parity cannot tell the side; None is 21.
 */
namespace GaldaLia.Classes.Message
{
    public enum MessageModelType
    {
        LeftAudio = 1,
        RightAudio = 2,
        LeftVideo = 3,
        RightVideo = 4,
        LeftSticker = 5,
        RightSticker = 6,
        LeftImage = 7,
        RightImage = 8,
        LeftGif = 9,
        RightGif = 10,
        LeftFile = 11,
        RightFile = 12,
        LeftText = 13,
        RightText = 14,
        LeftContact = 15,
        RightContact = 16,
        LeftProduct =17,
        RightProduct = 18,
        RightMap = 19,
        LeftMap = 20,
        None = 21,
    }
}
