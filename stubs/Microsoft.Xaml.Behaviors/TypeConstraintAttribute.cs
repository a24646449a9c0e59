// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served by the package registry): the attribute
// that names the element type a behavior or trigger may be attached to.
using System;

namespace Microsoft.Xaml.Behaviors
{
  /// <summary>Names the type of element that the marked behavior or trigger may be attached to.</summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
  public sealed class TypeConstraintAttribute : Attribute
  {
    public TypeConstraintAttribute(Type constraint)
    {
      Constraint = constraint;
    }

    public Type Constraint { get; }
  }
}
