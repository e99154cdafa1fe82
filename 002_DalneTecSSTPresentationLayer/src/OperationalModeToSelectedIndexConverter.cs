using System;
using System.Windows.Data;
using DalneTec.SST.Common;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Turns the position chosen in the operational mode combo back into the mode name; the combo
    /// lists the DeviceServerModeType values in their order (Master, Slave).
    /// </summary>
    public class OperationalModeToSelectedIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws unless the value is a boxed int: 0 gives "Master" and 1 gives "Slave".
            return ((DeviceServerModeType)(int)value).ToString();
        }
    }
}
