// Stand-in for SkiaSharp.Views.Forms.SKCanvasView and SKPaintSurfaceEventArgs: a Forms View that,
// once it has a size, paints onto a real SKSurface of that size (one pixel per unit) whenever
// InvalidateSurface is called or its size changes. The last painting is kept in Snapshot.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public SKSize CanvasSize => new SKSize((float)Math.Max(Width, 0), (float)Math.Max(Height, 0));

        public SKImage Snapshot { get; private set; }

        public void InvalidateSurface()
        {
            var width = (int)Math.Ceiling(CanvasSize.Width);
            var height = (int)Math.Ceiling(CanvasSize.Height);
            if (width <= 0 || height <= 0)
                return;

            var info = new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            using var surface = SKSurface.Create(info);
            OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
            surface.Canvas.Flush();
            var previous = Snapshot;
            Snapshot = surface.Snapshot();
            previous?.Dispose();
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
