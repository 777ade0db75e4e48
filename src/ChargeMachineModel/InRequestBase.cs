/*
 * Abstract base for requests that carry a command string. Subclasses must supply ToBytes, and
 * FromBytes returns the instance unchanged.
 */
namespace MachineLib.ChargeMachineModel
{
    public abstract class InRequestBase : IChangeDataType
    {   
        public string command { get; set; }

        public InRequestBase(string command)
        {
            this.command = command;
        }

        abstract public byte[] ToBytes();

        public virtual object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
