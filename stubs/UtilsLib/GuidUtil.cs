// Replacement of the maker's UtilsLib (not served by any registry): only the members MachineLib calls.
using System;

namespace UtilsLib
{
    public static class GuidUtil
    {
        /// <summary>
        /// A new unique string on every call.
        /// </summary>
        public static string GetGUID()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
