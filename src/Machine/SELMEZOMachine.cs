/*
 * Reads framed requests from a device, decodes the UTF-8 JSON inside them, and routes each request
 * by its command. Requests that repeat the last answered recordid for their command get a bare
 * reply instead of being handled again. Other requests go either to the acknowledgement path, for
 * commands this side sent earlier, or to handlers that build a reply. A reply is sent back,
 * wrapped in a point-to-point envelope when its type carries that attribute, and is also forwarded
 * to the platform when the request gave a callback_url. Outgoing commands are built from typed
 * arguments and sent on background tasks that wait for a response. Their acknowledgements later
 * arrive through ProcessData and are passed to CommandSet.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using MachineLib.SELMEZOModel;
using MachineLib.MachineFactory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UtilsLib;
using UtilsLib.IO.Log;
using UtilsLib.SocketUtils;

namespace MachineLib.Machine
{
    public abstract class SELMEZOMachine : RFMachine
    {
        /// <summary>
        /// Each handler receives the request that DataFilter deserialized from the incoming JSON.
        /// It returns the reply model; a null return means nothing is sent back and the recordid is
        /// not remembered.
        /// </summary>
        public abstract Out_equipment_confirm_charge Process_equipment_confirm_charge(In_equipment_confirm_charge model);
        public abstract Out_equipment_operate_gate Process_equipment_operate_gate(In_equipment_operate_gate model);
        public abstract Out_equipment_correct_plate_no Process_equipment_correct_plate_no(In_equipment_correct_plate_no model);
        public abstract Out_equipment_currentlane_image Process_equipment_currentlane_image(In_equipment_currentlane_image model);
        public abstract Out_equipment_query_discount_info Process_equipment_query_discount_info(In_equipment_query_discount_info model);
        public abstract Out_equipment_receive_cash Process_equipment_receive_cash(In_equipment_receive_cash model);
        public abstract Out_equipment_check_in Process_equipment_check_in(In_equipment_check_in model);
        public abstract Out_equipment_alarm Process_equipment_alarm(In_equipment_alarm model);

        /// <summary>
        /// Maps each command seen to the recordid of its last answered request. ProcessData adds an
        /// empty entry for a new command before isAgainData indexes it, so that lookup finds the
        /// key.
        /// </summary>
        public Dictionary<string, string> dicAgainData = new Dictionary<string, string>();

        public SELMEZOMachine(string machineNo, ILog log, RFMachineFactory machineFactory)
            : base(machineNo, log, machineFactory)
        {
        }

        public override void ProcessData(byte[] data)
        {
            try
            {
                if (data != null && data.Length > 0)
                {
                    // Only the domain bytes returned by machineFactory.GetDomainData are decoded;
                    // any parse failure below lands in the catch and is logged.
                    string domainData = Encoding.UTF8.GetString(machineFactory.GetDomainData(data));
                    log.WriteLogMessage("接收数据域：" + domainData);
                    JObject jobj = JObject.Parse(domainData);
                    if (jobj != null)
                    {
                        // A missing command or recordid becomes an empty string. An empty command
                        // matches no case in DataFilter, so no reply is produced.
                        string command = jobj["command"] != null ? jobj["command"].Value<string>() : "";
                        string recordId = jobj["recordid"] != null ? jobj["recordid"].Value<string>() : "";
                        // This must run before isAgainData, whose dictionary indexer needs the key
                        // to exist.
                        if (!dicAgainData.ContainsKey(command))
                        {
                            dicAgainData.Add(command, "");
                        }
                        // For a duplicate this bare model is what gets sent back, so the device
                        // still receives a reply to its repeat without the handler running twice.
                        OutBaseModel outModel = new OutBaseModel(machineNo, command);
                        if (!isAgainData(command, recordId))
                        {
                            // Returns null for acknowledgement commands and unknown commands,
                            // which skips the reply, the callback and the recordid update.
                            outModel = DataFilter(command, jobj);
                        }
                        else
                        {
                            log.WriteLogMessage("重复数据直接过滤" + recordId);
                        }
                        if (outModel != null)
                        {
                            // The attribute is looked up on the runtime type of the reply, so each
                            // concrete reply model decides its own envelope.
                            ModelTypeAttribute modelType = Attribute.GetCustomAttribute(outModel.GetType(), typeof(ModelTypeAttribute)) as ModelTypeAttribute;
                            if (modelType != null && modelType.dataTransType == DataTransType.PointToPoint)
                            {
                                InOut_sp_point_to_point pointModel = new InOut_sp_point_to_point(machineNo)
                                {
                                    data = outModel,
                                    data_no = GuidUtil.GetGUID(),
                                    topic = modelType.topicType.ToString().ToLower()
                                };
                                // Sent under the envelope's own command, not the request's
                                // command; the topic is the lower-cased topicType name.
                                SendData2Machine(pointModel.command, BuildReturnDomainData(pointModel), 1024);
                            }
                            else
                            {
                                SendData2Machine(command, BuildReturnDomainData(outModel), 1024);
                            }
                            string callbackUrl = jobj["callback_url"] != null ? jobj["callback_url"].Value<string>() : "";
                            if (!string.IsNullOrEmpty(callbackUrl))
                            {
                                // The callback carries both the original request and the reply, is
                                // tried twice, and has no failure callback.
                                Send_sp_car_park_to_platform(Build_sp_car_park_to_platform_callback(jobj, outModel), 2, null);
                            }
                            // Stored only after a reply goes out. Example: recordid "A" answered,
                            // then "A" again is a duplicate, while a later "B" is handled and
                            // replaces it. An empty recordid is stored too but never counts as a
                            // duplicate.
                            dicAgainData[command] = recordId;
                        }
                        else if (!string.IsNullOrEmpty(recordId))
                        {
                            log.WriteLogMessage("处理接收数据失败：" + recordId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("处理机器人请求数据：异常！" + ex.ToString());
            }
        }

        /// <summary>
        /// Maps a command name to its handling. A command that matches no case returns null.
        /// </summary>
        public virtual OutBaseModel DataFilter(string command, JObject jobj)
        {
            OutBaseModel result = null;
            switch (command)
            {
                // Acknowledgement of a platform pass-through sent by Send_sp_car_park_to_platform;
                // no reply is produced.
                case "sp_car_park_to_platform":
                    Process_SendCommandResponse_sp_car_park_to_platform(jobj.ToObject<Out_sp_car_park_to_platform>());
                    break;
                // Acknowledgements of commands sent through SendCommonMethod; result stays null,
                // so nothing is sent back.
                case "car_park_plate_in":
                case "car_park_out_bill":
                case "car_park_show_message":
                case "car_park_print":
                    Process_SendCommandResponse(jobj.ToObject<OutBaseModel>());
                    break;
                // Heartbeat is the one virtual handler with a default reply; the rest are
                // abstract.
                case "equipment_heartbeat":
                    result = Process_equipment_heartbeat(jobj.ToObject<In_equipment_heartbeat>());
                    break;
                case "equipment_confirm_charge":
                    result = Process_equipment_confirm_charge(jobj.ToObject<In_equipment_confirm_charge>());
                    break;
                case "equipment_operate_gate":
                    result = Process_equipment_operate_gate(jobj.ToObject<In_equipment_operate_gate>());
                    break;
                case "equipment_correct_plate_no":
                    result = Process_equipment_correct_plate_no(jobj.ToObject<In_equipment_correct_plate_no>());
                    break;
                case "equipment_currentlane_image":
                    result = Process_equipment_currentlane_image(jobj.ToObject<In_equipment_currentlane_image>());
                    break;
                case "equipment_query_discount_info":
                    result = Process_equipment_query_discount_info(jobj.ToObject<In_equipment_query_discount_info>());
                    break;
                case "equipment_receive_cash":
                    result = Process_equipment_receive_cash(jobj.ToObject<In_equipment_receive_cash>());
                    break;
                case "equipment_check_in":
                    result = Process_equipment_check_in(jobj.ToObject<In_equipment_check_in>());
                    break;
                case "equipment_alarm":
                    result = Process_equipment_alarm(jobj.ToObject<In_equipment_alarm>());
                    break;
            }
            return result;
        }

        /// <summary>
        /// True only when both the stored id and the incoming id are non-empty and equal. If the
        /// command was never seeded, the indexer throws; the error is logged and false is returned.
        /// </summary>
        public bool isAgainData(string command, string id)
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(dicAgainData[command]) && !string.IsNullOrEmpty(id) && dicAgainData[command] == id)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("判断去重数据异常：" + command + ";" + id + ";" + ex.ToString());
            }
            return result;
        }

        public virtual Out_equipment_heartbeat Process_equipment_heartbeat(In_equipment_heartbeat model)
        {
            // Replies success with the local clock formatted as "yyyy-MM-dd HH:mm:ss".
            return new Out_equipment_heartbeat(machineNo)
            {
                rescode = "0",
                resmsg = "success",
                system_datetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
        }

        public void Send_car_park_plate_in(string plate_no, string lane_name, int retryTimes)
        {
            // Stamps the entry with the current local time.
            Send_car_park_plate_in(plate_no, lane_name, DateTime.Now, retryTimes);
        }

        public void Send_car_park_plate_in(string plate_no, string lane_name, DateTime entering_datetime, int retryTimes)
        {
            In_car_park_plate_in model = new In_car_park_plate_in(machineNo);
            model.plate_no = plate_no;
            model.lane_name = lane_name;
            model.entering_datetime = entering_datetime.ToString("yyyy-MM-dd HH:mm:ss");
            SendCommonMethod(model, retryTimes, null);
        }

        public void Send_car_park_out_bill(string plate_no, string corrected_plate, CheckStatusType check_status, DateTime entering_datetime, DateTime leaving_datetime, DateTime charge_datetime, int amount_receivable, int amount_received, int discount_amount, string lane_name, int user_type, DateTime? last_charge_datetime, UpdateStatusType bill_update_status, int retryTimes)
        {
            // Fills an empty eigenvalue and an empty discount list, then continues down the
            // overload chain.
            Send_car_park_out_bill(plate_no, corrected_plate, check_status, entering_datetime, leaving_datetime, charge_datetime, amount_receivable, amount_received, discount_amount, lane_name, user_type, last_charge_datetime, bill_update_status, "", new List<DiscountClass>(), retryTimes);
        }

        public void Send_car_park_out_bill(string plate_no, string corrected_plate, CheckStatusType check_status, DateTime entering_datetime, DateTime leaving_datetime, DateTime charge_datetime, int amount_receivable, int amount_received, int discount_amount, string lane_name, int user_type, DateTime? last_charge_datetime, UpdateStatusType bill_update_status, string eigenvalue, List<DiscountClass> discount_items, int retryTimes)
        {
            // Adds an empty entering lane, an empty charge record list and allow_discount "1".
            Send_car_park_out_bill(plate_no, corrected_plate, check_status, entering_datetime, leaving_datetime, charge_datetime, amount_receivable, amount_received, discount_amount, lane_name, user_type, last_charge_datetime, bill_update_status, eigenvalue, discount_items, "", new List<ChargeRecord>(), retryTimes, "1");
        }

        public void Send_car_park_out_bill(string plate_no, string corrected_plate, CheckStatusType check_status, DateTime entering_datetime, DateTime leaving_datetime, DateTime charge_datetime, int amount_receivable, int amount_received, int discount_amount, string lane_name, int user_type, DateTime? last_charge_datetime, UpdateStatusType bill_update_status, string eigenvalue, List<DiscountClass> discount_items, string entering_lane_name, List<ChargeRecord> charge_records, int retryTimes, string allow_discount = "1")
        {
            In_car_park_out_bill model = new In_car_park_out_bill(machineNo);
            // openid is always sent blank from here.
            model.openid = "";
            model.plate_no = plate_no;
            // With no correction, the original plate is sent as the corrected plate.
            model.corrected_plate = !string.IsNullOrEmpty(corrected_plate) ? corrected_plate : plate_no;
            // Enums are sent as their numeric value in string form.
            model.check_status = ((int)check_status).ToString();
            model.entering_datetime = entering_datetime.ToString("yyyy-MM-dd HH:mm:ss");
            model.leaving_datetime = leaving_datetime.ToString("yyyy-MM-dd HH:mm:ss");
            model.charge_datetime = charge_datetime.ToString("yyyy-MM-dd HH:mm:ss");
            // Amounts are sent as plain integer strings, for example 1500 becomes "1500".
            model.amount_receivable = amount_receivable.ToString();
            model.amount_received = amount_received.ToString();
            model.discount_amount = discount_amount.ToString();
            model.lane_name = lane_name;
            model.user_type = user_type.ToString();
            // A null last charge time becomes an empty string rather than being left out.
            model.last_charge_datetime = last_charge_datetime.HasValue ? last_charge_datetime.Value.ToString("yyyy-MM-dd HH:mm:ss") : "";
            model.bill_update_status = ((int)bill_update_status).ToString();
            model.eigenvalue = eigenvalue;
            model.discount_items = discount_items;
            model.entering_lane_name = entering_lane_name;
            model.charge_records = charge_records;
            model.allow_discount = allow_discount;
            Send_car_park_out_bill(model, retryTimes);
        }

        public void Send_car_park_out_bill(In_car_park_out_bill model, int retryTimes)
        {
            // A null model is only logged; no send is started.
            if (model != null)
            {
                SendCommonMethod(model, retryTimes, null);
            }
            else
            {
                log.WriteLogMessage("------------上传账单不可为null");
            }
        }

        public void Send_car_park_show_message(string message_info, string voice_filename, int retryTimes)
        {
            // The shorter overloads pass empty strings for plate, display seconds and colour.
            Send_car_park_show_message(message_info, voice_filename, "", retryTimes);
        }

        public void Send_car_park_show_message(string message_info, string voice_filename, string plate_no, int retryTimes)
        {
            Send_car_park_show_message(message_info, voice_filename, plate_no, "", "", retryTimes);
        }

        public void Send_car_park_show_message(string message_info, string voice_filename, string plate_no, string display_seconds, string message_color, int retryTimes)
        {
            In_car_park_show_message model = new In_car_park_show_message(machineNo);
            model.message_info = message_info;
            model.voice_filename = voice_filename;
            model.plate_no = plate_no;
            model.display_seconds = display_seconds;
            model.message_color = message_color;
            SendCommonMethod(model, retryTimes, null);
        }

        /// <summary>
        /// Sends one byte to remoteIp on the given UDP port and reads back JSON with "status" and
        /// "time". It returns the status and puts the time in milliseconds. The result stays 255
        /// with milliseconds 0 when remoteIp is empty, or when the exchange or parsing fails.
        /// </summary>
        public int CheckGeomagneticStatus(int port, out int milliseconds)
        {
            int status = 255;
            milliseconds = 0;
            if (!string.IsNullOrEmpty(remoteIp))
            {
                UdpSocketClient client = new UdpSocketClient(remoteIp, port, 2000, 1024);
                try
                {
                    client.Connect();
                    byte[] response = client.SendAndReceive(new byte[] { 1 });
                    string text = Encoding.UTF8.GetString(response);
                    log.WriteLogMessage("查询机器人地感状态:" + text);
                    JObject jobj = JObject.Parse(text);
                    if (jobj != null)
                    {
                        // A reply missing either key throws here, before either result is set, and
                        // falls through to the 255 result with milliseconds 0.
                        int time = jobj["time"].Value<int>();
                        status = jobj["status"].Value<int>();
                        milliseconds = time;
                    }
                }
                catch (Exception ex)
                {
                    log.WriteErrorLogMessage("查询机器人地感状态异常" + ex.ToString());
                }
                finally
                {
                    // The socket is closed on every path once the client exists, including after
                    // an exception.
                    client.CloseSocket();
                }
            }
            return status;
        }

        /// <summary>
        /// Unlike the other senders, this goes through the platform pass-through path, so a failure
        /// hands sendCallback the pass-through wrapper rather than this model.
        /// </summary>
        public void Send_car_park_write_off_discount(string plate_no, DateTime leaving_datetime, string operation_type, List<DiscountWriteOffClass> discount_code_list, int retryTimes, Action<object> sendCallback)
        {
            In_car_park_write_off_discount model = new In_car_park_write_off_discount(machineNo);
            model.plate_no = plate_no;
            model.leaving_datetime = leaving_datetime.ToString("yyyy-MM-dd HH:mm:ss");
            model.operation_type = operation_type;
            model.discount_code_list = discount_code_list;
            Send_car_park_write_off_discount(model, retryTimes, sendCallback);
        }

        public void Send_car_park_write_off_discount(In_car_park_write_off_discount model, int retryTimes, Action<object> sendCallback)
        {
            if (model != null)
            {
                // Returns null if building fails; Send_sp_car_park_to_platform then sends nothing
                // and does not invoke the callback.
                In_sp_car_park_to_platform platformModel = Build_sp_car_park_to_platform_initiative(model);
                Send_sp_car_park_to_platform(platformModel, retryTimes, sendCallback);
            }
            else
            {
                log.WriteLogMessage("------------优惠券核销（透传）不可为null");
            }
        }

        public void Send_car_park_print_change(int retryTimes, string order_id, string plate_no, DateTime charge_datetime, int change_amount, string qrcode)
        {
            // The print content is itself a JSON string with every value, including the amount, as
            // text; the type passed below is "0".
            JObject content = new JObject(
                new JProperty("order_id", order_id),
                new JProperty("plate_no", plate_no),
                new JProperty("charge_datetime", charge_datetime.ToString("yyyy-MM-dd HH:mm:ss")),
                new JProperty("change_amount", change_amount.ToString()),
                new JProperty("qrcode", qrcode));
            Send_car_park_print(JsonConvert.SerializeObject(content), "0", retryTimes);
        }

        public void Send_car_park_print(string content, string type, int retryTimes)
        {
            // Each print request gets a fresh GUID through its constructor.
            In_car_park_print model = new In_car_park_print(machineNo, GuidUtil.GetGUID())
            {
                content = content,
                type = type
            };
            SendCommonMethod(model, retryTimes, null);
        }

        /// <summary>
        /// Wraps a handled request for the platform: type "0", sub_type "999", the mid, and data
        /// holding biz_data (the received request) and result_data (the serialized reply, or an
        /// empty object for a null reply). Returns null if building throws.
        /// </summary>
        public In_sp_car_park_to_platform Build_sp_car_park_to_platform_callback(JObject inJobject, OutBaseModel outModel)
        {
            In_sp_car_park_to_platform result = null;
            try
            {
                JObject wrapper = new JObject();
                JObject payload = new JObject();
                JObject bizData = inJobject;
                JObject resultData = new JObject();
                if (outModel != null)
                {
                    resultData = JObject.FromObject(outModel);
                }
                payload.Add("biz_data", bizData);
                payload.Add("result_data", resultData);
                wrapper.Add("type", "0");
                wrapper.Add("sub_type", "999");
                wrapper.Add("mid", machineNo);
                wrapper.Add("data", payload);
                result = new In_sp_car_park_to_platform(machineNo);
                result.data_no = GuidUtil.GetGUID();
                result.data = wrapper;
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("建立线上下发回调数据，异常" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Wraps a model this side sends on its own initiative: type "0", sub_type "998", the mid,
        /// and data holding the serialized model. It uses an empty object when the model is null
        /// and returns null if building throws.
        /// </summary>
        public In_sp_car_park_to_platform Build_sp_car_park_to_platform_initiative(InBaseModel inModel)
        {
            In_sp_car_park_to_platform result = null;
            try
            {
                JObject wrapper = new JObject();
                JObject payload = new JObject();
                if (inModel != null)
                {
                    payload = JObject.FromObject(inModel);
                }
                wrapper.Add("type", "0");
                wrapper.Add("sub_type", "998");
                wrapper.Add("mid", machineNo);
                wrapper.Add("data", payload);
                result = new In_sp_car_park_to_platform(machineNo);
                result.data_no = GuidUtil.GetGUID();
                result.data = wrapper;
            }
            catch (Exception ex)
            {
                log.WriteErrorLogMessage("建立线上下主动透传数据，异常" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Returns at once; the send runs on a background task. The wait uses the wrapper's
        /// data_no, and the matching acknowledgement is passed to CommandSet by
        /// Process_SendCommandResponse_sp_car_park_to_platform. A null model does nothing.
        /// </summary>
        public void Send_sp_car_park_to_platform(In_sp_car_park_to_platform inModel, int retryTimes, Action<object> sendCallback)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (inModel != null)
                    {
                        string json = JsonConvert.SerializeObject(inModel);
                        bool sent = SendData2MachineWaitForResponse(inModel.command, BuildReturnDomainData(json), retryTimes, inModel.data_no, 1500, 1024);
                        if (!sent)
                        {
                            log.WriteLogMessage("++++++透传失败++++++：" + json);
                            if (sendCallback != null)
                            {
                                // On failure the callback receives the whole pass-through wrapper.
                                sendCallback(inModel);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.WriteErrorLogMessage("包装透传发送异常：" + ex.ToString());
                }
            });
        }

        /// <summary>
        /// Returns at once and sends on a background task. Point-to-point models are wrapped in an
        /// envelope, but the wait still uses the inner model's command with an empty data number.
        /// The acknowledgement is matched by command alone in Process_SendCommandResponse.
        /// </summary>
        public void SendCommonMethod(InBaseModel inModel, int retryTimes, Action<object> sendCallback)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (inModel != null)
                    {
                        string json = "";
                        ModelTypeAttribute modelType = Attribute.GetCustomAttribute(inModel.GetType(), typeof(ModelTypeAttribute)) as ModelTypeAttribute;
                        if (modelType != null && modelType.dataTransType == DataTransType.PointToPoint)
                        {
                            InOut_sp_point_to_point pointModel = new InOut_sp_point_to_point(machineNo)
                            {
                                data = inModel,
                                data_no = GuidUtil.GetGUID(),
                                topic = modelType.topicType.ToString().ToLower()
                            };
                            json = JsonConvert.SerializeObject(pointModel);
                        }
                        else
                        {
                            json = JsonConvert.SerializeObject(inModel);
                        }
                        bool sent = SendData2MachineWaitForResponse(inModel.command, BuildReturnDomainData(json), retryTimes, "", 1500, 1024);
                        if (!sent)
                        {
                            log.WriteLogMessage("++++++线程发送命令失败++++++：" + json);
                            if (sendCallback != null)
                            {
                                // On failure the callback receives the unwrapped model, even when
                                // an envelope was sent.
                                sendCallback(inModel);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.WriteErrorLogMessage("线程发送命令,异常：" + ex.ToString());
                }
            });
        }

        public void Process_SendCommandResponse(OutBaseModel model)
        {
            // Only responses with rescode "0" are passed on; any other response, or a null one, is
            // ignored.
            if (model != null && model.rescode == "0")
            {
                CommandSet(model.command, null);
            }
        }

        public void Process_SendCommandResponse_sp_car_park_to_platform(Out_sp_car_park_to_platform model)
        {
            if (model != null)
            {
                // The key joins command and data_no, so several pass-throughs pending under one
                // command are told apart by their data_no.
                string key = model.command + model.data_no;
                CommandSet(key, null);
            }
        }

        /// <summary>
        /// Serializes with Json.NET, then logs and UTF-8 encodes through the string overload.
        /// </summary>
        protected byte[] BuildReturnDomainData(object objData)
        {
            return BuildReturnDomainData(JsonConvert.SerializeObject(objData));
        }

        protected byte[] BuildReturnDomainData(string strData)
        {
            log.WriteLogMessage("包装发送数据域：" + strData);
            return Encoding.UTF8.GetBytes(strData);
        }
    }
}
