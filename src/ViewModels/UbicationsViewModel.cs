using MelbeTor.INotifyProperty;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// UbicationsPage places the event pin and zooms in its code-behind; nothing is bound yet.
    /// </summary>
    public class UbicationsViewModel : ObservableBaseObject
    {
    }
}
