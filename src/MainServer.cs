/*
 * Runs a TCP server whose framing rules and machine objects come from the factory type T. A
 * background thread accepts connections and hands each socket to the thread pool. There, received
 * bytes are gathered in a per-connection buffer, cut into frames using the lengths reported by the
 * factory, checked, and passed to an RFMachine looked up or created by machine number. A second
 * background thread wakes every CheckLineTime seconds and asks each stored machine to re-check its
 * online status, passing the line event. The machine dictionary is shared by all connection
 * threads and the check thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MachineLib.Machine;
using MachineLib.MachineFactory;
using UtilsLib;
using UtilsLib.IO.Log;

namespace MachineLib
{
    /// <summary>
    /// T gives the header, length and checksum rules and creates machines; the new() constraint
    /// lets the constructor build it without arguments.
    /// </summary>
    public class MainServer<T> where T : RFMachineFactory, new()
    {
        //监听端口
        private int port;
        //监听数量
        private int backlog;
        //日志
        private ILog log;
        //取对应机型的处理集合
        private T machineFactory;
        //无心跳判断上下线的间隔
        public int CheckLineTime = 60;

        //机器存储列表
        private ConcurrentDictionary<string, RFMachine> DicChargeMachineEntity = new ConcurrentDictionary<string, RFMachine>();//机器存储列表

        //配置上下线事件
        public event Action<string, bool> Event_CheckLine
        {
            // Adding a handler replaces any earlier one, so only the most recently added
            // subscriber is called.
            add
            {
                _Event_CheckLine = value;
            }
            remove
            {
                _Event_CheckLine -= value;
            }
        }

        /// <summary>
        /// This backing event is passed to RFMachine.CheckOnlineStatus from both the check thread
        /// and frame processing.
        /// </summary>
        private event Action<string, bool> _Event_CheckLine;


        /// <summary>
        /// Only stores settings and builds the factory; no socket is opened until Start is called.
        /// </summary>
        public MainServer(ILog log,int port,int backlog)
        {
            this.log = log;
            this.port = port;
            this.backlog = backlog;
            this.machineFactory = new T();
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        public void Start()
        {
            IPEndPoint ipLocal;
            try
            {
                // Listens on every IPv4 interface of the host.
                ipLocal = new IPEndPoint(IPAddress.Any, port);
                Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                listener.Bind(ipLocal);
                // Port 0 lets the system choose a free port; the log line below reports it.
                port = ((IPEndPoint)listener.LocalEndPoint).Port;
                listener.Listen(backlog);
                log.WriteLogMessage("开始监听端口：" + port + "监听数：" + backlog);

                //持续监听
                Thread acceptThread = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            try
                            {
                                // Accept blocks until a client connects; each client is then
                                // handled on a thread-pool thread, so slow clients do not hold up
                                // accepting.
                                Socket handler = listener.Accept();
                                WaitCallback soc_Obj = new WaitCallback(DealInquire_Client);
                                ThreadPool.QueueUserWorkItem(soc_Obj, handler);
                            }
                            catch (Exception ex)
                            {
                                // A failed Accept is logged and the loop goes on to the next
                                // connection.
                                log.WriteErrorLogMessage("线程监听异常" + ex.ToString());
                            }
                        }
                    }catch(Exception ex)
                    {
                        log.WriteErrorLogMessage("线程监听严重异常" + ex.ToString());
                    }
                });


                // Background threads do not keep the process alive once foreground threads end.
                acceptThread.IsBackground = true;
                acceptThread.Start();



                // The sleep uses CheckLineTime as read at the start of each round, so a change
                // takes effect only after the current sleep ends.
                Thread AutoCheckLineThread = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            //休眠设定的时间
                            Thread.Sleep(this.CheckLineTime * 1000);
                            try
                            {
                                if (this.DicChargeMachineEntity != null && this.DicChargeMachineEntity.Count > 0)
                                {
                                    foreach (var de in this.DicChargeMachineEntity)
                                    {
                                        // Enumerating a ConcurrentDictionary while other threads
                                        // add entries does not throw; machines added during the
                                        // loop may or may not be visited.
                                        de.Value.CheckOnlineStatus(this.CheckLineTime, _Event_CheckLine);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                log.WriteErrorLogMessage("监听上下线异常" + ex.ToString());
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        log.WriteErrorLogMessage("监听上下线严重异常" + ex.ToString());
                    }
                });

                AutoCheckLineThread.IsBackground = true;
                AutoCheckLineThread.Start();
            }
            catch (Exception ex)
            {
                // A bind or listen error is only logged; Start returns normally, and neither
                // thread is created.
                log.WriteErrorLogMessage("监听异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 处理接收请求总方 
        /// </summary>
        /// <param name="objSocket">客户端socket</param>
        private void DealInquire_Client(object objSocket)
        {
            //分包数据的缓存
            byte[] bufferData = new byte[4096 * 16];
            //总共接收到的长度 
            int totalRecerviceLen = 0;

            // Each connection gets its own 64 KiB gathering buffer and a 4096-byte receive buffer,
            // so no receive state is shared between clients.
            Socket soc = (Socket)objSocket;
            byte[] buffer = new byte[4096];
            List<byte> lisTemp = new List<byte>();
            System.Net.EndPoint remoteEP = soc.RemoteEndPoint;
            IPEndPoint ipInfo = remoteEP as IPEndPoint;
            string ip = ipInfo.Address.ToString();
            string port = ipInfo.Port.ToString();
            log.WriteLogMessage("设备" + ipInfo.ToString() + "连接成功...");

            // Stays true until the first frame that Process_ReviceInfo accepts; SetSocket uses it
            // to tell a fresh connection from later frames.
            bool isFirstConnect = true;
            int bagHeadLength = machineFactory.GetBagHeadLength();
            int machineLength = machineFactory.GetMachineNoLength();
            int lengthLength = machineFactory.GetBagLenthLength();
            int commandLength = machineFactory.GetCommandLength();
            // With, for example, a 4-byte head, a 2-byte length, a 2-byte check and zero machine
            // and command lengths, headLength is 8.
            int checkLength = machineFactory.GetCheckBitLength();
            //最小长度，包括校验位
            int headLength = bagHeadLength + machineLength + lengthLength + commandLength + checkLength;


            try
            {
                while (true)
                {
                    // The loop ends when the socket is no longer connected, and the finally block
                    // then closes it.
                    if (soc == null || !soc.Connected)
                    {
                        break;
                    }
                    //接收数据
                    int length = soc.Receive(buffer, buffer.Length, SocketFlags.None);
                    // A zero-byte read means the peer closed the connection.
                    if (length == 0)
                    {
                        break;
                    }

                    lisTemp = new List<byte>();
                    for (int i = 0; i < length; i++)
                    {
                        lisTemp.Add(buffer[i]);
                    }

                    // The hex text of this chunk is logged here and also reused in the
                    // checksum-error message below.
                    String tempCrc = StringToByte.byteToHexStr(lisTemp.ToArray(), lisTemp.Count);
                    String clientMsg = string.Format("消息请求来自客户端ip:{0}，内容:{1}", ipInfo.ToString(), tempCrc);
                    log.WriteLogMessage(clientMsg);


                    // If the chunk does not fit in the space left in the 64 KiB buffer, the whole
                    // connection is dropped rather than losing bytes.
                    if (lisTemp.Count > bufferData.Length - totalRecerviceLen)
                    {
                        log.WriteLogMessage("接收缓存已满,数据总长度" + (totalRecerviceLen + lisTemp.Count) + " 设备" + ipInfo);
                        break;
                    }

                    Array.Copy(lisTemp.ToArray(), 0, bufferData, totalRecerviceLen, lisTemp.Count);
                    totalRecerviceLen += lisTemp.Count;

                    //循环拆包操作
                    while (totalRecerviceLen >= headLength)
                    {
                        // If no head is found, headIndex stays 0, and parsing goes on from the
                        // start of the buffer.
                        int headIndex = 0;
                        //遍历接收到的总长度，每次取型同包头长度的数组与想要的包头比对，找到后跳出循环，找包头的操作
                        for (int i = 0; i + bagHeadLength <= totalRecerviceLen; i++)
                        {
                            if (i - 1 < bufferData.Length)
                            {
                                byte[] tempBagHead = new byte[bagHeadLength];
                                //取包头
                                Array.Copy(bufferData, i, tempBagHead, 0, bagHeadLength);
                                //判断是不是包头
                                if (machineFactory.CheckBagHead(tempBagHead))
                                {
                                    headIndex = i;
                                    break;
                                }
                            }
                        }

                            // Too few bytes after the head to hold even a minimal frame, so the
                            // loop waits for the next Receive.
                            if (totalRecerviceLen - headIndex < headLength)
                            {
                                log.WriteLogMessage("收到的数据还不够一包的长度,包还不完整,下次现处理。");
                                break;
                            }
                            // The length field comes right after the head and the machine number.
                            int lengthIndex = headIndex + bagHeadLength + machineLength;
                            byte[] tempLength = new byte[lengthLength];
                            Array.Copy(bufferData, lengthIndex, tempLength, 0, tempLength.Length);
                            //包总长度
                            int bagLength = Convert.ToInt32(StringToByte.byteToHexStr(tempLength, tempLength.Length), 16);
                            // A length below the minimum, or one that cannot fit in the buffer,
                            // discards everything buffered so far.
                            if (bagLength < headLength || bagLength > bufferData.Length - headIndex)
                            {
                                log.WriteLogMessage("包长度错误" + bagLength + " 设备" + ipInfo);
                                totalRecerviceLen = 0;
                                break;
                            }
                            //包里面的数据，不够一包，可能是小包发送
                            if (totalRecerviceLen - headIndex < bagLength)
                            {
                                log.WriteLogMessage("收到的数据还不够一包的长度,包还不完整,下次现处理。");
                                break;
                            }
                            //获取完整的数据用于crc校验
                            byte[] bufferCompleteData = new byte[bagLength];
                            // Copies exactly one frame from its head, so any bytes after it are
                            // left for the next pass of the loop.
                            Array.Copy(bufferData, headIndex, bufferCompleteData, 0, bagLength);//取出来的长度就会变化
                                                                                                //覆盖: 将后部数据插入前面,缓存去掉已经取出并处理的data

                            //剩余的长度
                            int handleLengthData = 0;
                            // Moves the bytes after this frame to the front and drops any bytes
                            // before the head. With 100 bytes buffered, the head at 0 and a
                            // 40-byte frame, bytes 40 to 99 move to 0 to 59, and the total becomes
                            // 60.
                            for (int n = headIndex + bagLength; n < totalRecerviceLen; n++, handleLengthData++)
                            {
                                bufferData[handleLengthData] = bufferData[n];
                            }
                            //更新总长度为剩余收到的长度
                            totalRecerviceLen = handleLengthData;
                            //验证CheckSum
                            if (!machineFactory.CheckCheckBit(bufferCompleteData))
                            {
                                    log.WriteLogMessage("crc校验错误" + tempCrc + " 数据总长度" + bufferCompleteData.Length + " 设备" + ipInfo);
                                bufferCompleteData = new byte[bagLength];
                                // The bad frame is already dropped, so the frames after it are
                                // handled now.
                                continue;
                            }
                            //处理机器相关信息
                        if (Process_ReviceInfo(soc, bufferCompleteData, isFirstConnect))
                        {
                            isFirstConnect = false;
                        }
                    }
                }
            }
            catch (SocketException ex)
            {
                log.WriteErrorLogMessage("监听客户端请求失败," + ex.ToString());
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("监听客户端请求失败," + ex.ToString());
            }
            finally
            {
                // Runs on every exit path, including the buffer-full, closed-connection and
                // exception cases.
                CloseSocket(soc);
            }
        }

        /// <summary>
        /// 处理接收到的数据信息
        /// </summary>
        private bool Process_ReviceInfo(Socket soc, byte[] bufferCompleteData, bool isFirstConnect)
        {
            // Any exception while handling a frame is logged and reported as false, so the
            // connection loop keeps reading.
            try
            {
                //处理业务
                string machineNo = machineFactory.GetMachineNo(bufferCompleteData);
                if (!String.IsNullOrEmpty(machineNo))
                {
                    RFMachine machineEntity = null;
                    // The first frame from a machine number creates and stores its RFMachine.
                    // Later frames, even from a new connection, reuse that object and give it the
                    // current socket.
                    if (!DicChargeMachineEntity.ContainsKey(machineNo))
                    {
                        DicChargeMachineEntity[machineNo] = machineEntity = machineFactory.CreateInstance(machineNo,this.log);
                        log.WriteLogMessage("机器码：" + machineNo + "添加dic");
                    }
                    else
                    {
                        machineEntity = DicChargeMachineEntity[machineNo];
                    }

                    //设置socket为最新的，如果是新的才有心跳监测任务
                    machineEntity.SetSocket(soc, isFirstConnect);

                    // Refreshes the online status right after each valid frame, in addition to the
                    // periodic check thread.
                    machineEntity.CheckOnlineStatus(CheckLineTime,_Event_CheckLine);
                    //此处进入机型的独立处理逻辑，由RFMachine类处理后再进入各机型的独立处理逻辑，将会先格式化数据再处理相关逻辑
                    machineEntity.ProcessData(bufferCompleteData);
                    return true;
                }
                else
                {
                    log.WriteLogMessage("机器码不能为空");
                    // An empty machine number drops the frame, and isFirstConnect stays true for
                    // the caller.
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("处理接收请求,异常" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 安全关闭socket
        /// </summary>
        private void CloseSocket(Socket soc)
        {
            try
            {
                if (soc != null)
                {
                    // Errors from Close or Dispose are swallowed by the empty catch, so closing
                    // never throws to the caller.
                    soc.Close();
                    soc.Dispose();
                }

                soc = null;
            }
            catch { }
        }

        /// <summary>
        /// 取对象
        /// </summary>
        public RFMachine GetRFMachine(string machineNo)
        {
            // Returns null for a machine number that has not sent a valid frame since the server
            // started.
            if(this.DicChargeMachineEntity != null && this.DicChargeMachineEntity.ContainsKey(machineNo))
            {
                return this.DicChargeMachineEntity[machineNo];
            }
            else
            {
                return null;
            }
        }

    }
}
