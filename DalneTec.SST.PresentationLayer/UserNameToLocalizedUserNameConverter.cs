using System;
using DalneTec.SST.PresentationLayer.Resources;
using System.Windows.Data;
using System.Globalization;

namespace DalneTec.SST.PresentationLayer
{
	/// <summary>
	/// Shows the reserved guest account under its translated name; every other user name passes
	/// through unchanged.
	/// </summary>
	public class UserNameToLocalizedUserNameConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var val = value as string;

			if( val == "SST Guest" ) return SolutionRunTimeStrings.UserLevel_Guest;

			return val;
		}
		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			throw new NotImplementedException();
		}
	}
}
