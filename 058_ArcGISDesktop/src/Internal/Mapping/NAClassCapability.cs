/*
 * Flags held in a 16-bit short, where Input, Output and Location combine by OR and None is zero.
 */
using System;
namespace ArcGIS.Desktop.Internal.Mapping;

[Flags]
public enum NAClassCapability : short
{
	None = 0x0,
	Input = 0x1,
	Output = 0x2,
	Location = 0x4
}
