using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using DalneTec.SST.Common;
using DalneTec.SST.Common.Settings;
using DalneTec.SST.PresentationLayer;
using DataLoggerModule;
using TagServerModule;
using Xunit;

namespace DalneTec.SST.Tests
{
    /// <summary>
    /// The runtime starts the modules through the PsExec stand-in and waits for each, as
    /// InitilaizationWindow.LoadModules does, and shuts them down as UninitializationWindow does.
    /// </summary>
    [Collection("Solution")]
    public class ModuleStartTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        private readonly RunTimeViewModel _viewModel = RunTimeViewModel.GetInstance();

        [DllImport("libc")]
        private static extern int chmod(string path, int mode);

        public ModuleStartTests()
        {
            CommonDocumentTests.CopyExampleSolution();
            SolutionConfig.SolutionPath = Path.Combine("C:\\SoftwareSolutionToolkit", "Demo", "Demo.cfg");
            SolutionConfig.LoadSolutionConfiguration();
            // Mono starts C:\SoftwareSolutionToolkit/Demo/PsExecTool\PsExec.exe when that name is
            // an executable file and, with its backslashes as folders, an assembly.
            string psExec = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PsExec.exe");
            string path = Path.Combine("C:\\SoftwareSolutionToolkit", "Demo", "PsExecTool\\PsExec.exe");
            File.Copy(psExec, path, true);
            chmod(path, Convert.ToInt32("755", 8));
            Directory.CreateDirectory(Path.GetDirectoryName(path.Replace('\\', '/')));
            File.Copy(psExec, path.Replace('\\', '/'), true);
            _viewModel.SystemStateServerBroker.RunSystemStateServer();
        }

        public void Dispose()
        {
            _viewModel.SystemStateServerBroker.StopSystemStateServer();
            CommonDocumentTests.DeleteExampleSolution();
            // Off Windows the copy with folders for backslashes is a folder of its own.
            if (Directory.Exists("C:/SoftwareSolutionToolkit/Demo"))
                Directory.Delete("C:/SoftwareSolutionToolkit/Demo", true);
        }

        private static bool Listens(string address)
        {
            Uri uri = new Uri(address);
            try
            {
                new TcpClient(uri.Host, uri.Port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static bool Returns(ThreadStart action)
        {
            Thread thread = new Thread(action);
            thread.IsBackground = true;
            thread.Start();
            return thread.Join(Timeout);
        }

        [Fact]
        public void ModulesStartOneAfterTheOtherAndEndOnShutdown()
        {
            // The runtime names a module by its own path less 75 characters, followed by AssemblyName.
            // xunit runs it from a shadow copy, so AssemblyName climbs from there to this folder.
            string runTime = typeof(RunTimeViewModel).Assembly.Location;
            string folder = Path.GetDirectoryName(runTime) + "/";
            string climb = folder.Substring(runTime.Length - 75) + string.Concat(Enumerable.Repeat("../", folder.Count(c => c == '/') - 1));
            foreach (string module in new[] { "TagServerModule.exe", "DataLoggerModule.exe" })
            {
                InitializationConfigurationModule application = new InitializationConfigurationModule();
                application.AssemblyName = climb + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, module).Substring(1);
                _viewModel.SystemStateServerBroker.ResetClientInitializationCompletedEvent();

                // Under Mono there is no user32 FindWindow, with which StartApplication hides the
                // module's window after starting PsExec, so it ends there.
                Assert.Throws<EntryPointNotFoundException>(() => _viewModel.StartApplication(application));

                Assert.True(Returns(_viewModel.SystemStateServerBroker.WaitOnClientInitializationCompletedEvent));
            }
            Assert.True(Listens(TagServerHost.Address));
            Assert.True(Listens(DataLoggerHost.Address));

            Stopwatch shutdown = Stopwatch.StartNew();
            Assert.True(Returns(() => _viewModel.SystemStateServerBroker.UninitializeClients(TimeSpan.FromSeconds(10))));
            Assert.True(shutdown.Elapsed < TimeSpan.FromSeconds(5));
            while ((Listens(TagServerHost.Address) || Listens(DataLoggerHost.Address)) && shutdown.Elapsed < Timeout)
            {
                Thread.Sleep(100);
            }
            Assert.False(Listens(TagServerHost.Address) || Listens(DataLoggerHost.Address));
        }
    }
}
