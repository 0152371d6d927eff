/*
 * Holds gallery photo records that are stored in SQLite and serialized to JSON, plus a MyPhoto
 * record that links a photo id to an event. GalleryModel turns its Photo bytes into an image
 * source for display, and its command pushes a detail page for the photo onto the app's navigation
 * stack.
 */
using System.IO;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using SQLite.Net.Attributes;
using MelbeTor.Views;
using Xamarin.Forms;
using System;
using Newtonsoft.Json;

namespace MelbeTor.Models
{
    public class GalleryModel
    {
        [PrimaryKey]
        public int GaleryId { get; set; }

        public byte[] Photo { get; set; }

        public byte[] NewPhoto { get; set; }


        public int PersonId { get; set; }

        public bool Visible { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }


        /// <summary>
        /// Excluded from both the database table and JSON because it is computed from Photo.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public ImageSource PhotoImage
        {
            get
            {
                // Non-empty Photo bytes are shown as they are; a null or empty array falls back to
                // the base64 constant banner image.
                if (Photo != null)
                {
                    if (Photo.Length==0)
                    {
                        return ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(Helpers.Constant.Ejemplobanner)));
                    }
                    else
                    {
                       
                        return ImageSource.FromStream(() => new MemoryStream(Photo));
                    }

                   
                }
                else
                {
                  
                    return ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(Helpers.Constant.Ejemplobanner)));
                }
            }
        }

        public override int GetHashCode()
        {
            return GaleryId;
        }

        [JsonIgnore]
        public ICommand SelectPictureCommand
        {
            get
            {
                return new RelayCommand(SelectPicture);
            }
        }

        private async void SelectPicture()
        {
            // The detail page receives this model instance itself.
            await App.Navigator.PushAsync(new ShowDetailsImagePage(this));
        }
    }

    public class MyPhoto
    {
        [PrimaryKey]
        public int MyPhotoId { get; set; }

        public int EventId { get; set; }

        public override int GetHashCode()
        {
            return MyPhotoId;
        }
    }


}
