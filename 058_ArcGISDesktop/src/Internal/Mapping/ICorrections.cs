/*
 * Declares contracts for a corrections editor shown in a tray: it exposes its tray control, async
 * open and close, a commit toggle, and its current ground-to-grid correction, and it reports
 * property changes with a map path to one registered events sink.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Interface for chart Edit UI controls
	/// </summary>
	public interface IEditorCorrections
	{
		ContentControl TrayControl { get; }
		Task TrayOpen();
		Task TrayClose();
		void CommitEnabled(bool value);

		void RegisterCorrectionsEvents(ICorrectionsEvents events);
		CIMGroundToGridCorrection CurrentG2G { get; }
	}

	public interface ICorrectionsEvents
	{
		void OnCorrectionsChanged(string propertyName, string mapPath);
	}

	public interface ICorrectionsButton
	{
		Action ClosePopup { get; }
	}
}
