// Stand-in for the host, Grasshopper (assembly Grasshopper): the document, its objects, scheduled
// solutions, the active canvas and the plug-in's assembly info. It does what a host does for the
// plug-in's components, plainly; a host program (example/, the tests) drives it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Grasshopper.GUI.Canvas;

namespace Grasshopper
{
    public static class Instances
    {
        public static GH_Canvas ActiveCanvas { get; } = new GH_Canvas();
    }
}

namespace Grasshopper.GUI.Canvas
{
    public class GH_Canvas
    {
        /// <summary>Set by the host.</summary>
        public Kernel.GH_Document Document { get; set; }
    }
}

namespace Grasshopper.Kernel
{
    public delegate void GH_ScheduleDelegate(GH_Document document);

    public abstract class GH_AssemblyInfo
    {
        public virtual string Name { get { return null; } }
        public virtual Bitmap Icon { get { return null; } }
        public virtual string Description { get { return null; } }
        public virtual Guid Id { get { return Guid.Empty; } }
        public virtual string AuthorName { get { return null; } }
        public virtual string AuthorContact { get { return null; } }
    }

    public interface IGH_Attributes
    {
        PointF Pivot { get; set; }
    }

    public class GH_Attributes : IGH_Attributes
    {
        public PointF Pivot { get; set; }
    }

    public abstract class GH_DocumentObject
    {
        internal GH_Document Document;

        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subCategory;
        }

        public string Name { get; }
        public string NickName { get; }
        public string Description { get; }
        public string Category { get; }
        public string SubCategory { get; }
        public IGH_Attributes Attributes { get; set; } = new GH_Attributes();
        public bool Expired { get; internal set; } = true;

        /// <summary>The params whose recipients are expired with this object.</summary>
        internal abstract IEnumerable<GH_Param> Outputs { get; }

        public virtual void AddedToDocument(GH_Document document)
        {
        }

        public virtual void RemovedFromDocument(GH_Document document)
        {
        }

        /// <summary>Expires this object and what it feeds; recompute starts a new solution.</summary>
        public void ExpireSolution(bool recompute)
        {
            Expired = true;
            foreach (GH_Param recipient in Outputs.SelectMany(o => o.Recipients))
            {
                recipient.Owner?.ExpireSolution(false);
            }
            if (recompute) { Document?.NewSolution(false); }
        }
    }

    public class GH_Document
    {
        private readonly List<GH_DocumentObject> objects = new List<GH_DocumentObject>();
        private List<GH_ScheduleDelegate> scheduled = new List<GH_ScheduleDelegate>();
        private int scheduleDelay;
        private bool solving;

        public IReadOnlyList<GH_DocumentObject> Objects { get { return objects; } }

        public bool AddObject(GH_DocumentObject obj, bool update)
        {
            objects.Add(obj);
            obj.Document = this;
            obj.AddedToDocument(this);
            return true;
        }

        public bool RemoveObject(GH_DocumentObject obj, bool update)
        {
            if (!objects.Remove(obj)) { return false; }
            obj.RemovedFromDocument(this);
            obj.Document = null;
            return true;
        }

        /// <summary>Solves the expired components, each after the components that feed it.</summary>
        public void NewSolution(bool expireAllObjects)
        {
            if (solving) { return; }
            solving = true;
            try
            {
                List<GH_Component> components = objects.OfType<GH_Component>().ToList();
                if (expireAllObjects) { components.ForEach(c => c.Expired = true); }
                components.ForEach(c => c.SolveIfExpired());
            }
            finally
            {
                solving = false;
            }
        }

        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback)
        {
            scheduleDelay = Math.Max(scheduleDelay, delay);
            scheduled.Add(callback);
        }

        /// <summary>
        /// Host side: after the delay, calls the pending callbacks, then solves anew; repeats while
        /// callbacks are pending, at most maxRuns times. Returns how many times it ran.
        /// </summary>
        public int RunScheduledSolutions(int maxRuns)
        {
            int runs = 0;
            for (; runs < maxRuns && scheduled.Count > 0; runs++)
            {
                List<GH_ScheduleDelegate> due = scheduled;
                scheduled = new List<GH_ScheduleDelegate>();
                Thread.Sleep(scheduleDelay);
                scheduleDelay = 0;
                due.ForEach(callback => callback(this));
                NewSolution(false);
            }
            return runs;
        }
    }
}
