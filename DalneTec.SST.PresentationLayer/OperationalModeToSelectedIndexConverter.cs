using System;
using System.Windows.Data;
using DalneTec.SST.Common;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Turns a mode name into its position in the operational mode combo, and the position chosen
    /// back into the name; the combo lists the DeviceServerModeType values in their order (Master, Slave).
    /// </summary>
    public class OperationalModeToSelectedIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)(DeviceServerModeType)Enum.Parse(typeof(DeviceServerModeType), value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws unless the value is a boxed int: 0 gives "Master" and 1 gives "Slave".
            return ((DeviceServerModeType)(int)value).ToString();
        }
    }
}
