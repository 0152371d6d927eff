/*
 * Turns one Place into a bindable model for a details view. The constructor copies its name,
 * description, photo, phone, email, web and address. It then fetches the general icon list and
 * assigns four icons by name. Each setter stores the value and raises a change notification named
 * after its property, even when the value is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelbeTor.Models;
using MelbeTor.Services;
using Xamarin.Forms;

namespace MelbeTor.ViewModels

{
	public class DetailsPlacesViewModel : MelbeTor.INotifyProperty.ObservableBaseObject
	{
		string name;

		public string Name
		{
			get { return name; }
			set 
			{ 
				name = value;
				// The notification string must equal the property name exactly, or bindings to
				// Name will not update; every setter below follows the same rule.
				OnPropertyChanged("Name");
			}
		}

		ImageSource image;

		public ImageSource Image
		{
			get { return image; }
			set 
			{ 
				image = value;
				OnPropertyChanged("Image");
			}
		}

		string description;

		public string Description
		{
			get { return description; }
			set 
			{ 
				description = value;
				OnPropertyChanged("Description");
			}
		}

		string email;

		public string Email
		{
			get { return email; }
			set 
			{ 
				email = value;
				OnPropertyChanged("Email");
			}
		}

		string web;

		public string Web
		{
			get { return web; }
			set 
			{ 
				web = value;
				OnPropertyChanged("Web");
			}
		}

		string phone;

		public string Phone
		{
			get { return phone; }
			set 
			{ 
				phone = value;
				OnPropertyChanged("Phone");
			}
		}

		string address;

		public string Address
		{
			get { return address; }
			set 
			{ 
				address = value;
				OnPropertyChanged("Address");
			}
		}
		#region ImageEspecific
		private ImageSource _IconDireccion;
		public ImageSource IconDireccion
		{
			get { return _IconDireccion; }
			set
			{
				_IconDireccion = value;
				OnPropertyChanged("IconDireccion");
			}
		}
		private ImageSource _IconWeb;
		public ImageSource IconWeb
		{
			get { return _IconWeb; }
			set
			{
				_IconWeb = value;
				OnPropertyChanged("IconWeb");
			}
		}
		private ImageSource _IconDescription;
		public ImageSource IconDescription
		{
			get { return _IconDescription; }
			set
			{
				_IconDescription = value;
				OnPropertyChanged("IconDescription");
			}
		}
		private ImageSource _IconMapa;
		public ImageSource IconMapa
		{
			get { return _IconMapa; }
			set
			{
				_IconMapa = value;
				OnPropertyChanged("IconMapa");
			}
		}
		#endregion
		/// <summary>
		/// place must be non-null. Its values are read once, so later changes to the Place are not
		/// seen unless these properties are set again.
		/// </summary>
		public DetailsPlacesViewModel (Place place)

		{
			Name = place.Name;
			Description = place.Description;
			Image = place.PhotoImage;
			Phone = place.Phone;
			Email = place.Email;
			Web = place.Web;
			Address = place.Address;
			var _Service = new DataService();
			List<GeneralIconsModel> ImagesSource = _Service.Get<GeneralIconsModel>(false);
			// If the icon list is empty, the try block is skipped and all four icons stay null.
			if (ImagesSource.Count>0)
			{
				try
				{
					// Matching trims NameIcon and compares case-sensitively. A missing name makes
					// FirstOrDefault return null, so reading IconImage throws and the catch ends
					// the block. For example, if "IconoWeb" is absent, IconDireccion is set but
					// IconWeb, IconDescription and IconMapa stay null.
					IconDireccion = ImagesSource.FindAll(p => p.NameIcon.Trim().Equals("IconoDireccion")).FirstOrDefault().IconImage;
					IconWeb = ImagesSource.FindAll(p => p.NameIcon.Trim().Equals("IconoWeb")).FirstOrDefault().IconImage;
					// This uses the same icon name as the participant details model uses for its
					// information icon, so both views show the same image.
					IconDescription = ImagesSource.FindAll(p => p.NameIcon.Trim().Equals("IconoInformacionGeneral")).FirstOrDefault().IconImage;
					IconMapa = ImagesSource.FindAll(p => p.NameIcon.Trim().Equals("IconoMapa")).FirstOrDefault().IconImage;
				}
				catch (Exception)
				{
				}
			}

		}
	}
}
