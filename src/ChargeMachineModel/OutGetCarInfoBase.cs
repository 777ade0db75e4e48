/*
 * Encodes a vehicle's exit query result into a fixed 86-byte body. The fields are the plate, entry
 * area and floor, exit and parking-space grid positions, parking number, entry and last-payment
 * times, fee rule, money amounts, and several minute counters and flags, always written in the
 * same order at the same offsets. The constructor empties or zeroes every field and sets both
 * times to the current moment, so callers assign only what they know before calling ToBytes.
 * OutGetCarInfoBaseEx calls this ToBytes and then rewrites bytes of its output by absolute offset,
 * so the widths and order here must stay in step with that subclass.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 查询车辆出场信息
    /// </summary>
    public class OutGetCarInfoBase : IChangeDataType
    {
        /// <summary>
        /// 车辆编码
        /// </summary>
        private string _CarCode;

        /// <summary>
        /// 车辆编码
        /// </summary>
        public string CarCode
        {

            get { return _CarCode; }
            set { _CarCode = value; }
        }

        /// <summary>
        /// 出口区域编码
        /// </summary>
        private string _AreaName;

        /// <summary>
        /// 出口区域编码
        /// </summary>
        public string AreaName
        {

            get { return _AreaName; }
            set { _AreaName = value; }
        }

        /// <summary>
        /// 出口楼层
        /// </summary>
        private int _Floor;

        /// <summary>
        /// 出口楼层
        /// </summary>
        public int Floor
        {

            get { return _Floor; }
            set { _Floor = value; }
        }


        /// <summary>
        /// 出口查找节点X坐标
        /// </summary>
        private int _Terminal_QueryNode_PositionX;

        /// <summary>
        /// 出口查找节点X坐标
        /// </summary>
        public int Terminal_QueryNode_PositionX
        {

            get { return _Terminal_QueryNode_PositionX; }
            set { _Terminal_QueryNode_PositionX = value; }
        }

        /// <summary>
        /// 出口查找节点Y坐标
        /// </summary>
        private int _Terminal_QueryNode_PositionY;

        /// <summary>
        /// 出口查找节点Y坐标
        /// </summary>
        public int Terminal_QueryNode_PositionY
        {

            get { return _Terminal_QueryNode_PositionY; }
            set { _Terminal_QueryNode_PositionY = value; }
        }

        /// <summary>
        /// 出口区域编码
        /// </summary>
        private string _Terminal_AreaName;

        /// <summary>
        /// 出口区域编码
        /// </summary>
        public string Terminal_AreaName
        {

            get { return _Terminal_AreaName; }
            set { _Terminal_AreaName = value; }
        }

        /// <summary>
        /// 出口楼层
        /// </summary>
        private int _Terminal_Floor;

        /// <summary>
        /// 出口楼层
        /// </summary>
        public int Terminal_Floor
        {

            get { return _Terminal_Floor; }
            set { _Terminal_Floor = value; }
        }

        /// <summary>
        /// 车位查找节点X坐标
        /// </summary>
        private int _Parking_QueryNode_PositionX;

        /// <summary>
        /// 车位查找节点X坐标
        /// </summary>
        public int Parking_QueryNode_PositionX
        {

            get { return _Parking_QueryNode_PositionX; }
            set { _Parking_QueryNode_PositionX = value; }
        }

        /// <summary>
        /// 车位查找节车位点Y坐标
        /// </summary>
        private int _Parking_QueryNode_PositionY;

        /// <summary>
        /// 车位查找节点Y坐标
        /// </summary>
        public int Parking_QueryNode_PositionY
        {

            get { return _Parking_QueryNode_PositionY; }
            set { _Parking_QueryNode_PositionY = value; }
        }

        /// <summary>
        /// 车位编号
        /// </summary>
        private string _ParkingNo;

        /// <summary>
        /// 车位编号
        /// </summary>
        public string ParkingNo
        {

            get { return _ParkingNo; }
            set { _ParkingNo = value; }
        }

        /// <summary>
        /// 入场时间
        /// </summary>
        private DateTime _InTime;

        /// <summary>
        /// 入场时间
        /// </summary>
        public DateTime InTime
        {

            get { return _InTime; }
            set { _InTime = value; }
        }

        /// <summary>
        /// 上次付款时间
        /// </summary>
        private DateTime _PayTime;

        /// <summary>
        /// 上次付款时间
        /// </summary>
        public DateTime PayTime
        {

            get { return _PayTime; }
            set { _PayTime = value; }
        }

        /// <summary>
        /// 收费规则编号
        /// </summary>
        private int _ChargeRuleID;

        /// <summary>
        /// 收费规则编号
        /// </summary>
        public int ChargeRuleID
        {

            get { return _ChargeRuleID; }
            set { _ChargeRuleID = value; }
        }

        /// <summary>
        /// 当前可用免免金额
        /// </summary>
        private int _CanJMMony;

        /// <summary>
        /// 当前可用免免金额
        /// </summary>
        public int CanJMMony
        {

            get { return _CanJMMony; }
            set { _CanJMMony = value; }
        }

        /// <summary>
        /// 应收金额
        /// </summary>
        private int _YSMoney;

        /// <summary>
        /// 应收金额
        /// </summary>
        public int YSMoney
        {

            get { return _YSMoney; }
            set { _YSMoney = value; }
        }

        /// <summary>
        /// 折扣次数
        /// </summary>
        private int _DiscountTimes;

        /// <summary>
        /// 折扣次数
        /// </summary>
        public int DiscountTimes
        {

            get { return _DiscountTimes; }
            set { _DiscountTimes = value; }
        }

        /// <summary>
        /// 出口序号
        /// </summary>
        private int _OutNo;

        /// <summary>
        /// 出口序号
        /// </summary>
        public int OutNo
        {

            get { return _OutNo; }
            set { _OutNo = value; }
        }

        /// <summary>
        /// 距离免停时间分钟
        /// </summary>
        private int _DkJMTime;

        /// <summary>
        /// 距离免停时间分钟
        /// </summary>
        public int DkJMTime
        {

            get { return _DkJMTime; }
            set { _DkJMTime = value; }
        }

        /// <summary>
        /// 包月月票剩余时间分钟
        /// </summary>
        private int _ReMainVipJMTime;

        /// <summary>
        /// 包月月票剩余时间分钟
        /// </summary>
        public int ReMainVipJMTime
        {

            get { return _ReMainVipJMTime; }
            set { _ReMainVipJMTime = value; }
        }

        /// <summary>
        /// 免离场时间分钟
        /// </summary>
        private int _FreeOutTime;

        /// <summary>
        /// 免离场时间分钟
        /// </summary>
        public int FreeOutTime
        {

            get { return _FreeOutTime; }
            set { _FreeOutTime = value; }
        }

        /// <summary>
        /// 是否需要先补一次0元的充值记录0不需要1需要，自助查询时默认和0元查询结果返回的值一致
        /// </summary>
        private int _NeedFirstZeroCHargeRecord;

        /// <summary>
        /// 是否需要先补一次0元的充值记录0不需要1需要，自助查询时默认和0元查询结果返回的值一致
        /// </summary>
        public int NeedFirstZeroCHargeRecord
        {
            get { return _NeedFirstZeroCHargeRecord; }
            set { _NeedFirstZeroCHargeRecord = value; }
        }

        /// <summary>
        /// 上次离场时间，单位：分钟 2014-10-23 19:21:11 主要给微信返回，用于满足离场时间内不重复缴费。
        /// </summary>
        private int _LastLeaveTime;

        /// <summary>
        /// 上次离场时间，单位：分钟 2014-10-23 19:21:11 主要给微信返回，用于满足离场时间内不重复缴费。
        /// </summary>
        public int LastLeaveTime
        {
            get { return _LastLeaveTime; }
            set { _LastLeaveTime = value; }
        }
        
        /// <summary>
        /// 构造函数，生成对象
        /// </summary>
        public OutGetCarInfoBase()
        {
            CarCode = string.Empty;
            AreaName = string.Empty;
            Floor = 0;
            Terminal_QueryNode_PositionX = 0;
            Terminal_QueryNode_PositionY = 0 ;
            Terminal_AreaName = string.Empty;
            Terminal_Floor = 0;
            Parking_QueryNode_PositionX = 0;
            Parking_QueryNode_PositionY = 0;
            ParkingNo = string.Empty;
            // InTime and PayTime start at the current moment, so ToBytes sends that moment unless
            // callers assign other times.
            InTime = DateTime.Now;
            PayTime = DateTime.Now;
            ChargeRuleID = 0;
            CanJMMony = 0;
            YSMoney = 0;
            DiscountTimes = 0;
            OutNo = 0;
            DkJMTime = 0;
            ReMainVipJMTime = 0;
            FreeOutTime = 0;
            NeedFirstZeroCHargeRecord = 0;
            LastLeaveTime = 0;
        }

        /// <summary>
        /// 编码成bytes数组，先处理包头，将处理好包头的bytes数组返回
        /// </summary>
        public virtual byte[] ToBytes()
        {
            // Layout by offset: plate 0-15, AreaName 16-19, Floor 20, exit X/Y 21-28,
            // Terminal_AreaName 29-32, Terminal_Floor 33, parking X/Y 34-41, ParkingNo 42-49,
            // InTime 50-56, PayTime 57-63, ChargeRuleID 64, CanJMMony 65-68, YSMoney 69-72,
            // DiscountTimes 73, OutNo 74, DkJMTime 75-78, ReMainVipJMTime 79-82, FreeOutTime 83,
            // NeedFirstZeroCHargeRecord 84, LastLeaveTime 85.
            byte[] results = new byte[86];
            int index = 0;
            
            byte[] CarCodeByte = new Byte[16];
            byte[] btCarCode;
            // A null or empty plate leaves the 16-byte slot all zero. Otherwise the encoded bytes
            // fill the slot from its start and the rest stays zero, so a shorter plate is
            // zero-padded on the right.
            if (!string.IsNullOrEmpty(CarCode))
            {
                btCarCode = System.Text.Encoding.Default.GetBytes(CarCode);
                btCarCode.CopyTo(CarCodeByte, 0);
            }

            // The whole slot is copied rather than the encoded text, so the next field always
            // starts at offset 16.
            CarCodeByte.CopyTo(results, index);
            index += CarCodeByte.Length;


            Byte[] AreaNameByte = new Byte[4];            
            if (!string.IsNullOrEmpty(AreaName))
            {
                btCarCode = System.Text.Encoding.Default.GetBytes(AreaName);
                // Only up to the slot width is copied, so an area name whose encoding runs past 4
                // bytes is cut at 4, and a shorter one is zero-padded.
                Array.Copy(btCarCode, 0, AreaNameByte, 0, Math.Min(btCarCode.Length, AreaNameByte.Length));
            }

            AreaNameByte.CopyTo(results, index);
            index += AreaNameByte.Length;

            byte[] FloorByte = new Byte[1];

            // Floor is one byte: the cast keeps the low byte, so a basement floor -1 is sent as 0xff.
            FloorByte = StringToByte.strToToHexByte(((byte)Floor).ToString("x2"));
            FloorByte.CopyTo(results, index);
            index += FloorByte.Length;

            Byte[] Terminal_QueryNode_PositionByte = new Byte[8];
            Byte[] Terminal_QueryNode_PositionXByte = new Byte[4];
            Byte[] Terminal_QueryNode_PositionYByte = new Byte[4];
            // Each coordinate becomes lowercase hex text padded to eight digits, which fills 4
            // bytes: an X of 200 gives "c8" and then "000000c8". X fills the first four bytes of
            // the 8-byte group and Y the last four. A negative value already formats as eight
            // two's complement digits, so -1 gives "ffffffff".
            Terminal_QueryNode_PositionXByte = StringToByte.strToToHexByte(Terminal_QueryNode_PositionX.ToString("x2").PadLeft(8, '0'));
            Terminal_QueryNode_PositionYByte = StringToByte.strToToHexByte(Terminal_QueryNode_PositionY.ToString("x2").PadLeft(8, '0'));
            Terminal_QueryNode_PositionXByte.CopyTo(Terminal_QueryNode_PositionByte, 0);
            Terminal_QueryNode_PositionYByte.CopyTo(Terminal_QueryNode_PositionByte, 4);
            Terminal_QueryNode_PositionByte.CopyTo(results, index);
            index += Terminal_QueryNode_PositionByte.Length;

            Byte[] Terminal_AreaNameByte = new Byte[4];
            if (!string.IsNullOrEmpty(Terminal_AreaName))
            {
                btCarCode = System.Text.Encoding.Default.GetBytes(Terminal_AreaName);
                Array.Copy(btCarCode, 0, Terminal_AreaNameByte, 0, Math.Min(btCarCode.Length, Terminal_AreaNameByte.Length));
            }

            Terminal_AreaNameByte.CopyTo(results, index);
            index += Terminal_AreaNameByte.Length;

            byte[] Terminal_FloorByte = new Byte[1];
            // The exit floor follows the same low-byte rule as the entry floor.
            Terminal_FloorByte = StringToByte.strToToHexByte(((byte)Terminal_Floor).ToString("x2"));
            Terminal_FloorByte.CopyTo(results, index);
            index += Terminal_FloorByte.Length;

            Byte[] Parking_QueryNode_PositionByte = new Byte[8];
            Byte[] Parking_QueryNode_PositionXByte = new Byte[4];
            Byte[] Parking_QueryNode_PositionYByte = new Byte[4];
            // Parking-space coordinates use the same eight-hex-digit layout as the exit
            // coordinates.
            Parking_QueryNode_PositionXByte = StringToByte.strToToHexByte(Parking_QueryNode_PositionX.ToString("x2").PadLeft(8, '0'));
            Parking_QueryNode_PositionYByte = StringToByte.strToToHexByte(Parking_QueryNode_PositionY.ToString("x2").PadLeft(8, '0'));
            Parking_QueryNode_PositionXByte.CopyTo(Parking_QueryNode_PositionByte, 0);
            Parking_QueryNode_PositionYByte.CopyTo(Parking_QueryNode_PositionByte, 4);
            Parking_QueryNode_PositionByte.CopyTo(results, index);
            index += Parking_QueryNode_PositionByte.Length;

            Byte[] ParkingNoByte = new Byte[8];
            if (!string.IsNullOrEmpty(ParkingNo))
            {
                btCarCode = System.Text.Encoding.Default.GetBytes(ParkingNo);
                // The parking number is cut to 8 bytes and zero-padded, in the same way as the
                // area names.
                Array.Copy(btCarCode, 0, ParkingNoByte, 0, Math.Min(btCarCode.Length, ParkingNoByte.Length));
            }

            ParkingNoByte.CopyTo(results, index);
            index += ParkingNoByte.Length;

            Byte[] InTimeByte = new Byte[7];
            // The time is formatted as fourteen digits from year to second, and those digits are
            // passed to strToToHexByte as hex text to fill the 7-byte slot. This mirrors the way
            // InSaveFlashCardChargeInfo reads its entry time back through hex text.
            InTimeByte = StringToByte.strToToHexByte( InTime.ToString("yyyyMMddHHmmss"));
            InTimeByte.CopyTo(results, index);
            index += InTimeByte.Length;

            Byte[] PayTimeByte = new Byte[7];
            PayTimeByte = StringToByte.strToToHexByte(PayTime.ToString("yyyyMMddHHmmss"));
            PayTimeByte.CopyTo(results, index);
            index += PayTimeByte.Length;

            byte[] ChargeRuleIDByte = new Byte[1];
            // A rule ID above 255 cannot fit in one byte, so it is replaced by the fixed value
            // 0x9b. Values 0-255 pass through unchanged, and a negative ID keeps its low byte, so
            // -1 goes out as 0xff.
            ChargeRuleIDByte[0] = (byte)(ChargeRuleID > 255 ? 0x9b : ChargeRuleID);
            ChargeRuleIDByte.CopyTo(results, index);
            index += ChargeRuleIDByte.Length;

            Byte[] CanJMMonyByte = new Byte[4];
            // CanJMMony and YSMoney are each sent as four bytes from eight lowercase hex digits:
            // 1500 gives "5dc", padded to "000005dc".
            CanJMMonyByte = StringToByte.strToToHexByte(CanJMMony.ToString("x2").PadLeft(8, '0'));
            CanJMMonyByte.CopyTo(results, index);
            index += CanJMMonyByte.Length;

            Byte[] YSMoneyByte = new Byte[4];
            YSMoneyByte = StringToByte.strToToHexByte(YSMoney.ToString("x2").PadLeft(8, '0'));             
            YSMoneyByte.CopyTo(results, index);
            index += YSMoneyByte.Length;

            Byte[] DiscountTimesByte = new Byte[1];
            // DiscountTimes and OutNo use decimal digits as the text instead of hex, so 12 gives
            // "12" rather than "0c". Each one-byte slot therefore fits values from 0 to 99.
            DiscountTimesByte = StringToByte.strToToHexByte(DiscountTimes.ToString().PadLeft(2,'0'));
            DiscountTimesByte.CopyTo(results, index);
            index += DiscountTimesByte.Length;

            Byte[] OutNoByte = new Byte[1];
            // The exit number follows the same two-decimal-digit form, so 7 is padded to "07".
            OutNoByte = StringToByte.strToToHexByte(OutNo.ToString().PadLeft(2, '0'));
            OutNoByte.CopyTo(results, index);
            index += OutNoByte.Length;

            byte[] DkJMTimeByte = new Byte[4];
            // The minute counters DkJMTime and ReMainVipJMTime use the same eight-hex-digit,
            // four-byte form as the money fields.
            DkJMTimeByte = StringToByte.strToToHexByte(DkJMTime.ToString("x2").PadLeft(8, '0'));            
            DkJMTimeByte.CopyTo(results, index);
            index += DkJMTimeByte.Length;

            Byte[] ReMainVipJMTimeByte = new Byte[4];
            ReMainVipJMTimeByte = StringToByte.strToToHexByte(ReMainVipJMTime.ToString("x2").PadLeft(8, '0'));
            ReMainVipJMTimeByte.CopyTo(results, index);
            index += ReMainVipJMTimeByte.Length;
            
            Byte[] FreeOutTimetByte = new Byte[1];
            // Minute values above 255 are capped at 0xff, so 300 minutes goes out as 255. Negative
            // values keep their low byte.
            FreeOutTimetByte[0] = (byte)(FreeOutTime > 255 ? 0xff : FreeOutTime);
            FreeOutTimetByte.CopyTo(results, index);
            index += FreeOutTimetByte.Length;
            
            Byte[] NeedFirstZeroCHargeRecordByte = new Byte[1];
            // The flag is sent as its low byte with no cap, so 0 and 1 pass through unchanged.
            NeedFirstZeroCHargeRecordByte[0] = (byte)NeedFirstZeroCHargeRecord;
            NeedFirstZeroCHargeRecordByte.CopyTo(results, index);
            index += NeedFirstZeroCHargeRecordByte.Length;
             
            Byte[] LastLeaveTimeByte = new Byte[1];
            // This is capped like FreeOutTime. It is the last byte, at offset 85.
            LastLeaveTimeByte[0] = (byte)(LastLeaveTime > 255 ? 0xff : LastLeaveTime);
            LastLeaveTimeByte.CopyTo(results, index);
            index += LastLeaveTimeByte.Length;

            // The array was allocated at 86 bytes, and OutGetCarInfoBaseEx copies it whole before
            // appending its own fields from offset 86.
            return results;
        }

        /// <summary>
        /// 解码bytes数组，并进行必要数据检验，不检验，包头，包尾
        /// </summary>
        /// <param name="bytes">去掉包头和包尾的数据</param>
        public object FromBytes(byte[] data)
        {
            return null;
        }
    }
}
