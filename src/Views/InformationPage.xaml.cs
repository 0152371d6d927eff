/*
 * Builds the event information screen in code. The page is bound to a field-held
 * InformationViewModel. Then a banner header and a text frame replace the page content.
 */
using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class InformationPage : ContentPage
	{
		/// <summary>
		/// This is created with the page, so it is ready both as BindingContext and inside
		/// LoadView.
		/// </summary>
		InformationViewModel _InformationViewModel = new InformationViewModel();

		public InformationPage()
		{
			InitializeComponent();
			this.BindingContext = _InformationViewModel;
			// This runs after InitializeComponent and assigns Content, so it replaces any content
			// the XAML set.
			LoadView();
		}

		private void LoadView()
		{
			var _PageContainer = new AbsoluteLayout()
			{
				HeightRequest = 250,
				BackgroundColor = Color.White
			};

			// Texts and images are copied from the view model once here, not bound, so they show
			// the values read at construction.
			var eventNameLabel = new Label
			{
				Text = _InformationViewModel.EventName,
				FontSize = 20,
				FontFamily = "AvenirNext-DemiBold",
				TextColor = Color.White
			};

			var locationLabel = new Label
			{
				Text = _InformationViewModel.Location,
				TextColor = Color.FromHex("#ddd"),
				FontFamily = "AvenirNextCondensed-Medium"
			};

			var bannerImage = new Image
			{
				Source = _InformationViewModel.Banner
			};

			var overlayBox = new BoxView
			{
				Color = Color.Black.MultiplyAlpha(0.7),
			};
			var pinImage = new Image
			{
				Source = ImageSource.FromFile("pin.png"),
				HeightRequest = 25,
				WidthRequest = 25
			};

			var informationFrame = new Frame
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



			// Children are drawn in the order they are added, so the labels and pin appear above
			// the banner and overlay.
			_PageContainer.Children.Add(bannerImage);
			_PageContainer.Children.Add(overlayBox);
			_PageContainer.Children.Add(eventNameLabel);
			_PageContainer.Children.Add(locationLabel);
			_PageContainer.Children.Add(pinImage);

			AbsoluteLayout.SetLayoutFlags(overlayBox, AbsoluteLayoutFlags.All);
			// With All flags, y=1 pins the box to the bottom. Of the 250 height, 0.3 gives a
			// 75-tall strip from 175 to 250.
			AbsoluteLayout.SetLayoutBounds(overlayBox, new Rectangle(0, 1, 1, 0.3));

			AbsoluteLayout.SetLayoutFlags(bannerImage, AbsoluteLayoutFlags.All);
			// The banner fills the top 70%, from 0 to 175, directly above the overlay strip.
			AbsoluteLayout.SetLayoutBounds(bannerImage, new Rectangle(0, 0, 1, 0.7));

			//Nombre del evento
			AbsoluteLayout.SetLayoutFlags(eventNameLabel, AbsoluteLayoutFlags.PositionProportional);
			// A proportional y places the label at (250 − height) × 0.85. A 30-tall label lands at
			// 187, inside the overlay.
			AbsoluteLayout.SetLayoutBounds(eventNameLabel, new Rectangle(0.1, 0.85, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(locationLabel, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(locationLabel, new Rectangle(0.1, 0.95, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

			//Imagen del Pin
			AbsoluteLayout.SetLayoutFlags(pinImage, AbsoluteLayoutFlags.PositionProportional);
			// The pin sits near the right edge at x = (width − 25) × 0.95, level with the text
			// rows.
			AbsoluteLayout.SetLayoutBounds(pinImage, new Rectangle(0.95, 0.9, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));


			var PagePrincipal = new StackLayout();
			PagePrincipal.Children.Add(_PageContainer);
			// informationFrame sits below the header in the stack, outside the absolute layout.
			PagePrincipal.Children.Add(informationFrame);

			Content = PagePrincipal;
		}
	}
}
