/*
 * Class-only attribute storing the constructor's Type in ViewModelType, which only the constructor
 * sets.
 */
using System;

namespace ArcGIS.Desktop.Internal.Core
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ProjectViewModelAttribute : System.Attribute
	{
    public ProjectViewModelAttribute(Type viewModelType)
    {
      ViewModelType = viewModelType;
    }

    public Type ViewModelType { get; private set; }
  }
}
