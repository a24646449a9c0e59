using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor
{
  /// <summary>
  /// The SQL editor control uses <see cref="CIMBindVariable"/> to turn
  /// Word tokens that start with @ or ? into special hyperlinks that the
  /// user can click to bring up a bind variables editor window
  /// where all the different options in defining a bind variable
  /// can be specified.
  /// 
  /// As the user defines bind variables, their names and definitions need to be recorded and
  /// the application code needs to use these definitions to generate code for particular
  /// database platforms. To achieve this, the SQL editor control uses implementations of
  /// this interface to record these parameters when the bind variable editor window closes.
  /// </summary>
  public interface IBindVariableManager
  {
    /// <summary>
    /// The count of bind variables managed by this instance.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Find the bind variable that has a given name.
    /// </summary>
    /// <param name="name">The name of the bind variable to find</param>
    /// <returns>The bind variable with name name or null (Nothing in VB.NET) if it doesn't exist</returns>
    CIMBindVariable Find(string name);

    /// <summary>
    /// Set the name and bind variable properties.
    /// </summary>
    /// <param name="name">the name of the bind variable to set</param>
    /// <param name="bindVariable">the CIMBindVariable defined for this name</param>
    void Set(string name, CIMBindVariable bindVariable);

    /// <summary>
    /// Removes the bind variable properties for a particular Word token. A Word token is
    /// a specific portion of an SQL expression e.g. an identifier (usually a table or field name),
    /// a keyword (all capital letters - part of the SQL language syntax),
    /// an SQL constant (token starts with a %) or a bind variable token (a bind variable that is
    /// defined on the fly e.g. @HOUR(e-e) > 20.
    /// </summary>
    /// <param name="Token">The Word token used to track this bind variable's properties. A Word token is
    /// a specific portion of an SQL expression e.g. an identifier (usually a table or field name),
    /// a keyword (all capital letters - part of the SQL language syntax),
    /// an SQL constant (token starts with a %) or a bind variable token (a bind variable that is
    /// defined on the fly e.g. @HOUR(e-e) > 20.</param>
    /// <returns>true if the Word token kan be found in the list of Word tokens being tracked,
    /// true if successfully removed, false if the Word token can not be found</returns>
    bool Remove(string Token);

  }
}
