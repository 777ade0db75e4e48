/*
 * Tests the charge-machine protocol end to end against a running MainServer, with a TestDevice
 * playing machine 7. Each test builds request frames with a KioskFactory, reads the reply frame,
 * then checks the In model the kiosk kept and the reply body byte by byte. Ask covers exchanges
 * the kiosk starts. Push, Answer and SentOnce cover commands the server pushes, and the push runs
 * on another task because it waits for the kiosk's answer. xUnit builds a new instance per test,
 * so each test gets its own server, device and factory, and the constructor's first exchange must
 * pass before the test body runs.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MachineLib.ChargeMachineModel;
using Xunit;

namespace MachineLib.Tests
{
    /// <summary>
    /// A kiosk (machine 7) talking to a real MainServer on 127.0.0.1.
    /// </summary>
    public class ChargeMachineTests : IDisposable
    {
        /// <summary>
        /// This factory builds the frames the device sends and pulls the body out of the frames it
        /// receives, so both directions use one frame layout.
        /// </summary>
        private readonly KioskFactory factory = new KioskFactory();
        private readonly ListLog log = new ListLog();
        private readonly MainServer<KioskFactory> server;
        private readonly TestDevice device;

        // 58-byte cash-box block: total 10000; note change boxes 5 x 1000 and 2 x 2000; coin change
        // boxes 10 x 100 and 4 x 50; notes received 1..6 of 100..1 yuan (33100); coins 7, 8, 9 (1190).
        private static readonly byte[] CashBoxBlock = Hex("00002710" + "08000500001388" + "10000200000FA0" + "01000A000003E8" + "020004000000C8"
            + "000100020003000400050006" + "0000814C" + "000700080009" + "000004A6");

        public ChargeMachineTests()
        {
            // The port reported by Server.Start is the one the device is then pointed at.
            server = Server.Start<KioskFactory>(log, out int port);
            device = new TestDevice(port, factory);
            // One card-info exchange up front, so the kiosk has traded a frame with the server
            // before any test looks up machine 7 or pushes to it.
            Ask(0x01);
        }

        public void Dispose() => device.Dispose();

        private KioskMachine Machine => (KioskMachine)server.GetRFMachine("7");

        /// <summary>
        /// Convert.FromHexString throws on an odd number of digits, so every literal here is
        /// written in whole bytes.
        /// </summary>
        private static byte[] Hex(string hex) => Convert.FromHexString(hex);

        /// <summary>
        /// Builds a fixed-width field: UTF-8 bytes left-aligned and zero-padded, so Text("B1", 4)
        /// gives 42 31 00 00; text longer than length makes CopyTo throw.
        /// </summary>
        private static byte[] Text(string text, int length)
        {
            byte[] field = new byte[length];
            Encoding.UTF8.GetBytes(text).CopyTo(field, 0);
            return field;
        }

        private static byte[] Join(params byte[][] parts) => parts.SelectMany(p => p).ToArray();

        /// <summary>
        /// Sends a command and returns the body of the reply, which must carry the same command.
        /// </summary>
        private byte[] Ask(int command, params byte[][] body)
        {
            device.Send(factory.Frame("7", command, Join(body)));
            byte[] reply = device.ReadFrame();
            // Byte 8 of every frame is its command byte, so the reply must echo the request's
            // command before its body is returned.
            Assert.Equal(command, reply[8]);
            return factory.GetDomainData(reply);
        }

        /// <summary>
        /// Fails unless the last request the kiosk handled decoded to exactly type T, then returns
        /// it typed for field checks.
        /// </summary>
        private T In<T>() => Assert.IsType<T>(Machine.LastIn);

        /// <summary>
        /// SendCommonMethod is only read back after Answer has run, so it runs on a pool task while
        /// the test thread plays the kiosk; the arguments 3, null, "" and 1000 are passed as they
        /// stand.
        /// </summary>
        private Task<InResponseBase> Push(InRequestBase request) => Task.Run(() => Machine.SendCommonMethod(request, 3, null, "", 1000));

        /// <summary>
        /// Reads the pushed frame, checks its command and body, and answers it at once.
        /// </summary>
        private void Answer(int command, byte[] expectedBody, byte[] answer)
        {
            byte[] frame = device.ReadFrame();
            Assert.Equal(command, frame[8]);
            Assert.Equal(expectedBody, factory.GetDomainData(frame));
            device.Send(factory.Frame("7", command, answer));
        }

        /// <summary>
        /// The push ended on the one answer it got: nothing was sent again.
        /// </summary>
        private InResponseBase SentOnce(Task<InResponseBase> push)
        {
            // Result blocks until SendCommonMethod returns; Silent(0) then asserts that no
            // repeated frame is waiting.
            InResponseBase result = push.Result;
            Assert.True(device.Silent(0));
            return result;
        }

        private static void AssertCarInfo(byte[] reply, string carCode)
        {
            // Car-info layout: code in bytes 0..16; Floor -1 and Terminal_Floor -2 as one signed
            // byte each at 20 and 33; entry and pay times at 50..64 as 7 bytes whose hex digits
            // spell the decimal date and time; YSMoney 1500 as 0x000005DC at 69..73.
            Assert.Equal(Text(carCode, 16), reply[..16]);
            Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { reply[20], reply[33] });
            Assert.Equal(Hex("20240105083000" + "20240105090000"), reply[50..64]);
            Assert.Equal(Hex("000005DC"), reply[69..73]);
        }

        private static void AssertCarInfoEx(byte[] reply, string carCode)
        {
            // The extended layout is 150 bytes: the 4-byte area slots at 16..20 and 29..33 stay
            // zero, and the area names move to two 32-byte fields at the end.
            Assert.Equal(150, reply.Length);
            AssertCarInfo(reply, carCode);
            Assert.Equal(new byte[4], reply[16..20]);
            Assert.Equal(new byte[4], reply[29..33]);
            Assert.Equal(Text("B1", 32), reply[86..118]);
            Assert.Equal(Text("East", 32), reply[118..150]);
        }

        [Fact]
        public void CardInfo01AnswersSectorAndKey()
        {
            // The reply is sector number 9 in one byte, then the 16 key characters as ASCII, with
            // no length prefix.
            Assert.Equal(Join(new byte[] { 9 }, Encoding.ASCII.GetBytes("ABCDEF0123456789")), Ask(0x01));
            In<InGetCardInfo>();
        }

        [Fact]
        public void FlashCardCharge02DecodesTheRecord()
        {
            // Fixed widths: plate 16, entry time 7, shop 15, station 8, pay code 12, bank 20, pay
            // type 2, batch 6, then the charge date as 14 text digits and the amount as 12.
            // Decoding drops the zero padding, so "A12345" comes back bare.
            byte[] reply = Ask(0x02, Text("A12345", 16), Hex("20240105083000"), Text("SHOP1", 15), Text("ST01", 8), Text("PC9", 12),
                Text("BANK", 20), Text("01", 2), Text("B7", 6), Text("20240105090000", 14), Text("000000001500", 12));

            InSaveFlashCardChargeInfo model = In<InSaveFlashCardChargeInfo>();
            Assert.Equal(("A12345", "SHOP1", "ST01", "PC9", "BANK", "01", "B7"), (model.CarCode, model.ShopCode, model.StationNo, model.PayCode, model.BankCode, model.PayType, model.BatchCode));
            Assert.Equal(new DateTime(2024, 1, 5, 8, 30, 0), model.InTm);
            Assert.Equal(new DateTime(2024, 1, 5, 9, 0, 0), model.ChargeDate);
            Assert.Equal(1500, model.ChargeMount);
            Assert.Equal(new byte[] { 1 }, reply);
        }

        [Fact]
        public void ChargeRecord03DecodesAmountsDetailsAndTimes()
        {
            // "255" and "4096" are decimal text that decode to 16 upper-case hex digits. Amounts
            // are 4-byte big-endian: 0x05DC is 1500, 0x01F4 is 500 and 0x03E8 is 1000. Each
            // ten-byte block holds one count per denomination: the 1 in the first slot gives
            // SSMoneyDetail[0] Currency 10000, and the 1 in the fourth slot shows up in
            // ChargeAmountDetail[3].
            byte[] reply = Ask(0x03, Text("T", 1), Text("255", 32), Text("4096", 32), new byte[] { 1 }, Hex("000005DC"), Hex("000001F4"), Hex("000003E8"),
                new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, Hex("000003E8"), new byte[] { 0, 0, 0, 1, 0, 0, 0, 0, 0, 0 }, Hex("00000000"),
                Hex("20240105083000"), Hex("20240105090000"), new byte[] { 3 }, Text("WX123", 64), Hex("00000000"));

            InSaveChargeRecord model = In<InSaveChargeRecord>();
            Assert.Equal(("T", "00000000000000FF", "0000000000001000"), (model.ParkType, model.ParkValue, model.ChargeSerial));
            Assert.Equal((1, 1500, 500, 1000, 1000, 0, 3), (model.PaidType, model.YSMoney, model.ReduceMoney, model.SSMoney, model.ChargeAmount, model.NotCharge, model.ChargeRuleId));
            Assert.Equal(1, model.SSMoneyDetail[0].Counts);
            Assert.Equal(10000, model.SSMoneyDetail[0].Currency);
            Assert.Equal(1, model.ChargeAmountDetail[3].Counts);
            Assert.Equal(new DateTime(2024, 1, 5, 8, 30, 0), model.InTime);
            Assert.Equal(new DateTime(2024, 1, 5, 9, 0, 0), model.PayTime);
            Assert.Equal("WX123", model.NonCashPayCode);
            Assert.Equal(new byte[] { 1 }, reply);
        }

        [Fact]
        public void Heartbeat04DecodesStatesAndAnswersTheTime()
        {
            // Ten one-byte state flags, decoded in the fixed order checked below.
            byte[] reply = Ask(0x04, new byte[] { 1, 0, 1, 1, 0, 1, 1, 0, 1, 1 });

            InSyncHeartbeath model = In<InSyncHeartbeath>();
            Assert.Equal(new[] { 1, 0, 1, 1, 0, 1, 1, 0, 1, 1 }, new[] { model.power_state, model.door_state, model.notesCharge_state, model.notesChargt_state,
                model.COINSCharge_state, model.COINSChargt_state, model.printer_state, model.ScanCode_state, model.readCard_state, model.POS_state });
            // The reply is the kiosk's NowDateTime packed as 7 bytes whose hex digits read as the
            // decimal year, month, day, hour, minute and second.
            Assert.Equal(Hex("20240105083015"), reply);
        }

        [Fact]
        public void FuzzySearchByPlate06AnswersTheCount()
        {
            // The kiosk counts 5 characters × 100 = 500, which comes back as the two bytes 0x01F4.
            byte[] reply = Ask(0x06, new byte[] { 2 }, Text("A1234", 5));

            InGetFuzzyCarInfosByCarCode model = In<InGetFuzzyCarInfosByCarCode>();
            Assert.Equal((2, "A1234"), (model.SearchType, model.CarCode));
            Assert.Equal(Hex("01F4"), reply);
        }

        [Fact]
        public void FuzzySearchByTime07ReadsBothTimesOnTheSameDay()
        {
            // The body is a type byte, a 4-byte date and two 2-byte hour-minute pairs. Both times
            // take that one date, so 08:30 to 10:00 is 90 minutes, answered as 0x005A.
            byte[] reply = Ask(0x07, new byte[] { 1 }, Hex("20240105" + "0830" + "1000"));

            InGetFuzzyCarInfosByTime model = In<InGetFuzzyCarInfosByTime>();
            Assert.Equal(new DateTime(2024, 1, 5, 8, 30, 0), model.StartDate);
            Assert.Equal(new DateTime(2024, 1, 5, 10, 0, 0), model.EndDate);
            Assert.Equal(Hex("005A"), reply);
        }

        [Fact]
        public void DetailCarInfo08AnswersOneRecord()
        {
            // 0x000A05 is index 10 in two bytes and page size 5 in one. The reply repeats the
            // index, adds the count 1, then one record: plate 16, entry time 7, area 4, parking
            // number 8.
            byte[] reply = Ask(0x08, Hex("000A05"));

            InGetDetailCarInfo model = In<InGetDetailCarInfo>();
            Assert.Equal((10, 5), (model.Index, model.pageSize));
            Assert.Equal(Join(Hex("000A01"), Text("A12345", 16), Hex("20240105083000"), Text("B1", 4), Text("P001", 8)), reply);
        }

        [Fact]
        public void DetailCarInfoEx38AnswersTheLongAreaName()
        {
            byte[] reply = Ask(0x38, Hex("000105"));

            Assert.Equal(1, In<InGetDetailCarInfo>().Index);
            // In the extended record the 4-byte area slot is zero, and the area name follows the
            // parking number in 32 bytes.
            Assert.Equal(Join(Hex("000101"), Text("A12345", 16), Hex("20240105083000"), new byte[4], Text("P001", 8), Text("B1", 32)), reply);
        }

        [Fact]
        public void CarInfoByQRCode09ReadsTheCodeAsHex()
        {
            // The 32-byte decimal text "255" becomes the 16-digit hex string of its value. The
            // short reply is 86 bytes, with 4-byte area names at 16..20 and 29..33.
            byte[] reply = Ask(0x09, new byte[] { 0 }, Text("255", 32));

            InGetCarInfoByQRCode model = In<InGetCarInfoByQRCode>();
            Assert.Equal((0, "00000000000000FF"), (model.SearchType, model.Code));
            Assert.Equal(86, reply.Length);
            AssertCarInfo(reply, "00000000000000FF");
            Assert.Equal(Text("B1", 4), reply[16..20]);
            Assert.Equal(Text("East", 4), reply[29..33]);
        }

        [Fact]
        public void CarInfoByQRCodeEx39AnswersTheExtendedLayout()
        {
            AssertCarInfoEx(Ask(0x39, new byte[] { 0 }, Text("4096", 32)), "0000000000001000");
        }

        [Fact]
        public void CarInfoByPlate0AReadsPlateAndEntryTime()
        {
            byte[] reply = Ask(0x0A, new byte[] { 1 }, Text("A12345", 16), Hex("20240105083000"));

            InGetCarInfoByCarCode model = In<InGetCarInfoByCarCode>();
            Assert.Equal((1, "A12345", new DateTime(2024, 1, 5, 8, 30, 0)), (model.SearchType, model.CarCode, model.CmInTime));
            AssertCarInfo(reply, "A12345");
        }

        [Fact]
        public void CarInfoByPlateEx3AAnswersTheExtendedLayout()
        {
            AssertCarInfoEx(Ask(0x3A, new byte[] { 1 }, Text("B777", 16), Hex("20240105083000")), "B777");
        }

        [Fact]
        public void CarInfoBySerial0BReadsTheMemberCodeAfterTheSerial()
        {
            // The serial and member code arrive as raw bytes and come out as upper-case hex of 16
            // and 32 digits; the member code is read from the 16 bytes after the 8-byte serial.
            byte[] reply = Ask(0x0B, new byte[] { 0 }, Hex("0102030405060708"), Hex("A1A2A3A4A5A6A7A8A9AAABACADAEAFB0"));

            InGetCarInfoBySerial model = In<InGetCarInfoBySerial>();
            Assert.Equal((0, "0102030405060708", "A1A2A3A4A5A6A7A8A9AAABACADAEAFB0"), (model.SearchType, model.Series, model.MemburCode));
            AssertCarInfo(reply, "0102030405060708");
        }

        [Fact]
        public void CarInfoBySerialEx3BAnswersTheExtendedLayout()
        {
            AssertCarInfoEx(Ask(0x3B, new byte[] { 0 }, Hex("1112131415161718"), new byte[16]), "1112131415161718");
        }

        [Fact]
        public void Coupon0CReadsTheCardAndCodeAndAnswersMinutesAndFen()
        {
            // The body is park type, 8-byte card as hex, 24 unused bytes, YFType, code length 5,
            // then the code. The kiosk's JMTime 30 returns as 0x0708 = 1800 (30 × 60) and JMMoney
            // 5 as 0x01F4 = 500 (5 × 100); BeforeUse and AfterUse pass through unchanged.
            byte[] reply = Ask(0x0C, Text("L", 1), Hex("0102030405060708"), new byte[24], Text("A", 1), new byte[] { 5 }, Text("CP001", 5));

            InGetReduceMoney model = In<InGetReduceMoney>();
            Assert.Equal(("L", "0102030405060708", "A", 5, "CP001"), (model.ParkType, model.ParkValue, model.YFType, model.YHLength, model.CodeConet));
            Assert.Equal(Join(Text("A", 1), new byte[] { 1 }, Hex("00000708"), Hex("000001F4"), Hex("000005DC"), Hex("000003E8")), reply);

            // With YFType sent as a zero byte, the reply keeps its 18 bytes (1 + 1 + 4 × 4) but
            // starts with 0.
            byte[] untyped = Ask(0x0C, Text("L", 1), Hex("0102030405060708"), new byte[24], new byte[1], new byte[] { 5 }, Text("CP001", 5));
            Assert.Equal((18, 0), (untyped.Length, (int)untyped[0]));
        }

        [Fact]
        public void PayCode10AnswersSerialAndContent()
        {
            // The kiosk answers a 20-digit serial, but only its first 8 bytes go out, followed by
            // the length 7 and "pay1500".
            byte[] reply = Ask(0x10, new byte[] { 1 }, Hex("0000000000001234"), Hex("000005DC"));

            InGetPayCode model = In<InGetPayCode>();
            Assert.Equal((1, "0000000000001234", 1500), (model.PayType, model.SerialNumber, model.Money));
            Assert.Equal(Join(new byte[] { 1 }, Hex("0000000000001234"), new byte[] { 7 }, Encoding.ASCII.GetBytes("pay1500")), reply);
        }

        [Fact]
        public void RealPayCode11AnswersThePartAfterTheSpace()
        {
            // Length 10 covers "WX 135790 "; the reply carries only "135790", the text after the
            // first space without the trailing one, with its own length byte 6.
            Assert.Equal(Join(new byte[] { 6 }, Encoding.ASCII.GetBytes("135790")), Ask(0x11, new byte[] { 10 }, Encoding.ASCII.GetBytes("WX 135790 ")));
        }

        [Fact]
        public void WxAliPay12ReadsMonthlyTicketAndPayment()
        {
            // The 7-byte expiry becomes ParkValueDetail in "yyyy-MM-dd HH:mm:ss" form and 9 bytes
            // are skipped; pay type, serial, money 500 and a length-prefixed code follow. The
            // reply again cuts the 20-digit serial to 8 bytes.
            byte[] reply = Ask(0x12, Text("X", 1), Text("M001", 16), Hex("20241231235959"), new byte[9], new byte[] { 1 }, Hex("0000000000001234"), Hex("000001F4"),
                new byte[] { 4 }, Text("CODE", 4));

            InWxALiPay model = In<InWxALiPay>();
            Assert.Equal(("X", "M001", "2024-12-31 23:59:59"), (model.ParkType, model.ParkValue, model.ParkValueDetail));
            Assert.Equal((1, "0000000000001234", 500, "CODE"), (model.PayType, model.SerialNo, model.Money, model.PayCode));
            Assert.Equal(Join(new byte[] { 1, 1 }, Hex("0000000000001234"), Hex("000001F4")), reply);
        }

        [Fact]
        public void OperatorInfo13ReadsTheCashBoxes()
        {
            byte[] reply = Ask(0x13, Text("Zhang", 16), CashBoxBlock, new byte[] { 1, 0 });

            InGetOperateInfo model = In<InGetOperateInfo>();
            Assert.Equal(("Zhang", 1, 0), (model.Name, model.IsReStart, model.IsChange));
            Assert.Equal(10000, model.MachineMoneyBox.TotalMoney);
            Assert.Equal(new byte[] { 1 }, reply);
        }

        [Fact]
        public void OperatorLogin18ReadsStationNameAndPassword()
        {
            // The 4-byte station number 0x0000012C is read as the decimal string "300".
            byte[] reply = Ask(0x18, Hex("0000012C"), Text("Zhang", 16), Text("secret", 16));

            InOperatorLogin model = In<InOperatorLogin>();
            Assert.Equal(("300", "Zhang", "secret"), (model.CheckstationNo, model.Name, model.Pwd));
            Assert.Equal(new byte[] { 1 }, reply);
        }

        [Fact]
        public void ConfirmCoupon1CReadsTheCard()
        {
            byte[] reply = Ask(0x1C, Text("L", 1), Hex("1122334455667788"), new byte[24]);

            InConfirmValidJM model = In<InConfirmValidJM>();
            Assert.Equal(("L", "1122334455667788"), (model.ParkType, model.ParkValue));
            Assert.Equal(new byte[] { 1 }, reply);
        }

        [Fact]
        public void Download05ServesTheFileChunkByChunkUntilTheLast()
        {
            byte[] file = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
            Machine.FileToServe = file;

            // The opening type-0 request names the file and time, which FileDetail joins with "@".
            // The reply is 1, 0, name, time, 9 zero bytes and the size 0x09C4 = 2500.
            byte[] reply = Ask(0x05, new byte[] { 0 }, Text("conf.ini", 16), Hex("20240105083000"));
            Assert.Equal("conf.ini@20240105083000", In<InGetFiles>().FileDetail);
            Assert.Equal(Join(new byte[] { 1, 0 }, Text("conf.ini", 16), Hex("20240105083000"), new byte[9], Hex("000009C4")), reply);

            byte[] received = new byte[0];
            int isLast = 0;
            while (isLast == 0)
            {
                // Each type-1 request returns the next chunk: 4-byte offset, 2-byte length, a last
                // flag, then the data. The offset must equal the bytes received so far, and the
                // length must match the data.
                byte[] chunk = Ask(0x05, new byte[] { 1 });
                Assert.Equal(received.Length, Convert.ToInt32(Convert.ToHexString(chunk[..4]), 16));
                Assert.Equal(chunk.Length - 7, (chunk[4] << 8) | chunk[5]);
                isLast = chunk[6];
                received = Join(received, chunk[7..]);
            }
            Assert.Equal(file, received);
            // After the last chunk has gone, one more acknowledgement must get no reply within 300
            // ms.
            device.Send(factory.Frame("7", 0x05, new byte[] { 1 }));
            Assert.True(device.Silent(300));
        }

        [Fact]
        public void SendFilePushesEveryChunkAsTheKioskAcknowledges()
        {
            byte[] file = Enumerable.Range(0, 30720).Select(i => (byte)(i * 3)).ToArray();
            log.SentLineDelay = 50;
            Task send = Task.Run(() => Machine.SendFile(file));

            byte[] received = new byte[file.Length];
            int isLast = 0;
            while (isLast == 0)
            {
                byte[] frame = device.ReadFrame();
                Assert.Equal(0x05, frame[8]);
                byte[] chunk = factory.GetDomainData(frame);
                // Each chunk is copied to the offset it carries, and only chunks not flagged last
                // are acknowledged with 1.
                chunk[7..].CopyTo(received, Convert.ToInt32(Convert.ToHexString(chunk[..4]), 16));
                isLast = chunk[6];
                if (isLast == 0)
                {
                    device.Send(factory.Frame("7", 0x05, new byte[] { 1 }));
                }
            }
            // SendFile must return within five seconds, even though its last chunk is never
            // acknowledged.
            Assert.True(send.Wait(5000));
            Assert.Equal(file, received);
        }

        [Fact]
        public void Upload0FCollectsTheChunksAndHandsOverTheFile()
        {
            byte[] file = Enumerable.Range(0, 40).Select(i => (byte)(i + 100)).ToArray();

            // A type-2 start names the file and declares 0x28 = 40 bytes; the kiosk-side reply is
            // 1, 2.
            Assert.Equal(new byte[] { 1, 2 }, Ask(0x0F, new byte[] { 2 }, Text("photo.jpg", 16), Hex("00000028")));
            // Chunk header: 4-byte offset, 2-byte length 0x14 = 20, last flag. Nothing is handed
            // over after the first chunk; the last one, at offset 20, completes the 40 bytes.
            Assert.Equal(new byte[] { 1 }, Ask(0x0F, Hex("00000000" + "0014" + "00"), file[..20]));
            Assert.Null(Machine.UploadedBytes);
            Assert.Equal(new byte[] { 1 }, Ask(0x0F, Hex("00000014" + "0014" + "01"), file[20..]));

            Assert.Equal("photo.jpg", Machine.UploadedName);
            Assert.Equal(file, Machine.UploadedBytes);
        }

        [Fact]
        public void UploadChunkOutsideTheFileIsRefused()
        {
            Assert.Equal(new byte[] { 1, 2 }, Ask(0x0F, new byte[] { 2 }, Text("photo.jpg", 16), Hex("00000028")));

            // Offset 0x1E = 30 plus 20 bytes would end at 50, past the declared 40, so the reply
            // is 0 and no file is handed over.
            Assert.Equal(new byte[] { 0 }, Ask(0x0F, Hex("0000001E" + "0014" + "01"), new byte[20]));
            Assert.Null(Machine.UploadedBytes);
        }

        [Fact]
        public void CashBoxPushParsesTheAnswerIntoMoneyBoxs()
        {
            log.SentLineDelay = 50;
            Task<InResponseBase> push = Push(new InRequestGetCashboxInfo());
            // The 0x83 push carries body 0. Received notes with counts 1..6 at 100, 50, 20, 10, 5
            // and 1 yuan give 10000 + 10000 + 6000 + 4000 + 2500 + 600 = 33100, with count 5 under
            // Note_500. Coins give 7 × 100 + 8 × 50 + 9 × 10 = 1190, with count 9 under Coin_10.
            Answer(0x83, new byte[] { 0 }, CashBoxBlock);

            InResponseBase result = SentOnce(push);
            MoneyBoxs boxes = Assert.IsType<InResponseGetCashboxInfo>(result).MachineMoneyBox;
            Assert.Equal(0, result.Result);
            Assert.Equal(10000, boxes.TotalMoney);
            Assert.Equal((5000, 5), (boxes.NotesChangeBox1.Amount, boxes.NotesChangeBox1.dicMoneyDetail["Note_1000"].Counts));
            Assert.Equal((200, 4), (boxes.CoinChangeBox2.Amount, boxes.CoinChangeBox2.dicMoneyDetail["Coin_50"].Counts));
            Assert.Equal((33100, 5), (boxes.NotesReceiveBox.Amount, boxes.NotesReceiveBox.dicMoneyDetail["Note_500"].Counts));
            Assert.Equal((1190, 9), (boxes.CoinReceiveBox.Amount, boxes.CoinReceiveBox.dicMoneyDetail["Coin_10"].Counts));
        }

        [Fact]
        public void CoinOrderPayResultAndUsingStatusPushesAreReleasedByTheirAnswers()
        {
            log.SentLineDelay = 50;
            Task<InResponseBase> coin = Push(new InRequestGetCoinOrderInfo(new DateTime(2024, 1, 5, 8, 0, 0), new DateTime(2024, 1, 5, 18, 0, 0), 1000));
            // The 0x80 body is the two times as 7 bytes each and the amount 1000 as 0x03E8; an
            // answer of 1 gives Result 0.
            Answer(0x80, Hex("20240105080000" + "20240105180000" + "000003E8"), new byte[] { 1 });
            Assert.Equal(0, SentOnce(coin).Result);

            Task<InResponseBase> payResult = Push(new InRequestGetPayCodeResult(1, "00000000000012345678", "T100", 1500, 0));
            // The 20-digit serial goes out as its first 8 bytes, followed by the order id padded
            // to 64 bytes, money 0x05DC = 1500 and a final flag 0.
            Answer(0x81, Join(new byte[] { 1 }, Hex("0000000000001234"), Text("T100", 64), Hex("000005DC"), new byte[] { 0 }), new byte[] { 1 });
            Assert.Equal(0, SentOnce(payResult).Result);

            Task<InResponseBase> usingStatus = Push(new InRequestUsingStatusInfo(1));
            // The 0x82 push carries status 1, and an answer byte 0 gives Result 1.
            Answer(0x82, new byte[] { 1 }, new byte[] { 0 });
            Assert.Equal(1, SentOnce(usingStatus).Result);
        }
    }
}
