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
            // For a reference type the default is null, so a new T is created; for a value type
            // the default instance is used.
            T t = default(T);
            T t1 = t != null ? default(T) : new T();
            // The cast relies on FromBytes returning the same type as T.
            return (T)t1.FromBytes(data);
        }
    }
}
