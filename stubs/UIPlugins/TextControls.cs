// Stand-in for the UI plug-in controls: the single-tag controls Label, Button and DisplayControl
// (text blocks), TextBox and IPAddress (text boxes) and CheckBox. The runtime sets and reads the
// property the plug-in configuration names (BindedProperty: Text or IsChecked) and the members below.
using DalneTec.SST.Common;

namespace UIPlugins
{
    /// <summary>
    /// A text block with the members the runtime reads from every plug-in control. The runtime reads
    /// TagBinding of every bound control on the tag server's thread, so it is a plain property.
    /// </summary>
    public class PluginText : System.Windows.Controls.TextBlock
    {
        public TagType TagBinding { get; set; } = new TagType();

        public string Event { get; set; } = "";

        public string EventAction { get; set; } = "";
    }

    /// <summary>Shows its tag's value.</summary>
    public class Label : PluginText
    {
    }

    /// <summary>Never bound; a view's language entry "Name_Text" gives its caption.</summary>
    public class Button : PluginText
    {
    }

    /// <summary>Takes the place of a designer StackPanel; shows its tag's value if bound.</summary>
    public class DisplayControl : PluginText
    {
    }

    /// <summary>
    /// A text box that shows its tag's value; by default Enter writes the text to the tag (KeyEnter, Set).
    /// </summary>
    public class PluginTextBox : System.Windows.Controls.TextBox
    {
        public TagType TagBinding { get; set; } = new TagType();

        public string Event { get; set; } = "KeyEnter";

        public string EventAction { get; set; } = "Set";
    }

    public class TextBox : PluginTextBox
    {
    }

    public class IPAddress : PluginTextBox
    {
    }

    /// <summary>Checked from its tag's True/False; the runtime writes IsChecked back.</summary>
    public class CheckBox : System.Windows.Controls.CheckBox
    {
        public TagType TagBinding { get; set; } = new TagType();

        public string Event { get; set; } = "";

        public string EventAction { get; set; } = "";
    }
}
