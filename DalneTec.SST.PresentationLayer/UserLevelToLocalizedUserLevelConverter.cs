/*
 * Translates between invariant user-level names and their localized resource strings in both
 * directions, so the bound value stays language-neutral while the view shows translated text.
 */
using System;
using DalneTec.SST.PresentationLayer.Resources;
using System.Windows.Data;
using System.Globalization;

namespace DalneTec.SST.PresentationLayer
{
	public class UserLevelToLocalizedUserLevelConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var val = value as string;
			var ret = "";

			// Unrecognised values pass through unchanged rather than becoming empty, so a null or
			// unknown name reaches the display as it is.
			if( val == "Guest" ) ret = SolutionRunTimeStrings.UserLevel_Guest;
			else if( val == "Operator" ) ret = SolutionRunTimeStrings.UserLevel_Operator;
			else if( val == "Supervisor" ) ret = SolutionRunTimeStrings.UserLevel_Supervisor;
			else if( val == "PlantEngineer" ) ret = SolutionRunTimeStrings.UserLevel_PlantEngineer;
			else if( val == "Administrator" ) ret = SolutionRunTimeStrings.UserLevel_Administrator;
			else ret = val;

			return ret;
		}
		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			string ret = "";
			var localizedLevel = value as string;

			// This mirrors Convert: the localized guest string maps back to Guest. Text that
			// matches no resource, such as a value Convert passed through, is returned unchanged,
			// so unknown names round-trip.
			if( localizedLevel == SolutionRunTimeStrings.UserLevel_Guest ) ret = "Guest";
			else if( localizedLevel == SolutionRunTimeStrings.UserLevel_Operator ) ret = "Operator";
			else if( localizedLevel == SolutionRunTimeStrings.UserLevel_Supervisor ) ret = "Supervisor";
			else if( localizedLevel == SolutionRunTimeStrings.UserLevel_PlantEngineer ) ret = "PlantEngineer";
			else if( localizedLevel == SolutionRunTimeStrings.UserLevel_Administrator ) ret = "Administrator";
			else ret = localizedLevel;

			return ret;
		}
	}
}
