namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Controls.EvaluateSite
{
  /// <summary>
  /// The trade area tools that the evaluate site wizard's buffer page offers.
  /// </summary>
  internal enum GPToolNavigationMenu
  {
    esri_browsePlaces_TradeAreaRings = 640,
    esri_browsePlaces_DriveTimeTradeAreas = 641,
  }
}
