/*
 * Encodes a save result as one byte with inverted sense: a resCode of 0 sends 1, and any other
 * code, including the default -1, sends 0. FromBytes ignores its input.
 */
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class OutSaveChargeRecord : IChangeDataType
    {
        private int _resCode;
        public int resCode
        {
            get { return _resCode; }
            set { _resCode = value; }
        }
        public OutSaveChargeRecord()
        {
            resCode = -1;
        }
        public byte[] ToBytes()
        {
            byte[] arrData = new byte[1];
            arrData[0] = resCode == 0 ? (byte)1 : (byte)0;
            return arrData;
        }

        public object FromBytes(byte[] data)
        {

            return this;
        }
    }
}
