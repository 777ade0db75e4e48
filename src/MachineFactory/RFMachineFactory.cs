/*
 * Base for framing a machine protocol. A frame consists of a header, the machine number, a length
 * field, the command, domain data and a 2-byte CRC16 checksum, and subclasses supply the header
 * check, the field widths, machine number parsing and the base frame. GetDomainData and
 * CheckCheckBit take incoming frames apart. BuildReturnData assembles replies by writing the total
 * length into the base frame and appending the domain bytes and the checksum. The string overload
 * calls BuildBaseData, then BuildReturnDomainData, then the byte overload.
 */
using MachineLib.Machine;
using System;
using System.Collections.Generic;
using System.Text;
using UtilsLib;
using UtilsLib.IO;
using UtilsLib.IO.Log;

namespace MachineLib.MachineFactory
{
    public abstract class RFMachineFactory
    {
        /// <summary>
        /// 包头长度
        /// </summary>
        public virtual int GetBagHeadLength()
        {
            return 4;
        }

        /// <summary>
        /// 机柜号长度
        /// </summary>
        public abstract int GetMachineNoLength();

        /// <summary>
        /// 报文长度位数长度
        /// </summary>
        public virtual int GetBagLenthLength()
        {
            return 2;
        }

        /// <summary>
        /// 命令长度
        /// </summary>
        public abstract int GetCommandLength();

        /// <summary>
        /// 校验位长度
        /// </summary>
        public virtual int GetCheckBitLength()
        {
            return 2;
        }

        /// <summary>
        /// 检查包头是否正确
        /// </summary>
        public abstract bool CheckBagHead(Byte[] bagData);

        /// <summary>
        /// 检查校验是否正取，采用CRC16校验算法
        /// </summary>
        public virtual bool CheckCheckBit(Byte[] data)
        {
            bool isOk = false;
            // The checksum covers every byte except the last two, which hold the received
            // checksum. Data shorter than 2 bytes gives a negative array size and throws.
            byte[] tmpData = new byte[data.Length - 2];
            Array.Copy(data, 0, tmpData, 0, tmpData.Length);
            string sHex = StringToByte.GetCRC16(tmpData, tmpData.Length).ToString("X2").PadLeft(4, '0');
            byte[] byCheckBit1 = StringToByte.strToToHexByte(sHex); // 生成的校验位
            byte[] byCheckBit2 = new byte[2];
            Array.Copy(data, data.Length - 2, byCheckBit2, 0, byCheckBit2.Length); // 接收到的校验位
            // The computed value is compared high byte first with the received pair, so the sender
            // must place the high byte first.
            if ((byCheckBit1[0] == byCheckBit2[0]) && (byCheckBit1[1] == byCheckBit2[1]))
            {
                isOk = true;
            }
            return isOk;
        }

        /// <summary>
        /// 根据机柜号实例化机柜类
        /// </summary>
        public abstract RFMachine CreateInstance(string machineNo, ILog log);

        /// <summary>
        /// 获取领域数据
        /// </summary>
        public virtual Byte[] GetDomainData(Byte[] data)
        {
            int dataLen = data.Length;
            int baseLen = this.GetBagHeadLength() + // 包头_机柜号位数_指令位数
                this.GetMachineNoLength() +
                this.GetBagLenthLength() +
                this.GetCommandLength();

            // With the charge machine widths, baseLen is 4 + 2 + 2 + 1 = 9, so a 20-byte frame
            // yields 20 - 9 - 2 = 9 domain bytes.
            int domainLen = dataLen - baseLen - this.GetCheckBitLength();
            Byte[] byDomain = new Byte[domainLen];
            Array.Copy(data, baseLen, byDomain, 0, domainLen);
            return byDomain;
        }

        /// <summary>
        /// 获取机柜号
        /// </summary>
        abstract public string GetMachineNo(Byte[] data);

        /// <summary>
        /// 归建返回基础数据
        /// </summary>
        public abstract Byte[] BuildBaseData(string machineNo, string command);

        /// <summary>
        /// 构建返回报文中的领域数据
        /// </summary>
        public virtual Byte[] BuildReturnDomainData(string strData)
        {
            return Encoding.UTF8.GetBytes(strData);
        }

        /// <summary>
        /// 归建返回数据
        /// </summary>
        public virtual Byte[] BuildReturnData(Byte[] baseData, Byte[] domainData)
        {
            //添加计算返回值得长度所占的空格
            int dataLen = baseData.Length + domainData.Length + this.GetCheckBitLength();
            Byte[] result = new Byte[dataLen];

            Byte[] dataArr = new Byte[baseData.Length + domainData.Length];
            Byte[] lenHexBytes = new Byte[this.GetBagLenthLength()];
            // The length counts the whole reply including the checksum; for example, 9 base + 5
            // domain + 2 = 16 gives "0010" and the bytes 00 10. It is written into the caller's
            // baseData at offset header + machine number, so that array is changed in place.
            lenHexBytes = StringToByte.strToToHexByte(dataLen.ToString("X2").PadLeft(2 * this.GetBagLenthLength(), '0'));
            lenHexBytes.CopyTo(baseData, this.GetBagHeadLength() + this.GetMachineNoLength());
            baseData.CopyTo(dataArr, 0);
            domainData.CopyTo(dataArr, baseData.Length);

            // The CRC is taken over the base and domain bytes after the length has been written,
            // so it also covers the length field.
            string checkSum = StringToByte.GetCRC16(dataArr, dataArr.Length).ToString("x").PadLeft(4, '0');
            Byte[] checkBytes = StringToByte.strToToHexByte(checkSum);

            dataArr.CopyTo(result, 0);
            checkBytes.CopyTo(result, dataArr.Length);

            return result;
        }

        /// <summary>
        /// 构建返回的基础数据
        /// </summary>
        public virtual Byte[] BuildReturnData(string machineNo, string command, string strDomainData)
        {
            return BuildReturnData(BuildBaseData(machineNo, command), BuildReturnDomainData(strDomainData));
        }
    }
}
