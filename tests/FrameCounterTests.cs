/*
 * Checks that the counter turns start and end pairs into an average frame time and a frame rate.
 */
using System.Threading;
using App.Meshing;
using Xunit;

namespace App.Tests
{
    public class FrameCounterTests
    {
        [Fact]
        public void AveragesTheFramesRecordedSoFar()
        {
            var counter = new FrameCounter();
            for (int i = 0; i < 2; i++)
            {
                counter.StartFrame();
                Thread.Sleep(25);
                counter.EndFrame();
            }

            // Two 25 ms frames average at least 20 ms; the wide upper bounds absorb scheduler
            // delays.
            Assert.InRange(counter.AverageFrameMs, 20, 1000);
            Assert.InRange(counter.Fps, 1, 50);
        }
    }
}
