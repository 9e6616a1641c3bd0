/*
 * Contract for opening a PDF given its file path.
 */
using System;

namespace CrossReferenceApp.Services
{
    public interface IOpenPdf
    {
        void OpenPdfFile(String filePath);
    }
}
