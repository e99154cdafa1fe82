/*
 * Maps a ProductKeys value to the path of its banner image in the SolutionRunTime assembly's
 * resources and returns it as a string; converting back is not supported.
 */
using System;
using System.Windows.Data;
using DalneTec.SST.Common;

namespace DalneTec.SST.PresentationLayer
{

    public class ProductKeyEnumToBannerPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This default is kept when the value is null or is a ProductKeys value with no case
            // below, so the converter never returns null.
            String tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/BSSTDefault.png";

            if (value != null)
            {
                // This is an unboxing cast, so a value of an unrelated type, such as a string,
                // throws InvalidCastException instead of using the default.
                ProductKeys tempType = (ProductKeys)value;

                switch (tempType)
                {
                    // This case sets the same path as the default, so SST and unmatched values
                    // show the same banner.
                    case ProductKeys.SST:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/BSSTDefault.png";
                        break;
                    // Each banner file name is the key name with a B prefix, except
                    // FixedSpotThermometers, whose file name is singular.
                    case ProductKeys.FixedSpotThermometers:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/BFixedSpotThermometer.png";
                        break;
                    case ProductKeys.Portables:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/BPortables.png";
                        break;
                    case ProductKeys.CalibrationServices:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/BCalibrationServices.png";
                        break;
                    case ProductKeys.LineScanning:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/BLineScanning.png";
                        break;
                    case ProductKeys.ProcessImaging:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/BProcessImaging.png";
                        break;
                    case ProductKeys.CombustionEmissionMonitoring:
                        tempPath = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/BCombustionEmissionMonitoring.png";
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
