namespace DalneTec.SST.Common
{
	#region using directives
	using System;
	using System.Xml;
	using System.Xml.Serialization;
	using System.CodeDom.Compiler;
	#endregion

	
	/// <summary>
	/// How a runtime-added control is bound: to a device, to one tag, or to a list of tags
	/// </summary>
	[GeneratedCode(@"System.Xml", @"4.0.30319.18060")]
	[Serializable()]
	public enum BindingType
	{
		
		[XmlEnum(@"Device")]Device,
		
		[XmlEnum(@"Tag")]Tag,
		
		[XmlEnum(@"MultiBind")]MultiBind
	}
}
