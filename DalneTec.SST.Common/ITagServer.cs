namespace DalneTec.SST.Common
{
    #region using directives

    using System;
    using System.ServiceModel;

    #endregion

    /// <summary>
    /// Interface of Tag Server
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(ITagServerCallback))]
    public interface ITagServer
    {
        //Common For Tag server

        /// <summary>
        /// Authenticates the user and returns a session id
        /// </summary>
        [OperationContract]
        Guid Authenticate(string userName, string password);

        /// <summary>
        /// Ends the session of the current client
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Bye();

        /// <summary>
        /// Adds Tag and its description to Tag List
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AddTag(string tagXml);

        /// <summary>
        /// Removes Tag from Tag List
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RemoveTag(string tagId);

        /// <summary>
        /// Updates Tag
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UpdateTag(string tagId, string value);

        /// <summary>
        /// Gets all the tags
        /// </summary>
        [OperationContract]
        string GetAllTags();

        // Through Callback

        /// <summary>
        /// Registers the client for Tag value call back
        /// </summary>
        [OperationContract]
        string RegisterForTag(string tagId);

        /// <summary>
        /// UnRegisters the client for Tag value call back
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UnRegisterForTag(string tagId);

        /// <summary>
        /// Reads the Tag value
        /// </summary>
        [OperationContract]
        string ReadTagValue(string tagId);

        /// <summary>
        /// Writes the Tag value
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void WriteTagValue(string tagId, string value);

        /// <summary>
        /// Gets the Tag Status type
        /// </summary>
        [OperationContract]
        TagStatusType GetTagStatusType(string tagId);
    }

    /// <summary>
    ///  Tag server call back interface
    /// </summary>
    public interface ITagServerCallback
    {
        /// <summary>
        /// Notifies the Tag value
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void NotifyTagValue(string tagId, string value);

        /// <summary>
        /// Sets the Tag value
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SetTagValue(string tagId, string value, string dataType);
    }
}
