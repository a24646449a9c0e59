using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;

namespace AvDLL
{
    public partial class Player
    {
        /// <summary>
        /// Creates and manages CGM annotations drawn over the video of a player.
        /// </summary>
        public class Mixer
        {
            /// <summary>
            /// This is public and settable, so a mixer can be pointed at a different player.
            /// </summary>
            public Player origin;

            [DllImport("user32.dll")]
            private static extern IntPtr GetDC(IntPtr hWnd);

            [DllImport("user32.dll")]
            private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

            /// <summary>
            /// The protected constructor throws so mixers are only created through
            /// Player.AnnotationMixer.
            /// </summary>
            protected Mixer() { throw new System.Exception("Invalid constructor!"); }

            internal Mixer(Player owner)
            {
                this.Player = owner;
            }

            /// <summary>The player this mixer draws on.</summary>
            public Player Player
            {
                get
                {
                    return this.origin;
                }
                set
                {
                    this.origin = value;
                }
            }

            /// <summary>
            /// Create annotation from a set of shapes.
            /// </summary>
            /// 
            /// <param name="shapes">
            /// The shapes created by the Create methods of this class.
            /// </param>
            /// 
            /// <param name="off">
            /// The displacement of the annotation.
            /// </param>
            ///
            /// <returns>
            /// A handle to the annotation requested.
            /// This may be fed into subsequent requests to modify or delete the
            /// annotation.
            /// </returns>
            public CGMDescriptor CreateAnnotation(Object[] shapes, Point off)
            {
                // Each shape must be an object from a Create method here; anything else throws
                // InvalidCastException.
                Annotation[] conv = new Annotation[shapes.Length];
                for (int i = 0; i < shapes.Length; i++)
                {
                    conv[i] = (Annotation)shapes[i];
                }

                // All shapes are encoded into one metafile block and sent as a single annotation
                // group.
                byte[] data = Annotation.CreateMetafileData(conv);
                // The native handle is kept in the descriptor for later move, modify and delete
                // calls.
                return new CGMDescriptorIntern(this, NativeMethods.AVCreateAnnotation(this.Player.Handle, data, data.Length, off.X, off.Y));
            }

            /// <summary>
            /// Create circle from within a circular region.
            /// </summary>
            ///
            /// <param name="center">
            /// The center of the circle.
            /// </param>
            /// 
            /// <param name="edgec">
            /// The color of the edge.
            /// </param>
            /// 
            /// <param name="fillc">
            /// The color of the fill.
            /// </param>
            /// 
            /// <param name="edgew">
            /// The width of the stroke.
            /// </param>
            /// 
            /// <param name="edge">
            /// The style of the stroke.
            /// </param>
            /// 
            /// <param name="fill">
            /// The style of the fill.
            /// </param>
            /// 
            /// <param name="hatch">
            /// The style of the hatch.
            /// </param>
            ///
            /// <returns>
            /// An instance of CGMCircle.
            /// </returns>
            public static Object CreateCircle(Point center, int radius, Color edgec, Color fillc, int edgew = 1, CGMLineStyle edge = CGMLineStyle.SOLID, CGMFillStyle fill = CGMFillStyle.EMPTY, CGMHatchStyle hatch = CGMHatchStyle.NONE)
            {
                // The circle's radius is in the same pixel units as the center.
                return new CGMCircle(center.X, center.Y, radius) { StrokeColor = edgec, FillColor = fillc, FillStyle = fill, StrokeWidth = edgew, StrokeStyle = edge, HatchStyle = hatch };
            }
            
            /// <summary>
            /// Create rectangle from within a region.
            /// </summary>
            ///
            /// <param name="offset">
            /// The upper left corner of the rectangle.
            /// </param>
            /// 
            /// <param name="edgec">
            /// The color of the edge.
            /// </param>
            /// 
            /// <param name="fillc">
            /// The color of the fill.
            /// </param>
            /// 
            /// <param name="edgew">
            /// The width of the stroke.
            /// </param>
            /// 
            /// <param name="edge">
            /// The style of the stroke.
            /// </param>
            /// 
            /// <param name="fill">
            /// The style of the fill.
            /// </param>
            /// 
            /// <param name="hatch">
            /// The style of the hatch.
            /// </param>
            ///
            /// <returns>
            /// An instance of CGMRectangle.
            /// </returns>
            public static Object CreateRectangle(Point offset, Size dim, Color edgec, Color fillc, int edgew = 1, CGMLineStyle edge = CGMLineStyle.SOLID, CGMFillStyle fill = CGMFillStyle.EMPTY, CGMHatchStyle hatch = CGMHatchStyle.NONE)
            {
                // The rectangle is stored as two corners, so dim is added to offset; e.g. (10,10)
                // with 5 x 5 gives (15,15).
                return new CGMRectangle(offset.X, offset.Y, offset.X + dim.Width, offset.Y + dim.Height) { StrokeColor = edgec, FillColor = fillc, FillStyle = fill, StrokeWidth = edgew, StrokeStyle = edge, HatchStyle = hatch };
            }

            /// <summary>
            /// The polyline type of graphic from vertices.
            /// </summary>
            ///
            /// <param name="vertices">
            /// The array of vertices for the line connection points. 
            /// </param>
            /// 
            /// <param name="linec">
            /// The color of the line.
            /// </param>
            /// 
            /// <param name="linew">
            /// The width of the line.
            /// </param>
            /// 
            /// <param name="line">
            /// The line type.
            /// </param>
            ///
            /// <returns>
            /// An annotation of the polyline.
            /// </returns>
            public static Object CreatePolyline(Point[] vertices, Color linec, int linew = 1, CGMLineStyle line = CGMLineStyle.SOLID)
            {
                // A polyline carries stroke settings only; fill and hatch stay at their defaults.
                Annotation anno = (Annotation)CreatePoly(CGMPolyType.CGM_POLYLINE, vertices);
                anno.StrokeColor = linec;
                anno.StrokeWidth = linew;
                anno.StrokeStyle = line;
                return anno;
            }

            /// <summary>
            /// The polygon type of graphic from vertices.
            /// </summary>
            ///
            /// <param name="vertices">
            /// The array of vertices for the polygon.
            /// </param>
            /// 
            /// <param name="edgec">
            /// The color of the edge.
            /// </param>
            /// 
            /// <param name="fillc">
            /// The color of the fill.
            /// </param>
            /// 
            /// <param name="edgew">
            /// The width of the stroke.
            /// </param>
            /// 
            /// <param name="edge">
            /// The style of the stroke.
            /// </param>
            /// 
            /// <param name="fill">
            /// The style of the fill.
            /// </param>
            /// 
            /// <param name="hatch">
            /// The style of the hatch.
            /// </param>
            ///
            /// <returns>
            /// An annotation of the polygon.
            /// </returns>
            public static Object CreatePolygon(Point[] vertices, Color edgec, Color fillc, int edgew = 1, CGMLineStyle edge = CGMLineStyle.SOLID, CGMFillStyle fill = CGMFillStyle.EMPTY, CGMHatchStyle hatch = CGMHatchStyle.NONE)
            {
                Annotation anno = (Annotation)CreatePoly(CGMPolyType.CGM_POLYGON, vertices);
                anno.FillColor = fillc;
                anno.StrokeColor = edgec;
                anno.StrokeWidth = edgew;
                anno.StrokeStyle = edge;
                anno.FillStyle = fill;
                anno.HatchStyle = hatch;
                return anno;
            }

            /// <summary>
            /// Creates a polygon or polyline.
            /// </summary>
            ///
            /// <param name="type">
            /// The type of poly object that is being created
            /// </param>
            /// 
            /// <param name="vertices">
            /// The array of vertices for the polytype object.
            /// </param>
            ///
            /// <returns>
            /// The corresponding annotation.
            /// </returns>
            private static Object CreatePoly(CGMPolyType type, Point[] vertices)
            {
                // Vertices are split into parallel x and y arrays; Data interleaves them back as
                // x, y pairs.
                int[] xpts = new int[vertices.Length];
                int[] ypts = new int[vertices.Length];
                for (int i = 0; i < vertices.Length; i++)
                {
                    xpts[i] = vertices[i].X;
                    ypts[i] = vertices[i].Y;
                }
                return new CGMPoly(type, xpts, ypts);
            }

            /// <summary>
            /// Create circular arc in region with specification.
            /// </summary>
            ///
            /// <param name="center">
            /// The center of the circle.
            /// </param>
            /// 
            /// <param name="r">
            /// The radius of the circle.
            /// </param>
            /// 
            /// <param name="ax1">
            /// The offset of the first point.
            /// </param>
            /// 
            /// <param name="ax2">
            /// The offset of the second point.
            /// </param>
            /// 
            /// <param name="linec">
            /// The color of the line.
            /// </param>
            /// 
            /// <param name="fillc">
            /// The color of the fill.
            /// </param>
            /// 
            /// <param name="type">
            /// Closing type of the shape.
            /// </param>
            /// 
            /// <param name="linew">
            /// The width of the line.
            /// </param>
            /// 
            /// <param name="line">
            /// The type of line.
            /// </param>
            /// 
            /// <param name="fill">
            /// The style of the fill.
            /// </param>
            /// 
            /// <param name="hatch">
            /// The style of the hatch.
            /// </param>
            ///
            /// <returns>
            /// The corresponding annotation.
            /// </returns>
            public static Object CreateCircularArc(Point center, int r, Size ax1, Size ax2, Color linec, Color fillc, CGMArcCloseType type = CGMArcCloseType.OPEN, int linew = 1, CGMLineStyle line = CGMLineStyle.SOLID, CGMFillStyle fill = CGMFillStyle.EMPTY, CGMHatchStyle hatch = CGMHatchStyle.NONE)
            {
                // The arc offsets are relative to the center; e.g. center (50,50) and ax1 (10,0)
                // give a start point at (60,50).
                return new CGMCircularArc(center.X, center.Y, r, center.X + ax1.Width, center.Y + ax1.Height, center.X + ax2.Width, center.Y + ax2.Height, type) { StrokeColor = linec, FillColor = fillc, FillStyle = fill, StrokeStyle = line, StrokeWidth = linew, HatchStyle = hatch };
            }

            /// <summary>
            /// Create elliptical arc in region with specification.
            /// </summary>
            ///
            /// <param name="center">
            /// The center of the ellipse.
            /// </param>
            /// 
            /// <param name="bound">
            /// The size dimensions of the ellipse.
            /// </param>
            /// 
            /// <param name="ax1">
            /// The offset of the first point.
            /// </param>
            /// 
            /// <param name="ax2">
            /// The offset of the second point.
            /// </param>
            /// 
            /// <param name="linec">
            /// The color of the line.
            /// </param>
            /// 
            /// <param name="fillc">
            /// The color of the fill.
            /// </param>
            /// 
            /// <param name="type">
            /// Closing type of the shape.
            /// </param>
            /// 
            /// <param name="linew">
            /// The width of the line.
            /// </param>
            /// 
            /// <param name="line">
            /// The type of line.
            /// </param>
            /// 
            /// <param name="fill">
            /// The style of the fill.
            /// </param>
            /// 
            /// <param name="hatch">
            /// The style of the hatch.
            /// </param>
            ///
            /// <returns>
            /// The corresponding annotation.
            /// </returns>
            public static Object CreateEllipticalArc(Point center, Size bound, Size ax1, Size ax2, Color linec, Color fillc, CGMArcCloseType type = CGMArcCloseType.OPEN, int linew = 1, CGMLineStyle line = CGMLineStyle.SOLID, CGMFillStyle fill = CGMFillStyle.EMPTY, CGMHatchStyle hatch = CGMHatchStyle.NONE)
            {
                // bound is a half-size from the center, so the two conjugate diameter ends lie at
                // center plus bound.Width along x and center plus bound.Height along y.
                return new CGMEllipticalArc(center.X, center.Y, center.X + bound.Width, center.Y, center.X, center.Y + bound.Height, center.X + ax1.Width, center.Y + ax1.Height, center.X + ax2.Width, center.Y + ax2.Height, type) { StrokeColor = linec, FillColor = fillc, FillStyle = fill, StrokeStyle = line, StrokeWidth = linew, HatchStyle = hatch };
            }


            /// <summary>
            /// Create a graphical text with font.
            /// </summary>
            ///
            /// <param name="text">
            /// The text to illustrate on display.
            /// </param>
            /// 
            /// <param name="tc">
            /// The color of the text.
            /// </param>
            /// 
            /// <param name="pt">
            /// The point containing the position of the text
            /// </param>
            ///
            /// <returns>
            /// The corresponding annotation.
            /// </returns>
            public static Object CreateText(String text, Font font, Point pt, Color tc, Object rect = null)
            {
                // A rect that is not a CGMRectangle is ignored, so the text gets no box.
                CGMRectangle cgRect = (rect != null && rect is CGMRectangle) ? (CGMRectangle)rect : null;
                if (cgRect != null)
                {
                    Size textSize = System.Windows.Forms.TextRenderer.MeasureText(text, font);
                    // The box is moved to fit the measured text, with StrokeWidth padding on each
                    // side; e.g. 80 pixels of text with a width of 2 gives a 84-pixel box.
                    cgRect.Region = new Rectangle(pt.X - cgRect.StrokeWidth, pt.Y - (int)font.Size - (cgRect.StrokeWidth / 2), textSize.Width + cgRect.StrokeWidth * 2, font.Height);
                }
                return new CGMText(text, font, pt, tc, cgRect);
            }

            /// <summary>
            /// Descriptor of a created annotation that relays move, modify
            /// and delete requests to the owning player.
            /// </summary>
            private class CGMDescriptorIntern : CGMDescriptor
            {
                private Mixer owner;
                private LinkedList<Annotation> annotations;

                /// <summary>
                /// The handle returned by AVCreateAnnotation identifies the group in every later
                /// call.
                /// </summary>
                public CGMDescriptorIntern(Mixer own, IntPtr avh)
                {
                    this.Owner = own;
                    this.Handle = avh;
                    this.Annotations = new LinkedList<Annotation>();
                }

                public virtual Mixer Owner { get { return this.owner; } set { this.owner = value; } }
                public virtual LinkedList<Annotation> Annotations
                {
                    get
                    {
                        return this.annotations;
                    }
                    protected set
                    {
                        this.annotations = value;
                    }
                }

                public override void Move(int x, int y, Boolean hereafter)
                {
                    NativeMethods.AVMoveAnnotation(this.Owner.Player.Handle, this.Handle, x, y, hereafter);
                }
                public override void Modify(Object[] shapes, Boolean subsafter)
                {
                    // Modify replaces the stored shapes; the shapes given at creation are not
                    // kept.
                    this.Annotations = new LinkedList<Annotation>();
                    foreach (Object una in shapes)
                    {
                        // Shapes that are not annotations become null entries and fail during
                        // encoding.
                        this.Annotations.AddLast(una as Annotation);
                    }
                    byte[] data = Annotation.CreateMetafileData(this.Annotations.ToArray());
                    NativeMethods.AVModifyAnnotation(this.Owner.Player.Handle, this.Handle, data, data.Length, subsafter);
                }
                public override void Delete(Boolean globally)
                {
                    NativeMethods.AVDeleteAnnotation(this.Owner.Player.Handle, this.Handle, globally);
                }
            }

            /// <summary>
            /// The entity used to model a polygon or polyline.
            /// </summary>
            private class CGMPoly : Annotation
            {
                private CGMPolyType polyType;
                private int[] x;
                private int[] y;

                /// <summary>
                /// Initialize an instance of the CGMPoly class.
                /// </summary>
                ///
                /// <param name="type">
                /// Whether this is a polygon or polyline.
                /// </param>
                /// 
                /// <param name="x">
                /// The X-coordinate vertices.
                /// </param>
                /// 
                /// <param name="y">
                /// The Y-coordinate vertices.
                /// </param>
                public CGMPoly(CGMPolyType type, int[] x, int[] y)
                    : base(CGMLineStyle.SOLID, CGMFillStyle.EMPTY, CGMHatchStyle.NONE)
                {
                    this.Type = type;
                    this.XPTS = x;
                    this.YPTS = y;
                }

                protected override StrokeType StrokeType
                {
                    get { return AvDLL.StrokeType.EDGE; }
                }

                /// <summary>Retrieves the type of polygon being drawn.</summary>
                public virtual CGMPolyType Type
                {
                    set
                    {
                        this.polyType = value;
                    }
                    get
                    {
                        return this.polyType;
                    }
                }

                /// <summary>Contains the x entries of the polygon point data.</summary>
                public virtual int[] XPTS
                {
                    set
                    {
                        this.x = value;
                    }
                    get
                    {
                        return this.x;
                    }
                }

                /// <summary>Contains the y entries of the polygon point data.</summary>
                public virtual int[] YPTS
                {
                    set
                    {
                        this.y = value;
                    }
                    get
                    {
                        return this.y;
                    }
                }

                /// <summary>
                /// Retrieves the metafile data block for transmission
                /// to the native side of execution.
                /// </summary>
                ///
                /// <returns>
                /// A data block containing the vertices in the specified polytype
                /// arrangement.
                /// </returns>
                public override Byte[] Data
                {
                    get
                    {
                        int[] arr = new int[XPTS.Length * 2];
                        for (int i = 0; i < XPTS.Length; i++)
                        {
                            arr[i * 2 + 0] = XPTS[i];
                            arr[i * 2 + 1] = YPTS[i];
                        }

                        // Polylines (type 0) carry no fill interior or edge data, since they have
                        // no area.
                        Byte[] fillInterior = (Type == 0) ? new Byte[0] : CGMFillStyleExtension.Data(this.FillStyle);
                        Byte[] hatchStyle = CGMHatchStyleExtension.Data(HatchStyle);
                        Byte[] fillColor = (FillStyle == CGMFillStyle.NO_FILL || FillStyle == CGMFillStyle.EMPTY) ? new Byte[0] : CGMColorExtension.Data(FillColor, CGMColorExtension.CGMColorType.FILL);
                        Byte[] auxilaryColor = CGMColorExtension.AuxiliaryData(this.AuxiliaryColor);
                        Byte[] arealExt = (Type == 0) ? new Byte[0] : CGMEdgeExtension.Data(EdgeVisible);
                        Byte[] strokeLine = StrokeTypeExtension.Data(StrokeType, StrokeStyle, StrokeWidth, StrokeColor);
                        // Polylines and polygons use different element codes but the same
                        // interleaved point list.
                        Byte[] points = (Type == 0) ? Annotation.EmitVDC(4, 1, arr) : Annotation.EmitVDC(4, 7, arr);
                        // The parts are joined in this fixed order, each ahead of the points they
                        // affect.
                        return Annotation.EmitConcatenated(new Byte[][] { fillInterior, hatchStyle, fillColor, auxilaryColor, arealExt, strokeLine, points });
                    }
                }
            }

            /// <summary>
            /// The entity used to model a rectangle.
            /// </summary>
            private class CGMRectangle : Annotation
            {
                private int x1;
                private int y1;
                private int x2;
                private int y2;

                /// <summary>
                /// Initialize an instance of the CGMRectangle class.
                /// </summary>
                ///
                /// <param name="x1">
                /// The X-coordinate vertex representing the keypoint origin.
                /// </param>
                /// 
                /// <param name="y1">
                /// The Y-coordinate vertex representing the keypoint origin.
                /// </param>
                /// 
                /// <param name="x2">
                /// The X-coordinate vertex representing the sizepoint.
                /// </param>
                /// 
                /// <param name="y2">
                /// The Y-coordinate vertex representing the sizepoint.
                /// </param>
                public CGMRectangle(int x1, int y1, int x2, int y2)
                    : base(CGMLineStyle.SOLID, CGMFillStyle.EMPTY, CGMHatchStyle.NONE)
                {
                    this.x1 = x1; this.y1 = y1; this.x2 = x2; this.y2 = y2;
                }

                protected override StrokeType StrokeType
                {
                    get { return AvDLL.StrokeType.EDGE; }
                }

                /// <summary>Retrieves the rectangle from the keypoint to the sizepoint.</summary>
                public Rectangle Region
                {
                    get
                    {
                        // Width and height are rebuilt from the two corners, so corners in reverse
                        // order give negative sizes.
                        return new Rectangle(x1, y1, x2 - x1, y2 - y1);
                    }
                    set
                    {
                        x1 = value.X;
                        y1 = value.Y;
                        // Setting the region stores the far corner, so Data always emits two
                        // corner points.
                        x2 = value.X + value.Width;
                        y2 = value.Y + value.Height;
                    }
                }

                /// <summary>
                /// Retrieves the metafile data block for transmission
                /// to the native side of execution.
                /// </summary>
                ///
                /// <returns>
                /// A data block describing the rectangle.
                /// </returns>
                public override Byte[] Data
                {
                    get
                    {
                        // rectangle static
                        Byte[] fillInterior = CGMFillStyleExtension.Data(FillStyle);
                        Byte[] hatchStyle = CGMHatchStyleExtension.Data(HatchStyle);
                        // Empty and no-fill styles emit no fill color.
                        Byte[] fillColor = (FillStyle == CGMFillStyle.NO_FILL || FillStyle == CGMFillStyle.EMPTY) ? new Byte[0] : CGMColorExtension.Data(FillColor, CGMColorExtension.CGMColorType.FILL);
                        Byte[] auxilaryColor = CGMColorExtension.AuxiliaryData(this.AuxiliaryColor);
                        Byte[] arealExt = CGMEdgeExtension.Data(EdgeVisible);
                        Byte[] strokeLine = StrokeTypeExtension.Data(StrokeType, StrokeStyle, StrokeWidth, StrokeColor);
                        Byte[] points = Annotation.EmitVDC(4, 11, new int[]{
                            x1, y1, x2, y2
                        });
                        return Annotation.EmitConcatenated(new Byte[][] { fillInterior, hatchStyle, fillColor, auxilaryColor, arealExt, strokeLine, points });
                    }
                }
            }

            /// <summary>
            /// The entity used to model a circle.
            /// </summary>
            private class CGMCircle : Annotation
            {
                private int x;
                private int y;
                private int radius;

                /// <summary>
                /// Initialize an instance of the CGMCircle class.
                /// </summary>
                ///
                /// <param name="x">
                /// The X-coordinate of the entity.
                /// </param>
                /// 
                /// <param name="y">
                /// The Y-coordinate of the entity.
                /// </param>
                /// 
                /// <param name="r">
                /// The radius of the circle.
                /// </param>
                public CGMCircle(int x, int y, int r)
                    : base(CGMLineStyle.SOLID, CGMFillStyle.EMPTY, CGMHatchStyle.NONE)
                {
                    this.Center = new Point(x, y);
                    this.Radius = r;
                }

                protected override StrokeType StrokeType
                {
                    get { return AvDLL.StrokeType.EDGE; }
                }

                /// <summary>Center of the circle.</summary>
                public Point Center
                {
                    set
                    {
                        this.x = value.X;
                        this.y = value.Y;
                    }
                    get
                    {
                        return new Point(this.x, this.y);
                    }
                }

                /// <summary>The radius of the circle.</summary>
                public int Radius
                {
                    set
                    {
                        this.radius = value;
                    }
                    get
                    {
                        return this.radius;
                    }
                }

                /// <summary>
                /// Retrieves the metafile data block for transmission
                /// to the native side of execution.
                /// </summary>
                ///
                /// <returns>
                /// A data block describing the circle.
                /// </returns>
                public override Byte[] Data
                {
                    get
                    {
                        //cgm circle
                        Byte[] fillInterior = CGMFillStyleExtension.Data(FillStyle);
                        Byte[] hatchStyle = CGMHatchStyleExtension.Data(HatchStyle);
                        Byte[] fillColor = (FillStyle == CGMFillStyle.NO_FILL || FillStyle == CGMFillStyle.EMPTY) ? new Byte[0] : CGMColorExtension.Data(FillColor, CGMColorExtension.CGMColorType.FILL);
                        Byte[] auxilaryColor = CGMColorExtension.AuxiliaryData(this.AuxiliaryColor);
                        Byte[] arealExt = CGMEdgeExtension.Data(EdgeVisible);
                        Byte[] strokeLine = StrokeTypeExtension.Data(StrokeType, StrokeStyle, StrokeWidth, StrokeColor);
                        Byte[] points = Annotation.EmitVDC(4, 12, new int[]{
                            Center.X, Center.Y, Radius
                        });
                        return Annotation.EmitConcatenated(new Byte[][] { fillInterior, hatchStyle, fillColor, auxilaryColor, arealExt, strokeLine, points });
                    }
                }
            }

            /// <summary>
            /// Entity modelling an arc.
            /// </summary>
            private class CGMArc
            {
                private int sX;
                private int sY;
                private int eX;
                private int eY;
                private CGMArcCloseType type;

                /// <summary>
                /// Initialize an instance of the CGMArc class.
                /// </summary>
                ///
                /// <param name="startX">
                /// Starting X-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="startY">
                /// Starting Y-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="endX">
                /// Ending X-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="endY">
                /// Ending Y-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="type">
                /// The closing type of the arc.
                /// </param>
                public CGMArc(int startX, int startY, int endX, int endY, CGMArcCloseType type)
                {
                    this.StartArc = new Point(startX, startY);
                    this.EndArc = new Point(endX, endY);
                    this.Type = type;
                }

                /// <summary>Retrieves the starting point of the arc.</summary>
                public Point StartArc
                {
                    set
                    {
                        this.sX = value.X;
                        this.sY = value.Y;
                    }
                    get
                    {
                        return new Point(this.sX, this.sY);
                    }
                }

                /// <summary>Retrieves the ending point of the arc.</summary>
                public Point EndArc
                {
                    set
                    {
                        this.eX = value.X;
                        this.eY = value.Y;
                    }
                    get
                    {
                        return new Point(this.eX, this.eY);
                    }
                }

                /// <summary>Retrieves the closing type of the arc.</summary>
                public CGMArcCloseType Type
                {
                    set
                    {
                        this.type = value;
                    }
                    get
                    {
                        return this.type;
                    }
                }
            }

            /// <summary>
            /// Entity modelling an arc of a circle.
            /// </summary>
            private class CGMCircularArc : CGMCircle
            {
                private CGMArc arc;

                /// <summary>
                /// Initialize an instance of the CGMCircularArc class.
                /// </summary>
                ///
                /// <param name="x">
                /// The X-coordinate of the center of the circle.
                /// </param>
                /// 
                /// <param name="y">
                /// The Y-coordinate of the center of the circle.
                /// </param>
                /// 
                /// <param name="r">
                /// The radius of the circle.
                /// </param>
                /// 
                /// <param name="startX">
                /// Starting X-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="startY">
                /// Starting Y-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="endX">
                /// Ending X-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="endY">
                /// Ending Y-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="type">
                /// The closing type of the arc.
                /// </param>
                public CGMCircularArc(int x, int y, int r, int startX, int startY, int endX, int endY, CGMArcCloseType type)
                    : base(x, y, r)
                {
                    this.Arc = new CGMArc(startX, startY, endX, endY, type);
                }

                protected override StrokeType StrokeType
                {
                    get
                    {
                        // An arc with no closing type is a plain line; closed arcs are drawn as
                        // edged areas.
                        return (Arc.Type != CGMArcCloseType.NONE) ? AvDLL.StrokeType.EDGE : AvDLL.StrokeType.LINE;
                    }
                }

                /// <summary>Retrieves the arc region required.</summary>
                public CGMArc Arc
                {
                    set
                    {
                        this.arc = value;
                    }
                    get
                    {
                        return this.arc;
                    }
                }

                /// <summary>
                /// Retrieves the metafile data block for transmission
                /// to the native side of execution.
                /// </summary>
                ///
                /// <returns>
                /// A data block describing the arc.
                /// </returns>
                public override Byte[] Data
                {
                    get
                    {
                        int opcode = 15;
                        LinkedList<int> points = new LinkedList<int>(new int[]{
                            Center.X, Center.Y, Radius, Arc.StartArc.X, Arc.StartArc.Y, Arc.EndArc.X, Arc.EndArc.Y
                        });

                        Byte[] fillStyle = CGMFillStyleExtension.Data(FillStyle);
                        Byte[] hatchStyle = CGMHatchStyleExtension.Data(HatchStyle);
                        Byte[] fillColor = (FillStyle == CGMFillStyle.NO_FILL || FillStyle == CGMFillStyle.EMPTY) ? new Byte[0] : CGMColorExtension.Data(FillColor, CGMColorExtension.CGMColorType.FILL);
                        Byte[] arealExt = CGMEdgeExtension.Data(EdgeVisible);
                        Byte[] strokeLine = StrokeTypeExtension.Data(StrokeType, StrokeStyle, StrokeWidth, StrokeColor);
                        // Closed arcs use the next element code and add the closing type as a
                        // final value.
                        if (Arc.Type != CGMArcCloseType.NONE)
                        {
                            opcode = 16;
                            points.AddLast((int)Arc.Type);
                        }
                        // Open arcs drop all fill and edge data, since they enclose no area.
                        if (Arc.Type == CGMArcCloseType.NONE)
                        {
                            arealExt = new Byte[0];
                            fillColor = new Byte[0];
                            hatchStyle = new Byte[0];
                            fillStyle = new Byte[0];
                        }
                        Byte[] arcDescriptor = Annotation.EmitVDC(4, opcode, points.ToArray());

                        // Unlike the plain circle, the arc emits no auxiliary color.
                        return Annotation.EmitConcatenated(new Byte[][] { fillStyle, hatchStyle, fillColor, arealExt, strokeLine, arcDescriptor });
                    }
                }
            }

            /// <summary>
            /// Entity modelling an ellipse.
            /// </summary>
            private class CGMEllipse : Annotation
            {
                private int x;
                private int y;
                private int end1X;
                private int end1Y;
                private int end2X;
                private int end2Y;

                /// <summary>
                /// Initialize an instance of the CGMEllipse class.
                /// </summary>
                ///
                /// <param name="cX">
                /// The X-coordinate of the center of the ellipse.
                /// </param>
                /// 
                /// <param name="cY">
                /// The Y-coordinate of the center of the ellipse.
                /// </param>
                /// 
                /// <param name="e1X">
                /// X-coordinate of end 1.
                /// </param>
                /// 
                /// <param name="e1Y">
                /// Y-coordinate of end 1.
                /// </param>
                /// 
                /// <param name="e2X">
                /// X-coordinate of end 2.
                /// </param>
                /// 
                /// <param name="e2Y">
                /// Y-coordinate of end 2.
                /// </param>
                public CGMEllipse(int cX, int cY, int e1X, int e1Y, int e2X, int e2Y)
                    : base(CGMLineStyle.SOLID, CGMFillStyle.EMPTY, CGMHatchStyle.NONE)
                {
                    this.Center = new Point(cX, cY);
                    this.End1 = new Point(e1X, e1Y);
                    this.End2 = new Point(e2X, e2Y);
                }


                protected override StrokeType StrokeType
                {
                    get { return AvDLL.StrokeType.EDGE; }
                }

                /// <summary>Center of the ellipse.</summary>
                public Point Center
                {
                    set
                    {
                        this.x = value.X;
                        this.y = value.Y;
                    }
                    get
                    {
                        return new Point(this.x, this.y);
                    }
                }

                /// <summary>End 1 of the ellipse.</summary>
                public Point End1
                {
                    set
                    {
                        this.end1X = value.X;
                        this.end1Y = value.Y;
                    }
                    get
                    {
                        return new Point(this.end1X, this.end1Y);
                    }
                }

                /// <summary>End 2 of the ellipse.</summary>
                public Point End2
                {
                    set
                    {
                        this.end2X = value.X;
                        this.end2Y = value.Y;
                    }
                    get
                    {
                        return new Point(this.end2X, this.end2Y);
                    }
                }

                /// <summary>
                /// Retrieves the metafile data block for transmission
                /// to the native side of execution.
                /// </summary>
                ///
                /// <returns>
                /// A data block describing the ellipse.
                /// </returns>
                public override Byte[] Data
                {
                    get
                    {
                        //cgm ellipse
                        Byte[] fillInterior = CGMFillStyleExtension.Data(FillStyle);
                        Byte[] hatchStyle = CGMHatchStyleExtension.Data(HatchStyle);
                        Byte[] fillColor = (FillStyle == CGMFillStyle.NO_FILL || FillStyle == CGMFillStyle.EMPTY) ? new Byte[0] : CGMColorExtension.Data(FillColor, CGMColorExtension.CGMColorType.FILL);
                        Byte[] auxilaryColor = CGMColorExtension.AuxiliaryData(this.AuxiliaryColor);
                        Byte[] arealExt = CGMEdgeExtension.Data(EdgeVisible);
                        Byte[] strokeLine = StrokeTypeExtension.Data(StrokeType, StrokeStyle, StrokeWidth, StrokeColor);
                        Byte[] points = Annotation.EmitVDC(4, 17, new int[]{
                            Center.X, Center.Y, End1.X, End1.Y, End2.X, End2.Y
                        });

                        return Annotation.EmitConcatenated(new Byte[][] { fillInterior, hatchStyle, fillColor, auxilaryColor, arealExt, strokeLine, points });
                    }
                }
            }

            /// <summary>
            /// Entity modelling an elliptical arc.
            /// </summary>
            private class CGMEllipticalArc : CGMEllipse
            {
                private CGMArc arc;

                /// <summary>
                /// Initialize an instance of the CGMEllipticalArc class.
                /// </summary>
                ///
                /// <param name="cX">
                /// The X-coordinate of the center of the ellipse.
                /// </param>
                /// 
                /// <param name="cY">
                /// The Y-coordinate of the center of the ellipse.
                /// </param>
                /// 
                /// <param name="e1X">
                /// X-coordinate of end 1.
                /// </param>
                /// 
                /// <param name="e1Y">
                /// Y-coordinate of end 1.
                /// </param>
                /// 
                /// <param name="e2X">
                /// X-coordinate of end 2.
                /// </param>
                /// 
                /// <param name="e2Y">
                /// Y-coordinate of end 2.
                /// </param>
                /// 
                /// <param name="startX">
                /// Starting X-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="startY">
                /// Starting Y-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="endX">
                /// Ending X-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="endY">
                /// Ending Y-coordinate boundary of the arc.
                /// </param>
                /// 
                /// <param name="type">
                /// The closing type of the arc.
                /// </param>
                public CGMEllipticalArc(int cX, int cY, int e1X, int e1Y, int e2X, int e2Y, int startX, int startY, int endX, int endY, CGMArcCloseType type)
                    : base(cX, cY, e1X, e1Y, e2X, e2Y)
                {
                    this.Arc = new CGMArc(startX, startY, endX, endY, type);
                }

                protected override StrokeType StrokeType
                {
                    get
                    {
                        return (Arc.Type != CGMArcCloseType.NONE) ? AvDLL.StrokeType.EDGE : AvDLL.StrokeType.LINE;
                    }
                }

                /// <summary>Retrieves the arc region required.</summary>
                public CGMArc Arc
                {
                    set
                    {
                        this.arc = value;
                    }
                    get
                    {
                        return this.arc;
                    }
                }
                public override Byte[] Data
                {
                    get
                    {
                        int opcode = 18;
                        LinkedList<int> points = new LinkedList<int>(new int[]{
                            Center.X, Center.Y, End1.X, End1.Y, End2.X, End2.Y, Arc.StartArc.X, Arc.StartArc.Y, Arc.EndArc.X, Arc.EndArc.Y
                        });

                        Byte[] fillStyle = CGMFillStyleExtension.Data(FillStyle);
                        Byte[] hatchStyle = CGMHatchStyleExtension.Data(HatchStyle);
                        Byte[] fillColor = (FillStyle == CGMFillStyle.NO_FILL || FillStyle == CGMFillStyle.EMPTY) ? new Byte[0] : CGMColorExtension.Data(FillColor, CGMColorExtension.CGMColorType.FILL);
                        Byte[] arealExt = CGMEdgeExtension.Data(EdgeVisible);
                        Byte[] strokeLine = StrokeTypeExtension.Data(StrokeType, StrokeStyle, StrokeWidth, StrokeColor);
                        // Closed elliptical arcs use the next element code and add the closing
                        // type, like the circular arc.
                        if (Arc.Type != CGMArcCloseType.NONE)
                        {
                            opcode = 19;
                            points.AddLast((int)Arc.Type);
                        }
                        if (Arc.Type == CGMArcCloseType.NONE)
                        {
                            arealExt = new Byte[0];
                            fillColor = new Byte[0];
                            hatchStyle = new Byte[0];
                            fillStyle = new Byte[0];
                        }
                        Byte[] arcDescriptor = Annotation.EmitVDC(4, opcode, points.ToArray());
                        return Annotation.EmitConcatenated(new Byte[][] { fillStyle, hatchStyle, fillColor, arealExt, strokeLine, arcDescriptor });
                    }
                }
            }

            /// <summary>
            /// Entity modelling a text.
            /// </summary>
            private class CGMText : Annotation
            {
                private String text;
                private Font font;
                private Point location;
                private CGMRectangle bounds;

                /// <summary>
                /// Initialize an instance of the CGMText class.
                /// </summary>
                ///
                /// <param name="text">
                /// The text to display.
                /// </param>
                /// 
                /// <param name="fnt">
                /// The font of the text.
                /// </param>
                /// 
                /// <param name="loc">
                /// The location of the text.
                /// </param>
                /// 
                /// <param name="bndBox">
                /// The bounding rectangular region.
                /// </param>
                public CGMText(String text, Font fnt, Point loc, Color tc, CGMRectangle bndBox)
                    : base(CGMLineStyle.SOLID, CGMFillStyle.EMPTY, CGMHatchStyle.NONE)
                {
                    this.Text = text;
                    this.Font = fnt;
                    this.Location = loc;
                    this.TextColor = tc;
                    this.Bounds = bndBox;
                }

                /// <summary>Retrieves the location of the text.</summary>
                public Point Location
                {
                    set
                    {
                        this.location = value;
                    }
                    get
                    {
                        return this.location;
                    }
                }

                /// <summary>Retrieves the text to populate with.</summary>
                public String Text
                {
                    set
                    {
                        this.text = value;
                    }
                    get
                    {
                        return this.text;
                    }
                }

                /// <summary>Retrieves the font to populate with.</summary>
                public Font Font
                {
                    set
                    {
                        this.font = value;
                    }
                    get
                    {
                        return this.font;
                    }
                }

                public CGMRectangle Bounds
                {
                    set
                    {
                        this.bounds = value;
                    }
                    get
                    {
                        return this.bounds;
                    }
                }

                protected override StrokeType StrokeType
                {
                    get
                    {
                        return AvDLL.StrokeType.EDGE;
                    }
                }

                /// <summary>
                /// Retrieves the metafile data block for transmission
                /// to the native side of execution.
                /// </summary>
                ///
                /// <returns>
                /// A data block describing the text and its optional bounding box.
                /// </returns>
                public override Byte[] Data
                {
                    get
                    {
                        Byte[] fillStyle = CGMFillStyleExtension.Data(FillStyle);
                        Byte[] fillColor = new Byte[0];
                        // Text fill color is emitted only when the fill style is not empty.
                        if (FillStyle != CGMFillStyle.EMPTY)
                        {
                            fillColor = CGMColorExtension.Data(FillColor, CGMColorExtension.CGMColorType.FILL);
                        }
                        Byte[] boundaryEx = new Byte[0];
                        // A bounding box is encoded ahead of the text so it is drawn underneath.
                        if (Bounds != null)
                        {
                            boundaryEx = Bounds.Data;
                        }

                        Byte[] textAlign = Annotation.EmitVDC(5, 16, new int[]{
                            0, 1, -1, 0
                        });
                        Byte[] textFont = CGMFontExtension.Data(Font, defaultFonts);
                        Byte[] textColor = CGMColorExtension.Data(TextColor, CGMColorExtension.CGMColorType.TEXT);
                        Byte[] auxiliaryColor = CGMColorExtension.AuxiliaryData(AuxiliaryColor);
                        // The font size is cut to a whole number of points.
                        Byte[] fontSize = Annotation.EmitVDC(5, 15, new int[]{
                            (int)(Font.Size)
                        });
                        Byte[] ISO646 = Annotation.EmitStringAsBytes(this.Text);
                        Byte[] textString = Annotation.EmitConcatenated(new Byte[][]{
                            Annotation.EmitSignature(4, 4, Text.Length + 7),
                            Annotation.EmitAsVDCElement(Location.X),
                            Annotation.EmitAsVDCElement(Location.Y),
                            Annotation.EmitAsVDCElement(1),
                            new Byte[]{(Byte)((Byte)ISO646.Length)},
                            ISO646,
                            ((ISO646.Length % 2) == 0) ? (new Byte[]{0}) : (new Byte[]{})
                        });
                        return Annotation.EmitConcatenated(new Byte[][] { fillStyle, fillColor, boundaryEx, textAlign, textFont, textColor, auxiliaryColor, fontSize, textString });
                    }
                }
            }

            /// <summary>
            /// Implementation of the NativeMethods interop class.
            /// </summary>
            private class NativeMethods
            {
                /// <summary>
                /// Create annotation from a block of metafile data descriptors.
                /// </summary>
                ///
                /// <param name="avh">
                /// The player handle.
                /// </param>
                ///
                /// <param name="data">
                /// The buffer of metafile CGM descriptors.
                /// </param>
                ///
                /// <param name="datalen">
                /// The number of bytes to parse.
                /// </param>
                ///
                /// <param name="x">
                /// The X displacement.
                /// </param>
                ///
                /// <param name="y">
                /// The Y displacement.
                /// </param>
                ///
                /// <returns>
                /// A handle to the annotation requested.
                /// This may be fed into subsequent requests to modify or delete the
                /// annotation.
                /// </returns>
                [DllImport("AvDLL.dll")]
                public static extern IntPtr AVCreateAnnotation(IntPtr avh, [MarshalAs(UnmanagedType.LPArray)] byte[] data, int datalen, int x, int y);

                /// <summary>
                /// Delete an already created annotation using its origin handle.
                /// </summary>
                ///
                /// <param name="avh">
                /// The player handle.
                /// </param>
                ///
                /// <param name="annot">
                /// The origin handle of the annotation to delete.
                /// </param>
                ///
                /// <param name="bEntirely">
                /// True to delete the entire group, false to just delete
                /// this member of the group.
                /// </param>
                [DllImport("AvDLL.dll")]
                public static extern void AVDeleteAnnotation(IntPtr avh, IntPtr annot, Boolean bEntirely);

                /// <summary>
                /// Move an already created annotation using its origin handle
                /// by a relative offset.
                /// </summary>
                ///
                /// <param name="avh">
                /// The player handle.
                /// </param>
                ///
                /// <param name="annot">
                /// The handle to operate on.
                /// </param>
                ///
                /// <param name="x">
                /// X-coordinate of relative displacement.
                /// </param>
                ///
                /// <param name="y">
                /// Y-coordinate of relative displacement.
                /// </param>
                ///
                /// <param name="subseq">
                /// True to move the entire group, false to just move
                /// the annotation specified.
                /// </param>
                [DllImport("AvDLL.dll")]
                public static extern void AVMoveAnnotation(IntPtr avh, IntPtr annot, int x, int y, Boolean subseq);

                /// <summary>
                /// Modify an already existing annotation, with new data, using
                /// its origin handle.
                /// </summary>
                ///
                /// <param name="avh">
                /// The player handle.
                /// </param>
                ///
                /// <param name="annot">
                /// The handle to operate on.
                /// </param>
                ///
                /// <param name="data">
                /// The buffer of metafile CGM descriptors.
                /// </param>
                ///
                /// <param name="datalen">
                /// The number of bytes to parse.
                /// </param>
                ///
                /// <param name="subseq">
                /// True to modify the entire group, false to just modify
                /// the annotation specified.
                /// </param>
                [DllImport("AvDLL.dll")]
                public static extern void AVModifyAnnotation(IntPtr avh, IntPtr annot, [MarshalAs(UnmanagedType.LPArray)] byte[] data, int datalen, Boolean subseq);
            }

            /// <summary>
            /// Kind of poly shape.
            /// </summary>
            private enum CGMPolyType : int
            {
                /// <summary>
                /// The polyline value 0 is what the Type == 0 checks in CGMPoly.Data compare
                /// against.
                /// </summary>
                CGM_POLYLINE = 0,
                CGM_POLYGON = 1,
            }
        }
    }
}
