/*
 * Contract with two alert methods, each taking only a message string.
 */
namespace MelbeTor.Interfaces {
    public interface IMessage {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
