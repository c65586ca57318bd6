/*
 * Declares printing of an image or PDF from a stream or byte array, each returning a bool.
 */
using System.IO;

namespace FamilyTree
{
    public interface IPrintService
    {
        bool PrintImage(Stream img);
        bool PrintPdfFile(Stream file);
        bool PrintImageFromByteArray(byte[] byteImage);
    }
}
