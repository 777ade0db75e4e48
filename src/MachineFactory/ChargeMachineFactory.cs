/*
 * Frame rules for the charge machine. A 4-byte header is checked against fixed bytes, and a 2-byte
 * big-endian machine number sits at offset 4, followed by a 1-byte command. BuildBaseData fills a
 * 9-byte reply template, and RFMachineFactory.BuildReturnData then adds the length, the domain
 * data and the checksum.
 */
using MachineLib.Machine;
using System;
using System.Collections.Generic;
using UtilsLib;
using UtilsLib.IO.Log;

namespace MachineLib.MachineFactory
{
    public abstract class ChargeMachineFactory : RFMachineFactory
    {
        protected Byte[] baseDataModel =
        {
            0x50, 0x4D, 0x31, 0x35, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        /// <summary>
        /// 检查包头是否正确
        /// </summary>
        public override bool CheckBagHead(byte[] bagData)
        {
            // Only a 4-byte array can pass, so callers must pass the header alone, not the whole
            // frame.
            if (bagData != null && bagData.Length == 4)
            {
                if (bagData[0] == 0x50 && bagData[1] == 0x4D && bagData[2] == 0x31 && bagData[3] == 0x35) //判断报文的包头是否为PM15
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取设备编码
        /// </summary>
        public override string GetMachineNo(byte[] data)
        {
            if (data.Length < 6)
            {
                throw new Exception("data array length less than 6");
            }
            // Bytes 4 and 5 form a big-endian number; for example, 0x01, 0x2C gives "300".
            int id = (((data[4]) << 8) + (data[5]));
            return id.ToString();
        }

        /// <summary>
        /// 获取机柜号所占的字节数
        /// </summary>
        public override int GetMachineNoLength()
        {
            return 2;
        }

        /// <summary>
        /// 获取指令所占的子节数
        /// </summary>
        public override int GetCommandLength()
        {
            return 1;
        }

        /// <summary>
        /// 构建返回数据的命令行
        /// </summary>
        public override byte[] BuildBaseData(string machineNo, string command)
        {
            // The template is copied so the shared field stays unchanged, and bytes 6 and 7 stay
            // zero for BuildReturnData to fill with the length. machineNo must be a decimal from 0
            // to 65535 and command a decimal from 0 to 255, otherwise Parse throws.
            Byte[] buffer = new byte[this.baseDataModel.Length];
            this.baseDataModel.CopyTo(buffer, 0);
            UInt16 iMachineNo = UInt16.Parse(machineNo);
            buffer[4] = (byte)((iMachineNo & 0xFF00) >> 8);
            buffer[5] = (byte)(iMachineNo & 0xFF);
            buffer[8] = Byte.Parse(command);
            return buffer;
        }
    }
}
