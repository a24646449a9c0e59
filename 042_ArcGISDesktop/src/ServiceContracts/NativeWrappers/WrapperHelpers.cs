/*
 * Converts ID strings to the integers that native workflow calls take and back, as extension
 * methods; a null string becomes -1, and a null array stays null.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using System.Linq;

namespace ServiceContracts.NativeWrappers
{
    internal static class WrapperHelpers
    {
        internal static int ToInt(this string id)
        {
            if (id == null)
                return -1;
            // Throws on empty or non-numeric text.
            return int.Parse(id);
        }

        internal static int[] ToInt(this string[] ids)
        {
            if (ids == null) return null;
            return ids.Select(x => x.ToInt()).ToArray();
        }

        internal static string[] ToStrings(this int[] ids)
        {
            if (ids == null) return null;
            // Non-positive IDs become null, so {3, 0, -1} turns into {"3", null, null}.
            return ids.Select(x => x <= 0 ? null : x.ToString()).ToArray();
        }
    }
}
