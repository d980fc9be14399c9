// Stand-in for the host, Grasshopper (assembly Grasshopper): the number slider and the boolean
// toggle, free params that feed inputs; changing either expires what it feeds and solves anew.
using System;

namespace Grasshopper.Kernel.Special
{
    public class GH_SliderBase
    {
        private decimal value;

        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }
        public int DecimalPlaces { get; set; }

        /// <summary>Rounded to the decimal places and clamped to the range.</summary>
        public decimal Value
        {
            get { return value; }
            set { this.value = Math.Round(Math.Min(Maximum, Math.Max(Minimum, value)), DecimalPlaces); }
        }
    }

    public class GH_NumberSlider : GH_Param
    {
        public GH_NumberSlider() : base("Number Slider", "Slider", "Numeric slider for single values") { }

        public GH_SliderBase Slider { get; } = new GH_SliderBase();

        public override object Data { get { return Slider.Value; } }

        public bool SetSliderValue(decimal value)
        {
            Slider.Value = value;
            ExpireSolution(true);
            return true;
        }
    }

    public class GH_BooleanToggle : GH_Param
    {
        private bool value;

        public GH_BooleanToggle() : base("Boolean Toggle", "Toggle", "Boolean (true/false) toggle") { }

        public override object Data { get { return value; } }

        public bool Value
        {
            get { return value; }
            set
            {
                this.value = value;
                ExpireSolution(true);
            }
        }
    }
}
