/*
 * Handles the main window's left-panel actions: model commands, unit switching, the input dialogs
 * that edit the shared msbDoc model, and launches of the openSees.exe solver for the full run, the
 * quick checks and the equivalent static analyses. The dialogs and progress windows opened here
 * receive the same msbDoc object, so their edits are visible here at once. Most geometry dialogs
 * trigger RedrawFEMesh only when ShowDialog returns true. Solver launches follow one order: switch
 * the working directory to msbDoc.m_strTempFolder, generate Tcl input files, start openSees.exe
 * hidden with the Tcl file name, show a progress window only if the process started, then restore
 * the directory. UpdateMenuDisplay rebuilds the output menu headers and enabled states from the
 * analysis type, foundation type and element counts. LongitudinalTotalTributaryWeight sums the
 * deck weight, the bent cap weight and half the column weight to size the longitudinal equivalent
 * static load.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;
using Microsoft.Win32;
using System.Diagnostics;
using Xceed.Wpf.Toolkit;
using MessageBox = System.Windows.MessageBox;
using DormeRex;

namespace DormeRex
{
    public partial class DormeRexMainWindow : Window
    {
        /// <summary>
        /// Opens the About dialog modally with the shared msbDoc; setting Owner keeps it above this
        /// window and closes it with this window.
        /// </summary>
        private void About_Click(object sender, RoutedEventArgs e)
        {
            winAboutDormeRex = new AboutDormeRex();
            winAboutDormeRex.msbDoc = this.msbDoc;
            winAboutDormeRex.Owner = this;
            winAboutDormeRex.ShowDialog();
        }

        private void btnNewModel_Click(object sender, RoutedEventArgs e)
        {
            NewModel();
        }

        private void btnOpenModel_Click(object sender, RoutedEventArgs e)
        {
            OpenModel();
        }

        /// <summary>
        /// A manual save always clears the lock flag and refreshes the lock icon before writing, so
        /// a model locked by an earlier run is stored unlocked; SaveAndRun sets the lock instead.
        /// </summary>
        private void btnSaveModel_Click(object sender, RoutedEventArgs e)
        {
            msbDoc.m_blModelLocked = false;
            UpdateLockImage(msbDoc.m_blModelLocked);
            SaveModel(msbDoc.m_blModelLocked);
        }

        private void btnRunAnalysis_Click(object sender, RoutedEventArgs e)
        {
            SaveAndRun();
        }

        /// <summary>
        /// Runs the full analysis only after three gates pass in order: valid input, foundation
        /// type 1 when the FEA type is 3, and no open output windows. Any failed gate shows a
        /// message and returns before the lock flag is touched. The model is then locked for the
        /// run and unlocked again only if SaveModelAndRunAnalysis reports failure.
        /// </summary>
        private void SaveAndRun()
        {
            if (CheckValid() == false)
            {
                MessageBox.Show("Invalid input! " + "Please correct your input and try again.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            //check here to make sure Multisupport EDPS with IDP are only run on soil springs
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_intFoundationType != 1)
            {
                MessageBox.Show("Imposed Displacement Profile is available for Soil Spring Foundation only!",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Because this check comes before the lock is set, a refused run leaves the lock state
            // and the lock icon exactly as they were.
            if (OutputOpening())
            {
                MessageBox.Show("Please close all output windows before a new run.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The lock is set before the engine starts; a successful run leaves the model locked
            // until a manual save or a Yes on the close prompt clears it.
            msbDoc.m_blModelLocked = true;
            UpdateLockImage(msbDoc.m_blModelLocked);
            // Only a true IsModified value is copied across; a false value never clears an
            // msbDoc.m_blIsModified set elsewhere, so the save prompt on closing still appears for
            // those changes.
            if (mainWindowData.IsModified)
            {
                msbDoc.m_blIsModified = mainWindowData.IsModified;
            }
            //---- Start Analysis----//
            if (analysisEngine.SaveModelAndRunAnalysis() == false)
            {
                // Rollback path: the engine returned false, so the lock taken above is released
                // and the icon updated to match.
                msbDoc.m_blModelLocked = false;
                UpdateLockImage(msbDoc.m_blModelLocked);
            }
        }

        /// <summary>
        /// Asks about unsaved changes, then releases the m_oDoc and m_oWord objects, deletes the
        /// session temp folder and shuts the application down. Cancel on the prompt sets e.Cancel
        /// and skips all of that cleanup, so the window stays open with everything intact.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string strMessage = "Do you want to save changes to " + msbDoc.m_strFileName + "?";
            // Missing.Value fills the optional by-ref arguments of the Close and Quit calls below;
            // saveChanges is false so the document is closed without writing it.
            object optionalValue = System.Reflection.Missing.Value;
            object saveChanges = false;
            // An empty file name means the model has no file yet, so the prompt names it Untitled
            // instead of showing an empty name.
            if (msbDoc.m_strFileName.Length == 0)
            {
                strMessage = "Do you want to save changes to Untitled?";
            }

            // The prompt appears only when msbDoc records a modification. Yes saves in the
            // unlocked state before closing, No closes without saving, and Cancel aborts the
            // close.
            if (msbDoc.m_blIsModified)
            {
                MessageBoxResult msgBoxResult = MessageBox.Show(strMessage, "DormeRex",
                    MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (msgBoxResult == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                }
                else
                {
                    if (msgBoxResult == MessageBoxResult.Yes)
                    {
                        msbDoc.m_blModelLocked = false;
                        UpdateLockImage(msbDoc.m_blModelLocked);
                        SaveModel(msbDoc.m_blModelLocked);
                    }
                }
            }

            // Cleanup runs both when nothing was modified and after a Yes or No answer; only
            // Cancel reaches the end without it.
            if (e.Cancel == false)
            {
                if (msbDoc.m_oDoc != null)
                {
                    try
                    {
                        // Exceptions here are swallowed so that a failure to close the document
                        // cannot stop the window from closing or the application from shutting
                        // down.
                        msbDoc.m_oDoc.Close(ref saveChanges, ref optionalValue, ref optionalValue);
                    }
                    catch (Exception)
                    { }
                }

                if (msbDoc.m_oWord != null)
                {
                    try
                    {
                        // Same treatment for the m_oWord object: a failed Quit is ignored and
                        // shutdown continues.
                        msbDoc.m_oWord.Quit(ref optionalValue, ref optionalValue, ref optionalValue);
                    }
                    catch (Exception)
                    { }
                }

                // The recursive delete is limited to paths containing "DormeRex.Session", so a
                // temp folder path pointing anywhere else is never removed; an empty path fails
                // this test and nothing is deleted.
                if (msbDoc.m_strTempFolder.IndexOf("DormeRex.Session") >= 0)
                {
                    if (Directory.Exists(msbDoc.m_strTempFolder))
                    {
                        string[] strRemainingFiles = Directory.GetFiles(msbDoc.m_strTempFolder);
                        int intNumberOfRemainingFiles = strRemainingFiles.Length;

                        bool blCanDeleteTempFolder = true;
                        if (blCanDeleteTempFolder == true)
                        {
                            try
                            {
                                // Directory.Delete with true removes the folder together with its
                                // files and subfolders; if any file is still in use the exception
                                // is ignored and the folder is left in place.
                                Directory.Delete(msbDoc.m_strTempFolder, true);
                            }
                            catch (Exception)
                            { }
                        }
                    }
                }

                // Application.Current.Shutdown ends the whole application, so any other windows
                // that are still open close as well.
                Application.Current.Shutdown();
            }
        }

        private void btnSaveModelRunAnalysis_Click(object sender, RoutedEventArgs e)
        {
            SaveAndRun();
        }

        /// <summary>
        /// Stores 0 in m_intUnit whatever its old value, but marks the model modified, converts
        /// with SwitchUnitSystem and redraws only when the old value was 1. Example: old 1 gives
        /// stored 0 plus a conversion; old 0 (button already checked) changes nothing; the new
        /// value is stored before the conversion call runs.
        /// </summary>
        private void rbtSIUnits_Click(object sender, RoutedEventArgs e)
        {
            int intTempUnit = msbDoc.m_intUnit;
            msbDoc.m_intUnit = 0;
            if (intTempUnit == 1)
            {
                msbDoc.m_blIsModified = true;
                msbDoc.SwitchUnitSystem();
                RedrawFEMesh();
            }
        }

        /// <summary>
        /// Mirror of the SI handler: stores 1 and converts only when the old value was 0, so a
        /// repeated click on an already selected system never converts values twice.
        /// </summary>
        private void rbtEnglishUnits_Click(object sender, RoutedEventArgs e)
        {
            int intTempUnit = msbDoc.m_intUnit;
            msbDoc.m_intUnit = 1;
            if (intTempUnit == 0)
            {
                msbDoc.m_blIsModified = true;
                msbDoc.SwitchUnitSystem();
                RedrawFEMesh();
            }
        }

        /// <summary>
        /// Rebuilds every output menu header and enabled state from msbDoc, in stages: pick the
        /// summary header wording, reset the detailed headers, enable everything, disable items
        /// whose model parts are absent, then either add the current motion or set suffix and
        /// return, or disable items by analysis type. Because each call starts from fixed text and
        /// all items enabled, it can be called any number of times without stale state.
        /// </summary>
        public void UpdateMenuDisplay()
        {
            // Wording choice: FEA type 3 with multi-support uses "for All Sets"; types 0 and 1
            // (any value up to 1) use the plain wording; every other case, including type 2 and
            // type 3 without multi-support, uses "for All Motions".
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == true)
            {
                this.mnuDisplayEDPQuantities.Header = "EDP Quantities for All Sets";
                this.mnuDisplayBridgePeakResponse.Header = "Bridge Peak Accelerations and Displacements for All Sets";
                this.mnuDisplayMaximumForces.Header = "Maximum Column and Abutment Forces for All Sets";
                this.mnuDisplayBridgeResponseDistribution.Header = "Bridge Response Distribution";
            }
            else
            {
                if (msbDoc.m_intFEAType <= 1)
                {
                    this.mnuDisplayEDPQuantities.Header = "EDP Quantities";
                    this.mnuDisplayBridgePeakResponse.Header = "Bridge Peak Accelerations and Displacements";
                    this.mnuDisplayMaximumForces.Header = "Maximum Column and Abutment Forces";
                    this.mnuDisplayBridgeResponseDistribution.Header = "Bridge Response Distribution";
                }
                else
                {
                    this.mnuDisplayEDPQuantities.Header = "EDP Quantities for All Motions";
                    this.mnuDisplayBridgePeakResponse.Header = "Bridge Peak Accelerations and Displacements for All Motions";
                    this.mnuDisplayMaximumForces.Header = "Maximum Column and Abutment Forces for All Motions";
                    this.mnuDisplayBridgeResponseDistribution.Header = "Bridge Response Distribution";
                }
            }

            // The detailed headers are reset on every call because the suffix below is built from
            // the current Header text; without the reset each call would append another "- Motion"
            // suffix to the previous one.
            this.mnuDisplayDeformedMesh.Header = "Deformed Mesh";
            this.mnuDisplayDeckResponseHistories.Header = "Deck Response Time Histories";
            this.mnuDisplayResponseProfiles.Header = "Column Response Profiles";
            this.mnuDisplayResponseHistories.Header = "Column Response Time Histories";
            this.mnuDisplayResponseRelationships.Header = "Column Response Relationships";
            this.mnuDisplayPileResponseProfiles.Header = "Pile Response Profiles";
            this.mnuDisplayPileResponseHistories.Header = "Pile Response Time Histories";
            this.mnuDisplayPileResponseRelationships.Header = "Pile Response Relationships";
            this.mnuDisplayAbutmentResponse.Header = "Abutment Response Time Histories";
            this.mnuDisplaySoilSpringResponse.Header = "Soil Spring Response Time Histories";
            this.mnuDisplayFoundationMatrixResponse.Header = "Foundation Matrix Response Time Histories";
            this.mnuDisplayDeckHingeResponse.Header = "Deck Hinge Response Time Histories";
            this.mnuDisplayIsolationBearingResponse.Header = "Isolation Bearing Response Time Histories";
            this.mnuAnalysisLog.Header = "OpenSees Analysis Log";
            this.mnuAnalysisInputFiles.Header = "OpenSees Tcl Input Files";

            int len = this.mnuDisplayIsolationBearingResponse.Header.ToString().Length;

            // Everything is enabled first and then narrowed below, so items disabled by an earlier
            // call come back when the model no longer calls for hiding them.
            this.mnuDisplayEDPQuantities.IsEnabled = true;
            this.mnuDisplayBridgePeakResponse.IsEnabled = true;
            this.mnuDisplayMaximumForces.IsEnabled = true;
            this.mnuDisplayBridgeResponseDistribution.IsEnabled = true;

            this.mnuDisplaySelectInputMotion.IsEnabled = true;

            this.mnuDisplayDeformedMesh.IsEnabled = true;
            this.mnuDisplayDeckResponseHistories.IsEnabled = true;
            this.mnuDisplayResponseProfiles.IsEnabled = true;
            this.mnuDisplayResponseHistories.IsEnabled = true;
            this.mnuDisplayResponseRelationships.IsEnabled = true;
            this.mnuDisplayPileResponseProfiles.IsEnabled = true;
            this.mnuDisplayPileResponseHistories.IsEnabled = true;
            this.mnuDisplayPileResponseRelationships.IsEnabled = true;
            this.mnuDisplayAbutmentResponse.IsEnabled = true;
            this.mnuDisplaySoilSpringResponse.IsEnabled = true;
            this.mnuDisplayFoundationMatrixResponse.IsEnabled = true;
            this.mnuDisplayDeckHingeResponse.IsEnabled = true;
            this.mnuDisplayIsolationBearingResponse.IsEnabled = true;

            // Pile and soil spring output needs foundation type 1 with at least one pile element;
            // foundation matrix output needs type 2; hinge and isolation bearing output need a
            // positive element count.
            if (msbDoc.m_intFoundationType != 1 || msbDoc.m_intNumMultiSpanPileElements <= 0)
            {
                this.mnuDisplaySoilSpringResponse.IsEnabled = false;
                this.mnuDisplayPileResponseProfiles.IsEnabled = false;
                this.mnuDisplayPileResponseHistories.IsEnabled = false;
                this.mnuDisplayPileResponseRelationships.IsEnabled = false;
            }
            if (msbDoc.m_intFoundationType != 2)
            {
                this.mnuDisplayFoundationMatrixResponse.IsEnabled = false;
            }
            if (msbDoc.m_intNumMultiSpanDeckHingeElement <= 0)
            {
                this.mnuDisplayDeckHingeResponse.IsEnabled = false;
            }
            if (msbDoc.m_intNumMultiSpanIsolationBearingElement <= 0)
            {
                this.mnuDisplayIsolationBearingResponse.IsEnabled = false;
            }

            // Default text for the selection item; it is replaced below when a motion or set is
            // currently selected.
            this.mnuDisplaySelectInputMotion.Header = "Detailed Output:";

            // Per-motion branch: FEA type 2, or type 3 with multi-support or advanced seismic
            // analysis, and at least one selected motion. The single | evaluates both bool
            // operands but gives the same result as ||. With zero selected motions control falls
            // through to the blocks below, neither of which matches these cases, so the menus keep
            // the states set above.
            if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 &&
                (msbDoc.m_blMultiSupport == true | msbDoc.m_blAdvancedSeismicAnalysis == true)))
            {
                if (msbDoc.m_intMultiMotionMotion_numOfSelected > 0)
                {
                    string strDisplaySelectedMotion = "";
                    if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == true)
                    {
                        // Sets are shown 1-based: m_intMultiMotion_currDisplayedMotion 0 becomes
                        // "Set: 1". WPF reads a single underscore in a menu header as an
                        // access-key marker, so each underscore is doubled to show it literally.
                        strDisplaySelectedMotion = string.Format("Set: {0:d}",
                            msbDoc.m_intMultiMotion_currDisplayedMotion+1);
                        strDisplaySelectedMotion = strDisplaySelectedMotion.Replace("_", "__");

                        string strMotionMenuHeader = "Detailed Output: Select Set " + "\t\t" + "- Current: Set " +
                            string.Format("{0:d}", msbDoc.m_intMultiMotion_currDisplayedMotion + 1);
                        strMotionMenuHeader = strMotionMenuHeader.Replace("_", "__");
                        this.mnuDisplaySelectInputMotion.Header = strMotionMenuHeader;

                    } else
                    {
                        // The motion name is looked up with the current index, which must lie
                        // inside m_strArrMultiMotion_motionNames. Example: a name "EQ_1" becomes
                        // "Motion: EQ__1" and is shown as "Motion: EQ_1".
                        strDisplaySelectedMotion = string.Format("Motion: {0}",
                            msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);
                        strDisplaySelectedMotion = strDisplaySelectedMotion.Replace("_", "__");

                        string strMotionMenuHeader = "Detailed Output: Select Input Motion " + "\t\t"+ "- Current: " +
                            msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
                        strMotionMenuHeader = strMotionMenuHeader.Replace("_", "__");
                        this.mnuDisplaySelectInputMotion.Header = strMotionMenuHeader;
                    }                    

                    #region Menu MultiMotion Support
                    // Alignment {0,-65} left-aligns the base header in a 65-character field padded
                    // with spaces, followed by a tab, a dash and the selection. Example: "Deformed
                    // Mesh" (13 characters) gets 52 trailing spaces and then "\t- Set: 1". The
                    // field widths differ per item.
                    this.mnuDisplayDeformedMesh.Header = string.Format("{0,-65:s} \t- {1}",
                        this.mnuDisplayDeformedMesh.Header, strDisplaySelectedMotion);
                    this.mnuDisplayDeckResponseHistories.Header = string.Format("{0,-55:s} \t- {1}",
                        this.mnuDisplayDeckResponseHistories.Header, strDisplaySelectedMotion);
                    this.mnuDisplayResponseProfiles.Header = string.Format("{0,-60:s} \t- {1}",
                        this.mnuDisplayResponseProfiles.Header, strDisplaySelectedMotion);
                    this.mnuDisplayResponseHistories.Header = string.Format("{0,-55:s} \t- {1}",
                        this.mnuDisplayResponseHistories.Header, strDisplaySelectedMotion);
                    this.mnuDisplayResponseRelationships.Header = string.Format("{0,-55:s} \t- {1}",
                        this.mnuDisplayResponseRelationships.Header, strDisplaySelectedMotion);
                    this.mnuDisplayPileResponseProfiles.Header = string.Format("{0,-60:s} \t- {1}",
                        this.mnuDisplayPileResponseProfiles.Header, strDisplaySelectedMotion);
                    this.mnuDisplayPileResponseHistories.Header = string.Format("{0,-55:s} \t- {1}",
                        this.mnuDisplayPileResponseHistories.Header, strDisplaySelectedMotion);
                    this.mnuDisplayPileResponseRelationships.Header = string.Format("{0,-55:s} \t- {1}",
                        this.mnuDisplayPileResponseRelationships.Header, strDisplaySelectedMotion);
                    this.mnuDisplayAbutmentResponse.Header = string.Format("{0,-50:s} \t- {1}",
                        this.mnuDisplayAbutmentResponse.Header, strDisplaySelectedMotion);
                    this.mnuDisplaySoilSpringResponse.Header = string.Format("{0,-55:s} \t- {1}",
                        this.mnuDisplaySoilSpringResponse.Header, strDisplaySelectedMotion);
                    this.mnuDisplayFoundationMatrixResponse.Header = string.Format("{0,-55:s} \t- {1}",
                        this.mnuDisplayFoundationMatrixResponse.Header, strDisplaySelectedMotion);
                    this.mnuDisplayDeckHingeResponse.Header = string.Format("{0,-50:s} \t- {1}",
                        this.mnuDisplayDeckHingeResponse.Header, strDisplaySelectedMotion);
                    this.mnuDisplayIsolationBearingResponse.Header = string.Format("{0,-50:s} \t- {1}",
                        this.mnuDisplayIsolationBearingResponse.Header, strDisplaySelectedMotion);

                    this.mnuAnalysisLog.Header = string.Format("{0,-50:s} \t- {1}",
                        this.mnuAnalysisLog.Header, strDisplaySelectedMotion);
                    this.mnuAnalysisInputFiles.Header = string.Format("{0,-50:s} \t- {1}",
                        this.mnuAnalysisInputFiles.Header, strDisplaySelectedMotion);
                    #endregion
                    // Returning here skips the disabling blocks below, so in per-motion mode the
                    // summary menus and the selection item stay enabled.
                    return;
                }
            }

            // FEA type 0, or type 3 with neither multi-support nor advanced analysis: the summary
            // menus and the motion selection are disabled, and the detailed items keep the states
            // set above.
            if (msbDoc.m_intFEAType == 0 || (msbDoc.m_intFEAType == 3 &&
                msbDoc.m_blMultiSupport == false && msbDoc.m_blAdvancedSeismicAnalysis == false))
            {
                this.mnuDisplayEDPQuantities.IsEnabled = false;
                this.mnuDisplayBridgePeakResponse.IsEnabled = false;
                this.mnuDisplayMaximumForces.IsEnabled = false;
                this.mnuDisplayBridgeResponseDistribution.IsEnabled = false;

                this.mnuDisplaySelectInputMotion.IsEnabled = false;
            }
            else if (msbDoc.m_intFEAType == 1)
            {
                this.mnuDisplayEDPQuantities.IsEnabled = false;
                this.mnuDisplayBridgePeakResponse.IsEnabled = false;
                this.mnuDisplayMaximumForces.IsEnabled = false;
                this.mnuDisplayBridgeResponseDistribution.IsEnabled = false;

                this.mnuDisplaySelectInputMotion.IsEnabled = false;                
                this.mnuDisplayDeformedMesh.IsEnabled = true;
                this.mnuDisplayDeckResponseHistories.IsEnabled = false;
                this.mnuDisplayResponseProfiles.IsEnabled = false;
                this.mnuDisplayResponseHistories.IsEnabled = false;
                this.mnuDisplayResponseRelationships.IsEnabled = false;
                this.mnuDisplayAbutmentResponse.IsEnabled = false;
                this.mnuDisplaySoilSpringResponse.IsEnabled = false;
                this.mnuDisplayFoundationMatrixResponse.IsEnabled = false;
                this.mnuDisplayDeckHingeResponse.IsEnabled = false;
                this.mnuDisplayIsolationBearingResponse.IsEnabled = false;                
            }            
        }
       
        /// <summary>
        /// Bridge input dialogs share one pattern: a new dialog gets the shared msbDoc and a back
        /// reference through dormerex, is owned by this window and shown modally. ShowDialog
        /// returns bool?, and only true counts as accepted; this dialog's handler does no redraw.
        /// </summary>
        private void bridgeSpans_Click(object sender, EventArgs e)
        {
            BridgeSpans bridgeSpansDialog = new BridgeSpans();
            bridgeSpansDialog.msbDoc = msbDoc;
            bridgeSpansDialog.dormerex = this;
            bridgeSpansDialog.Owner = this;

            bool? blDialogResult = bridgeSpansDialog.ShowDialog();

            if (blDialogResult == true)
            {
            }
        }

        /// <summary>
        /// The mesh is redrawn only on acceptance; a cancelled or closed dialog returns false or
        /// null and leaves the drawn mesh as it was.
        /// </summary>
        private void btnBridgeDeck_Click(object sender, RoutedEventArgs e)
        {
            BridgeDeck bridgeDeckDialog = new BridgeDeck();
            bridgeDeckDialog.msbDoc = msbDoc;
            bridgeDeckDialog.dormerex = this;
            bridgeDeckDialog.Owner = this;

            bool? blDialogResult = bridgeDeckDialog.ShowDialog();

            if (blDialogResult == true)
            {
                RedrawFEMesh();
            }
        }

        private void btnBridgeBentCaps_Click(object sender, RoutedEventArgs e)
        {
            BridgeBentCaps bridgeBentCapsDialog = new BridgeBentCaps();
            bridgeBentCapsDialog.msbDoc = msbDoc;
            bridgeBentCapsDialog.dormerex = this;
            bridgeBentCapsDialog.Owner = this;

            bool? blDialogResult = bridgeBentCapsDialog.ShowDialog();

            if (blDialogResult == true)
            {
                RedrawFEMesh();
            }
        }

        private void btnBridgeColumns_Click(object sender, RoutedEventArgs e)
        {
            BridgeConfigurations bridgeConfigurationsDialog = new BridgeConfigurations();
            bridgeConfigurationsDialog.msbDoc = msbDoc;
            bridgeConfigurationsDialog.dormerex = this;
            bridgeConfigurationsDialog.Owner = this;

            bool? blDialogResult = bridgeConfigurationsDialog.ShowDialog();

            if (blDialogResult == true)
            {
                RedrawFEMesh();
            }
        }

        /// <summary>
        /// The foundation dialog edits msbDoc like the others, but no redraw follows here whatever
        /// it returns.
        /// </summary>
        private void btnBridgeFoundation_Click(object sender, RoutedEventArgs e)
        {
            BridgeFoundation bridgeFoundationDialog = new BridgeFoundation();
            bridgeFoundationDialog.msbDoc = msbDoc;
            bridgeFoundationDialog.dormerex = this;
            bridgeFoundationDialog.Owner = this;

            bool? blDialogResult = bridgeFoundationDialog.ShowDialog();

            if (blDialogResult == true)
            {
            }
        }

        private void btnBridgeAbutment_Click(object sender, RoutedEventArgs e)
        {
            BridgeAbutments bridgeAbutmentDialog = new BridgeAbutments();
            bridgeAbutmentDialog.msbDoc = msbDoc;
            bridgeAbutmentDialog.dormerex = this;
            bridgeAbutmentDialog.Owner = this;

            bool? blDialogResult = bridgeAbutmentDialog.ShowDialog();

            if (blDialogResult == true)
            {
                RedrawFEMesh();
            }
        }

        private void btnAdvancedOptions_Click(object sender, RoutedEventArgs e)
        {
            BridgeAdvancedOptions bridgeAdvancedOptionsDialog = new BridgeAdvancedOptions();
            bridgeAdvancedOptionsDialog.msbDoc = msbDoc;
            bridgeAdvancedOptionsDialog.dormerex = this;
            bridgeAdvancedOptionsDialog.Owner = this;

            bool? blDialogResult = bridgeAdvancedOptionsDialog.ShowDialog();

            if (blDialogResult == true)
            {
                RedrawFEMesh();
            }
        }

        /// <summary>
        /// Mode-shape quick check: the input is validated first because it is written directly into
        /// solver files. The mode count comes from txtNumberOfModes through Convert.ToInt32, which
        /// throws FormatException on text that is not an integer.
        /// </summary>
        private void btnViewNaturalPeriods_Click(object sender, RoutedEventArgs e)
        {
            if (CheckValid() == false)
            {
                MessageBox.Show("Invalid input! " + "Please correct your input and try again.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            msbDoc.m_intNumberOfNaturalFrequencies = Convert.ToInt32(txtNumberOfModes.Text);
            // The working directory is switched so the generated files land in the temp folder.
            // With UseShellExecute false and no WorkingDirectory set, openSees.exe inherits this
            // directory and finds "ModeShape.tcl" by its bare name. The old directory is restored
            // after Process.Start returns, without waiting for the solver.
            string strCurrDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);

            string strFFileName = "ModeShape";
            string tcl = strFFileName + ".tcl";
            // m_intQuickCheckAnalysisType records which quick check runs: 0 mode shapes, 1
            // gravity, 2 longitudinal pushover, 3 transverse pushover. It is set before the input
            // files are generated.
            msbDoc.m_intQuickCheckAnalysisType = 0;
            if (analysisEngine.CreateOpenSeesInputFiles(msbDoc.QuickCheckModeShapeFlag, strFFileName) == true)
            {
                CreateQuickCheckAnalysis(tcl);
            }

            Directory.SetCurrentDirectory(strCurrDir);
        }

        /// <summary>
        /// Starts openSees.exe from m_appParentPath with the Tcl file name as its only argument,
        /// hidden and without a console window. The Process handle is kept in msbDoc.m_exeProcess,
        /// and the progress window receives msbDoc and this window.
        /// </summary>
        private void CreateQuickCheckAnalysis(string tcl)
        {
            string strOpenSeesPath = msbDoc.m_appParentPath + "\\openSees.exe";
            bool blOpenSeesStarted;
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.FileName = strOpenSeesPath;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.Arguments = tcl;
            // Any exception from Process.Start is caught, for example a missing executable; the
            // launch is then counted as not started and no message is shown.
            try
            {
                msbDoc.m_exeProcess = Process.Start(startInfo);
                blOpenSeesStarted = true;
            }
            catch
            {
                blOpenSeesStarted = false;
            }

            QuickCheckAnalysisProgress qcAnalysisProgress = new QuickCheckAnalysisProgress();
            qcAnalysisProgress.msbDoc = msbDoc;
            qcAnalysisProgress.mainWindow = this;
            // The progress window is created in both cases but shown only for a started process;
            // Show is modeless, so this method returns while the solver is still running.
            if (blOpenSeesStarted == true)
            {
                qcAnalysisProgress.Show();
            }
        }

        /// <summary>
        /// Gravity quick check: same directory switch, file generation and launch sequence as the
        /// mode-shape check, using "GravityRun" and type 1, but without the CheckValid gate.
        /// </summary>
        private void btnViewGravityResponse_Click(object sender, RoutedEventArgs e)
        {
            string strCurrDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);

            string strFFileName = "GravityRun";
            string tcl = strFFileName + ".tcl";
            msbDoc.m_intQuickCheckAnalysisType = 1;
            if (analysisEngine.CreateOpenSeesInputFiles(msbDoc.QuickCheckDeadLoadFlag, strFFileName) == true)
            {
                CreateQuickCheckAnalysis(tcl);
            }

            Directory.SetCurrentDirectory(strCurrDir);
        }

        /// <summary>
        /// Longitudinal pushover quick check with "PushoverLong" and type 2; the directory is
        /// restored whether or not file generation succeeded.
        /// </summary>
        private void btnViewBridgeLongitudinalResponse_Click(object sender, RoutedEventArgs e)
        {
            string strCurrDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);

            string strFFileName = "PushoverLong";
            string tcl = strFFileName + ".tcl";
            msbDoc.m_intQuickCheckAnalysisType = 2;
            if (analysisEngine.CreateOpenSeesInputFiles(msbDoc.QuickCheckLongitudinalPushoverFlag, strFFileName) == true)
            {
                CreateQuickCheckAnalysis(tcl);
            }

            Directory.SetCurrentDirectory(strCurrDir);
        }

        /// <summary>
        /// Transverse pushover quick check with "PushoverTrans" and type 3, following the same
        /// sequence as the other quick checks.
        /// </summary>
        private void btnViewBridgeTransverseResponse_Click(object sender, RoutedEventArgs e)
        {
            string strCurrDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);
            
            string strFFileName = "PushoverTrans";
            string tcl = strFFileName + ".tcl";
            msbDoc.m_intQuickCheckAnalysisType = 3;
            if (analysisEngine.CreateOpenSeesInputFiles(msbDoc.QuickCheckTransversePushoverFlag, strFFileName) == true)
            {
                CreateQuickCheckAnalysis(tcl);
            }

            Directory.SetCurrentDirectory(strCurrDir);
        }

        /// <summary>
        /// The pushover location is remembered before the modal dialog, and the mesh is redrawn
        /// only if the dialog changed it; the dialog result itself is not checked.
        /// </summary>
        private void btnChangePattern_Click(object sender, RoutedEventArgs e)
        {
            Pushover pushoverDialog = new Pushover();
            pushoverDialog.msbDoc = msbDoc;
            pushoverDialog.mainWindow = this;
            pushoverDialog.Owner = this;
            int intTempBentcapLocation = msbDoc.m_intPushoverLocation;
            pushoverDialog.ShowDialog();
            if(intTempBentcapLocation != msbDoc.m_intPushoverLocation)
            {
                RedrawFEMesh();
            }     

        }

        /// <summary>
        /// The ground motion dialog also receives the analysis engine and the groundMotions object;
        /// nothing is redrawn after it closes.
        /// </summary>
        private void btnSelectInputMotions_Click(object sender, RoutedEventArgs e)
        {
            GroundInputMotions groundInputMotionsDialog = new GroundInputMotions();
            groundInputMotionsDialog.msbDoc = msbDoc;
            groundInputMotionsDialog.analysisEngine = analysisEngine;
            groundInputMotionsDialog.mainWindow = this;
            groundInputMotionsDialog.groundMotions = groundMotions;
            groundInputMotionsDialog.Owner = this;
            groundInputMotionsDialog.ShowDialog();
        }

        /// <summary>
        /// The damping dialog edits msbDoc directly; its result is ignored and nothing is redrawn.
        /// </summary>
        private void btnChangeDamping_Click(object sender, RoutedEventArgs e)
        {
            Damping dampingDialog = new Damping();
            dampingDialog.msbDoc = msbDoc;
            dampingDialog.Owner = this;
            dampingDialog.ShowDialog();
        }

        /// <summary>
        /// Longitudinal equivalent static analysis (type 0). If its output window is already open
        /// it is brought to the front instead of starting a new run, so
        /// m_blOutputLongitudinalESAResponseOpened must be true only while longitudinalESAOutput
        /// exists.
        /// </summary>
        private void btnBridgeLongitudinalESA_Click(object sender, RoutedEventArgs e)
        {
            if (msbDoc.m_blOutputLongitudinalESAResponseOpened == true)
            {
                longitudinalESAOutput.Activate();
                return;
            }
            // Each longitudinal run starts with the abutment stiffness reduction factor reset to
            // 1.00; the transverse handler leaves this factor alone.
            double dbESACurrAbutStiffReductionFactor = 1.00;
            msbDoc.dbESACurrAbutStiffReductionFactor = dbESACurrAbutStiffReductionFactor;
            int intEquivalentStaticAnalysisType = 0;

            // The tributary weight is computed and stored in msbDoc before the dialog opens, and
            // it is reused below to scale the load.
            double dbLongESATotalTributaryWeight = LongitudinalTotalTributaryWeight();
            msbDoc.m_dbESALongitudinalTotalTributaryWeight = dbLongESATotalTributaryWeight;
            string strFFileName;
            string tcl;

            EquivalentStaticAnalysisPushover equivalentStaticAnalysisPushoverDialog = new EquivalentStaticAnalysisPushover();
            equivalentStaticAnalysisPushoverDialog.msbDoc = msbDoc;
            equivalentStaticAnalysisPushoverDialog.m_intEquivalentStaticAnalysisType = intEquivalentStaticAnalysisType;
            equivalentStaticAnalysisPushoverDialog.Owner = this;
            bool? blDialogResult = equivalentStaticAnalysisPushoverDialog.ShowDialog();

            if (blDialogResult == true)
            {
                string strCurrDir = Directory.GetCurrentDirectory();
                Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);

                // The Tcl base name comes from msbDoc.m_strLongESAFileName rather than a fixed
                // name as in the quick checks.
                strFFileName = msbDoc.m_strLongESAFileName;
                tcl = strFFileName + ".tcl";
                // The applied load is the coefficient times the weight computed above. Example: a
                // coefficient of 0.4 and a weight of 5000 give m_dbEquiStaticPushoverLoad 2000; it
                // is stored before the input files are generated.
                msbDoc.m_dbEquiStaticPushoverLoad = msbDoc.m_dbESALongitudinalPushoverLoad * dbLongESATotalTributaryWeight;
                if (analysisEngine.CreateOpenSeesInputFiles(msbDoc.LongitudinalESAFlag, strFFileName) == true)
                {
                    CreateEquivalentStaticAnalysis(tcl, intEquivalentStaticAnalysisType);
                }

                Directory.SetCurrentDirectory(strCurrDir);
            }
        }

        /// <summary>
        /// Transverse equivalent static analysis (type 1). It follows the longitudinal flow, but
        /// uses TransverseTotalTributaryWeight, m_strTranESAFileName and
        /// esa.CreateESABentTclInputFiles for the input files, and it does not reset the stiffness
        /// reduction factor.
        /// </summary>
        private void btnBridgeTransverseESA_Click(object sender, RoutedEventArgs e)
        {
            if (msbDoc.m_blOutputTransverseESAResponseOpened == true)
            {
                transverseESAOutput.Activate();
                return;
            }
            int intEquivalentStaticAnalysisType = 1;
            double dbTranESATotalTributaryWeight = TransverseTotalTributaryWeight();

            msbDoc.m_dbESATransverseTotalTributaryWeight = dbTranESATotalTributaryWeight;
            string strFFileName;
            string tcl;

            EquivalentStaticAnalysisPushover equivalentStaticAnalysisPushoverDialog = new EquivalentStaticAnalysisPushover();
            equivalentStaticAnalysisPushoverDialog.msbDoc = msbDoc;
            equivalentStaticAnalysisPushoverDialog.m_intEquivalentStaticAnalysisType = intEquivalentStaticAnalysisType;
            equivalentStaticAnalysisPushoverDialog.Owner = this;
            bool? blDialogResult = equivalentStaticAnalysisPushoverDialog.ShowDialog();

            if (blDialogResult == true)
            {
                string strCurrDir = Directory.GetCurrentDirectory();
                Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);

                // Example: m_dbESATransversePushoverLoad 0.5 and a weight of 3000 give a load of
                // 1500, stored before the bent input files are created.
                msbDoc.m_dbEquiStaticPushoverLoad = msbDoc.m_dbESATransversePushoverLoad * dbTranESATotalTributaryWeight;

                strFFileName = msbDoc.m_strTranESAFileName;
                tcl = strFFileName + ".tcl";
                if (esa.CreateESABentTclInputFiles(strFFileName) == true)
                {
                    CreateEquivalentStaticAnalysis(tcl, intEquivalentStaticAnalysisType);
                }

                Directory.SetCurrentDirectory(strCurrDir);
            }
        }

        /// <summary>
        /// Launches openSees.exe the same way as CreateQuickCheckAnalysis, but the progress window
        /// is owned by this window and also receives groundMotions, the analysis engine and the
        /// analysis type (0 longitudinal, 1 transverse). It is shown modelessly only when the
        /// process started.
        /// </summary>
        private void CreateEquivalentStaticAnalysis(string tcl, int ESAtype)
        {
            string strOpenSeesPath = msbDoc.m_appParentPath + "\\openSees.exe";
            bool blOpenSeesStarted;
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.FileName = strOpenSeesPath;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.Arguments = tcl;
            try
            {
                msbDoc.m_exeProcess = Process.Start(startInfo);
                blOpenSeesStarted = true;
            }
            catch
            {
                blOpenSeesStarted = false;
            }

            EquivalentStaticAnalysisProgress esaAnalysisProgress = new EquivalentStaticAnalysisProgress();
            esaAnalysisProgress.mainWindow = this;
            esaAnalysisProgress.Owner = this;
            esaAnalysisProgress.groundMotions = this.groundMotions;
            esaAnalysisProgress.analysisEngine = this.analysisEngine;
            esaAnalysisProgress.m_intEquivalentStaticAnalysisType = ESAtype;
            esaAnalysisProgress.msbDoc = msbDoc;
            if (blOpenSeesStarted == true)
            {
                esaAnalysisProgress.Show();
            }
        }

        /// <summary>
        /// Sums three parts: deck weight per unit length times each span length, bent cap weight
        /// over each bent's total cap length, and half of all column terms. There is one bent per
        /// interior support, so the bent loops run m_intNumberOfSpans − 1 times, and a single-span
        /// model has no cap or column part. Section names are matched to the section lists with
        /// Array.IndexOf; a name not in the list yields −1, and indexing a list with −1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public double LongitudinalTotalTributaryWeight()
        {
            double result;
            double[] dbArrSpanLengths = new double[msbDoc.m_intNumberOfSpans];
            for (int i = 0; i < msbDoc.m_intNumberOfSpans; i++)
            {
                // When m_intEqualSpanLengths is 0, every span uses m_dbSpanLength; otherwise
                // m_dbMultiSpanLengths must hold at least m_intNumberOfSpans entries.
                if (msbDoc.m_intEqualSpanLengths == 0)
                {
                    dbArrSpanLengths[i] = msbDoc.m_dbSpanLength;
                }
                else
                {
                    dbArrSpanLengths[i] = msbDoc.m_dbMultiSpanLengths[i];
                }
            }

            double dbSumOfLongTotalDeckWeight = 0.0;
            string[] strArrDeckSectionNames = null;
            strArrDeckSectionNames = new string[msbDoc.m_lstDecks.Count];
            // The names are copied into an array so sections can be located by name; with
            // duplicate names the first match wins.
            for (int i = 0; i < msbDoc.m_lstDecks.Count; i++)
            {
                strArrDeckSectionNames[i] = msbDoc.m_lstDecks[i].m_strName;
            }

            int intDeckSectionNumber = 0;
            // When m_intUniformColumnLayout is 0, one deck section is used for all spans;
            // otherwise each span takes the section named in m_lstSpanSections[i]. Example: 3
            // spans of 30 at 8 per unit length gives 720.
            if (msbDoc.m_intUniformColumnLayout == 0)
            {
                intDeckSectionNumber = Array.IndexOf<string>(strArrDeckSectionNames, msbDoc.m_strUniformDeckSectionName);
                for (int i = 0; i < msbDoc.m_intNumberOfSpans; i++)
                {
                    dbSumOfLongTotalDeckWeight += msbDoc.m_lstDecks[intDeckSectionNumber].m_dbBeamDeckWeightPerUnitLength *
                        dbArrSpanLengths[i];
                }
            }
            else
            {
                for (int i = 0; i < msbDoc.m_intNumberOfSpans; i++)
                {
                    intDeckSectionNumber = Array.IndexOf<string>(strArrDeckSectionNames, msbDoc.m_lstSpanSections[i].DeckSection);
                    dbSumOfLongTotalDeckWeight += msbDoc.m_lstDecks[intDeckSectionNumber].m_dbBeamDeckWeightPerUnitLength *
                        dbArrSpanLengths[i];
                }
            }

            string[] strArrBentcapSectionNames = null;
            strArrBentcapSectionNames = new string[msbDoc.m_lstBentcaps.Count];
            for (int i = 0; i < msbDoc.m_lstBentcaps.Count; i++)
            {
                strArrBentcapSectionNames[i] = msbDoc.m_lstBentcaps[i].m_strName;
            }
            double dbOverallBentcapLength = 0.0;
            double dbSumOfLongTotalBentcapWeight = 0.0;

            int intBentcapSectionNumber = 0;
            if (msbDoc.m_intUniformColumnLayout == 0)
            {
                intBentcapSectionNumber = Array.IndexOf<string>(strArrBentcapSectionNames, msbDoc.m_strUniformBentcapSectionName);
                // The cap length of each bent is the sum of its cap mesh segment lengths plus two
                // overhangs. Example: segments 4 and 4 with an overhang of 1 give 10, and 2 per
                // unit length then adds 20.
                for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    dbOverallBentcapLength = 0.0;
                    for (int j = 0; j < msbDoc.m_lstBentMeshData[i].lstBentcapMeshData.Count; ++j)
                    {
                        dbOverallBentcapLength += msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length;
                    }
                    dbOverallBentcapLength += msbDoc.m_dbMultiSpanBentcapOverhangLength * 2.0;
                    dbSumOfLongTotalBentcapWeight += msbDoc.m_lstBentcaps[intBentcapSectionNumber].m_dbBentcapWeightPerUnitLength *
                        dbOverallBentcapLength;
                }
            }
            else
            {
                // With a non-uniform layout each bent looks up its own cap section in
                // m_lstBentSections[i], which needs one entry per bent.
                for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    intBentcapSectionNumber = Array.IndexOf<string>(strArrBentcapSectionNames, msbDoc.m_lstBentSections[i].BentcapSection);
                    dbOverallBentcapLength = 0.0;
                    for (int j = 0; j < msbDoc.m_lstBentMeshData[i].lstBentcapMeshData.Count; ++j)
                    {
                        dbOverallBentcapLength += msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length;
                    }
                    dbOverallBentcapLength += msbDoc.m_dbMultiSpanBentcapOverhangLength * 2.0;
                    dbSumOfLongTotalBentcapWeight += msbDoc.m_lstBentcaps[intBentcapSectionNumber].m_dbBentcapWeightPerUnitLength *
                        dbOverallBentcapLength;
                }
            }

            double dbSumOfColumnWeight = 0.0;
            // The name array is reused here to hold the column section names from m_lstSections.
            strArrDeckSectionNames = new string[msbDoc.m_lstSections.Count];
            for (int i = 0; i < msbDoc.m_lstSections.Count; i++)
            {
                strArrDeckSectionNames[i] = msbDoc.m_lstSections[i].m_strName;
            }
            double dbTotalColumnHeight = 0.0;

            int intColumnSectionNumber = 0;
            if (msbDoc.m_intUniformColumnLayout == 0)
            {
                intColumnSectionNumber = Array.IndexOf<string>(strArrDeckSectionNames, msbDoc.m_strUniformColumnSectionName);
                // With the uniform layout, one section and its m_dbColumnRou apply to every column
                // of every bent.
                double dbCurrColumnLongRou = msbDoc.m_lstSections[intColumnSectionNumber].m_dbColumnRou;
                for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    for (int j = 0; j < msbDoc.m_lstBentMeshData[i].lstColumnMeshData.Count; j++)
                    {
                        // The height is assigned per column, not accumulated, so each term uses
                        // that column's own height: m_dbColumnA × m_dbColumnCrackedAFactor ×
                        // m_dbColumnRou × height.
                        dbTotalColumnHeight = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Height;
                        dbSumOfColumnWeight +=
                            msbDoc.m_lstSections[intColumnSectionNumber].m_dbColumnA *
                            msbDoc.m_lstSections[intColumnSectionNumber].m_dbColumnCrackedAFactor *
                            dbCurrColumnLongRou * dbTotalColumnHeight;
                    }
                }
            }
            else
            {
                for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    for (int j = 0; j < msbDoc.m_lstBentMeshData[i].lstColumnMeshData.Count; j++)
                    {
                        // Each column takes its own section from
                        // m_lstBentSections[i].lstColumnSections[j], which needs at least as many
                        // entries as the bent has column mesh entries.
                        intColumnSectionNumber = Array.IndexOf<string>(strArrDeckSectionNames, msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnSection);
                        double dbCurrColumnLongRou = msbDoc.m_lstSections[intColumnSectionNumber].m_dbColumnRou;
                        dbTotalColumnHeight = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Height;
                        dbSumOfColumnWeight +=
                            msbDoc.m_lstSections[intColumnSectionNumber].m_dbColumnA *
                            msbDoc.m_lstSections[intColumnSectionNumber].m_dbColumnCrackedAFactor *
                            dbCurrColumnLongRou * dbTotalColumnHeight;
                    }
                }
            }

            // Only half the column sum is added. When m_intUnit is 1 the halved column term is
            // also divided by 1000, while the deck and cap terms are unchanged. Example: deck 720,
            // caps 20, columns 400 gives 940 for m_intUnit 0 and 740.2 for m_intUnit 1.
            result = dbSumOfLongTotalDeckWeight + dbSumOfLongTotalBentcapWeight + dbSumOfColumnWeight / 2.0;
            if (msbDoc.m_intUnit == 1)
            {
                result = dbSumOfLongTotalDeckWeight + dbSumOfLongTotalBentcapWeight + 
                    dbSumOfColumnWeight / 2.0 / 1000.0;
            }
            return result;
        }
    }
}
