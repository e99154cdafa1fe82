namespace DalneTec.SST.Common
{
	#region using directives
	using System;
	#endregion

	
	/// <summary>
	/// Product a solution belongs to (SolutionConfig.SolutionProductKey)
	/// </summary>
	[Serializable()]
	public enum ProductKeys
	{
		SST,
		
		FixedSpotThermometers,
		
		Portables,
		
		CalibrationServices,
		
		LineScanning,
		
		ProcessImaging,
		
		CombustionEmissionMonitoring
	}
}
