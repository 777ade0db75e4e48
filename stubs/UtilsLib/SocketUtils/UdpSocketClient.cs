// Replacement of the maker's UtilsLib (not served by any registry): only the members MachineLib calls.
using System;
using System.Net;
using System.Net.Sockets;

namespace UtilsLib.SocketUtils
{
    /// <summary>
    /// One datagram out, one datagram back within the timeout.
    /// </summary>
    public class UdpSocketClient
    {
        private readonly IPEndPoint remote;
        private readonly int timeoutMs;
        private readonly int bufferSize;
        private Socket socket;

        public UdpSocketClient(string ip, int port, int timeoutMs, int bufferSize)
        {
            this.remote = new IPEndPoint(IPAddress.Parse(ip), port);
            this.timeoutMs = timeoutMs;
            this.bufferSize = bufferSize;
        }

        public void Connect()
        {
            socket = new Socket(remote.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            socket.ReceiveTimeout = timeoutMs;
            socket.SendTimeout = timeoutMs;
            socket.Connect(remote);
        }

        /// <summary>
        /// Throws a SocketException when no answer comes within the timeout.
        /// </summary>
        public byte[] SendAndReceive(byte[] data)
        {
            socket.Send(data);
            byte[] buffer = new byte[bufferSize];
            int length = socket.Receive(buffer);
            byte[] result = new byte[length];
            Array.Copy(buffer, result, length);
            return result;
        }

        public void CloseSocket()
        {
            try
            {
                if (socket != null)
                {
                    socket.Close();
                }
            }
            catch
            {
            }
            socket = null;
        }
    }
}
