// Replacement of the maker's UtilsLib (not served by any registry): only the members MachineLib calls.
namespace UtilsLib.IO.Log
{
    /// <summary>
    /// Logger handed in by the caller.
    /// </summary>
    public interface ILog
    {
        void WriteLogMessage(string message);

        void WriteErrorLogMessage(string message);
    }
}
