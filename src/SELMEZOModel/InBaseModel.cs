/*
 * Base for outgoing request models, adding a callback_url that starts as an empty string.
 */
namespace MachineLib.SELMEZOModel
{
    public class InBaseModel : BaseModel
    {
        public string callback_url { get; set; }

        public InBaseModel(string mid, string command)
            : base(mid, command)
        {
            callback_url = "";
        }
    }
}
