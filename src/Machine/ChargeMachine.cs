/*
 * Serves a charge machine over the RF link. Each incoming frame is split into a command byte and a
 * payload, DataFilter parses the payload into the model that command expects and calls the
 * matching handler, and a non-null result is serialized with ToBytes and sent back under the same
 * command. Business handlers are abstract and left to subclasses, but this class runs file
 * transfer itself: files go to the machine either piece by piece on request (0x05, after
 * InitCurrentSendFileInfo) or pushed by SendFile, and uploads (0x0F) are assembled in a buffer
 * kept in private properties between frames. Answers to commands sent from this side (0x80–0x83)
 * are handed to the base CommandSet.
 */
using MachineLib.ChargeMachineModel;
using MachineLib.MachineFactory;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UtilsLib.IO.Log;

namespace MachineLib.Machine
{
    /// <summary>
    /// 收费机:RF通讯
    /// </summary>
    public abstract class ChargeMachine : RFMachine
    {
        public ChargeMachine(string machineNo, ILog log, RFMachineFactory machineFactory)
            : base(machineNo, log, machineFactory)
        {
        }

        /// <summary>
        /// Download state holds the array given to InitCurrentSendFileInfo and how far
        /// ProcessGetFilesBytes has served it. There is one file at a time, shared by every 0x05
        /// piece request.
        /// </summary>
        private int currentSendFileOffSet { get; set; }
        private byte[] currentSendFileBytes { get; set; }
        /// <summary>
        /// Upload state holds the name and buffer set by ProcessUpLoadFiles and filled by
        /// ProcessUpLoadFilesBytes. A new accepted upload header replaces both.
        /// </summary>
        private string currentReceivedFileName { get; set; }
        private byte[] currentReceivedFileBytes { get; set; }

        /// <summary>
        /// Byte 8 is the command, and the payload starts at byte 9 and stops two bytes before the
        /// end, so a 20-byte frame gives a 9-byte payload (bytes 9–17). A frame shorter than 11
        /// bytes makes a negative array size, which throws and is only logged.
        /// </summary>
        public override void ProcessData(byte[] data)
        {
            try
            {
                byte[] recieveData = new byte[data.Length - 11];
                Array.Copy(data, 9, recieveData, 0, recieveData.Length);
                int command = data[8];//行为
                byte[] sendData = null;
                sendData = DataFilter(command, recieveData);
                if (sendData!=null&&sendData.Length>0)
                {
                    // The reply goes out under the command as a decimal string, so a 0x0C request
                    // is answered under "12". A null or empty result sends nothing.
                    SendData2Machine(command.ToString(), sendData, 1024);
                }
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("处理缴费机请求数据：异常！"+ ex.ToString());
            }
        }

        /// <summary>
        /// 数据过滤
        /// </summary>
        /// <param name="command"></param>
        /// <param name="recMessageData"></param>
        protected virtual byte[] DataFilter(int command, byte[] recMessageData)
        {
            // Handler results are turned into bytes only at the end, so a command that yields a
            // null model gets no reply. This includes the listed no-op codes and unknown codes.
            byte[] sendData = null;
            IChangeDataType retModel = null;
            switch (command)
            {
                case 0x01://获取卡号信息
                    // Each case parses the payload with ChargeMachineModelFactory into the input
                    // type that command expects, then passes it to its abstract handler.
                    retModel = ProcessGetCardInfo(ChargeMachineModelFactory.FromBytes<InGetCardInfo>(recMessageData));
                    break;
                case 0x02://闪付卡缴费        
                    retModel = ProcessSaveFlashCardChargeInfo(ChargeMachineModelFactory.FromBytes<InSaveFlashCardChargeInfo>(recMessageData));
                    break;
                case 0x03://缴费保存订单
                    retModel = ProcessSaveChargeRecord(ChargeMachineModelFactory.FromBytes<InSaveChargeRecord>(recMessageData));
                    break;
                case 0x04://缴费机心跳
                    retModel = ProcessSyncHeartbeath(ChargeMachineModelFactory.FromBytes<InSyncHeartbeath>(recMessageData));
                    break;
                case 0x05://获取远程配置文件
                    retModel = GetFiles(recMessageData);
                    break;
                case 0x06://车牌号模糊      
                    retModel = ProcessGetFuzzyCarInfosByCarCode(ChargeMachineModelFactory.FromBytes<InGetFuzzyCarInfosByCarCode>(recMessageData));
                    break;
                case 0x07://时间模糊        
                    retModel = ProcessGetFuzzyCarInfosByTime(ChargeMachineModelFactory.FromBytes<InGetFuzzyCarInfosByTime>(recMessageData));
                    break;
                case 0x08://获取二维码详情  
                    retModel = ProcessGetDetailCarInfo(ChargeMachineModelFactory.FromBytes<InGetDetailCarInfo>(recMessageData));
                    break;
                case 0x09://二维码获取
                    retModel = ProcessGetCarInfoByQRCode(ChargeMachineModelFactory.FromBytes<InGetCarInfoByQRCode>(recMessageData));
                    break;
                case 0x0A://车牌获取       
                    retModel = ProcessGetCarInfoByCarCode(ChargeMachineModelFactory.FromBytes<InGetCarInfoByCarCode>(recMessageData));
                    break;
                case 0x0B://流水号获取     
                    retModel = ProcessGetCarInfoBySerial(ChargeMachineModelFactory.FromBytes<InGetCarInfoBySerial>(recMessageData));
                    break;
                case 0x0C://获取优惠券     
                    retModel = ProcessGetReduceMoney(ChargeMachineModelFactory.FromBytes<InGetReduceMoney>(recMessageData));
                    break;
                case 0x0F://上传文件驱动    
                    retModel = UpLoadFiles(recMessageData);
                    break;
                case 0x10://获取支付二维码
                    retModel = ProcessGetPayCode(ChargeMachineModelFactory.FromBytes<InGetPayCode>(recMessageData));
                    break;
                case 0x11://读取付款码驱动  
                    retModel = ProcessGetRealPayCode(ChargeMachineModelFactory.FromBytes<InGetRealPayCode>(recMessageData));
                    break;
                case 0x12://微信支宝        
                    retModel = ProcessWxALiPay(ChargeMachineModelFactory.FromBytes<InWxALiPay>(recMessageData));
                    break;
                case 0x13://获取人员对象
                    retModel = ProcessGetOperateInfo(ChargeMachineModelFactory.FromBytes<InGetOperateInfo>(recMessageData));
                    break;
                case 0x18://通知缴费机弹出工号登录框
                    retModel = ProcessOperatorLogin(ChargeMachineModelFactory.FromBytes<InOperatorLogin>(recMessageData));
                    break;
                case 0x1C://确认优惠券使用成功
                    retModel = ProcessConfirmValidJM(ChargeMachineModelFactory.FromBytes<InConfirmValidJM>(recMessageData));
                    break;
                case 0x38://获取二维码详情  
                    // The 0x38–0x3B codes reuse the input models of 0x08–0x0B but call the Ex
                    // handlers, which return the extended output types.
                    retModel = ProcessGetDetailCarInfoEx(ChargeMachineModelFactory.FromBytes<InGetDetailCarInfo>(recMessageData));
                    break;
                case 0x39://二维码获取
                    retModel = ProcessGetCarInfoByQRCodeEx(ChargeMachineModelFactory.FromBytes<InGetCarInfoByQRCode>(recMessageData));
                    break;
                case 0x3A://车牌获取       
                    retModel = ProcessGetCarInfoByCarCodeEx(ChargeMachineModelFactory.FromBytes<InGetCarInfoByCarCode>(recMessageData));
                    break;
                case 0x3B://流水号获取     
                    retModel = ProcessGetCarInfoBySerialEx(ChargeMachineModelFactory.FromBytes<InGetCarInfoBySerial>(recMessageData));
                    break;
                case 0x80:
                case 0x81:
                case 0x82:
                    // 0x80–0x82 are answers from the machine. They are parsed as InResponseBase
                    // and handed on keyed by the decimal command, e.g. "128" for 0x80.
                    retModel = ProcessResponseBase(command.ToString(), ChargeMachineModelFactory.FromBytes<InResponseBase>(recMessageData));
                    break;
                case 0x83:
                    // InResponseGetCashboxInfo can be passed here only because it derives from
                    // InResponseBase.
                    retModel = ProcessResponseBase(command.ToString(), ChargeMachineModelFactory.FromBytes<InResponseGetCashboxInfo>(recMessageData));
                    break;
                case 0x0D:
                case 0x0E:
                case 0x14:
                case 0x15:
                case 0x16:
                case 0x17:
                case 0x19:
                case 0x1A:
                case 0x1B:
                    break;
                default:
                    break;
            }
            if (retModel!=null)
            {
                sendData = retModel.ToBytes();
            }
            return sendData;
        }

        /// <summary>
        /// Command 0x05 carries two kinds of payload, told apart only by length. More than one byte
        /// is a file request for ProcessGetFiles, while one byte (or none) is the machine asking
        /// for the next piece.
        /// </summary>
        protected virtual IChangeDataType GetFiles(byte[] recvData)
        {
            IChangeDataType outObj = null;
            //文件请求
            if (recvData.Length > 1)
            {
                outObj = ProcessGetFiles(ChargeMachineModelFactory.FromBytes<InGetFiles>(recvData));
            }
            else
            {
                //断点续传
                // The one-byte answer also releases SendFile, which waits for each chunk under command 5.
                CommandSet("5", ChargeMachineModelFactory.FromBytes<InResponseBase>(recvData));
                outObj = ProcessGetFilesBytes(ChargeMachineModelFactory.FromBytes<InGetFilesBytes>(recvData));
            }

            return outObj;
        }

        /// <summary>
        /// Command 0x0F is split by payload length. Under 22 bytes is the header that opens an
        /// upload, and 22 bytes or more is a data piece, so a header must stay under 22 bytes and a
        /// piece payload must reach 22.
        /// </summary>
        protected virtual IChangeDataType UpLoadFiles(byte[] recvData)
        {
            IChangeDataType outObj = null;
            //文件请求
            if (recvData.Length < 22)
            {
                outObj = ProcessUpLoadFiles(ChargeMachineModelFactory.FromBytes<InUpLoadFiles>(recvData));
            }
            else
            {
                //断点续传
                outObj = ProcessUpLoadFilesBytes(ChargeMachineModelFactory.FromBytes<InUpLoadFilesBytes>(recvData));
            }

            return outObj;
        }

        #region 驱动方式

        /// <summary>
        /// Serves the next piece of the loaded file only when the machine reports IsSuccess 1. Any
        /// other flag, or no file loaded, returns null, so nothing is sent and the offset does not
        /// move.
        /// </summary>
        public virtual OutGetFilesBytes ProcessGetFilesBytes(InGetFilesBytes model)
        {
            OutGetFilesBytes retModel = null;
            try
            {
                //断点续传驱动
                if (currentSendFileBytes != null && currentSendFileBytes.Length > 0)
                {
                    byte[] templetSendFile = currentSendFileBytes.Clone() as byte[];
                    //1表示请求成功，记录偏移量
                    if (model.IsSuccess == 1)
                    {
                        // Once the offset has reached the end, a further request takes the else
                        // branch and returns null, so the machine gets no reply.
                        retModel = new OutGetFilesBytes();
                        //是否最后一条
                        int endFlag = 0;
                        //单次数据为1025
                        int len = 1025;
                        //剩余量
                        int leftNum = templetSendFile.Length - currentSendFileOffSet;
                        //文件没有发送完成时
                        if (leftNum > 0)
                        {
                            //如果发送量小于单次发送数量，那么设置为最后一次
                            if (leftNum < len + 100)
                            {
                                // Pieces are 1025 bytes, but a remainder under 1125 goes whole as
                                // the last one, so the last piece is 100 to 1124 bytes unless the
                                // file is smaller. A 3000-byte file goes out as 1025 at 0, 1025 at
                                // 1025, then 950 at 2050 with IsLast 1.
                                len = leftNum;
                                endFlag = 1;
                            }

                            //拷贝需要发送的部分数据
                            byte[] btData = new byte[len];
                            Array.Copy(templetSendFile, currentSendFileOffSet, btData, 0, btData.Length);

                            retModel.IsLast = endFlag;
                            retModel.OffSet = currentSendFileOffSet;
                            // FileLength carries this piece's length, not the size of the whole
                            // file.
                            retModel.FileLength = len;
                            retModel.btData = btData;

                            //当前发送数据的偏移量
                            currentSendFileOffSet = currentSendFileOffSet + len;
                        }
                        else
                        {
                            //终止发送数据
                            return null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("文件下载驱动(0x05),异常" + ex.ToString());
            }
            return retModel;
        }

        /// <summary>
        /// Opens an upload. A non-empty FileDetail and a positive FileSize allocate a zeroed buffer
        /// of that size and answer IsContinue 1; otherwise the answer is IsContinue 0 and any
        /// earlier buffer stays as it was.
        /// </summary>
        public virtual OutUpLoadFiles ProcessUpLoadFiles(InUpLoadFiles model)
        {
            if (!string.IsNullOrEmpty(model.FileDetail) && model.FileSize > 0)
            {
                currentReceivedFileName = model.FileDetail;
                currentReceivedFileBytes = new byte[model.FileSize];
                return new OutUpLoadFiles() { IsContinue = 1, FileType = model.FileType };
            }
            else
            {
                return new OutUpLoadFiles() { IsContinue = 0, FileType = model.FileType };
            }
        }

        public virtual OutUpLoadFilesBytes ProcessUpLoadFilesBytes(InUpLoadFilesBytes model)
        {
            OutUpLoadFilesBytes retModel = new OutUpLoadFilesBytes();

            // A piece is accepted only if it fits wholly inside the buffer. With a 100-byte file
            // and a 30-byte piece, offsets 0 to 70 pass, and 71 fails since 71 + 30 exceeds 100. A
            // piece that arrives before any header fails the null check.
            if (currentReceivedFileBytes == null || model.btData == null
                || model.OffSet < 0 || model.OffSet > currentReceivedFileBytes.Length - model.btData.Length)
            {
                log.WriteErrorLogMessage("文件上传驱动(0x0F),数据偏移量超出文件长度");
                retModel.IsSuccess = 0;
                return retModel;
            }

            model.btData.CopyTo(currentReceivedFileBytes, model.OffSet);
            // Completion rests on the IsLast flag alone, not on a byte count. The finished handler
            // gets a copy, so pieces written later into the kept buffer do not change what it
            // received.
            if (model.IsLast == 1)
            {
                byte[] btData = new byte[currentReceivedFileBytes.Length];
                currentReceivedFileBytes.CopyTo(btData, 0);
                ProcessUpLoadFilesFinished(currentReceivedFileName, btData);
            }
            retModel.IsSuccess = 1;

            return retModel;
        }

        /// <summary>
        /// Returns the text after the first space, so "X 1234" gives "1234". With no space, IndexOf
        /// gives -1, the start becomes 0 and the whole string is kept. Failures are rethrown, and
        /// ProcessData then only logs them and sends no reply.
        /// </summary>
        public virtual OutGetRealPayCode ProcessGetRealPayCode(InGetRealPayCode model)
        {
            try
            {
                OutGetRealPayCode retModel = new OutGetRealPayCode();
                int index1 = model.ReceivedPayCode.IndexOf(' ') + 1;
                retModel.SendPayCode = model.ReceivedPayCode.Substring(index1, model.ReceivedPayCode.Length - index1);
                return retModel;
            }
            catch (Exception ex)
            {
                throw new Exception("error:条码解码(0x11)" + ex.ToString());
            }
        }

        /// <summary>
        /// 驱动响应基类
        /// </summary>
        /// <param name="inObj"></param>
        /// <returns></returns>
        public virtual OutResponseBase ProcessResponseBase(string command, InResponseBase model)
        {
            // Hands the parsed answer to the base class under the command string, where a waiting
            // sender can pick it up. The empty OutResponseBase is what DataFilter serializes as
            // the reply.
            base.CommandSet(command, model);
            return new OutResponseBase { };
        }

        #endregion 驱动方式

        #region 方法调用

        //如果长度大于 1024时，注意分片发送

        public void SendFileThread(byte[] btData)
        {
            // Runs SendFile on a task and returns at once. SendFile catches its own exceptions, so
            // nothing comes back to the caller.
            Task.Factory.StartNew(() => { this.SendFile(btData); });
        }

        /// <summary>
        /// 发送配置文件
        /// </summary>
        /// <param name="btData"></param>
        public void SendFile(byte[] btData)
        {
            try
            {
                // Pushes the array in 1024-byte pieces, and a remainder under 1124 bytes goes as
                // the last piece. A 2500-byte array is sent as 1024 at 0, 1024 at 1024, then 452
                // at 2048. An empty array sends nothing.
                int lenTotal = btData.Length;
                int offSet = 0;
                int endFlag = 0;
                while (true)
                {
                    int len = 1024;
                    int leftNum = lenTotal - offSet;
                    byte[] btDataTem;
                    if (leftNum > 0)
                    {
                        //如果发送量小于单次发送数量，那么设置为最后一次
                        if (leftNum < len + 100)
                        {
                            len = leftNum;
                            endFlag = 1;
                        }

                        //拷贝需要发送的部分数据
                        btDataTem = new byte[len];
                        Array.Copy(btData, offSet, btDataTem, 0, btDataTem.Length);

                        InRequestSendFile inRquestSendFile = new InRequestSendFile(offSet, endFlag, btDataTem);

                        InResponseBase inModelResponse = null;

                        if (endFlag == 0)
                        {
                            // Each piece that is not the last waits for the machine's answer (one
                            // try, 2000 ms). Only Result 0 moves the offset on; any other result
                            // ends the transfer.
                            inModelResponse = SendCommonMethod(inRquestSendFile, 1, null, "", 2000, 500);
                        }
                        else
                        {
                            // The last piece is sent without waiting for an answer, and the loop
                            // ends straight after it.
                            SendData2Machine(inRquestSendFile.command, inRquestSendFile.ToBytes(), 500);
                            break;
                        }
                        //并等待响应结果并等待上一条发送250拼命等待响应200
                        if (inModelResponse != null)
                        {
                            if (inModelResponse.Result == 0)
                            {
                                offSet = offSet + len;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            log.WriteLogMessage("发送文件超时，终止发送");
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("发送文件，异常" + ex.ToString());
            }
        }

        /// <summary>
        /// Sends the request's bytes and waits through SendData2MachineWaitForResponse. If the wait
        /// fails, sendCallback gets the request, but the caller still receives a fresh
        /// InResponseBase, as it does for a null request or an exception. Only a successful wait
        /// returns the parsed answer, which becomes null if that answer is not an InResponseBase.
        /// </summary>
        public InResponseBase SendCommonMethod(InRequestBase inModel, int retryTimes, Action<object> sendCallback, string strAutoReset = "", int millisecondsTimeout = 1500, int logMaxLength = 1024)
        {
            InResponseBase retModel = new InResponseBase();
            try
            {
                if (inModel != null)
                {
                    object inObj;
                    bool recvResult = SendData2MachineWaitForResponse(inModel.command, inModel.ToBytes(), retryTimes, out inObj, strAutoReset, millisecondsTimeout, logMaxLength);
                    if (recvResult == false)
                    {
                        if (sendCallback != null)
                        {
                            sendCallback.Invoke(inModel);
                        }
                    }
                    else
                    {
                        retModel = inObj as InResponseBase;
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("请求方法,异常：" + ex.ToString());
            }
            return retModel;
        }

        #endregion 方法调用

        #region 业务事件

        public abstract OutGetCardInfo ProcessGetCardInfo(InGetCardInfo model);

        public abstract OutSaveFlashCardChargeInfo ProcessSaveFlashCardChargeInfo(InSaveFlashCardChargeInfo model);

        public abstract OutSaveChargeRecord ProcessSaveChargeRecord(InSaveChargeRecord model);

        public abstract OutSyncHeartbeath ProcessSyncHeartbeath(InSyncHeartbeath model);

        /// <summary>
        /// Handles a 0x05 file request (payload longer than one byte). Its pieces are then served
        /// by ProcessGetFilesBytes.
        /// </summary>
        public abstract OutGetFiles ProcessGetFiles(InGetFiles model);

        /// <summary>
        /// Must be called before the machine starts 0x05 piece requests. It keeps the given array
        /// itself, restarts serving at offset 0 and drops any transfer in progress.
        /// </summary>
        public void InitCurrentSendFileInfo(byte[] btData)
        {
            currentSendFileBytes = btData;
            currentSendFileOffSet = 0;
        }

        public abstract OutGetFuzzyCarInfosByCarCode ProcessGetFuzzyCarInfosByCarCode(InGetFuzzyCarInfosByCarCode model);

        public abstract OutGetFuzzyCarInfosByTime ProcessGetFuzzyCarInfosByTime(InGetFuzzyCarInfosByTime model);

        public abstract OutGetDetailCarInfo ProcessGetDetailCarInfo(InGetDetailCarInfo model);

        public abstract OutGetCarInfoBase ProcessGetCarInfoByQRCode(InGetCarInfoByQRCode model);

        public abstract OutGetCarInfoBase ProcessGetCarInfoByCarCode(InGetCarInfoByCarCode model);

        public abstract OutGetCarInfoBase ProcessGetCarInfoBySerial(InGetCarInfoBySerial model);

        public abstract OutGetReduceMoney ProcessGetReduceMoney(InGetReduceMoney model);

        /// <summary>
        /// Called once the upload piece flagged IsLast is stored. It receives the header's
        /// FileDetail as the name and a copy of the whole buffer.
        /// </summary>
        public abstract void ProcessUpLoadFilesFinished(string fileName, byte[] btData);

        public abstract OutGetPayCode ProcessGetPayCode(InGetPayCode model);

        public abstract OutWxALiPay ProcessWxALiPay(InWxALiPay model);

        public abstract OutGetOperateInfo ProcessGetOperateInfo(InGetOperateInfo model);

        public abstract OutOperatorLogin ProcessOperatorLogin(InOperatorLogin model);

        public abstract OutConfirmValidJM ProcessConfirmValidJM(InConfirmValidJM model);

        #region 扩展接口

        /// <summary>
        /// The Ex handlers answer 0x38–0x3B and take the same inputs as the 0x08–0x0B handlers.
        /// </summary>
        public abstract OutGetDetailCarInfoEx ProcessGetDetailCarInfoEx(InGetDetailCarInfo model);

        public abstract OutGetCarInfoBaseEx ProcessGetCarInfoByQRCodeEx(InGetCarInfoByQRCode model);

        public abstract OutGetCarInfoBaseEx ProcessGetCarInfoByCarCodeEx(InGetCarInfoByCarCode model);

        public abstract OutGetCarInfoBaseEx ProcessGetCarInfoBySerialEx(InGetCarInfoBySerial model);

        #endregion 扩展接口

        #endregion 业务事件
    }
}
