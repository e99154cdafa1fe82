/*
 * Maps invariant user-level names to list positions 0 to 4 and back, with Guest at 0 and
 * Administrator at 4.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace DalneTec.SST.PresentationLayer
{
	public class UserLevelToIndexConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{

			var val = value as string;
			// Any other string, or a value that is not a string, falls through to 10, which is
			// outside the 0 to 4 range.
			var ret = 10;

			if( val == "Guest" ) ret = 0;
			else if( val == "Operator" ) ret = 1;
			else if( val == "Supervisor" ) ret = 2;
			else if( val == "PlantEngineer" ) ret = 3;
			else if( val == "Administrator" ) ret = 4;

			return ret;
		}
		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// This is an unboxing cast, so a value that is not a boxed int throws, and integers
			// outside 0 to 4 give an empty string.
			int val = ( int )value;
			var ret = "";

			if( val == 0 ) ret = "Guest";
			else if( val == 1 ) ret = "Operator";
			else if( val == 2 ) ret = "Supervisor";
			else if( val == 3 ) ret = "PlantEngineer";
			else if( val == 4 ) ret = "Administrator";

			return ret;
		}
	}
}
