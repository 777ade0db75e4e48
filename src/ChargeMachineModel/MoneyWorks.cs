/*
 * Models the state of a payment machine's cash boxes: two note change boxes, two coin change
 * boxes, a note receive box, a coin receive box, and a total. MoneyBoxs is filled from a fixed
 * 58-byte block sent by the device, which the byte constructor walks field by field with a running
 * offset. Each change box holds one denomination and is rebuilt as a new MoneyChangeBox. The
 * receive boxes get one count per denomination added to the objects that already exist.
 * GetNotesBoxCashKind turns the device's denomination codes into cents for both note and coin
 * boxes.
 */
using System;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 钱箱找零箱类,读取作为找零箱的纸币箱和硬币箱
    /// </summary>
    public class MoneyChangeBox : MoneyBox
    {
        /// <summary>
        /// 钱箱找零箱类初始化
        /// </summary>
        public MoneyChangeBox()
        {
        }

        /// <summary>
        /// 钱箱找零箱类初始化
        /// </summary>
        /// <param name="Currency">种类</param>
        /// <param name="Counts">张（枚）数</param>
        /// <param name="Amount">总金额</param>
        /// <param name="Type">纸币还是硬币类型</param>
        public MoneyChangeBox(int Currency, int Counts, int Amount, MoneyDetail.MoneyType Type)
        {
            // Amount comes from the caller. This constructor does not derive it from Currency and
            // Counts, and it sets Amount before adding the single detail entry.
            this.Amount = Amount;
            AddMoneyDetail(Currency, Counts, Type);
        }
    }


    /// <summary>
    /// 钱箱集合信息,
    ///     包含闸机纸币箱中的两个找零箱和接收箱信息；
    ///     包含闸机硬币箱中两个找零箱和一个接收箱信息；
    /// </summary>
    public class MoneyBoxs
    {


        /// <summary>
        /// 钱箱集合信息占用的字节数
        /// </summary>
        public const int MoneyBoxsBytesLength = 58;

        /// <summary>
        /// 钱箱余额(总金额)
        /// </summary>
        private int _TotalMoney;
        /// <summary>
        /// 钱箱余额(总金额)
        /// </summary>
        public int TotalMoney
        {
            get { return _TotalMoney; }
            set { _TotalMoney = value; }
        }
        /// <summary>
        /// 纸币回收箱中用于找零的箱子1信息
        /// </summary>
        private MoneyChangeBox _NotesChangeBox1;
        /// <summary>
        ///  纸币回收箱中用于找零的箱子1信息
        /// </summary>
        public MoneyChangeBox NotesChangeBox1
        {
            get { return _NotesChangeBox1; }
            set { _NotesChangeBox1 = value; }
        }
        /// <summary>
        /// 纸币回收箱中用于找零的箱子2信息
        /// </summary>
        private MoneyChangeBox _NotesChangeBox2;
        /// <summary>
        ///  纸币回收箱中用于找零的箱子2信息
        /// </summary>
        public MoneyChangeBox NotesChangeBox2
        {
            get { return _NotesChangeBox2; }
            set { _NotesChangeBox2 = value; }
        }
        /// <summary>
        /// 硬币回收箱中用于找零的箱子1信息
        /// </summary>
        private MoneyChangeBox _CoinChangeBox1;
        /// <summary>
        ///  硬币回收箱中用于找零的箱子1信息
        /// </summary>
        public MoneyChangeBox CoinChangeBox1
        {
            get { return _CoinChangeBox1; }
            set { _CoinChangeBox1 = value; }
        }
        /// <summary>
        /// 硬币回收箱中用于找零的箱子2信息
        /// </summary>
        private MoneyChangeBox _CoinChangeBox2;
        /// <summary>
        ///  硬币回收箱中用于找零的箱子2信息
        /// </summary>
        public MoneyChangeBox CoinChangeBox2
        {
            get { return _CoinChangeBox2; }
            set { _CoinChangeBox2 = value; }
        }
        /// <summary>
        /// 纸币箱纸币接收箱信息
        /// </summary>
        private MoneyReceiveBox _NotesReceiveBox;
        /// <summary>
        /// 纸币箱纸币接收箱信息
        /// </summary>
        public MoneyReceiveBox NotesReceiveBox
        {
            get { return _NotesReceiveBox; }
            set { _NotesReceiveBox = value; }
        }
        /// <summary>
        /// 硬币箱硬币接收箱信息
        /// </summary>
        private MoneyReceiveBox _CoinReceiveBox;
        /// <summary>
        /// 硬币箱硬币接收箱信息
        /// </summary>
        public MoneyReceiveBox CoinReceiveBox
        {
            get { return _CoinReceiveBox; }
            set { _CoinReceiveBox = value; }
        }

        /// <summary>
        /// 钱箱初始化对象
        /// </summary>
        public MoneyBoxs()
        {
            // Every box starts non-null and empty. The byte constructor relies on this because it
            // adds counts to NotesReceiveBox and CoinReceiveBox instead of creating them.
            TotalMoney = 0;
            NotesChangeBox1 = new MoneyChangeBox();
            NotesChangeBox2 = new MoneyChangeBox();
            CoinChangeBox1 = new MoneyChangeBox();
            CoinChangeBox2 = new MoneyChangeBox();
            NotesReceiveBox = new MoneyReceiveBox();
            CoinReceiveBox = new MoneyReceiveBox();
        }

        /// <summary>
        /// 钱箱集合信息,根据传入的字节数组进行初始化操作
        /// </summary>
        /// <param name="data">钱箱集合信息对应字节数组形式</param>
        public MoneyBoxs(byte[] data)
            : this()
        {
            // This length check is the only input check. It runs after this() has built the empty
            // boxes, and because it covers the whole fixed layout, every Array.Copy below stays in
            // range.
            if (data.Length != MoneyBoxsBytesLength)
            {
                throw new Exception("error:初始化钱箱集合信息,传入字节数组长度错误");
            }

            // The layout in order is: a 4-byte total; four 7-byte change-box records (1-byte kind
            // code, 2-byte count, 4-byte amount) for note box 1, note box 2, coin box 1 and coin
            // box 2; six 2-byte note counts plus a 4-byte note total; then three 2-byte coin
            // counts plus a 4-byte coin total. That gives 4 + 28 + 16 + 10 = 58.
            int offset = 0;

          
            byte[] TotalMoneyBytes = new byte[4];
            Array.Copy(data, offset, TotalMoneyBytes, 0, TotalMoneyBytes.Length);
            // Multi-byte fields become hex text parsed base 16, so they read big-endian: 00 00 27
            // 10 gives 10000. A value of 0x80000000 or above comes back negative from
            // Convert.ToInt32.
            TotalMoney = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(TotalMoneyBytes, TotalMoneyBytes.Length), 16);
            offset += TotalMoneyBytes.Length;

            //获取纸币找零箱1里得钱，对应找零得箱子编号1 1字节
            byte[] NotesChangeBox1NoteBytes = new byte[1];
            Array.Copy(data, offset, NotesChangeBox1NoteBytes, 0, NotesChangeBox1NoteBytes.Length);
            int notecashkind1 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NotesChangeBox1NoteBytes, NotesChangeBox1NoteBytes.Length), 16);
            // The kind byte is a code, not a value. GetNotesBoxCashKind maps it to cents, e.g.
            // 0x08 gives 1000, and an unknown code gives 0.
            int notecash1 = MoneyBoxs.GetNotesBoxCashKind(notecashkind1);
            offset += NotesChangeBox1NoteBytes.Length;

            //纸币找零箱1里的张数 2字节
            byte[] NotesChangeBox1NumBytes = new byte[2];
            Array.Copy(data, offset, NotesChangeBox1NumBytes, 0, NotesChangeBox1NumBytes.Length);
            // Counts are two bytes, so 0 to 65535 pieces, e.g. 01 2C gives 300.
            int notenum1 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NotesChangeBox1NumBytes, NotesChangeBox1NumBytes.Length), 16);
            offset += NotesChangeBox1NumBytes.Length;

            //纸币找零箱1里的金额 4字节
            byte[] NotesChangeBox1AmountBytes = new byte[4];
            Array.Copy(data, offset, NotesChangeBox1AmountBytes, 0, NotesChangeBox1AmountBytes.Length);
            int notemoney1 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NotesChangeBox1AmountBytes, NotesChangeBox1AmountBytes.Length), 16);
            offset += NotesChangeBox1AmountBytes.Length;

            // Replaces the empty box from this() with one holding the reported amount and a single
            // denomination entry. The amount is used as sent and is not checked against face value
            // times count.
            this.NotesChangeBox1 = new MoneyChangeBox(notecash1, notenum1, notemoney1, MoneyDetail.MoneyType.Note);



            //纸币找零箱2里的面值 1字节
            byte[] NotesChangeBox2NoteBytes = new byte[1];
            Array.Copy(data, offset, NotesChangeBox2NoteBytes, 0, NotesChangeBox2NoteBytes.Length);
            int notecashkind2 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NotesChangeBox2NoteBytes, NotesChangeBox2NoteBytes.Length), 16);
            int notecash2 = MoneyBoxs.GetNotesBoxCashKind(notecashkind2);
            offset += NotesChangeBox2NoteBytes.Length;

            //纸币找零箱2里的张数 2字节
            byte[] NotesChangeBox2NumBytes = new byte[2];
            Array.Copy(data, offset, NotesChangeBox2NumBytes, 0, NotesChangeBox2NumBytes.Length);
            int notenum2 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NotesChangeBox2NumBytes, NotesChangeBox2NumBytes.Length), 16);
            offset += NotesChangeBox2NumBytes.Length;

            //纸币找零箱2里的金额 4字节
            byte[] NotesChangeBox2AmountBytes = new byte[4];
            Array.Copy(data, offset, NotesChangeBox2AmountBytes, 0, NotesChangeBox2AmountBytes.Length);
            int notemoney2 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NotesChangeBox2AmountBytes, NotesChangeBox2AmountBytes.Length), 16);
            offset += NotesChangeBox2AmountBytes.Length;

            this.NotesChangeBox2 = new MoneyChangeBox(notecash2, notenum2, notemoney2, MoneyDetail.MoneyType.Note);

            //硬币找零箱1里的面值 1字节
            byte[] CoinChangeBox1TypeBytes = new byte[1];
            Array.Copy(data, offset, CoinChangeBox1TypeBytes, 0, CoinChangeBox1TypeBytes.Length);
            int coinkindcash1 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CoinChangeBox1TypeBytes, CoinChangeBox1TypeBytes.Length), 16);
            // Coin boxes use the same code table as note boxes, so a coin code of 0x01 gives 100
            // and 0x03 gives 10.
            int coincash1 = MoneyBoxs.GetNotesBoxCashKind(coinkindcash1);
            offset += CoinChangeBox1TypeBytes.Length;

            byte[] CoinChangeBox1NumBytes = new byte[2];
            Array.Copy(data, offset, CoinChangeBox1NumBytes, 0, CoinChangeBox1NumBytes.Length);
            int coinnum1 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CoinChangeBox1NumBytes, CoinChangeBox1NumBytes.Length), 16);
            offset += CoinChangeBox1NumBytes.Length;

            byte[] CoinChangeBox1AmountBytes = new byte[4];
            Array.Copy(data, offset, CoinChangeBox1AmountBytes, 0, CoinChangeBox1AmountBytes.Length);
            int coinmoney1 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CoinChangeBox1AmountBytes, CoinChangeBox1AmountBytes.Length), 16);
            offset += CoinChangeBox1AmountBytes.Length;


            // As with the note boxes, coin box 1 is replaced rather than updated, so earlier
            // details on it are dropped.
            this.CoinChangeBox1 = new MoneyChangeBox(coincash1, coinnum1, coinmoney1, MoneyDetail.MoneyType.Coin);

            //硬币找零箱2里的面值 1字节
            byte[] CoinChangeBox2TypeBytes = new byte[1];
            Array.Copy(data, offset, CoinChangeBox2TypeBytes, 0, CoinChangeBox2TypeBytes.Length);
            int coinkindcash2 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CoinChangeBox2TypeBytes, CoinChangeBox2TypeBytes.Length), 16);
            int coincash2 = MoneyBoxs.GetNotesBoxCashKind(coinkindcash2);
            offset += CoinChangeBox2TypeBytes.Length;

            byte[] CoinChangeBox2NumBytes = new byte[2];
            Array.Copy(data, offset, CoinChangeBox2NumBytes, 0, CoinChangeBox2NumBytes.Length);
            int coinnum2 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CoinChangeBox2NumBytes, CoinChangeBox2NumBytes.Length), 16);
            offset += CoinChangeBox2NumBytes.Length;

            byte[] CoinChangeBox2AmountBytes = new byte[4];
            Array.Copy(data, offset, CoinChangeBox2AmountBytes, 0, CoinChangeBox2AmountBytes.Length);
            int coinmoney2 = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CoinChangeBox2AmountBytes, CoinChangeBox2AmountBytes.Length), 16);
            offset += CoinChangeBox2AmountBytes.Length;

            this.CoinChangeBox2 = new MoneyChangeBox(coincash2, coinnum2, coinmoney2, MoneyDetail.MoneyType.Coin);

            //纸币接受箱 100元 纸币数量
            byte[] NoteReceiveNum1_100Bytes = new byte[2];
            Array.Copy(data, offset, NoteReceiveNum1_100Bytes, 0, NoteReceiveNum1_100Bytes.Length);
            // The receive boxes are not replaced. Counts are added to the instances made by
            // this(), one entry per denomination in the fixed order 10000, 5000, 2000, 1000, 500
            // and 100 cents.
            NotesReceiveBox.AddMoneyDetail(10000, Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NoteReceiveNum1_100Bytes,
                NoteReceiveNum1_100Bytes.Length), 16), MoneyDetail.MoneyType.Note);
            offset += NoteReceiveNum1_100Bytes.Length;

            byte[] NoteReceiveNum1_50Bytes = new byte[2];
            Array.Copy(data, offset, NoteReceiveNum1_50Bytes, 0, NoteReceiveNum1_50Bytes.Length);
            NotesReceiveBox.AddMoneyDetail(5000, Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NoteReceiveNum1_50Bytes,
                NoteReceiveNum1_50Bytes.Length), 16), MoneyDetail.MoneyType.Note);
            offset += NoteReceiveNum1_50Bytes.Length;

            byte[] NoteReceiveNum1_20Bytes = new byte[2];
            Array.Copy(data, offset, NoteReceiveNum1_20Bytes, 0, NoteReceiveNum1_20Bytes.Length);
            NotesReceiveBox.AddMoneyDetail(2000, Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NoteReceiveNum1_20Bytes,
                NoteReceiveNum1_20Bytes.Length), 16), MoneyDetail.MoneyType.Note);
            offset += NoteReceiveNum1_20Bytes.Length;

            byte[] NoteReceiveNum1_10Bytes = new byte[2];
            Array.Copy(data, offset, NoteReceiveNum1_10Bytes, 0, NoteReceiveNum1_10Bytes.Length);
            NotesReceiveBox.AddMoneyDetail(1000, Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NoteReceiveNum1_10Bytes,
                NoteReceiveNum1_10Bytes.Length), 16), MoneyDetail.MoneyType.Note);
            offset += NoteReceiveNum1_10Bytes.Length;

            byte[] NoteReceiveNum1_5Bytes = new byte[2];
            Array.Copy(data, offset, NoteReceiveNum1_5Bytes, 0, NoteReceiveNum1_5Bytes.Length);
            NotesReceiveBox.AddMoneyDetail(500, Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NoteReceiveNum1_5Bytes,
                NoteReceiveNum1_5Bytes.Length), 16), MoneyDetail.MoneyType.Note);
            offset += NoteReceiveNum1_5Bytes.Length;

            byte[] NoteReceiveNum1_1Bytes = new byte[2];
            Array.Copy(data, offset, NoteReceiveNum1_1Bytes, 0, NoteReceiveNum1_1Bytes.Length);
            NotesReceiveBox.AddMoneyDetail(100, Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(NoteReceiveNum1_1Bytes,
                NoteReceiveNum1_1Bytes.Length), 16), MoneyDetail.MoneyType.Note);
            offset += NoteReceiveNum1_1Bytes.Length;

            byte[] Notereceiveamount1 = new byte[4];
            Array.Copy(data, offset, Notereceiveamount1, 0, Notereceiveamount1.Length);
            // The note receive total is read after the six counts and stored as sent, so it need
            // not equal the sum of face value times count.
            NotesReceiveBox.Amount = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(Notereceiveamount1, Notereceiveamount1.Length), 16);
            offset += Notereceiveamount1.Length;


            byte[] CoinReceiveNum1_1Bytes = new byte[2];
            Array.Copy(data, offset, CoinReceiveNum1_1Bytes, 0, CoinReceiveNum1_1Bytes.Length);
            // Coin counts follow in the order 100, 50 and 10 cents, with no kind codes; the
            // denomination is fixed by position.
            CoinReceiveBox.AddMoneyDetail(100, Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CoinReceiveNum1_1Bytes,
                CoinReceiveNum1_1Bytes.Length), 16), MoneyDetail.MoneyType.Coin);
            offset += CoinReceiveNum1_1Bytes.Length;

            byte[] CoinReceiveNum1_5Bytes = new byte[2];
            Array.Copy(data, offset, CoinReceiveNum1_5Bytes, 0, CoinReceiveNum1_5Bytes.Length);
            CoinReceiveBox.AddMoneyDetail(50, Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CoinReceiveNum1_5Bytes,
                CoinReceiveNum1_5Bytes.Length), 16), MoneyDetail.MoneyType.Coin);
            offset += CoinReceiveNum1_5Bytes.Length;

            byte[] CoinReceiveNum1_1Bytes2 = new byte[2];
            Array.Copy(data, offset, CoinReceiveNum1_1Bytes2, 0, CoinReceiveNum1_1Bytes2.Length);
            CoinReceiveBox.AddMoneyDetail(10, Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CoinReceiveNum1_1Bytes2,
                CoinReceiveNum1_1Bytes2.Length), 16), MoneyDetail.MoneyType.Coin);
            offset += CoinReceiveNum1_1Bytes2.Length;

            byte[] Coinreceiveamount1 = new byte[4];
            Array.Copy(data, offset, Coinreceiveamount1, 0, Coinreceiveamount1.Length);
            // The coin receive total is stored as sent, in the same way as the note total.
            CoinReceiveBox.Amount = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(Coinreceiveamount1, Coinreceiveamount1.Length), 16);
            // offset ends at 58, equal to MoneyBoxsBytesLength. Adding a field means changing both
            // the constant and this sequence.
            offset += Coinreceiveamount1.Length;


        }

        /// <summary>
        /// 通过钱箱发送回来的面值编号获取对应的面值
        /// </summary>
        /// <param name="receivenum"></param>
        /// <returns></returns>
        public static int GetNotesBoxCashKind(int receivenum)
        {
            // Maps the one-byte denomination code sent by the cash box to a value in cents. Codes
            // 0x01 to 0x03 give 100, 50 and 10, and the single bits 0x04 to 0x40 give 500 up to
            // 10000. Any other input, including 0 or combined bits such as 0x0C, matches no case
            // and returns 0.
            int cashkind = 0;
            switch (receivenum)
            {
                case 0x01:
                    cashkind = 100;
                    break;
                case 0x02:
                    cashkind = 50;
                    break;
                case 0x03:
                    cashkind = 10;
                    break;
                case 0x04:
                    cashkind = 500;
                    break;
                case 0x08:
                    cashkind = 1000;
                    break;
                case 0x10:
                    cashkind = 2000;
                    break;
                case 0x20:
                    cashkind = 5000;
                    break;
                case 0x40:
                    cashkind = 10000;
                    break;
            }

            return cashkind;

        }
    }
}
