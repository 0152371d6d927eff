using System;
using System.IO;
using MelbeTor.Helpers;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace MelbeTor.Models
{
    /// <summary>
    /// A sponsor of the event; Logo is the base64 picture.
    /// </summary>
    public class SponsorModel
    {
        [PrimaryKey]
        public int SponsorId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string WebPage { get; set; }

        public string Logo { get; set; }

        [Ignore]
        public ImageSource LogoImage
        {
            get
            {
                // An empty or null Logo falls back to Constant.Ejemplobanner; invalid base64
                // throws FormatException when the stream is opened.
                return ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(string.IsNullOrEmpty(Logo) ? Constant.Ejemplobanner : Logo)));
            }
        }
    }
}
