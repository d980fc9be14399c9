// Stand-in for the Intel RealSense SDK's .NET wrapper: frames, framesets, custom processing blocks
// and the point cloud with its texture coordinates. Axes as in the SDK: x right, y down, z forward,
// in metres; a depth unit is 0.001 m. Depth and colour share one origin and one orientation.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Intel.RealSense
{
    /// <summary>Pinhole optics: focal lengths and principal point, in pixels.</summary>
    internal struct Optics
    {
        public float Fx, Fy, Ppx, Ppy;

        /// <summary>Focal length from the width and horizontal field of view, the same in y, centred.</summary>
        public static Optics FromFov(int width, int height, double degrees)
        {
            float f = (float)(width / 2.0 / Math.Tan(degrees * Math.PI / 360));
            return new Optics { Fx = f, Fy = f, Ppx = width / 2f, Ppy = height / 2f };
        }

        public Optics Scaled(float factor)
        {
            return new Optics { Fx = Fx * factor, Fy = Fy * factor, Ppx = Ppx * factor, Ppy = Ppy * factor };
        }
    }

    public class Frame : IDisposable
    {
        public T As<T>() where T : Frame
        {
            return (T)this;
        }

        public Frame ApplyFilter(ProcessingBlock block)
        {
            return block.Process(this);
        }

        public virtual void Dispose()
        {
        }
    }

    public class VideoFrame : Frame
    {
        internal readonly Array Buffer;
        internal readonly Optics Optics;
        private GCHandle pinned;

        internal VideoFrame(int width, int height, int stride, Array buffer, Optics optics)
        {
            Width = width;
            Height = height;
            Stride = stride;
            Buffer = buffer;
            Optics = optics;
        }

        public int Width { get; }
        public int Height { get; }
        public int Stride { get; }

        /// <summary>
        /// The frame's memory. As with the SDK's frame pool, it stays readable after the frame is
        /// disposed; it is released only once nothing holds the frame.
        /// </summary>
        public IntPtr Data
        {
            get
            {
                if (!pinned.IsAllocated) { pinned = GCHandle.Alloc(Buffer, GCHandleType.Pinned); }
                return pinned.AddrOfPinnedObject();
            }
        }

        ~VideoFrame()
        {
            if (pinned.IsAllocated) { pinned.Free(); }
        }
    }

    public class DepthFrame : VideoFrame
    {
        internal DepthFrame(int width, int height, ushort[] depth, Optics optics)
          : base(width, height, width * 2, depth, optics)
        {
            Depth = depth;
        }

        internal ushort[] Depth { get; }
    }

    public class FrameSet : Frame
    {
        internal readonly FramesReleaser Releaser = new FramesReleaser();

        internal FrameSet(DepthFrame depth, VideoFrame color)
        {
            DepthFrame = depth;
            ColorFrame = color;
        }

        public DepthFrame DepthFrame { get; }
        public VideoFrame ColorFrame { get; }

        public override void Dispose()
        {
            Releaser.Dispose();
        }
    }

    public class FramesReleaser : IDisposable
    {
        private readonly List<IDisposable> disposables = new List<IDisposable>();

        internal void Add(IDisposable item)
        {
            disposables.Add(item);
        }

        public void Dispose()
        {
            disposables.ForEach(d => d.Dispose());
            disposables.Clear();
        }
    }

    public static class DisposeExtensions
    {
        public static T DisposeWith<T>(this T item, FramesReleaser releaser) where T : IDisposable
        {
            releaser.Add(item);
            return item;
        }

        public static T DisposeWith<T>(this T item, FrameSet frameset) where T : IDisposable
        {
            return item.DisposeWith(frameset.Releaser);
        }
    }

    public delegate void FrameProcessorCallback(Frame frame, FrameSource source);

    public delegate void FrameCallback(Frame frame);

    public class FrameSource
    {
        internal FrameCallback Callback;

        public void FrameReady(Frame frame)
        {
            Callback?.Invoke(frame);
        }
    }

    /// <summary>Process calls the block's function at once; FrameReady hands on to Start's callback.</summary>
    public class CustomProcessingBlock : IDisposable
    {
        private readonly FrameProcessorCallback processor;
        private readonly FrameSource source = new FrameSource();

        public CustomProcessingBlock(FrameProcessorCallback processor)
        {
            this.processor = processor;
        }

        public void Start(FrameCallback callback)
        {
            source.Callback = callback;
        }

        public void Process(Frame frame)
        {
            processor(frame, source);
        }

        public void Dispose()
        {
        }
    }

    public class Points : Frame
    {
        private readonly float[] vertices, textureCoords;

        internal Points(float[] vertices, float[] textureCoords)
        {
            this.vertices = vertices;
            this.textureCoords = textureCoords;
        }

        public int Count { get { return vertices.Length / 3; } }

        /// <summary>Copies x, y, z per point into an array of any struct of three floats.</summary>
        public void CopyVertices<T>(T[] array) where T : struct
        {
            Copy(vertices, array);
        }

        /// <summary>Copies u, v per point into an array of any struct of two floats.</summary>
        public void CopyTextureCoords<T>(T[] array) where T : struct
        {
            Copy(textureCoords, array);
        }

        private static void Copy<T>(float[] source, T[] array) where T : struct
        {
            GCHandle handle = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                Marshal.Copy(source, 0, handle.AddrOfPinnedObject(), Math.Min(source.Length, array.Length * Marshal.SizeOf(typeof(T)) / sizeof(float)));
            }
            finally
            {
                handle.Free();
            }
        }
    }

    /// <summary>
    /// Deprojects each depth pixel with the depth frame's optics (no depth gives 0,0,0), and projects
    /// each vertex into the mapped colour frame; texture coordinates outside 0..1 fall outside it.
    /// </summary>
    public class PointCloud : IDisposable
    {
        private VideoFrame texture;

        public void MapTexture(VideoFrame color)
        {
            texture = color;
        }

        public Frame Process(Frame frame)
        {
            var depth = (DepthFrame)frame;
            Optics o = depth.Optics;
            int count = depth.Width * depth.Height;
            var vertices = new float[count * 3];
            var coords = new float[count * 2];
            for (int i = 0; i < count; i++)
            {
                float z = depth.Depth[i] * 0.001f;
                if (z == 0) { continue; }
                float x = (i % depth.Width + 0.5f - o.Ppx) / o.Fx * z, y = (i / depth.Width + 0.5f - o.Ppy) / o.Fy * z;
                vertices[3 * i] = x;
                vertices[3 * i + 1] = y;
                vertices[3 * i + 2] = z;
                if (texture != null)
                {
                    Optics c = texture.Optics;
                    coords[2 * i] = (x / z * c.Fx + c.Ppx) / texture.Width;
                    coords[2 * i + 1] = (y / z * c.Fy + c.Ppy) / texture.Height;
                }
            }
            return new Points(vertices, coords);
        }

        public void Dispose()
        {
        }
    }
}
