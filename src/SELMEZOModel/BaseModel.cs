/*
 * Holds the device id and the command string shared by the SELMEZO request and response models;
 * both are given to the constructor.
 */
namespace MachineLib.SELMEZOModel
{
    public class BaseModel
    {
        /// <summary>
        /// 设备编号
        /// </summary>
        public string mid { get; set; }

        /// <summary>
        /// 设备命令
        /// </summary>
        public string command { get; set; }

        public BaseModel(string mid, string command)
        {
            this.mid = mid;
            this.command = command;
        }
    }
}
