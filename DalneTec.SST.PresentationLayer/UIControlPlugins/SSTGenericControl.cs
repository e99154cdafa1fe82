using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DalneTec.SST.PresentationLayer.UIControlPlugins
{
    /// <summary>
    /// Holds the place of a plugin control in a saved view. ControlType names the plugin type,
    /// whose static ConvertFromGenericSSTControl builds the control again when the view is loaded.
    /// </summary>
    public class SSTGenericControl : Control
    {
        public Type ControlType { get; set; }
    }

    /// <summary>
    /// Raised by plugin controls (TagValueSetEvent) with the tag names and the values to write.
    /// </summary>
    public delegate void ControlTagValueSetEventHandler(Dictionary<string, string> tagValues);
}
