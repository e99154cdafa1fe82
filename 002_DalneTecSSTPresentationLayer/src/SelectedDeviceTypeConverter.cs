using System;
using System.Windows.Data;
using DalneTec.SST.PresentationLayer.Resources;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Turns a device type label chosen in the type combo back into the stored device type name;
    /// the inverse of the labels given by AvailableDeviceTypesConverter.
    /// </summary>
    public class SelectedDeviceTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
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
