/*
 * Redraws the main 3D viewport from scratch out of the model data in msbDoc. It clears the
 * viewport, adds a light, places the camera using the longest span, and then turns pairs of
 * element nodes into HelixToolkit extrusions that follow each element. Columns are light-gray
 * square sections. Piles are yellow and are drawn only when soil springs are on and pile elements
 * exist; the interior and the two abutment pile groups each get their own section size. Bentcaps
 * are light-gray rectangles. The deck is one trapezoid extrusion that runs through all deck nodes
 * in element order. The view is fitted to the model at the very end, after every visual is in
 * place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Xml.Linq;

namespace DormeRex
{
    public partial class DormeRexMainWindow : Window
    {
        /// <summary>
        /// Requires msbDoc to hold at least one entry in m_intColumnElementSectionNo, m_lstBentcaps
        /// and m_lstDecks, because element [0] of each is read with no check. Each node index read
        /// from msbDoc must also land inside its coordinate array; an index outside it throws.
        /// </summary>
        private void Helix3D()
        {
            // Clearing removes every child, lights included, so the SunLight must be added again
            // on each redraw or the new model would be drawn without its light.
            this.MainViewPort.Children.Clear();// clear the historical plotting ..

            this.MainViewPort.Children.Add(new HelixToolkit.Wpf.SunLight());

            int i, j;

            // Starts from the single span length. Only when m_intEqualSpanLengths is nonzero are
            // the per-span lengths scanned, and a larger one replaces it. For example, with 80 and
            // spans of 60, 95 and 70, the result is 95. m_dbMultiSpanLengths must then hold at
            // least m_intNumberOfSpans values.
            double dbLongestSpanLength = msbDoc.m_dbSpanLength;
            if (msbDoc.m_intEqualSpanLengths != 0)
            {
                for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
                {
                    if (dbLongestSpanLength < msbDoc.m_dbMultiSpanLengths[i])
                        dbLongestSpanLength = msbDoc.m_dbMultiSpanLengths[i];
                }
            }

            // The camera sits behind the model on the negative Y side and raised by the same
            // amount. For example, a longest span of 95 gives position (0, -95, 95), looking along
            // +X, +Y and down, with Z as up. ZoomExtents at the end refits the distance.
            this.MainViewPort.Camera.Position = new Point3D(0, -dbLongestSpanLength, dbLongestSpanLength);
            this.MainViewPort.Camera.LookDirection = new Vector3D(1, 1, -1);
            this.MainViewPort.Camera.UpDirection = new Vector3D(0, 0, 1);


            int intEleNo = 0; int intSec = 0;

            intEleNo = 0;    
            // The section of the first column element sets the size of every column drawn below,
            // so columns with other sections are still drawn at this size.
            intSec = msbDoc.m_intColumnElementSectionNo[0];
            double dbBentcapDiameter = msbDoc.m_lstSections[intSec].m_dbColumnDiameter;

            // When m_intUnit is 1 the diameter is divided by 12. For example, 36 becomes 3.0,
            // which matches the coordinate units the node arrays use in that mode.
            if (msbDoc.m_intUnit == 1)
                dbBentcapDiameter = msbDoc.m_lstSections[intSec].m_dbColumnDiameter / 12.0;

            // A square of side equal to the diameter, centred on the origin. A diameter of 3.0
            // gives the corners (-1.5,-1.5), (1.5,-1.5), (1.5,1.5) and (-1.5,1.5). Every column
            // extrusion shares this one PointCollection as its section.
            PointCollection Contour = new PointCollection();
            Contour.Add(new Point(-dbBentcapDiameter / 2.0, -dbBentcapDiameter / 2.0));
            Contour.Add(new Point(dbBentcapDiameter / 2.0, -dbBentcapDiameter / 2.0));
            Contour.Add(new Point(dbBentcapDiameter / 2.0, dbBentcapDiameter / 2.0));
            Contour.Add(new Point(-dbBentcapDiameter / 2.0, dbBentcapDiameter / 2.0));


            List<Point3D> vertices = new List<Point3D>();

            for (i = 0; i < Contour.Count; i++)
            {
                vertices.Add(new Point3D(0, Contour[i].X, Contour[i].Y));
            }

            var cap = new HelixToolkit.Wpf.Polygon3D(vertices);



            var modelVisual3D = new HelixToolkit.Wpf.MeshVisual3D();
            var mesh = new System.Windows.Media.Media3D.GeometryModel3D();

            var meshBuilder = new HelixToolkit.Wpf.MeshBuilder(false, false);
            var indices = HelixToolkit.Wpf.CuttingEarsTriangulator.Triangulate(cap.Flatten().Points);
            meshBuilder.Append(cap.Points, indices);
            mesh.Geometry = meshBuilder.ToMesh();
            mesh.Material = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.LightGray);
            mesh.BackMaterial = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.LightGray);
            modelVisual3D.Content = mesh;


            // Each column element gets its own open extrusion, swept along the straight line from
            // its first node to its second.
            for (i = 0; i < msbDoc.m_intNumMultiSpanColumnElements; i++)
            {
                HelixToolkit.Wpf.ExtrudedVisual3D cap1 = new HelixToolkit.Wpf.ExtrudedVisual3D();
                cap1.Section = Contour;
                cap1.Fill = System.Windows.Media.Brushes.LightGray;
                cap1.IsPathClosed = false;
                cap1.IsSectionClosed = true;

                Point3DCollection Path = new Point3DCollection();

                // Maps the section's X onto global Y. Since the section is a square, this only
                // sets how the square is turned about the element axis.
                cap1.SectionXAxis = new Vector3D(0, 1, 0);

                // The visual is added before its path is known. If the length check below skips an
                // element, that element's extrusion stays in the viewport with no path.
                this.MainViewPort.Children.Add(cap1);

                // Element node numbers are 1-based, so 1 is subtracted to get the row in
                // m_dbMultiSpanColumnNodeCoor. intEleNo holds that start-node row here, despite
                // its name.
                intEleNo = msbDoc.m_intMultiSpanColumnElementNodes[i, 0] - 1;
                int intNd2 = msbDoc.m_intMultiSpanColumnElementNodes[i, 1] - 1;
                double dbX1 = msbDoc.m_dbMultiSpanColumnNodeCoor[intEleNo, 0];
                double dbY1 = msbDoc.m_dbMultiSpanColumnNodeCoor[intEleNo, 1];
                double dbZ1 = msbDoc.m_dbMultiSpanColumnNodeCoor[intEleNo, 2];


                double dbX2 = msbDoc.m_dbMultiSpanColumnNodeCoor[intNd2, 0];
                double dbY2 = msbDoc.m_dbMultiSpanColumnNodeCoor[intNd2, 1];
                double dbZ2 = msbDoc.m_dbMultiSpanColumnNodeCoor[intNd2, 2];

                double dbLength = Math.Sqrt((dbX2 - dbX1) * (dbX2 - dbX1) + (dbY2 - dbY1) * (dbY2 - dbY1) + (dbZ2 - dbZ1) * (dbZ2 - dbZ1));

                // Coincident nodes, meaning a length under 1e-10, give no direction to sweep
                // along, so the element gets no path.
                if (dbLength < 1e-10)
                    continue;

                double dbXc = (dbX2 + dbX1) / 2.0;
                double dbYc = (dbY2 + dbY1) / 2.0;
                double dbZc = (dbZ2 + dbZ1) / 2.0;

                double dbExN = (dbX2 - dbX1) / dbLength;
                double dbEyN = (dbY2 - dbY1) / dbLength;
                double dbEzN = (dbZ2 - dbZ1) / dbLength;

                // Path is created fresh for each element, so this branch always adds the start
                // node. Each column therefore becomes a two-point extrusion from node 1 to node 2.
                if (Path.Count == 0)
                {
                    Path.Add(new Point3D(dbX1, dbY1, dbZ1));
                }
                Path.Add(new Point3D(dbX2, dbY2, dbZ2));


                cap1.Path = Path;
            }


            // Pile drawing needs both the soil-spring flag and a positive pile element count.
            // Without them, all pile groups, including the abutment piles, are left out.
            if (msbDoc.m_blActivateSoilSprings == true && msbDoc.m_intNumMultiSpanPileElements > 0)
            {

                string[] arrSecNames = null;
                arrSecNames = new string[msbDoc.m_lstSections.Count];

                for (i = 0; i < msbDoc.m_lstSections.Count; i++)
                    arrSecNames[i] = msbDoc.m_lstSections[i].m_strName;

                // The shaft section names must match an entry in m_lstSections. Array.IndexOf
                // returns -1 for a miss, and indexing m_lstSections at -1 further down throws.
                // When m_intUniformColumnLayout is nonzero, the left abutment uses its own shaft
                // name instead of the uniform one.
                int IndexOfUniformShaftSecName = Array.IndexOf(arrSecNames, msbDoc.m_strUniformShaftSectionName);

                // Left abutment

                if (msbDoc.m_intUniformColumnLayout != 0)
                    IndexOfUniformShaftSecName = Array.IndexOf(arrSecNames, msbDoc.m_strLeftAbutmentShaftSectionName);

                // The right abutment index follows the same rule: it starts from the uniform shaft
                // name and switches to the right-abutment name when the layout flag is nonzero.
                int IndexOfUniformShaftSecName1 = Array.IndexOf(arrSecNames, msbDoc.m_strUniformShaftSectionName);

                // Right abutment

                if (msbDoc.m_intUniformColumnLayout != 0)
                    IndexOfUniformShaftSecName1 = Array.IndexOf(arrSecNames, msbDoc.m_strRightAbutmentShaftSectionName);

                // As with columns, the first pile element's section sets the size of every
                // interior pile. The divide-by-12 rule for m_intUnit 1 applies again.
                int intCol = msbDoc.m_intPileElementSectionNo[0];

                dbBentcapDiameter = msbDoc.m_lstSections[intCol].m_dbColumnDiameter;

                if (msbDoc.m_intUnit == 1)
                    dbBentcapDiameter = msbDoc.m_lstSections[intCol].m_dbColumnDiameter / 12.0;

                Contour = new PointCollection();
                Contour.Add(new Point(-dbBentcapDiameter / 2.0, -dbBentcapDiameter / 2.0));
                Contour.Add(new Point(dbBentcapDiameter / 2.0, -dbBentcapDiameter / 2.0));
                Contour.Add(new Point(dbBentcapDiameter / 2.0, dbBentcapDiameter / 2.0));
                Contour.Add(new Point(-dbBentcapDiameter / 2.0, dbBentcapDiameter / 2.0));


                vertices = new List<Point3D>();

                for (i = 0; i < Contour.Count; i++)
                {
                    vertices.Add(new Point3D(0, Contour[i].X, Contour[i].Y));
                }

                cap = new HelixToolkit.Wpf.Polygon3D(vertices);



                modelVisual3D = new HelixToolkit.Wpf.MeshVisual3D();
                mesh = new System.Windows.Media.Media3D.GeometryModel3D();

                meshBuilder = new HelixToolkit.Wpf.MeshBuilder(false, false);
                indices = HelixToolkit.Wpf.CuttingEarsTriangulator.Triangulate(cap.Flatten().Points);
                meshBuilder.Append(cap.Points, indices);
                mesh.Geometry = meshBuilder.ToMesh();
                mesh.Material = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Yellow);
                mesh.BackMaterial = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Yellow);
                modelVisual3D.Content = mesh;



                // Interior piles read their node coordinates from m_dbBeamCoor, not from the
                // column node array. Their 1-based node numbers therefore index that array after
                // subtracting 1.
                for (i = 0; i < msbDoc.m_intNumMultiSpanPileElements; i++)
                {
                    HelixToolkit.Wpf.ExtrudedVisual3D cap1 = new HelixToolkit.Wpf.ExtrudedVisual3D();
                    cap1.Section = Contour;
                    cap1.Fill = System.Windows.Media.Brushes.Yellow;
                    cap1.IsPathClosed = false;
                    cap1.IsSectionClosed = true;

                    Point3DCollection Path = new Point3DCollection();

                    cap1.SectionXAxis = new Vector3D(0, 1, 0);

                    this.MainViewPort.Children.Add(cap1);

                    intEleNo = msbDoc.m_intMultiSpanPileElementNodes[i, 0] - 1;
                    int intNd2 = msbDoc.m_intMultiSpanPileElementNodes[i, 1] - 1;
                    double dbX1 = msbDoc.m_dbBeamCoor[intEleNo, 0];
                    double dbY1 = msbDoc.m_dbBeamCoor[intEleNo, 1];
                    double dbZ1 = msbDoc.m_dbBeamCoor[intEleNo, 2];


                    double dbX2 = msbDoc.m_dbBeamCoor[intNd2, 0];
                    double dbY2 = msbDoc.m_dbBeamCoor[intNd2, 1];
                    double dbZ2 = msbDoc.m_dbBeamCoor[intNd2, 2];

                    double dbLength = Math.Sqrt((dbX2 - dbX1) * (dbX2 - dbX1) + (dbY2 - dbY1) * (dbY2 - dbY1) + (dbZ2 - dbZ1) * (dbZ2 - dbZ1));

                    if (dbLength < 1e-10)
                        continue;

                    double dbXc = (dbX2 + dbX1) / 2.0;
                    double dbYc = (dbY2 + dbY1) / 2.0;
                    double dbZc = (dbZ2 + dbZ1) / 2.0;

                    double dbExN = (dbX2 - dbX1) / dbLength;
                    double dbEyN = (dbY2 - dbY1) / dbLength;
                    double dbEzN = (dbZ2 - dbZ1) / dbLength;

                    if (Path.Count == 0)
                    {
                        Path.Add(new Point3D(dbX1, dbY1, dbZ1));
                    }
                    Path.Add(new Point3D(dbX2, dbY2, dbZ2));


                    cap1.Path = Path;
                }

                // The left abutment piles are sized from the section index resolved above. The
                // contour is rebuilt, so the interior pile extrusions keep their own earlier
                // contour object.
                dbBentcapDiameter = msbDoc.m_lstSections[IndexOfUniformShaftSecName].m_dbColumnDiameter;

                if (msbDoc.m_intUnit == 1)
                    dbBentcapDiameter = msbDoc.m_lstSections[IndexOfUniformShaftSecName].m_dbColumnDiameter / 12.0;

                Contour = new PointCollection();
                Contour.Add(new Point(-dbBentcapDiameter / 2.0, -dbBentcapDiameter / 2.0));
                Contour.Add(new Point(dbBentcapDiameter / 2.0, -dbBentcapDiameter / 2.0));
                Contour.Add(new Point(dbBentcapDiameter / 2.0, dbBentcapDiameter / 2.0));
                Contour.Add(new Point(-dbBentcapDiameter / 2.0, dbBentcapDiameter / 2.0));


                vertices = new List<Point3D>();

                for (i = 0; i < Contour.Count; i++)
                {
                    vertices.Add(new Point3D(0, Contour[i].X, Contour[i].Y));
                }

                cap = new HelixToolkit.Wpf.Polygon3D(vertices);



                modelVisual3D = new HelixToolkit.Wpf.MeshVisual3D();
                mesh = new System.Windows.Media.Media3D.GeometryModel3D();

                meshBuilder = new HelixToolkit.Wpf.MeshBuilder(false, false);
                indices = HelixToolkit.Wpf.CuttingEarsTriangulator.Triangulate(cap.Flatten().Points);
                meshBuilder.Append(cap.Points, indices);
                mesh.Geometry = meshBuilder.ToMesh();
                mesh.Material = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Yellow);
                mesh.BackMaterial = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Yellow);
                modelVisual3D.Content = mesh;



                // Drawn the same way as interior piles: one yellow two-point extrusion per
                // element, with coordinates from m_dbBeamCoor and zero-length elements left
                // without a path.
                for (i = 0; i < msbDoc.m_intNumMultiSpanLeftAbutPileElements; i++)
                {
                    HelixToolkit.Wpf.ExtrudedVisual3D cap1 = new HelixToolkit.Wpf.ExtrudedVisual3D();
                    cap1.Section = Contour;
                    cap1.Fill = System.Windows.Media.Brushes.Yellow;
                    cap1.IsPathClosed = false;
                    cap1.IsSectionClosed = true;

                    Point3DCollection Path = new Point3DCollection();

                    cap1.SectionXAxis = new Vector3D(0, 1, 0);

                    this.MainViewPort.Children.Add(cap1);

                    intEleNo = msbDoc.m_intMultiSpanLeftAbutPileElementNodes[i, 0] - 1;
                    int intNd2 = msbDoc.m_intMultiSpanLeftAbutPileElementNodes[i, 1] - 1;
                    double dbX1 = msbDoc.m_dbBeamCoor[intEleNo, 0];
                    double dbY1 = msbDoc.m_dbBeamCoor[intEleNo, 1];
                    double dbZ1 = msbDoc.m_dbBeamCoor[intEleNo, 2];


                    double dbX2 = msbDoc.m_dbBeamCoor[intNd2, 0];
                    double dbY2 = msbDoc.m_dbBeamCoor[intNd2, 1];
                    double dbZ2 = msbDoc.m_dbBeamCoor[intNd2, 2];

                    double dbLength = Math.Sqrt((dbX2 - dbX1) * (dbX2 - dbX1) + (dbY2 - dbY1) * (dbY2 - dbY1) + (dbZ2 - dbZ1) * (dbZ2 - dbZ1));

                    if (dbLength < 1e-10)
                        continue;

                    double dbXc = (dbX2 + dbX1) / 2.0;
                    double dbYc = (dbY2 + dbY1) / 2.0;
                    double dbZc = (dbZ2 + dbZ1) / 2.0;

                    double dbExN = (dbX2 - dbX1) / dbLength;
                    double dbEyN = (dbY2 - dbY1) / dbLength;
                    double dbEzN = (dbZ2 - dbZ1) / dbLength;

                    if (Path.Count == 0)
                    {
                        Path.Add(new Point3D(dbX1, dbY1, dbZ1));
                    }
                    Path.Add(new Point3D(dbX2, dbY2, dbZ2));


                    cap1.Path = Path;
                }

                // The right abutment piles are sized from the right-abutment index. The
                // divide-by-12 rule applies when m_intUnit is 1.
                dbBentcapDiameter = msbDoc.m_lstSections[IndexOfUniformShaftSecName1].m_dbColumnDiameter;

                if (msbDoc.m_intUnit == 1)
                    dbBentcapDiameter = msbDoc.m_lstSections[IndexOfUniformShaftSecName1].m_dbColumnDiameter / 12.0;

                Contour = new PointCollection();
                Contour.Add(new Point(-dbBentcapDiameter / 2.0, -dbBentcapDiameter / 2.0));
                Contour.Add(new Point(dbBentcapDiameter / 2.0, -dbBentcapDiameter / 2.0));
                Contour.Add(new Point(dbBentcapDiameter / 2.0, dbBentcapDiameter / 2.0));
                Contour.Add(new Point(-dbBentcapDiameter / 2.0, dbBentcapDiameter / 2.0));


                vertices = new List<Point3D>();

                for (i = 0; i < Contour.Count; i++)
                {
                    vertices.Add(new Point3D(0, Contour[i].X, Contour[i].Y));
                }

                cap = new HelixToolkit.Wpf.Polygon3D(vertices);



                modelVisual3D = new HelixToolkit.Wpf.MeshVisual3D();
                mesh = new System.Windows.Media.Media3D.GeometryModel3D();

                meshBuilder = new HelixToolkit.Wpf.MeshBuilder(false, false);
                indices = HelixToolkit.Wpf.CuttingEarsTriangulator.Triangulate(cap.Flatten().Points);
                meshBuilder.Append(cap.Points, indices);
                mesh.Geometry = meshBuilder.ToMesh();
                mesh.Material = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Yellow);
                mesh.BackMaterial = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Yellow);
                modelVisual3D.Content = mesh;



                // Same pattern for the right abutment pile elements, again reading m_dbBeamCoor
                // with 1-based node numbers.
                for (i = 0; i < msbDoc.m_intNumMultiSpanRightAbutPileElements; i++)
                {
                    HelixToolkit.Wpf.ExtrudedVisual3D cap1 = new HelixToolkit.Wpf.ExtrudedVisual3D();
                    cap1.Section = Contour;
                    cap1.Fill = System.Windows.Media.Brushes.Yellow;
                    cap1.IsPathClosed = false;
                    cap1.IsSectionClosed = true;

                    Point3DCollection Path = new Point3DCollection();

                    cap1.SectionXAxis = new Vector3D(0, 1, 0);

                    this.MainViewPort.Children.Add(cap1);

                    intEleNo = msbDoc.m_intMultiSpanRightAbutPileElementNodes[i, 0] - 1;
                    int intNd2 = msbDoc.m_intMultiSpanRightAbutPileElementNodes[i, 1] - 1;
                    double dbX1 = msbDoc.m_dbBeamCoor[intEleNo, 0];
                    double dbY1 = msbDoc.m_dbBeamCoor[intEleNo, 1];
                    double dbZ1 = msbDoc.m_dbBeamCoor[intEleNo, 2];


                    double dbX2 = msbDoc.m_dbBeamCoor[intNd2, 0];
                    double dbY2 = msbDoc.m_dbBeamCoor[intNd2, 1];
                    double dbZ2 = msbDoc.m_dbBeamCoor[intNd2, 2];

                    double dbLength = Math.Sqrt((dbX2 - dbX1) * (dbX2 - dbX1) + (dbY2 - dbY1) * (dbY2 - dbY1) + (dbZ2 - dbZ1) * (dbZ2 - dbZ1));

                    if (dbLength < 1e-10)
                        continue;

                    double dbXc = (dbX2 + dbX1) / 2.0;
                    double dbYc = (dbY2 + dbY1) / 2.0;
                    double dbZc = (dbZ2 + dbZ1) / 2.0;

                    double dbExN = (dbX2 - dbX1) / dbLength;
                    double dbEyN = (dbY2 - dbY1) / dbLength;
                    double dbEzN = (dbZ2 - dbZ1) / dbLength;

                    if (Path.Count == 0)
                    {
                        Path.Add(new Point3D(dbX1, dbY1, dbZ1));
                    }
                    Path.Add(new Point3D(dbX2, dbY2, dbZ2));


                    cap1.Path = Path;
                }
            }

            intEleNo = 0;

            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns - 1; j++)
                {
                    // Picks the node midway along the bentcap between two neighbouring columns.
                    // The offset uses integer division; for example, StartNode 21 with 5 elements
                    // between columns gives 21 - 1 + 2 = 22. The loops run over m_intNumberOfSpans
                    // - 1 bents and NumberOfColumns - 1 gaps, so m_lstBentMeshData needs that many
                    // entries.
                    intEleNo = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartNode - 1 + msbDoc.m_intNumberOfElementsBetweenColumns / 2;

                    
                    double dbX1 = msbDoc.m_dbMultiSpanBentcapNodeCoor[intEleNo, 0];
                    double dbY1 = msbDoc.m_dbMultiSpanBentcapNodeCoor[intEleNo, 1];
                    double dbZ1 = msbDoc.m_dbMultiSpanBentcapNodeCoor[intEleNo, 2];


                    double dbBoxDepth = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length;
                    

                    var modelVisual3D1 = new HelixToolkit.Wpf.BoxVisual3D { Center = new Point3D(dbX1, dbY1, dbZ1), Height = msbDoc.m_dbBentcapVerticalHeight, Width = dbBoxDepth, Length = msbDoc.m_dbBentcapHorizontalWidth };
                    modelVisual3D1.Material = HelixToolkit.Wpf.Materials.White;


                }
            }

            
            // The bentcap section comes from the first bentcap's vertical height and horizontal
            // width. No divide-by-12 step is applied here, unlike the column and pile diameters.
            dbBentcapDiameter = msbDoc.m_lstBentcaps[0].m_dbBentcapVerticalHeight;

            double dbBentcapWidth = msbDoc.m_lstBentcaps[0].m_dbBentcapHorizontalWidth;

            Contour = new PointCollection();
            // A rectangle whose section X spans the width and whose section Y spans the height.
            // For example, a width of 6 and a height of 4 give corners from (-3,-2) to (3,2).
            Contour.Add(new Point(-dbBentcapWidth / 2.0, -dbBentcapDiameter / 2.0));
            Contour.Add(new Point(dbBentcapWidth / 2.0, -dbBentcapDiameter / 2.0));
            Contour.Add(new Point(dbBentcapWidth / 2.0, dbBentcapDiameter / 2.0));
            Contour.Add(new Point(-dbBentcapWidth / 2.0, dbBentcapDiameter / 2.0));
            
            vertices = new List<Point3D>();

            for (i = 0; i < Contour.Count; i++)
            {
                vertices.Add(new Point3D(0, Contour[i].X, Contour[i].Y));
            }

            cap = new HelixToolkit.Wpf.Polygon3D(vertices);



            modelVisual3D = new HelixToolkit.Wpf.MeshVisual3D();
            mesh = new System.Windows.Media.Media3D.GeometryModel3D();

            meshBuilder = new HelixToolkit.Wpf.MeshBuilder(false, false);
            indices = HelixToolkit.Wpf.CuttingEarsTriangulator.Triangulate(cap.Flatten().Points);
            meshBuilder.Append(cap.Points, indices);
            mesh.Geometry = meshBuilder.ToMesh();
            mesh.Material = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.LightGray);
            mesh.BackMaterial = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.LightGray);
            modelVisual3D.Content = mesh;
            


            // One extrusion is made per bentcap element. Setting the section X axis to global X
            // lays the cap width along X.
            for (i = 0; i < msbDoc.m_intNumMultiSpanBentcapElements; i++)
            {
                HelixToolkit.Wpf.ExtrudedVisual3D cap1 = new HelixToolkit.Wpf.ExtrudedVisual3D();
                cap1.Section = Contour;
                cap1.Fill = System.Windows.Media.Brushes.LightGray;
                cap1.IsPathClosed = false;
                cap1.IsSectionClosed = true;

                Point3DCollection Path = new Point3DCollection();

                cap1.SectionXAxis = new Vector3D(1, 0, 0);

                this.MainViewPort.Children.Add(cap1);

                // Bentcap node numbers come after all column nodes. Subtracting the column node
                // count and 1 gives the row in m_dbMultiSpanBentcapNodeCoor. For example, with 40
                // column nodes, node 41 maps to row 0.
                intEleNo = msbDoc.m_intMultiSpanBentcapElementNodes[i, 0] - msbDoc.m_intNumMultiSpanColumnNodes - 1;
                int intNd2 = msbDoc.m_intMultiSpanBentcapElementNodes[i, 1] - msbDoc.m_intNumMultiSpanColumnNodes - 1;

                // An element whose node numbers fall inside the column range gives a negative row.
                // It is not drawn, though its extrusion has already been added without a path.
                if(intEleNo >= 0 && intNd2 >= 0)
                {
                    double dbX1 = msbDoc.m_dbMultiSpanBentcapNodeCoor[intEleNo, 0];
                    double dbY1 = msbDoc.m_dbMultiSpanBentcapNodeCoor[intEleNo, 1];
                    double dbZ1 = msbDoc.m_dbMultiSpanBentcapNodeCoor[intEleNo, 2];

                    double dbX2 = msbDoc.m_dbMultiSpanBentcapNodeCoor[intNd2, 0];
                    double dbY2 = msbDoc.m_dbMultiSpanBentcapNodeCoor[intNd2, 1];
                    double dbZ2 = msbDoc.m_dbMultiSpanBentcapNodeCoor[intNd2, 2];

                    double dbLength = Math.Sqrt((dbX2 - dbX1) * (dbX2 - dbX1) + (dbY2 - dbY1) * (dbY2 - dbY1) + (dbZ2 - dbZ1) * (dbZ2 - dbZ1));

                    if (dbLength < 1e-10)
                        continue;

                    double dbXc = (dbX2 + dbX1) / 2.0;
                    double dbYc = (dbY2 + dbY1) / 2.0;
                    double dbZc = (dbZ2 + dbZ1) / 2.0;

                    double dbExN = (dbX2 - dbX1) / dbLength;
                    double dbEyN = (dbY2 - dbY1) / dbLength;
                    double dbEzN = (dbZ2 - dbZ1) / dbLength;

                    if (Path.Count == 0)
                    {
                        Path.Add(new Point3D(dbX1, dbY1, dbZ1));
                    }
                    Path.Add(new Point3D(dbX2, dbY2, dbZ2));


                    cap1.Path = Path;
                }
            }


            // deck...

            double dbDeckHeight = msbDoc.m_lstDecks[0].m_dbBoxDepth;
            // The bottom width is the full box width and the top width is that width minus the
            // overhang. Both use the first deck only.
            double dbDeckDiameter_bottom = msbDoc.m_lstDecks[0].m_dbBoxWidth;
            double dbDeckDiameter_top = msbDoc.m_lstDecks[0].m_dbBoxWidth - msbDoc.m_lstDecks[0].m_dbOverhangWidth;

            if (msbDoc.m_intUnit == 1)
            {
                // Only the overhang is divided by 12 when m_intUnit is 1; the box width is used as
                // stored. For example, a width of 30 and an overhang of 24 give a top width of 30
                // - 2 = 28.
                dbDeckDiameter_top = msbDoc.m_lstDecks[0].m_dbBoxWidth - msbDoc.m_lstDecks[0].m_dbOverhangWidth / 12.0;

            }

            PointCollection Contour2 = new PointCollection();
            // A trapezoid whose edge at section Y = -height/2 uses the top width and whose edge at
            // +height/2 uses the bottom width. A top of 28 and a bottom of 30 give half-widths of
            // 14 and 15.
            Contour2.Add(new Point(-dbDeckDiameter_top / 2.0, -dbDeckHeight / 2.0));
            Contour2.Add(new Point(dbDeckDiameter_top / 2.0, -dbDeckHeight / 2.0));
            Contour2.Add(new Point(dbDeckDiameter_bottom / 2.0, dbDeckHeight / 2.0));
            Contour2.Add(new Point(-dbDeckDiameter_bottom / 2.0, dbDeckHeight / 2.0));


            vertices = new List<Point3D>();

            for (i = 0; i < Contour2.Count; i++)
            {
                vertices.Add(new Point3D(0, Contour2[i].X, Contour2[i].Y));
            }

            cap = new HelixToolkit.Wpf.Polygon3D(vertices);



            modelVisual3D = new HelixToolkit.Wpf.MeshVisual3D();
            mesh = new System.Windows.Media.Media3D.GeometryModel3D();

            meshBuilder = new HelixToolkit.Wpf.MeshBuilder(false, false);
            indices = HelixToolkit.Wpf.CuttingEarsTriangulator.Triangulate(cap.Flatten().Points);
            meshBuilder.Append(cap.Points, indices);
            mesh.Geometry = meshBuilder.ToMesh();
            mesh.Material = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.LightGray);
            mesh.BackMaterial = HelixToolkit.Wpf.MaterialHelper.CreateMaterial(System.Windows.Media.Colors.LightGray);
            modelVisual3D.Content = mesh;


            // The whole deck is one extrusion. Every deck element adds points to the same path
            // instead of getting its own visual.
            HelixToolkit.Wpf.ExtrudedVisual3D cap2 = new HelixToolkit.Wpf.ExtrudedVisual3D();
            cap2.Section = Contour2;
            cap2.Fill = System.Windows.Media.Brushes.LightGray;
            cap2.IsPathClosed = false;
            cap2.IsSectionClosed = true;

            // Path2 is shared by all deck elements and is assigned to cap2 only once, after the
            // loop has filled it.
            Point3DCollection Path2 = new Point3DCollection();

            cap2.SectionXAxis = new Vector3D(0, 1, 0);

            this.MainViewPort.Children.Add(cap2);


            for (i = 0; i < msbDoc.m_intNumMultiSpanDeckElements; i++)
            {
                intEleNo = i;

                // Deck node numbers are turned into rows by subtracting m_intDeckStartNodeNo, with
                // no extra minus 1. For example, with a start node of 101, nodes 101 and 102 map
                // to rows 0 and 1.
                intEleNo = msbDoc.m_intMultiSpanDeckElementNodes[i, 0] - msbDoc.m_intDeckStartNodeNo;
                int intNd2 = msbDoc.m_intMultiSpanDeckElementNodes[i, 1] - msbDoc.m_intDeckStartNodeNo;

                double dbX1 = msbDoc.m_dbMultiSpanDeckNodeCoor[intEleNo, 0];
                double dbY1 = msbDoc.m_dbMultiSpanDeckNodeCoor[intEleNo, 1];
                double dbZ1 = msbDoc.m_dbMultiSpanDeckNodeCoor[intEleNo, 2];


                double dbX2 = msbDoc.m_dbMultiSpanDeckNodeCoor[intNd2, 0];
                double dbY2 = msbDoc.m_dbMultiSpanDeckNodeCoor[intNd2, 1];
                double dbZ2 = msbDoc.m_dbMultiSpanDeckNodeCoor[intNd2, 2];

                double dbLength = Math.Sqrt((dbX2 - dbX1) * (dbX2 - dbX1) + (dbY2 - dbY1) * (dbY2 - dbY1) + (dbZ2 - dbZ1) * (dbZ2 - dbZ1));

                // A zero-length deck element adds no point, so the path passes straight on to the
                // next element's end node.
                if (dbLength < 1e-10)
                    continue;

                double dbXc = (dbX2 + dbX1) / 2.0;
                double dbYc = (dbY2 + dbY1) / 2.0;
                double dbZc = (dbZ2 + dbZ1) / 2.0;

                double dbExN = (dbX2 - dbX1) / dbLength;
                double dbEyN = (dbY2 - dbY1) / dbLength;
                double dbEzN = (dbZ2 - dbZ1) / dbLength;

                var modelVisual3D1 = new HelixToolkit.Wpf.BoxVisual3D { Center = new Point3D(dbXc, dbYc, dbZc), Height = msbDoc.m_dbDeckDepth, Width = msbDoc.m_dbDeckWidth, Length = dbLength };
                modelVisual3D1.Material = HelixToolkit.Wpf.Materials.White;


                // The first deck element that is drawn sets the section X axis to its plan-view
                // normal, (-ey, ex, 0). For example, an element running along +X gives (0, 1, 0).
                // That one orientation holds for the whole deck sweep.
                if (Path2.Count == 0)
                {
                    cap2.SectionXAxis = new Vector3D(-dbEyN, dbExN, 0);
                    Path2.Add(new Point3D(dbX1, dbY1, dbZ1));
                }
                // After the first element, only end nodes are appended. This assumes each element
                // starts where the previous one ended, so the elements must come in chained order;
                // otherwise the sweep cuts straight across the gaps.
                Path2.Add(new Point3D(dbX2, dbY2, dbZ2));

            }
            // If every deck element was skipped, the path stays empty and the deck extrusion shows
            // nothing.
            cap2.Path = Path2;


            // Runs after all visuals are added so the fitted bounds include the whole model. The 0
            // makes the camera change immediate rather than animated.
            this.MainViewPort.ZoomExtents(0);
        }
    }
}
