/*
 * Request model sent through SendCommonMethod to show a message with optional voice file, plate,
 * display time and colour, all as strings; the command is fixed.
 */
namespace MachineLib.SELMEZOModel
{
    public class In_car_park_show_message : InBaseModel
    {
        public string message_info { get; set; }

        public string voice_filename { get; set; }

        public string plate_no { get; set; }

        public string display_seconds { get; set; }

        public string message_color { get; set; }

        public In_car_park_show_message(string mid)
            : base(mid, "car_park_show_message")
        {
        }
    }
}
