/*
 * Triangulates a point cloud into a mesh as a Grasshopper component. The cloud is mapped from the
 * input plane into world XY, and the Grasshopper Delaunay solver triangulates its 2D nodes. The
 * mesh vertices are then overwritten with the cloud's points and mapped back by the inverse
 * transform. Vertex colors come from the cloud unless a color input is supplied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using GhGeom = Grasshopper.Kernel.Geometry;
using GhDelaunay = Grasshopper.Kernel.Geometry.Delaunay;

using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Collections;

namespace App.Meshing
{
    public class DelaunayMeshComponent : GH_Component
    {
        /// <summary>
        /// Also the default value of the plane input; it is reset at the start of every solve.
        /// </summary>
        Plane pln = Plane.WorldZX;
        /// <summary>
        /// Passed by ref to the solver and kept between solves.
        /// </summary>
        List<GhDelaunay.Face> faces = new List<GhDelaunay.Face>();
        public DelaunayMeshComponent() : base("Points To Mesh", "Points To Mesh", "Convert a cloud of points to a mesh.","BravaRen", "Util") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Points", "Points", "Cloud of points to process.", GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "Color", "Optional color for the cloud of points.", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "Plane", "Optional plane for 2d point projection. Used as reference for solver.", GH_ParamAccess.item, pln);

            // Only the color is optional; the plane falls back to its registered default.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", "Mesh", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Define variables
            Mesh delaunayMesh = new Mesh();
            pln=Plane.WorldZX;
            Color color = Color.OrangeRed;
            //Input get data
            PointCloud pc = new PointCloud();
            if (!DA.GetData<PointCloud>(0, ref pc))
            {
                return;
            }
            // True only when a color was connected, which then overrides any colors stored in the
            // cloud.
            bool col_bool= DA.GetData<Color>(1, ref color);
            DA.GetData<Plane>(2, ref pln);
            //Validate input
            if (pc.IsValid)
            {
                //Duplicate for transformations
                PointCloud copyCloud = (PointCloud)pc.DuplicateShallow();
                // The solver triangulates in 2D, so points are moved from pln into world XY first.
                Transform toXY = Transform.PlaneToPlane(pln, Plane.WorldXY);
                copyCloud.Transform(toXY);
                //Create nodes for solver
                GhGeom.Node2List nodes = new GhGeom.Node2List(copyCloud.GetPoints());
                //Solver
                if (nodes.Count >= 3)
                {
                    delaunayMesh = GhDelaunay.Solver.Solve_Mesh(nodes, 0, ref faces);
                    //Set color
                    if (copyCloud.ContainsColors && col_bool==false)
                    {
                        delaunayMesh.VertexColors.SetColors(copyCloud.GetColors());
                    }
                    else
                    {
                        // Builds one entry per cloud point, all set to the chosen or default
                        // color.
                        delaunayMesh.VertexColors.SetColors(Enumerable.Repeat(0, copyCloud.Count).Select(i => color).ToArray());
                    }
                    //Set topology
                    for (int i = 0; i < delaunayMesh.Vertices.Count; i++)
                    {
                        // Restores full 3D positions, assuming vertex i matches cloud point i.
                        delaunayMesh.Vertices.SetVertex(i, copyCloud.PointAt(i));
                    }
                    // The inverse returns the mesh to the frame of pln.
                    if (toXY.TryGetInverse(out Transform inverse))
                    {
                        delaunayMesh.Transform(inverse);
                    }
                }
            }
            // An empty mesh is output when the cloud is invalid or has fewer than 3 points.
            DA.SetData(0, delaunayMesh);
        }

        protected override System.Drawing.Bitmap Icon => ImageResources.LoadIcon05();


        public override Guid ComponentGuid => new Guid("{1CF52803-CEC3-4B67-9AFD-0D26E498D1F5}");
    }
}
