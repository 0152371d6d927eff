namespace MelbeTor.Models
{
    /// <summary>
    /// A social media link; carries no SQLite attributes.
    /// </summary>
    public class SocialMediaModel
    {
        public int SocialMediaId { get; set; }

        public string Name { get; set; }

        public string Url { get; set; }
    }
}
