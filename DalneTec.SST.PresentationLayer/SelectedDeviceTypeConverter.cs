using System;
using System.Windows.Data;
using DalneTec.SST.PresentationLayer.Resources;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Turns a stored device type name into the label AvailableDeviceTypesConverter shows for it,
    /// and a label chosen in the type combo back into the name.
    /// </summary>
    public class SelectedDeviceTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value.ToString() == "SSTCamera")
                return SolutionRunTimeStrings.Camera;
            else if (value != null && value.ToString() == "System5")
                return "Spot";
            else
                return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The localized camera label gives "SSTCamera" and "Spot" gives "System5"; all other
            // labels are the names themselves.
            if (value != null && value.ToString() == SolutionRunTimeStrings.Camera)
                return "SSTCamera";
            else if (value != null && value.ToString() == "Spot")
                return "System5";
            else
                return value;
        }
    }
}
