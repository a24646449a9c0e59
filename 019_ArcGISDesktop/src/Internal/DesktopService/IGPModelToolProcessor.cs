using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// The engine's processor of a model: it holds the model's elements (processes, variables, links)
	/// and runs, validates, edits and saves them. Most calls answer with the changed elements as XML.
	/// The engine's declaration is not in the first commit: the members are the ones the model builder
	/// calls, in the form it calls them.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IGPModelToolProcessor
	{
		/// <summary>Opens the model at the path: its diagram XML, "&lt;error&gt;NoDiagram&lt;/error&gt;" where it has none, or the path of a converted 10.x diagram (.tmp).</summary>
		string Open(string modelPath);
		/// <summary>Makes a new model in the toolbox (and category); an element whose name and path attributes give the model made.</summary>
		string New(string toolbox, string category, string name, string displayName);
		/// <summary>Ends the processor's model (the processor is not used after it).</summary>
		void Shutdown();
		string Refresh(bool full, long level);
		string Validate(bool reset);
		string RedrawDiagram();
		string ReconcileDiagram();
		string Run(ModelProgressor progressor, bool validate);
		string RunProcess(ModelProgressor progressor, string elementTag);
		string GetToolInfo(string elementTag);
		string GetMessages(string elementTag);
		string GetBounds();
		int GetHasIterator();
		bool GetNodeInfo(string elementName, out int elemType, out int nodeType, out string typeName);
		void SetLayoutProperty(string name, int value);

		string PasteData(int type, string data, double x, double y);
		string PasteElements(byte[] modelData, long x, long y);
		byte[] CopyElements(string elementTagsXml, out string dependentElementTagsXml);
		string DeleteElements(string elementTagsXml, out string xmlContent);
		string AddModelTool(string toolName);
		string CreateVariable(string dataTypeXml);
		string MakeVariableFromParameter(string element, string name);
		string MakeVariableFromEnvironment(string element, string name);
		string ModifyValues(string[] tags, string[] paramNames, string[] values);
		string RenameElement(string fromName, string toName);
		bool SwitchModelToolParameter(string tag);
		void AddToDisplay(string elementTag, bool add);
		void ToggleIntermediateDataFlag(string elementTag, bool isIntermediate);
		void DeleteIntermediateDataActual();

		string ValidateConnection(string fromElementTag, string toElementTag);
		string ConnectElements(string fromElementTag, string toElementTag, string name, int connectionType);
		int DisconnectElements(string fromElementTag, string toElementTag, int connectionType, string connectionName);
		string GetConnectionProperties(string sourceName, string targetName, int connectionType);
		string InitializeLinkProperties();

		IGPToolProcessor StartEditingElement(string elementTag, out string infoData);
		string CommitEditingElement(IGPToolProcessor processor);

		ulong SaveDiagram();
		void LoadDiagram(ulong diagram);
		void DiscardDiagram(ulong diagram);

		int FileAlreadyExists(string toolbox, string name);
		string SaveAs(string toolbox, string name, string diagramXml, double x, double y, double width, double height, double centerX, double centerY, double scale);
		string Rename();
		string ExportGroupToModel(string toolbox, string name, string diagramXml, string subElements, string subLinks,
			double xmin, double ymin, double width, double height, double xcenter, double ycenter, double scale);
		void ExportToScript(string fileName);
		void GenerateReportFile(string fileName);
	}
}
