/*
 * Decodes a three-byte request body into a start position and a page size. FromBytes reads the two
 * fields in a fixed order from offset 0, sets the properties on this instance and returns the same
 * object, so a caller can cast the result back to this type. A body shorter than three bytes makes
 * Array.Copy throw.
 */
using System;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 概述：获取收费明细(商户)展示信息
    /// </summary>
    public class InGetDetailCarInfo : IChangeDataType
    {
        /// <summary>
        /// 起始位置
        /// </summary>
        private int _Index;

        /// <summary>
        /// 起始位置
        /// </summary>
        public int Index
        {

            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// 页大小
        /// </summary>
        private int _PageSize;

        /// <summary>
        /// 页大小
        /// </summary>
        public int pageSize
        {

            get { return _PageSize; }
            set { _PageSize = value; }
        }

        /// <summary>
        /// 构造函数，生成对象
        /// </summary>
        public InGetDetailCarInfo()
        {
            Index=0;
            pageSize=0;
        }

        /// <summary>
        /// 编码成bytes数组，先处理包头，将处理好包头的bytes数组返回
        /// </summary>
        public byte[] ToBytes()
        {
            return null;
        }

        /// <summary>
        /// 解码bytes数组，并进行必要数据检验，不检验，包头，包尾
        /// </summary>
        /// <param name="bytes">去掉包头和包尾的数据</param>
        public object FromBytes(byte[] data)
        {
            // The running offset advances by each field's width, so Index comes from bytes 0-1 and
            // pageSize from byte 2.
            int index = 0;
            Byte[] IndexByte = new Byte[2];
            Array.Copy(data, index, IndexByte, 0, IndexByte.Length);
            // The hex text from byteToHexStr is parsed by Convert.ToInt32 in base 16, so the first
            // byte is the most significant: the text "0102" gives 258.
            Index = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(IndexByte, IndexByte.Length), 16);            
            index += IndexByte.Length;

            Byte[] PageSizeByte = new Byte[1];
            Array.Copy(data, index, PageSizeByte, 0, PageSizeByte.Length);
            pageSize = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(PageSizeByte, PageSizeByte.Length), 16);            
            return this;
        }
    }
}
