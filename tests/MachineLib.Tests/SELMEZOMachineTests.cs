/*
 * Integration tests that start a MainServer with RobotFactory on a loopback port and connect a
 * TestDevice as terminal R1, exchanging JSON inside factory-built frames. For inbound commands, a
 * test sends JSON, reads the JQRX-headed reply and takes the parsed request from the robot's
 * Handled queue. For outbound commands, a test calls a Send_ method on the robot and answers with
 * the matching data_no so resending stops. Timeouts, the sleeps in Answer and device.Silent set
 * the timing that each test depends on.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MachineLib.MachineFactory;
using MachineLib.SELMEZOModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MachineLib.Tests
{
    /// <summary>
    /// A robot terminal (mid R1) talking to a real MainServer on 127.0.0.1.
    /// </summary>
    public class SELMEZOMachineTests : IDisposable
    {
        /// <summary>
        /// Used on the device side only, to build outgoing frames and unwrap the server's frames.
        /// </summary>
        private readonly RobotFactory factory = new RobotFactory();
        private readonly MainServer<RobotFactory> server;
        private readonly TestDevice device;
        /// <summary>
        /// Reply to the heartbeat sent in the constructor, kept for the heartbeat test.
        /// </summary>
        private readonly JObject firstReply;

        public SELMEZOMachineTests()
        {
            server = Server.Start<RobotFactory>(new ListLog(), out int port);
            device = new TestDevice(port, factory);
            // Sends a first frame as R1 so the server knows R1 before any test looks it up through
            // Robot. Reading the reply here also drains it, so each test's first Read gets its own
            // answer.
            Send("{mid:'R1',command:'equipment_heartbeat'}");
            firstReply = Read();
        }

        public void Dispose() => device.Dispose();

        /// <summary>
        /// Looked up on every use; the cast throws if the server holds a different machine type for
        /// R1.
        /// </summary>
        private RobotMachine Robot => (RobotMachine)server.GetRFMachine("R1");

        /// <summary>
        /// Parsing and re-serializing with Formatting.None turns the relaxed single-quoted JSON in
        /// the tests into compact standard JSON before it is framed.
        /// </summary>
        private static void Send(TestDevice device, RFMachineFactory factory, string json) => device.Send(factory.BuildReturnData("", "", JObject.Parse(json).ToString(Formatting.None)));

        /// <summary>
        /// Checks the frame's first four ASCII bytes against the expected head, then parses the
        /// payload that GetDomainData extracts as UTF-8 JSON. The head is "JQRX" on the R1 link and
        /// "RFYG" on the forwarder link.
        /// </summary>
        private static JObject Read(TestDevice device, RFMachineFactory factory, string head)
        {
            byte[] frame = device.ReadFrame();
            Assert.Equal(head, Encoding.ASCII.GetString(frame, 0, 4));
            return JObject.Parse(Encoding.UTF8.GetString(factory.GetDomainData(frame)));
        }

        private void Send(string json) => Send(device, factory, json);

        private JObject Read() => Read(device, factory, "JQRX");

        /// <summary>
        /// Answers a command after a short delay, then lets the released sender finish.
        /// </summary>
        private void Answer(JObject request)
        {
            // The first pause lets the sender start waiting before the answer arrives. The reply
            // copies command and data_no from the request, which is what the tests rely on to stop
            // resending. The pause afterwards lets the sender act on the answer before the next
            // Read or Silent check.
            Thread.Sleep(100);
            Send(new JObject { ["mid"] = "R1", ["command"] = request["command"], ["data_no"] = request["data_no"], ["rescode"] = "0" }.ToString());
            Thread.Sleep(100);
        }

        private T Handled<T>()
        {
            // Fails if no handler has queued a request within 5 seconds.
            Assert.True(Robot.Handled.TryTake(out InBaseModel model, 5000));
            // Checks the exact request type and returns it cast, so callers can read its fields.
            return Assert.IsType<T>(model);
        }

        [Fact]
        public void HeartbeatGetsTheBuiltInReplyWithTheClock()
        {
            Assert.Equal(("equipment_heartbeat", "R1", "0"), ((string)firstReply["command"], (string)firstReply["mid"], (string)firstReply["rescode"]));
            // Throws if the server formats the clock in any other pattern.
            DateTime clock = DateTime.ParseExact((string)firstReply["system_datetime"], "yyyy-MM-dd HH:mm:ss", null);
            // Server and test share one clock, so the reported time must be within 5 seconds of
            // now.
            Assert.True(Math.Abs((DateTime.Now - clock).TotalSeconds) < 5);
        }

        [Fact]
        public void ConfirmChargeBindsPayAndBillAndRepliesTheAnswer()
        {
            // Nested pay, cash and biz_data objects, plus a discount array inside biz_data, check
            // that the server binds nested JSON into the request model.
            Send("{mid:'R1',command:'equipment_confirm_charge',recordid:'c1',plate_no:'A12345',ground_status:'1',pay:{trade_no:'T9',total_fee:'1500'},"
                + "cash:{amount:'200'},biz_data:{mid:'R1',plate_no:'A12345',amount_receivable:'1700',discount_items:[{discount_code:'D1'}]},invoice_trade_no:'INV1'}");

            JObject reply = Read();
            In_equipment_confirm_charge model = Handled<In_equipment_confirm_charge>();
            Assert.Equal(("A12345", "T9", "1500", "200", "INV1"), (model.plate_no, model.pay.trade_no, model.pay.total_fee, model.cash.amount, model.invoice_trade_no));
            Assert.Equal(("1700", "D1"), (model.biz_data.amount_receivable, model.biz_data.discount_items[0].discount_code));
            // gate_status "1" is copied by the robot from ground_status and resmsg echoes
            // plate_no, which shows the handler's own answer object was sent back.
            Assert.Equal(("equipment_confirm_charge", "0", "A12345", "1"), ((string)reply["command"], (string)reply["rescode"], (string)reply["resmsg"], (string)reply["gate_status"]));
        }

        [Fact]
        public void GateCorrectionImageAndDiscountQueriesReachTheirHandlers()
        {
            // Each of the four commands below is checked by the field its handler echoes:
            // plate_no, correct_outplate_no, uuid, then the first discount_code.
            Send("{mid:'R1',command:'equipment_operate_gate',plate_no:'A1',operate_type:'2',ground_status:'1'}");
            JObject reply = Read();
            Assert.Equal("2", Handled<In_equipment_operate_gate>().operate_type);
            Assert.Equal(("equipment_operate_gate", "A1", "2", "1"), ((string)reply["command"], (string)reply["resmsg"], (string)reply["operate_type"], (string)reply["gate_status"]));

            Send("{mid:'R1',command:'equipment_correct_plate_no',plate_no:'A1',correct_outplate_no:'A7'}");
            reply = Read();
            Assert.Equal("A7", Handled<In_equipment_correct_plate_no>().correct_outplate_no);
            Assert.Equal(("equipment_correct_plate_no", "A7", "1"), ((string)reply["command"], (string)reply["resmsg"], (string)reply["correct_status"]));

            Send("{mid:'R1',command:'equipment_currentlane_image',uuid:'u5'}");
            reply = Read();
            Assert.Equal("u5", Handled<In_equipment_currentlane_image>().uuid);
            Assert.Equal(("equipment_currentlane_image", "u5.jpg"), ((string)reply["command"], (string)reply["imagepath"]));

            Send("{mid:'R1',command:'equipment_query_discount_info',plate_no:'A1',discounts:[{discount_code:'D2',discount_amount:'300'}]}");
            reply = Read();
            Assert.Equal("300", Handled<In_equipment_query_discount_info>().discounts[0].discount_amount);
            Assert.Equal(("equipment_query_discount_info", "D2"), ((string)reply["command"], (string)reply["resmsg"]));
        }

        [Fact]
        public void CashCheckInAndAlarmRepliesGoOutWrappedPointToPoint()
        {
            Send("{mid:'R1',command:'equipment_receive_cash',uuid:'u1',plate_no:'A1',receive_cash:'500'}");
            JObject reply = Read();
            Assert.Equal("500", Handled<In_equipment_receive_cash>().receive_cash);
            // These three replies arrive wrapped in an sp_point_to_point envelope with topic
            // "android" and their own data_no. The handler's reply sits under data.
            Assert.Equal(("sp_point_to_point", "android"), ((string)reply["command"], (string)reply["topic"]));
            Assert.False(string.IsNullOrEmpty((string)reply["data_no"]));
            Assert.Equal(("equipment_receive_cash", "u1", "500"), ((string)reply["data"]["command"], (string)reply["data"]["uuid"], (string)reply["data"]["resmsg"]));

            Send("{mid:'R1',command:'equipment_check_in',uuid:'u2',serial:'S9'}");
            reply = Read();
            Assert.Equal("S9", Handled<In_equipment_check_in>().serial);
            Assert.Equal(("sp_point_to_point", "equipment_check_in", "u2", "S9"), ((string)reply["command"], (string)reply["data"]["command"], (string)reply["data"]["uuid"], (string)reply["data"]["resmsg"]));

            Send("{mid:'R1',command:'equipment_alarm',uuid:'u3',alarm_code:'E4'}");
            reply = Read();
            Assert.Equal("E4", Handled<In_equipment_alarm>().alarm_code);
            Assert.Equal(("sp_point_to_point", "equipment_alarm", "u3", "E4"), ((string)reply["command"], (string)reply["data"]["command"], (string)reply["data"]["uuid"], (string)reply["data"]["resmsg"]));
        }

        [Fact]
        public void RepeatedRecordIdRunsTheHandlerOnceAndStillReplies()
        {
            // The same recordid 'g1' is sent twice.
            const string request = "{mid:'R1',command:'equipment_operate_gate',recordid:'g1',plate_no:'A1',operate_type:'1'}";
            Send(request);
            Assert.Equal("0", (string)Read()["rescode"]);
            Send(request);

            JObject again = Read();
            // The repeated recordid still gets a reply with the same command, but with rescode
            // "-1".
            Assert.Equal(("equipment_operate_gate", "-1"), ((string)again["command"], (string)again["rescode"]));
            Handled<In_equipment_operate_gate>();
            // Exactly one request was queued for two sends, so the handler ran only once.
            Assert.Empty(Robot.Handled);
        }

        [Fact]
        public void CallbackUrlSendsThePlatformCallbackUntilTheDeviceAnswersItsDataNo()
        {
            // Adding callback_url makes the server send a second frame, a platform callback, after
            // the normal reply.
            Send("{mid:'R1',command:'equipment_operate_gate',plate_no:'A1',operate_type:'1',callback_url:'http://127.0.0.1/cb'}");
            Assert.Equal("equipment_operate_gate", (string)Read()["command"]);

            JObject callback = Read();
            Assert.Equal("sp_car_park_to_platform", (string)callback["command"]);
            // The callback envelope carries type "0", sub_type "999" and the machine number.
            Assert.Equal(("0", "999", "R1"), ((string)callback["data"]["type"], (string)callback["data"]["sub_type"], (string)callback["data"]["mid"]));
            Assert.Equal("http://127.0.0.1/cb", (string)callback["data"]["data"]["biz_data"]["callback_url"]);
            // result_data holds the robot's reply: resmsg echoes plate 'A1', and gate_status is
            // the "1" set in Process_equipment_operate_gate.
            Assert.Equal(("A1", "1"), ((string)callback["data"]["data"]["result_data"]["resmsg"], (string)callback["data"]["data"]["result_data"]["gate_status"]));

            // Answering with the callback's own data_no stops it; two silent seconds show it is
            // not sent again.
            Answer(callback);
            Assert.True(device.Silent(2000));
        }

        [Fact]
        public void OutboundCommandsArriveWithTheirFieldsAndStopOnceAnswered()
        {
            // A fixed time makes the formatted fields predictable. It goes out as "2024-01-05
            // 08:30:00", and adding two hours gives "2024-01-05 10:30:00".
            DateTime time = new DateTime(2024, 1, 5, 8, 30, 0);
            // The trailing 3 is the same kind of count that, in
            // UnansweredCommandIsSentAgainForEachRetry, sets how many times an unanswered command
            // is sent.
            Robot.Send_car_park_plate_in("A1", "Lane1", time, 3);
            JObject sent = Read();
            Assert.Equal(("car_park_plate_in", "A1", "Lane1", "2024-01-05 08:30:00"), ((string)sent["command"], (string)sent["plate_no"], (string)sent["lane_name"], (string)sent["entering_datetime"]));
            Answer(sent);

            Robot.Send_car_park_out_bill("A1", "", CheckStatusType.NoBill_ErrorCar, time, time.AddHours(2), time.AddHours(2), 1700, 1500, 200, "Lane2", 3, null, UpdateStatusType.Update, "ev",
                new List<DiscountClass> { new DiscountClass { discount_code = "D1" } }, "Lane1", new List<ChargeRecord> { new ChargeRecord { amount_received = "1500" } }, 3);
            sent = Read();
            // The enum arguments arrive as numeric strings: check_status "2" and
            // bill_update_status "2". The amounts arrive as strings: 1700, 1500 and 200.
            Assert.Equal(("car_park_out_bill", "A1", "2", "1700", "1500", "200", "2"), ((string)sent["command"], (string)sent["corrected_plate"], (string)sent["check_status"],
                (string)sent["amount_receivable"], (string)sent["amount_received"], (string)sent["discount_amount"], (string)sent["bill_update_status"]));
            Assert.Equal(("", "2024-01-05 10:30:00", "D1", "1500", "1"), ((string)sent["last_charge_datetime"], (string)sent["leaving_datetime"],
                (string)sent["discount_items"][0]["discount_code"], (string)sent["charge_records"][0]["amount_received"], (string)sent["allow_discount"]));
            Answer(sent);

            Robot.Send_car_park_show_message("Welcome", "hello.wav", "A1", "5", "red", 3);
            sent = Read();
            Assert.Equal(("car_park_show_message", "Welcome", "hello.wav", "5", "red"), ((string)sent["command"], (string)sent["message_info"], (string)sent["voice_filename"], (string)sent["display_seconds"], (string)sent["message_color"]));
            Answer(sent);

            Robot.Send_car_park_print("receipt", "1", 3);
            sent = Read();
            // The print command goes out inside a point-to-point envelope, so the answer is built
            // from the inner data object, whose command and data_no identify it.
            Assert.Equal(("sp_point_to_point", "android", "car_park_print", "receipt", "1"), ((string)sent["command"], (string)sent["topic"], (string)sent["data"]["command"], (string)sent["data"]["content"], (string)sent["data"]["type"]));
            Answer((JObject)sent["data"]);

            Robot.Send_car_park_print_change(3, "O1", "A1", time, 300, "qr");
            sent = Read();
            // content is a JSON string inside data, so it is parsed a second time to read the
            // order fields.
            JObject content = JObject.Parse((string)sent["data"]["content"]);
            Assert.Equal(("0", "O1", "300", "2024-01-05 08:30:00", "qr"), ((string)sent["data"]["type"], (string)content["order_id"], (string)content["change_amount"], (string)content["charge_datetime"], (string)content["qrcode"]));
            Answer((JObject)sent["data"]);

            Robot.Send_car_park_write_off_discount("A1", time, "1", new List<DiscountWriteOffClass> { new DiscountWriteOffClass { discount_code = "D1", order_no = "O1" } }, 3, null);
            sent = Read();
            // The write-off goes to the platform envelope with sub_type "998". It is answered with
            // the outer object, because the outer data_no identifies it.
            Assert.Equal(("sp_car_park_to_platform", "998", "car_park_write_off_discount", "A1", "O1"), ((string)sent["command"], (string)sent["data"]["sub_type"],
                (string)sent["data"]["data"]["command"], (string)sent["data"]["data"]["plate_no"], (string)sent["data"]["data"]["discount_code_list"][0]["order_no"]));
            Answer(sent);

            // After six answered commands, 1.8 seconds of silence shows that none of them is
            // resent.
            Assert.True(device.Silent(1800));
        }

        [Fact]
        public void UnansweredCommandIsSentAgainForEachRetry()
        {
            // With a count of 2 and no answer, exactly two frames are expected, followed by
            // silence.
            Robot.Send_car_park_show_message("Welcome", "hello.wav", 2);

            Assert.Equal("car_park_show_message", (string)Read()["command"]);
            Assert.Equal("car_park_show_message", (string)Read()["command"]);
            Assert.True(device.Silent(1800));
        }

        [Fact]
        public void GeomagneticStatusComesFromTheDevicesUdpAnswer()
        {
            // A UDP socket on a free loopback port plays the sensor. The background task answers
            // the first datagram it receives with status 1 and time 350.
            using (UdpClient sensor = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)sensor.Client.LocalEndPoint).Port;
                Task.Run(() =>
                {
                    IPEndPoint from = null;
                    sensor.Receive(ref from);
                    byte[] answer = Encoding.UTF8.GetBytes("{\"status\":1,\"time\":350}");
                    sensor.Send(answer, answer.Length, from);
                });

                Assert.Equal(1, Robot.CheckGeomagneticStatus(port, out int milliseconds));
                Assert.Equal(350, milliseconds);

                sensor.Close();
                // Once the socket is closed, nothing answers, and the call returns 255 with 0
                // milliseconds.
                Assert.Equal(255, Robot.CheckGeomagneticStatus(port, out milliseconds));
                Assert.Equal(0, milliseconds);
            }
        }

        [Fact]
        public void ForwarderFrameReachesTheSessionsMachineAndTheReplyKeepsTheForwarderHead()
        {
            ForwarderFactory forwarder = new ForwarderFactory();
            // A second server with its own port, framing with ForwarderFactory.
            MainServer<ForwarderFactory> forwarderServer = Server.Start<ForwarderFactory>(new ListLog(), out int port);
            using TestDevice link = new TestDevice(port, forwarder);

            // session_id equals mid here, so the machine is registered under "S1".
            Send(link, forwarder, "{session_id:'S1',mid:'S1',command:'equipment_heartbeat'}");

            // The reply keeps the forwarder's "RFYG" head instead of the "JQRX" head used on the
            // direct link.
            JObject reply = Read(link, forwarder, "RFYG");
            Assert.Equal(("equipment_heartbeat", "S1", "0"), ((string)reply["command"], (string)reply["mid"], (string)reply["rescode"]));
            // The session's machine is a RobotMachine because ForwarderFactory creates them.
            Assert.IsType<RobotMachine>(forwarderServer.GetRFMachine("S1"));
        }
    }
}
