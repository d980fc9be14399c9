// Stand-in for the host, Grasshopper (assembly Grasshopper): components, their params and data
// access, runtime messages and the context menu helpers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item, list, tree }

    public enum GH_RuntimeMessageLevel { Blank, Remark, Warning, Error }

    /// <summary>
    /// A param: a component's input or output, or a free object such as a slider. An input reads its
    /// first source's data, else its default.
    /// </summary>
    public class GH_Param : GH_DocumentObject
    {
        public GH_Param(string name, string nickname, string description)
          : base(name, nickname, description, null, null)
        {
        }

        public GH_Component Owner { get; internal set; }
        public bool Optional { get; set; }
        public object Default { get; set; }
        public virtual object Data { get; set; }
        public List<GH_Param> Sources { get; } = new List<GH_Param>();
        public List<GH_Param> Recipients { get; } = new List<GH_Param>();

        internal override IEnumerable<GH_Param> Outputs { get { yield return this; } }

        public void AddSource(GH_Param source)
        {
            Sources.Add(source);
            source.Recipients.Add(this);
            Owner?.ExpireSolution(false);
        }
    }

    public class GH_ComponentParamServer
    {
        public List<GH_Param> Input { get; } = new List<GH_Param>();
        public List<GH_Param> Output { get; } = new List<GH_Param>();
    }

    public abstract class GH_ParamManager
    {
        private readonly GH_Component owner;
        private readonly List<GH_Param> list;

        internal GH_ParamManager(GH_Component owner, List<GH_Param> list)
        {
            this.owner = owner;
            this.list = list;
        }

        public GH_Param this[int index] { get { return list[index]; } }

        protected int Add(string name, string nickname, string description, object defaultValue)
        {
            // Every param made here is a plain GH_Param holding one object, unlike Grasshopper,
            // which creates a param type for each kind of data.
            list.Add(new GH_Param(name, nickname, description) { Owner = owner, Default = defaultValue });
            return list.Count - 1;
        }
    }

    public class GH_InputParamManager : GH_ParamManager
    {
        internal GH_InputParamManager(GH_Component owner) : base(owner, owner.Params.Input) { }

        /// <summary>
        /// The access argument is ignored in this stub, unlike Grasshopper, where item, list or
        /// tree access shapes how data is read.
        /// </summary>
        public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane defaultValue) { return Add(name, nickname, description, defaultValue); }
        public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access) { return Add(name, nickname, description, null); }
        public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double defaultValue) { return Add(name, nickname, description, defaultValue); }
        public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool defaultValue) { return Add(name, nickname, description, defaultValue); }
        public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) { return Add(name, nickname, description, null); }
        public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) { return Add(name, nickname, description, null); }
    }

    public class GH_OutputParamManager : GH_ParamManager
    {
        internal GH_OutputParamManager(GH_Component owner) : base(owner, owner.Params.Output) { }

        public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) { return Add(name, nickname, description, null); }
        public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) { return Add(name, nickname, description, null); }
        public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) { return Add(name, nickname, description, null); }
    }

    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);
        bool SetData(int index, object data);
    }

    internal class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component component;

        internal GH_DataAccess(GH_Component component)
        {
            this.component = component;
        }

        /// <summary>Reads the input's first source's data, else its default; numbers are converted.</summary>
        public bool GetData<T>(int index, ref T destination)
        {
            GH_Param input = component.Params.Input[index];
            object data = input.Sources.Count > 0 ? input.Sources[0].Data : input.Default;
            if (data is T value)
            {
                destination = value;
                return true;
            }
            if (!(data is IConvertible) || !typeof(IConvertible).IsAssignableFrom(typeof(T))) { return false; }
            destination = (T)Convert.ChangeType(data, typeof(T), CultureInfo.InvariantCulture);
            return true;
        }

        public bool SetData(int index, object data)
        {
            component.Params.Output[index].Data = data;
            return true;
        }
    }

    public abstract class GH_Component : GH_DocumentObject
    {
        private GH_ComponentParamServer parameters;
        private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
          : base(name, nickname, description, category, subCategory)
        {
        }

        /// <summary>The inputs and outputs, registered on first use, after the component's constructor.</summary>
        public GH_ComponentParamServer Params
        {
            get
            {
                if (parameters == null)
                {
                    parameters = new GH_ComponentParamServer();
                    RegisterInputParams(new GH_InputParamManager(this));
                    RegisterOutputParams(new GH_OutputParamManager(this));
                }
                return parameters;
            }
        }

        public abstract Guid ComponentGuid { get; }
        protected virtual Bitmap Icon { get { return null; } }
        public Bitmap Icon_24x24 { get { return Icon; } }
        public bool Locked { get; set; }
        public bool Hidden { get; set; }
        public virtual bool IsPreviewCapable { get { return false; } }
        /// <summary>
        /// This stub always gives an empty box, unlike Grasshopper, which computes the box from the
        /// component's previewable output.
        /// </summary>
        public virtual BoundingBox ClippingBox { get { return BoundingBox.Empty; } }

        internal override IEnumerable<GH_Param> Outputs { get { return Params.Output; } }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        /// <summary>
        /// The base draws nothing in this stub, unlike Grasshopper, which draws the previewable
        /// outputs.
        /// </summary>
        public virtual void DrawViewportWires(IGH_PreviewArgs args)
        {
        }

        /// <summary>
        /// The base adds no items in this stub, unlike Grasshopper, whose default menu holds the
        /// standard component items.
        /// </summary>
        public virtual bool AppendMenuItems(ToolStripDropDown menu)
        {
            return false;
        }

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            messages.Add(new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text));
        }

        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level)
        {
            return messages.Where(m => m.Key == level).Select(m => m.Value).ToList();
        }

        /// <summary>Solves the feeding components first, then this one, unless it is disabled.</summary>
        internal void SolveIfExpired()
        {
            if (!Expired || Locked || Document == null) { return; }
            Expired = false;
            foreach (GH_Param source in Params.Input.SelectMany(i => i.Sources))
            {
                source.Owner?.SolveIfExpired();
            }
            messages.Clear();
            Params.Output.ForEach(o => o.Data = null);
            try
            {
                SolveInstance(new GH_DataAccess(this));
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
            }
        }

        protected static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text)
        {
            var item = new ToolStripMenuItem(text);
            menu.Items.Add(item);
            return item;
        }

        protected static ToolStripSeparator Menu_AppendSeparator(ToolStripDropDown menu)
        {
            var separator = new ToolStripSeparator();
            menu.Items.Add(separator);
            return separator;
        }

        protected void Menu_AppendRuntimeMessages(ToolStripDropDown menu)
        {
            messages.ForEach(m => Menu_AppendItem(menu, m.Key + ": " + m.Value));
        }

        protected void Menu_AppendPreviewItem(ToolStripDropDown menu)
        {
            ToolStripMenuItem item = Menu_AppendItem(menu, "Preview");
            item.CheckOnClick = true;
            item.Checked = !Hidden;
            item.CheckedChanged += (sender, e) => Hidden = !item.Checked;
        }

        protected void Menu_AppendEnableItem(ToolStripDropDown menu)
        {
            ToolStripMenuItem item = Menu_AppendItem(menu, "Enabled");
            item.CheckOnClick = true;
            item.Checked = !Locked;
            item.CheckedChanged += (sender, e) => Locked = !item.Checked;
        }
    }
}
