/*
 * Lists ways of choosing LAS points, numbered consecutively from 0 to 11, with -1 meaning no
 * selection; unlike the attribute enum, these values are single choices, not combinable bits.
 */
namespace ArcGIS.Desktop.Internal.Analyst3DDataset
{
  public enum LasPointSelection
  {
    /// <summary>
    /// Being negative keeps this value outside the 0-to-11 range of real choices.
    /// </summary>
    esriLasPointSelectionNone = -1,
    esriLasPointSelectionCenter = 0,
    esriLasPointSelectionZmin = 1,
    esriLasPointSelectionZmax = 2,
    esriLasPointSelectionZminZmax = 3,
    esriLasPointSelectionZaverage = 4,
    esriLasPointSelectionIntensityMin = 5,
    esriLasPointSelectionIntensityMax = 6,
    esriLasPointSelectionIntensityMinMax = 7,
    esriLasPointSelectionIntensityAverage = 8,
    esriLasPointSelectionClassCode = 9,
    esriLasPointSelectionReturn = 10,
    esriLasPointSelectionMostFrequentClassCode = 11,
  }
}
