/*
 * Picture insertion tools. Both sketch a rectangle and hand the static SourceUrl to the base as
 * CustomProperty, and they differ only in the element type they create, plain or dynamic picture.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using Microsoft.Win32;
using System.Windows;
using Contracts = ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class NewPictureToolBase : NewElementToolBase
    {
        public NewPictureToolBase(SketchGeometryType sketchType, LayoutElementType elementType, string cursorUri)
            : base(sketchType, elementType, cursorUri)
        { }
        #region Internal properties

        /// <summary>
        /// Static, so one value is shared by both picture tools and every instance. Whatever was
        /// set last is used by the next insert, and it is null until something sets it.
        /// </summary>
        internal static string SourceUrl { get; set; }
        #endregion

        #region Internal methods

        internal override object CustomProperty
        {
            get
            {
                return SourceUrl;
            }
        }

        #endregion
    }

    internal class NewPictureRectangleTool : NewPictureToolBase
    {

        public NewPictureRectangleTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.Picture, "/ArcGIS.Desktop.Resources;component/Cursors/InsertRectangle.cur")
        { }
    }
    internal class NewDynamicPictureRectangleTool : NewPictureToolBase
    {

        public NewDynamicPictureRectangleTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.DynamicPicture, "/ArcGIS.Desktop.Resources;component/Cursors/InsertRectangle.cur")
        { }
    }
}
