namespace DalneTec.SST.Common
{
    using System.ServiceModel;

    /// <summary>
    /// Interface of Video Server
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IVideoServerCallback))]
    public interface IVideoServer
    {
        /// <summary>
        /// Test Connection
        /// </summary>
        [OperationContract]
        bool Hello();

        /// <summary>
        /// Ends the session of the current client
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Bye();

        /// <summary>
        /// Get the Video Data
        /// </summary>
        [OperationContract]
        byte[] GetVideoData();

        /// <summary>
        /// Get the temperature Array
        /// </summary>
        [OperationContract]
        double[] GetTemperatureArray();
    }

    /// <summary>
    /// Interface of Video Server Callback
    /// </summary>
    [ServiceContract]
    public interface IVideoServerCallback
    {
        /// <summary>
        /// Called by videoServer to notify the client that video data is available
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void VideoDataAvailable();
    }
}
