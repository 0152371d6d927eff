/*
 * Contract for reading the current culture and setting a new one through CultureInfo.
 */
using System.Globalization;

namespace MelbeTor.Interfaces {
    public interface ILocalize {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
