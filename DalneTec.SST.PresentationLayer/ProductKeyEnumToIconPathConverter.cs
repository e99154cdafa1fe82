/*
 * Maps a ProductKeys value to the path of its .ico icon in the SolutionRunTime assembly's
 * resources and returns it as a string; it follows the banner converter case for case, with
 * different files.
 */
using System;
using System.Windows.Data;
using DalneTec.SST.Common;

namespace DalneTec.SST.PresentationLayer
{
    public class ProductKeyEnumToIconPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starting from the SST icon means that null, or any ProductKeys value with no case,
            // still gets a path, so the converter never returns null.
            String tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/PKSST.ico";

            if (value != null)
            {
                // This is an unboxing cast, so a value of an unrelated type, such as a string,
                // throws InvalidCastException instead of keeping the default.
                ProductKeys tempType = (ProductKeys)value;

                switch (tempType)
                {
                    // This case reassigns the default path, so SST and unmatched values share one
                    // icon.
                    case ProductKeys.SST:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/PKSST.ico";
                        break;
                    // Icon file names are PK plus the key name, except FixedSpotThermometers,
                    // whose file drops the final s; a key added to both converters needs its own
                    // case in each.
                    case ProductKeys.FixedSpotThermometers:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/PKFixedSpotThermometer.ico";
                        break;
                    case ProductKeys.Portables:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/PKPortables.ico";
                        break;
                    case ProductKeys.CalibrationServices:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/PKCalibrationServices.ico";
                        break;
                    case ProductKeys.LineScanning:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/PKLineScanning.ico";
                        break;
                    case ProductKeys.ProcessImaging:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/PKProcessImaging.ico";
                        break;
                    case ProductKeys.CombustionEmissionMonitoring:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/PKCombustionEmissionMonitoring.ico";
                        break;
                }
            }
            return tempPath;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
