// Stand-in for Plugin.Permissions: the phone's permission dialog. A permission never asked for is Unknown;
// RequestPermissionsAsync asks the user, whose answer is CrossPermissions.Answer, or while that is not set
// Granted unless env DEVICE_LOCATION_PERMISSION=denied. The phone remembers the answer as the status.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location
    }

    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted,
        Unknown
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
        static PermissionStatus? answer;

        public static IPermissions Current { get; } = new PermissionsImplementation();

        /// <summary>What the user answers when asked; setting it forgets earlier answers, as a reinstall does.</summary>
        public static PermissionStatus? Answer
        {
            get { return answer; }
            set
            {
                answer = value;
                PermissionsImplementation.Forget();
            }
        }
    }

    class PermissionsImplementation : IPermissions
    {
        static readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        internal static void Forget()
        {
            lock (statuses)
                statuses.Clear();
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (statuses)
                return Task.FromResult(statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var answer = CrossPermissions.Answer ?? (string.Equals(Environment.GetEnvironmentVariable("DEVICE_LOCATION_PERMISSION"), "denied",
                StringComparison.OrdinalIgnoreCase) ? PermissionStatus.Denied : PermissionStatus.Granted);
            var results = new Dictionary<Permission, PermissionStatus>();
            lock (statuses)
                foreach (var permission in permissions)
                {
                    if (!statuses.TryGetValue(permission, out var status) || status != PermissionStatus.Granted)
                        statuses[permission] = status = answer;
                    results[permission] = status;
                }
            return Task.FromResult(results);
        }
    }
}
