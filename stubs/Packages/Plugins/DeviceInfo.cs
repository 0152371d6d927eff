// Stand-in for the Xam.Plugin.DeviceInfo package (not served here): the device id and platform the app
// sends to its web services. The id is a hash of the machine name, so it stays the same across runs.
using System;
using System.Security.Cryptography;
using System.Text;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Unknown,
        Android,
        iOS,
        WindowsPhone,
        Windows,
    }

    public interface IDeviceInfo
    {
        string Id { get; }
        Platform Platform { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new MachineDeviceInfo();

        sealed class MachineDeviceInfo : IDeviceInfo
        {
            readonly Lazy<string> id = new Lazy<string>(() =>
            {
                using (var sha = SHA256.Create())
                {
                    var hash = sha.ComputeHash(Encoding.UTF8.GetBytes("MelbeTor device " + Environment.MachineName));
                    return BitConverter.ToString(hash, 0, 8).Replace("-", "").ToLowerInvariant();
                }
            });

            public string Id => id.Value;

            public Platform Platform => Platform.Android;
        }
    }
}
