/*
 * Shows or hides a control by comparing a bound BindingType with ReferenceBindingType; IsReversed
 * flips the test, so one converter class covers both the show-on-match and the show-on-mismatch
 * case.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DalneTec.SST.Common;

namespace DalneTec.SST.PresentationLayer
{

    internal class ControlBindingTypeToVisibilityConverter : IValueConverter
    {
        public BindingType ReferenceBindingType { get; set; }
        public bool IsReversed { get; set; }
       

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility result = Visibility.Collapsed;

            // A null value stays Collapsed whatever IsReversed says, and a non-null value that is
            // not a BindingType fails the unboxing cast. Example: a reference equal to the value
            // gives Visible, or Collapsed when reversed.
            if (value != null)
            {

                BindingType tempBindingType = (BindingType)value;
                if (IsReversed)
                {
                    if (ReferenceBindingType != tempBindingType)
                        result = Visibility.Visible;
                }
                else
                {
                    if (ReferenceBindingType == tempBindingType)
                        result = Visibility.Visible;
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
