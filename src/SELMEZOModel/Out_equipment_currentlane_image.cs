/*
 * Holds a current-lane image message: an image path and an event time, both unchecked strings. The
 * constructor passes mid and the fixed name "equipment_currentlane_image" to OutBaseModel.
 */
namespace MachineLib.SELMEZOModel
{
    public class Out_equipment_currentlane_image : OutBaseModel
    {
        public Out_equipment_currentlane_image(string mid) : base(mid, "equipment_currentlane_image")
        { }

        string imagePath;

        /// <summary>
        /// 图片 
        /// </summary>
        public string imagepath
        {
            get { return imagePath; }
            set { imagePath = value; }
        }

        string eventTime;

        public string event_time
        {
            get { return eventTime; }
            set { eventTime = value; }
        }
    }
}
