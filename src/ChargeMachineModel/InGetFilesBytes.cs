/*
 * Reads a reply status from the first byte of received data. FromBytes sets IsSuccess from data[0]
 * and returns the same object, and it throws on an empty array.
 */
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InGetFilesBytes : IChangeDataType
    {
        int isSuccess;

        public int IsSuccess
        {
            get { return isSuccess; }
            set { isSuccess = value; }
        }

        public InGetFilesBytes()
        {
            IsSuccess = 0;

        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            IsSuccess = data[0];

            return this;
        }
    }
}
