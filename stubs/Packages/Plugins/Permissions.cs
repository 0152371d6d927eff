// Stand-in for the Plugin.Permissions package (not served here): runtime permissions as a device would
// keep them. A permission is Unknown until requested, then Granted; the state lives in memory.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location,
        Camera,
        Storage,
        Photos,
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown,
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new GrantingPermissions();

        sealed class GrantingPermissions : IPermissions
        {
            readonly HashSet<Permission> granted = new HashSet<Permission>();

            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
            {
                lock (granted)
                    return Task.FromResult(granted.Contains(permission) ? PermissionStatus.Granted : PermissionStatus.Unknown);
            }

            /// <summary>
            /// Grants each requested permission at once, with no prompt, so no result is ever
            /// Denied; the real plugin asks the user through the operating system, and the user may
            /// refuse.
            /// </summary>
            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var result = new Dictionary<Permission, PermissionStatus>();
                lock (granted)
                    foreach (var permission in permissions ?? new Permission[0])
                    {
                        granted.Add(permission);
                        result[permission] = PermissionStatus.Granted;
                    }
                return Task.FromResult(result);
            }
        }
    }
}
