/*
 * Holds a pair of colors, a source and a target, as a view model and keeps a readable text label
 * for each in step with its color. Setting either color stores it, raises a change notification,
 * builds the label from the color's model type and its components rounded to whole numbers, and
 * then raises a notification for the label. Setting the target color also marks the pair as
 * replaced, so the constructor clears that mark after it has assigned both colors.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DefenseMapping.Properties;

namespace ArcGIS.Desktop.DefenseMapping.Dialogs
{
    internal partial class ReplaceColorItem : ViewModelBase, IComparable  
    {
        /// <summary>
        /// Backing field for SourceColor; it is written only through that setter, so its label
        /// stays in step with it.
        /// </summary>
        private CIMColor _sourceColor;
        private CIMColor _targetColor;

        /// <summary>
        /// Goes through both property setters, so the two labels are already built when
        /// construction finishes.
        /// </summary>
        public ReplaceColorItem(CIMColor source, CIMColor target)
        {
            SourceColor = source;
            TargetColor = target;
            // Must come after TargetColor is assigned, because the TargetColor setter sets
            // Replaced to true; without this line every new item would start out marked as
            // replaced.
            Replaced = false;
        }

        public CIMColor SourceColor  
        {
            get
            {
                return _sourceColor;
            }  
            set
            {
                // Assigning the value already stored does nothing and raises no notification, so
                // the label is not rebuilt.
                if (value == _sourceColor)
                    return;
                _sourceColor = value;
                NotifyPropertyChanged(() => SourceColor);

                // Only the color types tested below produce a label. Any other type, or null,
                // leaves SourceColorLabel at its previous value, and the label notification below
                // still fires.
                if (SourceColor is CIMRGBColor)
                {
                    CIMRGBColor _c = SourceColor as CIMRGBColor;
                    // Convert.ToInt32 rounds each component to the nearest whole number, with
                    // halves going to the even neighbour: an R of 127.6 shows as 128, and 2.5
                    // shows as 2.
                    SourceColorLabel = string.Format("RGB {0} {1} {2}", Convert.ToInt32(_c.R), Convert.ToInt32(_c.G), Convert.ToInt32(_c.B));
                }  
                else if (SourceColor is CIMCMYKColor)
                {
                    CIMCMYKColor _c = SourceColor as CIMCMYKColor;
                    SourceColorLabel = string.Format("CMYK {0} {1} {2} {3}", Convert.ToInt32(_c.C), Convert.ToInt32(_c.M),
                        Convert.ToInt32(_c.Y), Convert.ToInt32(_c.K));
                }
                else if (SourceColor is CIMSpotColor)
                {
                    CIMSpotColor _c = SourceColor as CIMSpotColor;
                    // A spot color named Blue at tint 50 reads "SPOT Blue", then the localized
                    // tint word, then "-50".
                    SourceColorLabel = string.Format("SPOT {0} {1}-{2}", _c.Name, Properties.Resources.ReplaceColorsTint, Convert.ToInt32(_c.Tint));
                }
                else if (SourceColor is CIMHSVColor)
                {
                    CIMHSVColor _c = SourceColor as CIMHSVColor;
                    SourceColorLabel = string.Format("HSV {0} {1} {2}", Convert.ToInt32(_c.H), Convert.ToInt32(_c.S), Convert.ToInt32(_c.V));
                }
                else if (SourceColor is CIMHSLColor)
                {
                    CIMHSLColor _c = SourceColor as CIMHSLColor;
                    SourceColorLabel = string.Format("HSL {0} {1} {2}", Convert.ToInt32(_c.H), Convert.ToInt32(_c.S), Convert.ToInt32(_c.L));
                }
                else if (SourceColor is CIMLABColor)
                {
                    CIMLABColor _c = SourceColor as CIMLABColor;
                    SourceColorLabel = string.Format("LAB {0} {1} {2}", Convert.ToInt32(_c.L), Convert.ToInt32(_c.A), Convert.ToInt32(_c.B));
                }
                else if (SourceColor is CIMXYZColor)
                {
                    CIMXYZColor _c = SourceColor as CIMXYZColor;
                    SourceColorLabel = string.Format("XYZ {0} {1} {2}", Convert.ToInt32(_c.X), Convert.ToInt32(_c.Y),
                        Convert.ToInt32(_c.Z));
                }
                else if (SourceColor is CIMGrayColor)
                {
                    CIMGrayColor _c = SourceColor as CIMGrayColor;
                    SourceColorLabel = string.Format("Gray {0}", Convert.ToInt32(Convert.ToInt32(_c.Level)));
                }

                // Raised here because the label's own setter raises no notification.
                NotifyPropertyChanged(() => SourceColorLabel);
            }
        }

        /// <summary>
        /// Written only by the SourceColor setter, which raises the change notification for it.
        /// </summary>
        public string SourceColorLabel
        {
            get;
            set;
        }

        /// <summary>
        /// Raises no notification of its own when it changes.
        /// </summary>
        public bool Replaced
        {
            get;
            set;
        }

        public CIMColor TargetColor 
        {
            get
            {
                return _targetColor;
            }  
            set
            {
                // As with the source color, assigning the stored value leaves the label and
                // Replaced untouched. This also means a null target passed to the constructor,
                // while the field is still null, does not set Replaced.
                if (value == _targetColor)
                    return;
                _targetColor = value;
                NotifyPropertyChanged(() => TargetColor);

                // The same type checks and formatting as for the source label, so both sides of a
                // pair read alike.
                if (TargetColor is CIMRGBColor)
                {
                    CIMRGBColor _c = TargetColor as CIMRGBColor;
                    TargetColorLabel = string.Format("RGB {0} {1} {2}", Convert.ToInt32(_c.R), Convert.ToInt32(_c.G), Convert.ToInt32(_c.B));
                }
                else if (TargetColor is CIMCMYKColor)
                {
                    CIMCMYKColor _c = TargetColor as CIMCMYKColor;
                    TargetColorLabel = string.Format("CMYK {0} {1} {2} {3}", Convert.ToInt32(_c.C), Convert.ToInt32(_c.M),
                        Convert.ToInt32(_c.Y), Convert.ToInt32(_c.K));
                }
                else if (TargetColor is CIMSpotColor)
                {
                    CIMSpotColor _c = TargetColor as CIMSpotColor;
                    TargetColorLabel = string.Format("SPOT {0} {1}-{2}", _c.Name, Properties.Resources.ReplaceColorsTint, Convert.ToInt32(_c.Tint));
                }
                else if (TargetColor is CIMHSVColor)
                {
                    CIMHSVColor _c = TargetColor as CIMHSVColor;
                    TargetColorLabel = string.Format("HSV {0} {1} {2}", Convert.ToInt32(_c.H), Convert.ToInt32(_c.S), Convert.ToInt32(_c.V));
                }
                else if (TargetColor is CIMHSLColor)
                {
                    CIMHSLColor _c = TargetColor as CIMHSLColor;
                    TargetColorLabel = string.Format("HSL {0} {1} {2}", Convert.ToInt32(_c.H), Convert.ToInt32(_c.S), Convert.ToInt32(_c.L));
                }
                else if (TargetColor is CIMLABColor)
                {
                    CIMLABColor _c = TargetColor as CIMLABColor;
                    TargetColorLabel = string.Format("LAB {0} {1} {2}", Convert.ToInt32(_c.L), Convert.ToInt32(_c.A), Convert.ToInt32(_c.B));
                }
                else if (TargetColor is CIMXYZColor)
                {
                    CIMXYZColor _c = TargetColor as CIMXYZColor;
                    TargetColorLabel = string.Format("XYZ {0} {1} {2}", Convert.ToInt32(_c.X), Convert.ToInt32(_c.Y),
                        Convert.ToInt32(_c.Z));
                }
                else if (TargetColor is CIMGrayColor)
                {
                    CIMGrayColor _c = TargetColor as CIMGrayColor;
                    TargetColorLabel = string.Format("Gray {0}", Convert.ToInt32(_c.Level));
                }
                // Set for any new target value, including a type that produced no new label.
                Replaced = true;
                NotifyPropertyChanged(() => TargetColorLabel);
            }
        }

        /// <summary>
        /// Written only by the TargetColor setter, which raises the change notification for it.
        /// </summary>
        public string TargetColorLabel
        {
            get;
            set;
        }
    }
}
