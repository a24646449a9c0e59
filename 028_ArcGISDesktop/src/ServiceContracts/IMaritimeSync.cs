namespace ServiceContracts
{
  /// <summary>
  /// The callbacks of the native engine's maritime service: a class advised on the service (IDesktopServiceRegisterSync.Advise)
  /// hears the steps of an S-57 export and validation.
  /// </summary>
  internal interface IMaritimeSync
  {
    void OnS57ExporterNewStepStarted(string message);
    void OnS57ExporterMessageLogged(string message);
    void OnS57ProductSnapshotCreated(string snapshotPath, string[] nameToFeatureClassOid, string[] soundingPointsToFeatureMap, bool exported);
    void OnS57FileValidated(string s58LogFilePath, int comf, string[] viNameToGeometry, string[] vcNameToGeometry, string[] veNameToGeometry, string[] featNameToFeatAcro, string[] primitiveNameToReferringNames, string[] featNameToFeatLnam, string[] soundingFENameToVIName);
    void OnAttributesTreeCreated(string[] codes, string[] values, int[] parents);
  }
}
