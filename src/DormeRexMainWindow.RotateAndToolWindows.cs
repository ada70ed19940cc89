/*
 * Main-window handlers that rotate the 3D view and open analysis and output windows. Each rotate
 * handler moves a shared angle offset in msbDoc by 5, rebuilds meshView's viewport from m_dbaOrtho
 * and invalidates glc so it repaints. Each window handler first checks a precondition:
 * ReadMultiMotion, the foundation type, or the working folder. It then hands the window the same
 * msbDoc and makes this window its owner.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using OpenTK;

namespace DormeRex
{
    public partial class DormeRexMainWindow
    {
        private void btnPBEEAnalysis_Click(object sender, RoutedEventArgs e)
        {
            // When ReadMultiMotion returns false, no dialog is created.
            if (!ReadMultiMotion())
            {
                return;
            }

            var dlg = new PBEEAnalysis {msbDoc = msbDoc, Owner = this};
            dlg.ShowDialog();
        }

        private void RotateRight_Click(object sender, RoutedEventArgs e)
        {
            // Each click adds 5 to kappa with no wrap or clamp, so 0 goes to 5, then 10, and
            // RotateLeft can drive it negative.
            msbDoc.m_dbOffsetKappa = msbDoc.m_dbOffsetKappa + 5;
            var dbarray = msbDoc.m_dbaOrtho;
            // The offset only takes effect once the viewport is rebuilt, and Invalidate asks glc
            // to redraw with it.
            meshView.SetupViewport(dbarray);
            glc.Invalidate();
        }

        private void RotateLeft_Click(object sender, RoutedEventArgs e)
        {
            msbDoc.m_dbOffsetKappa = msbDoc.m_dbOffsetKappa - 5;
            var dbarray = msbDoc.m_dbaOrtho;
            meshView.SetupViewport(dbarray);
            glc.Invalidate();
        }

        private void RotateUp_Click(object sender, RoutedEventArgs e)
        {
            // Up subtracts from phi and Down adds, the reverse of the left/right sign pattern on
            // kappa.
            msbDoc.m_dbOffsetPhi = msbDoc.m_dbOffsetPhi - 5;
            var dbarray = msbDoc.m_dbaOrtho;
            meshView.SetupViewport(dbarray);
            glc.Invalidate();
        }

        private void RotateDown_Click(object sender, RoutedEventArgs e)
        {
            msbDoc.m_dbOffsetPhi = msbDoc.m_dbOffsetPhi + 5;
            var dbarray = msbDoc.m_dbaOrtho;
            meshView.SetupViewport(dbarray);
            glc.Invalidate();
        }

        private void mnuDisplayBridgeResponseDistribution_Click(object sender, RoutedEventArgs e)
        {
            if (!ReadMultiMotion())
            {
                return;
            }

            // The flag lets a second menu click reuse the open window instead of creating another.
            if (msbDoc.m_blOutputBridgeResponseDistributionOpened == true)
            {
                bridgeResponseDistribution.Activate();
            }
            else
            {
                bridgeResponseDistribution = new BridgeResponseDistribution();
            }
            // These assignments and Show run on both branches, and the flag is set to true either
            // way.
            bridgeResponseDistribution.msbDoc = msbDoc;
            bridgeResponseDistribution.mainWindow = this;
            bridgeResponseDistribution.Owner = this;
            msbDoc.m_blOutputBridgeResponseDistributionOpened = true;
            bridgeResponseDistribution.Show();
            // Show is modeless, so this call hands focus back to the main window.
            Activate();
        }

        private void btnPileAnalysis_Click(object sender, RoutedEventArgs e)
        {
            // Only foundation type 1 passes this check.
            if (msbDoc.m_intFoundationType != 1)
            {
                MessageBox.Show("Pile Analysis is available for Soil Spring Foundation only!", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // Each click builds a new modal window that shares this window's analysisEngine.
            pileAnalysis = new PileAnalysis();
            pileAnalysis.msbDoc = msbDoc;
            pileAnalysis.mainWindow = this;
            pileAnalysis.analysisEngine = analysisEngine;
            pileAnalysis.Owner = this;
            pileAnalysis.ShowDialog();
        }

        private void mnuAnalysisInputFiles_Click(object sender, RoutedEventArgs e)
        {
            if (!analysisEngine.GetWorkingFolder())
            {
                return;
            }
            var dlg = new ViewFile { msbDoc = msbDoc, Owner = this };
            var strTCL = msbDoc.m_strWorkingFilename + ".tcl";
            // The folder is the model working folder plus the file-name suffix plus a trailing
            // backslash, so the file names below can be appended directly.
            var strFolder = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\";
            var strTCLPath = strFolder;
            var strTCLFilename = strTCL;
            var strAbutmentTCLFilename = "Abutment.tcl";
            var strAbutmentModelTCLFilename = "AbutmentModel.tcl";
            // The first file is named after the working file, and the other two abutment files
            // have fixed names.
            dlg.m_strData1 = msbDoc.TextFileContent(String.Concat(strTCLPath, strTCLFilename));
            dlg.m_strFile1 = strTCLFilename;
            dlg.m_strData2 = msbDoc.TextFileContent(String.Concat(strTCLPath, strAbutmentTCLFilename));
            dlg.m_strFile2 = strAbutmentTCLFilename;
            dlg.m_strData3 = msbDoc.TextFileContent(String.Concat(strTCLPath, strAbutmentModelTCLFilename));
            dlg.m_strFile3 = strAbutmentModelTCLFilename;
            dlg.m_strFolder = strFolder;
            dlg.ShowDialog();
        }
    }
}
