using System;
using System.Collections.Generic;
using System.IO;
using MelbeTor.Helpers;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms;

namespace MelbeTor.Models
{
    /// <summary>
    /// The company that owns the app, with its events and its splash picture (base64).
    /// </summary>
    public class Client
    {
        [PrimaryKey]
        public int ClientId { get; set; }

        public string Name { get; set; }

        public string Splash { get; set; }

        [OneToMany]
        public List<Event> Events { get; set; }

        [Ignore]
        public ImageSource SplashImage
        {
            get
            {
                return ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(string.IsNullOrEmpty(Splash) ? Constant.Ejemplobanner : Splash)));
            }
        }
    }
}
