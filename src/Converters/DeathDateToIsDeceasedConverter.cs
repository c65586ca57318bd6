/*
 * Binds a death date to a deceased flag: a boxed DateTime gives true, while null or any other
 * value gives false, and converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FamilyTree.Converters
{
    /// <summary>
    /// A death date means the person is deceased.
    /// </summary>
    public class DeathDateToIsDeceasedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
