using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// A class containing the properties of a wavelength object.
  /// </summary>
  public sealed class Wavelength
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Wavelength"/> class.
    /// </summary>
    /// <param name="id">The wavelength id.</param>
    /// <param name="name">The wavelength name.</param>
    /// <param name="length">The length of the wavelength.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Wavelength(int id, string name, double length)
    {
      // These values are stored as given, with no range or null checks.
      ID = id;
      Name = name;
      Length = length;
    }

    #endregion

    #region Public properties
    /// <summary>
    /// Gets the ID of the wavelength class
    /// </summary>
    /// <returns></returns>
    public int ID { get; }

    /// <summary>
    /// Gets the name of the wavelength object
    /// </summary>
    /// <returns></returns>
    public string Name { get; }

    /// <summary>
    /// Gets the length of the wavelength.
    /// </summary>
    /// <returns></returns>
    public double Length { get; }

    #endregion
  }
}
