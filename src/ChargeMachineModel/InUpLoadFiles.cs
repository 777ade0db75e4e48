/*
 * Decodes a file-upload header of at least 21 bytes into a type, a detail text and a size; ToBytes
 * yields null, so it only decodes.
 */
using System;
using System.Text;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InUpLoadFiles : IChangeDataType
    {
        //文件类型
        private int _FileType;
        //文件详细内容
        private string _FileDetail;
        //文件大小
        private int _FileSize;

        public int FileType
        {
            get { return _FileType; }
            set { _FileType = value; }
        }

        public string FileDetail
        {
            get { return _FileDetail; }
            set { _FileDetail = value; }
        }

        public int FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }

        public InUpLoadFiles()
        {
            FileType = 0;
            FileDetail = string.Empty;
            FileSize = 0;
        }

        public byte[] ToBytes()
        {
            return null;
        }
        public object FromBytes(byte[] data)
        {
            int nIndex = 0;
            byte[] arrTmp = new byte[1];
            Array.Copy(data, 0, arrTmp, 0, arrTmp.Length);
            this.FileType = arrTmp[0];
            nIndex += arrTmp.Length;
            arrTmp = new byte[16];
            Array.Copy(data, nIndex, arrTmp, 0, arrTmp.Length);
            // Bytes 1 to 16 are default-encoded text with NULs removed and spaces trimmed.
            this.FileDetail = System.Text.Encoding.Default.GetString(arrTmp).Replace("\0", "").Trim();
            nIndex += arrTmp.Length;
            arrTmp = new byte[4];
            Array.Copy(data, nIndex, arrTmp, 0, arrTmp.Length);
            // Bytes 17 to 20 are read big-endian through hex text, e.g. 00 00 04 00 gives
            // 00000400, which is 1024; a first byte of 0x80 or more yields a negative size,
            // because base-16 conversion treats 8 digits as two's complement.
            this.FileSize = Convert.ToInt32(StringToByte.byteToHexStr(arrTmp, arrTmp.Length),16);
            return this;
        }
    }
}
