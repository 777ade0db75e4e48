/*
 * Supplies the framing rules for relayed frames that start with their own four-byte head and carry
 * a JSON body. The connection key is read from the body's "session_id" field instead of a machine
 * number. Command and machine-number lengths are zero, and BuildBaseData always returns the same
 * template array.
 */
using Newtonsoft.Json.Linq;
using System.Text;
using UtilsLib;

namespace MachineLib.MachineFactory
{
    /// <summary>
    /// 转发器
    /// </summary>
    public abstract class TransMachineFactory : RFMachineFactory
    {
        /// <summary>
        /// The first four bytes are the head checked by CheckBagHead. The same array instance is
        /// returned by BuildBaseData on every call, so changing the returned array changes the
        /// template.
        /// </summary>
        protected byte[] baseDataModel = new byte[] { 0x52, 0x46, 0x59, 0x47, 0x00, 0x01 };

        /// <summary>
        /// Both arguments are ignored; every caller gets the shared template array.
        /// </summary>
        public override byte[] BuildBaseData(string machineNo, string command)
        {
            //这里返回的不变，客户端直接转发即可
            return baseDataModel;
        }

        /// <summary>
        /// 检测包头
        /// </summary>
        public override bool CheckBagHead(byte[] bagData)
        {
            // Returns true only for a four-byte slice that matches the template's head bytes.
            if (bagData != null && bagData.Length == 4)
            {
                if (bagData[0] == 0x52 && bagData[1] == 0x46 && bagData[2] == 0x59 && bagData[3] == 0x47)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取命令码长度
        /// </summary>
        public override int GetCommandLength()
        {
            //转发的无需命令
            return 0;
        }

        /// <summary>
        /// 获取机器码
        /// </summary>
        public override string GetMachineNo(byte[] data)
        {
            string machineNo = "";
            // The JSON body is taken from index 6 up to two bytes before the end, so a frame must
            // be at least 8 bytes long.
            string dataStr = Encoding.UTF8.GetString(data, 6, data.Length - 8);
            JObject jobj = JObject.Parse(dataStr);
            if (jobj != null)
            {
                // The value of "session_id" becomes the key under which MainServer stores the
                // RFMachine.
                machineNo = jobj["session_id"].Value<string>();
            }

            return machineNo;
        }

        /// <summary>
        /// 获取机器码长度
        /// </summary>
        public override int GetMachineNoLength()
        {
            //转发的无需包含机器码
            return 0;
        }

    }
}
