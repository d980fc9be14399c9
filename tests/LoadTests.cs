/*
 * Loads the plugin assembly by reflection, creating its assembly info and every component type,
 * and checks the identity and naming data that a host needs to list them.
 */
using System;
using System.Linq;
using System.Reflection;
using App.Meshing;
using Grasshopper.Kernel;
using Xunit;

// The components share the host's static state (active document, canvas, unit scale).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    public class LoadTests
    {
        [Fact]
        public void HostFindsAndCreatesThePluginAndItsComponents()
        {
            Type[] types = typeof(CaptureComponent).Assembly.GetTypes();
            // Single throws unless there is exactly one assembly info type.
            var info = (GH_AssemblyInfo)Activator.CreateInstance(types.Single(t => t.IsSubclassOf(typeof(GH_AssemblyInfo))));
            // Each component type must have a public parameterless constructor for this to
            // succeed.
            var components = types.Where(t => t.IsSubclassOf(typeof(GH_Component))).Select(t => (GH_Component)Activator.CreateInstance(t)).ToList();

            Assert.NotEqual(Guid.Empty, info.Id);
            Assert.All(new[] { info.Name, info.Description, info.AuthorName }, text => Assert.False(string.IsNullOrEmpty(text)));
            Assert.Equal(2, components.Count);
            // Two component GUIDs plus the plugin ID must be three distinct values.
            Assert.Equal(3, components.Select(c => c.ComponentGuid).Append(info.Id).Distinct().Count());
            foreach (GH_Component component in components)
            {
                Assert.All(new[] { component.Name, component.NickName, component.Category, component.SubCategory }, text => Assert.False(string.IsNullOrEmpty(text)));
                // No component is expected to supply a 24 pixel icon.
                Assert.Null(component.Icon_24x24);
            }
        }
    }
}
