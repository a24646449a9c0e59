using System;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents a division of a circuit that the circuit flows through.
  /// </summary>
  public sealed class CircuitSection
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CircuitSection"/> class.
    /// </summary>
    public CircuitSection()
    {
      // -1 marks a section with no assigned ID; EditCircuit gives it a number from 1 upward.
      GlobalID = Guid.Empty;
      SectionID = -1;
      // The default role is StartEnd, which the Role documentation calls an error condition.
      Role = CircuitSectionRole.StartEnd;
      Type = CircuitSectionType.Physical;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CircuitSection"/> class.
    /// </summary>
    /// <param name="sectionID">The section ID of the section, which represents the section's location in the circuit's path.</param>
    /// <param name="role">The role of the section in the circuit.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal CircuitSection(int sectionID, CircuitSectionRole role)
    {
      // Type is not set here and keeps the enum's zero value, unlike the public constructor, which
      // sets Physical.
      GlobalID = Guid.Empty;
      SectionID = sectionID;
      Role = role;
    }

    /// <summary>
    /// The global ID of this section.
    /// </summary>
    public Guid GlobalID { get; init; }

    /// <summary>
    /// The section ID of the section, which represents the section's location in the circuit's path.
    /// </summary>
    /// <remarks>
    /// If circuit sections are used, the values must previously be defined by the circuit creation.  ex: 1, 2, 3, 4, 5.
    /// Gaps are not allowed, and they must start at 1.
    /// </remarks>
    public int SectionID { get; }

    /// <summary>
    /// The type of section.
    /// </summary>
    public CircuitSectionType Type { get; set; }

    /// <summary>
    /// The role that the section serves in the circuit.  Note: <see cref="CircuitSectionRole.StartEnd"/> is an error condition.
    /// </summary>
    public CircuitSectionRole Role { get; }

    /// <summary>
    /// The start location of a section of the circuit.
    /// </summary>
    /// <remarks>
    /// A location describes a position of one or more units on a telecom line.  These do not represent
    /// locations in the telecom network, such as a unit on a telecom line and an intersection. Circuit locations
    /// are the manual areas that a circuit can be defined.
    /// </remarks>
    public CircuitLocation StartLocation { get; set; }

    /// <summary>
    /// The stop location of a section of the circuit.
    /// </summary>
    public CircuitLocation StopLocation { get; set; }

    /// <summary>
    /// A subcircuit to associate with this circuit section.
    /// </summary>
    public Subcircuit Subcircuit { get; set; }

    /// <summary>
    /// Sets the internal section ID, which doesn't have to match the original.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal int SectionIDInternal { get; set; }
  }
}
