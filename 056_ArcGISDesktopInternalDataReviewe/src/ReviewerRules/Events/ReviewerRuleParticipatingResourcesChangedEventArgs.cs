using System;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events
{
  /// <summary>
  /// Arguments of the participating resources changed event: the map member of the rule whose
  /// property changed, and the name of that property.
  /// </summary>
  internal class ReviewerRuleParticipatingResourcesChangedEventArgs : EventArgs
  {
    internal ReviewerRuleParticipatingResourcesChangedEventArgs(ReviewerMapMemberExtension sourceMapMember, string updatedPropertyName)
    {
      SourceMapMember = sourceMapMember;
      UpdatedPropertyName = updatedPropertyName;
    }

    public ReviewerMapMemberExtension SourceMapMember { get; }

    public string UpdatedPropertyName { get; }
  }
}
