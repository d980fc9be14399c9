using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

using Rhino;


namespace App.Meshing
{
    /// <summary>
    /// Helpers shared by the components: the document's unit scale, and the sliders and toggles
    /// that are attached to unconnected inputs.
    /// </summary>
    public static class CommonTools
    {
        // Metres to model units, as last read; 1 until a document has been read.
        private static float unitScale = 1f;

        public static float UnitScale()
        {
            return unitScale;
        }

        /// <summary>
        /// A null document, as before any document is open, leaves the scale as it is.
        /// </summary>
        public static void RefreshDocUnits(RhinoDoc doc)
        {
            if (doc == null) { return; }

            unitScale = (float)RhinoMath.UnitScale(UnitSystem.Meters, doc.ModelUnitSystem);
        }

        public static void AddNumberSliderInput(GH_ComponentParamServer parameters, IGH_Attributes attributes, int index, decimal max, decimal min, int decimals, decimal value)
        {
            var slider = new GH_NumberSlider();
            slider.Slider.Minimum = min;
            slider.Slider.Maximum = max;
            slider.Slider.DecimalPlaces = decimals;
            slider.SetSliderValue(value);

            AddInputSource(parameters, attributes, index, slider);
        }

        public static void AddToggleInput(GH_ComponentParamServer parameters, IGH_Attributes attributes, int index)
        {
            AddInputSource(parameters, attributes, index, new GH_BooleanToggle());
        }

        /// <summary>
        /// An input that already has a source keeps it. Otherwise the new source is placed left of
        /// the component at that input's row, added to the active document and connected.
        /// </summary>
        static void AddInputSource(GH_ComponentParamServer parameters, IGH_Attributes attributes, int index, GH_Param source)
        {
            if (parameters.Input[index].Sources.Count > 0) { return; }

            source.Attributes.Pivot = new PointF(attributes.Pivot.X - 250, attributes.Pivot.Y + 20 * index);
            Grasshopper.Instances.ActiveCanvas.Document.AddObject(source, false);
            parameters.Input[index].AddSource(source);
        }
    }
}
