/*
 * Streams depth and color from an Intel RealSense camera into a Grasshopper component that outputs
 * a Rhino point cloud placed on a chosen base plane. When the component is added to a document, it
 * finds connected cameras and picks a device with its default depth and color profiles. The
 * context menu switches device, profiles and filter settings, all kept in fields. While the stream
 * input is true, the first solve starts a pipeline; each later solve waits for a frame set and
 * pushes it through a processing block, where ApplyFilters runs the depth filters and
 * BuildPointCloud turns the result into a new cloud that the solve outputs. With auto refresh on,
 * every solve schedules the next, so frames keep arriving until streaming is turned off, which
 * stops and drops the pipeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Grasshopper;
using Grasshopper.Kernel;

using Rhino;
using Rhino.Geometry;

using Intel.RealSense;

using App.Text;


namespace App.Meshing
{
    /// <summary>
    /// Fields hold both the user's settings and the live camera objects; filter settings are read
    /// again for every frame, while device and profile fields only take effect when a pipeline is
    /// started.
    /// </summary>
    public class CaptureComponent : GH_Component
    {
        /// <summary>
        /// Created on the first device discovery and disposed, then set to null, when the component
        /// leaves the document, so adding it again creates a fresh one.
        /// </summary>
        private Context context;
        /// <summary>
        /// Null whenever no stream runs; SolveInstance uses null to tell a first streaming solve,
        /// which starts the pipeline, from later ones, which read frames.
        /// </summary>
        private Pipeline pipeline = null;
        private PipelineProfile pipelineProfile = null;
        /// <summary>
        /// Replaced with a new Config on each pipeline start, so settings from an earlier device or
        /// profile do not carry over.
        /// </summary>
        private Config config = new Config();

        /// <summary>
        /// Copied from input 9 on each solve; the context menu disables device and profile choices
        /// while it is true.
        /// </summary>
        private bool isStreaming = false;
        /// <summary>
        /// Copied from input 8; when true each solve schedules another solve, which keeps frames
        /// flowing.
        /// </summary>
        private bool autoRefresh = false;
        private Device[] devices = null;
        /// <summary>
        /// Index into devices for the chosen camera; it is kept when devices are queried again, so
        /// rediscovery tries the same slot first.
        /// </summary>
        private int deviceIndex = 0;
        private Device device = null;
        /// <summary>
        /// SelectDevice takes the device's first sensor as the depth sensor and its second as the
        /// color sensor.
        /// </summary>
        private Sensor depthSensor = null;
        private Sensor colorSensor = null;
        /// <summary>
        /// Only Z16 depth and Bgr8 color profiles are kept, sorted by rising frame rate, matching
        /// the formats requested when the pipeline starts; the index fields point into these
        /// arrays.
        /// </summary>
        private VideoStreamProfile[] depthProfiles = null;
        private VideoStreamProfile[] colorProfiles = null;
        /// <summary>
        /// Set to the device's default profile by SelectDevice, or left as they were when no
        /// profile is marked default; a change only applies when the next pipeline starts.
        /// </summary>
        private int depthProfileIndex = 0;
        private int colorProfileIndex = 0;

        /// <summary>
        /// Runs ApplyFilters on each frame set and delivers its output to BuildPointCloud; a new
        /// one is made with each pipeline.
        /// </summary>
        private CustomProcessingBlock processingBlock = null;
        /// <summary>
        /// Wraps the color frame's pixel buffer without copying it; the previous one is disposed
        /// before the next is made.
        /// </summary>
        private Bitmap colorBitmap;
        private GH_MemoryBitmap memoryBitmap;
        /// <summary>
        /// Last color frame, read for its width and height when texture coordinates are turned into
        /// pixel positions.
        /// </summary>
        private VideoFrame colorFrame;
        /// <summary>
        /// One texture coordinate per vertex, in the same order, filled only when colorize is on.
        /// </summary>
        private Vector2f[] textureCoords;

        private Align align = new Align(Stream.Color);

        /// <summary>
        /// Colorize sets point colors from the color image; limitToColorFov then drops points
        /// outside that image instead of painting them outOfFovColor.
        /// </summary>
        private bool colorize = false;
        private bool limitToColorFov = false;

        private ThresholdFilter thresholdFilter = new ThresholdFilter();
        /// <summary>
        /// Near and far depth limits in document units, from inputs 2 and 3; they feed the
        /// threshold filter and the two offset preview surfaces.
        /// </summary>
        private double zMin = 0;
        private double zMax = 0;

        private DecimationFilter decimationFilter = new DecimationFilter();
        /// <summary>
        /// Index into decimationOptions; ApplyFilters sets the filter magnitude to the index plus
        /// one, so the default 1 gives magnitude 2 and the eight options give 1 to 8.
        /// </summary>
        private int decimationIndex = 1;
        private static List<string> decimationOptions = new List<string>() { StringTable.GetText86(), StringTable.GetText87(), StringTable.GetText88(), StringTable.GetText89(), StringTable.GetText90(), StringTable.GetText91(), StringTable.GetText92(), StringTable.GetText93() };

        private TemporalFilter temporalFilter = new TemporalFilter();
        /// <summary>
        /// Index into persistenceOptions, passed straight on as the temporal filter's HolesFill
        /// option, so the nine options map to values 0 to 8 and the default is 3.
        /// </summary>
        private int persistenceIndex = 3;
        /// <summary>
        /// Alpha and delta of the temporal filter, from inputs 6 and 7.
        /// </summary>
        private double temporalAlpha = 0;
        private double temporalDelta = 0;
        private bool temporalEnabled = true;
        private static List<string> persistenceOptions = new List<string>() { StringTable.GetText94(), StringTable.GetText95(), StringTable.GetText96(), StringTable.GetText97(), StringTable.GetText98(), StringTable.GetText99(), StringTable.GetText100(), StringTable.GetText101(), StringTable.GetText102() };

        private SpatialFilter spatialFilter = new SpatialFilter();
        /// <summary>
        /// Magnitude of the spatial filter; the menu offers 1 to 5 and the default is 2.
        /// </summary>
        private int spatialIterations = 2;
        /// <summary>
        /// Alpha and delta of the spatial filter, from inputs 4 and 5.
        /// </summary>
        private double spatialAlpha = 0;
        private double spatialDelta = 0;
        private bool spatialEnabled = false;

        private HoleFillingFilter holeFillingFilter = new HoleFillingFilter();
        /// <summary>
        /// Index into holeFillOptions, passed as the hole filling filter's HolesFill option, so
        /// values run from 0 to 2 and the default is 1.
        /// </summary>
        private int holeFillMode = 1;
        private bool holeFillEnabled = false;
        private static List<string> holeFillOptions = new List<string>() { StringTable.GetText103(), StringTable.GetText104(), StringTable.GetText105() };

        /// <summary>
        /// Replaced by a new cloud on each processed frame; output 0, the preview and the clipping
        /// box all read whatever instance it holds at the time.
        /// </summary>
        private Rhino.Geometry.PointCloud pointCloud = new Rhino.Geometry.PointCloud();

        /// <summary>
        /// Given to points whose texture coordinates fall outside the color image, when such points
        /// are kept.
        /// </summary>
        private readonly Color outOfFovColor = Color.DarkOrange;
        /// <summary>
        /// Rebuilt each frame from cameraPlane to basePlane, so a change of base plane applies from
        /// the next frame.
        /// </summary>
        private Transform planeTransform;
        /// <summary>
        /// Its axes are world -X and -Y, so its normal is world Z; mapping it onto basePlane flips
        /// a vertex's x and y while its depth z lands along the base plane's normal. A camera point
        /// (0.1, 0.2, 1.0) ends at the base origin minus 0.1 of its X axis, minus 0.2 of its Y
        /// axis, plus 1.0 along its normal.
        /// </summary>
        private Plane cameraPlane = new Plane(Point3d.Origin, -Vector3d.XAxis, -Vector3d.YAxis);
        /// <summary>
        /// The default spans world X and Z, so its normal, and with it the camera's depth axis,
        /// points along world -Y. Input 0 overwrites it on each solve.
        /// </summary>
        private Plane basePlane = new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.ZAxis);
        /// <summary>
        /// Filled from optional input 1; hasClipBox records whether the input gave a box, and
        /// without one no point is clipped.
        /// </summary>
        private Box clipBox;
        private bool hasClipBox = false;
        private Box previewBox;

        private Color boxColor = Color.OrangeRed;
        /// <summary>
        /// Replaced by the chosen camera's name and drawn as a dot at the preview box.
        /// </summary>
        private string deviceLabel = StringTable.GetText23();
        private Color cloudBoxColor = Color.Green;
        private Color surfaceColor = Color.White;
        /// <summary>
        /// Spans one unit scale on each side, so the preview surfaces are two unit scales square.
        /// </summary>
        private Interval surfaceInterval = new Interval(-1f * CommonTools.UnitScale(), 1f * CommonTools.UnitScale());
        private PlaneSurface previewSurface;

        public CaptureComponent()
          : base(StringTable.GetText24(), StringTable.GetText24(), StringTable.GetText25(), StringTable.GetText11(), StringTable.GetText12())
        {
            CommonTools.RefreshDocUnits(RhinoDoc.ActiveDoc);
        }

        /// <summary>
        /// Registers ten inputs whose order is fixed: SolveInstance reads them by index 0 to 9 and
        /// AddedToDocument attaches sliders and toggles to indices 2 to 9, so inserting a parameter
        /// means renumbering all three places.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0, the base plane, defaulting to the current basePlane field.
            pManager.AddPlaneParameter(StringTable.GetText26(), StringTable.GetText27(), StringTable.GetText26(), GH_ParamAccess.item, basePlane);

            pManager.AddBoxParameter(StringTable.GetText28(), StringTable.GetText29(), StringTable.GetText30(), GH_ParamAccess.item);

            // Depth limits default to 0.2 and 2 times UnitScale, so the threshold filter gets 0.2
            // and 2 once ApplyFilters divides by UnitScale again.
            pManager.AddNumberParameter(StringTable.GetText31(), StringTable.GetText32(), StringTable.GetText33(), GH_ParamAccess.item, 0.2f * CommonTools.UnitScale());
            pManager.AddNumberParameter(StringTable.GetText34(), StringTable.GetText35(), StringTable.GetText36(), GH_ParamAccess.item, 2f * CommonTools.UnitScale());

            // Inputs 4 and 5 feed the spatial filter's alpha and delta; inputs 6 and 7 feed the
            // temporal filter's.
            pManager.AddNumberParameter(StringTable.GetText37(), StringTable.GetText38(), StringTable.GetText39(), GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter(StringTable.GetText40(), StringTable.GetText41(), StringTable.GetText42(), GH_ParamAccess.item, 20.0);

            pManager.AddNumberParameter(StringTable.GetText43(), StringTable.GetText44(), StringTable.GetText45(), GH_ParamAccess.item, 0.4f);
            pManager.AddNumberParameter(StringTable.GetText46(), StringTable.GetText47(), StringTable.GetText48(), GH_ParamAccess.item, 20.0);

            // Input 8 is auto refresh and input 9 switches streaming on and off.
            pManager.AddBooleanParameter(StringTable.GetText12(), StringTable.GetText17(), StringTable.GetText49(), GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(StringTable.GetText50(), StringTable.GetText51(), StringTable.GetText52(), GH_ParamAccess.item, false);

            // The box at index 1 and the auto refresh toggle at index 8 may be left unconnected; a
            // missing box leaves hasClipBox false.
            pManager[1].Optional = true;
            pManager[8].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output 0 carries the point cloud and output 1 passes the base plane through.
            pManager.AddGenericParameter(StringTable.GetText13(), StringTable.GetText14(), StringTable.GetText13(), GH_ParamAccess.item);
            pManager.AddPlaneParameter(StringTable.GetText26(), StringTable.GetText27(), StringTable.GetText26(), GH_ParamAccess.item);
        }

        /// <summary>
        /// Without a device nothing is read or output. Otherwise the inputs are copied into fields
        /// first, because the filter and cloud code read those fields rather than the inputs.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (device == null) { return; }

            DA.GetData(0, ref basePlane);
            // GetData returns false when the optional box is missing, which switches clipping off.
            hasClipBox = DA.GetData(1, ref clipBox);

            DA.GetData(2, ref zMin);
            DA.GetData(3, ref zMax);
            DA.GetData(4, ref spatialAlpha);
            DA.GetData(5, ref spatialDelta);
            DA.GetData(6, ref temporalAlpha);
            DA.GetData(7, ref temporalDelta);

            DA.GetData(8, ref autoRefresh);
            DA.GetData(9, ref isStreaming);

            if (isStreaming)
            {
                // The first streaming solve only starts the pipeline and the processing block;
                // frames are read from the next solve on, which auto refresh schedules.
                if (pipeline == null)
                {
                    try
                    {
                        pipeline = new Pipeline();
                        config = new Config();
                        // The pipeline is bound to the selected device by serial number, and both
                        // streams use the chosen profile's size and frame rate in the formats kept
                        // in the profile arrays.
                        config.EnableDevice(device.Info.GetInfo(CameraInfo.SerialNumber));
                        config.EnableStream(Stream.Depth, depthProfiles[depthProfileIndex].Width, depthProfiles[depthProfileIndex].Height, Format.Z16, depthProfiles[depthProfileIndex].Framerate);

                        config.EnableStream(Stream.Color, colorProfiles[colorProfileIndex].Width, colorProfiles[colorProfileIndex].Height, Format.Bgr8, colorProfiles[colorProfileIndex].Framerate);

                        pipelineProfile = pipeline.Start(config);

                        // ApplyFilters handles each frame set passed to Process, and
                        // BuildPointCloud receives what ApplyFilters hands to FrameReady.
                        processingBlock = new CustomProcessingBlock(ApplyFilters);
                        processingBlock.Start(BuildPointCloud);

                        if (autoRefresh) { Recompute(); }
                    }
                    catch (Exception e)
                    {
                        // A pipeline that did not start is dropped, so the next streaming solve
                        // tries again.
                        pipeline?.Dispose();
                        pipeline = null;
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                    }
                }
                else
                {
                    try
                    {
                        // Waits up to 5000 ms for a frame set; a timeout or any other failure in
                        // this block is caught and dropped, and the previous cloud is output.
                        using (FrameSet frames = pipeline.WaitForFrames(5000))
                        {
                            processingBlock.Process(frames);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // Releases the memory bitmap from the last colorized frame, passing false so
                    // nothing is written back into its pixels.
                    if (memoryBitmap != null)
                    {
                        memoryBitmap.Release(false);
                    }

                    if (autoRefresh) { Recompute(); }
                }
            }
            else
            {
                // Any solve with streaming off stops a running pipeline; with none running it does
                // nothing.
                StreamOff();
            }

            // The cloud output is the one the last processed frame built, or an empty cloud before
            // any frame.
            DA.SetData(0, pointCloud);
            DA.SetData(1, basePlane);
        }

        /// <summary>
        /// Creates the context once, queries the device list anew on every call and selects the
        /// device at the remembered index.
        /// </summary>
        void DiscoverDevices()
        {
            if (context == null) { context = new Context(); }

            devices = context.QueryDevices(false).ToArray();

            SelectDevice(deviceIndex);
        }

        /// <summary>
        /// Selects a device and reads its sensors and stream profiles. An empty device list only
        /// adds a remark and leaves the previous device fields as they were. An index past the end
        /// falls back to the first device, e.g. index 2 with two devices picks device 0. Any
        /// failure while reading the device is caught and dropped.
        /// </summary>
        void SelectDevice(int index)
        {
            if (devices.Length == 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, StringTable.GetText53()); return; }

            try
            {
                if (index > devices.Length - 1) { index = 0; }
                device = devices[index];

                deviceLabel = device.Info.GetInfo(CameraInfo.Name);

                var sensors = device.QuerySensors();
                depthSensor = sensors[0];
                colorSensor = sensors[1];

                depthProfiles = depthSensor.StreamProfiles.Where(p => p.Stream == Stream.Depth && p.As<VideoStreamProfile>().Format == Format.Z16).OrderBy(p => p.Framerate).Select(p => p.As<VideoStreamProfile>()).ToArray();
                colorProfiles = colorSensor.StreamProfiles.Where(p => p.Stream == Stream.Color && p.As<VideoStreamProfile>().Format == Format.Bgr8).OrderBy(p => p.Framerate).Select(p => p.As<VideoStreamProfile>()).ToArray();

                // The profile marked default becomes the initial choice for each stream; the loop
                // stops at the first one found.
                for (int i = 0; i < depthProfiles.Length; i++)
                {
                    if (depthProfiles[i].IsDefault)
                    {
                        depthProfileIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < colorProfiles.Length; i++)
                {
                    if (colorProfiles[i].IsDefault)
                    {
                        colorProfileIndex = i;
                        break;
                    }
                }

                // Schedules a fresh solve for the newly chosen device.
                Recompute();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stops and disposes the pipeline, then the processing block; setting pipeline to null
        /// makes the next streaming solve start a new pipeline. Errors while stopping are caught
        /// and dropped.
        /// </summary>
        void StreamOff()
        {
            if (pipeline != null)
            {
                try
                {
                    pipeline.Stop();
                    pipeline.Dispose();
                    pipeline = null;
                    processingBlock.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Builds the context menu from the current fields each time it opens. Without a device it
        /// only offers discovery. Otherwise the device and profile submenus are disabled while
        /// streaming, since those choices are read only when a pipeline starts; filter items stay
        /// active because ApplyFilters reads their fields on every frame.
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            if (device == null)
            {
                var discoverItem = Menu_AppendItem(menu, StringTable.GetText54());
                discoverItem.Image = ImageResources.LoadIcon11();
                discoverItem.ToolTipText = StringTable.GetText54();
                discoverItem.Click += DiscoverDevicesClicked;
            }

            else
            {
                Menu_AppendRuntimeMessages(menu);
                Menu_AppendPreviewItem(menu);
                Menu_AppendEnableItem(menu);
                Menu_AppendSeparator(menu);

                var Label_Device = Menu_AppendItem(menu, StringTable.GetText55());
                Label_Device.Enabled = !isStreaming;
                Label_Device.Image = ImageResources.LoadIcon11();
                Label_Device.ToolTipText = StringTable.GetText56();

                for (int i = 0; i < devices.Length; i++)
                {
                    // Each device item carries its index in Name, which CheckedDevice parses back.
                    var cameraAsItem = new ToolStripMenuItem(devices[i].Info.GetInfo(CameraInfo.Name) + StringTable.GetText57() + devices[i].Info.GetInfo(CameraInfo.FirmwareVersion) + StringTable.GetText58() + devices[i].Info.GetInfo(CameraInfo.SerialNumber) + StringTable.GetText59() + devices[i].Info.GetInfo(CameraInfo.UsbTypeDescriptor));
                    cameraAsItem.CheckOnClick = true;
                    cameraAsItem.Checked = (i == deviceIndex);
                    cameraAsItem.Name = i.ToString();
                    cameraAsItem.CheckedChanged += CheckedDevice;
                    Label_Device.DropDownItems.Add(cameraAsItem);
                }

                Menu_AppendSeparator(menu);

                var stream_d = Menu_AppendItem(menu, StringTable.GetText60());
                stream_d.Enabled = !isStreaming;
                stream_d.Image = ImageResources.LoadIcon01();
                stream_d.ToolTipText = StringTable.GetText61();

                for (int i = 0; i < depthProfiles.Length; i++)
                {
                    // Profile items likewise store their array index in Name for the handlers to
                    // parse.
                    var depthProfileitem = new ToolStripMenuItem(depthProfiles[i].Framerate.ToString() + StringTable.GetText62() + depthProfiles[i].Width.ToString() + StringTable.GetText63() + depthProfiles[i].Height.ToString());
                    depthProfileitem.CheckOnClick = true;
                    depthProfileitem.Checked = (i == depthProfileIndex);
                    depthProfileitem.Name = i.ToString();
                    depthProfileitem.CheckedChanged += CheckedDepthProfile;
                    stream_d.DropDownItems.Add(depthProfileitem);
                }

                var stream_c = Menu_AppendItem(menu, StringTable.GetText64());
                stream_c.Enabled = !isStreaming;
                stream_c.Image = ImageResources.LoadIcon01();
                stream_c.ToolTipText = StringTable.GetText65();

                for (int i = 0; i < colorProfiles.Length; i++)
                {
                    var colorProfileitem = new ToolStripMenuItem(colorProfiles[i].Framerate.ToString() + StringTable.GetText62() + colorProfiles[i].Width.ToString() + StringTable.GetText63() + colorProfiles[i].Height.ToString());
                    colorProfileitem.CheckOnClick = true;
                    colorProfileitem.Checked = (i == colorProfileIndex);
                    colorProfileitem.Name = i.ToString();
                    colorProfileitem.CheckedChanged += CheckedColorProfile;
                    stream_c.DropDownItems.Add(colorProfileitem);
                }

                Menu_AppendSeparator(menu);

                var filter_d = Menu_AppendItem(menu, StringTable.GetText66());
                filter_d.Image = ImageResources.LoadIcon06();
                filter_d.ToolTipText = StringTable.GetText67();
                for (int i = 0; i < decimationOptions.Count; i++)
                {
                    // Option items store their text in Name, and the handlers map it back with
                    // IndexOf, so two options with the same text would both select the first.
                    var decimationOptionItem = new ToolStripMenuItem(decimationOptions[i]);
                    decimationOptionItem.CheckOnClick = true;
                    decimationOptionItem.Checked = (i == decimationIndex);
                    decimationOptionItem.Name = decimationOptions[i];
                    decimationOptionItem.CheckedChanged += DecimationChanged;
                    filter_d.DropDownItems.Add(decimationOptionItem);

                }

                Menu_AppendSeparator(menu);

                var spatialFilterItem = Menu_AppendItem(menu, StringTable.GetText68());
                spatialFilterItem.ToolTipText = StringTable.GetText69();
                spatialFilterItem.CheckOnClick = true;
                spatialFilterItem.Image = ImageResources.LoadIcon09();
                spatialFilterItem.Checked = spatialEnabled;
                spatialFilterItem.CheckedChanged += (sender, e) => { spatialEnabled = spatialFilterItem.Checked; };

                var spatialIterationsItem = Menu_AppendItem(menu, StringTable.GetText70());
                spatialIterationsItem.Image = ImageResources.LoadIcon12();
                spatialIterationsItem.ToolTipText = StringTable.GetText71();
                // Offers spatial filter magnitudes 1 to 5, checking the current one.
                for (int i = 1; i < 6; i++)
                {
                    var spatialIterationItem = new ToolStripMenuItem(StringTable.GetText72() + i.ToString());
                    spatialIterationItem.CheckOnClick = true;
                    spatialIterationItem.Checked = (i == spatialIterations);
                    spatialIterationItem.Name = decimationOptions[i];
                    spatialIterationItem.CheckedChanged += SpatialIterationsChanged;
                    spatialIterationsItem.DropDownItems.Add(spatialIterationItem);
                }

                Menu_AppendSeparator(menu);

                var temporalFilterItem = Menu_AppendItem(menu, StringTable.GetText73());
                temporalFilterItem.ToolTipText = StringTable.GetText74();
                temporalFilterItem.CheckOnClick = true;
                temporalFilterItem.Image = ImageResources.LoadIcon07();
                temporalFilterItem.Checked = temporalEnabled;
                temporalFilterItem.CheckedChanged += (sender, e) => { temporalEnabled = temporalFilterItem.Checked; };

                var filter_persist = Menu_AppendItem(menu, StringTable.GetText75());
                filter_persist.Image = ImageResources.LoadIcon08();
                filter_persist.ToolTipText = StringTable.GetText76();
                for (int i = 0; i < persistenceOptions.Count; i++)
                {
                    var persistenceOptionItem = new ToolStripMenuItem(persistenceOptions[i]);
                    persistenceOptionItem.CheckOnClick = true;
                    persistenceOptionItem.Checked = (i == persistenceIndex);
                    persistenceOptionItem.Name = persistenceOptions[i];
                    persistenceOptionItem.CheckedChanged += PersistenceChanged;
                    filter_persist.DropDownItems.Add(persistenceOptionItem);
                }

                Menu_AppendSeparator(menu);

                var holeFilling = Menu_AppendItem(menu, StringTable.GetText77());
                holeFilling.ToolTipText = StringTable.GetText78();
                holeFilling.CheckOnClick = true;
                holeFilling.Image = ImageResources.LoadIcon03();
                holeFilling.Checked = holeFillEnabled;
                holeFilling.CheckedChanged += (sender, e) => { holeFillEnabled = holeFilling.Checked; };

                var holeFillModeItem = Menu_AppendItem(menu, StringTable.GetText79());
                holeFillModeItem.Image = ImageResources.LoadIcon14();
                holeFillModeItem.ToolTipText = StringTable.GetText80();
                for (int i = 0; i < holeFillOptions.Count; i++)
                {
                    var holeFillOptionItem = new ToolStripMenuItem(holeFillOptions[i]);
                    holeFillOptionItem.CheckOnClick = true;
                    holeFillOptionItem.Checked = (i == holeFillMode);
                    holeFillOptionItem.Name = holeFillOptions[i];
                    holeFillOptionItem.CheckedChanged += HoleFillModeChanged;
                    holeFillModeItem.DropDownItems.Add(holeFillOptionItem);
                }

                Menu_AppendSeparator(menu);

                // Declared before the colorize item so that item's handler can capture it; the
                // variable is assigned below, before the menu can be clicked.
                ToolStripMenuItem limitToColorFovItem = null;

                var colorizeItem = Menu_AppendItem(menu, StringTable.GetText81());
                colorizeItem.ToolTipText = StringTable.GetText81();
                colorizeItem.CheckOnClick = true;
                colorizeItem.Image = ImageResources.LoadIcon13();
                colorizeItem.Checked = colorize;
                colorizeItem.CheckedChanged += (sender, e) =>
                {
                    colorize = colorizeItem.Checked;
                    // Limiting to the color field of view only matters while colorizing, so its
                    // item is enabled only while colorize is checked.
                    limitToColorFovItem.Enabled = colorizeItem.Checked;
                };

                limitToColorFovItem = Menu_AppendItem(menu, StringTable.GetText82());
                limitToColorFovItem.ToolTipText = StringTable.GetText82();
                limitToColorFovItem.CheckOnClick = true;
                limitToColorFovItem.Image = ImageResources.LoadIcon10();
                limitToColorFovItem.Checked = limitToColorFov;
                limitToColorFovItem.Enabled = colorizeItem.Checked;
                limitToColorFovItem.CheckedChanged += (sender, e) => { limitToColorFov = limitToColorFovItem.Checked; };
            }
            return true;
        }

        /// <summary>
        /// Rebuilds preview geometry in the current document units. The box is 0.05 unit scales
        /// wide and sits just behind the base plane, from -0.05 to 0 along its normal. The surface
        /// spans one unit scale on each side of the plane's origin.
        /// </summary>
        void RefreshPreviewGeometry()
        {
            Interval interval = new Interval(-0.025f * CommonTools.UnitScale(), 0.025f * CommonTools.UnitScale());

            previewBox = new Box(basePlane, interval, interval, new Interval(-0.05f * CommonTools.UnitScale(), 0));
            surfaceInterval = new Interval(-1f * CommonTools.UnitScale(), 1f * CommonTools.UnitScale());
            previewSurface = new PlaneSurface(basePlane, surfaceInterval, surfaceInterval);
        }

        /// <summary>
        /// Subscribes to Rhino document events, attaches sliders and toggles to inputs 2 to 9,
        /// builds the preview geometry and then looks for cameras, so a connected camera is picked
        /// as soon as the component is placed.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            CommonTools.RefreshDocUnits(RhinoDoc.ActiveDoc);

            RhinoDoc.DocumentPropertiesChanged += AcceptDocProps;
            RhinoDoc.EndOpenDocument += RhinoDocOpenEnded;

            // The depth sliders are scaled by UnitScale, so their range follows the document's
            // units.
            CommonTools.AddNumberSliderInput(Params, Attributes, 2, (decimal)(5f * CommonTools.UnitScale()), (decimal)(0.01 * CommonTools.UnitScale()), 2, (decimal)(0.3 * CommonTools.UnitScale()));
            CommonTools.AddNumberSliderInput(Params, Attributes, 3, (decimal)(5f * CommonTools.UnitScale()), (decimal)(0.01 * CommonTools.UnitScale()), 2, (decimal)(2.0 * CommonTools.UnitScale()));

            CommonTools.AddNumberSliderInput(Params, Attributes, 4, 1m, 0.25m, 2, 0.5m);
            CommonTools.AddNumberSliderInput(Params, Attributes, 5, 50m, 1m, 0, 20m);

            CommonTools.AddNumberSliderInput(Params, Attributes, 6, 1m, 0m, 2, 0.4m);
            CommonTools.AddNumberSliderInput(Params, Attributes, 7, 100m, 1m, 0, 20m);

            CommonTools.AddToggleInput(Params, Attributes, 8);
            CommonTools.AddToggleInput(Params, Attributes, 9);

            RefreshPreviewGeometry();
            DiscoverDevices();
        }

        /// <summary>
        /// After a document opens, as also when its properties change, the unit scale is read again
        /// and the preview is rebuilt before a new solve, since every scaled value depends on the
        /// document's units.
        /// </summary>
        void RhinoDocOpenEnded(Object sender, DocumentOpenEventArgs e)
        {
            CommonTools.RefreshDocUnits(RhinoDoc.ActiveDoc);
            RefreshPreviewGeometry();
            Recompute();
        }

        void AcceptDocProps(Object sender, DocumentEventArgs e)
        {
            CommonTools.RefreshDocUnits(RhinoDoc.ActiveDoc);
            RefreshPreviewGeometry();
            Recompute();
        }

        /// <summary>
        /// Undoes AddedToDocument: stops streaming, frees the context and unsubscribes from both
        /// Rhino events.
        /// </summary>
        public override void RemovedFromDocument(GH_Document document)
        {
            StreamOff();

            context.Dispose();
            context = null;

            RhinoDoc.DocumentPropertiesChanged -= AcceptDocProps;
            RhinoDoc.EndOpenDocument -= RhinoDocOpenEnded;
        }

        public override bool IsPreviewCapable { get { return true; } }

        /// <summary>
        /// Draws the cloud with its bounding box, the camera box with its label, and three
        /// surfaces: one on the base plane and two at the zMin and zMax offsets along its normal.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            args.Display.DrawPointCloud(pointCloud, args.Display.DisplayPipelineAttributes.PointRadius);
            args.Display.DrawBox(pointCloud.GetBoundingBox(false), cloudBoxColor);

            previewBox.Plane = basePlane;
            args.Display.DrawBox(previewBox, boxColor);

            // The surface is rebuilt on the base plane each draw, so the translations below do not
            // pile up across redraws.
            previewSurface = new PlaneSurface(basePlane, surfaceInterval, surfaceInterval);
            args.Display.DrawSurface(previewSurface, surfaceColor, 1);
            args.Display.DrawDot(previewBox.Center, deviceLabel);


            previewSurface.Translate(basePlane.Normal * zMin);
            args.Display.DrawSurface(previewSurface, surfaceColor, 1);
            args.Display.DrawDot(previewSurface.PointAt(0, 0), StringTable.GetText83());

            // This move is relative to the zMin position, so the surface ends at zMax; with zMin
            // 0.2 and zMax 2 it shifts by another 1.8.
            previewSurface.Translate(basePlane.Normal * (zMax - zMin));
            args.Display.DrawSurface(previewSurface, surfaceColor, 1);
            args.Display.DrawDot(previewSurface.PointAt(0, 0), StringTable.GetText84());
        }

        /// <summary>
        /// Grows the box the viewport uses for clipping to hold the camera box, the preview surface
        /// in its last placed position and the cloud.
        /// </summary>
        public override BoundingBox ClippingBox
        {
            get
            {
                BoundingBox bb = previewBox.BoundingBox; bb.Union(previewSurface.GetBoundingBox(false)); bb.Union(pointCloud.GetBoundingBox(false));
                return bb;
            }
        }

        /// <summary>
        /// Asks the canvas document to solve again after 1 ms, expiring this component first
        /// through ScheduledExpire; with auto refresh this keeps a loop of one frame per solve.
        /// </summary>
        void Recompute()
        {
            Grasshopper.Instances.ActiveCanvas.Document.ScheduleSolution(1, ScheduledExpire);
        }

        protected override Bitmap Icon
        {
            get { return ImageResources.LoadIcon01(); }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(StringTable.GetText85()); }
        }


        /// <summary>
        /// Runs on each frame set given to the processing block. Filter options are set again from
        /// the fields first, so menu and input changes apply from the next frame. Decimation and
        /// thresholding always run, then spatial, temporal and hole filling when enabled, and the
        /// result goes to BuildPointCloud through FrameReady. Intermediate frames are tied to the
        /// releaser and disposed when its block ends.
        /// </summary>
        private void ApplyFilters(Intel.RealSense.Frame frame, FrameSource src)
        {
            using (FramesReleaser releaser = new FramesReleaser())
            {
                decimationFilter.Options[Option.FilterMagnitude].Value = decimationIndex + 1;

                // zMin and zMax are in document units; dividing by UnitScale returns them to the
                // filter's units, so with a scale of 1000 a zMin of 200 becomes 0.2.
                thresholdFilter.Options[Option.MinDistance].Value = (float)zMin / CommonTools.UnitScale();
                thresholdFilter.Options[Option.MaxDistance].Value = (float)zMax / CommonTools.UnitScale();

                spatialFilter.Options[Option.FilterMagnitude].Value = spatialIterations;
                spatialFilter.Options[Option.FilterSmoothAlpha].Value = (float)spatialAlpha;
                spatialFilter.Options[Option.FilterSmoothDelta].Value = (float)spatialDelta;

                temporalFilter.Options[Option.FilterSmoothAlpha].Value = (float)temporalAlpha;
                temporalFilter.Options[Option.FilterSmoothDelta].Value = (float)temporalDelta;
                temporalFilter.Options[Option.HolesFill].Value = persistenceIndex;

                holeFillingFilter.Options[Option.HolesFill].Value = holeFillMode;


                frame = frame.ApplyFilter(decimationFilter).DisposeWith(releaser);
                frame = frame.ApplyFilter(thresholdFilter).DisposeWith(releaser);

                if (spatialEnabled)
                {
                    frame = frame.ApplyFilter(spatialFilter).DisposeWith(releaser);
                }

                if (temporalEnabled)
                {
                    frame = frame.ApplyFilter(temporalFilter).DisposeWith(releaser);
                }

                if (holeFillEnabled)
                {
                    frame = frame.ApplyFilter(holeFillingFilter).DisposeWith(releaser);
                }

                src.FrameReady(frame.As<FrameSet>().DisposeWith(releaser));
            }
        }

        /// <summary>
        /// Turns the filtered frame set into a Rhino point cloud on the base plane. Vertices are
        /// scaled into document units, optionally colored from the color frame, kept only inside
        /// the clip box and at nonzero depth, then moved from camera space onto basePlane with
        /// planeTransform.
        /// </summary>
        private void BuildPointCloud(Intel.RealSense.Frame frame)
        {
            using (var frameset = frame.As<FrameSet>())
            {
                // A new cloud is built each frame instead of clearing the old one, so the cloud
                // already handed to the output or preview is not changed underneath them. On an
                // error the previous cloud stays.
                Rhino.Geometry.PointCloud previousCloud = pointCloud;
                pointCloud = new Rhino.Geometry.PointCloud();
                planeTransform = Transform.PlaneToPlane(cameraPlane, basePlane);

                try
                {
                    // Tied to the frame set, so it is disposed along with it.
                    Intel.RealSense.Frame depthFrame = frameset.DepthFrame.DisposeWith(frameset);

                    using (Intel.RealSense.PointCloud pc = new Intel.RealSense.PointCloud())
                    {
                        if (colorize)
                        {
                            // Bgr8 stores pixels as blue, green, red, the byte order GDI+ uses for
                            // Format24bppRgb, so the bitmap can wrap the frame buffer with its
                            // stride and no conversion.
                            colorFrame = frameset.ColorFrame.DisposeWith(frameset);
                            colorBitmap?.Dispose();
                            colorBitmap = new Bitmap(colorFrame.Width, colorFrame.Height, colorFrame.Stride, PixelFormat.Format24bppRgb, colorFrame.Data);
                            memoryBitmap = new GH_MemoryBitmap(colorBitmap);

                            // Mapping the texture before Process makes the resulting points carry
                            // color image coordinates, normally from 0 to 1.
                            pc.MapTexture(colorFrame);
                        }

                        using (Points points = pc.Process(depthFrame).As<Points>())
                        {
                            if (points.Count > 0)
                            {
                                Point3f[] vertices = new Point3f[points.Count];
                                points.CopyVertices(vertices);

                                if (colorize)
                                {
                                    textureCoords = new Vector2f[points.Count];
                                    points.CopyTextureCoords(textureCoords);
                                }

                                // The clip box is given around the base plane; the inverse
                                // transform brings it into camera space so points can be tested
                                // before they are placed.
                                if (planeTransform.TryGetInverse(out Transform toCameraSpace))
                                {
                                    clipBox.Transform(toCameraSpace);
                                }

                                for (int i = 0; i < vertices.Length; i++)
                                {
                                    if (colorize)
                                    {
                                        // Coordinates outside 0 to 1 fall outside the color image;
                                        // e.g. an x of 1.2 marks a point the color camera cannot
                                        // see.
                                        bool isOutOfColorFov = textureCoords[i].X < 0f || textureCoords[i].X > 1f || textureCoords[i].Y < 0f || textureCoords[i].Y > 1f;

                                        if (limitToColorFov && isOutOfColorFov) { continue; }

                                        // Vertices come in the camera's units and are scaled into
                                        // document units before the clip test.
                                        Point3f localPoint = vertices[i] * CommonTools.UnitScale();

                                        // Without a clip box every point passes this test.
                                        if ((hasClipBox && clipBox.Contains(localPoint)) || !hasClipBox)
                                        {
                                            // A point at zero depth carries no depth reading and
                                            // is left out.
                                            if (localPoint.Z != 0)
                                            {
                                                // Texture coordinates scale to pixel positions; with
                                                // a 640-wide image, x = 0.5 reads column 320.
                                                Color color = isOutOfColorFov ? outOfFovColor : memoryBitmap.Colour((int)(textureCoords[i].X * colorFrame.Width), (int)(textureCoords[i].Y * colorFrame.Height));
                                                pointCloud.Add(localPoint, color);
                                            }
                                        }
                                    }

                                    else
                                    {
                                        Point3f localPoint = vertices[i] * CommonTools.UnitScale();

                                        if ((hasClipBox && clipBox.Contains(localPoint)) || !hasClipBox)
                                        {
                                            if (localPoint.Z != 0)
                                            {
                                                pointCloud.Add(localPoint);
                                            }

                                        }
                                    }
                                }

                                // The whole cloud is moved from camera space onto basePlane in one
                                // transform after all points are filtered.
                                pointCloud.Transform(planeTransform);
                            }
                        }
                    }
                }

                catch (Exception)
                {
                    pointCloud = previousCloud;
                }
            }
        }

        void DiscoverDevicesClicked(object sender, EventArgs e)
        {
            DiscoverDevices();
        }

        /// <summary>
        /// Stores the picked index and selects that device at once, rebuilding its sensors, profile
        /// arrays and profile indices.
        /// </summary>
        void CheckedDevice(object sender, EventArgs e)
        {
            deviceIndex = int.Parse(((ToolStripMenuItem)sender).Name);
            SelectDevice(deviceIndex);
        }

        /// <summary>
        /// Only records the index; the profile is used when the next pipeline starts.
        /// </summary>
        void CheckedDepthProfile(object sender, EventArgs e)
        {
            depthProfileIndex = int.Parse(((ToolStripMenuItem)sender).Name);
        }

        void CheckedColorProfile(object sender, EventArgs e)
        {
            colorProfileIndex = int.Parse(((ToolStripMenuItem)sender).Name);
        }

        /// <summary>
        /// Maps the option's text back to its list position; ApplyFilters reads the new value on
        /// the next frame.
        /// </summary>
        void DecimationChanged(object sender, EventArgs e)
        {
            decimationIndex = decimationOptions.IndexOf(((ToolStripMenuItem)sender).Name);
        }

        void SpatialIterationsChanged(object sender, EventArgs e)
        {
            spatialIterations = decimationOptions.IndexOf(((ToolStripMenuItem)sender).Name);
        }

        void PersistenceChanged(object sender, EventArgs e)
        {
            // Maps the option's text back to its position, which ApplyFilters passes to the
            // temporal filter on the next frame.
            persistenceIndex = persistenceOptions.IndexOf(((ToolStripMenuItem)sender).Name);
        }

        void HoleFillModeChanged(object sender, EventArgs e)
        {
            // Maps the option's text back to its position, which becomes the hole filling filter's
            // value on the next frame.
            holeFillMode = holeFillOptions.IndexOf(((ToolStripMenuItem)sender).Name);
        }

        /// <summary>
        /// Called by the scheduled solution; false expires the component without starting a solve
        /// of its own, since the scheduled solution runs it anyway.
        /// </summary>
        void ScheduledExpire(GH_Document document)
        {
            ExpireSolution(false);
        }
    }
}
