/*
 * Service contract for dialing a given phone number string.
 */
namespace CrossReferenceApp.Services
{
    public interface IDialService
    {
        void DialNumber(string number);

    }
}
