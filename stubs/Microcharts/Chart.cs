// Stand-in for Microcharts.Chart and InvalidatedWeakEventHandler: the chart base. Draw clears to
// the background colour and lets the chart type paint its entries inside the margin, between
// MinValue and MaxValue (widened to take in every entry). Changing a property invalidates the
// chart, and observers registered with ObserveInvalidate repaint. IsAnimated is kept, but the
// chart is always drawn in its final state.
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    public abstract class Chart
    {
        const float LabelTextSize = 16;

        IEnumerable<ChartEntry> _entries = Array.Empty<ChartEntry>();
        float? _minValue;
        float? _maxValue;
        float _margin = 20;
        bool _isAnimated = true;
        SKColor _backgroundColor = SKColors.White;
        PointMode _pointMode = PointMode.Circle;
        float _pointSize = 14;

        public event EventHandler Invalidated;

        public IEnumerable<ChartEntry> Entries { get => _entries; set => Set(ref _entries, value ?? Array.Empty<ChartEntry>()); }

        public float MinValue
        {
            get
            {
                var values = _entries.Select(e => e.Value).ToList();
                if (values.Count == 0)
                    return _minValue ?? 0;
                return Math.Min(_minValue ?? values.Min(), values.Min());
            }
            set => Set(ref _minValue, value);
        }

        public float MaxValue
        {
            get
            {
                var values = _entries.Select(e => e.Value).ToList();
                if (values.Count == 0)
                    return _maxValue ?? 0;
                return Math.Max(_maxValue ?? values.Max(), values.Max());
            }
            set => Set(ref _maxValue, value);
        }

        public float Margin { get => _margin; set => Set(ref _margin, value); }

        public bool IsAnimated { get => _isAnimated; set => Set(ref _isAnimated, value); }

        public SKColor BackgroundColor { get => _backgroundColor; set => Set(ref _backgroundColor, value); }

        public PointMode PointMode { get => _pointMode; set => Set(ref _pointMode, value); }

        public float PointSize { get => _pointSize; set => Set(ref _pointSize, value); }

        public void Draw(SKCanvas canvas, int width, int height)
        {
            canvas.Clear(BackgroundColor);
            var entries = _entries.ToList();
            if (entries.Count == 0)
                return;
            DrawContent(canvas, width, height, entries);
        }

        public abstract void DrawContent(SKCanvas canvas, int width, int height, IReadOnlyList<ChartEntry> entries);

        public InvalidatedWeakEventHandler<TTarget> ObserveInvalidate<TTarget>(TTarget target, Action<TTarget> onInvalidate)
            where TTarget : class =>
            new InvalidatedWeakEventHandler<TTarget>(this, target, onInvalidate);

        protected void Invalidate() => Invalidated?.Invoke(this, EventArgs.Empty);

        protected void Set<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            Invalidate();
        }

        // The area left for the entries once the margin and the label rows are taken off, and the
        // point of each entry in it: x spread evenly, y from MaxValue (top) to MinValue (bottom).
        protected SKRect ContentArea(int width, int height, IReadOnlyList<ChartEntry> entries)
        {
            var valueRow = entries.Any(e => !string.IsNullOrEmpty(e.ValueLabel)) ? LabelTextSize + Margin / 2 : 0;
            var labelRow = entries.Any(e => !string.IsNullOrEmpty(e.Label)) ? LabelTextSize + Margin / 2 : 0;
            var inset = Math.Max(Margin, PointMode == PointMode.None ? 0 : PointSize / 2);
            return new SKRect(inset, inset + valueRow, Math.Max(inset, width - inset), Math.Max(inset + valueRow, height - inset - labelRow));
        }

        // With centred, each entry sits in the middle of its own equal slot (for bars).
        protected SKPoint[] Points(SKRect area, IReadOnlyList<ChartEntry> entries, bool centred = false)
        {
            float X(int i) => centred || entries.Count == 1
                ? area.Left + (i + 0.5f) * area.Width / entries.Count
                : area.Left + i * area.Width / (entries.Count - 1);
            return entries.Select((e, i) => new SKPoint(X(i), ValueToY(area, e.Value))).ToArray();
        }

        protected float ValueToY(SKRect area, float value)
        {
            var range = MaxValue - MinValue;
            return range > 0 ? area.Bottom - (value - MinValue) / range * area.Height : area.MidY;
        }

        protected void DrawPoints(SKCanvas canvas, SKPoint[] points, IReadOnlyList<ChartEntry> entries)
        {
            if (PointMode == PointMode.None || PointSize <= 0)
                return;
            using var paint = new SKPaint { Style = SKPaintStyle.Fill, IsAntialias = true };
            for (var i = 0; i < points.Length; i++)
            {
                paint.Color = entries[i].Color;
                if (PointMode == PointMode.Circle)
                    canvas.DrawCircle(points[i], PointSize / 2, paint);
                else
                    canvas.DrawRect(SKRect.Create(points[i].X - PointSize / 2, points[i].Y - PointSize / 2, PointSize, PointSize), paint);
            }
        }

        // Value labels above the entries, labels along the bottom.
        protected void DrawLabels(SKCanvas canvas, SKRect area, SKPoint[] points, IReadOnlyList<ChartEntry> entries)
        {
            using var font = new SKFont { Size = LabelTextSize };
            using var paint = new SKPaint { IsAntialias = true };
            for (var i = 0; i < points.Length; i++)
            {
                if (!string.IsNullOrEmpty(entries[i].ValueLabel))
                {
                    paint.Color = entries[i].Color;
                    DrawText(canvas, entries[i].ValueLabel, points[i].X, Math.Min(points[i].Y, area.Top) - Margin / 2 - (PointMode == PointMode.None ? 0 : PointSize / 2), font, paint);
                }
                if (!string.IsNullOrEmpty(entries[i].Label))
                {
                    paint.Color = entries[i].TextColor;
                    DrawText(canvas, entries[i].Label, points[i].X, area.Bottom + Margin / 2 + LabelTextSize, font, paint);
                }
            }
        }

        void DrawText(SKCanvas canvas, string text, float x, float y, SKFont font, SKPaint paint)
        {
            canvas.DrawText(text, x, y, SKTextAlign.Center, font, paint);
        }
    }

    public class InvalidatedWeakEventHandler<TTarget> : IDisposable
        where TTarget : class
    {
        readonly Chart _source;
        readonly WeakReference<TTarget> _target;
        readonly Action<TTarget> _onInvalidate;

        public InvalidatedWeakEventHandler(Chart source, TTarget target, Action<TTarget> onInvalidate)
        {
            _source = source;
            _target = new WeakReference<TTarget>(target);
            _onInvalidate = onInvalidate;
            _source.Invalidated += OnInvalidated;
        }

        public void Dispose() => _source.Invalidated -= OnInvalidated;

        void OnInvalidated(object sender, EventArgs e)
        {
            if (_target.TryGetTarget(out var target))
                _onInvalidate(target);
            else
                Dispose();
        }
    }
}
