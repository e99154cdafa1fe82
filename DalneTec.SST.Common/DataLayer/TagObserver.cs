using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceModel;
using DalneTec.SST.Common;

namespace DalneTec.SST.DataLayer
{
    /// <summary>
    /// Client of the tag server: reads and writes tag values and passes the values of the tags it
    /// registered for to the delegate given to SubscribeForDataChnaged, on the thread that delivers
    /// them (the receivers dispatch to their UI thread themselves).
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class TagObserver : ITagServerCallback
    {
        /// <summary>
        /// Each observer announces itself as a tag with this Id prefix and its session id, named
        /// after the client, so the clients can be listed from the tag server's tags.
        /// </summary>
        private const string ClientTagPrefix = "TagObserverClient_";

        private DuplexChannelFactory<ITagServer> _tcpFactory;
        private ITagServer _tagServerProxy;
        private ObservedTagDataChangedDelegate _dataChanged;
        private string _clientTagId;

        /// <summary>
        /// Connects to the tag server; false when it can't be reached. The session stays open while
        /// no values arrive (no receive timeout).
        /// </summary>
        public bool Initialize(string clientName)
        {
            _tcpFactory = new DuplexChannelFactory<ITagServer>(new InstanceContext(this), new NetTcpBinding { ReceiveTimeout = TimeSpan.MaxValue }, new EndpointAddress(Constants.UrlStart + Constants.TagServerIP + Constants.ForwardSlash + Constants.TcpServiceEndPoint));
            try
            {
                _tagServerProxy = _tcpFactory.CreateChannel();
                Guid sessionId = _tagServerProxy.Authenticate(clientName, string.Empty);

                TagType clientTag = new TagType();
                clientTag.Id = ClientTagPrefix + sessionId;
                clientTag.TagName = clientName;
                clientTag.Status = TagStatusType.StatusTag;
                _tagServerProxy.AddTag(clientTag.Serialize());
                _clientTagId = clientTag.Id;
            }
            // .NET reports a missing server as a CommunicationException, Mono as a SocketException.
            catch (CommunicationException)
            {
                Abort();
                return false;
            }
            catch (SocketException)
            {
                Abort();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Without a tag server the runtime runs on without tags: reads give null and writes do nothing.
        /// </summary>
        private void Abort()
        {
            _tcpFactory.Abort();
            _tagServerProxy = null;
        }

        public void Uninitialize()
        {
            _tagServerProxy.RemoveTag(_clientTagId);
            _tagServerProxy.Bye();
            _tcpFactory.Close();
        }

        public void SubscribeForDataChnaged(ObservedTagDataChangedDelegate dataChanged)
        {
            _dataChanged = dataChanged;
        }

        /// <summary>
        /// TagConfiguration XML of all the tags the tag server holds.
        /// </summary>
        public string GetAllTags()
        {
            return _tagServerProxy.GetAllTags();
        }

        /// <summary>
        /// The clients of the tag server: session id to client name.
        /// </summary>
        public Dictionary<string, string> GetClientsList()
        {
            Dictionary<string, string> clients = new Dictionary<string, string>();
            foreach (TagType tag in TagConfiguration.Deserialize(GetAllTags()).Tag)
            {
                if (tag.Id.StartsWith(ClientTagPrefix))
                {
                    clients.Add(tag.Id.Substring(ClientTagPrefix.Length), tag.TagName);
                }
            }
            return clients;
        }

        /// <summary>
        /// Registers for the tag's values and returns its current value.
        /// </summary>
        public string RegisterForTag(string tagId)
        {
            return _tagServerProxy != null ? _tagServerProxy.RegisterForTag(tagId) : null;
        }

        public void UnRegisterForTag(string tagId)
        {
            if (_tagServerProxy != null)
            {
                _tagServerProxy.UnRegisterForTag(tagId);
            }
        }

        public string ReadTagValue(string tagId)
        {
            return _tagServerProxy != null ? _tagServerProxy.ReadTagValue(tagId) : null;
        }

        public void WriteTagValue(string tagId, string value)
        {
            if (_tagServerProxy != null)
            {
                _tagServerProxy.WriteTagValue(tagId, value);
            }
        }

        public void NotifyTagValue(string tagId, string value)
        {
            if (_dataChanged != null)
            {
                _dataChanged(tagId, value);
            }
        }

        public void SetTagValue(string tagId, string value, string dataType)
        {
            if (_dataChanged != null)
            {
                _dataChanged(tagId, value);
            }
        }
    }
}
