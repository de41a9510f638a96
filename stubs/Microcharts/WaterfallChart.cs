// Stand-in for Microcharts.WaterfallChart: one bar per entry, in its colour, running from the
// previous entry's value (the first from MinValue) to its own, then the points and labels.
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts
{
    public class WaterfallChart : Chart
    {
        public override void DrawContent(SKCanvas canvas, int width, int height, IReadOnlyList<ChartEntry> entries)
        {
            var area = ContentArea(width, height, entries);
            var points = Points(area, entries, true);
            var barWidth = Math.Max(1, area.Width / entries.Count - Margin / 2);

            using var paint = new SKPaint { Style = SKPaintStyle.Fill, IsAntialias = true };
            for (var i = 0; i < points.Length; i++)
            {
                var from = i == 0 ? ValueToY(area, MinValue) : points[i - 1].Y;
                var top = Math.Min(from, points[i].Y);
                var bottom = Math.Max(from, points[i].Y);
                paint.Color = entries[i].Color;
                canvas.DrawRect(new SKRect(points[i].X - barWidth / 2, top, points[i].X + barWidth / 2, Math.Max(bottom, top + 1)), paint);
            }

            DrawPoints(canvas, points, entries);
            DrawLabels(canvas, area, points, entries);
        }
    }
}
