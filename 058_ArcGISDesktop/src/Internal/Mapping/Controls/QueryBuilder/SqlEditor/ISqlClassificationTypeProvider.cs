using QuaneniaSoftware.Text;
using System.CodeDom.Compiler;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor
{
  /// <summary>
  /// Defines properties and methods for the QuaneniaSoftware SqlClassificationTypeProvider class.
  /// </summary>
  [GeneratedCode("LanguageDesigner", "19.1.683.0")]
  public interface ISqlClassificationTypeProvider
  {
    #region Properties

    /// <summary>
    /// Gets the SqlComment classification type.
    /// </summary>
    IClassificationType SqlComment
    {
      get;
    }

    /// <summary>
    /// Gets the SqlDataType classification type.
    /// </summary>
    IClassificationType SqlDataType
    {
      get;
    }

    /// <summary>
    /// Gets the SqlDiscreteBindVariable classification type.
    /// </summary>
    IClassificationType SqlDiscreteBindVariable
    {
      get;
    }

    /// <summary>
    /// Gets the SqlField classification type.
    /// </summary>
    IClassificationType SqlField
    {
      get;
    }

    /// <summary>
    /// Gets the SqlFunction classification type.
    /// </summary>
    IClassificationType SqlFunction
    {
      get;
    }

    /// <summary>
    /// Gets the SqlKeyword classification type.
    /// </summary>
    IClassificationType SqlKeyword
    {
      get;
    }

    /// <summary>
    /// Gets the SqlNumber classification type.
    /// </summary>
    IClassificationType SqlNumber
    {
      get;
    }

    /// <summary>
    /// Gets the SqlOperator classification type.
    /// </summary>
    IClassificationType SqlOperator
    {
      get;
    }

    /// <summary>
    /// Gets the SqlParenthesis classification type.
    /// </summary>
    IClassificationType SqlParenthesis
    {
      get;
    }

    /// <summary>
    /// Gets the SqlRangeBindVariable classification type.
    /// </summary>
    IClassificationType SqlRangeBindVariable
    {
      get;
    }

    /// <summary>
    /// Gets the SqlString classification type.
    /// </summary>
    IClassificationType SqlString
    {
      get;
    }

    /// <summary>
    /// Gets the SqlSystemVariable classification type.
    /// </summary>
    IClassificationType SqlSystemVariable
    {
      get;
    }

    /// <summary>
    /// Gets the SqlTable classification type.
    /// </summary>
    IClassificationType SqlTable
    {
      get;
    }

    /// <summary>
    /// Gets the SqlUnknown classification type.
    /// </summary>
    IClassificationType SqlUnknown
    {
      get;
    }

    /// <summary>
    /// Gets the SqlVariable classification type.
    /// </summary>
    IClassificationType SqlVariable
    {
      get;
    }

    #endregion Properties
  }
}
