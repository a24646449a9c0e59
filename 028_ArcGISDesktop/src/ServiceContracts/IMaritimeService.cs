namespace ServiceContracts
{
  /// <summary>
  /// The native engine's maritime service, found through the service manager.
  /// </summary>
  internal interface IMaritimeService
  {
    /// <summary>Sends a request for the url on behalf of the project and layer; the response text comes back.</summary>
    void SendHttpRequest(int projectId, int layerId, string url, out string response);
    /// <summary>The S-57 compilation scale bands, in ascending order.</summary>
    void GetScaleBands(out int[] scaleBands);
    /// <summary>Exports the product of the workspace (clipped to the polygon parts when given) into the working folder;
    /// the advised IMaritimeSync hears the steps and OnS57ProductSnapshotCreated at the end.</summary>
    void GetS57ProductSnapshot(string workspacePath, string workingDirectory, string productName, string clipping, string productConfigFile, string featureConfigFile, bool clipAtCompilationScale);
    /// <summary>Runs the S-58 checks on the exported file; false when they could not start. The results come through OnS57FileValidated.</summary>
    bool ValidateS57File(string filePath, string outputDirectory, string[] options, int iencRegionRule, string ignoreListFile);
    /// <summary>Marks the selected features of the map's members verified: the verified, verifier and verified date fields
    /// (the three field names) take true, the user and the date.</summary>
    void VerifyFeatures(int projectId, int mapId, MapMemberSelection[] selections, int selectionCount, string verifiedField, string verifierField, string verifiedDateField, string userName, string date);
    /// <summary>The S-100 feature catalogue that the geodatabase at the path holds, one text entry a definition for each kind;
    /// spec names the product specification, messages what went wrong in reading it.</summary>
    void GetFeatureCatalog(string gdbPath, out string[] featureTypes, out string[] complexAttributes, out string[] simpleAttributes, out string[] featureAssociations, out string[] informationTypes, out string[] informationAssociations, out string[] roles, out string spec, out string[] messages);
    /// <summary>Whether the value's text matches the S-57 format of the attribute with the acronym.</summary>
    bool IsAttributeFormatValid(string value, string acronym, string format);
  }
}
