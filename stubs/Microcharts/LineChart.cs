// Stand-in for Microcharts.LineChart: the entries joined by a straight or spline line in the
// entries' colours, the area under it filled at LineAreaAlpha, then the points and labels.
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts
{
    public class LineChart : Chart
    {
        LineMode _lineMode = LineMode.Spline;
        float _lineSize = 3;
        byte _lineAreaAlpha = 32;

        public LineMode LineMode { get => _lineMode; set => Set(ref _lineMode, value); }

        public float LineSize { get => _lineSize; set => Set(ref _lineSize, value); }

        public byte LineAreaAlpha { get => _lineAreaAlpha; set => Set(ref _lineAreaAlpha, value); }

        public override void DrawContent(SKCanvas canvas, int width, int height, IReadOnlyList<ChartEntry> entries)
        {
            var area = ContentArea(width, height, entries);
            var points = Points(area, entries);

            if (LineMode != LineMode.None && points.Length > 1)
            {
                using var line = BuildLine(points);
                using var shader = Gradient(area, entries, 255);
                if (LineAreaAlpha > 0)
                {
                    using var fill = new SKPath(line);
                    fill.LineTo(points[points.Length - 1].X, area.Bottom);
                    fill.LineTo(points[0].X, area.Bottom);
                    fill.Close();
                    using var areaShader = Gradient(area, entries, LineAreaAlpha);
                    using var areaPaint = new SKPaint { Style = SKPaintStyle.Fill, IsAntialias = true, Shader = areaShader };
                    canvas.DrawPath(fill, areaPaint);
                }
                using var paint = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = LineSize, IsAntialias = true, Shader = shader, StrokeCap = SKStrokeCap.Round };
                canvas.DrawPath(line, paint);
            }

            DrawPoints(canvas, points, entries);
            DrawLabels(canvas, area, points, entries);
        }

        SKPath BuildLine(SKPoint[] points)
        {
            var path = new SKPath();
            path.MoveTo(points[0]);
            for (var i = 1; i < points.Length; i++)
            {
                if (LineMode == LineMode.Spline)
                {
                    // Horizontal control points halfway between neighbours give a smooth curve
                    // that passes through every point.
                    var midX = (points[i - 1].X + points[i].X) / 2;
                    path.CubicTo(midX, points[i - 1].Y, midX, points[i].Y, points[i].X, points[i].Y);
                }
                else
                {
                    path.LineTo(points[i]);
                }
            }
            return path;
        }

        static SKShader Gradient(SKRect area, IReadOnlyList<ChartEntry> entries, byte alpha)
        {
            var colors = new SKColor[entries.Count];
            var positions = new float[entries.Count];
            for (var i = 0; i < entries.Count; i++)
            {
                colors[i] = entries[i].Color.WithAlpha(alpha);
                positions[i] = entries.Count > 1 ? (float)i / (entries.Count - 1) : 0;
            }
            if (entries.Count == 1)
                return SKShader.CreateColor(colors[0]);
            return SKShader.CreateLinearGradient(new SKPoint(area.Left, 0), new SKPoint(area.Right, 0), colors, positions, SKShaderTileMode.Clamp);
        }
    }
}
