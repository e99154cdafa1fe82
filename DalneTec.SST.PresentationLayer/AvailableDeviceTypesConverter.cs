/*
 * Filters a collection of device types down to the available ones and turns each into a display
 * string, returning them as a list; converting back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using DalneTec.SST.Common;
using DalneTec.SST.PresentationLayer.Resources;

namespace DalneTec.SST.PresentationLayer
{
    public class AvailableDeviceTypesConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            List<string> tempResult = new List<string>();

            // Any other input, including null, yields an empty list rather than null, so the
            // caller always receives a list.
            if (value != null && value is ObservableCollection<DeviceTypeType>)
            {

                ObservableCollection<DeviceTypeType> tempDeviceTypes = value as ObservableCollection<DeviceTypeType>;

                foreach (DeviceTypeType item in tempDeviceTypes)
                {
                    if (item.IsAvailable)
                    {
                        // Two names are replaced with display text ("SSTCamera" by the resource
                        // Camera string, "System5" by "Spot"); all other names pass through
                        // unchanged, in collection order, with duplicates kept.
                        if (item.Name == "SSTCamera")
                            tempResult.Add(SolutionRunTimeStrings.Camera);
                        else if (item.Name == "System5")
                            tempResult.Add("Spot");
                        else
                            tempResult.Add(item.Name);
                    }
                }
            }
            return tempResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
