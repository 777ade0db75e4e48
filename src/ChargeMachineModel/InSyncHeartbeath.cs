/*
 * Decodes a heartbeat payload of ten single-byte device states, one per int property, in this
 * fixed order: power, drawer, note changer, note acceptor, coin changer, coin acceptor, printer,
 * scanner, card reader, POS. Each step copies the byte at topIndex, stores it and advances the
 * offset by one. ToBytes returns null, so the type is only read from the wire.
 */
using System;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 同步心跳
    /// </summary>
    public class InSyncHeartbeath : IChangeDataType
    {
        /// <summary>
        /// 电源状态0未插上，1插上
        /// </summary>
        public int power_state { get; set; }
        /// <summary>
        /// 抽屉状态
        /// </summary>
        public int door_state { get; set; }
        /// <summary>
        /// 纸币找零机
        /// </summary>
        public int notesCharge_state { get; set; }
        /// <summary>
        /// 纸币接收器
        /// </summary>
        public int notesChargt_state { get; set; }
        /// <summary>
        /// 硬币找零器
        /// </summary>
        public int COINSCharge_state { get; set; }
        /// <summary>
        /// 硬币接收器
        /// </summary>
        public int COINSChargt_state { get; set; }
        /// <summary>
        /// 打印机状态
        /// </summary>
        public int printer_state { get; set; }
        /// <summary>
        /// 扫码器状态
        /// </summary>
        public int ScanCode_state { get; set; }
        /// <summary>
        /// 读卡器状态
        /// </summary>
        public int readCard_state { get; set; }
        /// <summary>
        /// 银联云闪付扫码POS产品
        /// </summary>
        public int POS_state { get; set; }

        public InSyncHeartbeath()
        {
            // Every state starts at 0; for power, per its own doc, 0 means not plugged in.
            this.power_state = 0;
            this.door_state = 0;
            this.notesCharge_state = 0;
            this.notesChargt_state = 0;
            this.COINSCharge_state = 0;
            this.COINSChargt_state = 0;
            this.printer_state = 0;
            this.ScanCode_state = 0;
            this.readCard_state = 0;
            this.POS_state = 0;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            // Running read offset. Bytes past offset 9 are ignored. If data is shorter than ten
            // bytes, Array.Copy throws at the first missing byte, and the properties read before
            // it stay overwritten.
            int topIndex = 0;

            // Each local array has the same name as a property, which is why every assignment goes
            // through this. to reach the property.
            byte[] power_state = new byte[1];
            Array.Copy(data, topIndex, power_state, 0, power_state.Length);
            // Offset 0. The byte value is stored as is, in the range 0–255; for example 0x01 gives
            // 1, plugged in.
            this.power_state = power_state[0];
            topIndex += power_state.Length;

            byte[] door_state = new byte[1];
            Array.Copy(data, topIndex, door_state, 0, door_state.Length);
            // Offset 1, the drawer state.
            this.door_state = door_state[0];
            topIndex += door_state.Length;

            byte[] notesCharge_state = new byte[1];
            Array.Copy(data, topIndex, notesCharge_state, 0, notesCharge_state.Length);
            // Offset 2, the note changer state.
            this.notesCharge_state = notesCharge_state[0];
            topIndex += notesCharge_state.Length;

            byte[] notesChargt_state = new byte[1];
            Array.Copy(data, topIndex, notesChargt_state, 0, notesChargt_state.Length);
            // Offset 3, the note acceptor state.
            this.notesChargt_state = notesChargt_state[0];
            topIndex += notesChargt_state.Length;

            byte[] COINSCharge_state = new byte[1];
            Array.Copy(data, topIndex, COINSCharge_state, 0, COINSCharge_state.Length);
            // Offset 4, the coin changer state.
            this.COINSCharge_state = COINSCharge_state[0];
            topIndex += COINSCharge_state.Length;

            byte[] COINSChargt_state = new byte[1];
            Array.Copy(data, topIndex, COINSChargt_state, 0, COINSChargt_state.Length);
            // Offset 5, the coin acceptor state.
            this.COINSChargt_state = COINSChargt_state[0];
            topIndex += COINSChargt_state.Length;

            byte[] printer_state = new byte[1];
            Array.Copy(data, topIndex, printer_state, 0, printer_state.Length);
            // Offset 6, the printer state.
            this.printer_state = printer_state[0];
            topIndex += printer_state.Length;

            byte[] ScanCode_state = new byte[1];
            Array.Copy(data, topIndex, ScanCode_state, 0, ScanCode_state.Length);
            // Offset 7, the scanner state.
            this.ScanCode_state = ScanCode_state[0];
            topIndex += ScanCode_state.Length;

            byte[] readCard_state = new byte[1];
            Array.Copy(data, topIndex, readCard_state, 0, readCard_state.Length);
            // Offset 8, the card reader state.
            this.readCard_state = readCard_state[0];
            topIndex += readCard_state.Length;

            byte[] POS_state = new byte[1];
            Array.Copy(data, topIndex, POS_state, 0, POS_state.Length);
            // Offset 9, the POS state; topIndex then ends at 10 and is not used again.
            this.POS_state = POS_state[0];
            topIndex += POS_state.Length;

            return this;
        }

    }
}
