namespace DalneTec.SST.Common
{
	#region using directives
	using System;
	#endregion

	
	/// <summary>
	/// Video source of a video display control (its CameraType, as int)
	/// </summary>
	[Serializable()]
	public enum VideoSourceType
	{
		Commoncamera
	}
}
