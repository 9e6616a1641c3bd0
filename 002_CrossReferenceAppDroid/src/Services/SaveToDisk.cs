/*
 * Writes the given bytes to one fixed PDF file in the documents folder and returns its path, so
 * each call replaces the previous file.
 */
using System.IO;
using CrossReferenceApp.Services;

[assembly: Xamarin.Forms.Dependency(typeof(CrossReferenceApp.Droid.Services.SaveToDisk))]
namespace CrossReferenceApp.Droid.Services
{
    public class SaveToDisk: ISaveToDisk
    {
        public string SaveFile(byte[] bytes)
        {
            var target = new FileHelper().GetLocalFilePath("LORBEFEN_Catalog.pdf");
            if (File.Exists(target))
            {
                File.Delete(target);
            }
            File.WriteAllBytes(target, bytes);
            return target;
        }
    }
}
