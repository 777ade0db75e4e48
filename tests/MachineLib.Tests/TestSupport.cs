using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using MachineLib.MachineFactory;
using UtilsLib.IO.Log;
using Xunit;

namespace MachineLib.Tests
{
    /// <summary>
    /// Keeps every log line so that tests can read what the library reported.
    /// </summary>
    public class ListLog : ILog
    {
        public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();

        /// <summary>
        /// Milliseconds a slow log takes for the line of each frame the server has just sent, so
        /// that a device's answer arrives before the server goes on to wait for it.
        /// </summary>
        public int SentLineDelay;

        public void WriteLogMessage(string message)
        {
            if (message.StartsWith("返回消息到客户端"))
            {
                Thread.Sleep(SentLineDelay);
            }
            Lines.Enqueue(message);
        }

        public void WriteErrorLogMessage(string message) => Lines.Enqueue(message);
    }

    public static class Server
    {
        /// <summary>
        /// Starts a MainServer on port 0 and reads the port the system chose from its log line.
        /// </summary>
        public static MainServer<T> Start<T>(ListLog log, out int port, int checkLineTime = 60) where T : RFMachineFactory, new()
        {
            MainServer<T> server = new MainServer<T>(log, 0, 10) { CheckLineTime = checkLineTime };
            server.Start();
            port = int.Parse(Regex.Match(log.Lines.First(l => l.StartsWith("开始监听端口：")), @"\d+").Value);
            return server;
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// A device on a loopback socket: sends raw bytes and reads whole, CRC-checked frames back.
    /// </summary>
    public class TestDevice : IDisposable
    {
        private readonly TcpClient client;
        private readonly RFMachineFactory factory;

        public TestDevice(int port, RFMachineFactory factory)
        {
            client = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 5000 };
            this.factory = factory;
        }

        public int LocalPort => ((System.Net.IPEndPoint)client.Client.LocalEndPoint).Port;

        public void Send(byte[] data) => client.GetStream().Write(data, 0, data.Length);

        public byte[] ReadFrame()
        {
            int prefix = factory.GetBagHeadLength() + factory.GetMachineNoLength() + factory.GetBagLenthLength();
            byte[] head = ReadExactly(prefix);
            byte[] frame = new byte[(head[prefix - 2] << 8) | head[prefix - 1]];
            head.CopyTo(frame, 0);
            ReadExactly(frame.Length - prefix).CopyTo(frame, prefix);
            Assert.True(factory.CheckCheckBit(frame));
            return frame;
        }

        /// <summary>
        /// True when nothing arrives within the time given.
        /// </summary>
        public bool Silent(int milliseconds)
        {
            return !client.Client.Poll(milliseconds * 1000, SelectMode.SelectRead);
        }

        /// <summary>
        /// True when the server has closed this connection.
        /// </summary>
        public bool ClosedByServer()
        {
            try
            {
                return client.GetStream().Read(new byte[1], 0, 1) == 0;
            }
            catch (System.IO.IOException)
            {
                return true;
            }
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            client.GetStream().ReadExactly(buffer, 0, count);
            return buffer;
        }

        public void Dispose() => client.Dispose();
    }
}
