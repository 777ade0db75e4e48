// Replacement of the maker's UtilsLib (not served by any registry): only the members MachineLib calls.
namespace UtilsLib.EncryptUtils
{
    /// <summary>
    /// Body encryption handed in by the caller.
    /// </summary>
    public interface IEncrypt
    {
        string Encrypt(string text);

        string Decrypt(string text);
    }
}
