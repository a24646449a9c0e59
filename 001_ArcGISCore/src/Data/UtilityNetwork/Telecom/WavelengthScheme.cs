using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// A class containing the properties of the WavelengthSchemeObject.
  /// </summary>
  public sealed class WavelengthScheme
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WavelengthScheme"/> class.
    /// </summary>
    /// <param name="id">The wavelength scheme id.</param>
    /// <param name="name">The name of the wavelength.</param>
    /// <param name="wavelengths">The wavelengths.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal WavelengthScheme(int id, string name, IReadOnlyList<Wavelength> wavelengths)
    {
      // The list is kept by reference, and the scheme has no setters.
      ID = id;
      Name = name;
      Wavelengths = wavelengths;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Gets the id of the wavelength scheme.
    /// </summary>
    /// <returns></returns>
    public int ID { get; }

    /// <summary>
    /// Gets the name of the wavelength scheme.
    /// </summary>
    /// <returns></returns>
    public string Name { get; }

    /// <summary>
    /// Gets the wavelengths in the wavelength scheme.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyList<Wavelength> Wavelengths { get; }

    #endregion
  }
}
