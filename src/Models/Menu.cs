using System;
using System.IO;
using MelbeTor.Helpers;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace MelbeTor.Models
{
    /// <summary>
    /// One home-menu entry of the event. RootPage names the page it opens, Font holds the address
    /// of a GeneralUrlPage entry, and LoginActive asks for login first.
    /// </summary>
    public class Menu
    {
        [PrimaryKey]
        public int MenuId { get; set; }

        public string Title { get; set; }

        public string RootPage { get; set; }

        public bool LoginActive { get; set; }

        public string Font { get; set; }

        public int ListOrder { get; set; }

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
