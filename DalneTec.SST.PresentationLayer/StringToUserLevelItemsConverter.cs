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
			UserLevelEnum selLev;
			// If parsing fails, selLev keeps the default enum value, whose integer is 0, so only
			// Operator is offered.
			Enum.TryParse( value as string, out selLev );
			List<string> items = new List<string>();
			// Guest is never offered. Each level n from 0 to 3 yields n+1 items, so 2 gives
			// Operator, Supervisor and PlantEngineer. A negative value yields an empty list.
			if( ( int ) selLev >= 0 ) items.Add( SolutionRunTimeStrings.UserLevel_Operator );
			if( ( int ) selLev >= 1 ) items.Add( SolutionRunTimeStrings.UserLevel_Supervisor );
			if( ( int ) selLev >= 2 ) items.Add( SolutionRunTimeStrings.UserLevel_PlantEngineer );
			if( ( int ) selLev >= 3 ) items.Add( SolutionRunTimeStrings.UserLevel_Administrator );
			return items;
		}
		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			string ret = "";
			var uil = value as string;

			// Guest has no branch, matching the list built above; unknown labels give an empty
			// string.
			if( uil == SolutionRunTimeStrings.UserLevel_Operator ) ret = ( "Operator" );
			else if( uil == SolutionRunTimeStrings.UserLevel_Supervisor ) ret = ( "Supervisor" );
			else if( uil == SolutionRunTimeStrings.UserLevel_PlantEngineer ) ret = ( "PlantEngineer" );
			else if( uil == SolutionRunTimeStrings.UserLevel_Administrator ) ret = ( "Administrator" );

			return ret;
		}
	}
}
