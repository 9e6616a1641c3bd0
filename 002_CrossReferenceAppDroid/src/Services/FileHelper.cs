/*
 * Maps a file name to a path in the app's private documents folder, resolved through
 * SpecialFolder.MyDocuments.
 */
using System;
using System.IO;
using CrossReferenceApp.Services;

[assembly: Xamarin.Forms.Dependency(typeof(CrossReferenceApp.Droid.Services.FileHelper))]
namespace CrossReferenceApp.Droid.Services
{
    public class FileHelper : IFileHelper
    {
        public string GetLocalFilePath(string filename)
        {
            string basePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            // If filename is itself a rooted path, Path.Combine returns it unchanged.
            return Path.Combine(basePath, filename);
        }
    }
}
