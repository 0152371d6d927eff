/*
 * Place is a SQLite row for a point of interest, linked to a PlacesType by foreign key and
 * exposing Xamarin.Forms image properties and a command for data binding. Photos are base64 text
 * decoded into image streams, with a constant banner as fallback. Icons are read once through
 * DataService into a static list shared by every Place.
 */
using Newtonsoft.Json;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using MelbeTor.Helpers;
using MelbeTor.Services;
using MelbeTor.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Xamarin.Forms;

namespace MelbeTor.Models
{
    public class Place
    {

        /// <summary>
        /// Only set on the first IconPlaces read; an empty result stays cached as a non-null list,
        /// so the database is not queried again.
        /// </summary>
        static List<GeneralIconsModel> _ListIcons;
        [PrimaryKey]
        public int PlacesId { get; set; }
        public string Name { get; set; }
        public string Web { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Description { get; set; }
        public string Photo { get; set; }
        public string Address { get;set;}
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        [ForeignKey(typeof(PlacesType))]
        public int PlacesTypeId { get; set; }

        [ManyToOne]
        public PlacesType PlacesType { get; set; }

        //@Este nos permite inicializar la imagen
        public ImageSource PhotoImage
        {
            get
            {

                if (!string.IsNullOrEmpty(Photo))
                {
                    // The lambda runs each time the stream is requested, so decoding, and any
                    // base64 format error, happens then rather than on this line.
                    return ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(Photo)));

                }

                return ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(Constant.Ejemplobanner)));
            }

        }

        [Ignore]
        public ImageSource IconPlaces
        {
            get
            {
                if (_ListIcons == null)
                {
                    var db = new DataService();
                    _ListIcons = db.Get<GeneralIconsModel>(false);

                }

                if (_ListIcons.Count > 0)
                {

                    try
                    {
                        // When no icon has that trimmed name, FirstOrDefault yields null and
                        // reading IconImage throws, which the catch below turns into the banner.
                        return _ListIcons.FindAll(p => p.NameIcon.Trim().Equals("IconoLugaresDeInteres")).FirstOrDefault().IconImage;
                    }
                    catch (Exception)
                    {
                        return ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(Constant.Ejemplobanner)));
                    }


                }
                else
                {
                    return ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(Constant.Ejemplobanner)));
                }

            }
        }
        /// <summary>
        /// The hash is the primary key, so two instances with the same PlacesId hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return PlacesId;

        }

        //Vamos a usar el comando de Relaycoomand de la libreria GalasofrMvvmLight. Se usa esta,para asignar un evento

        public System.Windows.Input.ICommand SelectPlaceCommand { get { return new GalaSoft.MvvmLight.Command.RelayCommand(SelectPlace); } }

        /// <summary>
        /// SelectPlaceCommand builds a new RelayCommand on every read, and each one calls this
        /// method to push a detail page for this instance.
        /// </summary>
        private async void SelectPlace()
        {


            await App.Navigator.PushAsync(new DetailsPlacePage(this));
        }
    }





}
