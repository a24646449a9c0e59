namespace ServiceContracts
{
  // Defines behavior restrictions!
  enum CalibrationConfigurationMethod
  {
    /// <summary>
    /// Explicit values are fixed, so changing them alters existing stored settings.
    /// </summary>
    includeBehaviors = 0,
    excludeBehaviors = 1
  }
}
