using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class SchedulePage : ContentPage
	{
		public SchedulePage(string Filter, int tipo, string title2 = "")
		{
			InitializeComponent();
			// Joins title2 and Filter with a space, e.g. "Day 1" and "Morning" give "Day 1
			// Morning".
			this.Title = title2 + " " + Filter;
			ScheduleViewModel _ScheduleViewModel = new ScheduleViewModel(Filter, tipo, title2);
			this.BindingContext = _ScheduleViewModel;
		}
	}
}
