/*
 * Plain data holder for one trace configuration. The constructor assigns the global ID, active
 * flag, name, description, creator and creation time. All six properties stay publicly settable
 * and raise no change notification.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class TraceConfigurationViewModel : ViewModelBase
  {
    public TraceConfigurationViewModel(Guid globalId, bool isActive, string name, string description, string creator, string createdDateTime)
    {
      GlobalId = globalId;
      IsActive = isActive;
      Name = name;
      Description = description;
      Creator = creator;
      CreatedDateTime = createdDateTime;
    }

    public Guid GlobalId { get; set; }
    public bool IsActive { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Creator { get; set; }
    /// <summary>
    /// Kept as the text passed in; it is not parsed as a date.
    /// </summary>
    public string CreatedDateTime { get; set; }

  }
}
