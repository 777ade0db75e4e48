namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 枚举
    /// </summary>
    #region 枚举
        /// <summary>
    /// 核验状态
    /// </summary>
    /// <remarks>
    /// Normal 正常车
    /// NoBill_ErrorCar 无账单或者错误车（例如寻由打印的只有条码车牌的无账单）
    /// NoBill_NoPlateCar 无账单无车牌(无车牌车辆无账单)
    /// Normal_ZeroCar 正常零元车
    /// </remarks>
    public enum CheckStatusType
    {
        /// <summary>
        /// 正常车
        /// </summary>
        Normal = 1,

        /// <summary>
        /// 无账单或者错误车
        /// </summary>
        NoBill_ErrorCar = 2,

        /// <summary>
        /// 无账单无车牌
        /// </summary>
        NoBill_NoPlateCar = 3,

        /// <summary>
        /// 正常零元车
        /// </summary>
        Normal_ZeroCar = 4
    }
    /// <summary>
    /// 用户数据显示方式
    /// </summary>
    public enum DataTransType
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 点对点
        /// </summary>
        PointToPoint = 1
    }

    /// <summary>
    /// 主题类型
    /// </summary>
    public enum TopicType
    {
        /// <summary>
        /// android
        /// </summary>
        Android = 0
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public enum UpdateStatusType
    {
        /// <summary>
        /// 添加
        /// </summary>
        Add = 1,

        /// <summary>
        /// 修改
        /// </summary>
        Update = 2
    }
    #endregion
}
