using System;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// AreaName is written as text into the area name field of outgoing records, though its summary
    /// calls it a code.
    /// </summary>
    [Serializable]
    public class UserCrdtm_In
    {
        /// <summary>
        /// 车牌图片base64编码
        /// </summary>
        public string CarImage { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 入场时间
        /// </summary>
        public DateTime CrdTm { get; set; }

        /// <summary>
        /// 区域编码
        /// </summary>
        public string AreaName { get; set; }

        public virtual int orderId { get; set; }

        /// <summary>
        /// 车位编号
        /// </summary>
        public string ParkingNo { get; set; }

        public int AreaId { get; set; }
    }
}
