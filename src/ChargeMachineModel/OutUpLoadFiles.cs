/*
 * Replies to a file-upload step with two bytes, IsContinue then FileType, each cut to its low 8
 * bits; both default to 0, and FromBytes ignores its input and returns itself.
 */
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class OutUpLoadFiles : IChangeDataType
    {
        private int _IsContinue;
        private int _FileType;

        public int IsContinue
        {
            get { return _IsContinue; }
            set { _IsContinue = value; }
        }
        public int FileType
        {
            get { return _FileType; }
            set { _FileType = value; }
        }

        public OutUpLoadFiles()
        {
            IsContinue = 0;
            FileType = 0;
        }

        public byte[] ToBytes()
        {
            return new byte[] { (byte)IsContinue, (byte)FileType };
        }
        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
