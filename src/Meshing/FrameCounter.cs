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
                if (AverageFrameMs <= 0)
                {
                    return 0;
                }
                // Integer division truncates, so an average of 33 ms gives 30.
                return 1000 / AverageFrameMs;
            }
        }

        Stopwatch sw;
        int index;
        float[] values;

        /// <summary>
        /// valuesLength must be at least one, or EndFrame fails.
        /// </summary>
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
            // Wraps to overwrite the oldest time.
            index = (index + 1) % values.Length;
            AverageFrameMs = GetAverage();
        }

        int GetAverage()
        {
            float total = 0f;

            for (int i = 0; i < values.Length; i++)
            {
                total += values[i];
            }

            // Divides by the whole buffer length, so unfilled zero slots pull the average down
            // until the first valuesLength frames are recorded.
            return (int)total / values.Length;
        }
    }
}
