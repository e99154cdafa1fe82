namespace DalneTec.SST.Common.Settings
{
    #region using directives
    using System.Collections.Generic;
    using System.Xml.Serialization;
    #endregion

    /// <summary>
    /// The open solution: read from and written back to its .cfg file at SolutionPath.
    /// </summary>
    public static class SolutionConfig
    {
        static SolutionConfig()
        {
            SolutionWindows = new List<SbWindow>();
        }

        /// <summary>
        /// Gets / Sets the path of the .cfg file.
        /// </summary>
        public static string SolutionPath { get; set; }

        public static string SolutionName { get; set; }

        public static string SolutionVersion { get; set; }

        /// <summary>
        /// Gets / Sets the name of a ProductKeys member.
        /// </summary>
        public static string SolutionProductKey { get; set; }

        public static string CopyrightYear { get; set; }

        public static bool LicenseRequired { get; set; }

        /// <summary>
        /// Gets / Sets the views; the first one is the main window.
        /// </summary>
        public static List<SbWindow> SolutionWindows { get; set; }

        /// <summary>
        /// Gets / Sets whether the trial has expired (set by the runtime, not saved).
        /// </summary>
        public static bool IsTrialExpired { get; set; }

        /// <summary>
        /// Reads the .cfg file at SolutionPath.
        /// </summary>
        public static void LoadSolutionConfiguration()
        {
            SolutionConfiguration configuration = SolutionConfiguration.LoadFromFile(SolutionPath);
            SolutionName = configuration.SolutionName;
            SolutionVersion = configuration.SolutionVersion;
            SolutionProductKey = configuration.SolutionProductKey;
            CopyrightYear = configuration.CopyrightYear;
            LicenseRequired = configuration.LicenseRequired;
            SolutionWindows = configuration.Window;
        }

        /// <summary>
        /// Writes the solution back to the .cfg file at SolutionPath.
        /// </summary>
        public static void SaveSolutionConfiguration()
        {
            SolutionConfiguration configuration = new SolutionConfiguration();
            configuration.SolutionName = SolutionName;
            configuration.SolutionVersion = SolutionVersion;
            configuration.SolutionProductKey = SolutionProductKey;
            configuration.CopyrightYear = CopyrightYear;
            configuration.LicenseRequired = LicenseRequired;
            configuration.Window = SolutionWindows;
            configuration.SaveToFile(SolutionPath);
        }
    }

    /// <summary>
    /// The XML of a .cfg file.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class SolutionConfiguration : EntityBase<SolutionConfiguration>
    {
        public SolutionConfiguration()
        {
            Window = new List<SbWindow>();
        }

        [XmlAttribute]
        public string SolutionName { get; set; }

        [XmlAttribute]
        public string SolutionVersion { get; set; }

        [XmlAttribute]
        public string SolutionProductKey { get; set; }

        [XmlAttribute]
        public string CopyrightYear { get; set; }

        [XmlAttribute]
        public bool LicenseRequired { get; set; }

        [XmlElement("Window")]
        public List<SbWindow> Window { get; set; }
    }
}
