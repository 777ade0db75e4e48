/*
 * Decodes a nine-byte time query: a search-type byte, a four-byte date, a two-byte start time and
 * a two-byte end time. The date is joined to each time into a six-byte block. Each block goes
 * through StringToByte.byteToHexStr, and the resulting text must match yyyyMMddHHmm. ToBytes
 * returns null.
 */
using System;
using System.Collections.Generic;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 按时间模糊获取车辆信息列表
    /// </summary>
    public class InGetFuzzyCarInfosByTime : IChangeDataType
    {
        /// <summary>
        /// 搜索类型(1个字节) -1:无搜索条件(开始日期与结束日期为空) 1:精确搜索(开始日期=结束日期) 
        /// </summary>
        public int SearchType { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate { get; set; }

        public InGetFuzzyCarInfosByTime()
        {
            SearchType = -1;
            // Both dates default to the current time until FromBytes overwrites them; a SearchType
            // of -1 shows nothing was parsed.
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            SearchType = data[0];
            int index = 1;
            byte[] startDate = new byte[4];
            Array.Copy(data, index, startDate, 0, startDate.Length);
            index += startDate.Length;
            byte[] startTime = new byte[2];
            Array.Copy(data, index, startTime, 0, startTime.Length);
            index += startTime.Length;
            byte[] endTime = new byte[2];
            Array.Copy(data, index, endTime, 0, endTime.Length);
            byte[] start = new byte[6];
            startDate.CopyTo(start, 0);
            startTime.CopyTo(start, 4);
            byte[] end = new byte[6];
            // The end block reuses the start date, so both values fall on the same day, and an end
            // time earlier than the start time still parses.
            startDate.CopyTo(end, 0);
            endTime.CopyTo(end, 4);
            string s1 = StringToByte.byteToHexStr(start, start.Length);
            // ParseExact throws FormatException when the text is not a valid date in this exact
            // pattern, for example a month field above 12.
            StartDate = DateTime.ParseExact(s1, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture);
            string s2 = StringToByte.byteToHexStr(end, end.Length);
            EndDate = DateTime.ParseExact(s2, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture);
            return this;
        }
    }
}
