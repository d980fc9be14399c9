using System;
using System.Drawing;
using App.Text;
using Grasshopper.Kernel;

namespace App.Meshing
{
    public class PluginAssemblyInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get { return StringTable.GetPluginName(); }
        }

        public override Bitmap Icon
        {
            get { return null; }
        }

        public override string Description
        {
            get { return StringTable.GetPluginDescription(); }
        }

        public override Guid Id
        {
            get { return new Guid(StringTable.GetPluginId()); }
        }

        public override string AuthorName
        {
            get { return StringTable.GetAuthorName(); }
        }

        public override string AuthorContact
        {
            get { return StringTable.GetAuthorContact(); }
        }
    }
}
