// Stand-in for the device layer module's program: runs DeviceLayerHost and reports to the System
// State Server as a module. Arguments given by the runtime (<cfg path> True) are ignored.
using System;
using System.Threading;
using DalneTec.SST.Common;

namespace DeviceLayerModule
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            DeviceLayerHost host = new DeviceLayerHost();
            if (!host.Start())
            {
                Console.WriteLine("No tag server at " + DeviceLayerHost.TagServerAddress + "; start the tag server module first.");
                return;
            }
            Console.WriteLine("Device layer connected to " + DeviceLayerHost.TagServerAddress);

            SystemStateServerCallbackBroker systemStateServer = new SystemStateServerCallbackBroker();
            try
            {
                systemStateServer.Initialize();
            }
            catch (Exception)
            {
                Console.WriteLine("No System State Server; stop with Ctrl+C.");
                Thread.Sleep(Timeout.Infinite);
            }
            systemStateServer.NotifyInitializationCompletion("DeviceLayerModule");
            systemStateServer.WaitOnClientUninitializationStartEvent();
            systemStateServer.NotifyUninitializationCompletion("DeviceLayerModule");
            systemStateServer.Uninitialize();
            host.Stop();
        }
    }
}
