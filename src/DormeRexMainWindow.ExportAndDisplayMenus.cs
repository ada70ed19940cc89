/*
 * Exports the analysis mesh as two-node line geometry in three text formats and drives the menus
 * that open output windows. All three exporters build the same relative path from msbDoc's file
 * name and suffix, create the folder, and write the nodes in m_dbBeamCoor. They then write the
 * element groups in a fixed order: columns, bent-cap connections, pile-cap links, deck hinges,
 * isolation bearings, then column-top rigid links. The display handlers first call
 * analysisEngine.OutputReady(false), then read result data only if it is not already loaded. Each
 * one keeps a single instance of its output window, using an "Opened" flag on msbDoc to choose
 * between reusing and creating it. OutputOpening reads those same flags to block motion switching
 * while any output window is open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Media;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for DormeRexMainWindow.xaml
    /// </summary>
    public partial class DormeRexMainWindow : Window
    {
        /// <summary>
        /// Writes every element as a LINE entity in a DXF-style group-code text file. Each entity
        /// carries both end points' coordinates, so the file needs no separate node table.
        /// </summary>
        private void mnuExportAutoCAD_Click(object sender, RoutedEventArgs e)
        {
            //---------------------------------
            // Create the AutoCAD file
            //---------------------------------

            string strModelLabel;
            string strFileName;
            string strFullFileName;
            // Example: m_strFileName "Bridge1" with suffix "_out" gives strFullFileName
            // "Bridge1_out\Bridge1.dxf". That relative path is what gets opened, while
            // strFullPathFilename (model folder in front) is only used in the success message.
            strModelLabel = msbDoc.m_strFileName;
            strFileName = strModelLabel + ".dxf";
            strFullFileName = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + strFileName;
            string strFullPathFilename = msbDoc.m_strModelFolder + "\\" + strFullFileName;

            System.IO.StreamWriter sw = null;
            // The folder must exist before the StreamWriter is opened. CreateDirectory does
            // nothing if it is already there, and it resolves the same relative path as the writer
            // below.
            Directory.CreateDirectory(msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            try
            {
                // This StreamWriter constructor overwrites any existing file of the same name.
                sw = new System.IO.StreamWriter(strFullFileName);
            }
            catch (System.Exception e2)
            {
                string strError;
                // The exception text goes into the message. Returning here leaves no file written
                // and shows no success box.
                strError = string.Format("Cannot create file '{0}': {1}.", strFileName, e2);
                MessageBox.Show(strError, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Each group code and its value sit on their own lines: code 0 starts a section or
            // entity, and code 2 names the section.
            sw.Write("0\n");
            sw.Write("SECTION\n");
            sw.Write("2\n");
            sw.Write("ENTITIES\n");

            // Group codes for a line's start point (10, 20, 30 for x, y, z) and end point (11, 21,
            // 31). They are consumed in order by ixyz across both nodes.
            int[] xyz = new int[6] { 10, 20, 30, 11, 21, 31 };

            // Column element node indices are used directly as m_dbBeamCoor rows, so this array
            // holds 0-based node numbers, unlike the other groups below.
            for (int i = 0; i < msbDoc.m_intNumColumnEles; i++)
            {
                sw.Write("0\n");
                sw.Write("LINE\n");
                // Code 8 is the layer name; every entity goes on layer "0".
                sw.Write("8\n");
                sw.Write("0\n");

                // ixyz runs 0 to 5 over the two nodes: j=0 writes codes 10/20/30, and j=1 writes
                // 11/21/31, each followed by the coordinate for k=0,1,2.
                int ixyz = 0;
                for (int j = 0; j < 2; j++)
                {
                    int node = msbDoc.m_intColumnEles[i, j];
                    for (int k = 0; k < 3; k++)
                    {
                        sw.Write("{0:d}\n", xyz[ixyz]);
                        sw.Write("{0:g}\n", msbDoc.m_dbBeamCoor[node, k]);
                        ixyz++;
                    }
                }
            }

            if (msbDoc.m_intNumMultiSpanBentcapConnectionElements > 0)
            {
                for (int i = 0; i < msbDoc.m_intNumMultiSpanBentcapConnectionElements; i++)
                {
                    sw.Write("0\n");
                    sw.Write("LINE\n");
                    sw.Write("8\n");
                    sw.Write("0\n");

                    int ixyz = 0;
                    for (int j = 0; j < 2; j++)
                    {
                        // Bent-cap connection nodes are stored 1-based, so 1 is subtracted to get
                        // the m_dbBeamCoor row; node 1 maps to row 0.
                        int node = msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i, j] - 1;
                        for (int k = 0; k < 3; k++)
                        {
                            sw.Write("{0:d}\n", xyz[ixyz]);
                            sw.Write("{0:g}\n", msbDoc.m_dbBeamCoor[node, k]);
                            ixyz++;
                        }
                    }
                }
            }

            if (msbDoc.m_TotalPileCapLinks > 0)
            {
                for (int i = 0; i < msbDoc.m_TotalPileCapLinks; i++)
                {
                    sw.Write("0\n");
                    sw.Write("LINE\n");
                    sw.Write("8\n");
                    sw.Write("0\n");

                    int ixyz = 0;
                    for (int j = 0; j < 2; j++)
                    {
                        // Pile-cap link nodes are also 1-based, with the same -1 shift as above.
                        int node = msbDoc.m_ElePileCapLink[i, j] - 1;
                        for (int k = 0; k < 3; k++)
                        {
                            sw.Write("{0:d}\n", xyz[ixyz]);
                            sw.Write("{0:g}\n", msbDoc.m_dbBeamCoor[node, k]);
                            ixyz++;
                        }
                    }
                }
            }

            //Output Deck Hinge Elements Geometry
            if (msbDoc.m_intNumMultiSpanDeckHingeLinkElement > 0)
            {
                for (int i = 0; i < msbDoc.m_intNumMultiSpanDeckHingeLinkElement; i++)
                {
                    sw.Write("0\n");
                    sw.Write("LINE\n");
                    sw.Write("8\n");
                    sw.Write("0\n");

                    int ixyz = 0;
                    for (int j = 0; j < 2; j++)
                    {
                        // Deck hinge link nodes are 1-based, with the same -1 shift.
                        int node = msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[i, j] - 1;
                        for (int k = 0; k < 3; k++)
                        {
                            sw.Write("{0:d}\n", xyz[ixyz]);
                            sw.Write("{0:g}\n", msbDoc.m_dbBeamCoor[node, k]);
                            ixyz++;
                        }
                    }
                }
            }

            //Output Isolation Bearing Elements Geometry
            if (msbDoc.m_intNumMultiSpanIsolationBearingLinkElement > 0)
            {
                for (int i = 0; i < msbDoc.m_intNumMultiSpanIsolationBearingLinkElement; i++)
                {
                    sw.Write("0\n");
                    sw.Write("LINE\n");
                    sw.Write("8\n");
                    sw.Write("0\n");

                    int ixyz = 0;
                    for (int j = 0; j < 2; j++)
                    {
                        // Isolation bearing link nodes are 1-based, with the same -1 shift.
                        int node = msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[i, j] - 1;
                        for (int k = 0; k < 3; k++)
                        {
                            sw.Write("{0:d}\n", xyz[ixyz]);
                            sw.Write("{0:g}\n", msbDoc.m_dbBeamCoor[node, k]);
                            ixyz++;
                        }
                    }
                }
            }

            // There are m_intNumberOfSpans - 1 bents, for example 2 bents for 3 spans. Each bent
            // contributes one rigid-link line per column, read from m_lstBentMeshData.
            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                {
                    sw.Write("0\n");
                    sw.Write("LINE\n");
                    sw.Write("8\n");
                    sw.Write("0\n");

                    int ixyz = 0;
                    for (int k = 0; k < 2; k++)
                    {
                        // Each column's ColumnTopRigidLinkNodes holds two 1-based node numbers,
                        // the link's two ends.
                        int node = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[k] - 1;
                        for (int l = 0; l < 3; l++)
                        {
                            sw.Write("{0:d}\n", xyz[ixyz]);
                            sw.Write("{0:g}\n", msbDoc.m_dbBeamCoor[node, l]);
                            ixyz++;
                        }
                    }
                }
            }

            // Closes the ENTITIES section and ends the file. No header or tables section is
            // written.
            sw.Write("0\n");
            sw.Write("ENDSEC\n");
            sw.Write("0\n");
            sw.Write("EOF");

            // Close flushes the buffered text. The success message only appears once every group
            // has been written.
            sw.Close();

            MessageBox.Show(string.Format("AutoCAD file '{0}' has been successfully created.\n\nFile location:\n    {1}", strFileName, strFullPathFilename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        private void mnuExportSAP2000_Click(object sender, RoutedEventArgs e)
        {
            // The work is done entirely by ExportSAP2000, which is defined elsewhere in this
            // class.
            ExportSAP2000();
        }

        /// <summary>
        /// Writes a mesh text file with a numbered coordinate block followed by a numbered element
        /// block. Element numbers run consecutively across all groups in the same order as the line
        /// export.
        /// </summary>
        private void mnuExportGiD_Click(object sender, RoutedEventArgs e)
        {
            string strModelLabel;
            string strFileName;
            string strFullFileName;
            strModelLabel = msbDoc.m_strFileName;
            // Path handling is the same as in the line export above; only the ".msh" extension
            // differs.
            strFileName = strModelLabel + ".msh";
            strFullFileName = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + strFileName;
            string strFullPathFilename = msbDoc.m_strModelFolder + "\\" + strFullFileName;

            System.IO.StreamWriter sw = null;
            Directory.CreateDirectory(msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            try
            {
                sw = new System.IO.StreamWriter(strFullFileName);
            }
            catch (System.Exception e2)
            {
                string strError;
                strError = string.Format("Cannot create file '{0}': {1}.", strFileName, e2);
                MessageBox.Show(strError, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Declares a 3D mesh of linear elements with two nodes each. Every element row below
            // must therefore list exactly two node numbers.
            sw.Write("mesh dimension = 3 elemtype linear nnode = 2\n");
            sw.Write("coordinates\n");

            for (int i = 0; i < msbDoc.m_intNumMultiSpanNodes; i++)
            {
                // Node numbers are written 1-based (i + 1). Node ids are right-aligned in 5
                // characters and coordinates in 15 with fixed-point formatting.
                sw.Write("{0,5:d} {1,15:f} {2,15:f} {3,15:f}\n", i + 1, msbDoc.m_dbBeamCoor[i, 0], msbDoc.m_dbBeamCoor[i, 1], msbDoc.m_dbBeamCoor[i, 2]);
            }
            sw.Write("end coordinates\n");
            sw.Write("elements\n");

            for (int i = 0; i < msbDoc.m_intNumColumnEles; i++)
            {
                sw.Write("{0,5:d}  ", i + 1);
                for (int j = 0; j < 2; j++)
                {
                    // Column element nodes are 0-based in memory, so 1 is added to match the
                    // 1-based node numbers written above.
                    sw.Write("{0:d} ", msbDoc.m_intColumnEles[i, j] + 1);
                }
                // The trailing 1 on each element row is a material/group index; every element gets
                // the same value.
                sw.Write("1\n");
            }

            // Element numbering continues after the columns. For example, with 40 column elements
            // the first bent-cap connection is element 41, and each later group keeps counting
            // from where the previous one stopped.
            int iCurrent = msbDoc.m_intNumColumnEles + 1;
            if (msbDoc.m_intNumMultiSpanBentcapConnectionElements > 0)
            {
                for (int i = 0; i < msbDoc.m_intNumMultiSpanBentcapConnectionElements; i++)
                {
                    sw.Write("{0,5:d}  ", iCurrent);
                    for (int j = 0; j < 2; j++)
                    {
                        // These node numbers are already 1-based, so they are written unchanged.
                        sw.Write("{0:d} ", msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i, j]);
                    }
                    sw.Write("1\n");
                    iCurrent++;
                }
            }

            if (msbDoc.m_TotalPileCapLinks > 0)
            {
                for (int i = 0; i < msbDoc.m_TotalPileCapLinks; i++)
                {
                    sw.Write("{0,5:d}  ", iCurrent);
                    for (int j = 0; j < 2; j++)
                    {
                        sw.Write("{0:d} ", msbDoc.m_ElePileCapLink[i, j]);
                    }
                    sw.Write("1\n");
                    iCurrent++;
                }
            }

            //Output Deck Hinge Elements Geometry
            if (msbDoc.m_intNumMultiSpanDeckHingeLinkElement > 0)
            {
                for (int i = 0; i < msbDoc.m_intNumMultiSpanDeckHingeLinkElement; i++)
                {
                    sw.Write("{0,5:d}  ", iCurrent);
                    for (int j = 0; j < 2; j++)
                    {
                        sw.Write("{0:d} ", msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[i, j]);
                    }
                    sw.Write("1\n");
                    iCurrent++;
                }
            }

            //Output Isolation Bearing Elements Geometry
            if (msbDoc.m_intNumMultiSpanIsolationBearingLinkElement > 0)
            {
                for (int i = 0; i < msbDoc.m_intNumMultiSpanIsolationBearingLinkElement; i++)
                {
                    sw.Write("{0,5:d}  ", iCurrent);
                    for (int j = 0; j < 2; j++)
                    {
                        sw.Write("{0:d} ", msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[i, j]);
                    }
                    sw.Write("1\n");
                    iCurrent++;
                }
            }

            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                {
                    sw.Write("{0,5:d}  ", iCurrent);
                    // Rigid-link nodes are 1-based and written as stored.
                    int node1 = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[0];
                    int node2 = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[1];
                    sw.Write("{0:d} {1:d} ", node1, node2);
                    sw.Write("1\n");
                    iCurrent++;
                }
            }

            // Closes the element block; the file has no other sections.
            sw.Write("end elements\n");

            sw.Close();
            MessageBox.Show(string.Format("GiD mesh file '{0}' has been successfully created.\n\nFile location:\n    {1}", strFileName, strFullPathFilename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Writes a script that defines node coordinate arrays and element connectivity, then plots
        /// every element as a 3D line with its end points.
        /// </summary>
        private void mnuExportMatlab_Click(object sender, RoutedEventArgs e)
        {

            string strModelLabel;
            string strFileName;
            string strFullFileName;
            strModelLabel = msbDoc.m_strFileName;
            strFileName = strModelLabel + ".m";
            strFullFileName = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + strFileName;
            string strFullPathFilename = msbDoc.m_strModelFolder + "\\" + strFullFileName;

            System.IO.StreamWriter sw = null;
            Directory.CreateDirectory(msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            try
            {
                sw = new System.IO.StreamWriter(strFullFileName);
            }
            catch (System.Exception e2)
            {
                string strError = string.Format("Cannot create file '{0}': {1}.", strFileName, e2);
                MessageBox.Show(strError, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            sw.Write("%% Coordinates \n");

            // One line per node assigns x(n), y(n), z(n) with 1-based n, so the script indexes
            // them directly by node number.
            for (int i = 0; i < msbDoc.m_intNumMultiSpanNodes; i++)
            {
                sw.Write("x({0:d})={1:f}; y({2:d})={3:f}; z({4:d})={5:f}; \n",
                    i + 1, msbDoc.m_dbBeamCoor[i, 0],
                    i + 1, msbDoc.m_dbBeamCoor[i, 1],
                    i + 1, msbDoc.m_dbBeamCoor[i, 2]);
            }
            // Only one material is written, so nummat is 1.
            int nummat = 1;
            sw.Write("nummat = {0:d};\n", nummat);

            // color starts as three '0' characters, and the next twelve assignments grow it to a
            // 12-entry cycle. The generated while loop then copies color(m-6) for m from 13 while
            // m < nummat + 3. With nummat = 1 that test (13 < 4) fails at once, so the loop never
            // runs.
            sw.Write("color(1:{0:d}) = '0';\n", 3);
            sw.Write("color( 1) = 'r';\n");
            sw.Write("color( 2) = 'y';\n");
            sw.Write("color( 3) = 'c';\n");
            sw.Write("color( 4) = 'm';\n");
            sw.Write("color( 5) = 'g';\n");
            sw.Write("color( 6) = 'b';\n");
            sw.Write("color( 7) = 'r';\n");
            sw.Write("color( 8) = 'y';\n");
            sw.Write("color( 9) = 'c';\n");
            sw.Write("color(10) = 'm';\n");
            sw.Write("color(11) = 'g';\n");
            sw.Write("color(12) = 'b';\n");
            sw.Write("m = 13;\n");
            sw.Write("while m < nummat + 3,\n");
            sw.Write("color(m) = color(m-6);\n");
            sw.Write("\tm = m + 1;\n");
            sw.Write("end\n");

            // Every element's material index is 6, so every element is drawn with color(6), which
            // is 'b'.
            int imat = 6;
            // These are overwritten in the rigid-link loop before they are written.
            int inode1 = -1;
            int inode2 = -1;
            // numel is the sum of the group counts, with m_intTotalNumberOfColumns standing for
            // the rigid-link group. The plotting loop runs i = 1:numel, so this total has to equal
            // the number of ele rows written below.
            sw.Write("\n\nnumel = {0:d};\n", msbDoc.m_intNumColumnEles + msbDoc.m_intNumMultiSpanDeckHingeLinkElement + msbDoc.m_intNumMultiSpanIsolationBearingLinkElement + msbDoc.m_intNumMultiSpanBentcapConnectionElements + msbDoc.m_TotalPileCapLinks + msbDoc.m_intTotalNumberOfColumns);
            for (int i = 0; i < msbDoc.m_intNumColumnEles; i++)
            {
                sw.Write("ele({0:d})={1:d};", i + 1, i + 1);
                sw.Write(" mat({0:d}) = {1:d};", i + 1, imat);
                for (int j = 0; j < 2; j++)
                {
                    // Column nodes get +1 to turn their 0-based indices into the 1-based node
                    // numbers used by x, y and z.
                    sw.Write("elenode({0:d},{1:d})={2:d}; ", i + 1, j + 1, msbDoc.m_intColumnEles[i, j] + 1);
                }
                sw.Write("\n");
            }

            // Numbering continues after the columns exactly as in the mesh export, so element ids
            // match between the two files.
            int iCurrent = msbDoc.m_intNumColumnEles + 1;
            if (msbDoc.m_intNumMultiSpanBentcapConnectionElements > 0)
            {
                for (int i = 0; i < msbDoc.m_intNumMultiSpanBentcapConnectionElements; i++)
                {
                    sw.Write("ele({0:d})={1:d};", iCurrent, iCurrent);
                    sw.Write(" mat({0:d}) = {1:d};", iCurrent, imat);
                    for (int j = 0; j < 2; j++)
                    {
                        // Already 1-based; written as stored.
                        sw.Write("elenode({0:d},{1:d})={2:d}; ", iCurrent, j + 1, msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i, j]);
                    }
                    sw.Write("\n");
                    iCurrent++;
                }
            }

            if (msbDoc.m_TotalPileCapLinks > 0)
            {
                for (int i = 0; i < msbDoc.m_TotalPileCapLinks; i++)
                {
                    sw.Write("ele({0:d})={1:d};", iCurrent, iCurrent);
                    sw.Write(" mat({0:d}) = {1:d};", iCurrent, imat);
                    for (int j = 0; j < 2; j++)
                    {
                        sw.Write("elenode({0:d},{1:d})={2:d}; ", iCurrent, j + 1, msbDoc.m_ElePileCapLink[i, j]);
                    }
                    sw.Write("\n");
                    iCurrent++;
                }
            }

            //Output Deck Hinge Elements Geometry
            if (msbDoc.m_intNumMultiSpanDeckHingeLinkElement > 0)
            {
                for (int i = 0; i < msbDoc.m_intNumMultiSpanDeckHingeLinkElement; i++)
                {
                    sw.Write("ele({0:d})={1:d};", iCurrent, iCurrent);
                    sw.Write(" mat({0:d}) = {1:d};", iCurrent, imat);
                    for (int j = 0; j < 2; j++)
                    {
                        sw.Write("elenode({0:d},{1:d})={2:d}; ", iCurrent, j + 1, msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[i, j]);
                    }
                    sw.Write("\n");
                    iCurrent++;
                }
            }

            //Output Isolation Bearing Elements Geometry
            if (msbDoc.m_intNumMultiSpanIsolationBearingLinkElement > 0)
            {
                for (int i = 0; i < msbDoc.m_intNumMultiSpanIsolationBearingLinkElement; i++)
                {
                    sw.Write("ele({0:d})={1:d};", iCurrent, iCurrent);
                    sw.Write(" mat({0:d}) = {1:d};", iCurrent, imat);
                    for (int j = 0; j < 2; j++)
                    {
                        sw.Write("elenode({0:d},{1:d})={2:d}; ", iCurrent, j + 1, msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[i, j]);
                    }
                    sw.Write("\n");
                    iCurrent++;
                }
            }

            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                {
                    // Each column's rigid link joins two 1-based nodes taken from the bent mesh
                    // data.
                    inode1 = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[0];
                    inode2 = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[1];
                    sw.Write("ele({0:d})={1:d};", iCurrent, iCurrent);
                    sw.Write(" mat({0:d}) = {1:d};", iCurrent, imat);
                    sw.Write("elenode({0:d},1)={1:d}; ", iCurrent, inode1);

                    sw.Write("elenode({0:d},2)={1:d}; ", iCurrent, inode2);

                    sw.Write("\n");
                    iCurrent++;
                }
            }


            // The generated loop looks up each element's two end nodes in x, y and z. It draws a
            // thick line with plot3 and filled end markers with scatter3, and "hold on" keeps
            // every element on the same axes.
            sw.Write("for i = 1:numel,\n");

            sw.Write("\tfor j = 1:2,\n");
            sw.Write("\t\tx_ele(j) = x( elenode(i,j) );\n");
            sw.Write("\t\ty_ele(j) = y( elenode(i,j) );\n");
            sw.Write("\t\tz_ele(j) = z( elenode(i,j) );\n");
            sw.Write("\tend\n");

            sw.Write("\tplot3(x_ele, y_ele, z_ele, 'LineWidth', 2, 'Color', color(mat(i)) );\n");
            sw.Write("\thold on;\n");
            sw.Write("\tscatter3(x_ele, y_ele, z_ele, 'filled', color(mat(i)) );\n");
            sw.Write("\thold on;\n");

            sw.Write("end\n");
            // Equal axis scaling and a 3D view keep the bridge geometry undistorted.
            sw.Write("axis equal;\n");
            sw.Write("view(3);\n");
            sw.Close();
            MessageBox.Show(string.Format("Matlab file '{0}' has been successfully created.\n\nFile location:\n  {1}", strFileName, strFullPathFilename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        private void mnuExit_Click(object sender, RoutedEventArgs e)
        {
            // Closing the main window ends this menu action; any owned windows are closed along
            // with it.
            this.Close();
        }

        private void mnuRunAnalysis_Click(object sender, RoutedEventArgs e)
        {
            // Saving the model and launching the analysis both happen inside SaveAndRun.
            SaveAndRun();
        }

        private void mnuOpenSeesParameters_Click(object sender, RoutedEventArgs e)
        {
            // The parameters dialog shares the same msbDoc instance and is shown modally, so edits
            // made there are on msbDoc when ShowDialog returns.
            OpenSeesParameters g_OpenSeesParameters = new OpenSeesParameters();
            g_OpenSeesParameters.msbDoc = msbDoc;
            g_OpenSeesParameters.Owner = this;
            g_OpenSeesParameters.ShowDialog();
        }

        // Read Output

        public bool ReadMultiMotion()
        {
            // Loads multi-motion output once and returns whether it is available. It returns false
            // straight away if analysisEngine reports no output ready.
            if (!analysisEngine.OutputReady(false))
            {
                return false;
            }
            // The flag caches a previous successful read, so repeat calls skip the slow file read
            // and the splash screen.
            if (!msbDoc.m_blMultiMotionOutputDataReady)
            {
                Splash.BeginDisplayOwner(this);
                Splash.Loading("Reading output...\n\nThis may take some time, please wait...");
                // The splash is closed on both the failure and success paths, so a failed read
                // does not leave it on screen.
                if (!readMiscOutput.ReadMultiMotionOutput())
                {
                    Splash.EndDisplay();
                    return false;
                }
                Splash.EndDisplay();
            }
            // The status text is set to "Ready" whenever output is available, including when it
            // was already cached.
            txtMSBStatus.Text = "Ready";
            return true;
        }

        /// <summary>
        /// Same gate-then-read-once pattern as ReadMultiMotion, using its own flag and reader for
        /// peak displacement and acceleration.
        /// </summary>
        public bool ReadMultiMotionMaxDispAndAcc()
        {
            if (!analysisEngine.OutputReady(false))
            {
                return false;
            }
            if (!msbDoc.m_blMultiMotionOutputDataReady_MaxDispAndAcc)
            {
                Splash.BeginDisplayOwner(this);
                Splash.Loading("Reading output...\n\nThis may take some time, please wait...");
                if (!readMiscOutput.ReadMultiMotionOutputMaxDispAndAcc())
                {
                    Splash.EndDisplay();
                    return false;
                }
                Splash.EndDisplay();
            }
            txtMSBStatus.Text = "Ready";
            return true;
        }

        /// <summary>
        /// Same pattern again, for peak shear and moment data, with a separate cache flag.
        /// </summary>
        public bool ReadMultiMotionMaxShearAndMoment()
        {
            if (!analysisEngine.OutputReady(false))
            {
                return false;
            }
            if (!msbDoc.m_blMultiMotionOutputDataReady_MaxShearAndMoment)
            {
                Splash.BeginDisplayOwner(this);
                Splash.Loading("Reading output...\n\nThis may take some time, please wait...");
                if (!readMiscOutput.ReadMultiMotionOutputMaxShearAndMoment())
                {
                    Splash.EndDisplay();
                    return false;
                }
                Splash.EndDisplay();
            }
            txtMSBStatus.Text = "Ready";
            return true;
        }

        private void mnuDisplayEDPQuantities_Click(object sender, RoutedEventArgs e)
        {
            openEDPOutput();
        }

        /// <summary>
        /// Opens the EDP window, or brings the existing one forward, but only after ReadMultiMotion
        /// has succeeded.
        /// </summary>
        public void openEDPOutput()
        {
            if (!ReadMultiMotion())
            {
                return;
            }
            // While the flag is true, the existing instance is reused instead of creating a second
            // one.
            if (msbDoc.m_blOutputBridgeEDPOpened)
            {
                bridgeEDP.Activate();
            }
            else
            {
                bridgeEDP = new BridgeEDP();
            }
            // These assignments run for both new and reused windows, so the window always points
            // at the current msbDoc and this main window.
            bridgeEDP.msbDoc = msbDoc;
            bridgeEDP.mainWindow = this;
            bridgeEDP.Owner = this;
            // Setting the flag here is what makes the next call take the reuse branch.
            msbDoc.m_blOutputBridgeEDPOpened = true;
            bridgeEDP.Show();
            // Focus goes back to the main window after the output window is shown.
            this.Activate();
        }

        private void mnuDisplayBridgePeakResponse_Click(object sender, RoutedEventArgs e)
        {
            // Peak response needs only the max displacement and acceleration data, not the full
            // multi-motion read.
            if (!ReadMultiMotionMaxDispAndAcc())
            {
                return;
            }
            if (msbDoc.m_blOutputBridgePeakAccOpened)
            {
                bridgePeakAcc.Activate();
            }
            else
            {
                bridgePeakAcc = new BridgePeakAcc();
            }
            bridgePeakAcc.msbDoc = msbDoc;
            bridgePeakAcc.mainWindow = this;
            bridgePeakAcc.Owner = this;
            msbDoc.m_blOutputBridgePeakAccOpened = true;
            bridgePeakAcc.Show();
            this.Activate();
        }

        private void mnuDisplayMaximumForces_Click(object sender, RoutedEventArgs e)
        {
            // Maximum forces need only the max shear and moment data.
            if (!ReadMultiMotionMaxShearAndMoment())
            {
                return;
            }
            if (msbDoc.m_blOutputBridgeMaxForcesOpened)
            {
                bridgeMaxForces.Activate();
            }
            else
            {
                bridgeMaxForces = new BridgeMaxForces();
            }
            bridgeMaxForces.msbDoc = msbDoc;
            bridgeMaxForces.mainWindow = this;
            bridgeMaxForces.Owner = this;
            msbDoc.m_blOutputBridgeMaxForcesOpened = true;
            bridgeMaxForces.Show();
            this.Activate();
        }

        /// <summary>
        /// Reports whether any output window flag on msbDoc is set. It returns true if at least one
        /// is open and false only when every listed flag is false.
        /// </summary>
        public bool OutputOpening()
        {
            if (msbDoc.m_blOutputBridgeEDPOpened || msbDoc.m_blOutputBridgePeakAccOpened || msbDoc.m_blOutputBridgeMaxForcesOpened || msbDoc.m_blOutputBridgeResponseDistributionOpened || msbDoc.m_blOutputDeformedMeshOpened || msbDoc.m_blOutputDeckResponseHistoryOpened || msbDoc.m_blOutputColumnResponseProfileOpened || msbDoc.m_blOutputColumnResponseHistoryOpened || msbDoc.m_blOutputColumnResponseRelationshipOpened || msbDoc.m_blOutputPileResponseProfileOpened || msbDoc.m_blOutputPileResponseHistoryOpened || msbDoc.m_blOutputPileResponseRelationshipOpened || msbDoc.m_blOutputAbutmentResponseHistoryOpened || msbDoc.m_blOutputSoilSpringResponseHistoryOpened || msbDoc.m_blOutputDeckHingeResponseHistoryOpened || msbDoc.m_blOutputIsolationBearingResponseHistoryOpened || msbDoc.m_blOutputLongitudinalESAResponseOpened || msbDoc.m_blOutputTransverseESAResponseOpened || msbDoc.m_blOutputFoundationMatrixResponseHistoryOpened || msbDoc.m_blOutputDeckHingeResponseHistoryOpened || msbDoc.m_blOutputIsolationBearingResponseHistoryOpened)
            {
                return true;
            }
            return false;
        }

        private void mnuDisplaySelectInputMotion_Click(object sender, RoutedEventArgs e)
        {
            // Switching the motion is refused while any output window is open. The user must close
            // them first.
            if (OutputOpening())
            {
                MessageBox.Show("Please close all output windows before switching to another motion.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            SelectMotion g_SelectMotion = new SelectMotion();
            g_SelectMotion.msbDoc = msbDoc;
            g_SelectMotion.Owner = this;
            bool? bReturn = g_SelectMotion.ShowDialog();
            // The dialog result is true only when the user confirmed; false or null leaves the
            // menus untouched.
            if ((bool)(bReturn.HasValue && bReturn == true))
            {
                UpdateMenuDisplay();
            }
        }

        private void mnuDisplayDeformedMesh_Click(object sender, RoutedEventArgs e)
        {
            openDeformedMesh();
        }

        /// <summary>
        /// Single-motion output views need the single output loaded. ReadSingleOutput runs only
        /// when m_blSingleOutputDataReady is false, because &amp;&amp; stops after the first test
        /// otherwise.
        /// </summary>
        public void openDeformedMesh()
        {
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            if (!msbDoc.m_blSingleOutputDataReady && !analysisEngine.ReadSingleOutput())
            {
                return;
            }
            if (msbDoc.m_blOutputDeformedMeshOpened)
            {
                deformedMesh.Activate();
            }
            else
            {
                deformedMesh = new DeformedMesh();
            }
            deformedMesh.msbDoc = msbDoc;
            deformedMesh.mainWindow = this;
            deformedMesh.Owner = this;
            msbDoc.m_blOutputDeformedMeshOpened = true;
            deformedMesh.Show();
            this.Activate();
        }

        private void mnuDisplayResponseProfiles_Click(object sender, RoutedEventArgs e)
        {
            openColumnResponseProfileOutput();
        }

        /// <summary>
        /// Same read-once and single-instance pattern as openDeformedMesh, except that focus stays
        /// with the newly shown window.
        /// </summary>
        public void openColumnResponseProfileOutput()
        {
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            if (!msbDoc.m_blSingleOutputDataReady && !analysisEngine.ReadSingleOutput())
            {
                return;
            }
            if (msbDoc.m_blOutputColumnResponseProfileOpened)
            {
                columnResponseProfiles.Activate();
            }
            else
            {
                columnResponseProfiles = new ColumnResponseProfiles();
            }
            columnResponseProfiles.msbDoc = msbDoc;
            columnResponseProfiles.mainWindow = this;
            columnResponseProfiles.Owner = this;
            msbDoc.m_blOutputColumnResponseProfileOpened = true;
            columnResponseProfiles.Show();
        }

        private void mnuDisplayResponseHistories_Click(object sender, RoutedEventArgs e)
        {
            openColumnResponseHistoryOutput();
        }

        /// <summary>
        /// Same pattern, for column response histories.
        /// </summary>
        public void openColumnResponseHistoryOutput()
        {
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            if (!msbDoc.m_blSingleOutputDataReady && !analysisEngine.ReadSingleOutput())
            {
                return;
            }
            if (msbDoc.m_blOutputColumnResponseHistoryOpened)
            {
                columnResponseHistories.Activate();
            }
            else
            {
                columnResponseHistories = new ColumnResponseHistories();
            }
            columnResponseHistories.msbDoc = msbDoc;
            columnResponseHistories.mainWindow = this;
            columnResponseHistories.Owner = this;
            msbDoc.m_blOutputColumnResponseHistoryOpened = true;
            columnResponseHistories.Show();
        }

        /// <summary>
        /// Same pattern, for the column response relationship window.
        /// </summary>
        private void mnuDisplayResponseRelationships_Click(object sender, RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            if (!msbDoc.m_blSingleOutputDataReady && !analysisEngine.ReadSingleOutput())
            {
                return;
            }
            if (msbDoc.m_blOutputColumnResponseRelationshipOpened)
            {
                columnResponseRelationships.Activate();
            }
            else
            {
                columnResponseRelationships = new ColumnResponseRelationships();
            }
            columnResponseRelationships.msbDoc = msbDoc;
            columnResponseRelationships.mainWindow = this;
            columnResponseRelationships.Owner = this;
            msbDoc.m_blOutputColumnResponseRelationshipOpened = true;
            columnResponseRelationships.Show();
        }

        private void mnuDisplayAbutmentResponse_Click(object sender, RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            // Unlike the single-output views, the abutment reader is called on every click, with
            // no cached flag checked here. A false result stops the window from opening.
            if (!readMiscOutput.ReadAbutmentOutput())
            {
                return;
            }
            if (msbDoc.m_blOutputAbutmentResponseHistoryOpened)
            {
                abutmentResponseHistories.Activate();
            }
            else
            {
                abutmentResponseHistories = new AbutmentResponseHistories();
            }
            abutmentResponseHistories.msbDoc = msbDoc;
            abutmentResponseHistories.mainWindow = this;
            abutmentResponseHistories.Owner = this;
            msbDoc.m_blOutputAbutmentResponseHistoryOpened = true;
            abutmentResponseHistories.Show();
        }

        private void mnuDisplaySoilSpringResponse_Click(object sender, RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            // The soil spring output is read on every click, the same way as the abutment output.
            if (!readMiscOutput.ReadSoilSpringOutput())
            {
                return;
            }
            if (msbDoc.m_blOutputSoilSpringResponseHistoryOpened)
            {
                soilSpringResponseHistories.Activate();
            }
            else
            {
                soilSpringResponseHistories = new SoilSpringResponseHistories();
            }
            soilSpringResponseHistories.msbDoc = msbDoc;
            soilSpringResponseHistories.mainWindow = this;
            soilSpringResponseHistories.Owner = this;
            msbDoc.m_blOutputSoilSpringResponseHistoryOpened = true;
            soilSpringResponseHistories.Show();
        }
        private void mnuDisplayFoundationMatrixResponse_Click(object sender, RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            // Foundation matrix output is read on every click before the window is opened or
            // reused.
            if (!readMiscOutput.ReadFoundationMatrixOutput())
            {
                return;
            }
            if (msbDoc.m_blOutputFoundationMatrixResponseHistoryOpened)
            {
                foundationMatrixResponseHistories.Activate();
            }
            else
            {
                foundationMatrixResponseHistories = new FoundationMatrixResponseHistories();
            }
            foundationMatrixResponseHistories.msbDoc = msbDoc;
            foundationMatrixResponseHistories.mainWindow = this;
            foundationMatrixResponseHistories.Owner = this;
            msbDoc.m_blOutputFoundationMatrixResponseHistoryOpened = true;
            foundationMatrixResponseHistories.Show();
        }
        private void mnuDisplayDeckHingeResponse_Click(object sender, RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            // Deck hinge output is read on every click before the window is opened or reused.
            if (!readMiscOutput.ReadDeckHingeOutput())
            {
                return;
            }
            if (msbDoc.m_blOutputDeckHingeResponseHistoryOpened)
            {
                deckHingeResponseHistories.Activate();
            }
            else
            {
                deckHingeResponseHistories = new DeckHingeResponseHistories();
            }
            deckHingeResponseHistories.msbDoc = msbDoc;
            deckHingeResponseHistories.mainWindow = this;
            deckHingeResponseHistories.Owner = this;
            msbDoc.m_blOutputDeckHingeResponseHistoryOpened = true;
            deckHingeResponseHistories.Show();
        }

        private void mnuDisplayIsolationBearingResponse_Click(object sender, RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady(false))
            {
                return;
            }
            // Isolation bearing output is read on every click before the window is opened or
            // reused.
            if (!readMiscOutput.ReadIsolationBearingOutput())
            {
                return;
            }
            if (msbDoc.m_blOutputIsolationBearingResponseHistoryOpened)
            {
                isolationBearingResponseHistories.Activate();
            }
            else
            {
                isolationBearingResponseHistories = new IsolationBearingResponseHistories();
            }
            isolationBearingResponseHistories.msbDoc = msbDoc;
            isolationBearingResponseHistories.mainWindow = this;
            isolationBearingResponseHistories.Owner = this;
            msbDoc.m_blOutputIsolationBearingResponseHistoryOpened = true;
            isolationBearingResponseHistories.Show();
        }

        private void ColumnLabel_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the operating system open the help page under m_appParentPath
            // with its default handler for .html files.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(msbDoc.m_appParentPath + "\\Help\\columnlabels.html") { UseShellExecute = true });
        }

        private void Website_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the program's web page in the default browser through the shell.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.bridgetool.example/dormerex/") { UseShellExecute = true });
        }
    }
}
