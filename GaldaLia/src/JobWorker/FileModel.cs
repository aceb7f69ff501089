/*
 * Stores a flat set of string values and two observable lists, with no logic of its own. Each
 * public property reads and writes one private field and does nothing else. Nothing is set at
 * construction, so every string and both lists start as null until a caller assigns them. No
 * property checks, trims or converts its input, and no change raises an event, so readers see only
 * the last value written. The class has no locking, so an instance shared across threads needs
 * coordination from outside.
 */
using System.Collections.ObjectModel;
using GaldaLia.Classes.Posts;

namespace GaldaLia.JobWorker
{
    /// <summary>
    /// No constructor and no interface are declared, so instances come from the implicit
    /// parameterless constructor and are filled in property by property.
    /// </summary>
    public class FileModel
    {
        private string ChatId_Private;
        public string ChatId
        {
            // This getter and setter pair is the pattern for every property here: get returns the
            // field and set overwrites it, so null, empty or whitespace strings are kept
            // unchanged.
            get => ChatId_Private;
            set => ChatId_Private = value;
        }

        private string UserId_Private;
        public string UserId
        {
            // The this. qualifier here and in Content and PostPrivacy does not change behaviour;
            // it names the same field as the unqualified form used elsewhere.
            get => this.UserId_Private;
            set => this.UserId_Private = value;
        }


        private string PageId_Private;

        public string PageId
        {
            get => PageId_Private;
            set => PageId_Private = value;
        }

        private string GroupId_Private;

        public string GroupId
        {
            get => GroupId_Private;
            set => GroupId_Private = value;
        }

        private string UserName_Private;

        public string UserName
        {
            get => UserName_Private;
            set => UserName_Private = value;
        }

        private string MessageHashId_Private;

        public string MessageHashId
        {
            get => MessageHashId_Private;
            set => MessageHashId_Private = value;
        }

        private string FilePath_Private;

        public string FilePath
        {
            get => FilePath_Private;
            set => FilePath_Private = value;
        }

        private string StoryId_Private;

        public string StoryId
        {
            get => StoryId_Private;
            set => StoryId_Private = value;
        }

        private string ReplyId_Private;
        public string ReplyId
        {
            get => ReplyId_Private;
            set => ReplyId_Private = value;
        }

        private string Text_Private;
        public string Text
        {
            get => Text_Private;
            set => Text_Private = value;
        }

        private string Contact_Private;
        public string Contact
        {
            get => Contact_Private;
            set => Contact_Private = value;
        }

        private string ImageUrl_Private;
        public string ImageUrl
        {
            get => ImageUrl_Private;
            set => ImageUrl_Private = value;
        }

        private string StickerId_Private;
        public string StickerId
        {
            get => StickerId_Private;
            set => StickerId_Private = value;
        }

        private string GifUrl_Private;
        public string GifUrl
        {
            get => GifUrl_Private;
            set => GifUrl_Private = value;
        }

        private string ProductId_Private;
        public string ProductId
        {
            get => ProductId_Private;
            set => ProductId_Private = value;
        }

        /// <summary>
        /// Lat and Lng are kept as strings with no parsing, so any text, including values that are
        /// not numbers, is stored as given; any numeric conversion falls to the code that reads
        /// them.
        /// </summary>
        private string Lat_Private;
        public string Lat
        {
            get => Lat_Private;
            set => Lat_Private = value;
        }

        private string Lng_Private;
        public string Lng
        {
            get => Lng_Private;
            set => Lng_Private = value;
        }

        private string IdPost_Private;

        public string IdPost
        {
            get => IdPost_Private;
            set => IdPost_Private = value;
        }

        private string PagePost_Private;

        public string PagePost
        {
            get => PagePost_Private;
            set => PagePost_Private = value;
        }

        private string Content_Private;
        public string Content
        {
            get => this.Content_Private;
            set => this.Content_Private = value;
        }

        private string PostPrivacy_Private;
        public string PostPrivacy
        {
            get => this.PostPrivacy_Private;
            set => this.PostPrivacy_Private = value;
        }

        private string PostFeelingType_Private;

        public string PostFeelingType
        {
            get => PostFeelingType_Private;
            set => PostFeelingType_Private = value;
        }

        private string PostFeelingText_Private;

        public string PostFeelingText
        {
            get => PostFeelingText_Private;
            set => PostFeelingText_Private = value;
        }

        private string PlaceText_Private;

        public string PlaceText
        {
            get => PlaceText_Private;
            set => PlaceText_Private = value;
        }

        /// <summary>
        /// Starts as null, so calling Add on AttachmentList before a collection is assigned throws
        /// NullReferenceException.
        /// </summary>
        private ObservableCollection<Attachments> AttachmentList_Private;

        /// <summary>
        /// The setter swaps the whole collection instance; CollectionChanged handlers attached to
        /// the previous instance stay on it and do not see the replacement or its later changes.
        /// </summary>
        public ObservableCollection<Attachments> AttachmentList
        {
            get => AttachmentList_Private;
            set => AttachmentList_Private = value;
        }

        private ObservableCollection<PollAnswers> AnswersList_Private;

        /// <summary>
        /// Behaves like AttachmentList: null until assigned, and assigning a new instance leaves
        /// handlers subscribed to the old one behind.
        /// </summary>
        public ObservableCollection<PollAnswers> AnswersList
        {
            get => AnswersList_Private;
            set => AnswersList_Private = value;
        }

        private string IdColor_Private;
        public string IdColor
        {
            get => IdColor_Private;
            set => IdColor_Private = value;
        }

        private string AlbumName_Private;
        public string AlbumName
        {
            get => AlbumName_Private;
            set => AlbumName_Private = value;
        }

        private string StoryTitle_Private;

        public string StoryTitle
        {
            get => StoryTitle_Private;
            set => StoryTitle_Private = value;
        }

        private string StoryDescription_Private;

        public string StoryDescription
        {
            get => StoryDescription_Private;
            set => StoryDescription_Private = value;
        }

        private string StoryFilePath_Private;

        public string StoryFilePath
        {
            get => StoryFilePath_Private;
            set => StoryFilePath_Private = value;
        }

        private string StoryFileType_Private;

        /// <summary>
        /// Free text like the rest; nothing here ties it to StoryFilePath or StoryThumbnail, so
        /// these values can disagree with each other.
        /// </summary>
        public string StoryFileType
        {
            get => StoryFileType_Private;
            set => StoryFileType_Private = value;
        }

        private string StoryThumbnail_Private;
        public string StoryThumbnail
        {
            get => StoryThumbnail_Private;
            set => StoryThumbnail_Private = value;
        }
    }
}
