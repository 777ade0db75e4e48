/*
 * Runs a machine server on the port given as the first argument. Its factory builds machines that
 * answer terminal requests with success, and each machine going online or offline is printed to
 * the console. With three or more arguments it also starts the QR-code server on the second and
 * third arguments and logs every entry that server raises. Both servers share one console logger.
 * The main thread then sleeps forever, so Main never returns.
 */
using System;
using System.Threading;
using MachineLib;
using MachineLib.Machine;
using MachineLib.MachineFactory;
using MachineLib.SELMEZOModel;
using UtilsLib.IO.Log;

namespace MachineLib.Example
{
    /// <summary>
    /// The caller's part: a console log, a robot factory and machine, the server on a port and,
    /// when a park id and platform address are given, the no-plate QR pull.
    /// Usage: port [parkId platformUrl]
    /// </summary>
    public class Program
    {
        /// <summary>
        /// With no arguments args[0] throws IndexOutOfRangeException, and a port that is not a
        /// whole number makes int.Parse throw FormatException, so nothing starts.
        /// </summary>
        public static void Main(string[] args)
        {
            ILog log = new ConsoleLog();
            MainServer<RobotFactory> server = new MainServer<RobotFactory>(log, int.Parse(args[0]), 100);
            server.Event_CheckLine += (machineNo, online) => Console.WriteLine("machine " + machineNo + (online ? " online" : " offline"));
            server.Start();

            // With fewer than three arguments the QR server is skipped; arguments after the third
            // are ignored.
            if (args.Length >= 3)
            {
                StaticQRCodeServer qrServer = new StaticQRCodeServer(log, 5, args[1], args[2]);
                // Every entry is logged and answered with true, whatever it holds.
                qrServer.Event_noplate_qrcode += entry =>
                {
                    log.WriteLogMessage("noplate_qrcode: " + entry);
                    return true;
                };
                qrServer.Start();
            }

            // Start has already returned, so this parks the main thread for good; the process ends
            // only when it is stopped from outside.
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class ConsoleLog : ILog
    {
        public void WriteLogMessage(string message)
        {
            // Both writers put the local time of day, down to milliseconds and followed by a
            // space, before the text, as in "08:30:15.042 ready".
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + message);
        }

        public void WriteErrorLogMessage(string message)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + message);
        }
    }

    public class RobotFactory : SELMEZOMachineFactory
    {
        public override RFMachine CreateInstance(string machineNo, ILog log)
        {
            // The factory passes itself in, so each machine keeps a reference to the factory that
            // made it.
            return new RobotMachine(machineNo, log, this);
        }
    }

    /// <summary>
    /// Answers every terminal request with success, echoing what the request carries.
    /// </summary>
    public class RobotMachine : SELMEZOMachine
    {
        public RobotMachine(string machineNo, ILog log, RFMachineFactory machineFactory)
            : base(machineNo, log, machineFactory)
        {
        }

        public override Out_equipment_confirm_charge Process_equipment_confirm_charge(In_equipment_confirm_charge model)
        {
            // rescode "0" with resmsg "success" is the pair every handler here returns; this one
            // and the gate handler also set gate_status "1".
            return new Out_equipment_confirm_charge(machineNo) { rescode = "0", resmsg = "success", gate_status = "1" };
        }

        public override Out_equipment_operate_gate Process_equipment_operate_gate(In_equipment_operate_gate model)
        {
            return new Out_equipment_operate_gate(machineNo) { rescode = "0", resmsg = "success", gate_status = "1", operate_type = model.operate_type, ground_status = model.ground_status };
        }

        public override Out_equipment_correct_plate_no Process_equipment_correct_plate_no(In_equipment_correct_plate_no model)
        {
            return new Out_equipment_correct_plate_no(machineNo) { rescode = "0", resmsg = "success", correct_status = "1" };
        }

        public override Out_equipment_currentlane_image Process_equipment_currentlane_image(In_equipment_currentlane_image model)
        {
            // event_time is the local clock when the answer is built, in "yyyy-MM-dd HH:mm:ss"
            // form.
            return new Out_equipment_currentlane_image(machineNo) { rescode = "0", resmsg = "success", event_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
        }

        public override Out_equipment_query_discount_info Process_equipment_query_discount_info(In_equipment_query_discount_info model)
        {
            return new Out_equipment_query_discount_info(machineNo) { rescode = "0", resmsg = "success" };
        }

        public override Out_equipment_receive_cash Process_equipment_receive_cash(In_equipment_receive_cash model)
        {
            // These last three replies also take model.uuid in their constructor, tying each reply
            // to the request it answers.
            return new Out_equipment_receive_cash(machineNo, model.uuid) { rescode = "0", resmsg = "success" };
        }

        public override Out_equipment_check_in Process_equipment_check_in(In_equipment_check_in model)
        {
            return new Out_equipment_check_in(machineNo, model.uuid) { rescode = "0", resmsg = "success" };
        }

        public override Out_equipment_alarm Process_equipment_alarm(In_equipment_alarm model)
        {
            return new Out_equipment_alarm(machineNo, model.uuid) { rescode = "0", resmsg = "success" };
        }
    }
}
