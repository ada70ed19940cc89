/*
 * A modal window that edits a bridge's span count, span lengths, and horizontal and vertical
 * alignment curves. Window_Loaded copies the document's values into this window's own fields and
 * arrays. Check boxes, grids and the child dialogs then edit those copies, and
 * bridgeSpanData.EnableApply records that something changed. OK and Apply validate the two text
 * boxes, write everything back through UItoData, mark the document modified and ask the main
 * window to redraw the model. When the span count changes, UItoData also grows or shrinks the
 * document's per-span and per-bent lists to match. Callers must set msbDoc and dormerex before the
 * window loads, because Window_Loaded and the buttons dereference both.
 */
namespace DormeRex
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Linq;
    using System.Windows.Media;
    using System.Windows.Forms.Integration;
    using OpenTK;
    using OpenTK.Graphics.OpenGL;

    /// <summary>
    /// Interaction logic for BridgeSpans.xaml
    /// </summary>
    public partial class BridgeSpans : Window
    {
        /// <summary>
        /// Main window whose RedrawFEMesh is called after OK and Apply; it is also handed to the
        /// EditAll dialogs.
        /// </summary>
        public DormeRexMainWindow                dormerex;              //< pointer to the DormeRexMainWindow  ///< Pointer to the dormerex document main window
        /// <summary>
        /// The document read in Window_Loaded and written in UItoData; child dialogs receive this
        /// same reference, so their edits reach the same object.
        /// </summary>
        public DormeRexDoc                       msbDoc;                ///< Pointer to the dormerex document
        /// <summary>
        /// Serves as the DataContext. Its Valid flag gates OK, Apply and the three Modify buttons,
        /// and EnableApply is raised by every edit handler and cleared after a successful Apply.
        /// </summary>
        public BridgeSpanData                    bridgeSpanData;        //< bridge span data
        private List<BridgeSpanLengths>          dataSource;
        /// <summary>
        /// Set only just before Close in btnOK_Click, so Window_Closing can tell an OK close from
        /// any other close.
        /// </summary>
        private bool                             frombtnOK;
        //MultiSpan
        public int m_intNumberOfSpans;
        /// <summary>
        /// Single span length used when m_intEqualSpanLengths is 0; parsed from txtSpanLength in
        /// UItoData.
        /// </summary>
        public double m_dbSpanLength;
        /// <summary>
        /// 0 means equal spans and 1 means varied spans, as the radio button handlers set it;
        /// UItoData derives it again from the radio button before writing it back.
        /// </summary>
        public int m_intEqualSpanLengths;
        /// <summary>
        /// Working copy of per-span lengths, allocated with m_intDormeRexModelSize entries in
        /// Window_Loaded; only the first m_intNumberOfSpans entries are written back, and only in
        /// varied mode.
        /// </summary>
        public double[] m_dbMultiSpanLengths;

        /// <summary>
        /// Copied from the document on load and written back unchanged by UItoData; nothing in this
        /// window edits it.
        /// </summary>
        public int m_intAlignmentBeginData;
        public double m_dbAlignmentBeginningAngle;

        /// <summary>
        /// Horizontal curve state. Each array is allocated to the model size on load and indexed by
        /// curve; only the first m_intMultiSpanNumberofHorizontalCurves entries are written back.
        /// </summary>
        public bool m_blMultiSpanActivateHorizontalAlignment;
        public int m_intMultiSpanNumberofHorizontalCurves;
        public double[] m_dbMultiSpanHoriBeginCurveLength;
        public int[] m_intMultiSpanHoriCurveDirection;
        public double[] m_dbMultiSpanHoriRadius;
        public double[] m_dbMultiSpanHoriCurveLength;

        /// <summary>
        /// Vertical curve state, handled like the horizontal set; only the first
        /// m_intMultiSpanNumberofVerticalCurves entries are written back.
        /// </summary>
        public bool m_blMultiSpanActivateVerticalAlignment;
        public int m_intMultiSpanNumberofVerticalCurves;
        public double[] m_dbMultiSpanVertBeginCurveLength;
        public double[] m_dbMultiSpanVertCurveLength;
        public double[] m_dbMultiSpanVertEndCurveSlope;
        public double m_dbMultiSpanBeginningSlope;

        /// <summary>
        /// Capacity copied from the document; it sets the length of every working array, so the
        /// document's arrays must hold at least this many entries.
        /// </summary>
        public int m_intDormeRexModelSize;

        /// <summary>
        /// Span count that the document's section and foundation lists currently match. UItoData
        /// compares it with the new count to decide whether to resize, then updates it so a second
        /// Apply with the same count does not resize again.
        /// </summary>
        public int m_intPreviousNumberOfSpans;

        /// <summary>
        /// Constructor
        /// </summary>
        public BridgeSpans()
        {
            // InitializeComponent must run first so the named controls exist before the
            // DataContext is set.
            InitializeComponent();

            //Model #2: MultiSpan
            bridgeSpanData = new BridgeSpanData();
            // These defaults of 4 spans and length 60 show only until Window_Loaded replaces them
            // with the document's values; Apply starts disabled because nothing has been edited
            // yet.
            bridgeSpanData.NumberOfSpans = "4";
            bridgeSpanData.SpanLength = "60";
            bridgeSpanData.EnableApply = false;
            // Binding to bridgeSpanData lets the XAML read NumberOfSpans, SpanLength, EnableApply
            // and Valid.
            this.DataContext = bridgeSpanData;
        }

        /// <summary>
        /// btnOK_Click
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid comes from the bound data object, and CheckValid confirms that both text boxes
            // parse as numbers; both must pass before anything is written.
            if (!bridgeSpanData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // When the document's version field is 0, a count above three triggers a confirmation
            // prompt instead of being refused outright.
            if (msbDoc.m_intVersion == 0)
            {
                int intNumOfSpans = Convert.ToInt32(txtNumberOfSpans.Text); // can be up to 3 for edu version

                // The prompt fires only if the count differs from the document's current count, so
                // pressing OK again on a document that already has 5 spans does not ask a second
                // time, while changing 3 to 4 does.
                if (intNumOfSpans > 3 && intNumOfSpans != msbDoc.m_intNumberOfSpans)
                {
                    if (MessageBox.Show(string.Format("In Edu Version, up to three spans (with one column/pier at each bent) can be modeled. Otherwise, analysis will not be executed and result will not be displayed either.\n\nDo you want to continue?"),
                        "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        return;
                }
            }

            // The document is updated before the redraw, so a failed redraw leaves the new values
            // in the document while the window stays open.
            UItoData();
            msbDoc.m_blIsModified = true;

            //for "Renderer" to redraw the bridge model
            if (!dormerex.RedrawFEMesh())
            {
                return;
            }

            // frombtnOK must be set before Close, because Close raises Window_Closing
            // synchronously.
            frombtnOK = true;
            this.Close();
        }

        /// <summary>
        /// Returns true only if txtNumberOfSpans parses as an int and txtSpanLength parses as a
        /// double. Empty or non-numeric text raises FormatException and an out-of-range integer
        /// raises OverflowException; either one makes the result false. The span length box is
        /// checked even in varied mode.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                Convert.ToInt32(txtNumberOfSpans.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtSpanLength.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Does the same validation, write-back and redraw as OK but keeps the window open;
        /// EnableApply is cleared only after RedrawFEMesh succeeds, so the button stays active if
        /// the redraw fails.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (!bridgeSpanData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            UItoData();

            msbDoc.m_blIsModified = true;

            //for "Renderer" to redraw the bridge model
            if (!dormerex.RedrawFEMesh())
            {
                return;
            }

            bridgeSpanData.EnableApply = false;
        }

        /// <summary>
        /// Finds the row container through GetRow, searches its visual tree for the cells
        /// presenter, and asks that presenter's generator for the cell at the column index. If the
        /// cell is still virtualized it scrolls the column into view and asks once more. Returns
        /// null when no row container can be obtained.
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid1, int row, int column)
        {
            var rowContainer = GetRow(dataGrid1, row);

            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                // try to get the cell but it may possibly be virtualized
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    // now try to bring into view and retreive the cell
                    dataGrid1.ScrollIntoView(rowContainer, dataGrid1.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }
            return null;
        }

        /// <summary>
        /// Asks the grid's generator for the row container. If the row is virtualized it forces a
        /// layout pass, scrolls the item into view and tries again. The index must lie inside
        /// Items, or Items[index] throws.
        /// </summary>
        public DataGridRow GetRow(DataGrid dataGrid1, int index)
        {
            var row = (DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.Items[index]);
                row = (DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Depth-first, pre-order search for the first visual of type T below parent. Each child is
        /// tested before its own subtree, and the search stops at the first hit. Returns
        /// default(T), which is null for these reference types, when nothing matches or parent has
        /// no children.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Writes the window's working state into the document. The span count is parsed again from
        /// the text box here, so what is typed at OK or Apply time wins over any count cached
        /// earlier.
        /// </summary>
        private void UItoData()
        {
            msbDoc.m_intAlignmentBeginData = this.m_intAlignmentBeginData;
            msbDoc.m_dbAlignmentBeginningAngle = this.m_dbAlignmentBeginningAngle;
            m_intNumberOfSpans = Convert.ToInt32(this.txtNumberOfSpans.Text);
            msbDoc.m_intNumberOfSpans = this.m_intNumberOfSpans;
            // In equal mode only the single length is written and the per-span array in the
            // document is left as it was; in varied mode the first m_intNumberOfSpans entries are
            // copied.
            if (this.rbtEqualSpanLength.IsChecked.Value)
            {
                this.m_intEqualSpanLengths = 0;  
                m_dbSpanLength = Convert.ToDouble(this.txtSpanLength.Text);
                msbDoc.m_dbSpanLength = m_dbSpanLength;
            }
            else
            {
                this.m_intEqualSpanLengths = 1; 
                // The document's span length array must hold at least m_intNumberOfSpans entries,
                // or this copy throws.
                for (int i = 0; i < m_intNumberOfSpans; ++i)
                {
                    msbDoc.m_dbMultiSpanLengths[i] = m_dbMultiSpanLengths[i];
                }
            }
            msbDoc.m_intEqualSpanLengths = this.m_intEqualSpanLengths;

            // The curve data below is written whether or not the alignment check box is ticked, so
            // unticking keeps the curves stored in the document.
            m_blMultiSpanActivateHorizontalAlignment = this.chkHorizontalAlignment.IsChecked.Value;
            msbDoc.m_blMultiSpanActivateHorizontalAlignment = this.m_blMultiSpanActivateHorizontalAlignment;
            msbDoc.m_intMultiSpanNumberofHorizontalCurves = this.m_intMultiSpanNumberofHorizontalCurves;
            for (int i = 0; i < m_intMultiSpanNumberofHorizontalCurves; ++i)
            {
                msbDoc.m_dbMultiSpanHoriBeginCurveLength[i] = m_dbMultiSpanHoriBeginCurveLength[i];
                msbDoc.m_dbMultiSpanHoriRadius[i] = m_dbMultiSpanHoriRadius[i];
                msbDoc.m_intMultiSpanHoriCurveDirection[i] = m_intMultiSpanHoriCurveDirection[i];
                msbDoc.m_dbMultiSpanHoriCurveLength[i] = m_dbMultiSpanHoriCurveLength[i];
            }

            m_blMultiSpanActivateVerticalAlignment = this.chkVerticalAlignment.IsChecked.Value;
            msbDoc.m_blMultiSpanActivateVerticalAlignment = this.m_blMultiSpanActivateVerticalAlignment;
            msbDoc.m_intMultiSpanNumberofVerticalCurves = this.m_intMultiSpanNumberofVerticalCurves;
            for (int i = 0; i < m_intMultiSpanNumberofVerticalCurves; ++i)
            {
                msbDoc.m_dbMultiSpanVertBeginCurveLength[i] = m_dbMultiSpanVertBeginCurveLength[i];
                msbDoc.m_dbMultiSpanVertCurveLength[i] = m_dbMultiSpanVertCurveLength[i];
                msbDoc.m_dbMultiSpanVertEndCurveSlope[i] = m_dbMultiSpanVertEndCurveSlope[i];
            }
            msbDoc.m_dbMultiSpanBeginningSlope = this.m_dbMultiSpanBeginningSlope;

            // The document's lists are resized only when the count actually changed since load or
            // the last successful write.
            if (this.m_intPreviousNumberOfSpans != this.m_intNumberOfSpans)
            {
                int intPreviousNumOfSpans = this.m_intPreviousNumberOfSpans;

                // The entry at index equal to the old span count moves to index equal to the new
                // count. For 3 to 5 spans, element [3] is copied to [5]. This must happen before
                // the fill loop below, which overwrites index [3].
                msbDoc.m_intMultiSpanNumOfPilesX[this.m_intNumberOfSpans] = msbDoc.m_intMultiSpanNumOfPilesX[intPreviousNumOfSpans];
                msbDoc.m_intMultiSpanNumOfPilesY[this.m_intNumberOfSpans] = msbDoc.m_intMultiSpanNumOfPilesY[intPreviousNumOfSpans];
                msbDoc.m_dbMultiSpanSpacingX[this.m_intNumberOfSpans] = msbDoc.m_dbMultiSpanSpacingX[intPreviousNumOfSpans];
                msbDoc.m_dbMultiSpanSpacingY[this.m_intNumberOfSpans] = msbDoc.m_dbMultiSpanSpacingY[intPreviousNumOfSpans];
                msbDoc.m_dbMultiSpanPileDiameter[this.m_intNumberOfSpans] = msbDoc.m_dbMultiSpanPileDiameter[intPreviousNumOfSpans];
                msbDoc.m_dbMultiSpanPileYoungsModulus[this.m_intNumberOfSpans] = msbDoc.m_dbMultiSpanPileYoungsModulus[intPreviousNumOfSpans];
                msbDoc.m_intMultiSpanNoShaftFoundation[this.m_intNumberOfSpans] = msbDoc.m_intMultiSpanNoShaftFoundation[intPreviousNumOfSpans];
                // When growing to more than two spans, indices from the old count up to the new
                // count minus one copy the values at the old count minus one. For 3 to 5, indices
                // 3 and 4 receive the values at index 2.
                if (this.m_intNumberOfSpans > 2 && this.m_intNumberOfSpans > intPreviousNumOfSpans)
                {
                    for (int i = intPreviousNumOfSpans; i < this.m_intNumberOfSpans; i++)
                    {
                        msbDoc.m_intMultiSpanNumOfPilesX[i] = msbDoc.m_intMultiSpanNumOfPilesX[intPreviousNumOfSpans -1];
                        msbDoc.m_intMultiSpanNumOfPilesY[i] = msbDoc.m_intMultiSpanNumOfPilesY[intPreviousNumOfSpans - 1];
                        msbDoc.m_dbMultiSpanSpacingX[i] = msbDoc.m_dbMultiSpanSpacingX[intPreviousNumOfSpans - 1];
                        msbDoc.m_dbMultiSpanSpacingY[i] = msbDoc.m_dbMultiSpanSpacingY[intPreviousNumOfSpans - 1];
                        msbDoc.m_dbMultiSpanPileDiameter[i] = msbDoc.m_dbMultiSpanPileDiameter[intPreviousNumOfSpans - 1];
                        msbDoc.m_dbMultiSpanPileYoungsModulus[i] = msbDoc.m_dbMultiSpanPileYoungsModulus[intPreviousNumOfSpans - 1];
                        msbDoc.m_intMultiSpanNoShaftFoundation[i] = msbDoc.m_intMultiSpanNoShaftFoundation[intPreviousNumOfSpans - 1];
                    }
                }

                if (this.m_intPreviousNumberOfSpans < this.m_intNumberOfSpans)
                {
                    // The loop starts one below the old count because the bent lists hold one
                    // entry fewer than the span list. For 3 to 5, i runs 2, 3, 4: spans are added
                    // at i = 3 and 4, and bents at i = 2 and 3, taking spans from 3 to 5 and bents
                    // from 2 to 4.
                    for (int i = this.m_intPreviousNumberOfSpans-1; i < this.m_intNumberOfSpans; ++i)
                    {
                        if (i >= this.m_intPreviousNumberOfSpans)
                        {
                            msbDoc.m_lstSpanSections.Add(new SPANSECTIONS()
                            {
                                DeckSection = msbDoc.m_strDefaultDeckSectionName
                            });
                        }
                        // Each bent appended here lands exactly at index i, because the bent list
                        // held old count minus one entries. That is why bent i can be addressed
                        // right after the Add.
                        if (i < this.m_intNumberOfSpans - 1)
                        {
                            msbDoc.m_lstBentSections.Add(new BENTSECTIONS()
                            {
                                BentcapSection = msbDoc.m_strDefaultBentcapSectionName
                            });
                            // Clearing first and then copying from bent 0 gives every new bent
                            // exactly the first bent's column layout, field by field, so at least
                            // one bent must already exist.
                            msbDoc.m_lstBentSections[i].lstColumnSections.Clear();
                            for (int j = 0; j < msbDoc.m_lstBentSections[0].lstColumnSections.Count; j++)
                            {
                                msbDoc.m_lstBentSections[i].lstColumnSections.Add(new COLUMNSECTIONS()
                                {
                                    ColumnOffset = msbDoc.m_lstBentSections[0].lstColumnSections[j].ColumnOffset,
                                    ColumnHeight = msbDoc.m_lstBentSections[0].lstColumnSections[j].ColumnHeight,
                                    ColumnSection = msbDoc.m_lstBentSections[0].lstColumnSections[j].ColumnSection,
                                    ColumnConnection = msbDoc.m_lstBentSections[0].lstColumnSections[j].ColumnConnection,
                                    ShaftHeight = msbDoc.m_lstBentSections[0].lstColumnSections[j].ShaftHeight,
                                    ShaftSection = msbDoc.m_lstBentSections[0].lstColumnSections[j].ShaftSection,
                                    FoundationMatrix = msbDoc.m_lstBentSections[0].lstColumnSections[j].FoundationMatrix,
                                    BaseOffset = msbDoc.m_lstBentSections[0].lstColumnSections[j].BaseOffset
                                });
                            }

                            // Each new bent receives a pile cap with zero mass and all three
                            // rotations free, not a copy of an existing one.
                            msbDoc.m_lstPilecap.Add(new PILECAP()
                            {
                                Mass = 0.0d,
                                FixRotationAroundX = false,
                                FixRotationAroundY = false,
                                FixRotationAroundZ = false
                            });

                            // Every new bent inserts a copy of the foundation at old count minus
                            // one, at that same index, which pushes the original and anything
                            // after it to the right. For 3 to 5, two copies go in at index 2 and
                            // the former element [2] ends at [4]. After the first insert the read
                            // picks up the previous copy, which has identical values.
                            msbDoc.m_lstPileFoundation.Insert(m_intPreviousNumberOfSpans - 1,
                                new PILEFOUNDATION()
                                {
                                    PilecapDimension1 = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PilecapDimension1,
                                    PilecapDimension2 = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PilecapDimension2,
                                    PilecapDepth = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PilecapDepth,
                                    PilecapSteelReinforcement = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PilecapSteelReinforcement,
                                    PilecapVolume = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PilecapVolume,
                                    PileDiameter = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PileDiameter,
                                    PileThickness = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PileThickness,
                                    Pilefye = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].Pilefye,
                                    PileSpacing = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PileSpacing,
                                    PileLength = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PileLength,
                                    NumberOfPiles = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].NumberOfPiles,
                                    EnlargedPilecapDimension1 = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].EnlargedPilecapDimension1,
                                    EnlargedPilecapDimension2 = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].EnlargedPilecapDimension2,
                                    PilecapEmbedmentDepth = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].PilecapEmbedmentDepth,
                                    SteelWeightEstimateFooting = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].SteelWeightEstimateFooting,
                                    IsPipePile = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].IsPipePile,
                                    AxialForce = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].AxialForce,
                                    YoungsModulus = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].YoungsModulus,
                                    MomentOfInertia = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].MomentOfInertia,
                                    CriticalLiquefactionLayerThickness = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].CriticalLiquefactionLayerThickness,
                                    AreaOfLongitudinalReinforcingSteel = msbDoc.m_lstPileFoundation[m_intPreviousNumberOfSpans - 1].AreaOfLongitudinalReinforcingSteel
                                });

                            // Soil springs grow the same way as pile foundations: a copy of the
                            // entry at old count minus one is inserted at that index for each new
                            // bent.
                            msbDoc.m_lstQzSoilSprings.Insert(m_intPreviousNumberOfSpans - 1,
                                new QZSOILSPRING()
                                {
                                    Displacement = msbDoc.m_lstQzSoilSprings[m_intPreviousNumberOfSpans - 1].Displacement,
                                    Force = msbDoc.m_lstQzSoilSprings[m_intPreviousNumberOfSpans - 1].Force
                                });

                        }
                    }
                }
                else if (this.m_intPreviousNumberOfSpans > this.m_intNumberOfSpans)
                {
                    // For 5 to 3 spans, the span list drops indices 3 and 4, bents and pile caps
                    // drop indices 2 and 3, and pile foundations and Qz springs drop indices 3 and
                    // 4. Any entry after a removed range stays and shifts down.
                    msbDoc.m_lstSpanSections.RemoveRange(m_intNumberOfSpans, m_intPreviousNumberOfSpans - m_intNumberOfSpans);
                    msbDoc.m_lstBentSections.RemoveRange(m_intNumberOfSpans - 1, m_intPreviousNumberOfSpans - m_intNumberOfSpans);
                    msbDoc.m_lstPilecap.RemoveRange(m_intNumberOfSpans - 1, m_intPreviousNumberOfSpans - m_intNumberOfSpans);
                    msbDoc.m_lstPileFoundation.RemoveRange(m_intNumberOfSpans, m_intPreviousNumberOfSpans - m_intNumberOfSpans);
                    msbDoc.m_lstQzSoilSprings.RemoveRange(m_intNumberOfSpans, m_intPreviousNumberOfSpans - m_intNumberOfSpans);
                }

                // Recording the new baseline prevents a later Apply with the same count from
                // adding or removing entries a second time.
                this.m_intPreviousNumberOfSpans = this.m_intNumberOfSpans;

                // Keeps the bent number inside the new size; for example, a stored value of 4
                // becomes 2 when the count drops to 3 spans.
                if (msbDoc.m_intESABentNo >= this.m_intNumberOfSpans)
                {
                    msbDoc.m_intESABentNo = this.m_intNumberOfSpans - 1;
                }

                // Rebuilt after the lists change, so the soil spring layout follows the new span
                // and bent counts.
                msbDoc.InitSoilSpringTimeHistoryInputLayoutData();
            }
        }

        /// <summary>
        /// Mirrors the check box into the working flag, enables curve editing only while it is
        /// ticked, and marks the dialog as changed.
        /// </summary>
        private void chkHorizontalAlignment_Click(object sender, RoutedEventArgs e)
        {
            this.m_blMultiSpanActivateHorizontalAlignment = this.chkHorizontalAlignment.IsChecked.Value;
            this.btnModifyHorizontalCurve.IsEnabled = this.chkHorizontalAlignment.IsChecked.Value;
            bridgeSpanData.EnableApply = true;
        }

        /// <summary>
        /// Equal mode enables the single length box and disables the per-span editor; the varied
        /// handler below does the reverse.
        /// </summary>
        private void rbtEqualSpanLength_Click(object sender, RoutedEventArgs e)
        {
            this.m_intEqualSpanLengths = 0; // equal spans
            this.txtSpanLength.IsEnabled = true;
            this.btnModifySpanLengths.IsEnabled = false;
            bridgeSpanData.EnableApply = true;
        }

        private void rbtVariedSpanLengths_Click(object sender, RoutedEventArgs e)
        {
            this.m_intEqualSpanLengths = 1; // varied spans
            this.txtSpanLength.IsEnabled = false;
            this.btnModifySpanLengths.IsEnabled = true;
            bridgeSpanData.EnableApply = true;
            // Switching to varied mode refreshes the cached span count from the text box through
            // UpdateSpanLengthGrid.
            this.UpdateSpanLengthGrid();
        }

        private void chkVerticalAlignment_Click(object sender, RoutedEventArgs e)
        {
            this.m_blMultiSpanActivateVerticalAlignment = this.chkVerticalAlignment.IsChecked.Value;
            this.btnModifyVerticalCurve.IsEnabled = this.chkVerticalAlignment.IsChecked.Value;
            bridgeSpanData.EnableApply = true;
        }

        /// <summary>
        /// Copies the document into the window. Editing through OK is blocked when the model is
        /// locked.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnOK.IsEnabled = !this.msbDoc.m_blModelLocked;
            this.m_intAlignmentBeginData = this.msbDoc.m_intAlignmentBeginData;
            this.m_dbAlignmentBeginningAngle = this.msbDoc.m_dbAlignmentBeginningAngle;
            this.m_blMultiSpanActivateHorizontalAlignment = this.msbDoc.m_blMultiSpanActivateHorizontalAlignment;
            this.m_blMultiSpanActivateVerticalAlignment = this.msbDoc.m_blMultiSpanActivateVerticalAlignment;
            // The mode is forced to equal here, and the radio buttons are set from it. The
            // document's real mode is loaded at the assignment further down and applied to the
            // controls again afterwards, so that later block decides what the user sees.
            this.m_intEqualSpanLengths = 0;

            if (this.m_intEqualSpanLengths == 0) // equal spans
            {
                this.rbtEqualSpanLength.IsChecked = true;
                this.txtSpanLength.IsEnabled = true;
                this.btnModifySpanLengths.IsEnabled = false;
            }
            else if (this.m_intEqualSpanLengths == 1) // varied spans
            {
                this.rbtVariedSpanLengths.IsChecked = true;
                this.txtSpanLength.IsEnabled = false;
                this.btnModifySpanLengths.IsEnabled = true;
            }

            this.chkHorizontalAlignment.IsChecked = this.m_blMultiSpanActivateHorizontalAlignment;
            this.btnModifyHorizontalCurve.IsEnabled = this.chkHorizontalAlignment.IsChecked.Value;
            this.chkVerticalAlignment.IsChecked = this.m_blMultiSpanActivateVerticalAlignment;
            this.btnModifyVerticalCurve.IsEnabled = this.chkVerticalAlignment.IsChecked.Value;

            // The model size must be read before any working array is allocated, since it fixes
            // their length.
            this.m_intDormeRexModelSize = this.msbDoc.m_intDormeRexModelSize;

            // Setting these bound properties replaces the constructor defaults with the document's
            // count and length.
            bridgeSpanData.NumberOfSpans = this.msbDoc.m_intNumberOfSpans.ToString();
            bridgeSpanData.SpanLength = this.msbDoc.m_dbSpanLength.ToString();
            this.m_intNumberOfSpans = this.msbDoc.m_intNumberOfSpans;
            // The baseline starts equal to the loaded count, so UItoData resizes nothing unless
            // the user changes the count.
            this.m_intPreviousNumberOfSpans = this.m_intNumberOfSpans;

            this.m_dbMultiSpanLengths = new double[m_intDormeRexModelSize];

            this.m_intEqualSpanLengths = this.msbDoc.m_intEqualSpanLengths;
            this.m_dbSpanLength = this.msbDoc.m_dbSpanLength;
            // Copies all m_intDormeRexModelSize entries, not just the active spans, so the stored
            // lengths of unused spans survive a round trip.
            for (int i = 0; i < this.m_intDormeRexModelSize; ++i)
            {
                this.m_dbMultiSpanLengths[i] = this.msbDoc.m_dbMultiSpanLengths[i];
            }

            this.m_blMultiSpanActivateHorizontalAlignment = this.msbDoc.m_blMultiSpanActivateHorizontalAlignment;
            this.m_intMultiSpanNumberofHorizontalCurves = this.msbDoc.m_intMultiSpanNumberofHorizontalCurves;
            this.m_dbMultiSpanHoriBeginCurveLength = new double[m_intDormeRexModelSize]; 
            this.m_intMultiSpanHoriCurveDirection = new int[m_intDormeRexModelSize]; 
            this.m_dbMultiSpanHoriRadius = new double[m_intDormeRexModelSize]; 
            this.m_dbMultiSpanHoriCurveLength = new double[m_intDormeRexModelSize];
            for (int i = 0; i < this.m_intDormeRexModelSize; ++i)
            {
                this.m_dbMultiSpanHoriBeginCurveLength[i] = this.msbDoc.m_dbMultiSpanHoriBeginCurveLength[i];
                this.m_intMultiSpanHoriCurveDirection[i] = this.msbDoc.m_intMultiSpanHoriCurveDirection[i];
                this.m_dbMultiSpanHoriRadius[i] = this.msbDoc.m_dbMultiSpanHoriRadius[i];
                this.m_dbMultiSpanHoriCurveLength[i] = this.msbDoc.m_dbMultiSpanHoriCurveLength[i];
            }
            
            this.m_blMultiSpanActivateVerticalAlignment = this.msbDoc.m_blMultiSpanActivateVerticalAlignment;
            this.m_intMultiSpanNumberofVerticalCurves = this.msbDoc.m_intMultiSpanNumberofVerticalCurves;
            this.m_dbMultiSpanVertBeginCurveLength = new double[m_intDormeRexModelSize];
            this.m_dbMultiSpanVertCurveLength = new double[m_intDormeRexModelSize];
            this.m_dbMultiSpanVertEndCurveSlope = new double[m_intDormeRexModelSize];

            this.m_dbMultiSpanBeginningSlope = this.msbDoc.m_dbMultiSpanBeginningSlope;
            for (int i = 0; i < this.m_intDormeRexModelSize; ++i)
            {
                this.m_dbMultiSpanVertBeginCurveLength[i] = this.msbDoc.m_dbMultiSpanVertBeginCurveLength[i];
                this.m_dbMultiSpanVertCurveLength[i] = this.msbDoc.m_dbMultiSpanVertCurveLength[i];
                this.m_dbMultiSpanVertEndCurveSlope[i] = this.msbDoc.m_dbMultiSpanVertEndCurveSlope[i];
            }

            // Applies the document's real span mode to the radio buttons and enable states,
            // overriding the forced equal setting above.
            if (this.m_intEqualSpanLengths == 0) // equal spans
            {
                this.rbtEqualSpanLength.IsChecked = true;
                this.txtSpanLength.IsEnabled = true;
                this.btnModifySpanLengths.IsEnabled = false;
            }
            else if (this.m_intEqualSpanLengths == 1) // varied spans
            {
                this.rbtVariedSpanLengths.IsChecked = true;
                this.txtSpanLength.IsEnabled = false;
                this.btnModifySpanLengths.IsEnabled = true;
            }

            // Unit code 0 labels lengths in metres and 1 in feet; any other code leaves the label
            // empty.
            string strUnitConst = "";
            if (msbDoc.m_intUnit == 0)
            {
                strUnitConst = "[m]";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                strUnitConst = "[ft]";
            }
            this.txtSpanLengthUnit.Content = strUnitConst;
        }

        /// <summary>
        /// Every column except the last is sized to its cells, then its header, then set to Auto;
        /// the last column takes Star width so it fills the remaining space. A grid with no columns
        /// is left untouched.
        /// </summary>
        private void FitToContent(DataGrid dg)
        {
            int nCount = dg.Columns.Count();
            int cCount = 0; 
            foreach (DataGridColumn c in dg.Columns)
            {
                if (cCount < nCount - 1)
                {
                    // Before we leave let's expand the width to fit content alone
                    c.Width = new DataGridLength(1, DataGridLengthUnitType.SizeToCells);
                    // Now fit to header
                    c.Width = new DataGridLength(1, DataGridLengthUnitType.SizeToHeader);
                    // Finally let's make it auto so we can get on with things
                    c.Width = new DataGridLength(1, DataGridLengthUnitType.Auto);
                }
                else
                {
                    c.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }
                cCount++;
            }
        }

        /// <summary>
        /// Updates the cached span count only when the text parses, lies between 2 and 100, and
        /// varied mode is active. For example, "5" in varied mode sets it to 5, while "1", "abc" or
        /// any value in equal mode leaves it unchanged.
        /// </summary>
        public void UpdateSpanLengthGrid()
        {
            //update span lengths
            int lengths;
            try
            {
                lengths = Convert.ToInt32(txtNumberOfSpans.Text);
            }
            catch (Exception ex)
            {
                // A parse failure is silent because this runs on every keystroke, when partly
                // typed text is normal.
                return;
            }

            if (lengths < 2 || lengths > 100 || m_intEqualSpanLengths != 1)
            {
                return;
            }
            m_intNumberOfSpans = lengths;
        }

        private void txtNumberOfSpans_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on each text change, so the cached count tracks the box while varied mode is
            // on.
            UpdateSpanLengthGrid();
        }

        private void dgSpanLengths_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // The editing element is treated as a TextBox, which assumes text columns in this
            // grid.
            string strValue = (e.EditingElement as TextBox).Text;
            double dbValue;
            try
            {
                // Any text that fails to parse as a double shows a warning and cancels the commit,
                // so the cell stays in edit mode.
                dbValue = Convert.ToDouble(strValue);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Span Length! Please try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Cancel = true;
                return;
            }
            int nRow = e.Row.GetIndex();
            double tmp = 0.0;
            // Only rows within the current span count write into the working array.
            if (nRow < m_intNumberOfSpans)
            {
                tmp = m_dbMultiSpanLengths[nRow];
                m_dbMultiSpanLengths[nRow] = dbValue;
            }
            // Apply is enabled only if the value changed; retyping 60 over 60 leaves it as it was.
            if (tmp != m_dbMultiSpanLengths[nRow])
            {
                bridgeSpanData.EnableApply = true;
            }
        }

        private void dgHorizontalAlignment_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            string strValue = (e.EditingElement as TextBox).Text;
            double dbValue = 0.0;
            int nValue = 0;
            int nRow = e.Row.GetIndex();
            // Columns are told apart by display index, so the mapping below follows on-screen
            // order.
            int nColumn = e.Column.DisplayIndex;
            // Column 3 holds the curve direction and must be an integer; every other column parses
            // as a double.
            if (nColumn == 3)
            {
                try
                {
                    nValue = Convert.ToInt32(strValue);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                try
                {
                    dbValue = Convert.ToDouble(strValue);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    e.Cancel = true;
                    return;
                }
            }

            // Columns 1 to 4 map to begin length, radius, direction and curve length. An edit in
            // column 0 parses but is not stored.
            switch (nColumn)
            {
                case 1:
                    {
                        double tmp = m_dbMultiSpanHoriBeginCurveLength[nRow];
                        m_dbMultiSpanHoriBeginCurveLength[nRow] = dbValue;
                        if (tmp != m_dbMultiSpanHoriBeginCurveLength[nRow])
                        {
                            bridgeSpanData.EnableApply = true;
                        }
                    }
                    break;
                case 2:
                    {
                        double tmp = m_dbMultiSpanHoriRadius[nRow];
                        m_dbMultiSpanHoriRadius[nRow] = dbValue;
                        if (tmp != m_dbMultiSpanHoriRadius[nRow])
                        {
                            bridgeSpanData.EnableApply = true;
                        }
                    }
                    break;
                case 3:
                    {
                        int tmp = m_intMultiSpanHoriCurveDirection[nRow];
                        m_intMultiSpanHoriCurveDirection[nRow] = nValue;
                        if (tmp != m_intMultiSpanHoriCurveDirection[nRow])
                        {
                            bridgeSpanData.EnableApply = true;
                        }
                    }
                    break;
                case 4:
                    {
                        double tmp = m_dbMultiSpanHoriCurveLength[nRow];
                        m_dbMultiSpanHoriCurveLength[nRow] = dbValue;
                        if (tmp != m_dbMultiSpanHoriCurveLength[nRow])
                        {
                            bridgeSpanData.EnableApply = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Vertical grid edits parse every column as a double; columns 1 to 3 map to begin length,
        /// curve length and end slope, and any other column is ignored.
        /// </summary>
        private void dgVerticalAlignment_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            string strValue = (e.EditingElement as TextBox).Text;
            double dbValue = 0.0;
            int nRow = e.Row.GetIndex();
            int nColumn = e.Column.DisplayIndex;
            try
            {
                dbValue = Convert.ToDouble(strValue);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid input! Please try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Cancel = true;
                return;
            }

            switch (nColumn)
            {
                case 1:
                    {
                        double tmp = m_dbMultiSpanVertBeginCurveLength[nRow];
                        m_dbMultiSpanVertBeginCurveLength[nRow] = dbValue;
                        if (tmp != m_dbMultiSpanVertBeginCurveLength[nRow])
                        {
                            bridgeSpanData.EnableApply = true;
                        }
                    }
                    break;
                case 2:
                    {
                        double tmp = m_dbMultiSpanVertCurveLength[nRow];
                        m_dbMultiSpanVertCurveLength[nRow] = dbValue;
                        if (tmp != m_dbMultiSpanVertCurveLength[nRow])
                        {
                            bridgeSpanData.EnableApply = true;
                        }
                    }
                    break;
                case 3:
                    {
                        double tmp = m_dbMultiSpanVertEndCurveSlope[nRow];
                        m_dbMultiSpanVertEndCurveSlope[nRow] = dbValue;
                        if (tmp != m_dbMultiSpanVertEndCurveSlope[nRow])
                        {
                            bridgeSpanData.EnableApply = true;
                        }
                    }
                    break;
            }
        }

        private void btnEditHoriCurve_Click(object sender, RoutedEventArgs e)
        {
            EditAll dlg = new EditAll();
            dlg.msbDoc = msbDoc;
            dlg.dormerex = dormerex;
            dlg.Owner = this;


            int nRow=0;
            DataGridCell cell = null;

            string strRow = "";
            string strData = "";
            int nCols = 4;
            for (nRow = 0; nRow < this.m_intMultiSpanNumberofHorizontalCurves; nRow++)
            {
                strRow = "";
                for (int nCol = 0; nCol < nCols; nCol++)
                {
                    TextBlock val = cell.Content as TextBlock;
                    strRow += " " + val.Text;
                }
                strData += strRow;
                if (nRow < m_intMultiSpanNumberofHorizontalCurves - 1)
                {
                    strData += "\r\n";
                }
            }
            // The EditAll dialog shows the curve rows as text, one line per curve with four
            // numbers on each line.
            dlg.m_strGroupBoxHeader = "Horizontal Curve Data";
            dlg.m_strNumberInfo = "Please enter 4 numbers in each line below:";
            dlg.m_strData = strData;
            dlg.m_intNumberOfCols = nCols;
            dlg.Owner = this;

            // ShowDialog and get value
            bool Clicked1 = (bool)dlg.ShowDialog();

            int nNumberOfRows = 0;
            double[] dbData = new double[1];//added for avoiding error
            if (Clicked1)
            {
                strData = dlg.m_strData;
                // If the edited text does not convert, the method returns with nothing changed;
                // otherwise the parsed row count becomes the number of horizontal curves and Apply
                // is enabled.
                if (!msbDoc.ConvertStringToNumbers(strData, nCols, ref nNumberOfRows, ref dbData)) return;

                m_intMultiSpanNumberofHorizontalCurves = nNumberOfRows;
               

                bridgeSpanData.EnableApply = true;
            }
        }

        private void btnAddVertCurve_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnEditVertCurve_Click(object sender, RoutedEventArgs e)
        {
            EditAll dlg = new EditAll();
            dlg.msbDoc = msbDoc;
            dlg.dormerex = dormerex;
            dlg.Owner = this;

            int nRow = 0;
            string strRow = "";
            string strData = "";
            int nCols = 3;
            DataGridCell cell = null;
            for (nRow = 0; nRow < this.m_intMultiSpanNumberofVerticalCurves; nRow++)
            {
                strRow = "";
                for (int nCol = 0; nCol < nCols; nCol++)
                {
                    TextBlock box = cell.Content as TextBlock;
                    strRow += " " + box.Text;
                }
                strData += strRow;
                if (nRow < m_intMultiSpanNumberofVerticalCurves - 1)
                {
                    strData += "\r\n";
                }
            }
            // Same flow as the horizontal editor, with three numbers per line for each vertical
            // curve.
            dlg.m_strGroupBoxHeader = "Vertical Curve Data";
            dlg.m_strNumberInfo = "Please enter 3 numbers in each line below:";
            dlg.m_strData = strData;
            dlg.m_intNumberOfCols = nCols;
            dlg.Owner = this;

            // ShowDialog and get value
            bool Clicked1 = (bool)dlg.ShowDialog();

            int nNumberOfRows =0;
            double[] dbData = new double[1];
            if (Clicked1)
            {
                strData = dlg.m_strData;
                // A failed conversion returns without changes; on success the parsed row count
                // becomes the number of vertical curves.
                if (!msbDoc.ConvertStringToNumbers(strData, nCols, ref nNumberOfRows, ref dbData)) return;

                m_intMultiSpanNumberofVerticalCurves = nNumberOfRows;
                bridgeSpanData.EnableApply = true;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!frombtnOK)
            {
                if (bridgeSpanData.EnableApply)
                {
                }
            }
        }

        /// <summary>
        /// When Delete is pressed on the selected row while it is not being edited, asks for
        /// confirmation, with No as the default answer; marking the key handled on No stops the
        /// grid from deleting the row.
        /// </summary>
        private void dgHorizontalAlignment_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                DataGridRow dgr = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);
                if (e.Key == System.Windows.Input.Key.Delete && !dgr.IsEditing)
                {
                    MessageBoxResult YesNo = MessageBox.Show("About to delete the current row.\n\nProceed?", "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (YesNo == MessageBoxResult.No)
                        e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same delete confirmation for the vertical curve grid.
        /// </summary>
        private void dgVerticalAlignment_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                DataGridRow dgr = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);
                if (e.Key == System.Windows.Input.Key.Delete && !dgr.IsEditing)
                {
                    MessageBoxResult YesNo = MessageBox.Show("About to delete the current row.\n\nProceed?", "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (YesNo == MessageBoxResult.No)
                        e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Validates first, then opens the horizontal alignment editor modally. The editor receives
        /// this window and the shared data object, so it can change the working arrays and
        /// EnableApply directly.
        /// </summary>
        private void btnModifyHorizontalCurve_Click(object sender, RoutedEventArgs e)
        {
            if (!bridgeSpanData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            HorizontalAlignment dlg = new HorizontalAlignment();
            dlg.msbDoc = msbDoc;
            dlg.Owner = this;
            dlg.bridgeSpans = this;
            dlg.bridgeSpanData = this.bridgeSpanData;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Same pattern as the horizontal editor, for the vertical alignment dialog.
        /// </summary>
        private void btnModifyVerticalCurve_Click(object sender, RoutedEventArgs e)
        {
            if (!bridgeSpanData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            VerticalAlignment dlg = new VerticalAlignment();
            dlg.msbDoc = msbDoc;
            dlg.Owner = this;
            dlg.bridgeSpans = this;
            dlg.bridgeSpanData = this.bridgeSpanData;
            dlg.ShowDialog();
        }

        private void btnModifySpanLengths_Click(object sender, RoutedEventArgs e)
        {
            if (!bridgeSpanData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            SpanLengths dlg = new SpanLengths();

            dlg.msbDoc = msbDoc;
            dlg.Owner = this;
            dlg.bridgeSpans = this;
            dlg.bridgeSpanData = this.bridgeSpanData;

            // The count is refreshed from the text box before the span length dialog opens, so
            // that dialog sees the count currently typed in through its bridgeSpans reference.
            m_intNumberOfSpans = Convert.ToInt32(this.txtNumberOfSpans.Text);
            dlg.ShowDialog();
        }

    }

    // element type of the unused dataSource list above
    public class BridgeSpanLengths
    {
    }
}
