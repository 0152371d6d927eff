using System;
using System.IO;
using MelbeTor.Helpers;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace MelbeTor.Models
{
    /// <summary>
    /// An icon of the event, looked up by NameIcon; Icon is the base64 picture.
    /// </summary>
    public class GeneralIconsModel
    {
        [PrimaryKey]
        public int GeneralIconsId { get; set; }

        public string NameIcon { get; set; }

        public string Icon { get; set; }

        [Ignore]
        public ImageSource IconImage
        {
            get
            {
                return ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(string.IsNullOrEmpty(Icon) ? Constant.Ejemplobanner : Icon)));
            }
        }
    }
}
