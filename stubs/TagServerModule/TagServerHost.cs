// Stand-in for the tag server module: hosts ITagServer (duplex) on the tag server address, keeps
// tags and their values in memory, and notifies every client registered for a tag of each write.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using DalneTec.SST.Common;

namespace TagServerModule
{
    /// <summary>
    /// Keeps tag descriptions, values and client registrations in memory behind one lock, and
    /// serves them as a single instance over a net.tcp duplex endpoint, so every session shares the
    /// same state. A write stores the value, copies the tag's registered callbacks under the lock,
    /// and then calls each one outside the lock, so a slow or vanished client does not block other
    /// calls. RegisterForTag returns the current value, which is null until a value has been
    /// written.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class TagServerHost : ITagServer
    {
        public const string Address = Constants.UrlStart + Constants.TagServerIP + "/" + Constants.TcpServiceEndPoint;
        private readonly object _lock = new object();
        private readonly List<TagType> _tags = new List<TagType>();
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        // Registered clients of each tag, by session.
        private readonly Dictionary<string, Dictionary<string, ITagServerCallback>> _registrations = new Dictionary<string, Dictionary<string, ITagServerCallback>>();
        private ServiceHost _serviceHost;

        public void Start()
        {
            _serviceHost = new ServiceHost(this);
            _serviceHost.AddServiceEndpoint(typeof(ITagServer), new NetTcpBinding { ReceiveTimeout = TimeSpan.MaxValue }, Address);
            _serviceHost.Open();
        }

        public void Stop()
        {
            _serviceHost.Abort();
        }

        public Guid Authenticate(string userName, string password)
        {
            return Guid.NewGuid();
        }

        public void Bye()
        {
            lock (_lock)
            {
                foreach (Dictionary<string, ITagServerCallback> clients in _registrations.Values)
                {
                    clients.Remove(OperationContext.Current.SessionId);
                }
            }
        }

        public void AddTag(string tagXml)
        {
            TagType tag = TagType.Deserialize(tagXml);
            lock (_lock)
            {
                _tags.RemoveAll(t => t.Id == tag.Id);
                _tags.Add(tag);
            }
        }

        public void RemoveTag(string tagId)
        {
            lock (_lock)
            {
                _tags.RemoveAll(t => t.Id == tagId);
            }
        }

        /// <summary>
        /// Replaces the description of the tag with the TagType XML given as value.
        /// </summary>
        public void UpdateTag(string tagId, string value)
        {
            RemoveTag(tagId);
            AddTag(value);
        }

        public string GetAllTags()
        {
            TagConfiguration tags = new TagConfiguration();
            lock (_lock)
            {
                foreach (TagType tag in _tags)
                {
                    tags.Tag.Add(tag);
                }
            }
            return tags.Serialize();
        }

        public string RegisterForTag(string tagId)
        {
            lock (_lock)
            {
                if (!_registrations.ContainsKey(tagId))
                {
                    _registrations[tagId] = new Dictionary<string, ITagServerCallback>();
                }
                _registrations[tagId][OperationContext.Current.SessionId] = OperationContext.Current.GetCallbackChannel<ITagServerCallback>();
            }
            return ReadTagValue(tagId);
        }

        public void UnRegisterForTag(string tagId)
        {
            lock (_lock)
            {
                if (_registrations.ContainsKey(tagId))
                {
                    _registrations[tagId].Remove(OperationContext.Current.SessionId);
                }
            }
        }

        public string ReadTagValue(string tagId)
        {
            lock (_lock)
            {
                string value;
                _values.TryGetValue(tagId, out value);
                return value;
            }
        }

        public void WriteTagValue(string tagId, string value)
        {
            List<ITagServerCallback> clients = new List<ITagServerCallback>();
            lock (_lock)
            {
                _values[tagId] = value;
                if (_registrations.ContainsKey(tagId))
                {
                    clients.AddRange(_registrations[tagId].Values);
                }
            }
            foreach (ITagServerCallback client in clients)
            {
                try
                {
                    client.NotifyTagValue(tagId, value);
                }
                catch (CommunicationException)
                {
                    // A client that left without Bye.
                }
            }
        }

        public TagStatusType GetTagStatusType(string tagId)
        {
            lock (_lock)
            {
                TagType tag = _tags.FirstOrDefault(t => t.Id == tagId);
                return tag != null ? tag.Status : TagStatusType.DataTag;
            }
        }
    }
}
