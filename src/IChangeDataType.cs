/*
 * Contract for models that turn themselves into and out of bytes.
 */
namespace MachineLib
{
    public interface IChangeDataType
    {
        byte[] ToBytes();
        object FromBytes(byte[] data);
    }
}
