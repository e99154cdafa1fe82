namespace DalneTec.SST.Common
{
    /// <summary>
    /// Specifies the different color schemes
    /// </summary>
    public enum ColorScheme
    {
        /// <summary>
        /// Palette1 color scheme
        /// </summary>
        Palette1,
        /// <summary>
        /// Palette2 color scheme
        /// </summary>
        Palette2,
        /// <summary>
        /// Palette3 color scheme
        /// </summary>
        Palette3,
        /// <summary>
        /// Palette4 color scheme
        /// </summary>
        Palette4,
        /// <summary>
        /// Palette5 color scheme
        /// </summary>
        Palette5,
        /// <summary>
        /// BlackAndWhite color scheme
        /// </summary>
        BlackAndWhite,
        /// <summary>
        /// Heat color scheme
        /// </summary>
        Heat,
        /// <summary>
        /// BlueAndRed color scheme
        /// </summary>
        BlueAndRed,
        /// <summary>
        /// Earth color scheme
        /// </summary>
        Earth,
        /// <summary>
        /// RateOfChange color scheme
        /// </summary>
        RateOfChange
    };

    /// <summary>
    /// Constants class
    /// </summary>
    public static class Constants
    {
        #region App Settings

        /// <summary>
        /// Represents the server Mode
        /// </summary>
        public const string ServerMode = "Server";

        /// <summary>
        /// Represents the client Mode
        /// </summary>
        public const string ClientMode = "Client";

        /// <summary>
        /// Represents TCP URL
        /// </summary>
        public const string UrlStart = "net.tcp://";

        /// <summary>
        /// Represents "Colon"
        /// </summary>
        public const string Colon = ":";

        /// <summary>
        /// Represents "Underscore"
        /// </summary>
        public const string Underscore = "_";

        /// <summary>
        /// Represents "ForwardSlash"
        /// </summary>
        public const string ForwardSlash = @"/";

        /// <summary>
        /// Represents the TCP EndPoint Name
        /// </summary>
        public const string TcpServiceEndPoint = "TCPDataSend";

        /// <summary>
        /// Represents the SSS EndPoint Name
        /// </summary>
        public const string SystemStateServiceEndPoint = "SSSDataSend";

        /// <summary>
        /// Represents the Guest User
        /// </summary>
        public const string GuestID = "Guest";

        /// <summary>
        /// Represents the Authentication header name
        /// </summary>
        public const string AuthenticationHeader = "Service-Bound-RequestReplyHeader";

        /// <summary>
        /// Represents the common namespace
        /// </summary>
        public const string GarviZaNamespace = "http://www.vendor.example";

        /// <summary>
        /// Represents the solution root path
        /// </summary>
        public const string SolutionRootPath = @"C:\SST";

        /// <summary>
        /// Represents the XML directory path
        /// </summary>
        public const string XmlPath = @"\XML";

        public const string SystemStateServerIP = "127.0.0.1:9871";
        public const string TagServerIP = "127.0.0.1:9870";
        #endregion App Settings
        #region Exception Messages

        /// <summary>
        /// Set colors exception message
        /// </summary>
        public const string SetColours_ArgumentExceptionMessage = "The colour and index arrays must have the same length.";

        #endregion Exception Messages

    }
}
