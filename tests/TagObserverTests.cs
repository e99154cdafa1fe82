/*
 * Drives TagObserver clients against a TagServerHost started in-process on 127.0.0.1. Each test
 * starts the server, then a writer and a reader; the reader's data-changed callback feeds a
 * BlockingCollection. NextReceived takes from it with a timeout, so a missing notification fails
 * instead of hanging. Dispose uninitializes the observers still listed and stops the server only
 * if it was started. Writes and registrations are one-way calls, so tests follow them with a
 * two-way read to be sure they were handled before the next step.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using DalneTec.SST.Common;
using DalneTec.SST.DataLayer;
using TagServerModule;
using Xunit;

namespace DalneTec.SST.Tests
{
    /// <summary>
    /// TagObserver against the tag server stand-in on 127.0.0.1.
    /// </summary>
    [Collection("Services")]
    public class TagObserverTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        private readonly TagServerHost _tagServer = new TagServerHost();
        private readonly List<TagObserver> _observers = new List<TagObserver>();
        /// <summary>
        /// Filled on the reader's callback thread and drained on the test thread, hence a
        /// thread-safe blocking queue that keeps arrival order.
        /// </summary>
        private readonly BlockingCollection<KeyValuePair<string, string>> _received = new BlockingCollection<KeyValuePair<string, string>>();
        private bool _serverRunning;

        private TagObserver StartObserver(string clientName)
        {
            TagObserver observer = new TagObserver();
            // An observer joins the list only after Initialize succeeds, and only listed observers
            // are uninitialized in Dispose.
            Assert.True(observer.Initialize(clientName));
            _observers.Add(observer);
            return observer;
        }

        /// <summary>
        /// The tag server with a writer and a reader whose values land in _received.
        /// </summary>
        private void StartServerWithTwoObservers(out TagObserver writer, out TagObserver reader)
        {
            _tagServer.Start();
            _serverRunning = true;
            writer = StartObserver("Writer");
            reader = StartObserver("Reader");
            // Every (tag id, value) pair the reader is notified of is queued in the order it
            // arrives, for NextReceived.
            reader.SubscribeForDataChnaged((id, value) => _received.Add(new KeyValuePair<string, string>(id, value)));
        }

        private KeyValuePair<string, string> NextReceived()
        {
            KeyValuePair<string, string> value;
            // TryTake waits up to ten seconds, and a false result fails the test.
            Assert.True(_received.TryTake(out value, Timeout));
            return value;
        }

        public void Dispose()
        {
            foreach (TagObserver observer in _observers)
            {
                observer.Uninitialize();
            }
            if (_serverRunning)
            {
                _tagServer.Stop();
            }
        }

        [Fact]
        public void WrittenValueReachesRegisteredObserver()
        {
            TagObserver writer, reader;
            StartServerWithTwoObservers(out writer, out reader);
            writer.WriteTagValue("Temperature", "21");
            // A two-way call on the same session, so the write has been handled.
            Assert.Equal("21", writer.ReadTagValue("Temperature"));

            // Registering returns the tag's current value, 21, and subscribes the reader, so the
            // next write of 22 comes back through the callback.
            Assert.Equal("21", reader.RegisterForTag("Temperature"));
            writer.WriteTagValue("Temperature", "22");

            Assert.Equal(new KeyValuePair<string, string>("Temperature", "22"), NextReceived());
            Assert.Equal("22", reader.ReadTagValue("Temperature"));
        }

        [Fact]
        public void NoValuesArriveAfterUnRegister()
        {
            TagObserver writer, reader;
            StartServerWithTwoObservers(out writer, out reader);
            reader.RegisterForTag("Temperature");
            reader.RegisterForTag("Pressure");
            writer.WriteTagValue("Temperature", "1");
            Assert.Equal(new KeyValuePair<string, string>("Temperature", "1"), NextReceived());

            reader.UnRegisterForTag("Temperature");
            // Each read is a barrier: the unregister is handled before the write of 2, and that
            // write before Pressure's 3. So getting Pressure 3 next shows no Temperature 2 was
            // queued ahead of it.
            reader.ReadTagValue("Temperature");
            writer.WriteTagValue("Temperature", "2");
            writer.ReadTagValue("Temperature");
            writer.WriteTagValue("Pressure", "3");

            // The write to the still registered tag arrives, the one before it does not.
            Assert.Equal(new KeyValuePair<string, string>("Pressure", "3"), NextReceived());
        }

        /// <summary>
        /// The observers announce and withdraw themselves with one-way calls, so the list is read
        /// until it holds the expected names or the timeout has passed.
        /// </summary>
        private static IEnumerable<string> ClientNames(TagObserver observer, int expectedCount)
        {
            Stopwatch waited = Stopwatch.StartNew();
            // Polls every 100 ms until the count matches or ten seconds pass, then returns the
            // names sorted, so the asserts do not depend on the list's order.
            while (observer.GetClientsList().Count != expectedCount && waited.Elapsed < Timeout)
            {
                Thread.Sleep(100);
            }
            return observer.GetClientsList().Values.OrderBy(name => name);
        }

        [Fact]
        public void ClientsListHoldsConnectedObservers()
        {
            TagObserver writer, reader;
            StartServerWithTwoObservers(out writer, out reader);

            Assert.Equal(new[] { "Reader", "Writer" }, ClientNames(writer, 2));

            // Taken off the list first so Dispose does not uninitialize it a second time.
            _observers.Remove(reader);
            reader.Uninitialize();
            Assert.Equal(new[] { "Writer" }, ClientNames(writer, 1));
        }

        [Fact]
        public void IdleSessionIsNotClosedByAReceiveTimeout()
        {
            TagObserver writer, reader;
            StartServerWithTwoObservers(out writer, out reader);
            // WCF closes a net.tcp session that receives nothing for its receive timeout.
            FieldInfo factory = typeof(TagObserver).GetField("_tcpFactory", BindingFlags.NonPublic | BindingFlags.Instance);
            // Reads the binding from the private channel factory by reflection; a ReceiveTimeout
            // of TimeSpan.MaxValue keeps an idle reader's session open.
            Assert.Equal(TimeSpan.MaxValue, ((ChannelFactory)factory.GetValue(reader)).Endpoint.Binding.ReceiveTimeout);
        }

        [Fact]
        public void WithoutTagServerInitializeIsFalseAndTheRuntimeRunsOnWithoutTags()
        {
            TagObserver observer = new TagObserver();
            // With no server started, Initialize reports failure by returning false instead of
            // throwing.
            Assert.False(observer.Initialize("Observer"));

            // What RunTimeWindow still does after a failed Initialize: device lists and commands.
            Assert.Empty(DeviceInformationList.FromString(observer.RegisterForTag("DLCDIL")));
            // Sending a command must also complete without an exception, even though nothing is
            // connected.
            observer.WriteTagValue("DLCmd", "CDIL");
        }
    }
}
