/*
 * Computes the deformed node coordinates and draws the mesh with OpenGL. Each row of
 * msbDoc.m_dbDisp holds a time in column 0 followed by ux, uy, uz of node k in columns 3k+1 to
 * 3k+3; m_dbDispGrav uses the same layout in row 0. TransferDisplacementOutput reads the times,
 * FindMaxDisp sets the scale factors, RecalcOrtho sets the view box, and DrawFiniteElementMesh
 * moves the nodes, computes the colour range for deformedMesh, applies zoom and rotation, and
 * draws the lines. The view state (centre, ortho box, zoom, angles) and the deformed coordinates
 * are kept in msbDoc and shared with the other views.
 */
using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace DormeRex
{
    // OpenGL drawing of the deformed mesh in DeformedMesh, on the model of MeshView: the nodes of m_dbBeamCoor moved by
    // the displacements that the output readers put in msbDoc.m_dbDisp (row = step or mode) and msbDoc.m_dbDispGrav (gravity).
    public class DefMeshView
    {
        public GLControl glcDef;
        public DormeRexDoc msbDoc;
        public DefMeshData defMeshData;
        public DeformedMesh deformedMesh;
        public bool m_blDeformedMesh;
        public int m_intCurrStep;
        public int m_intGraphType;  // 0 deformed shape, 1-3 displacement X/Y/Z, 4 total displacement, 5 plastic hinges
        public int m_intGrav;       // 0: displacements due to gravity, else those of the current step (or mode)
        /// <summary>
        /// Multiplies every displacement when drawing; FindMaxDisp sets it to the gravity factor or
        /// the step factor according to m_intGrav.
        /// </summary>
        public double m_dbScaleFactor = 1.0;
        public double m_dbScaleFactorOrg = 1.0;
        public double m_dbScaleFactorGrav = 1.0;
        /// <summary>
        /// Entry ii - 1 is the scale factor of displacement row ii alone.
        /// </summary>
        public double[] m_dbScaleFactorEigen;
        public double[] m_dbTime;

        // the largest displacement is drawn as this fraction of the model's largest dimension
        public const double m_dbDispFraction = 0.1;

        // time (or frequency for mode shapes) of each output step
        public void TransferDisplacementOutput()
        {
            // One entry per actual output step, taken from column 0 of the matching m_dbDisp row.
            m_dbTime = new double[msbDoc.m_intNumOutStepsActual];
            for (int ii = 0; ii < m_dbTime.Length; ii++)
                m_dbTime[ii] = msbDoc.m_dbDisp[ii, 0];
        }

        // scale factors of the gravity stage, of the steps (or modes) together and of each mode
        public void FindMaxDisp()
        {
            // Gravity uses row 0 of m_dbDispGrav, the combined factor uses rows 1 to last of
            // m_dbDisp, and each per-row factor uses a single row; the Eigen array always has at
            // least one entry, even with one step or none.
            int n = NumDispNodes();
            double size = ModelSize(msbDoc.m_dbBeamCoor, msbDoc.m_intNumBeamNodes);
            int last = msbDoc.m_intNumOutStepsActual - 1;
            m_dbScaleFactorGrav = ScaleFactorFor(MaxDisp(msbDoc.m_dbDispGrav, 0, 0, n), size);
            m_dbScaleFactorOrg = ScaleFactorFor(MaxDisp(msbDoc.m_dbDisp, 1, last, n), size);
            m_dbScaleFactorEigen = new double[Math.Max(last, 1)];
            for (int ii = 1; ii <= last; ii++)
                m_dbScaleFactorEigen[ii - 1] = ScaleFactorFor(MaxDisp(msbDoc.m_dbDisp, ii, ii, n), size);
            // The active factor is picked from m_intGrav as it stands when this method runs.
            m_dbScaleFactor = m_intGrav == 0 ? m_dbScaleFactorGrav : m_dbScaleFactorOrg;
        }

        // minmax[0] = smallest, minmax[1] = largest of the first n values
        public void FindMinMax(double[] data, int n, ref double[] minmax)
        {
            // With n of 0 or less both results are 0; minmax must already have at least two
            // entries.
            minmax[0] = minmax[1] = n > 0 ? data[0] : 0.0;
            for (int ii = 1; ii < n; ii++)
            {
                if (data[ii] < minmax[0]) minmax[0] = data[ii];
                if (data[ii] > minmax[1]) minmax[1] = data[ii];
            }
        }

        // largest nodal displacement (length of the vector ux, uy, uz) over the rows first..last of disp
        public static double MaxDisp(double[,] disp, int first, int last, int numNodes)
        {
            double max = 0;
            // Rows past the end of disp are skipped, so a last beyond the array is clipped; with
            // no rows the result is 0, which ScaleFactorFor turns into 1.
            for (int row = first; row <= last && row < disp.GetLength(0); row++)
            {
                for (int jj = 0; jj < numNodes; jj++)
                    max = Math.Max(max, NodeValue(disp, row, jj, 4));
            }
            return max;
        }

        // largest extent of the model along X, Y or Z
        public static double ModelSize(double[,] coor, int numNodes)
        {
            // On each axis, min and max start from node 0; with no nodes the size is 0. For
            // example, X from -10 to 50, Y from 0 to 8 and Z from 0 to 12 give 60.
            double size = 0;
            for (int s = 0; s < 3; s++)
            {
                double min = 0, max = 0;
                for (int ii = 0; ii < numNodes; ii++)
                {
                    if (ii == 0 || coor[ii, s] < min) min = coor[ii, s];
                    if (ii == 0 || coor[ii, s] > max) max = coor[ii, s];
                }
                size = Math.Max(size, max - min);
            }
            return size;
        }

        public static double ScaleFactorFor(double maxDisp, double modelSize)
        {
            // A zero displacement or an empty model gives 1 instead of a division by zero. For
            // example, size 60 and largest displacement 0.3 give 0.1 * 60 / 0.3 = 20, so the
            // largest displacement is drawn 6 units long.
            if (maxDisp <= 0 || modelSize <= 0)
                return 1.0;
            return m_dbDispFraction * modelSize / maxDisp;
        }

        // displayed quantity of a node: displacement X, Y, Z (graph types 1-3) or total (4)
        public static double NodeValue(double[,] disp, int row, int node, int graphType)
        {
            // Graph types 1 to 3 take one component directly, type 4 takes the vector length, and
            // types 0 and 5 give 0.
            double ux = disp[row, node * 3 + 1], uy = disp[row, node * 3 + 2], uz = disp[row, node * 3 + 3];
            if (graphType >= 1 && graphType <= 3)
                return disp[row, node * 3 + graphType];
            if (graphType == 4)
                return Math.Sqrt(ux * ux + uy * uy + uz * uz);
            return 0.0;
        }

        // colour of v between min (blue) and max (red) through cyan, green and yellow, as DeformedMeshBar shows it
        public static double[] Rainbow(double v, double min, double max)
        {
            // t runs from 0 at min to 1 at max; equal min and max give 0.5. t = 0 gives blue
            // (0,0,1), 0.25 cyan (0,1,1), 0.5 green (0,1,0), 0.75 yellow (1,1,0) and 1 red
            // (1,0,0).
            double t = max > min ? (v - min) / (max - min) : 0.5;
            return new double[] { Clamp(4 * t - 2), Clamp(Math.Min(4 * t, 4 - 4 * t)), Clamp(2 - 4 * t) };
        }

        private static double Clamp(double x)
        {
            return Math.Max(0.0, Math.Min(1.0, x));
        }

        private int NumDispNodes()
        {
            // Nodes that fit after the time column: 301 columns give (301 - 1) / 3 = 100; taking
            // the smaller with the beam node count keeps lookups inside both arrays.
            return Math.Min(msbDoc.m_intNumBeamNodes, (msbDoc.m_dbDisp.GetLength(1) - 1) / 3);
        }

        public void SetupViewport(float[] ortho)
        {
            // Uses a temporary MeshView bound to this control, so both views set up their viewport
            // the same way.
            new MeshView { glc = glcDef }.SetupViewport(ortho);
        }

        public void RecalcOrtho()
        {
            double[] min = new double[3], max = new double[3];
            for (int ii = 0; ii < msbDoc.m_intNumBeamNodes; ii++)
            {
                for (int s = 0; s < 3; s++)
                {
                    if (ii == 0 || msbDoc.m_dbBeamCoor[ii, s] < min[s]) min[s] = msbDoc.m_dbBeamCoor[ii, s];
                    if (ii == 0 || msbDoc.m_dbBeamCoor[ii, s] > max[s]) max[s] = msbDoc.m_dbBeamCoor[ii, s];
                }
            }

            // Half of the largest extent plus 20 %; extents of 60, 8 and 12 give 36, so X spans
            // from the centre minus 36 to the centre plus 36.
            double range = Math.Max(Math.Max(max[0] - min[0], max[1] - min[1]), max[2] - min[2]) / 2 * 1.2;
            for (int s = 0; s < 3; s++)
                msbDoc.m_dbModelCenterCoorDef[s] = (float)((max[s] + min[s]) / 2);
            double xt = msbDoc.m_dbModelCenterCoorDef[0], yt = msbDoc.m_dbModelCenterCoorDef[1], zt = msbDoc.m_dbModelCenterCoorDef[2];

            msbDoc.m_dbaOrthoDef[0] = (float)(xt - range);
            msbDoc.m_dbaOrthoDef[1] = (float)(xt + range);
            msbDoc.m_dbaOrthoDef[2] = (float)(yt - range);
            msbDoc.m_dbaOrthoDef[3] = (float)(yt + range);
            // The depth range is made far wider than the model, so rotating it does not push any
            // part outside the near and far planes.
            msbDoc.m_dbaOrthoDef[4] = (float)(-zt - range * 10000);
            msbDoc.m_dbaOrthoDef[5] = (float)(-zt + range * 10000);

            // Keeps a copy of the freshly computed box in m_dbaOrthoOrgDef.
            for (int ii = 0; ii < 6; ii++)
                msbDoc.m_dbaOrthoOrgDef[ii] = msbDoc.m_dbaOrthoDef[ii];

            glcDef.Invalidate();
        }

        public void DrawFiniteElementMesh()
        {
            int ii, n = NumDispNodes();
            // Gravity always uses row 0; otherwise m_intCurrStep is clamped to the rows that
            // exist.
            double[,] disp = m_intGrav == 0 ? msbDoc.m_dbDispGrav : msbDoc.m_dbDisp;
            int row = m_intGrav == 0 ? 0 : Math.Max(0, Math.Min(m_intCurrStep, disp.GetLength(0) - 1));

            // deformed coordinates and the displayed quantity at each node
            double[] values = new double[n];
            // Nodes from n onward have no displacement columns, so they are drawn at their
            // undeformed place, and values holds only the first n nodes.
            for (ii = 0; ii < msbDoc.m_intNumBeamNodes; ii++)
            {
                for (int s = 0; s < 3; s++)
                    msbDoc.m_dbDeformedBeamCoor[ii, s] = msbDoc.m_dbBeamCoor[ii, s] + (ii < n ? m_dbScaleFactor * disp[row, ii * 3 + s + 1] : 0);
                if (ii < n)
                    values[ii] = NodeValue(disp, row, ii, m_intGraphType);
            }
            // The range is stored in deformedMesh, and the same range colours the lines drawn
            // below.
            double[] minmax = new double[2];
            FindMinMax(values, n, ref minmax);
            deformedMesh.m_dbMin = minmax[0];
            deformedMesh.m_dbMax = minmax[1];

            SetupViewport(msbDoc.m_dbaOrthoDef);
            glcDef.MakeCurrent();
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();

            // zoom and rotation, as in MeshView
            float m = msbDoc.m_dbZoomFactorDef;
            float[] c = msbDoc.m_dbModelCenterCoorDef;
            // A point p is drawn at m * p - (m - 1) * c, so the centre c stays put under zoom; the
            // two translations come to +c and -c, so the rotations turn the model about its
            // centre.
            float offsetx = -(m - 1) * c[0], offsety = -(m - 1) * c[1], offsetz = -(m - 1) * c[2];
            GL.Translate(m * c[0] + offsetx, m * c[1] + offsety, m * c[2] + offsetz);
            GL.Rotate(msbDoc.m_dbOffsetPhiDef, 1, 0, 0);
            GL.Rotate(msbDoc.m_dbOffsetThetaDef, 0, 1, 0);
            GL.Rotate(msbDoc.m_dbOffsetKappaDef, 0, 0, 1);
            GL.Translate(-m * c[0] - offsetx, -m * c[1] - offsety, -m * c[2] - offsetz);

            GL.LineWidth(1);
            // The optional undeformed mesh is drawn first with thin lines, then the deformed one
            // with thicker lines.
            if (deformedMesh.m_blIncludeUndeformedMesh)
                DrawElements(msbDoc.m_dbBeamCoor, null, null, minmax);

            GL.LineWidth(2);
            DrawElements(msbDoc.m_dbDeformedBeamCoor, values, disp, minmax);

            new MeshView { msbDoc = msbDoc }.DrawAxes(m, offsetx, offsety, offsetz);
            glcDef.SwapBuffers();
        }

        // the lines of the columns, bentcaps, deck and piles and of the links, through the given node coordinates;
        // undeformed (values null) in grey, else coloured by the graph type
        private void DrawElements(double[,] coor, double[] values, double[,] disp, double[] minmax)
        {
            int ii;
            GL.Begin(BeginMode.Lines);
            for (ii = 0; ii < msbDoc.m_intNumColumnEles; ii++)
            {
                bool hinge = false;
                // Hinge marking applies only to graph type 5, outside the gravity stage, and to
                // the first m_intNumMultiSpanColumnElements column elements. Each element owns ifx
                // consecutive status columns, and any non-zero entry at the current step (clamped
                // to the last row) turns it red; for example, 40 elements and 80 columns give ifx
                // = 2, so element 3 checks columns 6 and 7.
                if (values != null && m_intGraphType == 5 && ii < msbDoc.m_intNumMultiSpanColumnElements && m_intGrav != 0)
                {
                    int ifx = msbDoc.m_intPlasticHingeStatus.GetLength(1) / msbDoc.m_intNumMultiSpanColumnElements;
                    for (int k = 0; k < ifx; k++)
                        hinge |= msbDoc.m_intPlasticHingeStatus[Math.Min(m_intCurrStep, msbDoc.m_intPlasticHingeStatus.GetLength(0) - 1), ii * ifx + k] != 0;
                }
                Line(coor, msbDoc.m_intColumnEles[ii, 0], msbDoc.m_intColumnEles[ii, 1], values, minmax, hinge);
            }

            // There is one bent per interior support, so m_intNumberOfSpans - 1 bents; their
            // rigid-link node numbers are 1-based, while the column element nodes above are used
            // as stored.
            for (ii = 0; ii < msbDoc.m_intNumberOfSpans - 1; ii++)
            {
                foreach (var column in msbDoc.m_lstBentMeshData[ii].lstColumnMeshData)
                {
                    if (column.ColumnTopRigidLinkNodes != null && column.ColumnTopRigidLinkNodes.Length > 1)
                        Line(coor, column.ColumnTopRigidLinkNodes[0] - 1, column.ColumnTopRigidLinkNodes[1] - 1, values, minmax, false);
                }
            }
            Links(coor, msbDoc.m_ElePileCapLink, msbDoc.m_TotalPileCapLinks, values, minmax);
            Links(coor, msbDoc.m_intMultiSpanBentcapConnectionElementNodes, msbDoc.m_intNumMultiSpanBentcapConnectionElements, values, minmax);
            Links(coor, msbDoc.m_intMultiSpanDeckHingeLinkElementNodes, msbDoc.m_intNumMultiSpanDeckHingeLinkElement, values, minmax);
            Links(coor, msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes, msbDoc.m_intNumMultiSpanIsolationBearingLinkElement, values, minmax);
            GL.End();
        }

        // elements given by 1-based node numbers
        private void Links(double[,] coor, int[,] eles, int count, double[] values, double[] minmax)
        {
            for (int ii = 0; ii < count; ii++)
                Line(coor, eles[ii, 0] - 1, eles[ii, 1] - 1, values, minmax, false);
        }

        private void Line(double[,] coor, int iNode1, int jNode2, double[] values, double[] minmax, bool hinge)
        {
            if (iNode1 < 0 || jNode2 < 0)
                return;
            float m = msbDoc.m_dbZoomFactorDef;
            float[] c = msbDoc.m_dbModelCenterCoorDef;
            // Each end gets its own colour, so a line's colour can run between the values of its
            // two nodes.
            foreach (int node in new[] { iNode1, jNode2 })
            {
                if (values == null)
                    GL.Color3(System.Drawing.Color.LightGray);
                else if (m_intGraphType >= 1 && m_intGraphType <= 4 && node < values.Length)
                {
                    double[] rgb = Rainbow(values[node], minmax[0], minmax[1]);
                    GL.Color3(rgb[0], rgb[1], rgb[2]);
                }
                else
                    GL.Color3(hinge ? System.Drawing.Color.Red : System.Drawing.Color.Blue);
                // The same zoom about the model centre as in DrawFiniteElementMesh: m * p - (m -
                // 1) * c.
                GL.Vertex3(m * coor[node, 0] - (m - 1) * c[0], m * coor[node, 1] - (m - 1) * c[1], m * coor[node, 2] - (m - 1) * c[2]);
            }
        }
    }
}
