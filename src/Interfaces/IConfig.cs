/*
 * Exposes two read-only values for implementers to supply: a directory string and an SQLite
 * platform.
 */
using SQLite.Net.Interop;

namespace MelbeTor.Interfaces {
    public interface IConfig {
        string DirectoryDB { get; }
        ISQLitePlatform Platform { get; }
    }
}
