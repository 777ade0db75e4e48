/*
 * Parses a file-update request. The first byte becomes FileType. Only when that byte is 0 are a
 * 16-byte file name and a 7-byte time field read, and FileDetail is then set to the name, an '@'
 * and the hex text of the time bytes. Any other type leaves FileDetail empty, and ToBytes returns
 * null.
 */
using System;
using System.Text;
using UtilsLib;
namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 获取更新文件输入参数
    /// </summary>
    public class InGetFiles : IChangeDataType
    {
        /// <summary>
        /// 文件类型
        /// </summary>
        public int FileType { get; set; }

        /// <summary>
        /// 文件详情
        /// </summary>
        public string FileDetail { get; set; }

        public InGetFiles()
        {
            this.FileType = -1;
            this.FileDetail = string.Empty;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            int index = 0;
            //命令
            Byte[] CommandBytes = new Byte[1];
            Array.Copy(data, 0, CommandBytes, 0, CommandBytes.Length);
            this.FileType = CommandBytes[0];
            index += CommandBytes.Length;
            //查询文件类型为文件，才有以下内容
            if (this.FileType == 0)
            {
                //文件名称
                Byte[] fileNameBytes = new Byte[16];
                Array.Copy(data, index, fileNameBytes, 0, fileNameBytes.Length);
                // The name is decoded with the platform default encoding, with NUL padding removed
                // and spaces trimmed, so a name shorter than 16 bytes comes out without its fill.
                string fileName = System.Text.Encoding.Default.GetString(fileNameBytes).Replace("\0", "").Trim();
                index += fileNameBytes.Length;

                //日期
                Byte[] dataBytes = new Byte[7];
                Array.Copy(data, index, dataBytes, 0, dataBytes.Length);
                string curTm = StringToByte.byteToHexStr(dataBytes, dataBytes.Length);
                index += dataBytes.Length;

                this.FileDetail = fileName + "@" + curTm;
            }
            return this;
        }
    }
}
