/*
 * Lets XAML look up localized text by resource key. Text holds the key, and ProvideValue reads it
 * from the assembly's resource set using the culture captured at construction from the platform
 * ILocalize service. A missing key falls back to the key itself, and a null Text gives an empty
 * string.
 */
using System;
using System.Resources;
using MelbeTor.Resources;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelbeTor.Interfaces;

namespace MelbeTor.Helpers
{
	[ContentProperty ("Text")]
	public class TranslateExtension : IMarkupExtension
	{
		readonly CultureInfo ci;
		const string ResourceId = "MelbeTor.Resources.Resource";

		public TranslateExtension ()
		{
			ci = DependencyService.Get<ILocalize> ().GetCurrentCultureInfo (); 
		}

		public string Text { get; set; }

		/// <summary>
		/// Created lazily and shared by all instances, so the resource set is loaded once, on the
		/// first translation.
		/// </summary>
		static readonly Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager> (() =>
			new ResourceManager (ResourceId, IntrospectionExtensions.GetTypeInfo (typeof (TranslateExtension)).Assembly));

		public object ProvideValue (IServiceProvider serviceProvider)
		{
			if (Text == null)
				return "";

			var translation = ResMgr.Value.GetString (Text, ci);

			if (translation == null) {
				translation = Text; // returns the key, which GETS DISPLAYED TO THE USER
			}
			return translation;
		}
	}

}
