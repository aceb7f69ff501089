namespace GaldaLia.Classes.Posts
{
    /// <summary>
    /// A file attached to a post, an album or a product: its path, the form field it goes in, and its thumbnail.
    /// </summary>
    public class Attachments
    {
        public string FileUrl { get; set; }

        public string TypeAttachment { get; set; }

        public Attachments Thumb { get; set; }
    }
}
