// Stand-in for Rhino's document (part of the host, Rhino): the active document, its model units
// and the document events that the plug-in listens to. Rhino's geometry comes from Rhino3dm.
using System;

namespace Rhino
{
    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(RhinoDoc document)
        {
            Document = document;
        }

        public RhinoDoc Document { get; }
    }

    public class DocumentOpenEventArgs : DocumentEventArgs
    {
        public DocumentOpenEventArgs(RhinoDoc document) : base(document) { }
    }

    public class RhinoDoc
    {
        private UnitSystem modelUnitSystem = UnitSystem.Millimeters;

        public static event EventHandler<DocumentEventArgs> DocumentPropertiesChanged;
        public static event EventHandler<DocumentOpenEventArgs> EndOpenDocument;

        /// <summary>Set by the host.</summary>
        public static RhinoDoc ActiveDoc { get; set; }

        public UnitSystem ModelUnitSystem
        {
            get { return modelUnitSystem; }
            set
            {
                modelUnitSystem = value;
                DocumentPropertiesChanged?.Invoke(this, new DocumentEventArgs(this));
            }
        }

        /// <summary>Host side: the document becomes the active one and EndOpenDocument is raised.</summary>
        public static void Open(RhinoDoc document)
        {
            ActiveDoc = document;
            EndOpenDocument?.Invoke(document, new DocumentOpenEventArgs(document));
        }
    }
}
