// Stand-in for the host's preview (Rhino's display pipeline, as Grasshopper hands it over) and for
// Grasshopper's memory bitmap. The pipeline draws nothing: it records each call in Calls, which a
// host can print or check.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace Rhino.Display
{
    public class DisplayPipelineAttributes
    {
        public float PointRadius { get; set; } = 2;
    }

    /// <summary>One recorded draw call.</summary>
    public class DrawCall
    {
        public string Kind;
        public int Count;
        public BoundingBox Box = BoundingBox.Unset;
        public Point3d Point = Point3d.Unset;
        public string Text;
        public Color Colour;

        public override string ToString()
        {
            string box = Box.IsValid ? $" box {Box.Min} to {Box.Max}" : "";
            string point = Point.IsValid ? $" at {Point}" : "";
            return $"{Kind}{(Kind == "PointCloud" ? " " + Count + " points" : "")}{box}{point}{(Text == null ? "" : " text " + Text)}{(Colour.IsEmpty ? "" : " colour " + Colour.Name)}";
        }
    }

    public class DisplayPipeline
    {
        public DisplayPipelineAttributes DisplayPipelineAttributes { get; } = new DisplayPipelineAttributes();
        public List<DrawCall> Calls { get; } = new List<DrawCall>();

        public void DrawPointCloud(PointCloud cloud, float size)
        {
            Calls.Add(new DrawCall { Kind = "PointCloud", Count = cloud.Count, Box = cloud.GetBoundingBox(false) });
        }

        public void DrawBox(BoundingBox box, Color color)
        {
            Calls.Add(new DrawCall { Kind = "Box", Box = box, Colour = color });
        }

        public void DrawBox(Box box, Color color)
        {
            Calls.Add(new DrawCall { Kind = "Box", Box = box.BoundingBox, Colour = color });
        }

        public void DrawSurface(Surface surface, Color color, int wireDensity)
        {
            Calls.Add(new DrawCall { Kind = "Surface", Box = surface.GetBoundingBox(false), Colour = color });
        }

        public void DrawDot(Point3d point, string text)
        {
            Calls.Add(new DrawCall { Kind = "Dot", Point = point, Text = text });
        }
    }
}

namespace Grasshopper.Kernel
{
    public interface IGH_PreviewArgs
    {
        Rhino.Display.DisplayPipeline Display { get; }
    }

    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        public Rhino.Display.DisplayPipeline Display { get; } = new Rhino.Display.DisplayPipeline();
    }

    /// <summary>Locks a bitmap's bits, read-only, for fast pixel reads until Release.</summary>
    public class GH_MemoryBitmap
    {
        private readonly Bitmap bitmap;
        private BitmapData bits;

        public GH_MemoryBitmap(Bitmap bitmap)
        {
            this.bitmap = bitmap;
            bits = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
        }

        public Color Colour(int x, int y)
        {
            if (x < 0 || y < 0 || x >= bitmap.Width || y >= bitmap.Height) { throw new ArgumentOutOfRangeException(nameof(x)); }
            // 24 or 32 bits per pixel, laid out as blue, green, red (and alpha).
            int size = Image.GetPixelFormatSize(bits.PixelFormat) / 8, at = y * bits.Stride + x * size;
            Func<int, byte> read = i => Marshal.ReadByte(bits.Scan0, at + i);
            return Color.FromArgb(size == 4 ? read(3) : 255, read(2), read(1), read(0));
        }

        /// <summary>Unlocks the bits; nothing was written, so apply has nothing to write back. Harmless twice.</summary>
        public void Release(bool apply)
        {
            if (bits == null) { return; }
            bitmap.UnlockBits(bits);
            bits = null;
        }
    }
}
