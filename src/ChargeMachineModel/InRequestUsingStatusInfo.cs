/*
 * Carries one status value under the using-status command number; ToBytes sends that value as a
 * single byte.
 */
namespace MachineLib.ChargeMachineModel
{
    public class InRequestUsingStatusInfo : InRequestBase
    {
        //是否使用中 0-正常模式，1-维护模式
        private int _UsingStatus;

        public int UsingStatus
        {
            get { return _UsingStatus; }
            set { _UsingStatus = value; }
        }

        public InRequestUsingStatusInfo(int UsingStatus)
            : base(((int)CmdDefine.ENMCOMMANDID.COMMAND_GETUSINGSTATUS).ToString())
        {
            this.UsingStatus = UsingStatus;
        }

        public override byte[] ToBytes()
        {
            // Only the low 8 bits survive the cast, so 256 is sent as 0.
            return new byte[] { (byte)UsingStatus };
        }
    }
}
