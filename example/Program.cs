// The example host: does what Grasshopper does with the plug-in, in order, and prints what a user
// would see. Cameras come from the folder that REALSENSE_SCENES names (stubs/RealSense).
// Argument: how many solutions to run while streaming (default 3).
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Meshing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Geometry;

static class Program
{
    static void Main(string[] args)
    {
        // Without an argument, three solutions are run. A non-numeric argument makes int.Parse
        // throw before anything loads.
        int solutions = args.Length > 0 ? int.Parse(args[0]) : 3;

        // 1. Load the plug-in and list its components.
        Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App.dll"));
        // Single throws unless App.dll holds exactly one subclass of GH_AssemblyInfo. The instance
        // is made through its parameterless constructor.
        var info = (GH_AssemblyInfo)Activator.CreateInstance(plugin.GetTypes().Single(t => t.IsSubclassOf(typeof(GH_AssemblyInfo))));
        Console.WriteLine($"Plug-in: {info.Name} - {info.Description} ({info.Id}), by {info.AuthorName} <{info.AuthorContact}>");
        foreach (Type type in plugin.GetTypes().Where(t => t.IsSubclassOf(typeof(GH_Component))))
        {
            // Each component type needs a public parameterless constructor for
            // Activator.CreateInstance.
            var c = (GH_Component)Activator.CreateInstance(type);
            Console.WriteLine($"  Component: {c.Name} ({c.NickName}) in {c.Category} > {c.SubCategory}, {c.ComponentGuid}, icon {(c.Icon_24x24 == null ? "none" : "set")}");
        }

        // 2. A Rhino document in millimetres, and a Grasshopper document on the canvas.
        RhinoDoc.Open(new RhinoDoc { ModelUnitSystem = UnitSystem.Millimeters });
        var doc = new GH_Document();
        // CommonTools adds the sliders and toggles it attaches to
        // Grasshopper.Instances.ActiveCanvas.Document. So the canvas needs this document before
        // any component is placed.
        Grasshopper.Instances.ActiveCanvas.Document = doc;

        // 3. Place the capture component.
        var capture = new CaptureComponent();
        // CommonTools places each attached source 250 left of this pivot and 20 lower per input
        // index. For example, input 8 lands at (150, 260).
        capture.Attributes.Pivot = new PointF(400, 100);
        doc.AddObject(capture, false);
        // Each input prints "-" when it has no source, otherwise its first source's nickname and
        // data.
        Console.WriteLine($"Placed {capture.Name}; inputs fed by: {string.Join(", ", capture.Params.Input.Select(p => p.Sources.Count == 0 ? "-" : p.Sources[0].NickName + " " + p.Sources[0].Data))}");
        PrintMessages(capture);
        // A newly placed component starts expired, so this first solution runs its SolveInstance.
        doc.NewSolution(false);

        // 4. Its context menu.
        var menu = new ContextMenuStrip();
        capture.AppendMenuItems(menu);
        Console.WriteLine("Context menu:");
        PrintItems(menu.Items, "  ");

        // With one menu item or none, steps 5 to 7 are skipped and only the capture is removed.
        if (menu.Items.Count > 1)
        {
            // 5. Stream, with auto refresh, for a few solutions.
            ((GH_BooleanToggle)capture.Params.Input[8].Sources[0]).Value = true;
            ((GH_BooleanToggle)capture.Params.Input[9].Sources[0]).Value = true;
            // Runs at most the given number of solutions, and stops early once no callback is
            // scheduled. The count actually run is returned.
            int runs = doc.RunScheduledSolutions(solutions);
            var cloud = (PointCloud)capture.Params.Output[0].Data;
            BoundingBox box = cloud.GetBoundingBox(true);
            Console.WriteLine($"Streamed {runs} solutions: {cloud.Count} points, colours {cloud.ContainsColors}, bounding box {box.Min} to {box.Max}");
            PrintMessages(capture);
            // These preview args draw nothing. They only record each call, which is printed below.
            var preview = new GH_PreviewArgs();
            capture.DrawViewportWires(preview);
            Console.WriteLine("Preview:");
            preview.Display.Calls.ForEach(call => Console.WriteLine("  " + call));
            Console.WriteLine($"  Clipping box {capture.ClippingBox.Min} to {capture.ClippingBox.Max}");

            // 6. Points To Mesh, fed by the capture's cloud and plane.
            var mesher = new DelaunayMeshComponent();
            doc.AddObject(mesher, false);
            // Only inputs 0 and 2 are fed; input 1 keeps its default. Each AddSource expires the
            // mesher so the next solution recomputes it.
            mesher.Params.Input[0].AddSource(capture.Params.Output[0]);
            mesher.Params.Input[2].AddSource(capture.Params.Output[1]);
            // The document solves each component after its sources, so the capture's outputs are
            // current when the mesher reads them.
            doc.NewSolution(false);
            var mesh = (Mesh)mesher.Params.Output[0].Data;
            Console.WriteLine($"{mesher.Name}: {mesh.Vertices.Count} vertices, {mesh.Faces.Count} faces");

            // 7. Stream off, and remove the components.
            ((GH_BooleanToggle)capture.Params.Input[9].Sources[0]).Value = false;
            Console.WriteLine("Stream off.");
            doc.RemoveObject(mesher, false);
        }

        // RemoveObject calls RemovedFromDocument and detaches the document. This runs whether or
        // not streaming ran.
        doc.RemoveObject(capture, false);
        Console.WriteLine("Components removed.");
    }

    static void PrintMessages(GH_Component component)
    {
        // Blank messages are never printed; the other levels appear in this order.
        foreach (GH_RuntimeMessageLevel level in new[] { GH_RuntimeMessageLevel.Remark, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Error })
        {
            foreach (string text in component.RuntimeMessages(level)) { Console.WriteLine($"  {level}: {text}"); }
        }
    }

    static void PrintItems(ToolStripItemCollection items, string indent)
    {
        foreach (ToolStripItem item in items)
        {
            var menuItem = item as ToolStripMenuItem;
            // A separator, or any item that is not a menu item, prints as "----".
            if (menuItem == null) { Console.WriteLine(indent + "----"); continue; }
            // Checked items show "[x]". Sub-items follow, indented four more spaces.
            Console.WriteLine($"{indent}[{(menuItem.Checked ? "x" : " ")}] {menuItem.Text}{(menuItem.Enabled ? "" : " (disabled)")}");
            PrintItems(menuItem.DropDownItems, indent + "    ");
        }
    }
}
