using System;
using System.Globalization;
using Xamarin.Forms;

namespace FamilyTree.Converters
{
    /// <summary>
    /// True when the bound user id is the signed-in user, so only an admin sees the admin buttons.
    /// </summary>
    public class UserIdToMembersButtonVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int userId && userId == LoginUser.CurrentUser;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
