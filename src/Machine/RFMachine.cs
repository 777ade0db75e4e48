/*
 * Base class for one machine's connection: it keeps a socket per machine number, sends framed
 * commands over it and tracks online status by the time since a socket was last assigned.
 * Subclasses parse incoming bytes in ProcessData. A sender calls SendData2MachineWaitForResponse,
 * which registers an AutoResetEvent under a key made of the command plus a suffix, sends the
 * command and waits. The receive side calls CommandSet with the same key to wake the sender and
 * hand over a result object. SetSocket and CheckOnlineStatus share objLockSocket, while the event
 * dictionary is guarded by lock(this).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UtilsLib.IO.Log;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace MachineLib.Machine
{
    public abstract class RFMachine
    {
        /// <summary>
        /// 日志
        /// </summary>
        protected ILog log;
        /// <summary>
        /// 机台号
        /// </summary>
        protected string machineNo;
        /// <summary>
        /// Frames outgoing data: BuildBaseData takes the machine number and command, and
        /// BuildReturnData wraps that with the domain data.
        /// </summary>
        protected MachineLib.MachineFactory.RFMachineFactory machineFactory;

        /// <summary>
        /// Set at construction and on each non-null SetSocket; CheckOnlineStatus compares its age
        /// with a threshold in seconds.
        /// </summary>
        private DateTime _lastOnLineTime = DateTime.Now;
        public DateTime LastOnLineTime
        {
            get { return _lastOnLineTime; }
        }

        private Socket _socketClient;
        protected Socket socketClient
        {
            get { return _socketClient; }
            set { _socketClient = value; }
        }

        /// <summary>
        /// 在线状态
        /// </summary>
        private bool _isOnLine = false;

        /// <summary>
        /// Guards socket replacement in SetSocket and the status change in CheckOnlineStatus;
        /// CloseSocket itself takes no lock.
        /// </summary>
        private readonly object objLockSocket = new object();

        /// <summary>
        /// 当前socket的IP
        /// </summary>
        public string remoteIp
        {
            get
            {
                try
                {
                    // When remoteIPEndPoint is null, the exception is caught and an empty string
                    // is returned.
                    return remoteIPEndPoint.Address.ToString();
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 当前socket的端口
        /// </summary>
        public int remotePort
        {
            get
            {
                try
                {
                    // When remoteIPEndPoint is null, the exception is caught and 0 is returned.
                    return remoteIPEndPoint.Port;
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// 当前socket的IP和端口
        /// </summary>
        public IPEndPoint remoteIPEndPoint
        {
            get
            {
                try
                {
                    // Returns null when there is no socket or its endpoint cannot be read, for
                    // example after the socket has been disposed.
                    return (IPEndPoint)socketClient.RemoteEndPoint;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 是否在线
        /// </summary>
        public bool IsOnLine
        {
            get
            {
                return _isOnLine;
            }
        }

        /// <summary>
        /// 机台号
        /// </summary>
        public string MachineNo
        {
            get { return machineNo; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="machineNo">机台号</param>
        /// <param name="log">日志类</param>
        public RFMachine(string machineNo, ILog log,MachineLib.MachineFactory.RFMachineFactory machineFactory)
        {
            this.machineNo = machineNo;
            this.log = log;
            this.machineFactory = machineFactory;
            this._lastOnLineTime = DateTime.Now;
        }

        /// <summary>
        /// 数据处理(由client调用)
        /// </summary>
        /// <param name="data"></param>
        public abstract void ProcessData(byte[] data);

        /// <summary>
        /// 不需要返回响应
        /// </summary>
        /// <param name="command"></param>
        /// <param name="domainData"></param>
        protected virtual void SendData2Machine(string command, byte[] domainData,int logMaxLength = 1024)
        {
            try
            {
                // With no socket or null domainData, nothing is sent or logged.
                if (socketClient != null)
                {
                    if (domainData != null)
                    {
                        byte[] returnBuffer = machineFactory.BuildReturnData(machineFactory.BuildBaseData(machineNo, command), domainData);
                        socketClient.Send(returnBuffer);
                        // If the endpoint cannot be read here, the exception is caught below and
                        // logged, after the data has already been sent.
                        string strLog = string.Format("返回消息到客户端ip:{0}，命令号:{1}，内容:", remoteIPEndPoint.ToString(), command);
                        int length = returnBuffer.Length;
                        // With the default of 1024, a 1500-byte frame logs only the size note
                        // instead of its hex dump.
                        if (length <= logMaxLength)
                        {
                            strLog = strLog + UtilsLib.StringToByte.byteToHexStr(returnBuffer, returnBuffer.Length);
                        }
                        else
                        {
                            strLog = strLog + "超过" + logMaxLength + "字节,不显示";
                        }
                        log.WriteLogMessage(strLog);
                    }
                }
            }
            catch (Exception ex)
            {
                // Send failures are logged and swallowed, so callers get no signal from this
                // method.
                log.WriteErrorLogMessage("发送命令：" + command + "异常！" + ex.ToString());
            }
        }
        /// <summary>
        /// 需要返回响应
        /// </summary>
        /// <param name="command"></param>
        /// <param name="domainData"></param>
        /// <returns></returns>
        protected virtual bool SendData2MachineWaitForResponse(string command, byte[] domainData, int retryTimes, string strAutoReset = "", int millisecondsTimeout = 1500,int logMaxLength = 1024)
        {
            object outObject = null;
            // Discards the response object and returns only whether a reply arrived.
            return SendData2MachineWaitForResponse(command, domainData, retryTimes, out outObject, strAutoReset, millisecondsTimeout, logMaxLength);
        }

        /// <summary>
        /// AutoResetEvent控制方式
        /// </summary>
        /// <param name="command"></param>
        /// <param name="domainData"></param>
        /// <param name="strAutoReset">ATO控制字</param>
        /// <returns></returns>
        protected virtual bool SendData2MachineWaitForResponse(string command, byte[] domainData, int retryTimes, out object outObject, string strAutoReset = "", int millisecondsTimeout = 1500,int logMaxLength = 1024)
        {
            bool isSuccess = false;
            outObject = null;
            try
            {
                // The key is the command plus strAutoReset, so different suffixes allow separate
                // waits on the same command.
                GetAutoResetEvent(command + strAutoReset);
                // With retryTimes 3 and the default 1500 ms, the command is sent at most three
                // times, with up to about 4.5 s of waiting; a retryTimes of 0 or less still sends
                // once, because the test comes after the body.
                do
                {
                    SendData2Machine(command, domainData, logMaxLength);
                    isSuccess = CommandWaitOne(command + strAutoReset, millisecondsTimeout);
                    retryTimes--;
                }
                while (!isSuccess && retryTimes > 0);

                if (!isSuccess)
                {
                    log.WriteLogMessage("发送命令：" + command + "超时！");
                }
                else
                {
                    try
                    {
                        // The result object is read here, before the next step removes the entry.
                        outObject = dicAutoResetEvent[command + strAutoReset].OutObject;
                    }
                    catch (Exception ex)
                    {
                        log.WriteErrorLogMessage("发送命令：" + command + ",获取object异常" + ex.ToString());
                    }
                }
                // Once the entry is removed, a late reply for this key finds no entry and
                // CommandSet ignores it.
                RemoveAutoResetEvent(command + strAutoReset);
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("发送命令(需要响应)：" + command + "异常！" + ex.ToString());
            }

            return isSuccess;
        }

        /// <summary>
        /// Maps each wait key to its event and result object; senders and the receiving side both
        /// use it.
        /// </summary>
        protected Dictionary<string, AutoResetEventObject> dicAutoResetEvent = new Dictionary<string, AutoResetEventObject>();
        protected AutoResetEvent GetAutoResetEvent(string str)
        {
            lock (this)
            {
                // The entry is created on first request; the sender requests it before the first
                // send, so a reply that arrives before the wait starts is kept for it.
                if (!dicAutoResetEvent.ContainsKey(str))
                {
                    dicAutoResetEvent.Add(str, new AutoResetEventObject(false));
                }
                return dicAutoResetEvent[str].AutoResetEvent;
            }
        }
        private void RemoveAutoResetEvent(string str)
        {
            // The dictionary is read only under the lock, as other threads change it under the lock.
            lock (this)
            {
                if (dicAutoResetEvent.ContainsKey(str))
                {
                    dicAutoResetEvent.Remove(str);
                }
            }
        }
        /// <summary>
        /// GetAutoResetEvent creates the entry if it is missing, so waiting on a key that no reply
        /// ever sets just times out.
        /// </summary>
        protected bool CommandWaitOne(string str, int millisecondsTimeout)
        {
            return GetAutoResetEvent(str).WaitOne(millisecondsTimeout);
        }

        /// <summary>
        /// The receive side calls this with the same key the sender used. A reply with no entry is
        /// dropped, and the result object is stored before Set so the woken sender can read it.
        /// </summary>
        protected void CommandSet(string str, object OutObject = null)
        {
            lock (this)
            {
                try
                {
                    if (dicAutoResetEvent.ContainsKey(str))
                    {
                        dicAutoResetEvent[str].OutObject = OutObject;
                        dicAutoResetEvent[str].AutoResetEvent.Set();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// CheckLineTime is in seconds: with 60, a machine whose socket was last assigned 61 s ago
        /// is marked offline.
        /// </summary>
        public void CheckOnlineStatus(int CheckLineTime, Action<string, bool> action)
        {
            bool tmpStatus = false;
            lock (objLockSocket)
            {
                try
                {
                    tmpStatus = (DateTime.Now - _lastOnLineTime).TotalSeconds < CheckLineTime;
                    // Acts only when the state changes, so the callback fires once per transition
                    // rather than on every check.
                    if (tmpStatus != _isOnLine)//系统状态改变了
                    {
                        _isOnLine = tmpStatus;
                        if (!tmpStatus)
                        {
                            log.WriteLogMessage("监听上下线,下线的socket断开" + this.MachineNo);
                            CloseSocket();
                        }
                        if(action != null)
                        {
                            // Task.Run runs the callback asynchronously, so a slow handler does
                            // not hold objLockSocket.
                            Task.Run(() => action(this.MachineNo, tmpStatus));
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Every non-null socket refreshes the last-online time, even when the current socket is
        /// kept.
        /// </summary>
        public void SetSocket(Socket soc,bool isForce)
        {
            lock (objLockSocket)
            {
                if (soc != null)
                {
                    _lastOnLineTime = DateTime.Now;

                    // The socket is replaced when forced, when the current one is missing or not
                    // connected, or when the remote endpoint strings differ; otherwise soc is not
                    // stored. CheckSocket runs first, so a null current socket never reaches the
                    // endpoint comparison.
                    if (isForce || !CheckSocket() || !soc.RemoteEndPoint.ToString().Equals(this.remoteIPEndPoint.ToString()))
                    {
                        log.WriteLogMessage("socket重新赋值：" + this.MachineNo);
                        CloseSocket();
                        socketClient = soc;
                        // The 5000 ms send timeout bounds each Send in SendData2Machine.
                        socketClient.SendTimeout = 5000;
                    }
                }
            }
        }

        /// <summary>
        /// 检查连接是否通
        /// </summary>
        /// <returns></returns>
        public bool CheckSocket()
        {
            // The field is read once, so a concurrent CloseSocket that sets it to null cannot
            // change it between the null check and Connected.
            Socket tmpSocket = socketClient;
            return (tmpSocket != null && tmpSocket.Connected);
        }

        public void CloseSocket()
        {
            try
            {
                if (socketClient != null)
                {
                    socketClient.Close();
                    socketClient.Dispose();
                }
                // The field is cleared even when there was no socket, so CheckSocket reports false
                // afterwards.
                socketClient = null;
            }
            catch
            {
            }
        }

    }
}
