/*
 * Declares contracts for an inference editor shown in a tray, shaped like the corrections editor
 * but without a current correction, plus its events sink and an internal enum of change kinds.
 */
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Interface for inference UI controls
	/// </summary>
	public interface IEditorInference
	{
		ContentControl TrayControl { get; }
		Task TrayOpen();
		Task TrayClose();
		void CommitEnabled(bool value);

		void RegisterInferenceEvents(IInferenceEvents events);
	}

	public interface IInferenceEvents
	{
		void OnInferenceChanged(string propertyName, string mapPath);
	}

	internal enum InferenceChangedEventType
	{
		PropertyChanged,
		NewCorrectionObject
	}
}
