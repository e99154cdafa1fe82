/*
 * Picks an image resource path for a device type name and falls back to a generic devices image;
 * the result is a path string, not a loaded image.
 */
using System;
using System.Windows.Data;

namespace DalneTec.SST.PresentationLayer
{

    public class DeviceTypeToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Matching uses the value's ToString text and is exact and case-sensitive, so
            // "system5" or a null value both fall through to Devices.png; an enum value matches
            // when its name equals one of the four strings.
            if (value != null && value.ToString() == "System5")
            {
                return "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/Spot.png";
            }
            else if (value != null && value.ToString() == "FTIE1000")
            {
                return "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/NIR.png";
            }
            else if (value != null && value.ToString() == "ARC")
            {
                return "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/ARC.png";
            }
            else if (value != null && value.ToString() == "ARCBorescope")
            {
                return "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/ARCBorescope.png";
            }
            else 
            {
                return "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/Devices.png";
            }
           
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
