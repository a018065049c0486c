// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// one drawing object of a sheet (a picture with its image bytes, an embedded chart, a group or a
// line) with its position, size, z-order, formatting, copy/paste and selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using NetOffice.ExcelApi.Enums;
using NetOffice.OfficeApi.Enums;

namespace NetOffice.ExcelApi
{
    public class Shape : COMObject, IPastable
    {
        internal readonly Shapes shapes;
        internal Chart chart;
        internal COMObject drawingObject;
        internal List<Shape> groupItems = new List<Shape>();
        internal byte[] Image;

        internal Shape(Shapes shapes, MsoShapeType type)
        {
            this.shapes = shapes;
            Type = type;
            Parent = shapes.sheet;
            Shadow = new ShadowFormat();
            Line = new LineFormat();
        }

        public int ID { get; internal set; }
        public string Name { get; set; }
        public MsoShapeType Type { get; private set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        public string AlternativeText { get; set; } = "";
        public XlPlacement Placement { get; set; } = XlPlacement.xlMoveAndSize;
        public ShadowFormat Shadow { get; private set; }
        public LineFormat Line { get; private set; }

        /// <summary>For a picture, the cells it shows (a linked picture).</summary>
        internal string Formula { get; set; } = "";

        public MsoTriState HasChart => chart != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public Chart Chart => chart;

        /// <summary>1 for the backmost shape, Count for the frontmost.</summary>
        public int ZOrderPosition => shapes.list.IndexOf(this) + 1;

        /// <summary>The Picture of a picture, the ChartObject of a chart, else the shape itself.</summary>
        public object DrawingObject
        {
            get
            {
                // For any shape type other than a chart or a picture, this stub gives the Shape
                // itself, where Excel gives a drawing object of the shape's own kind.
                if (drawingObject == null)
                    drawingObject = chart != null ? new ChartObject(this) : Type == MsoShapeType.msoPicture ? new Picture(this) : (COMObject)this;
                return drawingObject;
            }
        }

        public GroupShapes GroupItems => Type == MsoShapeType.msoGroup ? new GroupShapes(this) : throw new InvalidOperationException("This member can only be accessed for a group.");

        public Range TopLeftCell => shapes.CellAt(Left, Top);

        public Range BottomRightCell => shapes.CellAt(Left + Width, Top + Height);

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            var list = shapes.list;
            int i = list.IndexOf(this);
            list.RemoveAt(i);
            switch (ZOrderCmd)
            {
                case MsoZOrderCmd.msoBringToFront: list.Add(this); break;
                case MsoZOrderCmd.msoSendToBack: list.Insert(0, this); break;
                case MsoZOrderCmd.msoBringForward: list.Insert(Math.Min(i + 1, list.Count), this); break;
                case MsoZOrderCmd.msoSendBackward: list.Insert(Math.Max(i - 1, 0), this); break;
            }
        }

        /// <summary>Selects the shape: the Selection becomes its Picture, its ChartArea (and ActiveChart) or the shape.</summary>
        public void Select(object Replace = null)
        {
            // The Replace argument is ignored, so the shape always replaces the current selection.
            // In Excel, passing false adds the shape to what is already selected.
            var app = shapes.sheet.App;
            app.ActiveChart = chart;
            app.Selection = chart != null ? chart.ChartArea : DrawingObject;
        }

        public void Delete()
        {
            shapes.Remove(this);
        }

        /// <summary>Puts the shape in the clipboard; Worksheet.Paste pastes a copy.</summary>
        public void Copy()
        {
            // The clipboard holds a reference to this shape, not a snapshot of it. The shape is
            // serialized only at paste time, so anything changed after Copy shows up in the pasted
            // copy. Excel's clipboard instead keeps the shape as it was when Copy was called.
            shapes.sheet.App.clipboard = this;
        }

        /// <summary>Pasted as a new shape with a new ID at the top left of the target sheet's active cell, and selected.</summary>
        void IPastable.PasteTo(Worksheet sheet)
        {
            var copy = Load(sheet.Shapes, Save());
            var cell = sheet.activeCell;
            copy.Left = (float)sheet.Shapes.ColumnLeft(cell.Column);
            copy.Top = (float)sheet.Shapes.RowTop(cell.Row);
            sheet.Shapes.Add(copy, null);
            copy.Select();
        }

        internal XElement Save()
        {
            var c = CultureInfo.InvariantCulture;
            var e = new XElement("Shape",
                new XAttribute("id", ID), new XAttribute("name", Name ?? ""), new XAttribute("type", (int)Type),
                new XAttribute("left", Left), new XAttribute("top", Top), new XAttribute("width", Width), new XAttribute("height", Height),
                new XAttribute("rotation", Rotation), new XAttribute("alt", AlternativeText ?? ""), new XAttribute("placement", (int)Placement),
                new XAttribute("formula", Formula ?? ""), new XAttribute("lineWeight", Line.Weight),
                new XAttribute("shadow", string.Join(";", new object[] { (int)Shadow.Visible, Shadow.Blur, (int)Shadow.Style, Shadow.Transparency, Shadow.OffsetX, Shadow.OffsetY }.Select(o => Convert.ToString(o, c)))));
            if (Image != null)
                e.Add(new XElement("Image", Convert.ToBase64String(Image)));
            if (chart != null)
                e.Add(chart.Save());
            e.Add(groupItems.Select(g => g.Save()));
            return e;
        }

        internal static Shape Load(Shapes shapes, XElement e)
        {
            var s = new Shape(shapes, (MsoShapeType)(int)e.Attribute("type"))
            {
                ID = (int)e.Attribute("id"), Name = (string)e.Attribute("name"),
                Left = (float)e.Attribute("left"), Top = (float)e.Attribute("top"), Width = (float)e.Attribute("width"), Height = (float)e.Attribute("height"),
                Rotation = (float)e.Attribute("rotation"), AlternativeText = (string)e.Attribute("alt"), Placement = (XlPlacement)(int)e.Attribute("placement"),
                Formula = (string)e.Attribute("formula"),
            };
            s.Line.Weight = (float)e.Attribute("lineWeight");
            var sh = ((string)e.Attribute("shadow")).Split(';').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            s.Shadow.Visible = (MsoTriState)(int)sh[0]; s.Shadow.Blur = sh[1]; s.Shadow.Style = (MsoShadowStyle)(int)sh[2];
            s.Shadow.Transparency = sh[3]; s.Shadow.OffsetX = sh[4]; s.Shadow.OffsetY = sh[5];
            var image = e.Element("Image");
            if (image != null)
                s.Image = Convert.FromBase64String(image.Value);
            var chart = e.Element("Chart");
            if (chart != null)
                s.chart = Chart.Load(s, chart);
            s.groupItems = e.Elements("Shape").Select(g => Load(shapes, g)).ToList();
            return s;
        }
    }

    public class ShadowFormat : COMObject
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
        public float Blur { get; set; }
        public MsoShadowStyle Style { get; set; } = MsoShadowStyle.msoShadowStyleOuterShadow;
        public float Transparency { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
    }

    public class LineFormat : COMObject
    {
        public float Weight { get; set; } = 0.75f;
    }

    /// <summary>The shapes of a group.</summary>
    public class GroupShapes : COMObject, IEnumerable<Shape>
    {
        private readonly Shape group;

        internal GroupShapes(Shape group)
        {
            this.group = group;
            Parent = group;
        }

        public int Count => group.groupItems.Count;

        public Shape this[object Index] => Index is int i ? group.groupItems[i - 1] : group.groupItems.First(s => s.Name == Convert.ToString(Index));

        public IEnumerator<Shape> GetEnumerator() => group.groupItems.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The drawing object of a picture shape (what Selection holds when a picture is selected).</summary>
    public class Picture : COMObject
    {
        internal readonly Shape shape;

        internal Picture(Shape shape)
        {
            this.shape = shape;
            Parent = shape.shapes.sheet;
        }

        public string Name
        {
            get { return shape.Name; }
            set { shape.Name = value; }
        }

        /// <summary>The cells a linked picture shows, e.g. "'Sheet1'!$A$1:$B$2"; empty for a plain picture.</summary>
        public string Formula
        {
            get { return shape.Formula; }
            set { shape.Formula = value; }
        }

        public ShapeRange ShapeRange => new ShapeRange(shape.shapes, new[] { shape });
    }
}
