/*
 * Shows the speakers grouped by NameKey through a Syncfusion DataSource. The group descriptor is
 * added once in the constructor. ShowGroups points the source at the view model's collection,
 * refreshes it and binds the resulting groups to the list.
 */
using MelbeTor.Grouping;
using MelbeTor.ViewModels;
using Syncfusion.DataSource;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    /// <summary>
    /// Speakers grouped by the first letter of their name (NameKey); groups are ordered by
    /// CustomGroupComparer.
    /// </summary>
    public partial class ConferencistGroupPage : ContentPage
    {
        readonly DataSource dataSource = new DataSource();

        public ConferencistGroupPage()
        {
            InitializeComponent();
            var viewModel = new ConferencistViewModel();
            dataSource.GroupDescriptors.Add(new GroupDescriptor
            {
                PropertyName = "NameKey",
                Comparer = new CustomGroupComparer()
            });
            // Regrouping on every collection change lets speakers that arrive after the page is
            // built show up in their groups. Each added item triggers a full refresh.
            viewModel.ListConferencist.CollectionChanged += (sender, e) => ShowGroups(viewModel);
            this.BindingContext = viewModel;
            ShowGroups(viewModel);
        }

        void ShowGroups(ConferencistViewModel viewModel)
        {
            dataSource.Source = viewModel.ListConferencist;
            dataSource.Refresh();
            ListConferencist.ItemsSource = dataSource.Groups;
        }
    }
}
