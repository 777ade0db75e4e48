/*
 * Fills itself from an incoming byte payload through the inherited InitByArray and returns itself;
 * ToBytes yields null, so it only decodes.
 */
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InConfirmValidJM : InParkTypeAndValueClass, IChangeDataType
    {
        public InConfirmValidJM()
            : base()
        { }
        public byte[] ToBytes()
        { 
            return null;
        }

        public object FromBytes(byte[] data)
        {
            InitByArray(data);
            return this;
        }
    }
}
