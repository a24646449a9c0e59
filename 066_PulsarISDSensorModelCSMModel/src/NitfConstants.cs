/*
 * A static holder for NITF enumerations: the segment types passed to the version-specific field
 * getters, and the field kinds returned by GetFieldType. It also maps raw integers to field kinds.
 * The constructor is private, so no code outside the class can create an instance, and its
 * IDisposable members only run an empty release step.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Resources;

namespace PulsarISD.SensorModel.CSM.Model
{
	// used by: ISDModelNITF
	public sealed class NitfConstants : IDisposable
	{
	  // segment type
      public enum DataSegmentType
      {
        esriSegmentNone = -2,
        esriSegmentUnknown = -1,
        esriSegmentDataSegment = 0,
        esriSegmentDataExtension = 1000,
        esriSegmentFileHeader = 1001,
        esriSegmentGraphic = 1002,
        esriSegmentImage = 1003,
        esriSegmentImageDataMask = 1004,
        esriSegmentLabel = 1005,
        esriSegmentReserved = 1006,
        esriSegmentReservedExtension = 1007,
        esriSegmentSymbol = 1008,
        esriSegmentText = 1009
      }

      // NITF field type
      public enum NITFFieldType
      {
        esriFieldTypeUnknown = -1,
        esriFieldTypeConditional = 0,
        esriFieldTypeConditionalSpacesOk = 1,
        esriFieldTypeOptional = 2,
        esriFieldTypeRequired = 3,
        esriFieldTypeRequiredSpacesOk = 4
      }

      /// <summary>
      /// Maps 0 through 4 to the matching NITFFieldType. Any other value, such as 5 or -2, returns
      /// esriFieldTypeUnknown instead of throwing, so an out-of-range input looks the same as an
      /// explicit -1.
      /// </summary>
      public static NITFFieldType GetFieldType(int aNITFFieldType)
      {
        switch (aNITFFieldType)
        {
          case 0:
            return NITFFieldType.esriFieldTypeConditional;
          case 1:
            return NITFFieldType.esriFieldTypeConditionalSpacesOk;
          case 2:
            return NITFFieldType.esriFieldTypeOptional;
          case 3:
            return NITFFieldType.esriFieldTypeRequired;
          case 4:
            return NITFFieldType.esriFieldTypeRequiredSpacesOk;
          default:
            return NITFFieldType.esriFieldTypeUnknown;
        }
      }

      #region IDisposable Support
      private NitfConstants()
      {
          // constructor
      }

      private void Free_Native()
      {
          // destructor
      }

      private void Dispose([MarshalAs(UnmanagedType.U1)] bool aDisposing)
      {
          if (aDisposing)
          {
              Free_Native();
          }
      }

      /// <summary>
      /// Runs the empty Free_Native through Dispose(true), then tells the garbage collector that
      /// this object needs no finalization.
      /// </summary>
      public void Dispose()
      {
          Dispose(true);
          GC.SuppressFinalize(this);
      }
      #endregion
    } // End class NitfConstants
} // End of NS Model
