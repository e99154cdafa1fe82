// Stand-in for the Blend drawing library (Microsoft.Expression.Drawing): RegularPolygon, a Shape
// that draws a regular polygon inside its bounds.
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]

namespace Microsoft.Expression.Shapes
{
    /// <summary>
    /// The corner count is fixed at six in this stub, unlike Blend's RegularPolygon, whose
    /// PointCount is a settable dependency property with default six, and which also has an
    /// InnerRadius for star shapes.
    /// </summary>
    public class RegularPolygon : Shape
    {
        // Number of corners.
        private const int PointCount = 6;

        protected override Geometry DefiningGeometry
        {
            get
            {
                int count = PointCount;
                double half = StrokeThickness / 2;
                double rx = Math.Max(0, ActualWidth / 2 - half);
                double ry = Math.Max(0, ActualHeight / 2 - half);
                Point center = new Point(ActualWidth / 2, ActualHeight / 2);

                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    for (int i = 0; i < count; i++)
                    {
                        // The first corner points straight up.
                        double angle = 2 * Math.PI * i / count - Math.PI / 2;
                        Point point = new Point(center.X + rx * Math.Cos(angle), center.Y + ry * Math.Sin(angle));
                        if (i == 0)
                            context.BeginFigure(point, true, true);
                        else
                            context.LineTo(point, true, true);
                    }
                }
                geometry.Freeze();
                return geometry;
            }
        }

        // The polygon fills whatever size the layout gives it.
        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Pen pen = Stroke == null ? null : new Pen(Stroke, StrokeThickness);
            drawingContext.DrawGeometry(Fill, pen, DefiningGeometry);
        }
    }
}
