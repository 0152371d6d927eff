using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class InformationPage : ContentPage
	{
		/// <summary>
		/// A field initializer, so the view model exists before LoadView reads its properties.
		/// </summary>
		InformationViewModel _InformationViewModel = new InformationViewModel();

		public InformationPage()
		{
			InitializeComponent();
			this.BindingContext = _InformationViewModel;
			LoadView();
		}

		private void LoadView()
		{
			var _PageContainer = new AbsoluteLayout()
			{
				HeightRequest = 250,
				BackgroundColor = Color.White
			};

			var node1 = new Label
			{
				Text = _InformationViewModel.EventName,
				FontSize = 20,
				FontFamily = "AvenirNext-DemiBold",
				TextColor = Color.White
			};

			var node2 = new Label
			{
				Text = _InformationViewModel.Location,
				TextColor = Color.FromHex("#ddd"),
				FontFamily = "AvenirNextCondensed-Medium"
			};

			var node3 = new Image
			{
				Source = _InformationViewModel.Banner
			};

			var node4 = new BoxView
			{
				Color = Color.Black.MultiplyAlpha(0.7),
			};
			var node5 = new Image
			{
				Source = ImageSource.FromFile("pin.png"),
				HeightRequest = 25,
				WidthRequest = 25
			};

			var node6 = new Frame
			{
				Padding = new Thickness(10, 5),
				HasShadow = false,
				BackgroundColor = Color.Transparent,
				Content = new Label()
				{
					FontSize = 14,
					Text = _InformationViewModel.EventInformation
				}
			};



			// Children are added in draw order: the banner first, then the dark overlay, then the
			// text and pin on top.
			_PageContainer.Children.Add(node3);
			_PageContainer.Children.Add(node4);
			_PageContainer.Children.Add(node1);
			_PageContainer.Children.Add(node2);
			_PageContainer.Children.Add(node5);

			AbsoluteLayout.SetLayoutFlags(node4, AbsoluteLayoutFlags.All);
			// Covers the full width and the bottom 30% of the header, 75 of 250 units.
			AbsoluteLayout.SetLayoutBounds(node4, new Rectangle(0, 1, 1, 0.3));

			AbsoluteLayout.SetLayoutFlags(node3, AbsoluteLayoutFlags.All);
			// The banner fills the top 70%, 175 of 250 units, directly above the overlay.
			AbsoluteLayout.SetLayoutBounds(node3, new Rectangle(0, 0, 1, 0.7));

			//Nombre del evento
			AbsoluteLayout.SetLayoutFlags(node1, AbsoluteLayoutFlags.PositionProportional);
			// Only the position is proportional, so the labels keep their natural size near the
			// bottom.
			AbsoluteLayout.SetLayoutBounds(node1, new Rectangle(0.1, 0.85, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(node2, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(node2, new Rectangle(0.1, 0.95, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

			//Imagen del Pin
			AbsoluteLayout.SetLayoutFlags(node5, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(node5, new Rectangle(0.95, 0.9, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));


			var PagePrincipal = new StackLayout();
			PagePrincipal.Children.Add(_PageContainer);
			// node6 sits below the header in the stack, outside the absolute layout.
			PagePrincipal.Children.Add(node6);

			Content = PagePrincipal;
		}
	}
}
