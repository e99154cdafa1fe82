namespace DalneTec.SST.Common
{
	#region using directives
	using System;
	using System.Xml;
	using System.Xml.Serialization;
	using System.CodeDom.Compiler;
	#endregion

	
	/// <summary>
	/// Tag status type 
    /// </summary>
	[GeneratedCode(@"System.Xml", @"4.0.30319.18060")]
	[Serializable()]
	public enum LogTagStatusType
	{
		
		[XmlEnum(@"StatusTag")]StatusTag,
		
		[XmlEnum(@"DataTag")]DataTag,
		
		[XmlEnum(@"CachedTag")]CachedTag
	}
}
