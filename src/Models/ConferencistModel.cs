/*
 * Holds a conferencist's profile as a SQLite row keyed by ConferencistId and turns the stored
 * base64 photo into a displayable image. Setting Photo also sets Image, which is excluded from the
 * table, so a row read back from SQLite gets its Image rebuilt when Photo is assigned during
 * loading. With no photo, Image falls back to a shared placeholder. GetHashCode returns the key,
 * which lets DataAccess.Find match a row against a requested id.
 */
using System;
using Xamarin.Forms;
using SQLite.Net.Attributes;
using MelbeTor.Helpers;

namespace MelbeTor.Models
{
    public class ConferencistModel
    {
        int _conferencistId;
        string _name;
        string _surname;
        string _email;
        string _company;
        string _job;
        string _biography;
        string _facebook;
        string _twitter;
        string _linkedIn;
        string _webPage;
        string _photo;
        ImageSource image;

        /// <summary>
        /// Set by the data source, not auto-incremented, so DataAccess.Save replaces any stored
        /// conferencist with the same id.
        /// </summary>
        [PrimaryKey]
        public int ConferencistId
        {
            set
            {
                _conferencistId = value;
            }
            get
            {
                return _conferencistId;
            }
        }

        public string Name
        {
            set
            {
                _name = value;
            }
            get
            {
                return _name;
            }
        }

        public string Surname
        {
            set
            {
                _surname = value;
            }
            get
            {
                return _surname;
            }
        }

        /// <summary>
        /// Derived value: the setter ignores what is assigned, and the getter joins Name and
        /// Surname with one space, so Name "A" and Surname "B" give "A B"; a null part formats as
        /// empty and leaves a stray space.
        /// </summary>
        public string CompleteNames
        {
            set
            {

            }
            get
            {
                return String.Format("{0} {1}",Name,Surname);
            }
        }

        public string Email
        {
            set
            {
                _email = value;
            }
            get
            {
                return _email;
            }
        }

        public string Company
        {
            set
            {
                _company = value;
            }
            get
            {
                return _company;
            }
        }

        public string Job
        {
            set
            {
                _job = value;
            }
            get
            {
                return _job;
            }
        }

        public string Biography
        {
            set
            {
                _biography = value;
            }
            get
            {
                return _biography;
            }
        }

        public string Facebook
        {
            set
            {
                _facebook = value;
            }
            get
            {
                return _facebook;
            }
        }

        public string Twitter
        {
            set
            {
                _twitter = value;
            }
            get
            {
                return _twitter;
            }
        }

        public string LinkedIn
        {
            set
            {
                _linkedIn = value;
            }
            get
            {
                return _linkedIn;
            }
        }

        public string WebPage
        {
            set
            {
                _webPage = value;
            }
            get
            {
                return _webPage;
            }
        }

        public string Photo
        {
            set
            {
                _photo = value;
                // A non-empty value is decoded from base64 as the photo; null or empty falls back
                // to the placeholder in Constant.PersonPhotoEmpty, so Image is set on every
                // assignment of Photo.
                if (!string.IsNullOrEmpty(_photo))
                {
                    // The lambda runs each time the image loads and builds a new stream from the
                    // current _photo field, so invalid base64 throws at load time rather than in
                    // this setter, and a later Photo change is seen by this ImageSource too.
                    Image = ImageSource.FromStream(() => new System.IO.MemoryStream
                                                                      (Convert.FromBase64String(_photo)));
                }
                else
                {
                    Image = ImageSource.FromStream(() => new System.IO.MemoryStream
                                                                      (Convert.FromBase64String(Constant.PersonPhotoEmpty)));
                }
            }
            get
            {
                return _photo;
            }
        }

        /// <summary>
        /// Not stored by SQLite; it is filled only through the Photo setter or by direct
        /// assignment.
        /// </summary>
        [Ignore]
        public ImageSource Image
        {
            set
            {
                image = value;
            }
            get
            {
                return image;
            }
        }

        public string NameKey 
        { set; get; }
        
        /// <summary>
        /// Returning the primary key lets DataAccess.Find, which compares GetHashCode with the
        /// requested id, locate this model by ConferencistId.
        /// </summary>
        public override int GetHashCode()
        {
            return ConferencistId;
        }

    }
}
