/*
 * Builds the home grid from the stored menu entries, sorted by ListOrder and split into rows of
 * three.
 */
using System.Collections.ObjectModel;
using System.Linq;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The event's home: the stored menu entries in rows of three.
    /// </summary>
    public class MainViewModel : ObservableBaseObject
    {
        public ObservableCollection<MenuThreeColumns> MenuRows { get; set; }

        public MainViewModel()
        {
            MenuRows = new ObservableCollection<MenuThreeColumns>();
            var menus = new DataService().Get<Menu>(false).OrderBy(m => m.ListOrder).ToList();
            // Each step takes three entries, and empty slots in the last row are null. For
            // example, 7 entries give rows at i = 0, 3 and 6, the last holding only Column1; no
            // entries give no rows.
            for (int i = 0; i < menus.Count; i += 3)
            {
                MenuRows.Add(new MenuThreeColumns
                {
                    Column1 = menus[i],
                    Column2 = i + 1 < menus.Count ? menus[i + 1] : null,
                    Column3 = i + 2 < menus.Count ? menus[i + 2] : null,
                });
            }
        }
    }
}
