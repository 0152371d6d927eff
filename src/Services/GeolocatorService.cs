namespace MelbeTor.Services
{
    /// <summary>
    /// Device location service of UbicationsPage; the page only places the event pin so far.
    /// </summary>
    public class GeolocatorService
    {
    }
}
