/*
 * Contract that takes image bytes plus float width and height, returning a byte array.
 */
namespace MelbeTor.Interfaces {
    public interface IResize {
        byte[] ResizeImage(byte[] imageData, float width, float height);
    }
}
