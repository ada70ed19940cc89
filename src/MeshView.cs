/*
 * Draws a bridge finite-element model held in a DormeRexDoc into an OpenTK GLControl, using
 * immediate-mode OpenGL. RecalcOrtho fits an orthographic box around the beam node coordinates and
 * writes that box and the model center back into the document. DrawFiniteElementMesh reads the
 * box, the zoom factor and three rotation angles from the document, sets the projection through
 * SetupViewport, and draws element lines and node points. It then draws the axes through DrawAxes
 * and swaps buffers. DrawPilecapElements draws pile-cap geometry from flattened arrays, using a
 * zoom and offsets given by its caller. The document is the shared state, so RecalcOrtho has to
 * run after the node coordinates are filled and before drawing; otherwise the box and center
 * describe another model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System;
using System.Timers;
using System.Windows.Threading;
using System.Windows.Media.Media3D;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Drawing;
using OpenTK.Graphics;
using GLControl = OpenTK.GLControl;
using System.Windows.Interop;
using Point = System.Windows.Point;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Keyboard = System.Windows.Input.Keyboard;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using HelixToolkit.Wpf;
using System.Linq;
using Xceed.Wpf.Toolkit;
using System.Runtime.CompilerServices;


namespace DormeRex
{
    public class MeshView
    {
        public FiniteElementMesh feMesh;
        /// <summary>
        /// Control whose pixel size sets the viewport and whose back buffer DrawFiniteElementMesh
        /// presents; it must be assigned before any drawing method runs.
        /// </summary>
        public GLControl glc;
        public bool m_blDeformedMesh;
        public int m_intCurrStep;
        /// <summary>
        /// Source of all geometry, counts and view state (zoom, angles, ortho box, units) read by
        /// every method here; it must be assigned before any of them is called.
        /// </summary>
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Only the flag is initialized here; glc and msbDoc stay null until the owner sets them.
        /// </summary>
        public MeshView()
        {
            m_blDeformedMesh = false;
        }

        /// <summary>
        /// Expects ortho as six values: left, right, bottom, top, near, far. This is the layout
        /// RecalcOrtho writes into m_dbaOrtho.
        /// </summary>
        public void SetupViewport(float[] ortho)
        {
            int w = glc.Width;
            int h = glc.Height;

            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            GL.Ortho((double)ortho[0], (double)ortho[1], (double)ortho[2], (double)ortho[3], (double)ortho[4], (double)ortho[5]);
            // The viewport is made square, with its side set to the larger control dimension and
            // centered on the smaller one, so the square ortho box is not stretched. For example,
            // w=800 and h=600 give Viewport(0, -100, 800, 800); w=600 and h=800 give
            // Viewport(-100, 0, 800, 800).
            if (w > h)
                GL.Viewport(0, -(int)((w - h) / 2.0), w, w);
            else
                GL.Viewport((w - h) / 2, 0, h, h);

            // Later transforms in DrawFiniteElementMesh go to the modelview matrix, so the
            // projection set above stays untouched.
            GL.MatrixMode(MatrixMode.Modelview);
            glc.MakeCurrent();
        }

        /// <summary>
        /// Fits a cube-shaped orthographic box around every beam node, with a 20% margin. The box
        /// is stored both as the working ortho and as the m_dbaOrthoOrg copy. If m_intNumBeamNodes
        /// is 0, the bounds stay 0, range becomes 0 and the box collapses to a point.
        /// </summary>
        public void RecalcOrtho()
        {
            int ii;
            double minX = 0, minY = 0, minZ = 0;
            double maxX = 0, maxY = 0, maxZ = 0;
            double xb, yb, zb, range;

            for (ii = 0; ii < msbDoc.m_intNumBeamNodes; ii++)
            {
                // The first node seeds all six bounds, so the running min and max start from real
                // coordinates rather than 0.
                if (ii == 0)
                {
                    minX = msbDoc.m_dbBeamCoor[ii, 0];
                    maxX = msbDoc.m_dbBeamCoor[ii, 0];
                    minY = msbDoc.m_dbBeamCoor[ii, 1];
                    maxY = msbDoc.m_dbBeamCoor[ii, 1];
                    minZ = msbDoc.m_dbBeamCoor[ii, 2];
                    maxZ = msbDoc.m_dbBeamCoor[ii, 2];
                }
                else
                {
                    if (msbDoc.m_dbBeamCoor[ii, 0] < minX)
                        minX = msbDoc.m_dbBeamCoor[ii, 0];
                    else if (msbDoc.m_dbBeamCoor[ii, 0] > maxX)
                        maxX = msbDoc.m_dbBeamCoor[ii, 0];
                    if (msbDoc.m_dbBeamCoor[ii, 1] < minY)
                        minY = msbDoc.m_dbBeamCoor[ii, 1];
                    else if (msbDoc.m_dbBeamCoor[ii, 1] > maxY)
                        maxY = msbDoc.m_dbBeamCoor[ii, 1];
                    if (msbDoc.m_dbBeamCoor[ii, 2] < minZ)
                        minZ = msbDoc.m_dbBeamCoor[ii, 2];
                    else if (msbDoc.m_dbBeamCoor[ii, 2] > maxZ)
                        maxZ = msbDoc.m_dbBeamCoor[ii, 2];
                }
            }

            // Half the extent on each axis. The largest of the three, times 1.2, sets one
            // half-width for x and y, so the view stays square whatever the model's shape.
            // Example: x 0..100, y 0..20, z -10..10 gives xb=50, yb=10, zb=10 and range=60.
            xb = Math.Abs(maxX - minX) / 2;
            yb = Math.Abs(maxY - minY) / 2;
            zb = Math.Abs(maxZ - minZ) / 2;
            range = Math.Max(Math.Max(xb, yb), zb) * 1.2;
            // Midpoint of the bounding box. It is stored as the model center, which
            // DrawFiniteElementMesh uses as the pivot for zoom and rotation.
            double xt = (maxX + minX) / 2;
            double yt = (maxY + minY) / 2;
            double zt = (maxZ + minZ) / 2;
            msbDoc.m_dbModelCenterCoor[0] = (float)xt;
            msbDoc.m_dbModelCenterCoor[1] = (float)yt;
            msbDoc.m_dbModelCenterCoor[2] = (float)zt;

            // Continuing the example, xt=50 gives left -10 and right 110, and yt=10 gives bottom
            // -50 and top 70.
            msbDoc.m_dbaOrtho[0] = (float)(xt - range);
            msbDoc.m_dbaOrtho[1] = (float)(xt + range);

            msbDoc.m_dbaOrtho[2] = (float)(yt - range);
            msbDoc.m_dbaOrtho[3] = (float)(yt + range);

            // Near and far are pushed out to 10000 times the range, so a rotated model is not
            // clipped in depth.
            msbDoc.m_dbaOrtho[4] = (float)(-zt - range * 10000);
            msbDoc.m_dbaOrtho[5] = (float)(-zt + range * 10000);

            for (ii = 0; ii < 6; ii++)
                msbDoc.m_dbaOrthoOrg[ii] = msbDoc.m_dbaOrtho[ii];

            // Asks the control to repaint with the new box.
            glc.Invalidate();
        }

        /// <summary>
        /// Redraws the whole model: projection, zoom and rotation about the model center, then the
        /// element lines and node points, then the axes, then the buffer swap. Every vertex is
        /// written as m*p + offset.
        /// </summary>
        public void DrawFiniteElementMesh()
        {
            int ii, jj;
            float[] ortho = msbDoc.m_dbaOrtho;
            // The projection is rebuilt on each draw from the document's current ortho box, so
            // changes made by RecalcOrtho show on the next paint.
            SetupViewport(ortho);

            glc.MakeCurrent();

            // The depth buffer is cleared together with the color buffer, so depth values from the
            // previous frame do not hide this frame's geometry.
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();

            #region //------- zoom -------
            float offsetx = 0.0f;
            float offsety = 0.0f;
            float offsetz = 0.0f;

            float m = msbDoc.m_dbZoomFactor;

            // The offset is -(m-1)*c, so m*p + offset equals c + m*(p - c): every point scales
            // about the model center c. For example, c=50, p=100 and m=2 give offset -50 and a
            // drawn coordinate of 150.
            offsetx = -(m - 1) * msbDoc.m_dbModelCenterCoor[0];
            offsety = -(m - 1) * msbDoc.m_dbModelCenterCoor[1];
            offsetz = -(m - 1) * msbDoc.m_dbModelCenterCoor[2];

            // Mouse orientation
            float OffsetPhi = msbDoc.m_dbOffsetPhi, OffsetTheta = msbDoc.m_dbOffsetTheta, OffsetKappa = msbDoc.m_dbOffsetKappa;
            // This translation lands on the scaled center, m*c + offset = c. The three rotations
            // therefore pivot about the model center before the matching translation below moves
            // it back. Each vertex is turned about z first, then y, then x.
            GL.Translate(m * msbDoc.m_dbModelCenterCoor[0] + offsetx, m * msbDoc.m_dbModelCenterCoor[1] + offsety, m * msbDoc.m_dbModelCenterCoor[2] + offsetz);
            GL.Rotate(OffsetPhi, 1, 0, 0);
            GL.Rotate(OffsetTheta, 0, 1, 0);
            GL.Rotate(OffsetKappa, 0, 0, 1);
            GL.Translate(-m * msbDoc.m_dbModelCenterCoor[0] - offsetx, -m * msbDoc.m_dbModelCenterCoor[1] - offsety, -m * msbDoc.m_dbModelCenterCoor[2] - offsetz);
            #endregion

            GL.Color3(System.Drawing.Color.Yellow);
            #region //------- Draw the beam element -------


            int iNode1 = 0;
            int jNode2 = 0;

            //Draw Columns
            GL.LineWidth(2);
            GL.Color3(System.Drawing.Color.Blue);
            // In Lines mode each pair of vertices makes one segment, so every element adds exactly
            // two vertices. LineWidth is set before Begin because it cannot be changed between
            // Begin and End.
            GL.Begin(BeginMode.Lines);
            for (ii = 0; ii < msbDoc.m_intNumColumnEles; ii++)
            {
                // Column element node numbers are used directly as zero-based rows of
                // m_dbBeamCoor, with no -1. A negative entry is skipped.
                iNode1 = msbDoc.m_intColumnEles[ii, 0];
                jNode2 = msbDoc.m_intColumnEles[ii, 1];

                if (iNode1 >= 0 && jNode2 >= 0)
                {
                    GL.Vertex3(m * msbDoc.m_dbBeamCoor[iNode1, 0] + offsetx, m * msbDoc.m_dbBeamCoor[iNode1, 1] + offsety, m * msbDoc.m_dbBeamCoor[iNode1, 2] + offsetz);
                    GL.Vertex3(m * msbDoc.m_dbBeamCoor[jNode2, 0] + offsetx, m * msbDoc.m_dbBeamCoor[jNode2, 1] + offsety, m * msbDoc.m_dbBeamCoor[jNode2, 2] + offsetz);
                }
            }
            GL.End();

            // Multi Span Bent
            for (ii = 0; ii < msbDoc.m_intNumberOfSpans - 1; ii++)
            {
                GL.LineWidth(2);
                GL.Color3(System.Drawing.Color.FromArgb(153, 0, 51));
                GL.Begin(BeginMode.Lines);

                for (jj = 0; jj < msbDoc.m_lstBentMeshData[ii].NumberOfColumns; jj++)
                {
                    try
                    {
                        // Rigid-link node numbers are one-based, so 1 is subtracted. A stored 0
                        // becomes -1 and the test below skips it.
                        iNode1 = msbDoc.m_lstBentMeshData[ii].lstColumnMeshData[jj].ColumnTopRigidLinkNodes[0] - 1;
                        jNode2 = msbDoc.m_lstBentMeshData[ii].lstColumnMeshData[jj].ColumnTopRigidLinkNodes[1] - 1;
                    }
                    catch (Exception ex)
                    {
                        // If reading a column's rigid-link nodes throws, for example because the
                        // list or array is shorter than expected, only that column is skipped and
                        // drawing goes on.
                        continue;
                    }

                    if (iNode1 >= 0 && jNode2 >= 0)
                    {
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[iNode1, 0] + offsetx, m * msbDoc.m_dbBeamCoor[iNode1, 1] + offsety, m * msbDoc.m_dbBeamCoor[iNode1, 2] + offsetz);
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[jNode2, 0] + offsetx, m * msbDoc.m_dbBeamCoor[jNode2, 1] + offsety, m * msbDoc.m_dbBeamCoor[jNode2, 2] + offsetz);
                    }
                }
                GL.End();
            }

            // ------- Draw the PileCap Elements ------------
            if (msbDoc.m_TotalPileCapLinks > 0)
            {
                
                GL.LineWidth(2);
                GL.Color3(System.Drawing.Color.FromArgb(153, 0, 51));
                GL.Begin(BeginMode.Lines);

                for (ii = 0; ii < msbDoc.m_TotalPileCapLinks; ii++)
                {
                    // Pile-cap link node numbers are one-based, like the bent connections and
                    // hinge links below.
                    iNode1 = msbDoc.m_ElePileCapLink[ii, 0] - 1;
                    jNode2 = msbDoc.m_ElePileCapLink[ii, 1] - 1;

                    if (iNode1 >= 0 && jNode2 >= 0)
                    {
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[iNode1, 0] + offsetx, m * msbDoc.m_dbBeamCoor[iNode1, 1] + offsety, m * msbDoc.m_dbBeamCoor[iNode1, 2] + offsetz);
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[jNode2, 0] + offsetx, m * msbDoc.m_dbBeamCoor[jNode2, 1] + offsety, m * msbDoc.m_dbBeamCoor[jNode2, 2] + offsetz);
                    }
                }
                GL.End();
            }
            #endregion

            #region //------- Draw the connecting beams between spans -------

            if (msbDoc.m_intNumMultiSpanBentcapConnectionElements > 0)
            {

                GL.LineWidth(2);
                GL.Color3(System.Drawing.Color.FromArgb(153, 0, 51));
                GL.Begin(BeginMode.Lines);

                for (ii = 0; ii < msbDoc.m_intNumMultiSpanBentcapConnectionElements; ii++)
                {
                    // Node pairs that join bent caps across neighbouring spans are one-based rows
                    // into the beam coordinates.
                    iNode1 = msbDoc.m_intMultiSpanBentcapConnectionElementNodes[ii, 0] - 1;
                    jNode2 = msbDoc.m_intMultiSpanBentcapConnectionElementNodes[ii, 1] - 1;

                    if (iNode1 >= 0 && jNode2 >= 0)
                    {
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[iNode1, 0] + offsetx, m * msbDoc.m_dbBeamCoor[iNode1, 1] + offsety, m * msbDoc.m_dbBeamCoor[iNode1, 2] + offsetz);
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[jNode2, 0] + offsetx, m * msbDoc.m_dbBeamCoor[jNode2, 1] + offsety, m * msbDoc.m_dbBeamCoor[jNode2, 2] + offsetz);
                    }
                }
                GL.End();
            }

            #endregion

            #region //------- Draw the connecting beams at hinges -------

            if (msbDoc.m_intNumMultiSpanDeckHingeLinkElement > 0)
            {
                GL.LineWidth(2);
                GL.Color3(System.Drawing.Color.Blue);
                // The second Color3 call is the color actually used for the hinge links.
                GL.Color3(System.Drawing.Color.FromArgb(153, 0, 51));
                GL.Begin(BeginMode.Lines);

                for (ii = 0; ii < msbDoc.m_intNumMultiSpanDeckHingeLinkElement; ii++)
                {
                    iNode1 = msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[ii, 0] - 1;
                    jNode2 = msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[ii, 1] - 1;

                    if (iNode1 >= 0 && jNode2 >= 0)
                    {
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[iNode1, 0] + offsetx, m * msbDoc.m_dbBeamCoor[iNode1, 1] + offsety, m * msbDoc.m_dbBeamCoor[iNode1, 2] + offsetz);
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[jNode2, 0] + offsetx, m * msbDoc.m_dbBeamCoor[jNode2, 1] + offsety, m * msbDoc.m_dbBeamCoor[jNode2, 2] + offsetz);
                    }
                }
                GL.End();
            }
            #endregion

            #region //------- Draw the connecting beams over the isolation bearings -------
            if (msbDoc.m_intNumMultiSpanIsolationBearingLinkElement > 0)
            {
                GL.LineWidth(2);
                GL.Color3(System.Drawing.Color.FromArgb(153, 0, 51));
                GL.Begin(BeginMode.Lines);

                for (ii = 0; ii < msbDoc.m_intNumMultiSpanIsolationBearingLinkElement; ii++)
                {
                    // Isolation bearing links follow the same one-based, skip-if-negative rule as
                    // the other link arrays.
                    iNode1 = msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[ii, 0] - 1;
                    jNode2 = msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[ii, 1] - 1;

                    if (iNode1 >= 0 && jNode2 >= 0)
                    {
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[iNode1, 0] + offsetx, m * msbDoc.m_dbBeamCoor[iNode1, 1] + offsety, m * msbDoc.m_dbBeamCoor[iNode1, 2] + offsetz);
                        GL.Vertex3(m * msbDoc.m_dbBeamCoor[jNode2, 0] + offsetx, m * msbDoc.m_dbBeamCoor[jNode2, 1] + offsety, m * msbDoc.m_dbBeamCoor[jNode2, 2] + offsetz);
                    }
                }
                GL.End();
            }


            #endregion

            #region //------- Draw the nodes -------
            // Every beam node is drawn as a 4-pixel blue point on top of the element lines.
            GL.PointSize(4);
            GL.Begin(BeginMode.Points);
            for (ii = 0; ii < msbDoc.m_intNumBeamNodes; ii++)
            {

                int nodeIdx = ii;
                GL.Color3(System.Drawing.Color.Blue);

                GL.Vertex3(m * msbDoc.m_dbBeamCoor[nodeIdx, 0] + offsetx, m * msbDoc.m_dbBeamCoor[nodeIdx, 1] + offsety, m * msbDoc.m_dbBeamCoor[nodeIdx, 2] + offsetz);
            }
            GL.End();
            #endregion

            #region //------- Draw the boundary nodes for Piled Foundation Bents -------
            // Foundation type 2 marks the base nodes listed in m_intMultiSpanBaseNodes with larger
            // green points. The listed numbers are one-based rows of m_dbBeamCoor.
            if (msbDoc.m_intFoundationType==2 && msbDoc.m_intNumMultiSpanBaseNodes > 0)
            {
                GL.PointSize(6);
                GL.Begin(BeginMode.Points);
                for (ii = 0; ii < msbDoc.m_intNumMultiSpanBaseNodes; ii++)
                {
                    GL.Color3(System.Drawing.Color.Green);
                    int nodeIdx = this.msbDoc.m_intMultiSpanBaseNodes[ii]-1;
                    GL.Vertex3(m* msbDoc.m_dbBeamCoor[nodeIdx, 0] + offsetx, m * msbDoc.m_dbBeamCoor[nodeIdx, 1] + offsety, m * msbDoc.m_dbBeamCoor[nodeIdx, 2] + offsetz);
                }
                GL.End();
            }
            #endregion

            #region //------- Draw the boundary nodes for Pile Cap Foundation Bents -------
            // Foundation type 1 draws soil-spring points from their own coordinate arrays rather
            // than from m_dbBeamCoor. Bent, left abutment and right abutment points each come from
            // a separate array and a separate count.
            if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intNumMultiSpanSoilSpringNodes > 0)
            {
                GL.PointSize(6);
                GL.Begin(BeginMode.Points);
                for (ii = 0; ii < msbDoc.m_intNumMultiSpanSoilSpringNodes; ii++)
                {
                    int nodeIdx = ii;
                    GL.Color3(System.Drawing.Color.Olive);
                    
                    GL.Vertex3(m * msbDoc.m_dbMultiSpanSoilSpringCoor[nodeIdx, 0] + offsetx,
                        m * msbDoc.m_dbMultiSpanSoilSpringCoor[nodeIdx, 1] + offsety,
                        m * msbDoc.m_dbMultiSpanSoilSpringCoor[nodeIdx, 2] + offsetz);
                }
                GL.End();
            }

            if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes > 0)
            {
                GL.PointSize(6);
                GL.Begin(BeginMode.Points);
                for (ii = 0; ii < msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes; ii++)
                {
                    int nodeIdx = ii;
                    GL.Color3(System.Drawing.Color.Olive);

                    GL.Vertex3(m * msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor[nodeIdx, 0] + offsetx,
                        m * msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor[nodeIdx, 1] + offsety,
                        m * msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor[nodeIdx, 2] + offsetz);
                }
                GL.End();
            }

            if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes > 0)
            {
                GL.PointSize(6);
                GL.Begin(BeginMode.Points);
                for (ii = 0; ii < msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes; ii++)
                {
                    int nodeIdx = ii;
                    GL.Color3(System.Drawing.Color.Olive);

                    GL.Vertex3(m * msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor[nodeIdx, 0] + offsetx,
                        m * msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor[nodeIdx, 1] + offsety,
                        m * msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor[nodeIdx, 2] + offsetz);
                }
                GL.End();
            }
            #endregion
            // The axes are drawn with the same modelview and offsets, so they rotate and zoom with
            // the model.
            DrawAxes(m, offsetx, offsety, offsetz);

            // Nothing appears until this swap presents the back buffer that was drawn into above.
            glc.SwapBuffers();
        }

        /// <summary>
        /// Draws the pile-cap elements, the rigid links from column bases to pile caps, the piles
        /// and the soil-spring nodes. It uses the flattened arrays, and the scale and offsets come
        /// from the caller, as in DrawFiniteElementMesh. Nothing is drawn unless foundation type is
        /// 1 and soil-spring nodes exist.
        /// </summary>
        public void DrawPilecapElements(double ZoomFactor, double offsetx, double offsety, double offsetz)
        {
            if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intNumMultiSpanSoilSpringNodes > 0)
            {

                #region //------- Draw the pile cap elements for Multi-Span Bents -------
                GL.LineWidth(2);
                GL.Color3(System.Drawing.Color.FromArgb(153, 0, 51));
                GL.Begin(BeginMode.Lines);

                int iNode1, jNode2;
                // Row counts come from GetLength(0) of each flattened array rather than from a
                // stored count. Node numbers in these arrays are zero-based rows of
                // m_dbMultiSpanBentSoilSpringCoorFLAT.
                for (int ii = 0; ii < msbDoc.m_dbMultiSpanBentPilecapElementNodesFLAT.GetLength(0); ii++)
                {

                    iNode1 = msbDoc.m_dbMultiSpanBentPilecapElementNodesFLAT[ii, 0];
                    jNode2 = msbDoc.m_dbMultiSpanBentPilecapElementNodesFLAT[ii, 1];

                    if (iNode1 >= 0 && jNode2 >= 0)
                    {
                        double xa = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iNode1, 0];
                        double ya = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iNode1, 1];
                        double za = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iNode1, 2];
                        double xb = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[jNode2, 0];
                        double yb = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[jNode2, 1];
                        double zb = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[jNode2, 2];

                        GL.Vertex3(ZoomFactor * xa + offsetx, ZoomFactor * ya + offsety, ZoomFactor * za + offsetz);
                        GL.Vertex3(ZoomFactor * xb + offsetx, ZoomFactor * yb + offsety, ZoomFactor * zb + offsetz);

                    }
                }

                // Draw the structure-pilecap links (Rigid links) 
                for (int ii = 0; ii < msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT.GetLength(0); ii++)
                {

                    iNode1 = msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[ii, 0];
                    jNode2 = msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[ii, 1];

                    if (iNode1 >= 0 && jNode2 >= 0)
                    {
                        double xa = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iNode1, 0];
                        double ya = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iNode1, 1];
                        double za = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iNode1, 2];
                        double xb = msbDoc.m_dbBeamCoor[jNode2, 0];
                        double yb = msbDoc.m_dbBeamCoor[jNode2, 1];
                        double zb = msbDoc.m_dbBeamCoor[jNode2, 2];

                        GL.Vertex3(ZoomFactor * xa + offsetx, ZoomFactor * ya + offsety, ZoomFactor * za + offsetz);
                        GL.Vertex3(ZoomFactor * xb + offsetx, ZoomFactor * yb + offsety, ZoomFactor * zb + offsetz);

                    }
                }
                GL.End();
                #endregion



                #region //------- Draw the pile elements for Multi-Span Bents -------
                GL.LineWidth(2);
                GL.Color3(System.Drawing.Color.Blue);
                GL.Begin(BeginMode.Lines);


                // Piles are drawn as a separate blue batch; both pile ends are rows of the
                // soil-spring coordinate table.
                for (int ii = 0; ii < msbDoc.m_dbMultiSpanBentPileElementNodesFLAT.GetLength(0); ii++)
                {

                    iNode1 = msbDoc.m_dbMultiSpanBentPileElementNodesFLAT[ii, 0];
                    jNode2 = msbDoc.m_dbMultiSpanBentPileElementNodesFLAT[ii, 1];

                    if (iNode1 >= 0 && jNode2 >= 0)
                    {

                        double xa = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iNode1, 0];
                        double ya = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iNode1, 1];
                        double za = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iNode1, 2];
                        double xb = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[jNode2, 0];
                        double yb = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[jNode2, 1];
                        double zb = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[jNode2, 2];

                        GL.Vertex3(ZoomFactor * xa + offsetx, ZoomFactor * ya + offsety, ZoomFactor * za + offsetz);
                        GL.Vertex3(ZoomFactor * xb + offsetx, ZoomFactor * yb + offsety, ZoomFactor * zb + offsetz);
                    }
                }

                GL.End();
                #endregion



                // Draw the soil spring nodes
                GL.PointSize(6);
                GL.Begin(BeginMode.Points);
                GL.Color3(System.Drawing.Color.Olive);
                // Every row of the soil-spring coordinate table is plotted, whether or not any
                // element uses it.
                for (int ii = 0; ii < msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT.GetLength(0); ii++)
                {

                    double xa = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[ii, 0];
                    double ya = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[ii, 1];
                    double za = msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[ii, 2];
                    GL.Vertex3(ZoomFactor * xa + offsetx, ZoomFactor * ya + offsety, ZoomFactor * za + offsetz);

                }

                GL.End();
            }
        }

        /// <summary>
        /// Draws three axis arrows from the offset point, colored dark red for x, green for y and
        /// dark slate blue for z. Each arrow is a shaft plus two head strokes at 90% of its length,
        /// each set 10% of the length to the side.
        /// </summary>
        public void DrawAxes(double ZoomFactor, double offsetx, double offsety, double offsetz)
        {
            GL.LineWidth(2);
            double length = 30;
            // Length is 30 in model units. When m_intUnit is 0 it is divided by 3.281, feet per
            // metre, so it stays about the same physical size, about 9.14.
            if (msbDoc.m_intUnit == 0)  // if SI
                length = length / 3.281;
            // Length is scaled by the document's zoom factor, so the arrows grow and shrink with
            // the model. With zoom 2 in feet the shaft is 60 and the heads start at 54.
            double l = msbDoc.m_dbZoomFactor * length;

            // All nine segments share one Lines batch. Color3 calls between the vertex pairs
            // switch the color for each axis.
            GL.Begin(BeginMode.Lines);
            GL.Color3(System.Drawing.Color.DarkRed);
            GL.Vertex3(0 + offsetx, 0 + offsety, 0 + offsetz);
            GL.Vertex3(l + offsetx, 0 + offsety, 0 + offsetz);

            GL.Vertex3(l + offsetx, 0 + offsety, 0 + offsetz);
            GL.Vertex3(0.9 * l + offsetx, 0.1 * l + offsety, 0 + offsetz);

            GL.Vertex3(l + offsetx, 0 + offsety, 0 + offsetz);
            GL.Vertex3(0.9 * l + offsetx, -0.1 * l + offsety, 0 + offsetz);

            GL.Color3(System.Drawing.Color.Green);
            GL.Vertex3(0 + offsetx, 0 + offsety, 0 + offsetz);
            GL.Vertex3(0 + offsetx, l + offsety, 0 + offsetz);

            GL.Vertex3(0 + offsetx, l + offsety, 0 + offsetz);
            GL.Vertex3(0.1 * l + offsetx, 0.9 * l + offsety, 0 + offsetz);

            GL.Vertex3(0 + offsetx, l + offsety, 0 + offsetz);
            GL.Vertex3(-0.1 * l + offsetx, 0.9 * l + offsety, 0 + offsetz);


            GL.Color3(System.Drawing.Color.DarkSlateBlue);
            GL.Vertex3(0 + offsetx, 0 + offsety, 0 + offsetz);
            GL.Vertex3(0 + offsetx, 0 + offsety, l + offsetz);

            GL.Vertex3(0 + offsetx, 0 + offsety, l + offsetz);
            GL.Vertex3(0.1 * l + offsetx, offsety, 0.9 * l + offsetz);

            GL.Vertex3(0 + offsetx, 0 + offsety, l + offsetz);
            GL.Vertex3(-0.1 * l + offsetx, offsety, 0.9 * l + offsetz);
            GL.End();

        }

    }
}
