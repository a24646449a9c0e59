/*
 * ModelElement is one node in a model report tree. One of its Init methods sets up each node as a
 * variable, tool parameter, message, process, summary item or generic container, reading values
 * from XML or from arguments. Each node holds weak references to its parent node and to the owning
 * ModelBuilderReportViewModel. Path building, expansion tracking, renaming and the open and
 * message commands all go through those references. Renaming is driven by isRenameInProgress,
 * which the view model tracks so that starting one rename cancels any other. While a rename is
 * open, the Name setter commits it instead of storing the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	internal class ModelElement : PropertyChangedBase
	{
		private string _ID;
		/// <summary>
		/// Used by EditValue as the element to open when Tag is empty.
		/// </summary>
		private string _parentTag = "";
		private string _Name;
		private string _Tag;
		private enumModelElementType _ModelElementType;
		private string _DataType;
		private bool _isDerived;
		private MdNodeTypeEnum _NodeType;
		private string _Value;
		private int? _ParameterType;
		private bool _isDatasetType;
		private int? _Direction;
		/// <summary>
		/// Stays -1 until a message type is assigned, either for a message or as the error level of
		/// a process.
		/// </summary>
		private int _MessageType = -1;
		private bool _isParameter = false;
		private bool _isMutable = true;
		private bool _isRenamable;
		private bool _isRenameInProgress;
		internal	bool		_ParamIsVariable;
		private string		_AsocVariableName = "";
		private bool _isValid;
		private string _ParamName;
		eHighliteStatus _HiliteStatus;
		/// <summary>
		/// Weak references let the parent node and the view model be collected even while this node
		/// still exists; the getters return null once they are gone.
		/// </summary>
		private WeakReference<ModelElement> _ParentTreeNodeElement;
		
		private WeakReference<ModelBuilderReportViewModel>	_pvm;
		private bool _isExpanded;
		private string _DebugText = string.Empty;
		private string _ToolCategory;
		private string _ToolShape;
		private bool _HasError;
		private bool _IsCurrent;
		private ICommand _OpenElementCommand;
		private ICommand _ShowMessagesCmd;

		/// <summary>
		/// Gives the shape used when a tool's shape is "DefaultForCategory"; a null category is
		/// looked up under the empty key, which gives RoundRect.
		/// </summary>
		private static Dictionary<string,string> _DefaultShapeForCategory = new Dictionary<string, string>()
		{
			{ "Logical","Decision"},
			{ "Iterator","Decision2"},
			{ "Utility","RoundRect"},
			{ "List","RoundRect"},
			{"","RoundRect" }
		};

		public ModelElement()
		{
			_ID = null;
			_Name = "";
			_Tag = "";
			_DataType = "";
			_isDerived = false;
			_Value = "";
			_ParameterType = null;
			_Direction = null;
			_MessageType = -1;
			_isParameter = false;
			_isMutable = true;
			_parentTag = "";
		}

		/// <summary>
		/// Each field comes from the first descendant with that name, so every listed child must
		/// exist. Id is parsed as uint and reformatted, so "007" becomes "7".
		/// </summary>
		internal void InitVariable(XElement elem, WeakReference<ModelBuilderReportViewModel> pvm, WeakReference<ModelElement> parentModelElement)
		{
			_pvm = pvm;
			_ParentTreeNodeElement = parentModelElement;
			ModelElementType = enumModelElementType.metVariable;
			_isRenamable = true;
			_isMutable  = true;
			_ID = uint.Parse(elem.Descendants("Id").FirstOrDefault().Value).ToString();
			Name = elem.Descendants("Name").FirstOrDefault().Value;
			// Tag keeps the name as loaded; EndRename compares new names against it, and it is the
			// value restored when a rename is cancelled.
			Tag = _Name;
			DataType = elem.Descendants("DataTypeDescription").FirstOrDefault().Value;
			isDatasetType = (elem.Descendants("IsDatasetType").FirstOrDefault().Value == "1");
			isDerived = elem.Descendants("IsDerived").FirstOrDefault().Value == "1";
			NodeType = (MdNodeTypeEnum)Enum.Parse(typeof(MdNodeTypeEnum), elem.Descendants("NodeType").FirstOrDefault().Value);
			Value = elem.Descendants("ValueAsText").FirstOrDefault().Value;
			isParameter = elem.Descendants("IsParameter").FirstOrDefault().Value == "1";
			_isValid = elem.Descendants("IsValid").FirstOrDefault().Value == "1";
		}
		internal void InitToolParameter(XElement elem, 
			WeakReference<ModelBuilderReportViewModel> pvm, 
			WeakReference<ModelElement> parentModelElement,
			string _Name, 
			string paramName,
			string _DataType, 
			string _Value, 
			int? _ParameterType, 
			int? _Direction,
			string		parentTag,
			bool isConnectedToVariable,
			string AssocVariableName)
		{
			this.Name = _Name;
			_ParamName = paramName;
			_parentTag = parentTag;
			ModelElementType = enumModelElementType.metToolParameter;
			DataType = _DataType;
			// Parameter type 2 counts as derived; a null type counts as 0, so it is not derived.
			isDerived = _ParameterType.GetValueOrDefault() == 2;
			Value = _Value;
			ParameterType = _ParameterType;
			Direction = _Direction;
			MessageType = _MessageType;
			isParameter = _isParameter;
			_pvm = pvm;
			_ParamIsVariable		= isConnectedToVariable;
			_AsocVariableName = AssocVariableName;
			_ParentTreeNodeElement = parentModelElement;
			// A derived parameter wired to a variable looks up that variable by name under the
			// Variables container and locks it as immutable. Both the container and the variable
			// must exist.
			if (_ParamIsVariable && isDerived && pvm.TryGetTarget(out ModelBuilderReportViewModel vm))
			{
				vm._ModelRoot.Items
					.Where(r => r.NodeData.PathID == GpResources.MBRNodeVariables)
					.FirstOrDefault()
					.Items.Where(r => r.NodeData.Name == _AsocVariableName)
					.FirstOrDefault().NodeData._isMutable = false;
			}
		}

		internal void InitMessage(
			WeakReference<ModelBuilderReportViewModel> pvm,
			WeakReference<ModelElement> parentModelElement,
			int _MessageType,
			string _Value)
		{
			// Severity bands by message type: below 50 is information, 50 to 99 is warning, and
			// 100 or more is error. For example, 75 gives a warning.
			if (_MessageType < 50)
			{
				this.Name = GpResources.MBRNodeInformation;
			}
			else if (_MessageType < 100)
			{
				this.Name = GpResources.MBRNodeWarning;
			}
			else
			{
				this.Name = GpResources.MBRNodeError;
			}
			ModelElementType = enumModelElementType.metMessage;
			_isMutable = false;
			_isRenamable = false;
			MessageType = _MessageType;
			this.Value = _Value;
			// DisplayShowMessages depends on the element type set above, so bindings are told to
			// read it again.
			NotifyPropertyChanged("DisplayShowMessages");
			_pvm = pvm;
			_ParentTreeNodeElement = parentModelElement;
		}

		internal void InitProcess(XElement elem, 
			WeakReference<ModelBuilderReportViewModel> pvm, 
			WeakReference<ModelElement> parentModelElement, int ElementErrorLevel)
		{
			// Any failure while reading, such as a missing child or an unparsable Id, is
			// swallowed, and the fields set before the failure are kept.
			try
			{
				_pvm = pvm;
				_ParentTreeNodeElement = parentModelElement;
				ModelElementType = enumModelElementType.metProcess;
                _isRenamable = true;
				_isMutable = true;
				_ID = uint.Parse(elem.Descendants("Id").FirstOrDefault().Value).ToString();
				Name = elem.Descendants("Name").FirstOrDefault().Value;
				Tag = _Name;
				DataType = elem.Descendants("DisplayName").FirstOrDefault().Value;
				_isValid = elem.Descendants("IsValid").FirstOrDefault().Value == "1";
				_IsCurrent = elem.Descendants("IsCurrent").FirstOrDefault().Value == "1";
				// 100 is the same error threshold InitMessage uses.
				_HasError = ElementErrorLevel >= 100;
				ToolCategory = elem.Descendants("Tool").Descendants("ToolCategory")?.FirstOrDefault()?.Value ?? "";
				// ToolCategory must be set before this line, because the ToolShape setter resolves
				// "DefaultForCategory" using _ToolCategory. A missing category or shape falls back
				// to the empty string.
				ToolShape = elem.Descendants("Tool").Descendants("ToolShape")?.FirstOrDefault()?.Value ?? "";
				MessageType = ElementErrorLevel;
			}catch(Exception)
			{
			}
		}

		internal void InitSummaryItem(WeakReference<ModelBuilderReportViewModel> pvm, string _Name,string _Value)
		{
			// A summary item has no parent, so its Path is just its Name.
			_parentTag = null;
			_ParentTreeNodeElement = null;
			ModelElementType = enumModelElementType.metSummaryItem;
			_isMutable = false;
			_isRenamable = false;
			_pvm = pvm;

			Name = _Name;
			Value = _Value;
		}

		internal void Init(WeakReference<ModelBuilderReportViewModel> pvm, WeakReference<ModelElement> parentModelElement,string _Name, enumModelElementType _ModelElementType, string ParentTag = null)
		{
			Name = _Name;
			_parentTag = ParentTag;
			_ParentTreeNodeElement = parentModelElement;
			ModelElementType = _ModelElementType;
			// Among generic containers, only a parameters container is marked mutable.
			_isMutable = _ModelElementType == enumModelElementType.metParametersContainer;
			_pvm = pvm;
		}

		internal ModelElement ParentTreeNodeElement
		{
			get
			{
				ModelElement parent = null;
				_ParentTreeNodeElement?.TryGetTarget(out parent);
				return parent;
			}
		}

		/// <summary>
		/// Gives the element whose messages this node stands for. Messages and tool parameters
		/// resolve two levels up, containers one level up, and processes and variables to
		/// themselves. A model container or any other type gives null.
		/// </summary>
		internal ModelElement GetAssociatedModelElement()
		{
			ModelElement retVal = null;
			switch (_ModelElementType)
			{
				case enumModelElementType.metMessage:
					retVal = ParentTreeNodeElement.ParentTreeNodeElement;
					break;
				case enumModelElementType.metMessagesContainer:
					retVal = ParentTreeNodeElement;
					break;
				case enumModelElementType.metParametersContainer:
					retVal = ParentTreeNodeElement;
					break;
				case enumModelElementType.metProcess:
					retVal = this;
					break;
				case enumModelElementType.metVariable:
					retVal = this;
					break;
				case enumModelElementType.metToolParameter:
					retVal = ParentTreeNodeElement.ParentTreeNodeElement;
					break;
				case enumModelElementType.metModelContainer:
				default:
					break;
			}
			return retVal;
		}

		internal ModelBuilderReportViewModel ParentVM
		{ 
			get
			{
				ModelBuilderReportViewModel vm = null;
				_pvm?.TryGetTarget(out vm);
				return vm;
			}
		}

		public eHighliteStatus HilightStatus
		{
			get { return _HiliteStatus; }
			set	{ SetProperty(ref _HiliteStatus, value, () => HilightStatus); }
		}

		/// <summary>
		/// Key for this node within Path: messages and message containers use ID, tool parameters
		/// use ParamName, and all others use Name.
		/// </summary>
		public string PathID
		{
			get
			{
				switch (ModelElementType)
				{
					case enumModelElementType.metMessage:
					case enumModelElementType.metMessagesContainer:
						{
							return ID;
						}
					case enumModelElementType.metToolParameter: 
						{
							return ParamName;
						}
					default:
						{
							return Name;
						}
				}
			}
		}
		/// <summary>
		/// Joins the PathIDs from the root with "/". For example, root "Model" with child "Buffer"
		/// gives "Model/Buffer".
		/// </summary>
		public string Path
		{
			get
			{
				if (ParentTreeNodeElement == null )
				{
					return PathID;
				}
				else
				{
					return ParentTreeNodeElement.Path + "/" + PathID;
				}
			}
		}
		public bool isExpanded
		{
			get { return _isExpanded; }
			set
			{
				// Expanding a node first expands its collapsed ancestors recursively, and each
				// ancestor also reports its own path to ExpandTracking.
				if ((ParentTreeNodeElement != null) && (!ParentTreeNodeElement.isExpanded))
				{
					ParentTreeNodeElement.isExpanded = true;
				}
				SetProperty(ref _isExpanded, value, () => isExpanded);
				if (_ModelElementType != enumModelElementType.metMessage)
				{
					ParentVM.ExpandTracking(this.Path, value);
				}
			}
		}

		public string ID
		{
			get { return _ID; }
		}

		public string ParamName
		{
			get { return _ParamName; }
		}
		public string Name
		{
			get
			{
				return _Name;
			}
			// While a rename is open, an assignment such as one from the edit box commits the
			// rename through EndRename and does not store the value here.
			set
			{
				if (!_isRenameInProgress)
				{
					SetProperty(ref _Name, value, () => Name);
				}
				else
				{
					EndRename(value);
				}
			}
		}

		public bool DisplayShowMessages
		{
			get
			{
				return (_ModelElementType == enumModelElementType.metMessage) ||
					(_ModelElementType == enumModelElementType.metMessagesContainer);
			}
		}

		public bool ShowRenameButton
		{
			get { return _isRenamable && !_isRenameInProgress; }
		}

		public bool isRenameInProgress
		{
			get { return _isRenameInProgress; }
			set
			{ 
				SetProperty(ref _isRenameInProgress, value, () => isRenameInProgress);
				NotifyPropertyChanged("ShowRenameButton");
				// Turning a rename on first turns off the other element's rename, which clears
				// RenamingElement, and then this element registers itself. Turning it off clears
				// the registration.
				if (value)
				{
					if (ParentVM?.RenamingElement != null)
					{
						ParentVM.RenamingElement.isRenameInProgress = false;
					}
					ParentVM.RenamingElement = this;
				}
				else
				{
					ParentVM.RenamingElement = null;
				}
			}
		}

		public string Tag
		{
			get { return _Tag; }
			// Raises no change notification, unlike most setters here.
			set { _Tag = value; }
		}

		public enumModelElementType ModelElementType
		{
			get { return _ModelElementType; }
			set { SetProperty(ref _ModelElementType, value, () => ModelElementType); }
		}

		public string DataType
		{
			get { return _DataType; }
			set { SetProperty(ref _DataType, value, () => DataType); }
		}

		public string DebugText
		{
			get { return _DebugText; }
		}

		public bool isDatasetType
		{
			get { return _isDatasetType; }
			set { SetProperty(ref _isDatasetType, value, () => isDatasetType); }
		}

		public MdNodeTypeEnum NodeType
		{
			get { return _NodeType; }
			set { SetProperty(ref _NodeType, value, () => NodeType); }
		}

		public string ToolCategory
		{
			get { return _ToolCategory; }
			set { SetProperty(ref _ToolCategory, value, () => ToolCategory); }
		}

		public string ToolShape
		{
			get { return _ToolShape; }
			set
			{
				// Only the exact value "DefaultForCategory" is replaced by the category default;
				// any other shape is kept as given.
				string newShape = getToolShape(_ToolCategory, value);
				SetProperty(ref _ToolShape, newShape, () => ToolShape);
			}
		}

		public bool IsValid
		{
			get { return _isValid; }
		}

		public bool HasError
		{
			get { return _HasError; }
		}

		public bool IsCurrent
		{
			get { return _IsCurrent; }
		}

		private string getToolShape(string toolCategory, string toolshapestr)
		{
			if(toolshapestr != "DefaultForCategory")
			{
				return toolshapestr;
			}
			return _DefaultShapeForCategory[toolCategory ?? ""];
		}
		public bool isDerived
		{
			get { return _isDerived; }
			set { SetProperty(ref _isDerived, value, () => isDerived); }
		}

		public string Value
		{
			get { return _Value; }
			set { SetProperty(ref _Value, value, () => Value); }
		}

		public int? ParameterType
		{
			get { return _ParameterType; }
			set { SetProperty(ref _ParameterType, value, () => ParameterType); }
		}

		public bool isParameter
		{
			get { return _isParameter; }
			set { SetProperty(ref _isParameter, value, () => isParameter); }
		}

		public int? Direction
		{
			get { return _Direction; }
			set { SetProperty(ref _Direction, value, () => Direction); }
		}

		public int MessageType
		{
			get { return _MessageType; }
			set { SetProperty(ref _MessageType, value, () => MessageType); }
		}

		public bool isMutable
		{
			get { return _isMutable; }
			set { _isMutable = value; }
		}

		public bool isRenamable
		{
			get { return _isRenamable; }
			set { _isRenamable = value; }
		}

		public ICommand OpenElementCommand
		{
			get
			{
				if (_OpenElementCommand == null)
				{
					// Created once on first access and disabled while the view model needs a
					// schema refresh.
					_OpenElementCommand = new RelayCommand(() => 
					{
						EditValue();
					}, () =>
					{
						return !ParentVM.NeedSchemaRefresh;
					}, true, true);
				}
				return _OpenElementCommand;
			}
		}

		public ICommand ShowMessagesCmd
		{
			get
			{
				if (_ShowMessagesCmd == null)
				{
					_ShowMessagesCmd = new RelayCommand(() =>
					{
						// Passes the associated element, so a message, a container or a parameter
						// all show the messages of the process or variable they belong to.
						ParentVM.ShowMessages(GetAssociatedModelElement());

					}, true);
				}
				return _ShowMessagesCmd;
			}
		}

		public async void EditValue()
		{
			// Tag is used first, with the parent's tag when Tag is empty. A tool parameter wired
			// to a variable opens that variable instead, and an empty result opens nothing.
			string tagToOpen = string.IsNullOrEmpty(Tag)? _parentTag : Tag;
			if(_ModelElementType == enumModelElementType.metToolParameter && _ParamIsVariable)
			{
				tagToOpen = _AsocVariableName;
			}
			if(string.IsNullOrEmpty(tagToOpen))
			{
				return;
			}
			// If ParentVM is gone there is nothing to open, so return before awaiting.
			var vm = ParentVM;
			if (vm == null) return;
			await vm.OpenElement(tagToOpen);
		}

		private ICommand _EnableRenameCommand = null;
		public ICommand EnableRenameCommand
		{
			get
			{
				if (_EnableRenameCommand == null)
				{
					_EnableRenameCommand = new RelayCommand(EnableRename, () => 
					{
						// No Renames during schema refresh and don't let it run twice
						return (!ParentVM.NeedSchemaRefresh && !_isRenameInProgress);
					}, true, true);
				}
				return _EnableRenameCommand;
			}
		}

		public void EnableRename()
		{
			// Elements without a Tag cannot be renamed.
			if (string.IsNullOrEmpty(Tag))
			{
				return;
			}
			isRenameInProgress = true;
		}

		public ICommand EndEditCommand
		{
			get
			{ 
				// A new command is built on each read and is enabled only while a rename is open.
				return new RelayCommand(EndRenameFunc,  () => _isRenameInProgress , true, true);
			}
		}

		public void EndRenameFunc (object newValue)
		{
			// A non-string argument becomes null, which EndRename treats as a cancel.
			string newStringValue = newValue as string;
			EndRename(newStringValue);
		}

		public void EndRename(string newValue)
		{
			// The flag must be cleared first, so the Name assignments below store the value
			// directly and do not call EndRename again.
			isRenameInProgress = false;

			// A cancel, an empty name, or a pending schema refresh puts back the name held in Tag.
			if (ParentVM.NeedSchemaRefresh || string.IsNullOrEmpty(newValue))
			{
				this.Name = _Tag;
				return;
			}
			// An unchanged name does nothing more. Otherwise the view model renames by the old
			// tag, and when it is not Live the displayed name goes back to Tag.
			if (Tag != newValue)
			{
				ParentVM?.RenameElementByTag(Tag, newValue);
				if (!ParentVM.Live)
				{
					this.Name = _Tag;
				}
			}
		}
	}

	public class DebugVisibility
    {
		/// <summary>
		/// Returns Collapsed whatever the state.
		/// </summary>
		public static Visibility Visible { get { return Visibility.Collapsed; } }
    }
}
