using System;
using System.IO;
using MelbeTor.Helpers;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace MelbeTor.Models
{
    /// <summary>
    /// A participant of the event; Photo is the base64 picture.
    /// </summary>
    public class PersonModel
    {
        [PrimaryKey]
        public int PersonId { get; set; }

        public string CompleteNames { get; set; }

        public string Company { get; set; }

        public string PersonTypeDescription { get; set; }

        public string PersonalEmail { get; set; }

        public string Photo { get; set; }

        [Ignore]
        public ImageSource Image
        {
            get
            {
                // An empty or null Photo falls back to Constant.PersonPhotoEmpty. The base64 is
                // decoded each time the stream is opened, and invalid text throws FormatException.
                return ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(string.IsNullOrEmpty(Photo) ? Constant.PersonPhotoEmpty : Photo)));
            }
        }
    }
}
