/*
 * Describes a downloadable document and supplies one shared icon for all documents. IconDocuments
 * loads the GeneralIconsModel list through DataService on first use, caches it in a static field,
 * picks the icon named IconoDocuments and falls back to Constant.Ejemplobanner when no icon can be
 * found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using MelbeTor.Helpers;
using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    public class DocumentsModel
    {
        int _documentsId;
        string _name;
        string _description;
        string _url;
        string _typeDocument;
        /// <summary>
        /// Static, so every DocumentsModel shares one list; it is loaded once and never refreshed,
        /// so icons saved afterwards are not seen while the process runs.
        /// </summary>
        static List<GeneralIconsModel> _ListIcons; 
        
        public int DocumentsId
        {
            set
            {
                _documentsId = value;
            }
            get
            {
                return _documentsId;
            }
        }

        public string Name
        {
            set
            {
                _name = value;
            }
            get
            {
                return _name;
            }
        }

        public string Description
        {
            set
            {
                _description = value;
            }
            get
            {
                return _description;
            }
        }

        public string Url
        {
            set
            {
                _url = value;
            }
            get
            {
                return _url;
            }
        }

        public string TypeDocument
        {
            set
            {
                _typeDocument = value;
            }
            get
            {
                return _typeDocument;
            }
        }


        [Ignore]
        public ImageSource IconDocuments
        {
            get
            {
                
                // An empty result is still non-null, so the icon query runs at most once even when
                // no icons exist.
                if (_ListIcons == null)
                {
                    var services = new MelbeTor.Services.DataService();
                    _ListIcons = services.Get<GeneralIconsModel>(false);
                }

                ImageSource icon;
                if (_ListIcons.Count > 0)
                {
                    try
                    {
                        // NameIcon is trimmed before an exact, case-sensitive comparison; if no
                        // icon matches, FirstOrDefault returns null and reading IconImage throws,
                        // which the catch below turns into the fallback, as it does for a null
                        // NameIcon.
                        icon = _ListIcons.FindAll(p => p.NameIcon.Trim().Equals("IconoDocuments")).FirstOrDefault().IconImage;
                    }
                    catch (Exception)
                    {
                        icon = ImageSource.FromStream(() => new System.IO.MemoryStream
               (Convert.FromBase64String(Constant.Ejemplobanner)));
                    }
                    
                }
                else
                {
                    return ImageSource.FromStream(() => new System.IO.MemoryStream
                  (Convert.FromBase64String(Constant.Ejemplobanner)));
                }
                
                return icon;
            }
        }
    }
}
