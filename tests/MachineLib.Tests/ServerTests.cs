/*
 * Tests of MainServer's byte handling: framing, CRC, resynchronising, reconnection, offline
 * detection and pushing commands with retries. Frames are built device-side by KioskFactory. Most
 * tests run a server with RecordingFactory, whose machines only queue each frame passed to
 * ProcessData, so delivered bytes can be compared with sent bytes. The last test runs a
 * KioskFactory server to check that a push waits for its answer. Machine waits for the number to
 * be registered, and Next waits up to 5 seconds per frame.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MachineLib.ChargeMachineModel;
using MachineLib.Machine;
using MachineLib.MachineFactory;
using UtilsLib.IO.Log;
using Xunit;

namespace MachineLib.Tests
{
    public class RecordingFactory : ChargeMachineFactory
    {
        /// <summary>
        /// Each machine number the server sees gets a RecordingMachine.
        /// </summary>
        public override RFMachine CreateInstance(string machineNo, ILog log) => new RecordingMachine(machineNo, log, this);
    }

    /// <summary>
    /// Keeps every frame that MainServer hands over.
    /// </summary>
    public class RecordingMachine : RFMachine
    {
        public readonly BlockingCollection<byte[]> Frames = new BlockingCollection<byte[]>();

        public RecordingMachine(string machineNo, ILog log, RFMachineFactory machineFactory)
            : base(machineNo, log, machineFactory)
        {
        }

        /// <summary>
        /// Only queues the frame and sends nothing back, so in these tests the device gets no
        /// reply.
        /// </summary>
        public override void ProcessData(byte[] data) => Frames.Add(data);
    }

    public class ServerTests
    {
        private readonly KioskFactory factory = new KioskFactory();
        private readonly ListLog log = new ListLog();

        private RecordingMachine Machine(MainServer<RecordingFactory> server, string machineNo)
        {
            // Polls until the server has registered the number, which can happen only after it has
            // received a frame from that machine.
            Assert.True(Server.WaitFor(() => server.GetRFMachine(machineNo) != null));
            return (RecordingMachine)server.GetRFMachine(machineNo);
        }

        private static byte[] Next(RecordingMachine machine)
        {
            Assert.True(machine.Frames.TryTake(out byte[] frame, 5000));
            return frame;
        }

        [Fact]
        public void BuiltFrameCarriesMachineNoAndPassesCrcUntilAByteFlips()
        {
            byte[] frame = factory.Frame("40000", 4, new byte[] { 0x11, 0x22, 0x33 });

            // Pins the first twelve bytes exactly. Index 8 holds the command byte 0x04, and the
            // three payload bytes follow; CheckCheckBit covers the trailing check bytes.
            Assert.Equal(new byte[] { 0x50, 0x4D, 0x31, 0x35, 0x9C, 0x40, 0x00, 0x0E, 0x04, 0x11, 0x22, 0x33 }, frame[..12]);
            Assert.True(factory.CheckCheckBit(frame));
            Assert.Equal("40000", factory.GetMachineNo(frame));

            // Flipping one payload bit must make the check fail.
            frame[10] ^= 0x01;
            Assert.False(factory.CheckCheckBit(frame));
        }

        [Fact]
        public void SplitFrameAndTwoFramesInOneSendReachProcessDataWhole()
        {
            MainServer<RecordingFactory> server = Server.Start<RecordingFactory>(log, out int port);
            byte[] first = factory.Frame("7", 4, Enumerable.Range(1, 20).Select(i => (byte)i).ToArray());
            byte[] second = factory.Frame("7", 6, new byte[] { 9, 9 });
            byte[] third = factory.Frame("7", 3, new byte[] { 8 });
            using TestDevice device = new TestDevice(port, factory);

            // Sends the first 6 bytes, pauses 150 ms so the server reads a partial frame, then
            // sends the rest. The frame must still arrive as one whole.
            device.Send(first[..6]);
            Thread.Sleep(150);
            device.Send(first[6..]);
            RecordingMachine machine = Machine(server, "7");
            Assert.Equal(first, Next(machine));

            // Two frames in one send must be split and delivered separately, in order.
            device.Send(second.Concat(third).ToArray());
            Assert.Equal(second, Next(machine));
            Assert.Equal(third, Next(machine));
        }

        [Fact]
        public void FrameOfExactlyTheMinimumLengthIsHandledAtOnce()
        {
            MainServer<RecordingFactory> server = Server.Start<RecordingFactory>(log, out int port);
            // An empty payload gives the minimum frame length of 11 bytes, testing the case where
            // the buffer holds exactly one minimal frame.
            byte[] empty = factory.Frame("7", 1, new byte[0]);
            using TestDevice device = new TestDevice(port, factory);

            device.Send(empty);

            Assert.Equal(11, empty.Length);
            Assert.Equal(empty, Next(Machine(server, "7")));
        }

        [Fact]
        public void BytesBeforeTheHeadAreSkippedAndAFrameWithABadCrcIsDropped()
        {
            MainServer<RecordingFactory> server = Server.Start<RecordingFactory>(log, out int port);
            byte[] bad = factory.Frame("7", 4, new byte[] { 1, 2, 3 });
            // Corrupting the last byte breaks the check.
            bad[^1] ^= 0xFF;
            byte[] good = factory.Frame("7", 4, new byte[] { 4, 5, 6 });
            using TestDevice device = new TestDevice(port, factory);

            device.Send(bad);
            // Waits for the CRC log line, so the bad frame has been dropped before the good one is
            // sent.
            Assert.True(Server.WaitFor(() => log.Lines.Any(l => l.StartsWith("crc校验错误"))));
            // The leading junk is 0x00, then 0x50 0x4D, which match the first two head bytes. The
            // server must skip them and still find the real frame behind them.
            device.Send(new byte[] { 0x00, 0x50, 0x4D }.Concat(good).ToArray());

            RecordingMachine machine = Machine(server, "7");
            Assert.Equal(good, Next(machine));
            // Only the good frame was delivered.
            Assert.Empty(machine.Frames);
        }

        [Fact]
        public void ReconnectingDeviceKeepsItsMachineAndGetsTheNewSocket()
        {
            MainServer<RecordingFactory> server = Server.Start<RecordingFactory>(log, out int port);
            using TestDevice before = new TestDevice(port, factory);
            before.Send(factory.Frame("7", 4, new byte[] { 1 }));
            RecordingMachine machine = Machine(server, "7");
            Next(machine);

            using TestDevice after = new TestDevice(port, factory);
            // A new connection with the same machine number.
            after.Send(factory.Frame("7", 4, new byte[] { 2 }));
            Next(machine);

            Assert.Same(machine, server.GetRFMachine("7"));
            // The machine's remotePort now matches the second client's local port, so the machine
            // uses the new socket.
            Assert.Equal(after.LocalPort, machine.remotePort);
            // A number that never sent a frame has no machine.
            Assert.Null(server.GetRFMachine("8"));
        }

        [Fact]
        public void SilentDeviceGoesOfflineOnceAndItsSocketIsClosed()
        {
            // With the third argument set to 1, the test expects the offline change within its
            // 5-second waits.
            MainServer<RecordingFactory> server = Server.Start<RecordingFactory>(log, out int port, 1);
            BlockingCollection<string> changes = new BlockingCollection<string>();
            server.Event_CheckLine += (machineNo, online) => changes.Add(machineNo + ":" + online);
            using TestDevice device = new TestDevice(port, factory);

            device.Send(factory.Frame("7", 4, new byte[] { 1 }));

            Assert.True(changes.TryTake(out string change, 5000));
            Assert.Equal("7:True", change);
            Assert.True(changes.TryTake(out change, 5000));
            Assert.Equal("7:False", change);
            Assert.False(server.GetRFMachine("7").IsOnLine);
            Assert.True(device.ClosedByServer());
            // The device must go offline exactly once: no further change within 1.5 seconds.
            Assert.False(changes.TryTake(out change, 1500));
        }

        [Fact]
        public void PushWaitsForTheAnswerAndRetriesWithoutOne()
        {
            MainServer<KioskFactory> server = Server.Start<KioskFactory>(log, out int port);
            using TestDevice device = new TestDevice(port, factory);
            // Registers machine 7 with an empty frame; the server's reply is read and discarded.
            device.Send(factory.Frame("7", 1, new byte[0]));
            device.ReadFrame();
            KioskMachine machine = (KioskMachine)server.GetRFMachine("7");

            // Runs on a task because the call blocks until it gets an answer or gives up.
            Task<InResponseBase> answered = Task.Run(() => machine.SendCommonMethod(new InRequestUsingStatusInfo(1), 3, null, "", 1000));
            byte[] push = device.ReadFrame();
            // Bytes 8 and 9 are the command byte 0x82 and the request's first payload byte, 1.
            Assert.Equal(new byte[] { 0x82, 0x01 }, push[8..10]);
            Thread.Sleep(100);
            // Answering with the same command byte 0x82 releases the call with Result 0, and no
            // resend follows.
            device.Send(factory.Frame("7", 0x82, new byte[] { 1 }));
            Assert.Equal(0, answered.Result.Result);
            Assert.True(device.Silent(300));

            object failed = null;
            // With a count of 2 and no answer, two frames go out. The call returns -1 and passes
            // the request model to the failure callback.
            Task<InResponseBase> unanswered = Task.Run(() => machine.SendCommonMethod(new InRequestUsingStatusInfo(0), 2, model => failed = model, "", 300));
            device.ReadFrame();
            device.ReadFrame();
            Assert.Equal(-1, unanswered.Result.Result);
            Assert.IsType<InRequestUsingStatusInfo>(failed);
            Assert.True(device.Silent(300));
        }
    }
}
