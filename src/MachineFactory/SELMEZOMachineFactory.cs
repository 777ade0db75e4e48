/*
 * Supplies the framing rules for frames that start with a fixed four-byte head and carry a JSON
 * body. The machine number is read from the body's "mid" field. The machine-number and command
 * lengths are reported as zero because that data sits inside the JSON. BuildBaseData ignores its
 * arguments and always returns the same template array.
 */
using Newtonsoft.Json.Linq;
using System.Text;

namespace MachineLib.MachineFactory
{
    /// <summary>
    /// RS485的工厂类
    /// </summary>
    public abstract class SELMEZOMachineFactory : RFMachineFactory
    {
        /// <summary>
        /// The first four bytes match the head that CheckBagHead accepts. The same array instance
        /// is handed out by BuildBaseData, so a write into the returned array changes it for every
        /// later call.
        /// </summary>
        protected byte[] baseDataModel = new byte[] { 0x4a, 0x51, 0x52, 0x58, 0x00, 0x01 };

        /// <summary>
        /// 检测包头
        /// </summary>
        public override bool CheckBagHead(byte[] bagData)
        {
            // Only a slice of exactly four bytes can match; a slice of any other length returns
            // false.
            if(bagData != null && bagData.Length == 4)
            {
                if(bagData[0] == 0x4a && bagData[1] == 0x51 && bagData[2] == 0x52 && bagData[3] == 0x58)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取机器码
        /// </summary>
        public override string GetMachineNo(byte[] data)
        {
            string machineNo = "";
            // The JSON text is the frame without its first 6 bytes and its last 2 bytes, so a
            // 40-byte frame yields 32 bytes of UTF-8 from index 6. A frame shorter than 8 bytes
            // makes GetString throw.
            string dataStr = Encoding.UTF8.GetString(data, 6, data.Length - 8);
            JObject jobj = JObject.Parse(dataStr);
            if(jobj != null)
            {
                machineNo = jobj["mid"].Value<string>();
            }

            return machineNo;
        }

        /// <summary>
        /// 获取机器码长度
        /// </summary>
        public override int GetMachineNoLength()
        {
            //为JSON格式，数据包中无此字段
            return 0;
        }

        /// <summary>
        /// 获取命令码长度
        /// </summary>
        public override int GetCommandLength()
        {
            //为JSON格式的，数据包中无此字段
            return 0;
        }

        /// <summary>
        /// 根据类别ID获取准备发送的指令
        /// </summary>
        public override byte[] BuildBaseData(string machineNo, string command)
        {
            // Both arguments are ignored, and the shared template is returned.
            return baseDataModel;
        }

 
    }
}
