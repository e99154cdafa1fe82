namespace DalneTec.SST.Common
{
	#region using directives
	using System;
	using System.Xml;
	using System.Xml.Serialization;
	using System.CodeDom.Compiler;
	#endregion

	
	/// <summary>
	/// Specifies Master or Slave tag(s)
    /// </summary>
	[GeneratedCode(@"System.Xml", @"4.0.30319.233")]
	[Serializable()]
	public enum DataServerModeType
	{
		
		[XmlEnum(@"Master")]Master,
		
		[XmlEnum(@"Slave")]Slave
	}
}
