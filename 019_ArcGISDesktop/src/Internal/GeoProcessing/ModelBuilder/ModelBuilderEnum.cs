namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
  public enum MBElementType
  {
    mbETProcess,
    mbETVariable,
    mbETParameter,
    mbETLabel,
    mbETGroupNode,
    /// <summary>A model element and a model's data: kinds the engine names; MBNode reports neither for the diagram's own nodes.</summary>
    Model,
    mbETModelData,
    /// <summary>No kind (a link's end that is not a model element).</summary>
    MDTypeNone = -1
  }

  public enum MdNodeTypeEnum
  {
    /// <summary>
    /// Starts at -1 so the next member, mdNodeTypeDataset, takes 0 and the rest count up from
    /// there.
    /// </summary>
    mdNodeTypeUnknown = -1,
    mdNodeTypeDataset,
    mdNodeTypeConstant,
    mdNodeTypeDerivedDataset,
    mdNodeTypeDerivedConstant,
    mdNodeTypeFuncTool,
    mdNodeTypeLabel,
    mdNodeTypeItertor,
    mdNodeTypeStop,
    mdNodeTypeLogical,
    mdNodeTypeUtility,
    mdNodeTypeList,
    mdNodeTypeScriptTool,
    mdNodeTypeModelTool,
    mdNodeTypeMergeTool
  }

  public enum MdElementTypeEnum
  {
    /// <summary>
    /// Explicit values split these into two bands: mdETProcess follows as 11, and mdETParameter
    /// follows mdETVariable as 21.
    /// </summary>
    mdETReadOnlyProcess = 10,
    mdETProcess,
    mdETVariable = 20,
    mdETParameter,
    /// <summary>
    /// The processor's other numbers read through this type: the kinds of data pasted or dropped
    /// (PasteData: 2 data paths, 3 a tool, 4 the history's entries), the kind DisconnectElements
    /// answers for an element left without the link (an item or a variable), and the first
    /// element type that a model parameter's data takes (variables and parameters from 20 on).
    /// </summary>
    Tool = 3,
    History = 4,
    mdElementTypeItem = 1,
    mdElementTypeVariable = 2,
    ModelParameterEsriType = mdETVariable
  }

  public enum ElementStatusEnum
  {
    NotValidated,
    Validated,
    Running,
    succeeded,
    Failed
  }

  public enum LinkTypeEnum
  {
    /// <summary>
    /// Members after Parameter number on from 101: Environment is 102, PreCondition 103, Feedback
    /// 104.
    /// </summary>
    Parameter = 101,
    Environment,
    PreCondition,
    Feedback
  }
}
