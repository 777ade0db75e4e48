/*
 * Serialises a file-information reply into a fixed 38-byte frame: a result byte, a file-type byte,
 * a 32-byte detail field and a 4-byte size. Only ToBytes does any work, and FromBytes returns the
 * object unchanged. The detail field is filled only when the file type is 0 and the detail text
 * has the form name@value. In every other case it stays all zero.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UtilsLib;


namespace MachineLib.ChargeMachineModel
{
    public class OutGetFiles : IChangeDataType
    {
        int result;

        public int resCode
        {
            get
            {
                return result;
            }

            set
            {
                result = value;
            }
        }

        int fileType;

        public int FileType
        {
            get
            {
                return fileType;
            }

            set
            {
                fileType = value;
            }
        }
        string fileDetail;

        public string FileDetail
        {
            get
            {
                return fileDetail;
            }

            set
            {
                fileDetail = value;
            }
        }
        int fileSize;

        public int FileSize
        {
            get
            {
                return fileSize;
            }

            set
            {
                fileSize = value;
            }
        }

        public OutGetFiles()
        {
            resCode = -1;
            FileType = 0;
            FileDetail = string.Empty;
            FileSize = 0;
        }

        public byte[] ToBytes()
        {
            byte[] b = new byte[38];

            int pos = 0;
            var resultr = new byte[1];
            // The result byte is 1 when resCode is 0 and 0 for any other value, including the
            // constructor's default of -1.
            resultr[0] = (byte)(resCode == 0 ? 1 : 0);
            resultr.CopyTo(b, pos);
            pos += resultr.Length;

            resultr = new byte[1];
            resultr[0] = (byte)this.FileType;
            resultr.CopyTo(b, pos);
            pos += resultr.Length;


            var fileDetail = new byte[32];
            if (!string.IsNullOrEmpty(this.FileDetail))
            {
                if (FileType == 0)
                {
                    // Text with no '@', or with more than one, splits into a count other than two,
                    // and the field is left zeroed.
                    var arr = FileDetail.Split('@');
                    if (arr.Length == 2)
                    {
                        string FileName = arr[0];
                        string vk = arr[1];

                        var fileNameArray = new byte[16];

                        // The name takes bytes 0 to 15 of the detail field and the converted
                        // second part takes bytes 16 to 22. A name longer than 16 bytes, or a
                        // second part longer than 7, makes CopyTo throw.
                        var fileNameBytes = System.Text.Encoding.Default.GetBytes(FileName);
                        fileNameBytes.CopyTo(fileNameArray, 0);


                        var vkArray = new byte[7];
                        var vkBytes = StringToByte.strToToHexByte(vk);

                        vkBytes.CopyTo(vkArray, 0);

                        fileNameArray.CopyTo(fileDetail, 0);
                        vkArray.CopyTo(fileDetail, 16);
                    }
                }

            }

            fileDetail.CopyTo(b, pos);
            pos += fileDetail.Length;


      
            var rfileSize = new byte[4];           
            // FileSize is padded to eight hex digits before conversion, so 5000 becomes
            // "00001388".
            rfileSize = StringToByte.strToToHexByte(FileSize.ToString("X2").PadLeft(8,'0'));


            rfileSize.CopyTo(b, pos);
            pos += rfileSize.Length;

            return b;
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
