using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.LocationReferencing.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Shared view model of the redline layer page: the redline feature class's name, filled once
  /// by LoadLrsRedlineProperties.
  /// </summary>
  public class LRSRedlinePropertyPageViewModelCommon : PropertyChangedBase
  {
    string _redlineNameValue = "";
    bool _fatalError;
    string _errorText = "";

    public string RedlineNameLabel => LRSNetworkPropertyPageViewRes.RedlineNameLabel;

    public string RedlineNameValue
    {
      get { return _redlineNameValue; }
      private set { SetProperty(ref _redlineNameValue, value, () => RedlineNameValue); }
    }

    public bool FatalError
    {
      get { return _fatalError; }
      set { SetProperty(ref _fatalError, value, () => FatalError); }
    }

    public string ErrorText
    {
      get { return _errorText; }
      set { SetProperty(ref _errorText, value, () => ErrorText); }
    }

    internal void LoadLrsRedlineProperties(LrsLayerInfo lrsLayerInfo)
    {
      // Throws so that the hosting page's catch sets FatalError.
      if (lrsLayerInfo == null || lrsLayerInfo.Lrs == null)
        throw new Exception("LRSRedlinePropertyPageViewModel - Initialize failed - missing redline");

      RedlineNameValue = lrsLayerInfo.FeatureClassName.GetUnqualifiedFieldName();
    }
  }
}
