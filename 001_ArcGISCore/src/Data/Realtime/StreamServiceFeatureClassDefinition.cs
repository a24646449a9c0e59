using System;
using System.ComponentModel;
using ArcGIS.Core.Internal.Data.Realtime;

namespace ArcGIS.Core.Data.Realtime
{
  /// <summary>
  /// The definition of a feature class of a stream service: a realtime dataset whose observations a
  /// feature service may archive and whose rows may join a related feature service layer.
  /// </summary>
  public sealed class StreamServiceFeatureClassDefinition : RealtimeFeatureClassDefinition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly IInternalStreamServiceDatasetDefinition _streamServiceDefUtil;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal StreamServiceFeatureClassDefinition(IntPtr definitionHandle, Datastore datastore)
      : base(definitionHandle, datastore, true)
    {
      _streamServiceDefUtil = new StreamServiceDatasetDefinitionUtil(this);
    }

    /// <summary>The URL of the feature service layer that archives the observations; null when none.</summary>
    public Uri GetArchiveFeatureServiceLayerURL() => _streamServiceDefUtil.GetArchiveFeatureServiceLayerURL();

    /// <summary>How often the archive is updated.</summary>
    public TimeSpan GetArchiveUpdateInterval() => _streamServiceDefUtil.GetArchiveUpdateInterval();

    /// <summary>How long the archive keeps an observation.</summary>
    public TimeSpan GetArchiveMaximumFeatureAge() => _streamServiceDefUtil.GetArchiveMaximumFeatureAge();

    /// <summary>The URL of the related feature service layer; null when none.</summary>
    public Uri GetRelatedFeatureServiceLayerURL() => _streamServiceDefUtil.GetRelatedFeatureServiceLayerURL();

    /// <summary>The field that joins the rows to the related feature service layer.</summary>
    public string GetRelatedJoinField() => _streamServiceDefUtil.GetRelatedJoinField();
  }
}
