/*
 * Builds one outbound chunk of a file transfer. The constructor takes the chunk bytes, their
 * offset in the file and a last-chunk flag, and sets FileLength from the chunk's length. ToBytes
 * writes a 7-byte header of offset, length and flag, followed by the raw chunk. ToBytes sizes the
 * result from FileLength rather than from btData.Length, so the two must stay equal if btData is
 * replaced after construction.
 */
using System;
using System.Collections.Generic;
using UtilsLib;
namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 请求向自助充值缴费机发送指定文件类
    /// </summary>
    public class InRequestSendFile : InRequestBase
    {
        /// <summary>
        /// 偏移位置
        /// </summary>
        private int _OffSet;
        /// <summary>
        /// 偏移位置
        /// </summary>
        public int OffSet
        {
            get { return _OffSet; }
            set { _OffSet = value; }
        }

        /// <summary>
        /// 文件长度
        /// </summary>
        private int _FileLength;
        /// <summary>
        /// 文件长度
        /// </summary>
        public int FileLength
        {
            get { return _FileLength; }
            set { _FileLength = value; }
        }

        /// <summary>
        /// 是否是最后一个字符
        /// </summary>
        private int _IsLast;
        /// <summary>
        /// 是否是最后一个字符
        /// </summary>
        public int IsLast
        {
            get { return _IsLast; }
            set { _IsLast = value; }
        }


        /// <summary>
        /// 返回的文件内容
        /// </summary>
        private byte[] _btData;
        /// <summary>
        /// 返回的文件内容
        /// </summary>
        public byte[] btData
        {
            get { return _btData; }
            set { _btData = value; }
        }

        /// <summary>
        /// 构造函数，生成对象
        /// </summary>
        public InRequestSendFile(int OffSet, int IsLast, byte[] btData)
            : base("5")
        {
            this.OffSet = OffSet;
            // The length is read from btData, so a null chunk throws NullReferenceException here.
            this.FileLength = btData.Length;
            this.IsLast = IsLast;
            this.btData = btData;
        }

        /// <summary>
        /// 编码成bytes数组，先处理包头，将处理好包头的bytes数组返回
        /// </summary>
        public override byte[] ToBytes()
        {
            // The size is 4 offset bytes + 2 length bytes + 1 flag byte + FileLength, so a
            // 1024-byte chunk gives a 1031-byte array.
            byte[] results = new byte[FileLength + 7];
            int index = 0;

            Byte[] OffsetByte = new Byte[4];
            // The offset is turned into uppercase hex text padded to eight digits before
            // conversion: 300 gives "12C" and then "0000012C". The length below is padded to four
            // digits in the same way.
            OffsetByte = StringToByte.strToToHexByte(OffSet.ToString("X2").PadLeft(8, '0'));            
            OffsetByte.CopyTo(results, index);
            index += OffsetByte.Length;

            Byte[] FileLengthByte = new Byte[2];
            FileLengthByte = StringToByte.strToToHexByte(FileLength.ToString("X2").PadLeft(4, '0'));            
            FileLengthByte.CopyTo(results, index);
            index += FileLengthByte.Length;

            // The cast keeps only the low byte of IsLast. The chunk then starts at offset 7.
            Byte[] IsLastByte = new Byte[1] { (Byte)IsLast };            
            IsLastByte.CopyTo(results, index);
            index += IsLastByte.Length;

            btData.CopyTo(results, index);

            return results;
        }
    }
}
