using System;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>A link of the section order drawn (Adding) or removed between two sections.</summary>
  internal class UpdatedCircuitSectionsEventArgs : EventArgs
  {
    public UpdatedCircuitSectionsEventArgs(int fromSectionID, int toSectionID, bool adding)
    {
      FromSectionID = fromSectionID;
      ToSectionID = toSectionID;
      Adding = adding;
    }

    public int FromSectionID { get; }
    public int ToSectionID { get; }
    public bool Adding { get; }
  }

  /// <summary>The create circuit view's section order changed.</summary>
  internal delegate void UpdatedCircuitSections(object sender, UpdatedCircuitSectionsEventArgs args);

  /// <summary>The create circuit pane loaded a section order for modifying.</summary>
  internal delegate void UpdatedSectionOrderForModify(object sender, UpdatedSectionOrderForModifyEventArgs args);
}
