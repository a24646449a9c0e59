/*
 * Read-only display wrapper around a TerminalPathInfo. One constructor copies the name,
 * description, configuration name and default/valid flags into get-only properties. The other
 * builds an empty, non-default, invalid placeholder. Equality and hashing compare those five
 * copied values, not the wrapped info.
 */
using System;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class TerminalPathViewModel
  {
    ServiceContracts.TerminalPathInfo _terminalPathInfo;

    public string Name { get; }
    public string Description { get; }
    public string TerminalConfigurationName { get; }
    public bool IsDefault { get; }
    public bool IsValid { get; }

    public TerminalPathViewModel()
    {
      _terminalPathInfo = new ServiceContracts.TerminalPathInfo();
      Name = string.Empty;
      Description = string.Empty;
      TerminalConfigurationName = string.Empty;
      IsDefault = false;
      IsValid = false;
    }

    public TerminalPathViewModel(ServiceContracts.TerminalPathInfo terminalPath)
    {
      _terminalPathInfo = terminalPath;
      Name = terminalPath.name;
      Description = terminalPath.description;
      TerminalConfigurationName = terminalPath.terminalConfigurationName;
      IsDefault = terminalPath.isDefault;
      IsValid = terminalPath.isValid;
    }

    /// <summary>
    /// Returns the info passed to the constructor, or the default instance created by the
    /// parameterless constructor.
    /// </summary>
    public ServiceContracts.TerminalPathInfo ToTerminalPathInfo()
    {
      return _terminalPathInfo;
    }

    public override string ToString()
    {
      // For configuration "Pipe", name "A" and IsDefault true, this gives "Pipe - A (Default)".
      string s = this.TerminalConfigurationName + " - " +  this.Name;
      if (this.IsDefault)
        s = s + " " + "(Default)";
      return s;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Multiplies by 31 and adds each field that Equals compares, so equal objects get equal
        // hashes. Null strings add 0, and unchecked lets overflow wrap instead of throwing.
        int hash = 17;
        hash = hash * 31 + (Name?.GetHashCode() ?? 0);
        hash = hash * 31 + (Description?.GetHashCode() ?? 0);
        hash = hash * 31 + (TerminalConfigurationName?.GetHashCode() ?? 0);
        hash = hash * 31 + IsDefault.GetHashCode();
        hash = hash * 31 + IsValid.GetHashCode();
        return hash;
      }
    }

    public override bool Equals(object obj)
    {
      var tmpObj = obj as TerminalPathViewModel;
      if (tmpObj == null)
      {
        return false;
      }
      else
      {
        return (this.Name.Equals(tmpObj.Name) && (this.Description.Equals(tmpObj.Description))
          && (this.TerminalConfigurationName.Equals(tmpObj.TerminalConfigurationName))
          && (this.IsDefault == tmpObj.IsDefault) && (this.IsValid == tmpObj.IsValid));
      }
    }    
  }
}
