/*
 * Contract exposing one read-only flag, BorderlessPhone, supplied per device.
 */
namespace CrossReferenceApp.Services
{
    public interface IiPhoneDevice
    {
        bool BorderlessPhone { get; }
    }
}
