/*
 * Contract saving a byte array and returning a string result.
 */
namespace CrossReferenceApp.Services
{
    public interface ISaveToDisk
    {
        string SaveFile(byte[] bytes);
    }
}
