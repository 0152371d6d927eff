using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MelbeTor.INotifyProperty
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the bound pages.
    /// </summary>
    public class ObservableBaseObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
