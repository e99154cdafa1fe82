namespace DalneTec.SST.Common.Settings
{
    #region using directives
    using System.Xml.Serialization;
    #endregion

    /// <summary>
    /// A view of the solution: its title, kind and the XAML that draws it.
    /// </summary>
    public class SbWindow
    {
        /// <summary>
        /// Gets / Sets the title the view is opened and matched by.
        /// </summary>
        [XmlAttribute]
        public string Title { get; set; }

        /// <summary>
        /// Gets / Sets "ApplicationArea" or "SystemArea".
        /// </summary>
        [XmlAttribute]
        public string WindowType { get; set; }

        /// <summary>
        /// Gets / Sets "Modal" or "Modeless".
        /// </summary>
        [XmlAttribute]
        public string WindowStyle { get; set; }

        /// <summary>
        /// Gets / Sets the window owner.
        /// </summary>
        [XmlAttribute]
        public string WindowOwner { get; set; }

        /// <summary>
        /// Gets / Sets "True" when the user may delete the view.
        /// </summary>
        [XmlAttribute]
        public string CanUserDeleteWindow { get; set; }

        /// <summary>
        /// Gets / Sets the XAML text of the view.
        /// </summary>
        public string UiDefinition { get; set; }
    }
}
