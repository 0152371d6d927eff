// Stand-in for the SQLite.Net-PCL package (not served here): the platform handle the app's IConfig hands
// to SQLiteConnection. sqlite-net-pcl brings its own native SQLite, so the platform carries nothing.
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }

    /// <summary>The one platform there is: storage goes through sqlite-net-pcl on every host.</summary>
    public class SQLitePlatform : ISQLitePlatform
    {
    }
}
