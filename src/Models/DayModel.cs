/*
 * Describes one event day as a SQLite row keyed by DayId, with ListOrder for sorting and an
 * optional base64 Icon that IconImage turns into an image.
 */
using System;
using Xamarin.Forms;
using MelbeTor.Helpers;
using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    public class DayModel
    {
        int _dayId;
        string _description;


        [PrimaryKey]
        public int DayId
        {
            set
            {
                _dayId = value;
            }
            get
            {
                return _dayId;
            }
        }

        public string Description
        {
            set
            {
                _description = value;
            }
            get
            {
                return _description;
            }
        }

        public int ListOrder 
        { set; get; }

        public string Icon
        { set; get; }

        /// <summary>
        /// Computed on every read and not stored; a null or empty Icon yields the shared
        /// Constant.Ejemplobanner image instead, and a non-base64 Icon throws only when the image
        /// stream is opened.
        /// </summary>
        [Ignore]
        public ImageSource IconImage
        {
            get
            {
                if (!string.IsNullOrEmpty(Icon))
                {
                    return ImageSource.FromStream(() => new System.IO.MemoryStream
                        (Convert.FromBase64String(Icon)));
                }
                return ImageSource.FromStream(() => new System.IO.MemoryStream
                           (Convert.FromBase64String(Constant.Ejemplobanner)));
            }
        }
    }
}
