/*
 * Runs the Delaunay mesher inside a real document, feeding a point cloud through a wired source
 * parameter and reading back the mesh. The constructor wires the source into the mesher's first
 * input once, and each test then only swaps the data through Solve. The tests check vertex
 * positions, face count and colours on a grid, a single colour override, and the outputs for too
 * few points and for no cloud.
 */
using System.Drawing;
using System.Linq;
using App.Meshing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace App.Tests
{
    public class DelaunayMeshTests
    {
        readonly GH_Document doc = new GH_Document();
        readonly DelaunayMeshComponent mesher = new DelaunayMeshComponent();
        readonly GH_Param cloudSource = new GH_Param("Cloud", "Cloud", "Cloud");

        public DelaunayMeshTests()
        {
            doc.AddObject(cloudSource, false);
            doc.AddObject(mesher, false);
            mesher.Params.Input[0].AddSource(cloudSource);
        }

        /// <summary>
        /// Setting the data and expiring with a recompute makes the wired mesher solve again, so
        /// the first output holds the mesh for this cloud.
        /// </summary>
        Mesh Solve(object cloud)
        {
            cloudSource.Data = cloud;
            cloudSource.ExpireSolution(true);
            return (Mesh)mesher.Params.Output[0].Data;
        }

        [Fact]
        public void GridInTheDefaultPlaneGivesAVertexPerPointInItsColour()
        {
            // A 4 x 3 grid in the world ZX plane, the default plane, each point with its own colour.
            var cloud = new PointCloud();
            // Point i sits at column i % 4 and row i / 4, 10 units apart, so i = 5 lands at (10,
            // 0, 10); red i * 20 reaches 220 at most.
            for (int i = 0; i < 12; i++) { cloud.Add(new Point3d(i % 4 * 10, 0, i / 4 * 10), Color.FromArgb(i * 20, 100, 50)); }

            Mesh mesh = Solve(cloud);

            Assert.Equal(12, mesh.Vertices.Count);
            // A 4 by 3 grid has 3 by 2 cells, each split into two triangles.
            Assert.Equal(2 * 3 * 2, mesh.Faces.Count);
            for (int i = 0; i < 12; i++)
            {
                // Mesh vertices are single precision, so positions are compared within a
                // tolerance.
                Assert.True(new Point3d(mesh.Vertices[i]).DistanceTo(cloud[i].Location) < 1e-4);
                Assert.Equal(cloud[i].Color.ToArgb(), mesh.VertexColors[i].ToArgb());
            }

            var colourSource = new GH_Param("Colour", "Colour", "Colour") { Data = Color.Blue };
            // A colour wired into the second input replaces every per-point colour.
            mesher.Params.Input[1].AddSource(colourSource);
            mesh = Solve(cloud);
            Assert.All(mesh.VertexColors.Cast<Color>(), c => Assert.Equal(Color.Blue.ToArgb(), c.ToArgb()));
        }

        [Fact]
        public void TooFewPointsGiveAnEmptyMeshAndNoCloudNoOutput()
        {
            // Two points cannot form a triangle.
            var cloud = new PointCloud(new[] { new Point3d(0, 0, 0), new Point3d(1, 0, 1) });

            Assert.Empty(Solve(cloud).Vertices);
            Assert.Null(Solve(null));
        }
    }
}
