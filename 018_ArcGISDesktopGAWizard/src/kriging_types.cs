namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// The kriging data transformations; the engine knows each by its name, which the pages send
    /// and compare as text.
    /// </summary>
    enum TransformationType
    {
        TransformationNone,
        TransformationLog,
        TransformationBoxCox,
        TransformationArcsin,
        TransformationNormalScore,
    }

    /// <summary>The trend removal orders, known to the engine by name.</summary>
    enum TrendType
    {
        None,
        Const,
        First,
        Second,
        Third,
    }
}
