/*
 * Holds one circuit's identifiers, domain network name, start and stop locations and status, and
 * turns that status into an icon and tooltip for binding. The constructor sends the initial status
 * through UpdateCircuitStatus, the same method used for later changes, so the icon, tooltip and
 * IsDeleted stay in step with CircuitStatus. Only StatusImage and StatusImageToolTip raise
 * property-change notifications.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class Circuit : PropertyChangedBase
  {
    private ImageSource _statusImage;
    private string _statusImageToolTip;

    internal Circuit(string name, long objectID, string globalID, string domainNetworkName,
                     CircuitStatus circuitStatus, bool hasLastVerifiedDate,
                     int startLocationSourceID, string startLocationGlobalID,
                     int stopLocationSourceID, string stopLocationGlobalID)
    {
      this.Name = name;
      this.ObjectID = objectID;
      this.GlobalID = globalID;
      this.DomainNetworkName = domainNetworkName;
      this.HasLastVerifiedDate = hasLastVerifiedDate;
      UpdateCircuitStatus(circuitStatus);
      this.StartLocationSourceID = startLocationSourceID;
      this.StartLocationGlobalID = startLocationGlobalID;
      this.StopLocationSourceID = stopLocationSourceID;
      this.StopLocationGlobalID = stopLocationGlobalID;
    }

    public String Name { get; }

    public long ObjectID { get; }

    public String GlobalID { get; }

    public String DomainNetworkName { get; }

    /// <summary>
    /// Computed from CircuitStatus on each read, so it has no backing field and raises no change
    /// notification of its own.
    /// </summary>
    public bool IsDeleted => CircuitStatus == CircuitStatus.Deleted;

    public bool HasLastVerifiedDate { get; set; }

    /// <summary>
    /// The private setter means only UpdateCircuitStatus changes the icon, and SetProperty notifies
    /// bound views when it does.
    /// </summary>
    public ImageSource StatusImage
    {
      get => _statusImage;
      private set => SetProperty(ref _statusImage, value, nameof(StatusImage));
    }

    public string StatusImageToolTip
    {
      get => _statusImageToolTip;
      private set => SetProperty(ref _statusImageToolTip, value, nameof(StatusImageToolTip));
    }

    /// <summary>
    /// Assigning this does not raise a notification, so a binding must watch StatusImage or
    /// StatusImageToolTip to see a status change.
    /// </summary>
    public CircuitStatus CircuitStatus { get; private set; }

    public int StartLocationSourceID { get; }

    public string StartLocationGlobalID { get; }

    public int StopLocationSourceID { get; }

    public string StopLocationGlobalID { get; }

    internal void UpdateCircuitStatus(CircuitStatus circuitStatus)
    {
      CircuitStatus = circuitStatus;
      switch (circuitStatus)
      {
        case CircuitStatus.Clean:
          // The `as` cast gives null rather than throwing if the resource is not an ImageSource.
          StatusImage = Application.Current.Resources["GenericCheckMarkGreen16"] as ImageSource;
          StatusImageToolTip = GenericRes.Clean;
          break;
        case CircuitStatus.Dirty:
          StatusImage = Application.Current.Resources["GenericWarning16"] as ImageSource;
          StatusImageToolTip = GenericRes.Dirty;
          break;
        case CircuitStatus.Invalid:
          StatusImage = Application.Current.Resources["GenericExclamationStop16"] as ImageSource;
          StatusImageToolTip = GenericRes.Invalid;
          break;
        // Deleted and any unlisted value clear the icon to null and the tooltip to empty, so no
        // status is shown.
        case CircuitStatus.Deleted:
        default:
          StatusImage = null;
          StatusImageToolTip = string.Empty;
          break;
      }
    }
  }
}
