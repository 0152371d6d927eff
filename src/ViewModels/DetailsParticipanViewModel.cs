/*
 * Builds a bindable snapshot of one participant for a details view. The constructor copies the
 * selected person's name, company, type description, email and photo into properties, then loads
 * the general icon list and picks three icons by name. Every setter stores its value and raises a
 * change notification carrying the property name, without comparing against the old value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelbeTor.Models;
using MelbeTor.Services;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
	public class DetailsParticipanViewModel : MelbeTor.INotifyProperty.ObservableBaseObject
	{
		string _completeNames;
		public string CompleteNames
		{
			get { return _completeNames; }
			set 
			{
				_completeNames = value;
				// The string passed must match the property name exactly or bound views will not
				// refresh; the same holds for every setter in this class.
				OnPropertyChanged("CompleteNames");
			}
		}

		string _company;
		public string Company
		{
			get { return _company; }
			set 
			{
				_company = value;
				OnPropertyChanged("Company");
			}
		}

		string _PersonTypeDescription;
		public string PersonTypeDescription
		{
			get { return _PersonTypeDescription; }
			set 
			{
				_PersonTypeDescription = value;
				OnPropertyChanged("PersonTypeDescription");
			}
		}

		string _PersonalEmail;
		public string PersonalEmail
		{
			get { return _PersonalEmail; }
			set 
			{
				_PersonalEmail = value;
				OnPropertyChanged("PersonalEmail");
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
		#region ImageEspecific
		private ImageSource _IconCompany;
		public ImageSource IconCompany
		{
			get { return _IconCompany; }
			set
			{
				_IconCompany = value;
				OnPropertyChanged("IconCompany");
			}
		}
		private ImageSource _IconEmail;
		public ImageSource IconEmail
		{
			get { return _IconEmail; }
			set
			{
				_IconEmail = value;
				OnPropertyChanged("IconEmail");
			}
		}
		private ImageSource _IconInformacion;
		public ImageSource IconInformacion
		{
			get { return _IconInformacion; }
			set
			{
				_IconInformacion = value;
				OnPropertyChanged("IconInformacion");
			}
		}
		#endregion
		/// <summary>
		/// _SelectedPerson must be non-null. Its values are read once here, and nothing shown
		/// listens for later changes to the model.
		/// </summary>
		public DetailsParticipanViewModel(PersonModel _SelectedPerson)
		{
			CompleteNames = _SelectedPerson.CompleteNames;
			Company = _SelectedPerson.Company;
			PersonTypeDescription = _SelectedPerson.PersonTypeDescription;
			PersonalEmail = _SelectedPerson.PersonalEmail;
			Image = _SelectedPerson.Image;
			var _Service = new DataService();
			List<GeneralIconsModel> ImagesSource = _Service.Get<GeneralIconsModel>(false);

			// With an empty list, no icon is assigned and all three stay null.
			if (ImagesSource.Count > 0)
			{
				try
				{
					// Names match after trimming, case-sensitively. If no icon matches,
					// FirstOrDefault yields null and reading IconImage throws. The empty catch
					// swallows that, so this icon and every later one in the block stay unset,
					// while earlier ones keep their values.
					IconCompany = ImagesSource.FindAll(p => p.NameIcon.Trim().Equals("IconoEmpresa")).FirstOrDefault().IconImage;
					IconEmail = ImagesSource.FindAll(p => p.NameIcon.Trim().Equals("IconoEmail")).FirstOrDefault().IconImage;
					IconInformacion = ImagesSource.FindAll(p => p.NameIcon.Trim().Equals("IconoInformacionGeneral")).FirstOrDefault().IconImage;
				}
				catch (Exception)
				{
				}
			}
			
		}
	}
}
