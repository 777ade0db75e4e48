/*
 * Test doubles for the device-protocol machines. Two factories both create a RobotMachine, whose
 * overridden handlers queue each parsed request and build a success reply. Tests take requests
 * from Handled to see what the server parsed. They read resmsg in the reply to see which field
 * reached the handler.
 */
using System.Collections.Concurrent;
using MachineLib.Machine;
using MachineLib.MachineFactory;
using MachineLib.SELMEZOModel;
using UtilsLib.IO.Log;

namespace MachineLib.Tests
{
    public class RobotFactory : SELMEZOMachineFactory
    {
        /// <summary>
        /// Both factories return the same RobotMachine, so the same handlers run behind either kind
        /// of framing; the forwarder test relies on this.
        /// </summary>
        public override RFMachine CreateInstance(string machineNo, ILog log) => new RobotMachine(machineNo, log, this);
    }

    public class ForwarderFactory : TransMachineFactory
    {
        public override RFMachine CreateInstance(string machineNo, ILog log) => new RobotMachine(machineNo, log, this);
    }

    /// <summary>
    /// The caller's robot: each handler keeps the request and answers success, echoing one of its
    /// fields in resmsg.
    /// </summary>
    public class RobotMachine : SELMEZOMachine
    {
        /// <summary>
        /// Blocking, so a test thread can wait with a timeout while server threads add. Items stay
        /// until taken, which lets a test prove that no extra handler ran by checking that the
        /// queue is empty.
        /// </summary>
        public readonly BlockingCollection<InBaseModel> Handled = new BlockingCollection<InBaseModel>();

        public RobotMachine(string machineNo, ILog log, RFMachineFactory machineFactory)
            : base(machineNo, log, machineFactory)
        {
        }

        /// <summary>
        /// Records the request before building the reply, so the request is already queued when the
        /// test reads the reply. For example, a confirm_charge with plate_no 'A12345' comes back
        /// with rescode "0" and resmsg "A12345".
        /// </summary>
        private T Keep<T>(InBaseModel model, T answer, string echo) where T : OutBaseModel
        {
            Handled.Add(model);
            answer.rescode = "0";
            answer.resmsg = echo;
            return answer;
        }

        public override Out_equipment_confirm_charge Process_equipment_confirm_charge(In_equipment_confirm_charge model) => Keep(model, new Out_equipment_confirm_charge(machineNo) { gate_status = model.ground_status }, model.plate_no);

        public override Out_equipment_operate_gate Process_equipment_operate_gate(In_equipment_operate_gate model) => Keep(model, new Out_equipment_operate_gate(machineNo) { gate_status = "1", operate_type = model.operate_type, ground_status = model.ground_status }, model.plate_no);

        public override Out_equipment_correct_plate_no Process_equipment_correct_plate_no(In_equipment_correct_plate_no model) => Keep(model, new Out_equipment_correct_plate_no(machineNo) { correct_status = "1" }, model.correct_outplate_no);

        /// <summary>
        /// For uuid 'u5' this yields imagepath "u5.jpg".
        /// </summary>
        public override Out_equipment_currentlane_image Process_equipment_currentlane_image(In_equipment_currentlane_image model) => Keep(model, new Out_equipment_currentlane_image(machineNo) { imagepath = model.uuid + ".jpg" }, model.uuid);

        /// <summary>
        /// Reads the first discount, so the request must carry at least one entry in discounts.
        /// </summary>
        public override Out_equipment_query_discount_info Process_equipment_query_discount_info(In_equipment_query_discount_info model) => Keep(model, new Out_equipment_query_discount_info(machineNo), model.discounts[0].discount_code);

        public override Out_equipment_receive_cash Process_equipment_receive_cash(In_equipment_receive_cash model) => Keep(model, new Out_equipment_receive_cash(machineNo, model.uuid), model.receive_cash);

        public override Out_equipment_check_in Process_equipment_check_in(In_equipment_check_in model) => Keep(model, new Out_equipment_check_in(machineNo, model.uuid), model.serial);

        public override Out_equipment_alarm Process_equipment_alarm(In_equipment_alarm model) => Keep(model, new Out_equipment_alarm(machineNo, model.uuid), model.alarm_code);
    }
}
