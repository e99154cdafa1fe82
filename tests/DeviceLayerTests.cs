using System;
using System.Collections.Concurrent;
using DalneTec.SST.Common;
using DalneTec.SST.DataLayer;
using DeviceLayerModule;
using TagServerModule;
using Xunit;

namespace DalneTec.SST.Tests
{
    /// <summary>
    /// The device layer stand-in answering the runtime's DLCmd commands through the tag server stand-in.
    /// </summary>
    [Collection("Services")]
    public class DeviceLayerTests : IDisposable
    {
        private readonly TagServerHost _tagServer = new TagServerHost();
        private readonly DeviceLayerHost _deviceLayer = new DeviceLayerHost();
        private readonly TagObserver _runtime = new TagObserver();

        /// <summary>
        /// The tag server starts first, since the device layer and the runtime talk through it.
        /// Dispose stops them in reverse order.
        /// </summary>
        public DeviceLayerTests()
        {
            _tagServer.Start();
            Assert.True(_deviceLayer.Start());
            Assert.True(_runtime.Initialize("SST_PresentationLayer"));
        }

        public void Dispose()
        {
            _runtime.Uninitialize();
            _deviceLayer.Stop();
            _tagServer.Stop();
        }

        [Fact]
        public void AddedDeviceIsPublishedAsConnected()
        {
            BlockingCollection<string> connected = new BlockingCollection<string>();
            // Subscribed and registered before the command is sent, so the published list cannot
            // be missed.
            _runtime.SubscribeForDataChnaged((id, value) => connected.Add(value));
            _runtime.RegisterForTag("DLCDIL");
            DeviceInformation device = new DeviceInformation { Name = "Spot1", Type = "System5", IpAddress = "192.168.0.10", OperationalMode = "Master" };

            _runtime.WriteTagValue("DLCmd", "AD:" + device.ToString());

            string list;
            // The 10 second wait makes a missing answer fail the test instead of hanging it.
            Assert.True(connected.TryTake(out list, TimeSpan.FromSeconds(10)));
            DeviceInformation published = Assert.Single(DeviceInformationList.FromString(list));
            Assert.Equal("Spot1", published.Name);
            Assert.Equal("192.168.0.10", published.IpAddress);
        }
    }
}
