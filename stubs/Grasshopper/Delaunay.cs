// Stand-in for the host, Grasshopper (assembly Grasshopper): its 2-D nodes and Delaunay solver. No
// NuGet package offers this, so the triangulation is done for real (Bowyer-Watson) on the nodes'
// X and Y: mesh vertex i is node i at Z = 0, one face per triangle.
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Geometry
{
    public class Node2
    {
        public Node2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    public class Node2List : List<Node2>
    {
        public Node2List(IEnumerable<Point3d> points) : base(points.Select(p => new Node2(p.X, p.Y))) { }
    }
}

namespace Grasshopper.Kernel.Geometry.Delaunay
{
    public class Face
    {
        public Face(int a, int b, int c)
        {
            A = a;
            B = b;
            C = c;
        }

        public int A { get; }
        public int B { get; }
        public int C { get; }
    }

    public static class Solver
    {
        /// <summary>Triangulates the nodes; fills faces with the triangles and returns them as a mesh.</summary>
        public static Mesh Solve_Mesh(Node2List nodes, double jitter, ref List<Face> faces)
        {
            // Nodes are moved into a unit square around the origin, so the tolerance below suits any
            // scale; a triangle far around them follows, its corners after the nodes.
            int n = nodes.Count;
            double minX = nodes.Min(v => v.X), minY = nodes.Min(v => v.Y);
            double size = System.Math.Max(nodes.Max(v => v.X) - minX, nodes.Max(v => v.Y) - minY);
            size = size > 0 ? size : 1;
            var x = nodes.Select(v => (v.X - minX) / size - 0.5).Concat(new[] { -50.0, 0, 50 }).ToList();
            var y = nodes.Select(v => (v.Y - minY) / size - 0.5).Concat(new[] { -50.0, 50, -50 }).ToList();
            var triangles = new List<int[]> { new[] { n, n + 1, n + 2 } };
            var seen = new HashSet<Point2d>();

            for (int p = 0; p < n; p++)
            {
                if (!seen.Add(new Point2d(x[p], y[p]))) { continue; }
                List<int[]> bad = triangles.Where(t => InCircle(x, y, t, p)).ToList();
                // The cavity's boundary: the edges of exactly one bad triangle.
                var edges = bad.SelectMany(t => new[] { new[] { t[0], t[1] }, new[] { t[1], t[2] }, new[] { t[2], t[0] } })
                    .GroupBy(e => (System.Math.Min(e[0], e[1]), System.Math.Max(e[0], e[1]))).Where(g => g.Count() == 1).Select(g => g.First());
                triangles = triangles.Except(bad).Concat(edges.Select(e => new[] { e[0], e[1], p })).ToList();
            }

            faces = new List<Face>();
            var mesh = new Mesh();
            for (int i = 0; i < n; i++) { mesh.Vertices.Add(nodes[i].X, nodes[i].Y, 0); }
            foreach (int[] t in triangles.Where(t => t.All(v => v < n)))
            {
                faces.Add(new Face(t[0], t[1], t[2]));
                mesh.Faces.AddFace(t[0], t[1], t[2]);
            }
            return mesh;
        }

        /// <summary>Whether node p lies strictly inside the circle through the triangle's corners.</summary>
        private static bool InCircle(List<double> x, List<double> y, int[] t, int p)
        {
            double ax = x[t[0]] - x[p], ay = y[t[0]] - y[p], bx = x[t[1]] - x[p], by = y[t[1]] - y[p], cx = x[t[2]] - x[p], cy = y[t[2]] - y[p];
            double det = (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay);
            double orientation = (x[t[1]] - x[t[0]]) * (y[t[2]] - y[t[0]]) - (y[t[1]] - y[t[0]]) * (x[t[2]] - x[t[0]]);
            return orientation > 0 ? det > 1e-12 : det < -1e-12;
        }
    }
}
