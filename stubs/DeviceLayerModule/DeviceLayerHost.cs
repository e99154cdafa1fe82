// Stand-in for the device layer: drives no devices. Through the tag server (TagObserver) it keeps
// the connected devices in memory, answers the DLCmd commands and the per-device configuration tags,
// and publishes the connected devices as DLCDIL and the devices of DiscoveredDevices.xml as DLDDIL.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DalneTec.SST.Common;
using DalneTec.SST.DataLayer;

namespace DeviceLayerModule
{
    public class DeviceLayerHost
    {
        public const string TagServerAddress = Constants.UrlStart + Constants.TagServerIP + "/" + Constants.TcpServiceEndPoint;
        private const string LoadConfiguration = "_LoadConfiguration";
        private const string SaveConfiguration = "_SaveConfiguration";
        // The devices on the network: a DeviceInformationList XML file beside the program.
        public static readonly string DiscoveredDevicesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DiscoveredDevices.xml");
        private readonly object _lock = new object();
        private readonly TagObserver _tagObserver = new TagObserver();
        private readonly DeviceInformationList _devices = new DeviceInformationList();
        private Task _handling = Task.CompletedTask;

        /// <summary>
        /// Connects to the tag server and registers for DLCmd; false without a tag server.
        /// </summary>
        public bool Start()
        {
            if (!_tagObserver.Initialize("DeviceLayerModule"))
            {
                return false;
            }
            _tagObserver.SubscribeForDataChnaged(OnTagValue);
            _tagObserver.RegisterForTag("DLCmd");
            return true;
        }

        public void Stop()
        {
            _tagObserver.Uninitialize();
        }

        /// <summary>
        /// Values arrive on the tag server's callback thread, which must be free while their handling
        /// calls the tag server (Mono waits for the reply on it), so they are handled in order on a
        /// task of their own.
        /// </summary>
        private void OnTagValue(string tagId, string value)
        {
            lock (_lock)
            {
                _handling = _handling.ContinueWith(t => Handle(tagId, value));
            }
        }

        private void Handle(string tagId, string value)
        {
            if (tagId == "DLCmd")
            {
                OnCommand(value);
            }
            else if (tagId.EndsWith(LoadConfiguration))
            {
                Load(value, tagId.Substring(0, tagId.Length - LoadConfiguration.Length));
                PublishConnected();
            }
            else if (tagId.EndsWith(SaveConfiguration))
            {
                Save(value, tagId.Substring(0, tagId.Length - SaveConfiguration.Length));
            }
        }

        private void OnCommand(string command)
        {
            if (command == "SD")
            {
                DeviceInformationList discovered = File.Exists(DiscoveredDevicesFile) ? DeviceInformationList.FromString(File.ReadAllText(DiscoveredDevicesFile)) : new DeviceInformationList();
                _tagObserver.WriteTagValue("DLDDIL", discovered.ToString());
                return;
            }
            if (command.StartsWith("AD:"))
            {
                Set(DeviceInformation.Deserialize(command.Substring(3)));
            }
            else if (command.StartsWith("RD:"))
            {
                foreach (string name in command.Substring(3).Split(','))
                {
                    foreach (DeviceInformation device in _devices.Where(d => d.Name == name).ToList())
                    {
                        _devices.Remove(device);
                    }
                }
            }
            else if (command.StartsWith("CD:"))
            {
                _devices.Clear();
                foreach (DeviceInformation device in DeviceInformationList.FromString(command.Substring(3)))
                {
                    Set(device);
                }
            }
            else if (command == "SADC")
            {
                string folder = _tagObserver.ReadTagValue("DLPath");
                foreach (DeviceInformation device in _devices)
                {
                    device.SaveToFile(Path.Combine(folder, device.Name + ".xml"));
                }
            }
            else if (command == "LADC")
            {
                // The path names one of the files Save All wrote: every .xml file in its folder is loaded.
                foreach (string file in Directory.GetFiles(Path.GetDirectoryName(_tagObserver.ReadTagValue("DLPath")), "*.xml"))
                {
                    Set(DeviceInformation.LoadFromFile(file));
                }
            }
            else if (command.StartsWith("SDC:"))
            {
                Save(_tagObserver.ReadTagValue("DLPath"), command.Substring(4));
            }
            else if (command.StartsWith("LDC:"))
            {
                Load(_tagObserver.ReadTagValue("DLPath"), command.Substring(4));
            }
            PublishConnected();
        }

        /// <summary>
        /// Replaces the connected device of the same name, or adds it, and registers for its
        /// configuration tags.
        /// </summary>
        private void Set(DeviceInformation device)
        {
            DeviceInformation existing = _devices.FirstOrDefault(d => d.Name == device.Name);
            if (existing != null)
            {
                _devices[_devices.IndexOf(existing)] = device;
            }
            else
            {
                _devices.Add(device);
            }
            _tagObserver.RegisterForTag(device.Name + LoadConfiguration);
            _tagObserver.RegisterForTag(device.Name + SaveConfiguration);
        }

        /// <summary>
        /// The device's configuration from the file becomes the named device's.
        /// </summary>
        private void Load(string path, string name)
        {
            DeviceInformation device = DeviceInformation.LoadFromFile(path);
            device.Name = name;
            Set(device);
        }

        private void Save(string path, string name)
        {
            foreach (DeviceInformation device in _devices.Where(d => d.Name == name))
            {
                device.SaveToFile(path);
            }
        }

        private void PublishConnected()
        {
            _tagObserver.WriteTagValue("DLCDIL", _devices.ToString());
        }
    }
}
