namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
  public enum MBElementType
  {
    mbETProcess,
    mbETVariable,
    mbETParameter,
    mbETLabel,
    mbETGroupNode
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
    mdETParameter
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
