using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using App.Text;

namespace App.Meshing
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class ImageResources
    {
        private static ResourceManager resourceManager;

        private static CultureInfo resourceCulture;

        internal ImageResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceStore
        {
            get
            {
                if ((resourceManager == null))
                {
                    resourceManager = new ResourceManager(
                        "\u00A0.\u2003", typeof(ImageResources).Assembly);
                }

                return resourceManager;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap LoadIcon01()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText111(), resourceCulture);
        }

        internal static Bitmap LoadIcon02()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText112(), resourceCulture);
        }

        internal static Bitmap LoadIcon03()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText113(), resourceCulture);
        }

        internal static Bitmap LoadIcon04()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText114(), resourceCulture);
        }

        internal static Bitmap LoadIcon05()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText115(), resourceCulture);
        }

        internal static Bitmap LoadIcon06()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText116(), resourceCulture);
        }

        internal static Bitmap LoadIcon07()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText117(), resourceCulture);
        }

        internal static Bitmap LoadIcon08()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText118(), resourceCulture);
        }

        internal static Bitmap LoadIcon09()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText119(), resourceCulture);
        }

        internal static Bitmap LoadIcon10()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText120(), resourceCulture);
        }

        internal static Bitmap LoadIcon11()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText121(), resourceCulture);
        }

        internal static Bitmap LoadIcon12()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText122(), resourceCulture);
        }

        internal static Bitmap LoadIcon13()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText123(), resourceCulture);
        }

        internal static Bitmap LoadIcon14()
        {
            return (Bitmap) ResourceStore.GetObject(
                StringTable.GetText124(), resourceCulture);
        }
    }
}
