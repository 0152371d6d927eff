namespace MelbeTor.Models
{
    /// <summary>
    /// A video clip's name and Url; carries no SQLite attributes.
    /// </summary>
    public class VideoClipsModel
    {
        public int VideoClipsId { get; set; }

        public string Name { get; set; }

        public string Url { get; set; }
    }
}
