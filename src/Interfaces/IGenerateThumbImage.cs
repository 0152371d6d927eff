/*
 * Contract that produces an ImageSource from a url string and a number of seconds.
 */
using Xamarin.Forms;

namespace MelbeTor.Interfaces {
    public interface IGenerateThumbImage {
        ImageSource GenerateThumbImages(string url, long seconds);
    }
}
