using System;
using System.Linq;
using ArcGIS.Desktop.Core.Intelligence;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Intelligence
{
  /// <summary>
  /// The module that tells which intelligence capabilities are on (esri_intel_intelCapabilitiesCheck_module). It starts
  /// with none on; a capability is on once it has been enabled and until it is disabled.
  /// </summary>
  internal class IntelCapabilitiesCheckModule : Module, ICapabilitiesCheckModule<IntelligenceCapabilitiesFlags>
  {
    private IntelligenceCapabilitiesFlags _enabled = IntelligenceCapabilitiesFlags.None;

    /// <summary>The module as the framework loaded it, or null when it is not loaded.</summary>
    internal static IntelCapabilitiesCheckModule InstanceCapabilitiesCheckModule =>
      FrameworkApplication.FindModule(IntelligenceConstants.ModuleIds.CapabilitiesCheck) as IntelCapabilitiesCheckModule;

    /// <summary>True when every capability named in the flags is on.</summary>
    public bool AreCapabilitiesEnabled(IntelligenceCapabilitiesFlags capabilities) => (_enabled & capabilities) == capabilities;

    public void EnableCapabilities(IntelligenceCapabilitiesFlags capabilities) => _enabled |= capabilities;

    public void DisableCapabilities(IntelligenceCapabilitiesFlags capabilities) => _enabled &= ~capabilities;

    public IntelligenceCapabilitiesFlags[] EnabledCapabilities() =>
      Enum.GetValues<IntelligenceCapabilitiesFlags>().Where(c => c != IntelligenceCapabilitiesFlags.None && AreCapabilitiesEnabled(c)).ToArray();

    public void EnableCapabilities() =>
      _enabled = Enum.GetValues<IntelligenceCapabilitiesFlags>().Aggregate(IntelligenceCapabilitiesFlags.None, (all, c) => all | c);
  }
}
