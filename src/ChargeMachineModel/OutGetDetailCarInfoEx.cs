/*
 * Variant of the detailed car list whose records are 67 bytes wide: plate (16), entry time (7), a
 * 4-byte area id field, parking number (8) and a 32-byte area name. The 3-byte header and the
 * plate, time and parking encoding match OutGetDetailCarInfo; only the record layout and width
 * differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UtilsLib;
namespace MachineLib.ChargeMachineModel
{
    public class OutGetDetailCarInfoEx : OutGetDetailCarInfo
    {    
        public OutGetDetailCarInfoEx()
            : base()
        {
        
        }

        public override byte[] ToBytes()
        {
            // Each record is 16 + 7 + 4 + 8 + 32 = 67 bytes. For example, RecordCounts 3 gives 3 +
            // 201 = 204 bytes, and RecordCounts must equal the list count for the writes to fit.
            byte[] arrData = new byte[3 + 67 * this.RecordCounts];
            int index = 0;

            //用户记录开始序列号
            Byte[] indexBytes = new Byte[2];
            indexBytes = StringToByte.strToToHexByte(Index.ToString("X2").PadLeft(4, '0'));
            indexBytes.CopyTo(arrData, index);

            index += indexBytes.Length;

            //用户序列总数
            byte[] recordBytes = new byte[1];
            recordBytes = StringToByte.strToToHexByte(this.RecordCounts.ToString("X2").PadLeft(2, '0'));
            recordBytes.CopyTo(arrData, index);

            index += recordBytes.Length;

            if (this.RecordCounts > 0)
            {
                foreach (var m in lstUserCrdtm_In)
                {
                    //车辆牌照
                    byte[] carCode = new byte[16];
                    byte[] carCodeBytes = Encoding.Default.GetBytes(m.CarCode);
                    // As in the base class, a plate longer than 16 encoded bytes makes CopyTo
                    // throw.
                    carCodeBytes.CopyTo(carCode, 0);
                    carCode.CopyTo(arrData, index);
                    index += carCode.Length;

                    //入场时间
                    byte[] crdTm = new byte[7];
                    crdTm = StringToByte.strToToHexByte(m.CrdTm.ToString("yyyyMMddHHmmss"));
                    crdTm.CopyTo(arrData, index);
                    index += crdTm.Length;

                    //项目名称id
                    byte[] areaId = new byte[4];
                    areaId.CopyTo(arrData, index);

                    index += areaId.Length;

                    //停车编号
                    byte[] parkingNo = new byte[8];
                    // Here the parking number is written before the area name, the reverse of the
                    // base layout, and it is cut to 8 bytes.
                    if (!string.IsNullOrEmpty(m.ParkingNo))
                    {
                        Byte[] tempParkingNo = System.Text.Encoding.Default.GetBytes(m.ParkingNo);
                        Array.Copy(tempParkingNo, 0, parkingNo, 0, Math.Min(tempParkingNo.Length, parkingNo.Length));
                    }
                    parkingNo.CopyTo(arrData, index);

                    index += parkingNo.Length;

                    //项目名称
                    byte[] areaName = new byte[32];
                    if (!string.IsNullOrEmpty(m.AreaName))
                    {
                        Byte[] tempAreaName = System.Text.Encoding.Default.GetBytes(m.AreaName);
                        // The area name gets 32 bytes instead of 4, truncated or zero-filled to
                        // fit.
                        Array.Copy(tempAreaName, 0, areaName, 0, Math.Min(tempAreaName.Length, areaName.Length));
                    }
                    areaName.CopyTo(arrData, index);

                    index += areaName.Length;
                }
            }

            return arrData;
        }
    }
}
