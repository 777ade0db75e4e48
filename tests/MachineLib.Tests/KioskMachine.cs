/*
 * Stands in for a real kiosk backend behind the charge-machine server. KioskFactory creates a
 * KioskMachine for each machine number and exposes the factory's frame building, so tests can
 * encode device frames. Every request handler passes its decoded model through Keep, which stores
 * it in LastIn before returning the answer. A test can therefore inspect what the server decoded
 * once the reply has arrived. Answers are fixed values or simple functions of the request, so each
 * reply byte can be predicted; uploads land in two public fields.
 */
using System;
using System.Collections.Generic;
using MachineLib.ChargeMachineModel;
using MachineLib.Machine;
using MachineLib.MachineFactory;
using UtilsLib.IO.Log;

namespace MachineLib.Tests
{
    public class KioskFactory : ChargeMachineFactory
    {
        public override RFMachine CreateInstance(string machineNo, ILog log) => new KioskMachine(machineNo, log, this);

        /// <summary>
        /// A device frame: PM15, machine number, length, command, body, CRC16.
        /// </summary>
        public byte[] Frame(string machineNo, int command, byte[] body) => BuildReturnData(BuildBaseData(machineNo, command.ToString()), body);
    }

    /// <summary>
    /// The caller's kiosk: each handler keeps the In model it got and answers from it.
    /// </summary>
    public class KioskMachine : ChargeMachine
    {
        /// <summary>
        /// Holds only the most recent model, of whichever request type; tests read it after the
        /// reply frame has come back.
        /// </summary>
        public object LastIn;
        /// <summary>
        /// Must be set before a type-0 download request, because ProcessGetFiles reads it then; it
        /// is empty by default.
        /// </summary>
        public byte[] FileToServe = new byte[0];
        public string UploadedName;
        /// <summary>
        /// Stays null until ProcessUpLoadFilesFinished runs, which is how a test tells an
        /// unfinished or refused upload from a completed one.
        /// </summary>
        public byte[] UploadedBytes;

        public KioskMachine(string machineNo, ILog log, RFMachineFactory machineFactory)
            : base(machineNo, log, machineFactory)
        {
        }

        private T Keep<T>(object model, T answer)
        {
            LastIn = model;
            return answer;
        }

        /// <summary>
        /// Fills the same details into either layout. Floor -1 and Terminal_Floor -2 go out as the
        /// single bytes 0xFF and 0xFE, and YSMoney 1500 as 0x000005DC.
        /// </summary>
        private static OutGetCarInfoBase CarInfo(OutGetCarInfoBase answer, string carCode)
        {
            answer.CarCode = carCode;
            answer.AreaName = "B1";
            answer.Floor = -1;
            answer.Terminal_Floor = -2;
            answer.Terminal_AreaName = "East";
            answer.InTime = new DateTime(2024, 1, 5, 8, 30, 0);
            answer.PayTime = new DateTime(2024, 1, 5, 9, 0, 0);
            answer.YSMoney = 1500;
            return answer;
        }

        private static List<UserCrdtm_In> Cars(string carCode) => new List<UserCrdtm_In> { new UserCrdtm_In { CarCode = carCode, CrdTm = new DateTime(2024, 1, 5, 8, 30, 0), AreaName = "B1", ParkingNo = "P001" } };

        public override OutGetCardInfo ProcessGetCardInfo(InGetCardInfo model) => Keep(model, new OutGetCardInfo { sectorNumber = 9, secretKey = "ABCDEF0123456789" });

        public override OutSaveFlashCardChargeInfo ProcessSaveFlashCardChargeInfo(InSaveFlashCardChargeInfo model) => Keep(model, new OutSaveFlashCardChargeInfo { resCode = model.ChargeMount > 0 ? 1 : -1 });

        public override OutSaveChargeRecord ProcessSaveChargeRecord(InSaveChargeRecord model) => Keep(model, new OutSaveChargeRecord { resCode = model.SSMoney == model.ChargeAmount ? 0 : -1 });

        public override OutSyncHeartbeath ProcessSyncHeartbeath(InSyncHeartbeath model) => Keep(model, new OutSyncHeartbeath { NowDateTime = new DateTime(2024, 1, 5, 8, 30, 15) });

        public override OutGetFiles ProcessGetFiles(InGetFiles model)
        {
            // InitCurrentSendFileInfo runs before the answer, so the chunk requests that follow
            // serve this buffer; FileSize reports its length, such as 2500.
            InitCurrentSendFileInfo(FileToServe);
            return Keep(model, new OutGetFiles { resCode = 0, FileType = model.FileType, FileDetail = model.FileDetail, FileSize = FileToServe.Length });
        }

        /// <summary>
        /// Derived so tests can check the plate length: "A1234" gives 500.
        /// </summary>
        public override OutGetFuzzyCarInfosByCarCode ProcessGetFuzzyCarInfosByCarCode(InGetFuzzyCarInfosByCarCode model) => Keep(model, new OutGetFuzzyCarInfosByCarCode { RecordCount = model.CarCode.Length * 100 });

        /// <summary>
        /// Counts the span in whole minutes, so 08:30 to 10:00 gives 90.
        /// </summary>
        public override OutGetFuzzyCarInfosByTime ProcessGetFuzzyCarInfosByTime(InGetFuzzyCarInfosByTime model) => Keep(model, new OutGetFuzzyCarInfosByTime { RecordCount = (int)(model.EndDate - model.StartDate).TotalMinutes });

        public override OutGetDetailCarInfo ProcessGetDetailCarInfo(InGetDetailCarInfo model) => Keep(model, new OutGetDetailCarInfo { Index = model.Index, RecordCounts = 1, lstUserCrdtm_In = Cars("A12345") });

        public override OutGetCarInfoBase ProcessGetCarInfoByQRCode(InGetCarInfoByQRCode model) => Keep(model, CarInfo(new OutGetCarInfoBase(), model.Code));

        public override OutGetCarInfoBase ProcessGetCarInfoByCarCode(InGetCarInfoByCarCode model) => Keep(model, CarInfo(new OutGetCarInfoBase(), model.CarCode));

        public override OutGetCarInfoBase ProcessGetCarInfoBySerial(InGetCarInfoBySerial model) => Keep(model, CarInfo(new OutGetCarInfoBase(), model.Series));

        /// <summary>
        /// JMTime 30 and JMMoney 5 are what the encoder turns into 1800 and 500 in the reply.
        /// </summary>
        public override OutGetReduceMoney ProcessGetReduceMoney(InGetReduceMoney model) => Keep(model, new OutGetReduceMoney { YFType = model.YFType, JMTime = 30, JMMoney = 5, BeforeUse = 1500, AfterUse = 1000 });

        public override void ProcessUpLoadFilesFinished(string fileName, byte[] btData)
        {
            UploadedName = fileName;
            UploadedBytes = btData;
        }

        // Both payment answers carry an order id longer than the 16 digits the kiosk sent.
        public override OutGetPayCode ProcessGetPayCode(InGetPayCode model) => Keep(model, new OutGetPayCode { PayType = model.PayType, SerialNumber = model.SerialNumber + "5678", PayCodeContent = "pay" + model.Money });

        public override OutWxALiPay ProcessWxALiPay(InWxALiPay model) => Keep(model, new OutWxALiPay { PayType = model.PayType, SerialNo = model.SerialNo + "5678", Money = model.Money });

        /// <summary>
        /// resCode is 0 only when the decoded cash-box total is positive, such as the 10000 in the
        /// tests.
        /// </summary>
        public override OutGetOperateInfo ProcessGetOperateInfo(InGetOperateInfo model) => Keep(model, new OutGetOperateInfo { resCode = model.MachineMoneyBox.TotalMoney > 0 ? 0 : -1 });

        public override OutOperatorLogin ProcessOperatorLogin(InOperatorLogin model) => Keep(model, new OutOperatorLogin { resCode = model.Pwd == "secret" ? 0 : -1 });

        public override OutConfirmValidJM ProcessConfirmValidJM(InConfirmValidJM model) => Keep(model, new OutConfirmValidJM { JMStatus = model.ParkType == "L" ? 1 : 0 });

        public override OutGetDetailCarInfoEx ProcessGetDetailCarInfoEx(InGetDetailCarInfo model) => Keep(model, new OutGetDetailCarInfoEx { Index = model.Index, RecordCounts = 1, lstUserCrdtm_In = Cars("A12345") });

        /// <summary>
        /// CarInfo returns the base type, so the cast restores the extended type this override must
        /// return; it holds because the object was created as OutGetCarInfoBaseEx.
        /// </summary>
        public override OutGetCarInfoBaseEx ProcessGetCarInfoByQRCodeEx(InGetCarInfoByQRCode model) => Keep(model, (OutGetCarInfoBaseEx)CarInfo(new OutGetCarInfoBaseEx(), model.Code));

        public override OutGetCarInfoBaseEx ProcessGetCarInfoByCarCodeEx(InGetCarInfoByCarCode model) => Keep(model, (OutGetCarInfoBaseEx)CarInfo(new OutGetCarInfoBaseEx(), model.CarCode));

        public override OutGetCarInfoBaseEx ProcessGetCarInfoBySerialEx(InGetCarInfoBySerial model) => Keep(model, (OutGetCarInfoBaseEx)CarInfo(new OutGetCarInfoBaseEx(), model.Series));
    }
}
