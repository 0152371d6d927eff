using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MelbeTor.Views;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// A category of places of interest, with its places.
    /// </summary>
    public class PlacesType
    {
        [PrimaryKey]
        public int PlacesTypeId { get; set; }

        public string Name { get; set; }

        [OneToMany]
        public List<Place> Places { get; set; }

        /// <summary>
        /// A new command on every read, bound to this instance.
        /// </summary>
        public ICommand SelectPlacesTypeCommand
        {
            get
            {
                return new RelayCommand(SelectPlacesType);
            }
        }

        /// <summary>
        /// async void: a failing push is not reported to whoever ran the command.
        /// </summary>
        private async void SelectPlacesType()
        {
            await App.Navigator.PushAsync(new PlacesPage(this));
        }
    }
}
