/*
 * Contract exposing one parameterless RegisterDevice method that returns nothing to the caller.
 */
namespace MelbeTor.Interfaces {
    public interface IRegisterDevice {
        void RegisterDevice();
    }
}
