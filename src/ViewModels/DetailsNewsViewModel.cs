/*
 * Holds a news item's long description as HTML for the details view to bind to, copied once from
 * the given model; replacing it raises a change notification.
 */
using MelbeTor.INotifyProperty;
using MelbeTor.Models;

namespace MelbeTor.ViewModels
{
    public class DetailsNewsViewModel : ObservableBaseObject
    {

        #region Attributes
        string _HtmlDescription;
        #endregion

        #region Properties
        public string HtmlDescription
        {
            get { return _HtmlDescription; }
            set
            {
                _HtmlDescription = value;
                OnPropertyChanged("HtmlDescription");
            }
        }


        #endregion

        #region Constructor
        public DetailsNewsViewModel(NewsModel Model)
        {
            // The model must not be null. A null LongDescription leaves HtmlDescription null.
            HtmlDescription = Model.LongDescription;

        }

        #endregion

        #region Methods

        #endregion

    }

}
