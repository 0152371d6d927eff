/*
 * Holds per-platform layout sizes, chosen once at type initialization through Device.OnPlatform,
 * whose arguments are the iOS, Android and Windows Phone values in that order.
 */
using Xamarin.Forms;

namespace MelbeTor.Helpers
{
	public static class DoubleResources
	{
		public static readonly double SignUpButtonHeight = Device.OnPlatform (40, 40, 80);
		public static readonly double FBButtonHeight = Device.OnPlatform (50, 50, 64);
		public static readonly Thickness ButtonGroupPadding = new Thickness (0, Device.OnPlatform (25, 0, 0), 0, 0);
	}
}
