using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class SchedulePage : ContentPage
	{
		public SchedulePage(string Filter, int tipo, string dayFilter = "")
		{
			InitializeComponent();
			// Joins dayFilter and Filter with a space, e.g. "Day 1" and "Morning" give "Day 1
			// Morning".
			this.Title = dayFilter + " " + Filter;
			ScheduleViewModel _ScheduleViewModel = new ScheduleViewModel(Filter, tipo, dayFilter);
			this.BindingContext = _ScheduleViewModel;
		}
	}
}
