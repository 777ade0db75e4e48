/*
 * Decodes the 33-byte id block that opens several requests. One byte names the id type, and 32
 * bytes hold its content, whose meaning depends on that type. InitByArray fills ParkType,
 * ParkValue and, for type X, ParkValueDetail. Subclasses such as InGetReduceMoney call it first
 * and then read their own fields from offset 33.
 */
using System;
using System.Text;
using UtilsLib;
namespace MachineLib.ChargeMachineModel
{
    // 对id或者编码进行解析的类，因为很多指令都含有id的内容，为了减少重复的操作
    public class InParkTypeAndValueClass
    {
        public string ParkType { get; set; }

        public string ParkValue { get; set; }

        public string ParkValueDetail { get; set; }

        public InParkTypeAndValueClass()
        {
            this.ParkType = string.Empty;
            this.ParkValue = string.Empty;
            this.ParkValueDetail = string.Empty;
        }

        public void InitByArray(byte[] data)
        {
            int index = 0;
            //id类型
            Byte[] parkTypeBytes = new Byte[1];
            Array.Copy(data, index, parkTypeBytes, 0, parkTypeBytes.Length);
            string temp = System.Text.Encoding.Default.GetString(parkTypeBytes);
            this.ParkType = temp.TrimEnd(new char[] { '\0' });
            index += parkTypeBytes.Length;
     
            //id内容
            Byte[] parkValueBytes = new Byte[32];
            Array.Copy(data, index, parkValueBytes, 0, parkValueBytes.Length);
            index += parkValueBytes.Length;
            // A type other than T, L, C or X leaves ParkValue and ParkValueDetail at their empty
            // defaults.
            switch (this.ParkType)
            {
                case "T":
                    string strComm = System.Text.Encoding.Default.GetString(parkValueBytes);
                    string tempSerial = strComm.TrimEnd(new char[] { '\0' });
                    if (!string.IsNullOrEmpty(tempSerial))
                    {
                        // Type T carries a decimal number as text, which is rewritten as uppercase
                        // hex padded to 16 digits; for example, "255" becomes "00000000000000FF".
                        // Text that is not a number makes Convert.ToUInt64 throw out of
                        // InitByArray.
                        this.ParkValue = Convert.ToUInt64(tempSerial).ToString("x2").PadLeft(16, '0').ToUpper();
                    }
                    break;
                //用户卡，储值卡
                case "L":
                case "C":
                    // Card ids use only the first 8 of the 32 content bytes.
                    Byte[] dataBytes = new Byte[8];
                    Array.Copy(parkValueBytes, 0, dataBytes, 0, dataBytes.Length);
                    this.ParkValue = StringToByte.byteToHexStr(dataBytes, dataBytes.Length); 
                    break;
                //月票
                case "X":
                    //序列号
                    Byte[] serialNumberBytes = new Byte[16];
                    Array.Copy(parkValueBytes, 0, serialNumberBytes, 0, serialNumberBytes.Length);
                    string szSerialNumber = System.Text.Encoding.Default.GetString(serialNumberBytes);
                    if (!string.IsNullOrEmpty(szSerialNumber))
                    {
                        this.ParkValue = szSerialNumber.Replace("\0", "").Trim();
                    }
                    try
                    {
                        //截至时间
                        Byte[] dataTime = new Byte[7];
                        // The end time sits at content offset 16 as 7 bytes whose hex text must
                        // read as yyyyMMddHHmmss. If parsing fails, the catch leaves
                        // ParkValueDetail empty while ParkValue keeps the serial.
                        Array.Copy(parkValueBytes, 16, dataTime, 0, dataTime.Length);
                        string szEndTm = StringToByte.byteToHexStr(dataTime, dataTime.Length);
                        DateTime parkDate = DateTime.ParseExact(szEndTm, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
                        this.ParkValueDetail = parkDate.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    catch
                    {
                        //设置月票时间异常
                    }
                    break;
            }
        }
    }
}
