/*
 * Times each frame with a stopwatch between StartFrame and EndFrame, keeping recent durations in a
 * ring buffer whose average drives Fps.
 */
using System.Diagnostics;

namespace App.Meshing
{
    public class FrameCounter
    {
        public int AverageFrameMs;

        public int Fps
        {
            get
            {
                // Returns zero before any frame ends or when frames average under a millisecond,
                // avoiding division by zero.
                if (AverageFrameMs <= 0)
                {
                    return 0;
                }
                return 1000 / AverageFrameMs;
            }
        }

        Stopwatch sw;
        int index;
        int count;
        float[] values;

        public FrameCounter(int valuesLength = 50)
        {
            sw = new Stopwatch();
            values = new float[valuesLength];
        }

        public void StartFrame()
        {
            sw.Restart();
        }

        public void EndFrame()
        {
            values[index] = sw.ElapsedMilliseconds;
            // Wraps so the newest duration overwrites the oldest once full.
            index = (index + 1) % values.Length;
            count = System.Math.Min(count + 1, values.Length);
            // Frames of 16 and 17 ms give 33 / 2 = 16, so Fps reads 62.
            AverageFrameMs = GetAverage();
        }

        int GetAverage()
        {
            float total = 0f;

            for (int i = 0; i < values.Length; i++)
            {
                total += values[i];
            }

            // Unfilled slots are zero, so the total is divided by the frames recorded so far.
            return (int)total / count;
        }
    }
}
