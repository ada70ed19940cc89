// Stand-in for HelixToolkit.Wpf (a 3D renderer, not served by the package registry for this framework).
// It keeps the visuals, helpers and viewport members that DormeRex calls; they hold their values and draw nothing.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;

[assembly: XmlnsDefinition("http://helix-toolkit.org/wpf", "HelixToolkit.Wpf")]

namespace HelixToolkit.Wpf
{
    public class HelixViewport3D : Control
    {
        public ObservableCollection<Visual3D> Children { get; } = new ObservableCollection<Visual3D>();
        public ProjectionCamera Camera { get; set; } = new PerspectiveCamera();
        /// <summary>
        /// ZoomExtents does nothing in this stub. In HelixToolkit it moves the camera so that the
        /// whole model fits the view.
        /// </summary>
        public void ZoomExtents(double animationTime) { }
    }

    public class SunLight : ModelVisual3D { }

    public class MeshVisual3D : ModelVisual3D { }

    public class BoxVisual3D : ModelVisual3D
    {
        public Point3D Center { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public Material Material { get; set; }
    }

    public class ExtrudedVisual3D : ModelVisual3D
    {
        public PointCollection Section { get; set; }
        public Point3DCollection Path { get; set; }
        public Vector3D SectionXAxis { get; set; }
        public bool IsPathClosed { get; set; }
        public bool IsSectionClosed { get; set; }
        public Brush Fill { get; set; }
    }

    public class Polygon
    {
        public PointCollection Points { get; } = new PointCollection();
    }

    public class Polygon3D
    {
        public Polygon3D(IList<Point3D> points) { Points = points; }
        public IList<Point3D> Points { get; }

        // The plane of DormeRex's polygons is x = constant: their outline is (y, z).
        public Polygon Flatten()
        {
            var polygon = new Polygon();
            foreach (var p in Points)
                polygon.Points.Add(new Point(p.Y, p.Z));
            return polygon;
        }
    }

    public static class CuttingEarsTriangulator
    {
        // Fan triangles over the outline.
        public static Int32Collection Triangulate(IList<Point> contour)
        {
            var indices = new Int32Collection();
            // Fan triangles from vertex 0 cover only convex outlines correctly. HelixToolkit's
            // ear-cutting triangulator also handles concave ones.
            for (int i = 1; i + 1 < contour.Count; i++)
            {
                indices.Add(0);
                indices.Add(i);
                indices.Add(i + 1);
            }
            return indices;
        }
    }

    public class MeshBuilder
    {
        private readonly MeshGeometry3D mesh = new MeshGeometry3D();

        /// <summary>
        /// Both flags are ignored here, so the mesh gets no normals or texture coordinates.
        /// HelixToolkit's MeshBuilder creates them when asked.
        /// </summary>
        public MeshBuilder(bool generateNormals, bool generateTextureCoordinates) { }

        public void Append(IList<Point3D> positions, IList<int> triangleIndices)
        {
            int offset = mesh.Positions.Count;
            foreach (var p in positions)
                mesh.Positions.Add(p);
            foreach (var i in triangleIndices)
                mesh.TriangleIndices.Add(offset + i);
        }

        public MeshGeometry3D ToMesh() { return mesh; }
    }

    public static class MaterialHelper
    {
        public static Material CreateMaterial(Color color) { return new DiffuseMaterial(new SolidColorBrush(color)); }
    }

    public static class Materials
    {
        public static Material White { get; } = MaterialHelper.CreateMaterial(Colors.White);
    }
}
