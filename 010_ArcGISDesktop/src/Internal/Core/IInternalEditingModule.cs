/*
 * Declares editing control for internal callers. It covers saving or discarding edits with a
 * progressor, external edit start and stop, undo and redo, and the edited datastores.
 * IsEditingEnabled has only a getter, so changes go through SetIsEditingEnabled.
 */
using System.Threading.Tasks;

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using ArcGIS.Desktop.Internal.Core.Utilities;


namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalEditingModule
	{
		bool? HasEdits
		{
			get;
		}

		Task<bool> SaveEdits(Progressor progressor);

		Task<bool> DiscardEdits(Progressor progressor);

		Task StartExternalEdit();

		Task StopExternalEdit();

		Task<bool> UndoEdit();

		Task<bool> RedoEdit();

		Datastore[] EditedDatastores();

		IInternalTableControlAccess TableControlAccess { get; }
		IInternalHyperlinkAccess HyperlinkAccess { get; }

		bool IsEditingEnabledRequired { get; set; }

		bool IsEditingEnabled { get; }
		Task<bool> SetIsEditingEnabled(bool value);

		Task<bool> PromptUserToSaveEditsAsync();
	}
}
