/*
 * Exposes localized UI strings from the generated Resource class. The static constructor runs
 * before the first property read. It fetches the device culture from the platform ILocalize
 * service, assigns it to Resource.Culture and applies it as the platform locale, so every getter
 * afterward returns text in that culture.
 */
using System.Globalization;
using System.Resources;
using MelbeTor.Resources;
using MelbeTor.Interfaces;
using Xamarin.Forms;

namespace MelbeTor.Helpers
{
	public static class Lenguages
	{
		static Lenguages ()
		{
			CultureInfo ci = DependencyService.Get<ILocalize> ().GetCurrentCultureInfo ();
			Resource.Culture = ci;
			DependencyService.Get<ILocalize> ().SetLocale (ci);
		}

		//Strings para el mensaje de ok cancelar
		public static string Accept { get { return Resource.Accept; } }

		public static string Cancel { get { return Resource.Cancel; } }

		//YesNo
		public static string No { get { return Resource.No; } }

		public static string Search { get { return Resource.Search; } }

		//AlertaTitulo
		public static string Title { get { return Resource.Title; } }

		public static string Yes { get { return Resource.Yes; } }

		//Source para la camara o galeria
		public static string SourceImageQuestion { get { return Resource.SourceImageQuestion; } }

		public static string Events { get { return Resource.Events; } }

	}
}
