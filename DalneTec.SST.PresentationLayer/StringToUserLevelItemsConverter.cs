/*
 * Turns a stored user-level name into the list of localized level names a selector may offer, and
 * maps a chosen localized name back to its invariant name. Convert parses the value into
 * UserLevelEnum and adds one resource string per level it reaches, while ConvertBack compares the
 * selected text against those same resource strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using DalneTec.SST.PresentationLayer.Resources;

namespace DalneTec.SST.PresentationLayer
{
	public class StringToUserLevelItemsConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			UserLevelEnum selectedLevel;
			// If parsing fails, selectedLevel keeps the default enum value, Operator, so only
			// Operator is offered.
			Enum.TryParse( value as string, out selectedLevel );
			// Each check uses >=, so a parsed level also passes the check for every level ordered
			// below it in the enum, and the names are added in the order written.
			List<string> items = new List<string>();
			if( selectedLevel >= UserLevelEnum.Operator ) items.Add( SolutionRunTimeStrings.UserLevel_Operator );
			if( selectedLevel >= UserLevelEnum.Supervisor ) items.Add( SolutionRunTimeStrings.UserLevel_Supervisor );
			if( selectedLevel >= UserLevelEnum.PlantEngineer ) items.Add( SolutionRunTimeStrings.UserLevel_PlantEngineer );
			if( selectedLevel >= UserLevelEnum.Administrator ) items.Add( SolutionRunTimeStrings.UserLevel_Administrator );
			return items;
		}
		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// Text that matches none of the four resource strings, including the guest string,
			// which is not compared here, yields an empty string.
			string ret = "";
			var localizedLevel = value as string;

			if( localizedLevel == SolutionRunTimeStrings.UserLevel_Operator ) ret = ( "Operator" );
			else if( localizedLevel == SolutionRunTimeStrings.UserLevel_Supervisor ) ret = ( "Supervisor" );
			else if( localizedLevel == SolutionRunTimeStrings.UserLevel_PlantEngineer ) ret = ( "PlantEngineer" );
			else if( localizedLevel == SolutionRunTimeStrings.UserLevel_Administrator ) ret = ( "Administrator" );

			return ret;
		}
	}
}
