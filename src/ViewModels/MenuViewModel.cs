using System.Collections.ObjectModel;
using System.Linq;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The side menu: the stored menu entries; a selection opens its module like the home grid.
    /// </summary>
    public class MenuViewModel : ObservableBaseObject
    {
        public ObservableCollection<Menu> Menus { get; set; }

        public MenuViewModel()
        {
            Menus = new ObservableCollection<Menu>(new DataService().Get<Menu>(false).OrderBy(m => m.ListOrder));
        }

        public Menu SelectedMenu
        {
            get { return null; }
            set
            {
                OnPropertyChanged();
                if (value != null)
                {
                    MenuThreeColumns.GetInstance().GoToOption(value);
                }
            }
        }
    }
}
