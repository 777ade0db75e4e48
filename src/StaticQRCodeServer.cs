/*
 * Polls an HTTP service on a timer for commands for one park and answers the ones it understands.
 * Each poll posts the park number, reads a "commands" array, and hands every "noplate_qrcode" item
 * to the Event_noplate_qrcode subscriber. Items the subscriber accepts are gathered into a reply
 * posted to that command's callback_url. All requests go through PostMsg, which encrypts the body
 * and decrypts the reply when EncryptClass is set. Start must be called, and its parameter checks
 * pass, before any polling happens.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Timers;
using UtilsLib;
using UtilsLib.HttpUtils;
using UtilsLib.IO.Log;

namespace MachineLib
{
    /// <summary>
    /// 静态二维码服务
    /// </summary>
    public class StaticQRCodeServer
    {
        /// <summary>
        /// Created only in Start, so it stays null if the checks fail.
        /// </summary>
        private Timer keepAliveTime;
        /// <summary>
        /// 定时拉取定时间间隔(秒)
        /// </summary>
        private int keepAliveTimeInterval;

        private string parkID;

        private string mainUrl;

        private ILog log;

        /// <summary>
        /// Optional; when null, requests and replies pass as plain text.
        /// </summary>
        public UtilsLib.EncryptUtils.IEncrypt EncryptClass { get; set; }

        /// <summary>
        /// With several subscribers, invoking a Func event returns only the last handler's result.
        /// </summary>
        public event Func<string,bool> Event_noplate_qrcode;

        /// <param name="log">日志</param>
        /// <param name="keepAliveTimeInterval">定时拉取定时间间隔(秒)</param>
        /// <param name="parkID">车场ID</param>
        /// <param name="mainUrl">机器人服务地址</param>
        public StaticQRCodeServer(ILog log, int keepAliveTimeInterval, string parkID, string mainUrl)
        {
            this.log = log;
            this.keepAliveTimeInterval = keepAliveTimeInterval;
            this.parkID = parkID;
            this.mainUrl = mainUrl;
        }

        /// <summary>
        /// 开始服务
        /// </summary>
        public void Start()
        {
            string checkMsg;
            if(CheckParam(out checkMsg))
            {
                // The interval is given in seconds and converted to milliseconds, so 30 gives
                // 30000.
                keepAliveTime = new Timer(keepAliveTimeInterval * 1000);
                keepAliveTime.Elapsed += KeepAliveTimeClick;
                keepAliveTime.Start();
            }
            else
            {
                // On a failed check, only the message is logged and no timer is created.
                log.WriteLogMessage(checkMsg);
            }
        }

        /// <summary>
        /// 检查参数
        /// </summary>
        private bool CheckParam(out string msg)
        {
            msg = "";
            // Checks run in order, and the first failing one supplies the message.
            if (string.IsNullOrEmpty(parkID))
            {
                msg = "车场ID不可为空";
                return false;
            }
            else if (string.IsNullOrEmpty(mainUrl))
            {
                msg = "机器人服务地址不可为空";
                return false;
            }
            else if (keepAliveTimeInterval < 1)
            {
                msg = "定时拉取数据时间间隔不可小于1秒";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 发起定时拉取
        /// </summary>
        private void KeepAliveTimeClick(object sender, ElapsedEventArgs e)
        {
            // Stopping before the poll and restarting after it prevents overlapping polls; the
            // next tick is counted from the end of this poll.
            keepAliveTime.Stop();
            SendKeepAliveTime();
            keepAliveTime.Start();
        }

        /// <summary>
        /// 定时拉取车道信息
        /// </summary>
        private void SendKeepAliveTime()
        {
            try
            {
                // mainUrl is joined without adding a separator, so it must already end where the
                // path can follow.
                string sendUrl = mainUrl + "bumblebee/open.do?method=get";
                string sendMsg = "{\"parkno\":\"" + parkID + "\"}";
                var reviceMessage = PostMsg(sendUrl, sendMsg);

                // An empty reply or a literal "{}" means there is nothing to do.
                if(!string.IsNullOrEmpty(reviceMessage) && reviceMessage != "{}")
                {
                    ProcessKeepAliveTimeData(reviceMessage);
                }
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("定时拉取数据异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 处理定时拉取返回的数据
        /// </summary>
        public void ProcessKeepAliveTimeData(string reviceMessage)
        {
            try
            {
                //解析外部平台返回的数据，进行处理后返回
                JObject allInfo = JObject.Parse(reviceMessage);
                if (allInfo != null)
                {
                    JArray command = (JArray)allInfo["commands"];
                    if (command != null && command.Count > 0)
                    {
                        for (int i = 0; i < command.Count; i++)
                        {
                            string commandType = command[i]["command"].Value<string>();
                            string data="";
                            // Only "noplate_qrcode" is handled; any other command leaves data
                            // empty, and nothing is posted back for it.
                            switch (commandType)
                            {
                                //无牌车二维码入场
                                case "noplate_qrcode":
                                    data = Process_noplate_qrcode((JObject)command[i]["data"]);
                                    break;
                            }

                            if(!string.IsNullOrEmpty(data))
                            {
                                
                                // callback_url is read only when there is a reply to send.
                                PostMsg(command[i]["callback_url"].Value<string>(), data);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("处理拉取返回的数据异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 处理无牌车二维码数据
        /// </summary>
        private string Process_noplate_qrcode(JObject jobj)
        {
            // Returns an empty string when there is no subscriber, no items, or no accepted item,
            // and then the caller posts nothing.
            string returnStr = "";
            JObject jobjAll = new JObject();
            JArray returnAllData = new JArray();
            try
            {
                if (jobj != null)
                {
                    // The command's "data" object must hold its own "data" array of items.
                    JArray datas = (JArray)jobj["data"];
                    if (datas != null && datas.Count > 0)
                    {
                        for (int i = 0; i < datas.Count; i++)
                        {
                            if(Event_noplate_qrcode != null)
                            {
                                var oneData = JsonConvert.SerializeObject(datas[i]);
                                try
                                {
                                    // Each item is handled separately: a false result or an
                                    // exception leaves that item out of the reply, and the
                                    // remaining items are still processed.
                                    var operResult =  Event_noplate_qrcode(oneData);
                                    if(operResult)
                                    {
                                        JObject tempOne = new JObject();
                                        // Each accepted item is answered by its "openid" with
                                        // rescode "0".
                                        tempOne.Add("openid", datas[i]["openid"].Value<string>());
                                        tempOne.Add("rescode", "0");
                                        tempOne.Add("resmsg", "success");
                                        returnAllData.Add(tempOne);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    log.WriteErrorLogMessage("处理无牌车二维码入场的" + oneData + "异常" + ex.ToString());
                                }
                                 
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                log.WriteErrorLogMessage("处理无牌车二维码异常" + ex.ToString());
            }

            try
            {
                // The reply has the shape {"parkno": parkID, "data": [accepted items]}.
                if (returnAllData != null && returnAllData.Count > 0)
                {
                    jobjAll.Add("parkno", parkID);
                    jobjAll.Add("data", returnAllData);
                    returnStr = JsonConvert.SerializeObject(jobjAll);
                }
            }
            catch(Exception ex)
            {
                log.WriteErrorLogMessage("处理无牌车二维码严重异常，序列化jsonobject失败" + ex.ToString());
            }


            return returnStr;
        }

        /// <summary>
        /// 发送消息并且返回结果
        /// </summary>
        private string PostMsg(string url, string msg)
        {
            string reStr = "";
            // An empty body is never sent, and "" is returned.
            if (!string.IsNullOrEmpty(msg))
            {
                // The plain text is logged before encryption.
                log.WriteLogMessage("发送平台:" + msg);
                if(this.EncryptClass != null)
                {
                    msg = EncryptClass.Encrypt(msg);
                }
                
                reStr= HttpClient.Post(url, msg);
                if (!string.IsNullOrEmpty(reStr))
                {
                    if(this.EncryptClass!=null)
                    {
                        // Only a non-empty reply is decrypted; an empty one is returned as "".
                        reStr = EncryptClass.Decrypt(reStr);
                    }

                    log.WriteLogMessage("平台返回:" + reStr);
                }
            }
            else
            {
                log.WriteLogMessage("发送平台url" + url + "数据为空，不发送");
            }

            return reStr;
        }
    }
}
