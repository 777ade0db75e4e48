/*
 * Builds a new T and returns its FromBytes result cast to T, which throws if that result is not a
 * T.
 */
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 收费机模型工厂类
    /// </summary>
    public class ChargeMachineModelFactory
    {
        /// <summary>
        /// 从二进制数据创建对象
        /// </summary>
        public static T FromBytes<T>(byte[] data) where T : IChangeDataType, new()
        {
            T t = new T();
            return (T)t.FromBytes(data);
        }
    }
}
