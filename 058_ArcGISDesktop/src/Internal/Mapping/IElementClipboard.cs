/*
 * Clipboard commands for elements, each an async Can check paired with its action: copy, cut,
 * paste, paste special and delete.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IElementClipboard
	{
		Task<bool> CanCopyAsync();
		Task CopyAsync();

		Task<bool> CanCutAsync();
		Task CutAsync();

		Task<bool> CanPasteAsync();
		Task PasteAsync();

		Task<bool> CanPasteSpecialAsync();
		Task PasteSpecialAsync();

		Task<bool> CanDeleteAsync();
		Task DeleteAsync();
	}
}
