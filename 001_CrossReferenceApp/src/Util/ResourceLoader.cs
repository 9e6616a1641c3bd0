/*
 * Loads a whole manifest resource of the given assembly into a byte array, matching on the end of
 * the resource name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CrossReferenceApp.Util
{
    public static class ResourceLoader
    {
        /// <summary>
        /// Reads the embedded resource whose name ends with resourceFileName, e.g. "Catalog.pdf"
        /// finds "CrossReferenceApp.Catalog.pdf".
        /// </summary>
        public static byte[] GetEmbeddedResourceBytes(Assembly assembly, string resourceFileName)
        {
            // First throws InvalidOperationException when no name matches. When several match, the
            // first in manifest order wins, so a short suffix can select another resource.
            var resourceName = assembly.GetManifestResourceNames().First(s => s.EndsWith(resourceFileName, StringComparison.OrdinalIgnoreCase));
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var memory = new MemoryStream())
            {
                // Copies the full stream into memory, so the whole resource is held at once.
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
