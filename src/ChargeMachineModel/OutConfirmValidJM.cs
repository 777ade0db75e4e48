/*
 * Replies with one byte holding JMStatus, which defaults to 2; FromBytes ignores its input and
 * returns itself.
 */
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class OutConfirmValidJM : IChangeDataType
    {
        //减免状态
        private int _JMStatus;
        public int JMStatus
        {
            get { return _JMStatus; }
            set { _JMStatus = value; }
        }
        public OutConfirmValidJM()
        {
            JMStatus = 2;
        }
        public byte[] ToBytes()
        {
            return new byte[] { (byte)JMStatus };
        }
        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
