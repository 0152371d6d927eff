/*
 * Picks the background image file name per platform once at type initialization: iOS gets its own
 * file name, while Android and Windows Phone share one.
 */
using Xamarin.Forms;

namespace MelbeTor.Helpers
{
	public static class ImagePathResources
	{
		public static readonly string BackgroundImagePath = Device.OnPlatform (
			                                                    "rainBus320.jpg",
			                                                    "rainBus.jpg",
			                                                    "rainBus.jpg");
	}
}
