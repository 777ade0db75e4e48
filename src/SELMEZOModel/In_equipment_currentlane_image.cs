/*
 * Asks for the current lane image under equipment_currentlane_image and carries only a uuid
 * string, which stays null until it is set.
 */
namespace MachineLib.SELMEZOModel
{
    public class In_equipment_currentlane_image : InBaseModel
    {
        private string _uuid;

        public string uuid
        {
            get { return _uuid; }
            set { _uuid = value; }
        }
        
        public In_equipment_currentlane_image(string mid)
            : base(mid, SELMEZOCommand.command_equipment_currentlane_image)
        {
        }
    }
}
