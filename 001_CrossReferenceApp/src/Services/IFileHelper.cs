/*
 * Contract mapping a file name to a local path string.
 */
namespace CrossReferenceApp.Services
{
	public interface IFileHelper
    {
        string GetLocalFilePath(string filename);
    }
}
