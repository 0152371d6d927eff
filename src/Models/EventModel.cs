/*
 * Holds one event's settings as a SQLite row keyed by EventId, including text fields, location and
 * four base64 images. The Logo, LogoSplash, EventMap and Banner setters each build a matching
 * ImageSource property that SQLite ignores, so images are rebuilt whenever those columns are
 * assigned, including when a row is loaded. Unlike the conferencist photo, an empty image string
 * leaves its ImageSource unchanged rather than supplying a placeholder. GetHashCode returns
 * EventId, which DataAccess.Find relies on to locate an event by id.
 */
using System;
using Xamarin.Forms;
using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    public class EventModel
    {
        int _eventId;
        string _name;
        string _description;
        string _startingDate;
        string _endDate;
        int _eventStateId;
        bool _isActive;
        int _countryId;
        int _cityId;
        string _logo;
        string _logoSplash;
        string _banner;
        bool _isMultiEvento;
        string _emailSupport;
        string _evenLiderName;
        string _webSite;
        string _location;
        string _address;
        string _eventMap;
        string _eventMasterPassword;
        string _eventUserName;
        string _urlSurvey;
        string _urlForm;
        /// <summary>
        /// Derived image caches, filled only by the base64 setters or by direct assignment, and
        /// never persisted.
        /// </summary>
        ImageSource logo64;
        ImageSource _logoSplash64;
        ImageSource _EventMap64;
        ImageSource _banner64;

        /// <summary>
        /// Assigned by the data source rather than auto-incremented, so Save overwrites any stored
        /// event with the same id.
        /// </summary>
        [PrimaryKey]
        public int EventId
        {
            set
            {
                _eventId = value;
            }
            get
            {
                return _eventId;
            }
        }

        public string UrlSurvey
        {
            set
            {
                _urlSurvey = value;
            }
            get
            {
                return _urlSurvey;
            }
        }

        public string UrlForm
        {
            set
            {
                _urlForm = value;
            }
            get
            {
                return _urlForm;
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

        /// <summary>
        /// Dates are kept as plain strings; nothing here parses or validates them, so comparing two
        /// of them compares text, not dates.
        /// </summary>
        public string StartingDate
        {
            set
            {
                _startingDate = value;
            }
            get
            {
                return _startingDate;
            }
        }

        public string EndDate
        {
            set
            {
                _endDate = value;
            }
            get
            {
                return _endDate;
            }
        }

        /// <summary>
        /// Numeric state key; its text form lives separately in EventStateDescription, and this
        /// class does not keep the two in step.
        /// </summary>
        public int EventStateId
        {
            set
            {
                _eventStateId = value;
            }
            get
            {
                return _eventStateId;
            }
        }

        public bool IsActive
        {
            set
            {
                _isActive = value;
            }
            get
            {
                return _isActive;
            }
        }

        /// <summary>
        /// CountryId and CityId sit beside CountryDescription and CityDescription; neither is
        /// derived from the other here.
        /// </summary>
        public int CountryId
        {
            set
            {
                _countryId = value;
            }
            get
            {
                return _countryId;
            }
        }

        public int CityId
        {
            set
            {
                _cityId = value;
            }
            get
            {
                return _cityId;
            }
        }

        public string Logo
        {
            set
            {
                _logo = value;
                // Null or empty skips the update, so Logo64 keeps whatever image it held before;
                // clearing Logo does not clear the displayed logo.
                if (!string.IsNullOrEmpty(_logo))
                {
                    // The stream factory runs each time the image loads and reads the current
                    // _logo field, so a bad base64 string fails at load time, not here.
                    Logo64 = ImageSource.FromStream(() => new System.IO.MemoryStream
                        (Convert.FromBase64String(_logo)));
                }

            }
            get
            {
                return _logo;
            }
        }

        /// <summary>
        /// Excluded from the table; a loaded row gets it only because setting Logo rebuilds it.
        /// </summary>
        [Ignore]
        public ImageSource Logo64
        {
            set
            {
                logo64 = value;
            }
            get
            {
                return logo64;
            }
        }

        public string LogoSplash
        {
            set
            {
                _logoSplash = value;
                // Same rule as Logo: an empty value leaves LogoSplash64 as it was.
                if (!string.IsNullOrEmpty(_logoSplash))
                {
                    LogoSplash64 = ImageSource.FromStream(() => new System.IO.MemoryStream
                                                         (Convert.FromBase64String(_logoSplash)));
                }
            }
            get
            {
                return _logoSplash;
            }
        }

        [Ignore]
        public ImageSource LogoSplash64
        {
            get
            {
                return _logoSplash64;
            }
            set
            {
                _logoSplash64 = value;
            }
        }

        /// <summary>
        /// Not stored; it is set from EventMap, whose setter must run for a loaded row to show a
        /// map image.
        /// </summary>
        [Ignore]
        public ImageSource EventMap64
        {
            get
            {
                return _EventMap64;
            }
            set
            {
                _EventMap64 = value;
            }
        }

        public string EventMap 
        {
            set
            {
                _eventMap = value;
                // Empty map data keeps the previous EventMap64.
                if (!string.IsNullOrEmpty(_eventMap))
                {
                    EventMap64 = ImageSource.FromStream(() => new System.IO.MemoryStream
                                                         (Convert.FromBase64String(_eventMap)));
                }
            }
            get
            {
                return _eventMap;
            }
        }

        public string Banner
        {
            set
            {
                _banner = value;
                // Empty banner data keeps the previous Banner64; the factory decodes _banner again
                // on each load.
                if (!string.IsNullOrEmpty(_banner))
                {
                    Banner64 = ImageSource.FromStream(() => new System.IO.MemoryStream
                                                         (Convert.FromBase64String(_banner)));
                }
            }
            get
            {
                return _banner;
            }
        }

        [Ignore]
        public ImageSource Banner64
        {
            get
            {
                return _banner64;
            }
            set
            {
                _banner64 = value;
            }
        }

        public bool IsMultiEvento
        {
            get
            {
                return _isMultiEvento;
            }
            set
            {
                _isMultiEvento = value;
            }
        }

        public string EmailSupport
        {
            get
            {
                return _emailSupport;
            }
            set
            {
                _emailSupport = value;
            }
        }

        public string EvenLiderName
        {
            get
            {
                return _evenLiderName;
            }
            set
            {
                _evenLiderName = value;
            }
        }

        public string WebSite
        {
            get
            {
                return _webSite;
            }
            set
            {
                _webSite = value;
            }
        }

        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
            }
        }

        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        public string EventMasterPassword  
        {
            get 
            {
                return _eventMasterPassword;
            }
            set
            {
                _eventMasterPassword = value;
            }
        }

        public string EventUserName  
        {
            get 
            {
                return _eventUserName;
            }
            set
            {
                _eventUserName = value;
            }
        }

        /// <summary>
        /// This and the following auto-properties are ordinary stored columns with no derived
        /// behavior.
        /// </summary>
        public string CountryDescription  
        {
            get; 
            set;
        }

        public string CityDescription  
        {
            get; 
            set;
        }

        public string EventStateDescription  
        {
            get;
            set;
        }

        public string PersonWebService
        {
            get;
            set;
        }
        
        public string EventCode  
        {
            get;
            set;
        }

        /// <summary>
        /// Latitude is kept as text; any numeric parsing, including which decimal separator it
        /// uses, is left to the code that reads it.
        /// </summary>
        public string Latitud  
        {
            get;
            set;
        }

        public string Longitud  
        {
            get;
            set;
        }

        public bool PublicityActive
        {
            get;
            set;
        }

        /// <summary>
        /// Returning the key makes DataAccess.Find match this event by EventId; two distinct
        /// objects with the same EventId share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return EventId;
        }
    }
}
