using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// c#应答的数据、
    /// 所有出参都继承该类
    /// </summary>
    public class OutResponseBase : IChangeDataType
    {
        /// <summary>
        /// 返回byte[]类
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            return null;
        }
        /// <summary>
        /// 填充字段
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
