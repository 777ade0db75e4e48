/*
 * Bundles an AutoResetEvent with a settable object slot. The event is created in the constructor
 * with the given initial state, and both members can be replaced through their setters.
 */
using System.Threading;
using UtilsLib;

namespace MachineLib
{
    /// <summary>
    /// 作用：封装AutoResetEvent对象
    /// </summary>
    public class AutoResetEventObject
    {
        #region 对象属性
        private AutoResetEvent _autoResetEvent;
        /// <summary>
        /// 等待对象
        /// </summary>
        public AutoResetEvent AutoResetEvent
        {
            get
            {
                return _autoResetEvent;
            }
            set
            {
                _autoResetEvent = value;
            }
        }
        /// <summary>
        /// Starts as null. Nothing here links it to the event, so callers decide whether a value is
        /// stored before or after signalling.
        /// </summary>
        private object _outObject;
        /// <summary>
        /// 输出参数
        /// </summary>
        public object OutObject
        {
            get
            {
                return _outObject;
            }
            set
            {
                _outObject = value;
            }
        }
        #endregion

        /// <summary>
        /// true creates the event already signalled, so the first WaitOne returns at once and
        /// resets it; false makes the first wait block until Set is called.
        /// </summary>
        public AutoResetEventObject(bool initialState)
        {
            _autoResetEvent = new AutoResetEvent(initialState);
        }
    }
}
