/*
 * Turns a bound byte array into an image source that reads the bytes through a memory stream; any
 * value that is not a byte array yields null, and converting back throws.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace FamilyTree.Converters
{
    public class ByteImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var image = value as byte[];
            if (image == null)
            {
                return null;
            }

            // The lambda builds a fresh stream over the same array on every call.
            return ImageSource.FromStream(() => new MemoryStream(image));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
