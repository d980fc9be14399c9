using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Meshing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The capture component placed in a Grasshopper document and solved by the host stand-in, on
    /// the sample scenes: camera 1 sees a wall at 1 m and a box at 0.6 m, camera 2 a floor slanting
    /// from 0.8 m to 2.4 m. Menu choices are made by clicking the items that AppendMenuItems builds.
    /// </summary>
    public class CaptureTests : IDisposable
    {
        static readonly string scenes = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scenes");
        readonly GH_Document doc = new GH_Document();

        public CaptureTests()
        {
            Environment.SetEnvironmentVariable("REALSENSE_SCENES", scenes);
            RhinoDoc.Open(new RhinoDoc { ModelUnitSystem = UnitSystem.Millimeters });
            Grasshopper.Instances.ActiveCanvas.Document = doc;
        }

        public void Dispose()
        {
            foreach (GH_Component component in doc.Objects.OfType<GH_Component>().ToList()) { doc.RemoveObject(component, false); }
        }

        CaptureComponent Place(params object[] inputs)
        {
            var capture = new CaptureComponent();
            for (int i = 0; i < inputs.Length; i++)
            {
                if (inputs[i] != null) { capture.Params.Input[i].AddSource(new GH_Param("Input", "Input", "Input") { Data = inputs[i] }); }
            }
            doc.AddObject(capture, false);
            return capture;
        }

        static GH_BooleanToggle Toggle(CaptureComponent capture, int input)
        {
            return (GH_BooleanToggle)capture.Params.Input[input].Sources[0];
        }

        /// <summary>Solves once per frame; the first solve with the stream on only starts it.</summary>
        static PointCloud Frames(CaptureComponent capture, int frames)
        {
            if (!Toggle(capture, 9).Value) { Toggle(capture, 9).Value = true; }
            for (int i = 0; i < frames; i++) { capture.ExpireSolution(true); }
            return (PointCloud)capture.Params.Output[0].Data;
        }

        /// <summary>
        /// The items after the first separator: camera, depth profile, colour profile, decimation,
        /// spatial, its magnitude, temporal, persistency, hole filling, its method, colorize, crop.
        /// </summary>
        static List<ToolStripMenuItem> Menu(CaptureComponent capture)
        {
            var menu = new ContextMenuStrip();
            capture.AppendMenuItems(menu);
            return menu.Items.Cast<ToolStripItem>().SkipWhile(i => !(i is ToolStripSeparator)).OfType<ToolStripMenuItem>().ToList();
        }

        static void Click(CaptureComponent capture, int item, int subItem = -1)
        {
            ToolStripMenuItem menuItem = Menu(capture)[item];
            (subItem < 0 ? menuItem : menuItem.DropDownItems[subItem]).PerformClick();
        }

        /// <summary>The distance of each output point from the camera, along the output plane's normal.</summary>
        static double[] Depths(CaptureComponent capture)
        {
            var plane = (Plane)capture.Params.Output[1].Data;
            return ((PointCloud)capture.Params.Output[0].Data).GetPoints().Select(p => (p - plane.Origin) * plane.Normal).ToArray();
        }

        [Fact]
        public void WithoutCameraARemarkAndTheOnlyMenuItemLooksAgain()
        {
            Environment.SetEnvironmentVariable("REALSENSE_SCENES", Path.Combine(scenes, "none"));
            CaptureComponent capture = Place();

            Assert.Single(capture.RuntimeMessages(GH_RuntimeMessageLevel.Remark));
            Assert.All(capture.Params.Input.Skip(2).Take(6), p => Assert.IsType<GH_NumberSlider>(p.Sources.Single()));
            Assert.All(capture.Params.Input.Skip(8), p => Assert.False(Assert.IsType<GH_BooleanToggle>(p.Sources.Single()).Value));
            // The far-depth slider holds 2 m in the document's millimetres.
            Assert.Equal(2000m, capture.Params.Input[3].Sources[0].Data);
            var menu = new ContextMenuStrip();
            capture.AppendMenuItems(menu);
            Assert.Single(menu.Items);

            Environment.SetEnvironmentVariable("REALSENSE_SCENES", scenes);
            ((ToolStripMenuItem)menu.Items[0]).PerformClick();
            Assert.Equal(2, Menu(capture)[0].DropDownItems.Count);
        }

        [Fact]
        public void ChosenCameraAndProfileStreamWhenStreamingStarts()
        {
            CaptureComponent capture = Place();
            List<ToolStripMenuItem> menu = Menu(capture);
            // Z16 depth and Bgr8 colour only, by frame rate; the recorded size at 30 fps is the default.
            Assert.Equal(new[] { false, false, true, false }, menu[1].DropDownItems.Cast<ToolStripMenuItem>().Select(i => i.Checked));
            Assert.Equal(4, menu[2].DropDownItems.Count);

            Click(capture, 0, 1);
            Click(capture, 1, 3);
            Frames(capture, 1);
            double[] depths = Depths(capture);

            // Camera 2's floor reaches past 1.5 m; camera 1 sees nothing beyond 1 m. Half of the
            // recorded size, decimated by two, leaves 16 x 12 pixels at most.
            Assert.InRange(depths.Max(), 1500, 2000);
            Assert.InRange(depths.Length, 100, 16 * 12);
            Assert.False(Menu(capture)[0].Enabled);
        }

        [Fact]
        public void StreamGivesACloudInDocumentUnitsOnTheBasePlaneWithinTheDepthRange()
        {
            var plane = new Plane(new Point3d(100, 200, 300), Vector3d.XAxis, Vector3d.YAxis);
            CaptureComponent capture = Place(plane);
            ((GH_NumberSlider)capture.Params.Input[2].Sources[0]).SetSliderValue(700);
            Toggle(capture, 8).Value = true;

            Frames(capture, 1);
            double[] depths = Depths(capture);

            // The box at 0.6 m is nearer than the range; the wall stays at 1000 mm. Two holes of 2 x 2
            // and the box's 8 x 8 pixels are missing from the 32 x 24 decimated frame.
            Assert.Equal(32 * 24 - 2 * 4 - 8 * 8, depths.Length);
            Assert.All(depths, d => Assert.Equal(1000, d, 1));
            Assert.Equal(plane, capture.Params.Output[1].Data);
            // Auto refresh keeps scheduling solutions while streaming.
            Assert.Equal(3, doc.RunScheduledSolutions(3));

            // A stream that can't start, here on a busy camera, says so and starts on a later solve.
            CaptureComponent second = Place();
            Assert.Empty(Frames(second, 1));
            Assert.Single(second.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Toggle(capture, 9).Value = false;
            capture.ExpireSolution(true);
            Assert.NotEmpty(Frames(second, 2));
        }

        [Fact]
        public void ClippingBoxKeepsOnlyThePointsInsideIt()
        {
            var box = new Box(Plane.WorldXY, new Interval(-200, 200), new Interval(-1100, -500), new Interval(-100, 100));
            CaptureComponent capture = Place(null, box);

            Point3d[] points = Frames(capture, 1).GetPoints();

            Assert.NotEmpty(points);
            Assert.All(points, p => Assert.True(box.Contains(p)));
            Assert.Contains(points, p => p.Y > -700);
        }

        [Fact]
        public void FiltersFromTheMenuChangeTheCloud()
        {
            CaptureComponent capture = Place();
            // Persist indefinitely: the hole that only the second depth frame has stays filled.
            Click(capture, 7, 8);
            int first = Frames(capture, 1).Count;
            Assert.Equal(first, Frames(capture, 1).Count);
            // Disabled: the same hole shows in the next second frame.
            Click(capture, 7, 0);
            Assert.Equal(first, Frames(capture, 1).Count);
            Assert.Equal(first - 4, Frames(capture, 1).Count);

            Click(capture, 8);
            Assert.Equal(32 * 24, Frames(capture, 1).Count);

            Click(capture, 3, 0);
            Assert.InRange(Frames(capture, 1).Count, 32 * 24 + 1, 64 * 48);
        }

        [Fact]
        public void SpatialFilterSmoothsTheSlantWithinTheInputsDelta()
        {
            CaptureComponent capture = Place();
            Click(capture, 0, 1);
            Click(capture, 3, 0);
            ((GH_NumberSlider)capture.Params.Input[5].Sources[0]).SetSliderValue(50);
            Frames(capture, 1);
            double plain = Depths(capture).Average();

            Click(capture, 4);
            Frames(capture, 1);

            // Camera 2's floor deepens by 25 mm a pixel along each row, within the delta of 50, so
            // smoothing draws each depth towards the nearer one before it.
            Assert.InRange(Depths(capture).Average(), plain - 100, plain - 10);
        }

        [Fact]
        public void ColourComesFromTheColourFrameAndCropDropsPointsOutsideIt()
        {
            CaptureComponent capture = Place();
            Assert.False(Menu(capture)[11].Enabled);
            Click(capture, 10);
            Color[] colours = Frames(capture, 1).GetColors();

            // Camera 1's colour image has blue 200 everywhere; points outside its view are orange.
            Assert.Contains(colours, c => c.ToArgb() == Color.DarkOrange.ToArgb());
            Assert.All(colours.Where(c => c.ToArgb() != Color.DarkOrange.ToArgb()), c => Assert.Equal(200, c.B));

            Click(capture, 11);
            PointCloud cropped = Frames(capture, 1);
            Assert.InRange(cropped.Count, 1, colours.Length - 1);
            Assert.DoesNotContain(cropped.GetColors(), c => c.ToArgb() == Color.DarkOrange.ToArgb());
        }

        [Fact]
        public void PreviewDrawsCloudMarkerAndDepthPlanesInsideTheClippingBox()
        {
            CaptureComponent capture = Place();
            PointCloud cloud = Frames(capture, 1);
            var args = new GH_PreviewArgs();

            capture.DrawViewportWires(args);
            BoundingBox clip = capture.ClippingBox;

            var calls = args.Display.Calls;
            Assert.Equal(cloud.Count, calls.Single(c => c.Kind == "PointCloud").Count);
            Assert.Equal(3, calls.Count(c => c.Kind == "Surface"));
            Point3d[] dots = calls.Where(c => c.Kind == "Dot").Select(c => c.Point).ToArray();
            Assert.Equal(new[] { 25.0, -300, -2000 }, dots.Select(p => Math.Round(p.Y, 3)));
            Assert.All(calls.Where(c => c.Box.IsValid), c => Assert.True(clip.Contains(c.Box.Min) && clip.Contains(c.Box.Max)));
        }

        [Fact]
        public void UnitChangeOrNewDocumentRescalesAndSolvesAgain()
        {
            RhinoDoc.ActiveDoc.ModelUnitSystem = UnitSystem.Meters;
            CaptureComponent capture = Place(null, null, 0.1, 16.0);
            Frames(capture, 1);
            double metres = Depths(capture).Max();
            doc.RunScheduledSolutions(10);

            RhinoDoc.ActiveDoc.ModelUnitSystem = UnitSystem.Feet;
            Assert.Equal(1, doc.RunScheduledSolutions(10));
            double feet = Depths(capture).Max();
            Assert.Equal(metres / 0.3048, feet, 3);

            RhinoDoc.Open(new RhinoDoc { ModelUnitSystem = UnitSystem.Millimeters });
            Assert.Equal(1, doc.RunScheduledSolutions(10));
            var args = new GH_PreviewArgs();
            capture.DrawViewportWires(args);
            Assert.Equal(50, args.Display.Calls.First(c => c.Kind == "Box" && c.Colour == Color.OrangeRed).Box.Diagonal.X, 3);
        }

        [Fact]
        public void RemovingStopsTheStreamAndUnhooksTheEvents()
        {
            CaptureComponent capture = Place();
            Frames(capture, 1);
            doc.RunScheduledSolutions(10);

            doc.RemoveObject(capture, false);
            RhinoDoc.ActiveDoc.ModelUnitSystem = UnitSystem.Meters;
            Assert.Equal(0, doc.RunScheduledSolutions(10));

            // The camera is free again for another component.
            Assert.NotEmpty(Frames(Place(), 1));
        }
    }
}
