/*
 * Builds the finite-element mesh of a multi-span bridge from the span, bent, foundation, bearing,
 * hinge and alignment settings held on msbDoc, and writes every count, coordinate table and
 * connectivity table back onto msbDoc. The method first counts and sizes everything. It then
 * places column, bent-cap, overhang, connection, deck, deck-end, abutment and pile nodes while a
 * running counter hands out 1-based global node numbers in that fixed order. Next it rotates plan
 * coordinates for the horizontal alignment and copies every group into one combined coordinate
 * table, laid out in the same order as the numbering. Finally it flattens the element tables into
 * a 0-based list and calls helpers for soil springs, pile-cap links and section numbers. It
 * returns false, sometimes after a message box, when depth input cannot be parsed or hinge cable
 * data is inconsistent.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace DormeRex
{
    public partial class FiniteElementMesh
    {
        /// <summary>
        /// Returns true once every mesh table on msbDoc has been rebuilt. On a false return msbDoc
        /// is left partly rebuilt, because earlier tables have already been replaced by then. The
        /// loop variables i, j, k, l and m are reused from section to section. Most of the time l
        /// is a 0-based row in the table being filled and m is the last 1-based global node number
        /// handed out, so the next node gets m + 1.
        /// </summary>
        public bool CreateFiniteElementMesh()
        {
            int i, j, k, l, m;

            //Pi
            double Pi = Math.Acos(-1.0);
            // Bent mesh data is rebuilt from scratch on every call. Without clearing, the Add
            // calls below would append to the previous run's bents, and index i would no longer be
            // the bent number.
            msbDoc.m_lstBentMeshData.Clear();

            #region "Preprocess to generate bent-end-node and base-level nodes"
            //initialize each bent data
            if (msbDoc.m_intUniformColumnLayout == 0)//equal spacing of columns for all bents
            {
                // A bridge with n spans has n − 1 interior bents, so entry i describes the bent
                // between span i and span i + 1. In this uniform layout every bent has the same
                // column count and spacing, and only its height differs, taken from
                // m_dbMultiSpanColumnHeights[i].
                for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    // The bent is added before its columns so that m_lstBentMeshData[i] exists
                    // when the column loop below indexes it.
                    msbDoc.m_lstBentMeshData.Add(new BENTMESHDATA() { NumberOfColumns = msbDoc.m_intNumberOfColumns });

                    for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                    {
                        // Columns are centred on the deck axis: the first offset is −s(n − 1)/2
                        // and each later column adds s. With 3 columns at spacing 10 the offsets
                        // are −10, 0 and 10. With 2 columns they are −5 and 5. Base offsets are
                        // zero here, so every column stands vertical in plan.
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData.Add(new COLUMNMESHDATA()
                        {
                            Height = msbDoc.m_dbMultiSpanColumnHeights[i],
                            Offset = (0 - msbDoc.m_dbColumnSpacing) * (msbDoc.m_intNumberOfColumns - 1) / 2 + j * msbDoc.m_dbColumnSpacing,
                            BaseOffset = 0,
                            ColumnTopRigidLinkHeight = msbDoc.m_dbColumnTopRigidLinkHeight
                        });
                        // The connection type is set after construction from the single global
                        // setting, so every column of every bent shares it in this layout.
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnConnection = msbDoc.m_intColumnTopConnection;
                    }

                    // A bent with n columns gets n − 1 cap segments, each running from column j to
                    // column j + 1. With offsets −10, 0 and 10 this gives two segments of length
                    // 10 that start at −10 and at 0. A single-column bent gets no segment at all,
                    // and later cap code skips such bents.
                    for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns - 1; j++)
                        msbDoc.m_lstBentMeshData[i].lstBentcapMeshData.Add(new BENTCAPMESHDATA()
                        {
                            Length = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j + 1].Offset - msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Offset,
                            StartOffset = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Offset
                        });
                }
            }
            else//individual column height files
            {
                // Individual layout: the column count, offsets, base offsets, heights, rigid-link
                // heights and connection types all come per column from m_lstBentSections[i], so
                // each bent may differ. Segment lengths are differences of consecutive offsets, so
                // a length is positive only when the offsets are listed in increasing order.
                for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    msbDoc.m_lstBentMeshData.Add(new BENTMESHDATA() { NumberOfColumns = msbDoc.m_lstBentSections[i].lstColumnSections.Count });

                    for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                    {
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData.Add(new COLUMNMESHDATA()
                        {
                            Height = msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnHeight,
                            Offset = msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnOffset,
                            BaseOffset = msbDoc.m_lstBentSections[i].lstColumnSections[j].BaseOffset,
                            ColumnTopRigidLinkHeight = msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnTopRigidLinkHeight
                        });
                        // Per-column connection type, copied so that the flattened per-column
                        // arrays below can be filled the same way for both layouts.
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnConnection = msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnConnection;
                    }

                    // Cap segments are built exactly as in the uniform case, but from the
                    // individual offsets. Offsets −6, 2 and 9 give segments of length 8 and 7,
                    // starting at −6 and 2.
                    for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns - 1; j++)
                        msbDoc.m_lstBentMeshData[i].lstBentcapMeshData.Add(new BENTCAPMESHDATA()
                        {
                            Length = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j + 1].Offset - msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Offset,
                            StartOffset = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Offset
                        });
                }
            }

            //statistics for bent-end-nodes and initialize bent-end-nodes and bent-mid-span-nodes
            double dbDeckLength;
            // Running station along the deck. It is reset before each pass that walks the bents
            // using individual span lengths or alignment curves.
            double dbCumulativeLength = 0;
            // Reused later as the column count of the current bent and, in the deck passes, as the
            // deck segment index that is moved onto a hinge.
            int intColNumberatBent = 0;
            int intRigidLinkCountatBent;
            bool blRigidLinkCountExist;
            int intAllColNumber;
            int intAllBentcapSegCount;
            intAllColNumber = 0;
            intAllBentcapSegCount = 0;
            msbDoc.m_intTotalNumberOfColumns = 0;
            msbDoc.m_intTotalNumberOfBentcapSegments = 0;

            // The tie count starts at one per bent, for the bent-to-deck tie. Each multi-column
            // bent then adds one tie per column, for its column-top-to-cap ties. Bents with
            // isolation bearings are subtracted further down, because bearing elements make their
            // deck link instead of a tie.
            msbDoc.m_intNumMultiSpanTiedNodes = msbDoc.m_lstBentMeshData.Count;//each bent has one deck node adjacent to the deck
            intRigidLinkCountatBent = 0;
            blRigidLinkCountExist = false;
            // Totals over all bents: the number of columns, and the number of cap segments
            // (columns − 1 per bent). intRigidLinkCountatBent ends as the number of bents with
            // more than one column, which is also the number of extra closing cap nodes. Example:
            // bents of 3, 1 and 2 columns give 6 columns, 3 segments and a count of 2.
            for (i = 0; i < msbDoc.m_lstBentMeshData.Count; i++)
            {
                intAllColNumber += msbDoc.m_lstBentMeshData[i].NumberOfColumns;
                intAllBentcapSegCount += (msbDoc.m_lstBentMeshData[i].NumberOfColumns - 1);
                if (msbDoc.m_lstBentMeshData[i].NumberOfColumns > 1)
                {
                    intRigidLinkCountatBent++;
                    intColNumberatBent = msbDoc.m_lstBentMeshData[i].NumberOfColumns;
                    msbDoc.m_intNumMultiSpanTiedNodes += intColNumberatBent;
                    blRigidLinkCountExist = true;
                }
            }
            // These totals size the per-column arrays below and the column node and element
            // tables.
            msbDoc.m_intTotalNumberOfColumns = intAllColNumber;
            msbDoc.m_intTotalNumberOfBentcapSegments = intAllBentcapSegCount;

            //initialize columns at each bent
            msbDoc.m_intColumnBentNo = new int[msbDoc.m_intTotalNumberOfColumns];
            msbDoc.m_intEachColumnConnectionType = new int[msbDoc.m_intTotalNumberOfColumns];
            msbDoc.m_dbEachColumnHeight = new double[msbDoc.m_intTotalNumberOfColumns];
            // Flattens per-bent column data into global arrays indexed by a running column number
            // l, going bent by bent and column by column. Column l of these arrays is in the same
            // order in which column nodes are generated later.
            l = 0;
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                {
                    msbDoc.m_intColumnBentNo[l] = i;
                    msbDoc.m_dbEachColumnHeight[l] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Height;
                    msbDoc.m_intEachColumnConnectionType[l] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnConnection;
                    l++;
                }
            }

            //statistics for deck hinges
            msbDoc.m_dbMultiSpanBentBearings = new double[msbDoc.m_intNumberOfSpans + 1];// bent skew angle, the (0) and (numberofspan) are abutments
            // Entry 0 and entry m_intNumberOfSpans stand for the abutments, and entries 1 to n − 1
            // for the bents. All entries start at zero. They are set only when a horizontal
            // alignment is active, and every entry is shifted later by the global rotation angle.
            for (i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)
            {
                msbDoc.m_dbMultiSpanBentBearings[i] = 0.0;
            }
            // Clamps the hinge count to the span count, so each hinge i can be located within span
            // i below and hingeLoc stays no longer than the span list.
            if (msbDoc.m_intMultiSpanNumberOfDeckHinges > msbDoc.m_intNumberOfSpans) msbDoc.m_intMultiSpanNumberOfDeckHinges = msbDoc.m_intNumberOfSpans;
            double[] hingeLoc = new double[msbDoc.m_intMultiSpanNumberOfDeckHinges];
            // Hinge i is measured from the start of span i. With equal spans of 100 and a begin
            // length of 30 for hinge 2, hingeLoc[2] = 30 + 2 × 100 = 230.
            if (msbDoc.m_intEqualSpanLengths == 0)//regular bridge
            {
                for (i = 0; i < msbDoc.m_intMultiSpanNumberOfDeckHinges; i++)
                    hingeLoc[i] = msbDoc.m_dbMultiSpanDeckHingeBeginLength[i] + i * msbDoc.m_dbSpanLength;
            }
            else
            {
                // For individual span lengths, the start of span i is the sum of the spans before
                // it. Spans 80 and 120 with begin lengths 20 and 50 put the hinges at 20 and 80 +
                // 50 = 130.
                dbDeckLength = 0;
                for (i = 0; i < msbDoc.m_intMultiSpanNumberOfDeckHinges; i++)
                {
                    hingeLoc[i] = msbDoc.m_dbMultiSpanDeckHingeBeginLength[i] + dbDeckLength;
                    dbDeckLength += msbDoc.m_dbMultiSpanLengths[i];
                }
            }

            //define pile nodes and elements
            int intNumOfSoilSpringDepths = 0;
            // Single-slot buffer passed by ref to ConvertStringToNumbers; the depths are read from
            // it after each call, up to the count returned with it.
            double[] dbArrSoilSpringDepths = new double[1];
            // The pile element count is 1 when there is no pile foundation. It is reset to 0 and
            // recounted when there is one.
            msbDoc.m_intNumMultiSpanPileElements = 1;
            msbDoc.m_blActivateSoilSprings = false;
            // Only foundation type 1 builds soil springs and piles. Any other value leaves
            // m_blActivateSoilSprings false, which skips every pile and soil-spring section below.
            if (msbDoc.m_intFoundationType == 1)//1: pile foundation; 2: shaft foundation
            {
                msbDoc.m_intMultiSpanNumOfSoilSpringDepths = new int[msbDoc.m_intNumberOfSpans + 1];
                msbDoc.m_intMultiSpanNumOfSoilSpringDepths_AllBentsAndAbutments = new int[msbDoc.m_intNumberOfSpans + 1];

                msbDoc.m_intMultiSpanMaxNumOfSoilSpringDepths = 0;
                msbDoc.m_intMultiSpanTotalNumOfSoilSpringDepthsForBents = 0;
                msbDoc.m_intMultiSpanTotalNumOfPileElements = 0;
                msbDoc.m_intNumMultiSpanSoilSpringNodes = 0;
                msbDoc.m_intNumMultiSpanSoilSpringElements = 0;
                msbDoc.m_intNumMultiSpanPileElements = 0;
                // First pass over all supports, abutments included. It parses each support's depth
                // list, tracks the largest depth count so the 2-D depth tables can be sized, and
                // accumulates node and element counts for bents only. Supports with a non-zero
                // m_intMultiSpanNoShaftFoundation entry are skipped.
                for (i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)// include two abutments
                {
                    if (msbDoc.m_intMultiSpanNoShaftFoundation[i] == 0)
                    {
                        // A parse failure stops the whole mesh build, and the message shows the
                        // raw depth entry that failed.
                        if (msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], 1, ref intNumOfSoilSpringDepths, ref dbArrSoilSpringDepths) != true)
                        {
                            MessageBox.Show(string.Format("Error in reading file '{0}'!", msbDoc.m_strArrSoilSpringDepths[i]), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }

                        // The largest depth count over all parsed supports becomes the width of
                        // the depth and pile-height tables.
                        if (msbDoc.m_intMultiSpanMaxNumOfSoilSpringDepths < intNumOfSoilSpringDepths)
                            msbDoc.m_intMultiSpanMaxNumOfSoilSpringDepths = intNumOfSoilSpringDepths;

                        // Support i (a bent) owns bent data at i − 1. Each depth gives two nodes
                        // per column, a spring node and a pile node at the same point, and one
                        // soil-spring element per column. Example: 4 depths under a 2-column bent
                        // add 16 nodes, 8 spring elements and 6 pile elements.
                        if (i != 0 && i != msbDoc.m_intNumberOfSpans)
                        {
                            msbDoc.m_intMultiSpanTotalNumOfSoilSpringDepthsForBents += intNumOfSoilSpringDepths;
                            msbDoc.m_intNumMultiSpanSoilSpringNodes += intNumOfSoilSpringDepths * 2 * msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns;
                            msbDoc.m_intNumMultiSpanSoilSpringElements += intNumOfSoilSpringDepths * msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns;
                            // A single depth bounds no pile segment, so the pile element counts
                            // only grow when a support has two or more depths.
                            if (intNumOfSoilSpringDepths >= 2)
                            {
                                msbDoc.m_intMultiSpanTotalNumOfPileElements += intNumOfSoilSpringDepths - 1;
                                msbDoc.m_intNumMultiSpanPileElements += (intNumOfSoilSpringDepths - 1) * msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns;
                            }
                        }
                    }
                }

                // Rows are supports, and columns are depth levels padded to the largest depth
                // count. Supports with fewer depths keep zeros in their trailing cells.
                msbDoc.m_dbMultiSpanSoilSpringDepths = new double[msbDoc.m_intNumberOfSpans + 1, msbDoc.m_intMultiSpanMaxNumOfSoilSpringDepths];
                msbDoc.m_dbMultiSpanPileNodeHeights = new double[msbDoc.m_intNumberOfSpans + 1, msbDoc.m_intMultiSpanMaxNumOfSoilSpringDepths];
                // Second pass re-parses the same strings to fill the tables, now that their width
                // is known. A parse failure here returns false without a message.
                for (i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)// include two abutments
                {
                    if (msbDoc.m_intMultiSpanNoShaftFoundation[i] == 0)
                    {
                        if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], 1, ref intNumOfSoilSpringDepths, ref dbArrSoilSpringDepths))
                            return false;

                        msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i] = intNumOfSoilSpringDepths;
                        // Pile node heights start as the raw depths. For bents they are
                        // overwritten with absolute elevations while the column nodes are placed.
                        for (j = 0; j < intNumOfSoilSpringDepths; j++)
                        {
                            msbDoc.m_dbMultiSpanSoilSpringDepths[i, j] = dbArrSoilSpringDepths[j];
                            msbDoc.m_dbMultiSpanPileNodeHeights[i, j] = dbArrSoilSpringDepths[j];
                        }
                    }
                }
                // Third pass records the depth count of every support, ignoring the no-foundation
                // flag. A support without a foundation therefore still needs a depth string that
                // parses, or the build returns false here.
                for (i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)// include two abutments
                {
                    if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], 1, ref intNumOfSoilSpringDepths, ref dbArrSoilSpringDepths))
                        return false;

                    msbDoc.m_intMultiSpanNumOfSoilSpringDepths_AllBentsAndAbutments[i] = intNumOfSoilSpringDepths;
                }

                // turn on the switch
                msbDoc.m_blActivateSoilSprings = true;

                // Per-bent, per-column tables sized by the support's pile grid (piles in X by
                // piles in Y) and its depth count. The last dimension of the coordinate table
                // holds x, y and z. Only bents with a foundation receive inner arrays; the others
                // stay null.
                msbDoc.m_dbMultiSpanBentSoilSpringCoor = new double[msbDoc.m_intNumberOfSpans - 1][][,,,,];
                msbDoc.m_dbMultiSpanBentSoilSpringNodes = new int[msbDoc.m_intNumberOfSpans - 1][][,,,];
                msbDoc.m_dbMultiSpanBentSoilSpringElementNodes = new int[msbDoc.m_intNumberOfSpans - 1][][,,,];
                msbDoc.m_dbMultiSpanBentPileElementNodes = new int[msbDoc.m_intNumberOfSpans - 1][][,,,];
                msbDoc.m_dbMultiSpanBentPilecapElementNodes = new int[msbDoc.m_intNumberOfSpans - 1][][,];

                for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    if (msbDoc.m_intMultiSpanNoShaftFoundation[i + 1] == 0)
                    {
                        msbDoc.m_dbMultiSpanBentSoilSpringCoor[i] = new double[msbDoc.m_lstBentMeshData[i].NumberOfColumns][,,,,];
                        msbDoc.m_dbMultiSpanBentSoilSpringNodes[i] = new int[msbDoc.m_lstBentMeshData[i].NumberOfColumns][,,,];
                        msbDoc.m_dbMultiSpanBentSoilSpringElementNodes[i] = new int[msbDoc.m_lstBentMeshData[i].NumberOfColumns][,,,];
                        msbDoc.m_dbMultiSpanBentPileElementNodes[i] = new int[msbDoc.m_lstBentMeshData[i].NumberOfColumns][,,,];
                        msbDoc.m_dbMultiSpanBentPilecapElementNodes[i] = new int[msbDoc.m_lstBentMeshData[i].NumberOfColumns][,];

                        for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                        {
                            // Bent pile data lives at support index i + 1, because support 0 is
                            // the left abutment.
                            msbDoc.m_dbMultiSpanBentSoilSpringCoor[i][j] = new double[msbDoc.m_intMultiSpanNumOfPilesX[i + 1], msbDoc.m_intMultiSpanNumOfPilesY[i + 1], msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i + 1], 2, 3];
                            msbDoc.m_dbMultiSpanBentSoilSpringNodes[i][j] = new int[msbDoc.m_intMultiSpanNumOfPilesX[i + 1], msbDoc.m_intMultiSpanNumOfPilesY[i + 1], msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i + 1], 2];
                            msbDoc.m_dbMultiSpanBentSoilSpringElementNodes[i][j] = new int[msbDoc.m_intMultiSpanNumOfPilesX[i + 1], msbDoc.m_intMultiSpanNumOfPilesY[i + 1], msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i + 1], 2];
                            // The pile element table has one depth row fewer than the node tables,
                            // because d levels bound d − 1 segments.
                            msbDoc.m_dbMultiSpanBentPileElementNodes[i][j] = new int[msbDoc.m_intMultiSpanNumOfPilesX[i + 1], msbDoc.m_intMultiSpanNumOfPilesY[i + 1], msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i + 1] - 1, 2];
                            // Link count for the pile grid: X·(Y − 1) plus (X − 1)·Y neighbouring
                            // pairs, plus 4. A 3 × 2 grid gives 3·1 + 2·2 + 4 = 11.
                            int intPileCapLinkAtEachBent = (msbDoc.m_intMultiSpanNumOfPilesX[i + 1] * (msbDoc.m_intMultiSpanNumOfPilesY[i + 1] - 1)
                                                             + (msbDoc.m_intMultiSpanNumOfPilesX[i + 1] - 1) * msbDoc.m_intMultiSpanNumOfPilesY[i + 1] + 4);
                            msbDoc.m_dbMultiSpanBentPilecapElementNodes[i][j] = new int[intPileCapLinkAtEachBent, 2];
                        }
                    }

                }
            }

            // gravity nodes: design purpose for calculating the corresponding soil pressure

            msbDoc.m_intPilecapGravityNodalMassNodes = new int[msbDoc.m_intNumberOfSpans + 1][,];
            // One row per column at each bent and a single row at each abutment, four entries per
            // row. This method only allocates these rows and writes no entries into them.
            for (i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)
            {
                if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                    msbDoc.m_intPilecapGravityNodalMassNodes[i] = new int[1, 4];
                else
                    msbDoc.m_intPilecapGravityNodalMassNodes[i] = new int[msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns, 4];
            }
            #endregion

            #region "Calculate node number and element number for each part"

            // The first horizontal curve's radius and direction are kept as the single values used
            // below by the cap closing-node code and the deck-end code.
            msbDoc.m_dbMultiSpanCurveRadius = msbDoc.m_dbMultiSpanHoriRadius[0];
            msbDoc.m_intMultiSpanCurveDirection = msbDoc.m_intMultiSpanHoriCurveDirection[0];

            #region "First boundary node and fixed direction" "This one is column base nodes"
            // One fixed base node per column. The node numbers are filled in while the column
            // elements are numbered.
            msbDoc.m_intNumMultiSpanBaseNodes = msbDoc.m_intTotalNumberOfColumns;
            msbDoc.m_intMultiSpanBaseNodes = new int[msbDoc.m_intNumMultiSpanBaseNodes];
            #endregion

            #region "Next, Deck nodes"
            double dbNx = 0, dbNy = 0, dbNz = 0;
            bool blPointSpringExist = false;
            // Deck elevation at the start of each vertical curve, computed curve by curve.
            // DeckCurveElevation later looks up this table by station.
            double[] dbDeckCurveElevation = new double[msbDoc.m_intMultiSpanNumberofVerticalCurves];
            if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
            {
                // Elevation at the first curve start, with the beginning grade taken as a percent.
                // A begin length of 200 and a slope of 2 give 200 × 2 × 0.01 = 4. Index 0 is
                // written whenever the vertical alignment is on, so at least one vertical curve
                // must exist.
                dbDeckCurveElevation[0] = msbDoc.m_dbMultiSpanVertBeginCurveLength[0] * msbDoc.m_dbMultiSpanBeginningSlope * 0.01;

                // Each later curve-start elevation comes from VertCurveElevation, starting from
                // the previous elevation. It uses the incoming grade, the outgoing grade of curve
                // i, the curve length, and the distance between the two curve starts; both lengths
                // are divided by 100 before the call.
                for (i = 0; i < msbDoc.m_intMultiSpanNumberofVerticalCurves - 1; i++)
                {
                    double dbG1;
                    double dbG2;
                    double dbL;

                    // The incoming grade is the beginning slope for the first curve and the
                    // previous curve's end slope after that.
                    if (i == 0)
                        dbG1 = msbDoc.m_dbMultiSpanBeginningSlope;
                    else
                        dbG1 = msbDoc.m_dbMultiSpanVertEndCurveSlope[i - 1];

                    dbG2 = msbDoc.m_dbMultiSpanVertEndCurveSlope[i];
                    dbL = msbDoc.m_dbMultiSpanVertCurveLength[i];
                    dbDeckCurveElevation[i + 1] = VertCurveElevation(dbG1, dbG2, dbL / 100.0, dbDeckCurveElevation[i], (msbDoc.m_dbMultiSpanVertBeginCurveLength[i + 1]
                        - msbDoc.m_dbMultiSpanVertBeginCurveLength[i]) / 100);
                }
            }


            // Scratch values shared by all the curve and skew placements below. Each placement
            // sets them before use, except dbDeltay, which keeps its last value until it is
            // reassigned.
            double dbDeltay = 0;
            double dbFStartX = 0;
            double dbFStartY = 0;
            double dbHeight = 0;
            double dbTe = 0;
            double dbTs = 0;
            // Shared output buffer. ArcCoor and DeckCurveHoriCoor write into it, and the code
            // reads entries 0 and 1 as plan x and y and entry 2 as an angle in radians.
            double[] dbDeckCurveLocation = new double[3];
            dbDeckCurveLocation[0] = 0;
            dbDeckCurveLocation[1] = 0;
            dbDeckCurveLocation[2] = 0;
            // Start point of each horizontal curve, stored as triples (x, y, angle). Curve 0
            // starts on the x axis at its begin station, with angle 0.
            double[] dbDeckHoriCurve = new double[msbDoc.m_intMultiSpanNumberofHorizontalCurves * 3];
            dbDeckHoriCurve[0] = msbDoc.m_dbMultiSpanHoriBeginCurveLength[0];
            dbDeckHoriCurve[1] = 0;
            dbDeckHoriCurve[2] = 0;
            // Without an active horizontal alignment, or with only one curve, only the first
            // triple is set.
            if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
            {
                if (msbDoc.m_intMultiSpanNumberofHorizontalCurves > 1)
                {
                    // Chains the curve starts. ArcCoor gives the offset from curve i's start to
                    // curve i + 1's start in curve i's local frame. That offset is rotated by
                    // curve i's start angle θ (x' = x cos θ − y sin θ, y' = x sin θ + y cos θ) and
                    // added, and the angles accumulate. With θ = 0 the local offset is used
                    // unchanged.
                    for (i = 0; i < msbDoc.m_intMultiSpanNumberofHorizontalCurves - 1; i++)
                    {
                        ArcCoor(msbDoc.m_dbMultiSpanHoriCurveLength[i], msbDoc.m_dbMultiSpanHoriRadius[i], msbDoc.m_intMultiSpanHoriCurveDirection[i],
                            msbDoc.m_dbMultiSpanHoriBeginCurveLength[i + 1] - msbDoc.m_dbMultiSpanHoriBeginCurveLength[i], dbDeckCurveLocation);

                        dbDeckHoriCurve[(i + 1) * 3] = dbDeckHoriCurve[i * 3] + dbDeckCurveLocation[0] * Math.Cos(dbDeckHoriCurve[i * 3 + 2])
                            - dbDeckCurveLocation[1] * Math.Sin(dbDeckHoriCurve[i * 3 + 2]);
                        dbDeckHoriCurve[(i + 1) * 3 + 1] = dbDeckHoriCurve[i * 3 + 1] + dbDeckCurveLocation[0] * Math.Sin(dbDeckHoriCurve[i * 3 + 2]) + dbDeckCurveLocation[1] * Math.Cos(dbDeckHoriCurve[i * 3 + 2]);
                        // The start angle of the next curve is the previous start angle plus the
                        // angle change that ArcCoor returned.
                        dbDeckHoriCurve[(i + 1) * 3 + 2] = dbDeckHoriCurve[i * 3 + 2] + dbDeckCurveLocation[2];
                    }
                }
            }

            // Overhang elements reuse the cap element length (column spacing divided by elements
            // between columns), rounded up to whole elements. An overhang of 3 with spacing 10 and
            // 4 elements gives 3 / 2.5 = 1.2, so 2 elements and 2 nodes per side.
            int intNumOverhangNodePairs = 0;
            int intNumOverhangElementPairs = 0;
            if (msbDoc.m_dbMultiSpanBentcapOverhangLength > 0)
            {
                intNumOverhangElementPairs = (int)Math.Ceiling(msbDoc.m_dbMultiSpanBentcapOverhangLength / (msbDoc.m_dbColumnSpacing / msbDoc.m_intNumberOfElementsBetweenColumns));
                intNumOverhangNodePairs = intNumOverhangElementPairs;
            }

            //deck and bentcap connection
            int intMultiSpanDeckCapConnectionNodeNum = 0;
            int intMultiSpanDeckCapConnectionElementNum = 0;
            int intMultiSpanDeckCapConnectionSpringElementNum = 0;
            // Per-bent deck-to-cap connection layout. With zero deck offset there are no extra
            // nodes or elements, only a spring element when the connection type is 1. With an
            // offset and type 0 there is one element and no nodes.
            if (Math.Abs(msbDoc.m_dbMultiSpanDeckOffset) < 1e-10)
            {
                if (msbDoc.m_intMultiSpanDeckCapConnection == 1)
                    intMultiSpanDeckCapConnectionSpringElementNum = 1;
            }
            else if (msbDoc.m_intMultiSpanDeckCapConnection == 0)
            {
                intMultiSpanDeckCapConnectionNodeNum = 0;
                intMultiSpanDeckCapConnectionElementNum = 1;
            }
            else
            {
                // In every other case each bent gets a spring element, two nodes and two elements,
                // whatever spring offset is set.
                intMultiSpanDeckCapConnectionSpringElementNum = 1;
                if (Math.Abs(msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset) < 1e-10 || (Math.Abs(msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset - msbDoc.m_dbMultiSpanDeckOffset) < 1e-10))
                {
                    intMultiSpanDeckCapConnectionNodeNum = 2;
                    intMultiSpanDeckCapConnectionElementNum = 2;
                }
                else
                {
                    intMultiSpanDeckCapConnectionNodeNum = 2;
                    intMultiSpanDeckCapConnectionElementNum = 2;
                }
            }

            // The per-bent connection counts are multiplied by the number of bents. The element
            // node tables get one spare row.
            msbDoc.m_intNumMultiSpanBentcapConnectionNodes = intMultiSpanDeckCapConnectionNodeNum * (msbDoc.m_intNumberOfSpans - 1);
            msbDoc.m_intNumMultiSpanBentcapConnectionElements = intMultiSpanDeckCapConnectionElementNum * (msbDoc.m_intNumberOfSpans - 1);
            msbDoc.m_intNumMultiSpanBentcapConnectionSpringElements = intMultiSpanDeckCapConnectionSpringElementNum * (msbDoc.m_intNumberOfSpans - 1);
            msbDoc.m_intMultiSpanBentcapConnectionElementNodes = new int[intMultiSpanDeckCapConnectionElementNum * (msbDoc.m_intNumberOfSpans - 1) + 1, 2];
            msbDoc.m_intMultiSpanBentcapConnectionSpringElementNodes = new int[intMultiSpanDeckCapConnectionSpringElementNum * (msbDoc.m_intNumberOfSpans - 1) + 1, 2];


            //column nodes for all bents (total column numbers)
            msbDoc.m_intNumMultiSpanColumnNodes = msbDoc.m_intTotalNumberOfColumns * (msbDoc.m_intNumColumnElesAboveGrade + 1 + 1);//top and base

            //elements:   column  
            msbDoc.m_intNumMultiSpanColumnElements = msbDoc.m_intTotalNumberOfColumns * (msbDoc.m_intNumColumnElesAboveGrade);

            //bentcap nodes and elements
            msbDoc.m_intNumMultiSpanBentcapNodes = msbDoc.m_intTotalNumberOfBentcapSegments * msbDoc.m_intNumberOfElementsBetweenColumns + intRigidLinkCountatBent;
            // Each multi-column bent has segments × elements-between-columns cap elements and one
            // node more than elements, and that extra node comes from the bent count above. Bents
            // of 3 and 2 columns with 4 elements per segment give 12 elements and 14 nodes. The
            // column node count above allows elements + 2 nodes per column: elements + 1 along the
            // column plus one constrained top node.
            msbDoc.m_intNumMultiSpanBentcapElements = msbDoc.m_intTotalNumberOfBentcapSegments * msbDoc.m_intNumberOfElementsBetweenColumns;
            // Each bent also gets 2 × overhang nodes (one set per side) and its connection nodes.
            // Overhang elements are counted per side in the same way.
            msbDoc.m_intNumMultiSpanBentcapNodes = msbDoc.m_intNumMultiSpanBentcapNodes + (intNumOverhangNodePairs * 2 + intMultiSpanDeckCapConnectionNodeNum) * (msbDoc.m_intNumberOfSpans - 1);
            msbDoc.m_intNumMultiSpanBentcapElements = msbDoc.m_intNumMultiSpanBentcapElements + intNumOverhangElementPairs * 2 * (msbDoc.m_intNumberOfSpans - 1);
            // Bent index for each cap element, written as the main cap elements and the overhang
            // elements are numbered.
            msbDoc.m_intBentcapElementBentNo = new int[msbDoc.m_intNumMultiSpanBentcapElements];

            // deck nodes
            msbDoc.m_intNumMultiSpanDeckNodes = msbDoc.m_intNumberOfSpans * msbDoc.m_intNumOfDeckBeamElements + 1;
            // Deck nodes are elements per span × spans + 1, before bearing and hinge extras are
            // added. Three spans of 10 elements give 31 nodes and 30 elements.
            msbDoc.m_intNumMultiSpanDeckElements = msbDoc.m_intNumberOfSpans * msbDoc.m_intNumOfDeckBeamElements;

            //Isolation bearing nodes and elements between spans
            int intNumMultiSpanIsolationBearingNodesAtLevel = 0;
            msbDoc.m_intNumMultiSpanIsolationBearingElement = 0;
            msbDoc.m_intNumMultiSpanIsolationBearingLinkElement = 0;
            // Isolation bearings at bent i get one element each. Deck-level nodes come in
            // coincident pairs, one pair for every bearing off the centre line. An even count n
            // therefore adds 2n nodes, while an odd count skips the centre bearing and adds 2(n −
            // 1). Link elements follow the same count.
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                if (msbDoc.m_intMultiSpanActivateBearing[i] == 1)
                {
                    msbDoc.m_intNumMultiSpanIsolationBearingElement += msbDoc.m_intMultiSpanNumberOfBearings[i];
                    if (msbDoc.m_intMultiSpanNumberOfBearings[i] % 2 == 0)
                    {
                        intNumMultiSpanIsolationBearingNodesAtLevel += msbDoc.m_intMultiSpanNumberOfBearings[i] * 2;
                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElement = msbDoc.m_intNumMultiSpanIsolationBearingLinkElement + msbDoc.m_intMultiSpanNumberOfBearings[i] * 2;
                    }
                    else
                    {
                        intNumMultiSpanIsolationBearingNodesAtLevel += (msbDoc.m_intMultiSpanNumberOfBearings[i] - 1) * 2;
                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElement = msbDoc.m_intNumMultiSpanIsolationBearingLinkElement + (msbDoc.m_intMultiSpanNumberOfBearings[i] - 1) * 2;
                    }
                    // When connection elements exist, each bearing bent gets one more deck-level
                    // node, placed at the bent's deck station.
                    if (intMultiSpanDeckCapConnectionElementNum > 0) intNumMultiSpanIsolationBearingNodesAtLevel++;// additional node, the same coordinates as bent cap connection at the same pier.          
                }
            }
            // One row per bent with bearings: [0] is the extra deck-level node and [1] is the
            // regular deck node at that bent. The array is allocated only when some bearing
            // exists.
            int[,] intArrIsolationBearingNodesAtDeckLevel = null;
            if (msbDoc.m_intNumMultiSpanIsolationBearingElement > 0)
            {
                msbDoc.m_intNumMultiSpanIsolationBearingElementNodes = new int[msbDoc.m_intNumMultiSpanIsolationBearingElement, 2];
                msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes = new int[msbDoc.m_intNumMultiSpanIsolationBearingLinkElement, 2];
                intArrIsolationBearingNodesAtDeckLevel = new int[msbDoc.m_intNumberOfSpans - 1, 2];
            }
            // Bearing nodes are stored in the deck coordinate table, so they extend the deck node
            // count.
            msbDoc.m_intNumMultiSpanDeckNodes = msbDoc.m_intNumMultiSpanDeckNodes + intNumMultiSpanIsolationBearingNodesAtLevel;

            // deck hinge nodes
            int intAllDeckHingeNum = 0;
            int intNumNodesForHinge = 0;
            msbDoc.m_intNumMultiSpanDeckHingeElement = 0;
            msbDoc.m_intNumMultiSpanDeckHingeLinkElement = 0;
            msbDoc.m_intNumMultiSpanDeckHingeCableElement = 0;
            // Each active hinge adds five nodes plus two per off-centre cable. With an odd cable
            // count the middle cable runs between existing hinge nodes and gets no pair. Links are
            // two per paired cable plus four. Three cables add 5 + 4 = 9 nodes and 8 links, and
            // two cables add the same.
            for (i = 0; i < msbDoc.m_intMultiSpanNumberOfDeckHinges; i++)
            {
                if (msbDoc.m_intMultiSpanActivateDeckHinge[i] == 1)
                {
                    intAllDeckHingeNum++;
                    intNumNodesForHinge += 5;
                    msbDoc.m_intNumMultiSpanDeckHingeCableElement += msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i];
                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 == 0)
                    {
                        intNumNodesForHinge += msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] * 2;
                        msbDoc.m_intNumMultiSpanDeckHingeLinkElement += (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] * 2 + 4);
                    }
                    else
                    {
                        intNumNodesForHinge += (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) * 2;
                        msbDoc.m_intNumMultiSpanDeckHingeLinkElement += ((msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) * 2 + 4);
                    }
                }
            }

            int[] ForbidArrDeckHinge = null;
            double[] ForbidArrHingeWidth = null;
            // Hinge arrays exist only when at least one hinge is active, and each hinge
            // contributes two hinge elements. ForbidArrDeckHinge and ForbidArrHingeWidth hold, per
            // hinge, the row of the deck node before the hinge and the plan angle, so the
            // orientation can be recomputed after the global rotation.
            if (intAllDeckHingeNum > 0)
            {
                msbDoc.m_intNumMultiSpanDeckNodes = msbDoc.m_intNumMultiSpanDeckNodes + intNumNodesForHinge;
                msbDoc.m_intNumMultiSpanDeckHingeElement = intAllDeckHingeNum * 2;
                msbDoc.m_intMultiSpanDeckHingeElementNodes = new int[msbDoc.m_intNumMultiSpanDeckHingeElement, 2];
                msbDoc.m_intHingeElementBentNo = new int[msbDoc.m_intNumMultiSpanDeckHingeElement];
                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes = new int[msbDoc.m_intNumMultiSpanDeckHingeLinkElement, 2];
                msbDoc.m_intMultiSpanDeckHingeCableElementNodes = new int[msbDoc.m_intNumMultiSpanDeckHingeCableElement, 2];
                msbDoc.m_intHingeCableElementBentNo = new int[msbDoc.m_intNumMultiSpanDeckHingeCableElement];
                // Six orientation values per hinge: a unit vector along the deck, then a plan
                // normal.
                msbDoc.m_dbMultiSpanDeckHingeOrientation = new double[intAllDeckHingeNum, 6];
                ForbidArrDeckHinge = new int[intAllDeckHingeNum];
                ForbidArrHingeWidth = new double[intAllDeckHingeNum];
            }

            //column nodes
            msbDoc.m_dbMultiSpanColumnNodeCoor = new double[msbDoc.m_intNumMultiSpanColumnNodes, 3];

            //elements
            msbDoc.m_intMultiSpanColumnElementNodes = new int[msbDoc.m_intNumMultiSpanColumnElements, 2];
            msbDoc.m_intColumnElementBentNo = new int[msbDoc.m_intNumMultiSpanColumnElements];
            msbDoc.m_intColumnElementColNo = new int[msbDoc.m_intNumMultiSpanColumnElements];
            msbDoc.m_intColumnElementColGlobalNo = new int[msbDoc.m_intNumMultiSpanColumnElements];

            //bent cap nodes
            msbDoc.m_dbMultiSpanBentcapNodeCoor = new double[msbDoc.m_intNumMultiSpanBentcapNodes + 1, 3];

            //elements
            msbDoc.m_intMultiSpanBentcapElementNodes = new int[msbDoc.m_intNumMultiSpanBentcapElements + 1, 2];

            //deck nodes
            msbDoc.m_dbMultiSpanDeckNodeCoor = new double[msbDoc.m_intNumMultiSpanDeckNodes, 3];
            msbDoc.m_intMultiSpanDeckElementNodes = new int[msbDoc.m_intNumMultiSpanDeckElements, 2];
            // Alignment angle in degrees for each deck node. It is written only for nodes placed
            // on a horizontal curve and is shifted later by the global rotation.
            msbDoc.m_dbMultiSpanDeckAlignmentAngle = new double[msbDoc.m_intNumMultiSpanDeckNodes];


            //Constraint (and rigid-link nodes)
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                // Bents that carry isolation bearings are linked to the deck by bearing elements,
                // so their bent-to-deck tie is removed from the count.
                if (msbDoc.m_intMultiSpanActivateBearing[i] == 1)
                    msbDoc.m_intNumMultiSpanTiedNodes--;
            }
            // Each tie row holds two node numbers and a tag: 1 for column top to cap, 2 for cap to
            // deck, and 0 when a connection element joins them.
            if (msbDoc.m_intNumMultiSpanTiedNodes > 0)
                msbDoc.m_intMultiSpanTiedNodes = new int[msbDoc.m_intNumMultiSpanTiedNodes, 3];

            #endregion

            #region "Left and right springs"
            // An odd spring count uses that many deck-end nodes. An even count adds one node so
            // that a node always sits on the centre line. Four springs give five nodes and four
            // elements per end.
            if ((msbDoc.m_intNumMultiSpanSprings / 2) * 2 != msbDoc.m_intNumMultiSpanSprings)//odd number of springs
            {
                msbDoc.m_intNumMultiSpanLeftDeckendNodes = msbDoc.m_intNumMultiSpanSprings;
            }
            else
            {
                msbDoc.m_intNumMultiSpanLeftDeckendNodes = msbDoc.m_intNumMultiSpanSprings + 1;
            }
            msbDoc.m_intNumMultiSpanRightDeckendNodes = msbDoc.m_intNumMultiSpanLeftDeckendNodes;

            // Abutment nodes mirror the deck-end nodes one for one. They share coordinates with
            // them but get their own numbers and elements.
            msbDoc.m_intNumMultiSpanLeftAbutNodes = msbDoc.m_intNumMultiSpanLeftDeckendNodes;
            msbDoc.m_intNumMultiSpanRightAbutNodes = msbDoc.m_intNumMultiSpanRightDeckendNodes;

            // Deck-end and abutment elements chain consecutive nodes, so each side has one element
            // fewer than nodes.
            msbDoc.m_intNumMultiSpanLeftDeckendElements = msbDoc.m_intNumMultiSpanLeftDeckendNodes - 1;
            msbDoc.m_intNumMultiSpanRightDeckendElements = msbDoc.m_intNumMultiSpanRightDeckendNodes - 1;

            msbDoc.m_intNumMultiSpanLeftAbutElements = msbDoc.m_intNumMultiSpanLeftAbutNodes - 1;
            msbDoc.m_intNumMultiSpanRightAbutElements = msbDoc.m_intNumMultiSpanRightAbutNodes - 1;

            //left deckend
            msbDoc.m_dbMultiSpanLeftDeckendNodeCoor = new double[msbDoc.m_intNumMultiSpanLeftDeckendNodes, 3];
            // A single deck-end node has no elements, so its element table is not reallocated in
            // that case.
            if (msbDoc.m_intNumMultiSpanLeftDeckendElements > 0)
                msbDoc.m_intMultiSpanLeftDeckendElementNodes = new int[msbDoc.m_intNumMultiSpanLeftDeckendElements, 2];

            //right deckend
            msbDoc.m_dbMultiSpanRightDeckendNodeCoor = new double[msbDoc.m_intNumMultiSpanRightDeckendNodes, 3];
            if (msbDoc.m_intNumMultiSpanRightDeckendElements > 0)
                msbDoc.m_intMultiSpanRightDeckendElementNodes = new int[msbDoc.m_intNumMultiSpanRightDeckendElements, 2];

            //left abutment
            msbDoc.m_dbMultiSpanLeftAbutNodeCoor = new double[msbDoc.m_intNumMultiSpanLeftAbutNodes, 3];
            if (msbDoc.m_intNumMultiSpanLeftAbutElements > 0)
                msbDoc.m_intMultiSpanLeftAbutElementNodes = new int[msbDoc.m_intNumMultiSpanLeftAbutElements, 2];

            //right abutment
            msbDoc.m_dbMultiSpanRightAbutNodeCoor = new double[msbDoc.m_intNumMultiSpanRightAbutNodes, 3];
            if (msbDoc.m_intNumMultiSpanRightAbutElements > 0)
                msbDoc.m_intMultiSpanRightAbutElementNodes = new int[msbDoc.m_intNumMultiSpanRightAbutElements, 2];

            #endregion

            #region "Soil Springs and Pile Nodes and Elements"

            // One pile head for each column base node.
            msbDoc.m_intNumMultiSpanPileHeadNodes = msbDoc.m_intNumMultiSpanBaseNodes;

            // Bent soil-spring coordinates and connectivity, each allocated one row longer than
            // its count.
            msbDoc.m_dbMultiSpanSoilSpringCoor = new double[msbDoc.m_intNumMultiSpanSoilSpringNodes + 1, 3];
            msbDoc.m_intMultiSpanSoilSpringElementNodes = new int[msbDoc.m_intNumMultiSpanSoilSpringElements + 1, 2];
            msbDoc.m_intMultiSpanSoilSpringElementToBentNo = new int[msbDoc.m_intNumMultiSpanSoilSpringElements + 1];
            msbDoc.m_intMultiSpanSoilSpringElementToDepthNo = new int[msbDoc.m_intNumMultiSpanSoilSpringElements + 1];

            // The pile element table and the pile-head/column-base pairs are sized from the counts
            // above.
            msbDoc.m_intMultiSpanPileElementNodes = new int[msbDoc.m_intNumMultiSpanPileElements + 1, 2];
            msbDoc.m_intMultiSpanPileHeadColumnBaseNodes = new int[msbDoc.m_intNumMultiSpanPileHeadNodes + 1, 2];
            msbDoc.m_intMultiSpanPileToeNodes = new int[msbDoc.m_intNumMultiSpanPileHeadNodes];
            #endregion

            // Bent-side abutment soil springs
            int intNumSoilSpringCountDepth = 0;
            // Abutment foundations: each abutment uses a full X-by-Y pile group, every pile with
            // the abutment's depth count, so each depth adds 2 nodes and 1 spring per pile and
            // each pile gets d − 1 elements. A 2 × 3 group with 4 depths gives 48 nodes, 24
            // springs, 18 pile elements and 6 toes.
            if (msbDoc.m_blActivateSoilSprings)
            {
                msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes = 0;
                msbDoc.m_intNumMultiSpanLeftAbutSoilSpringElements = 0;
                msbDoc.m_intNumMultiSpanLeftAbutPileElements = 0;
                msbDoc.m_intNumMultiSpanLeftAbutPileToeNodes = 0;
                if (msbDoc.m_intMultiSpanNoShaftFoundation[0] == 0)
                {
                    msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes = msbDoc.m_intMultiSpanNumOfPilesX[0] * msbDoc.m_intMultiSpanNumOfPilesY[0] * msbDoc.m_intMultiSpanNumOfSoilSpringDepths[0] * 2;
                    msbDoc.m_intNumMultiSpanLeftAbutSoilSpringElements = msbDoc.m_intMultiSpanNumOfPilesX[0] * msbDoc.m_intMultiSpanNumOfPilesY[0] * msbDoc.m_intMultiSpanNumOfSoilSpringDepths[0];
                    msbDoc.m_intNumMultiSpanLeftAbutPileElements = msbDoc.m_intMultiSpanNumOfPilesX[0] * msbDoc.m_intMultiSpanNumOfPilesY[0] * (msbDoc.m_intMultiSpanNumOfSoilSpringDepths[0] - 1);
                    msbDoc.m_intNumMultiSpanLeftAbutPileToeNodes = msbDoc.m_intMultiSpanNumOfPilesX[0] * msbDoc.m_intMultiSpanNumOfPilesY[0];
                    msbDoc.m_intMultiSpanLeftAbutPileToeNodes = new int[msbDoc.m_intNumMultiSpanLeftAbutPileToeNodes + 1];
                    msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor = new double[msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes + 1, 3];
                    msbDoc.m_intMultiSpanLeftAbutSoilSpringElementNodes = new int[msbDoc.m_intNumMultiSpanLeftAbutSoilSpringElements + 1, 2];
                    msbDoc.m_intMultiSpanLeftAbutSoilSpringElement_DepthLevel = new int[msbDoc.m_intNumMultiSpanLeftAbutSoilSpringElements + 1];
                    msbDoc.m_intMultiSpanLeftAbutPileElementNodes = new int[msbDoc.m_intNumMultiSpanLeftAbutPileElements + 1, 2];
                }

                // i is reused here as the support index of the right abutment.
                i = msbDoc.m_intNumberOfSpans;//include abutment
                msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes = 0;
                msbDoc.m_intNumMultiSpanRightAbutSoilSpringElements = 0;
                msbDoc.m_intNumMultiSpanRightAbutPileElements = 0;
                msbDoc.m_intNumMultiSpanRightAbutPileToeNodes = 0;
                if (msbDoc.m_intMultiSpanNoShaftFoundation[i] == 0)
                {
                    msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes = msbDoc.m_intMultiSpanNumOfPilesX[i] * msbDoc.m_intMultiSpanNumOfPilesY[i] * msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i] * 2;
                    msbDoc.m_intNumMultiSpanRightAbutSoilSpringElements = msbDoc.m_intMultiSpanNumOfPilesX[i] * msbDoc.m_intMultiSpanNumOfPilesY[i] * msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i];
                    msbDoc.m_intNumMultiSpanRightAbutPileElements = msbDoc.m_intMultiSpanNumOfPilesX[i] * msbDoc.m_intMultiSpanNumOfPilesY[i] * (msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i] - 1);
                    msbDoc.m_intNumMultiSpanRightAbutPileToeNodes = msbDoc.m_intMultiSpanNumOfPilesX[i] * msbDoc.m_intMultiSpanNumOfPilesY[i];
                    msbDoc.m_intMultiSpanRightAbutPileToeNodes = new int[msbDoc.m_intNumMultiSpanRightAbutPileToeNodes + 1];
                    msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor = new double[msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes + 1, 3];
                    msbDoc.m_intMultiSpanRightAbutSoilSpringElementNodes = new int[msbDoc.m_intNumMultiSpanRightAbutSoilSpringElements + 1, 2];
                    msbDoc.m_intMultiSpanRightAbutSoilSpringElement_DepthLevel = new int[msbDoc.m_intNumMultiSpanRightAbutSoilSpringElements + 1];
                    msbDoc.m_intMultiSpanRightAbutPileElementNodes = new int[msbDoc.m_intNumMultiSpanRightAbutPileElements + 1, 2];
                }


                // Pile Top Nodes below pile heads
                if (msbDoc.m_blDoubleNodesAtPileTop)
                {
                    // Pile-top double nodes: one extra node and one element for every abutment
                    // pile, covering the left group and the right group.
                    msbDoc.m_intNumPileTopNodes = msbDoc.m_intMultiSpanNumOfPilesX[0] * msbDoc.m_intMultiSpanNumOfPilesY[0]
                         + msbDoc.m_intMultiSpanNumOfPilesX[msbDoc.m_intNumberOfSpans] * msbDoc.m_intMultiSpanNumOfPilesY[msbDoc.m_intNumberOfSpans];
                    msbDoc.m_dbPileTopNodeCoor = new double[msbDoc.m_intNumPileTopNodes, 3];

                    // Element count equals node count, one element per pile top.
                    msbDoc.m_intNumPileTopElements = msbDoc.m_intNumPileTopNodes;
                    msbDoc.m_intPileTopElementNodes = new int[msbDoc.m_intNumPileTopNodes, 2];

                    // option to adjust spring properties (zero length spring) to pile-top node OR pile group cap connection node
                    msbDoc.m_intUsePressureDependShearElementForPileTop = new int[msbDoc.m_intNumPileTopNodes];
                }


                // m_intPileNodes[support][column or 0][pileX, pileY][depth, 2] holds the
                // soil-spring table rows of the two coincident nodes at each depth. An abutment
                // has one group with its full pile grid, and a bent has one entry per column with
                // a single pile.
                int a_intNumOfPilesX = 1;
                int a_intNumOfPilesY = 1;
                int a_intNumOfBents = 1;

                msbDoc.m_intPileNodes = new int[msbDoc.m_intNumberOfSpans + 1][][,][,];

                for (i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)// include two abutments
                {
                    if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                    {
                        a_intNumOfBents = 1;
                        a_intNumOfPilesX = msbDoc.m_intMultiSpanNumOfPilesX[i];
                        a_intNumOfPilesY = msbDoc.m_intMultiSpanNumOfPilesY[i];
                    }
                    else
                    {
                        // Bents always use a 1 × 1 grid, so a bent's pile nodes sit at [0, 0].
                        a_intNumOfBents = msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns;
                        a_intNumOfPilesX = 1;
                        a_intNumOfPilesY = 1;
                    }

                    intNumSoilSpringCountDepth = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i];


                    msbDoc.m_intPileNodes[i] = new int[a_intNumOfBents][,][,];

                    for (j = 0; j < a_intNumOfBents; j++)
                    {
                        msbDoc.m_intPileNodes[i][j] = new int[a_intNumOfPilesX, a_intNumOfPilesY][,];

                        for (int q = 0; q < a_intNumOfPilesX; q++)
                        {
                            for (int w = 0; w < a_intNumOfPilesY; w++)
                            {
                                msbDoc.m_intPileNodes[i][j][q, w] = new int[intNumSoilSpringCountDepth, 2];
                            }
                        }
                    }
                }
            }
            #endregion

            #region "Assign node number for each part and element assembly"
            //now, assign them to each node and element
            msbDoc.m_dbMultiSpanColumnNodeHeights = new double[msbDoc.m_intNumberOfSpans - 1, msbDoc.m_intNumColumnElesAboveGrade + 1];
            // Running row in the bent soil-spring coordinate table; the two nodes of each depth
            // level take consecutive rows.
            int intTiedNodeCount = 0;
            int intSoilSpringNodeCount = 0;
            double dbRigidLinkHeight = 0;
            double[] XX = new double[2];
            // Row of the current column's base node in the column table. It is read by the pile
            // placement in the general branch.
            int intColumnBaseNodeIndex = 0;
            // Total deck length: span length × spans for equal spans, otherwise the sum of the
            // individual spans.
            if (msbDoc.m_intEqualSpanLengths == 0)
                dbDeckLength = msbDoc.m_dbSpanLength * msbDoc.m_intNumberOfSpans;// bridge with the same span lengths.
            else//individual span lengths
            {
                dbDeckLength = 0; for (i = 0; i < msbDoc.m_intNumberOfSpans; i++) dbDeckLength = dbDeckLength + msbDoc.m_dbMultiSpanLengths[i];
            }
            msbDoc.m_dbDeckLength = dbDeckLength;
            l = 0;
            // Straight, equal-span bridge: bent i sits at x = (i + 1) × span length. Every other
            // case walks a cumulative station and may bend the nodes onto the alignment curves.
            if (msbDoc.m_intEqualSpanLengths == 0 && !msbDoc.m_blMultiSpanActivateHorizontalAlignment && !msbDoc.m_blMultiSpanActivateVerticalAlignment)
            {
                for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                    {
                        // m_dbColumnHeight is reused here as scratch for the current column. It is
                        // reset to the tallest bent height at the end of the method.
                        msbDoc.m_dbColumnHeight = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Height;
                        dbRigidLinkHeight = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkHeight;

                        // Column nodes run bottom to top. k = 0 is the base at −H − deck offset −
                        // rigid-link height, k = Ne is the top, and nodes are spaced H/Ne. With H
                        // = 10, Ne = 5, offset 1 and link 0.5, z = −11.5, −9.5, …, −1.5. Only one
                        // height row is kept per bent, so a multi-column bent keeps the last
                        // column's heights.
                        for (k = 0; k < msbDoc.m_intNumColumnElesAboveGrade + 1; k++)
                        {
                            msbDoc.m_dbMultiSpanColumnNodeHeights[i, k] = 0 - msbDoc.m_dbColumnHeight + k * (msbDoc.m_dbColumnHeight) / (msbDoc.m_intNumColumnElesAboveGrade) - msbDoc.m_dbMultiSpanDeckOffset - dbRigidLinkHeight;
                            msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = (i + 1) * msbDoc.m_dbSpanLength;
                            // The y position moves linearly from Offset + BaseOffset at the base
                            // to Offset at the top, giving a battered column when BaseOffset is
                            // non-zero.
                            msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Offset
                                                                       + msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].BaseOffset * (msbDoc.m_intNumColumnElesAboveGrade - k) / msbDoc.m_intNumColumnElesAboveGrade;
                            // Skew shifts x by −y·tan(skew), using the bent's own angle or the
                            // global one. At 30° and y = 10, x moves back by about 5.77.
                            if (msbDoc.m_blUseIndividualSkewAngles)
                            {
                                msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0]
                                                                          - msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbMultiSpanBentSkewAngles[i] / 180 * Pi);
                            }
                            else
                            {
                                msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0]
                                                                             - msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                            }
                            msbDoc.m_dbMultiSpanColumnNodeCoor[l, 2] = msbDoc.m_dbMultiSpanColumnNodeHeights[i, k];

                            l += 1;
                        }

                        // constrained node at column top
                        msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = msbDoc.m_dbMultiSpanColumnNodeCoor[l - 1, 0];
                        msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] = msbDoc.m_dbMultiSpanColumnNodeCoor[l - 1, 1];
                        msbDoc.m_dbMultiSpanColumnNodeCoor[l, 2] = -msbDoc.m_dbMultiSpanDeckOffset;
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[0] = l;
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[1] = l + 1;
                        l += 1;

                        // TopNode is the 1-based number of the extra node just placed. Cap ties,
                        // single-column connections and bearings use it. Column nodes are numbered
                        // first, so this number needs no offset to be global.
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].TopNode = l;


                        // above pile head nodes
                        if (msbDoc.m_blActivateSoilSprings && msbDoc.m_intMultiSpanNoShaftFoundation[i + 1] == 0)
                        {
                            msbDoc.m_intMultiSpanNumberofSoilSprings = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i + 1];

                            for (k = 0; k < msbDoc.m_intMultiSpanNumberofSoilSprings; k++)
                            {
                                msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount, 0] = msbDoc.m_dbMultiSpanColumnNodeCoor[l - 1, 0];
                                // Adding BaseOffset to the top node's y puts the pile under the
                                // base position instead of the top position.
                                msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount, 1] = msbDoc.m_dbMultiSpanColumnNodeCoor[l - 1, 1] + msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].BaseOffset;
                                // The top node's z minus column height and rigid link gives the
                                // base z, and the listed depth is then subtracted. Base −11.5 with
                                // a depth of 6 gives −17.5.
                                msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount, 2] = msbDoc.m_dbMultiSpanColumnNodeCoor[l - 1, 2] - msbDoc.m_dbColumnHeight - dbRigidLinkHeight
                                                                                                     - msbDoc.m_dbMultiSpanSoilSpringDepths[i + 1, msbDoc.m_intMultiSpanNumberofSoilSprings - 1 - k];
                                msbDoc.m_dbMultiSpanPileNodeHeights[i + 1, k] = msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount, 2];
                                msbDoc.m_intPileNodes[i + 1][j][0, 0][k, 0] = intSoilSpringNodeCount;
                                msbDoc.m_intPileNodes[i + 1][j][0, 0][k, 1] = intSoilSpringNodeCount + 1;
                                intSoilSpringNodeCount += 1;


                                // The second node of the pair copies all three coordinates of the
                                // first.
                                for (m = 0; m < 3; m++)
                                {
                                    msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount, m] = msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount - 1, m];
                                }

                                intSoilSpringNodeCount += 1;
                            }
                        }
                    }
                }
            }
            else
            {

                // The station of bent i is the sum of the spans before it.
                dbCumulativeLength = 0;

                for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    if (msbDoc.m_intEqualSpanLengths == 0)
                        dbCumulativeLength += msbDoc.m_dbSpanLength;
                    else
                        dbCumulativeLength += msbDoc.m_dbMultiSpanLengths[i];


                    for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                    {

                        msbDoc.m_dbColumnHeight = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Height;
                        dbRigidLinkHeight = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkHeight;

                        for (k = 0; k < msbDoc.m_intNumColumnElesAboveGrade + 1; k++)
                        {
                            // Heights are written twice: here from the straight formula, then
                            // again below after the vertical curve is applied.
                            msbDoc.m_dbMultiSpanColumnNodeHeights[i, k] = 0 - msbDoc.m_dbColumnHeight + k * (msbDoc.m_dbColumnHeight) / (msbDoc.m_intNumColumnElesAboveGrade) - msbDoc.m_dbMultiSpanDeckOffset - dbRigidLinkHeight;
                            msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = dbCumulativeLength;
                            // dbFStartY keeps the transverse offset, because the curve placement
                            // below needs it after the skew has overwritten x.
                            dbFStartY = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].Offset + msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].BaseOffset * (msbDoc.m_intNumColumnElesAboveGrade - k) / msbDoc.m_intNumColumnElesAboveGrade;
                            msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] = dbFStartY;

                            if (msbDoc.m_blUseIndividualSkewAngles)
                            {
                                msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0]
                                                                           - msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbMultiSpanBentSkewAngles[i] / 180 * Pi);
                            }
                            else
                            {
                                msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0]
                                                                           - msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                            }

                            // On a horizontal curve, DeckCurveHoriCoor gives the point at the bent
                            // station and its tangent angle θ, and the node is placed at offset y
                            // along the normal: x = −y sin θ + cx, y = y cos θ + cy. Off-centre
                            // nodes are then turned by the skew angle about the centre-line point
                            // with TangentRotate. This replaces the straight-skew x computed just
                            // above.
                            if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                            {
                                DeckCurveHoriCoor(dbDeckHoriCurve, dbCumulativeLength, dbDeckCurveLocation);
                                dbDeltay = dbDeckCurveLocation[2];
                                msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = -dbFStartY * Math.Sin(dbDeltay) + dbDeckCurveLocation[0];
                                msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] = dbFStartY * Math.Cos(dbDeltay) + dbDeckCurveLocation[1];
                                if (Math.Abs(dbFStartY) > 0)
                                {
                                    dbFStartX = dbDeckCurveLocation[0];
                                    dbFStartY = dbDeckCurveLocation[1];
                                    dbNx = msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0];
                                    dbNy = msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1];
                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                            msbDoc.m_dbMultiSpanBentSkewAngles[i] * Pi / 180, XX);
                                    else
                                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                            msbDoc.m_dbGlobalSkewAngle * Pi / 180, XX);
                                    msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = XX[0];
                                    msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] = XX[1];
                                }
                            }
                            // z is recomputed as in the straight case and then raised by the
                            // vertical-curve elevation at the bent station, so every node of the
                            // column shifts by the same amount.
                            msbDoc.m_dbMultiSpanColumnNodeCoor[l, 2] = 0 - msbDoc.m_dbColumnHeight + k * (msbDoc.m_dbColumnHeight) / (msbDoc.m_intNumColumnElesAboveGrade) - msbDoc.m_dbMultiSpanDeckOffset - dbRigidLinkHeight;
                            if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                            {
                                msbDoc.m_dbMultiSpanColumnNodeCoor[l, 2] = msbDoc.m_dbMultiSpanColumnNodeCoor[l, 2] + DeckCurveElevation(dbDeckCurveElevation, dbCumulativeLength);
                            }
                            // The bent height row stores the final z of the current column,
                            // including the curve elevation.
                            msbDoc.m_dbMultiSpanColumnNodeHeights[i, k] = msbDoc.m_dbMultiSpanColumnNodeCoor[l, 2];
                            // Row of the base node, used for the plan position of this column's
                            // pile nodes.
                            if (k == 0)
                                intColumnBaseNodeIndex = l;
                            l += 1;
                        }

                        // constrained node at column top
                        msbDoc.m_dbMultiSpanColumnNodeCoor[l, 0] = msbDoc.m_dbMultiSpanColumnNodeCoor[l - 1, 0];
                        msbDoc.m_dbMultiSpanColumnNodeCoor[l, 1] = msbDoc.m_dbMultiSpanColumnNodeCoor[l - 1, 1];
                        // Here the extra top node sits one rigid-link height above the column top,
                        // which is the deck-offset level moved by the vertical curve.
                        msbDoc.m_dbMultiSpanColumnNodeCoor[l, 2] = msbDoc.m_dbMultiSpanColumnNodeCoor[l - 1, 2] + dbRigidLinkHeight;
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[0] = l;
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[1] = l + 1;
                        l += 1;
                        msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].TopNode = l;


                        #region "Pile Nodes and Elements" //above pile heads

                        //above pile head nodes
                        if (msbDoc.m_blActivateSoilSprings && msbDoc.m_intMultiSpanNoShaftFoundation[i + 1] == 0)
                        {
                            // Same pile-node scheme as the straight case, except that x and y are
                            // copied directly from the base node row.
                            msbDoc.m_intMultiSpanNumberofSoilSprings = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i + 1];
                            for (k = 0; k < msbDoc.m_intMultiSpanNumberofSoilSprings; k++)
                            {
                                for (int q = 0; q < 2; q++)
                                {

                                    msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount, q] = msbDoc.m_dbMultiSpanColumnNodeCoor[intColumnBaseNodeIndex, q];
                                }
                                msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount, 2] = msbDoc.m_dbMultiSpanColumnNodeCoor[l - 1, 2] - msbDoc.m_dbColumnHeight - dbRigidLinkHeight
                                                                                                     - msbDoc.m_dbMultiSpanSoilSpringDepths[i + 1, msbDoc.m_intMultiSpanNumberofSoilSprings - 1 - k];
                                msbDoc.m_dbMultiSpanPileNodeHeights[i + 1, k] = msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount, 2];
                                msbDoc.m_intPileNodes[i + 1][j][0, 0][k, 0] = intSoilSpringNodeCount;
                                msbDoc.m_intPileNodes[i + 1][j][0, 0][k, 1] = intSoilSpringNodeCount + 1;
                                intSoilSpringNodeCount += 1;

                                for (m = 0; m < 3; m++)
                                {
                                    msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount, m] = msbDoc.m_dbMultiSpanSoilSpringCoor[intSoilSpringNodeCount - 1, m];
                                }

                                intSoilSpringNodeCount += 1;

                            }
                        }
                        #endregion
                    }
                }

            }


            #region "Bentcaps"
            // Numbers the column elements. Each column takes its base node m + 1, then Ne elements
            // m+1→m+2, and skips two numbers at the end for its top node and the extra rigid-link
            // node. Two columns with Ne = 3 give elements 1→2, 2→3, 3→4, then 6→7, 7→8, 8→9, with
            // bases 1 and 6.
            l = 0;
            m = 0;
            int intBaseNodeCount = 0;
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                {
                    msbDoc.m_intMultiSpanBaseNodes[intBaseNodeCount] = m + 1;
                    intBaseNodeCount += 1;
                    for (k = 0; k < msbDoc.m_intNumColumnElesAboveGrade; k++)
                    {
                        //element type
                        msbDoc.m_intColumnElementBentNo[l] = i;
                        msbDoc.m_intColumnElementColNo[l] = j;
                        // Global column number, equal to the base node's position in
                        // m_intMultiSpanBaseNodes.
                        msbDoc.m_intColumnElementColGlobalNo[l] = intBaseNodeCount - 1;

                        msbDoc.m_intMultiSpanColumnElementNodes[l, 0] = m + 1;
                        msbDoc.m_intMultiSpanColumnElementNodes[l, 1] = m + 2;
                        l += 1;
                        m += 1;
                    }
                    m += 1;
                    m += 1;//add one for rigid links    
                }
            }

            // Cap nodes are stored in their own table with 0-based row l. Their global number is
            // m_intNumMultiSpanColumnNodes + l + 1, and StartNode stores the local 1-based number
            // of each segment's first node.
            int intBentcapNodeCount = 0;
            int intBentcapElementCount = 0;
            int intBentcapFirstNode = 0;
            // Main cap nodes exist only for bents with two or more columns. Without any such bent
            // this whole block is skipped and the cap counters stay zero.
            if (blRigidLinkCountExist == true)
            {
                l = 0;
                intTiedNodeCount = 0;
                if (msbDoc.m_intEqualSpanLengths == 0 && !msbDoc.m_blMultiSpanActivateHorizontalAlignment && !msbDoc.m_blMultiSpanActivateVerticalAlignment)
                {
                    for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)//beam along bents
                    {
                        if (msbDoc.m_lstBentMeshData[i].NumberOfColumns > 1)
                        {
                            for (j = 0; j < msbDoc.m_lstBentMeshData[i].lstBentcapMeshData.Count; j++)
                            {
                                // Each segment contributes NE nodes starting at its start offset,
                                // Length/NE apart. A segment's far end is the next segment's first
                                // node, and the bent's last node is added after the loop.
                                for (k = 0; k < msbDoc.m_intNumberOfElementsBetweenColumns; k++)
                                {
                                    if (k == 0) msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartNode = l + 1;
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = (i + 1) * msbDoc.m_dbSpanLength;

                                    dbFStartY = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset +
                                              k * msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length / msbDoc.m_intNumberOfElementsBetweenColumns;

                                    // Individual layouts with an even column count split the
                                    // central segment at y = 0. The first half runs evenly from
                                    // the start offset to 0 and the second from 0 to the segment
                                    // end, so node StartNode + NE/2, which the deck connections
                                    // use, lies on the centre line. Start −4, length 10 and NE = 4
                                    // give −4, −2, 0 and 3.
                                    if (msbDoc.m_intUniformColumnLayout != 0)//individual height jobs
                                    {
                                        if (msbDoc.m_lstBentMeshData[i].NumberOfColumns % 2 == 0)//even columns in the bents
                                        {
                                            int m_intGirderLineColumnNum = msbDoc.m_lstBentMeshData[i].NumberOfColumns / 2 - 1;
                                            if (j == m_intGirderLineColumnNum)
                                            {
                                                if (k < msbDoc.m_intNumberOfElementsBetweenColumns / 2)
                                                {
                                                    dbFStartY = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset +
                                                             k * (-(msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset)) / (msbDoc.m_intNumberOfElementsBetweenColumns / 2);
                                                }
                                                else
                                                {
                                                    dbFStartY = (k - msbDoc.m_intNumberOfElementsBetweenColumns / 2) *
                                                     (msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset + msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length) / (msbDoc.m_intNumberOfElementsBetweenColumns / 2);
                                                }
                                            }

                                        }
                                    }

                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = dbFStartY;
                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                    {
                                        msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                                    - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbMultiSpanBentSkewAngles[i] / 180 * Pi);
                                    }
                                    else
                                    {
                                        msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                                    - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                                    }
                                    // Cap nodes sit at the deck-offset level, the same z as the
                                    // extra column-top nodes.
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] = 0 - msbDoc.m_dbMultiSpanDeckOffset;
                                    l += 1;
                                }
                            }

                            // last node with span length addition
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = (i + 1) * msbDoc.m_dbSpanLength;
                            j = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData.Count - 1;
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset +
                                                                        msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length;
                            if (msbDoc.m_blUseIndividualSkewAngles)
                            {
                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                            - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbMultiSpanBentSkewAngles[i] / 180 * Pi);
                            }
                            else
                            {
                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                            - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                            }
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] = 0 - msbDoc.m_dbMultiSpanDeckOffset;
                            l += 1;

                        }
                    }
                }

                else
                {

                    // Same cap layout, but at cumulative stations and with curve placement.
                    dbCumulativeLength = 0;//record current deck length
                    for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)//beam along bents
                    {
                        //cumulative.
                        if (msbDoc.m_intEqualSpanLengths == 0)
                            dbCumulativeLength += msbDoc.m_dbSpanLength;
                        else
                            dbCumulativeLength += msbDoc.m_dbMultiSpanLengths[i];

                        if (msbDoc.m_lstBentMeshData[i].NumberOfColumns > 1)
                        {
                            for (j = 0; j < msbDoc.m_lstBentMeshData[i].lstBentcapMeshData.Count; j++)
                            {
                                for (k = 0; k < msbDoc.m_intNumberOfElementsBetweenColumns; k++)
                                {
                                    // StartNode is recorded at the first node of each segment,
                                    // before any curve shift, so later lookups find the same node
                                    // rows in both branches.
                                    if (k == 0) msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartNode = l + 1;
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = dbCumulativeLength;


                                    dbFStartY = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset +
                                              k * msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length / msbDoc.m_intNumberOfElementsBetweenColumns;

                                    if (msbDoc.m_intUniformColumnLayout != 0)//individual height jobs
                                    {
                                        if (msbDoc.m_lstBentMeshData[i].NumberOfColumns % 2 == 0)//even columns in the bents
                                        {
                                            int m_intGirderLineColumnNum = msbDoc.m_lstBentMeshData[i].NumberOfColumns / 2 - 1;
                                            if (j == m_intGirderLineColumnNum)
                                            {
                                                if (k < msbDoc.m_intNumberOfElementsBetweenColumns / 2)
                                                {
                                                    dbFStartY = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset +
                                                             k * (-(msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset)) / (msbDoc.m_intNumberOfElementsBetweenColumns / 2);
                                                }
                                                else
                                                {
                                                    dbFStartY = (k - msbDoc.m_intNumberOfElementsBetweenColumns / 2) *
                                                     (msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset + msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length) / (msbDoc.m_intNumberOfElementsBetweenColumns / 2);
                                                }
                                            }

                                        }
                                    }
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = dbFStartY;
                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                    {
                                        msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                                    - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbMultiSpanBentSkewAngles[i] / 180 * Pi);
                                    }
                                    else
                                    {
                                        msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                                    - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                                    }

                                    #region "Horizontal Curve"
                                    // Same curve placement and skew rotation as for the column
                                    // nodes, at the bent station.
                                    if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                                    {
                                        DeckCurveHoriCoor(dbDeckHoriCurve, dbCumulativeLength, dbDeckCurveLocation);
                                        dbDeltay = dbDeckCurveLocation[2];
                                        msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = -dbFStartY * Math.Sin(dbDeltay) + dbDeckCurveLocation[0];
                                        msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = dbFStartY * Math.Cos(dbDeltay) + dbDeckCurveLocation[1];
                                        if (Math.Abs(dbFStartY) > 0)
                                        {
                                            dbFStartX = dbDeckCurveLocation[0];
                                            dbFStartY = dbDeckCurveLocation[1];
                                            dbNx = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0];
                                            dbNy = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1];
                                            if (msbDoc.m_blUseIndividualSkewAngles)
                                                TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                                    msbDoc.m_dbMultiSpanBentSkewAngles[i] * Pi / 180, XX);
                                            else
                                                TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                                    msbDoc.m_dbGlobalSkewAngle * Pi / 180, XX);
                                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = XX[0];
                                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = XX[1];
                                        }
                                    }
                                    #endregion

                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] = 0 - msbDoc.m_dbMultiSpanDeckOffset;

                                    #region "Vertical Curve"
                                    // Cap nodes take the deck elevation at the bent station.
                                    if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                                    {
                                        msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] + DeckCurveElevation(dbDeckCurveElevation, dbCumulativeLength);
                                    }
                                    #endregion

                                    l += 1;

                                }
                            }

                            // last node with span length addition
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = dbCumulativeLength;
                            j = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData.Count - 1;
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset +
                                                                        msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length;

                            if (msbDoc.m_blUseIndividualSkewAngles)
                            {
                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                            - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbMultiSpanBentSkewAngles[i] / 180 * Pi);
                            }
                            else
                            {
                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                            - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                            }

                            // ArcCoor fills the shared buffer for the bent station. When the
                            // horizontal alignment is on, DeckCurveHoriCoor writes the same buffer
                            // again before it is read.
                            ArcCoor(dbDeckLength, msbDoc.m_dbMultiSpanCurveRadius, 0, dbCumulativeLength, dbDeckCurveLocation);
                            j = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData.Count - 1;
                            dbFStartY = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartOffset +
                                        msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].Length;
                            if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                            {
                                #region "Horizontal Curves"
                                DeckCurveHoriCoor(dbDeckHoriCurve, dbCumulativeLength, dbDeckCurveLocation);
                                dbDeltay = dbDeckCurveLocation[2];
                                // Both curve directions place the closing node at offset y along
                                // the normal.
                                if (msbDoc.m_intMultiSpanCurveDirection == 0)//curve to left
                                {
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = -dbFStartY * Math.Sin(dbDeltay) + dbDeckCurveLocation[0];
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = dbFStartY * Math.Cos(dbDeltay) + dbDeckCurveLocation[1];
                                }
                                else//curve to right
                                {
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = -dbFStartY * Math.Sin(dbDeltay) + dbDeckCurveLocation[0];
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = dbFStartY * Math.Cos(dbDeltay) + dbDeckCurveLocation[1];
                                }

                                if (Math.Abs(dbFStartY) > 0)
                                {
                                    dbFStartX = dbDeckCurveLocation[0];
                                    dbFStartY = dbDeckCurveLocation[1];
                                    dbNx = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0];
                                    dbNy = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1];
                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                            msbDoc.m_dbMultiSpanBentSkewAngles[i] * Pi / 180, XX);
                                    else
                                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                            msbDoc.m_dbGlobalSkewAngle * Pi / 180, XX);
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = XX[0];
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = XX[1];
                                }
                                #endregion
                            }

                            // The closing node gets the deck-offset level and, when a vertical
                            // curve is active, the curve elevation, the same as the other cap
                            // nodes.
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] = 0 - msbDoc.m_dbMultiSpanDeckOffset;

                            #region "Vertical Curves"                        
                            if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                            {
                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] + DeckCurveElevation(dbDeckCurveElevation, dbCumulativeLength);
                            }
                            #endregion

                            l += 1;
                        }
                    }
                }

                // Count of main cap node rows. Overhang rows are appended after them.
                intBentcapNodeCount = l;
                // m still equals the last column node number here, so this is the global number of
                // the first cap node.
                intBentcapFirstNode = m + 1;

                // Cap element numbering continues m from the columns. For each column except the
                // last, its TopNode is tied to cap node m + 1 (tag 1) and NE elements follow; the
                // last column is tied to the closing node. A 3-column bent with NE = 2 and m = 10
                // ties to 11, 13 and 15 and builds 11→12, 12→13, 13→14, 14→15.
                l = 0;
                if (msbDoc.m_intNumMultiSpanTiedNodes > 0)
                {

                    for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                    {
                        if (msbDoc.m_lstBentMeshData[i].NumberOfColumns > 1)
                        {
                            for (j = 0; j < msbDoc.m_lstBentMeshData[i].lstColumnMeshData.Count - 1; j++)
                            {

                                msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 0] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].TopNode;
                                msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 1] = m + 1;
                                msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 2] = 1;
                                intTiedNodeCount += 1;
                                for (k = 0; k < msbDoc.m_intNumberOfElementsBetweenColumns; k++)
                                {
                                    //element definition------------
                                    msbDoc.m_intMultiSpanBentcapElementNodes[l, 0] = m + 1;
                                    msbDoc.m_intMultiSpanBentcapElementNodes[l, 1] = m + 2;
                                    msbDoc.m_intBentcapElementBentNo[l] = i;
                                    //------------------------------  
                                    l += 1;
                                    m += 1;
                                }
                            }

                            //last segment
                            j = msbDoc.m_lstBentMeshData[i].lstColumnMeshData.Count - 1;
                            // The last column ties to the closing node, and m steps over that
                            // node, which starts no element.
                            msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 0] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].TopNode;
                            msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 1] = m + 1;
                            msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 2] = 1;
                            intTiedNodeCount += 1;
                            m += 1;
                        }
                    }
                }

                // Number of main cap elements. Overhang elements are written after them.
                intBentcapElementCount = l;
            }



            // End row of the cap node table. It moves past the overhang rows when overhangs exist,
            // and connection nodes are appended from here.
            int intBentcapNodeEnd = intBentcapNodeCount;
            int intConnectNode = 0;
            int intLastColumnNo;

            // Overhang nodes per bent. The left side starts one overhang length outside the first
            // column and steps toward it without reaching it. The right side starts one step
            // outside the last column and ends one overhang length beyond it. With overhang 3, 2
            // nodes, and columns at −10 and 10: −13, −11.5, then 11.5, 13.
            if (intNumOverhangElementPairs > 0)
            {
                l = intBentcapNodeCount;
                if (msbDoc.m_intEqualSpanLengths == 0 && !msbDoc.m_blMultiSpanActivateHorizontalAlignment && !msbDoc.m_blMultiSpanActivateVerticalAlignment)
                {
                    for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)//beam along bents
                    {
                        for (k = 0; k < 2; k++)
                        {
                            for (j = 0; j < intNumOverhangNodePairs; j++)
                            {

                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = (i + 1) * msbDoc.m_dbSpanLength;

                                if (k == 0)
                                {
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[0].Offset - msbDoc.m_dbMultiSpanBentcapOverhangLength +
                                                                               j * msbDoc.m_dbMultiSpanBentcapOverhangLength / intNumOverhangNodePairs;
                                }
                                else
                                {

                                    intLastColumnNo = msbDoc.m_lstBentMeshData[i].lstColumnMeshData.Count - 1;
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[intLastColumnNo].Offset +
                                                                               (j + 1) * msbDoc.m_dbMultiSpanBentcapOverhangLength / intNumOverhangNodePairs;
                                }

                                if (msbDoc.m_blUseIndividualSkewAngles)
                                {
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                                - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbMultiSpanBentSkewAngles[i] / 180 * Pi);
                                }
                                else
                                {
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                                - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                                }

                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] = 0 - msbDoc.m_dbMultiSpanDeckOffset;
                                l += 1;


                            }
                        }
                    }
                }
                else
                {

                    dbCumulativeLength = 0;//record current deck length
                    for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)//beam along bents
                    {
                        //cumulative.
                        if (msbDoc.m_intEqualSpanLengths == 0)
                            dbCumulativeLength += msbDoc.m_dbSpanLength;
                        else
                            dbCumulativeLength += msbDoc.m_dbMultiSpanLengths[i];


                        for (k = 0; k < 2; k++)
                        {
                            for (j = 0; j < intNumOverhangNodePairs; j++)
                            {

                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = dbCumulativeLength;

                                if (k == 0)
                                {
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[0].Offset - msbDoc.m_dbMultiSpanBentcapOverhangLength +
                                                                               j * msbDoc.m_dbMultiSpanBentcapOverhangLength / intNumOverhangNodePairs;
                                }
                                else
                                {

                                    intLastColumnNo = msbDoc.m_lstBentMeshData[i].lstColumnMeshData.Count - 1;
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[intLastColumnNo].Offset +
                                                                               (j + 1) * msbDoc.m_dbMultiSpanBentcapOverhangLength / intNumOverhangNodePairs;
                                }

                                if (msbDoc.m_blUseIndividualSkewAngles)
                                {
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                                - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbMultiSpanBentSkewAngles[i] / 180 * Pi);
                                }
                                else
                                {
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0]
                                                                                - msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                                }


                                // Skew changes only x, so the overhang's y becomes the transverse
                                // offset for the curve placement.
                                dbFStartY = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1];
                                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                                {
                                    #region "Horizontal Curves"                           
                                    DeckCurveHoriCoor(dbDeckHoriCurve, dbCumulativeLength, dbDeckCurveLocation);
                                    dbDeltay = dbDeckCurveLocation[2];
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = -dbFStartY * Math.Sin(dbDeltay) + dbDeckCurveLocation[0];
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = dbFStartY * Math.Cos(dbDeltay) + dbDeckCurveLocation[1];
                                    if (Math.Abs(dbFStartY) > 0)
                                    {
                                        dbFStartX = dbDeckCurveLocation[0];
                                        dbFStartY = dbDeckCurveLocation[1];
                                        dbNx = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0];
                                        dbNy = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1];
                                        if (msbDoc.m_blUseIndividualSkewAngles)
                                            TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                                msbDoc.m_dbMultiSpanBentSkewAngles[i] * Pi / 180, XX);
                                        else
                                            TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                                msbDoc.m_dbGlobalSkewAngle * Pi / 180, XX);
                                        msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 0] = XX[0];
                                        msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 1] = XX[1];
                                    }
                                    #endregion
                                }

                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] = 0 - msbDoc.m_dbMultiSpanDeckOffset;
                                #region "Vertical Curves"
                                if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                                {
                                    msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, 2] + DeckCurveElevation(dbDeckCurveElevation, dbCumulativeLength);
                                }
                                #endregion

                                l += 1;


                            }
                        }
                    }
                }

                // Overhang elements per bent. The left side chains m+1→m+2, and its last element
                // ends at the cap's first node, or at the column top for a single column. The
                // right side starts at the cap's closing node (or the column top) and ends at m +
                // 1. With 2 nodes per side and m = 20: 21→22, 22→cap start, cap end→23, 23→24, and
                // m ends at 24.
                intBentcapNodeEnd = l;
                l = intBentcapElementCount;
                // Offset from the first cap node to the current bent's first cap node. It grows by
                // each multi-column bent's node count.
                int intBentcapNodeOffset = 0;
                for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    // The column top is used as the overhang anchor when the bent has a single
                    // column and therefore no cap nodes.
                    intConnectNode = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[0].TopNode;
                    for (k = 0; k < 2; k++)
                    {
                        for (j = 0; j < intNumOverhangElementPairs; j++)
                        {
                            msbDoc.m_intMultiSpanBentcapElementNodes[l, 0] = m + 1;
                            msbDoc.m_intMultiSpanBentcapElementNodes[l, 1] = m + 2;
                            if (k == 0 && j == intNumOverhangElementPairs - 1)
                            {
                                if (msbDoc.m_lstBentMeshData[i].NumberOfColumns == 1)
                                {
                                    msbDoc.m_intMultiSpanBentcapElementNodes[l, 1] = intConnectNode;
                                }
                                else
                                {
                                    msbDoc.m_intMultiSpanBentcapElementNodes[l, 1] = intBentcapFirstNode + intBentcapNodeOffset;
                                }
                            }
                            if (k == 1 && j == 0)
                            {
                                if (msbDoc.m_lstBentMeshData[i].NumberOfColumns == 1)
                                {
                                    msbDoc.m_intMultiSpanBentcapElementNodes[l, 0] = intConnectNode;
                                }
                                else
                                {
                                    // The closing node of this bent's cap is its first node plus
                                    // (columns − 1) × NE.
                                    msbDoc.m_intMultiSpanBentcapElementNodes[l, 0] = intBentcapFirstNode + intBentcapNodeOffset +
                                                                                     (msbDoc.m_lstBentMeshData[i].NumberOfColumns - 1) * msbDoc.m_intNumberOfElementsBetweenColumns;
                                }
                                msbDoc.m_intMultiSpanBentcapElementNodes[l, 1] = m + 1;
                            }

                            msbDoc.m_intBentcapElementBentNo[l] = i;
                            l += 1;
                            // The first element on the right starts at an existing node, so m is
                            // not advanced for it; the step is made up after the bent.
                            if (!(k == 1 && j == 0)) m += 1;
                        }
                    }
                    if (msbDoc.m_lstBentMeshData[i].NumberOfColumns > 1)
                    {
                        intBentcapNodeOffset += (msbDoc.m_lstBentMeshData[i].NumberOfColumns - 1) * msbDoc.m_intNumberOfElementsBetweenColumns + 1;
                    }
                    // This step accounts for the right side, so each bent advances m by exactly
                    // twice the overhang node count.
                    m += 1;
                }

            }

            // Connection nodes are appended after the overhang rows. For each multi-column bent
            // the centre cap node is picked: with an even column count, the midpoint node of the
            // central segment; with an odd count, the first node of the segment that starts at the
            // middle column.
            l = intBentcapNodeEnd;
            // additional bent-deck connection nodes, such as nonlinear springs
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                if (msbDoc.m_lstBentMeshData[i].NumberOfColumns >= 2)
                {
                    if ((msbDoc.m_lstBentMeshData[i].NumberOfColumns / 2) * 2 == msbDoc.m_lstBentMeshData[i].NumberOfColumns)//even number
                    {
                        j = msbDoc.m_lstBentMeshData[i].NumberOfColumns / 2 - 1;
                        intConnectNode = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartNode + msbDoc.m_intNumberOfElementsBetweenColumns / 2;
                    }
                    else
                    {
                        j = (msbDoc.m_lstBentMeshData[i].NumberOfColumns - 1) / 2;
                        intConnectNode = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartNode;
                    }

                    // Adds two coincident nodes at the picked node's position, raised by the
                    // spring offset. The first ends the cap-side connection element, the pair
                    // carries the spring element, and the second starts the deck-side element,
                    // whose far end is set when the deck elements are numbered.
                    if (intMultiSpanDeckCapConnectionNodeNum > 0)
                    {
                        for (j = 0; j < 3; j++)
                        {
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] = msbDoc.m_dbMultiSpanBentcapNodeCoor[intConnectNode - 1, j];
                            if (j == 2)
                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] + msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset;
                        }
                        l += 1;
                        for (j = 0; j < 3; j++)
                        {
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] = msbDoc.m_dbMultiSpanBentcapNodeCoor[intConnectNode - 1, j];
                            if (j == 2)
                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] + msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset;
                        }
                        l += 1;

                        int m_intBentTop = l - 1;

                        // m_intBentTop is the 0-based row of the second new node. colNodes +
                        // m_intBentTop is therefore the global number of the first new node, and +
                        // 1 is that of the second.
                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum, 1] = msbDoc.m_intNumMultiSpanColumnNodes + m_intBentTop;
                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum + 1, 0] = msbDoc.m_intNumMultiSpanColumnNodes + m_intBentTop + 1;
                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum + 1, 1] = msbDoc.m_intNumMultiSpanColumnNodes + m_intBentTop + 1;

                        // spring element link
                        msbDoc.m_intMultiSpanBentcapConnectionSpringElementNodes[i, 0] = msbDoc.m_intNumMultiSpanColumnNodes + m_intBentTop;
                        msbDoc.m_intMultiSpanBentcapConnectionSpringElementNodes[i, 1] = msbDoc.m_intNumMultiSpanColumnNodes + m_intBentTop + 1;
                    }

                    // The cap-side end of the bent's first connection element is the picked cap
                    // node's global number. It is written even when no connection nodes were
                    // added.
                    msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum, 0] = msbDoc.m_intNumMultiSpanColumnNodes + intConnectNode;
                }

                else
                {
                    // Single-column bent: the connection starts from the column's extra top node,
                    // and the coordinates are copied from the column table.
                    intConnectNode = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[0].TopNode;
                    if (intMultiSpanDeckCapConnectionNodeNum > 0)
                    {
                        for (j = 0; j < 3; j++)
                        {
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] = msbDoc.m_dbMultiSpanColumnNodeCoor[intConnectNode - 1, j];
                            if (j == 2)
                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] + msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset;
                        }
                        l += 1;
                        for (j = 0; j < 3; j++)
                        {
                            msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] = msbDoc.m_dbMultiSpanColumnNodeCoor[intConnectNode - 1, j];
                            if (j == 2)
                                msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] = msbDoc.m_dbMultiSpanBentcapNodeCoor[l, j] + msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset;
                        }
                        l += 1;
                        int m_intColumnNodeBottom = l - 1;
                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum, 0] = intConnectNode;
                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum, 1] = msbDoc.m_intNumMultiSpanColumnNodes + m_intColumnNodeBottom;

                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum + 1, 0] = msbDoc.m_intNumMultiSpanColumnNodes + m_intColumnNodeBottom + 1;
                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum + 1, 1] = msbDoc.m_intNumMultiSpanColumnNodes + m_intColumnNodeBottom + 1;

                        // spring element link
                        msbDoc.m_intMultiSpanBentcapConnectionSpringElementNodes[i, 0] = msbDoc.m_intNumMultiSpanColumnNodes + m_intColumnNodeBottom;
                        msbDoc.m_intMultiSpanBentcapConnectionSpringElementNodes[i, 1] = msbDoc.m_intNumMultiSpanColumnNodes + m_intColumnNodeBottom + 1;

                    }
                    else
                    {
                        // Without connection nodes, the element goes from the column top directly
                        // to a number computed from (i + 1) deck elements per span past the column
                        // nodes.
                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum, 0] = intConnectNode;
                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum, 1] = msbDoc.m_intNumMultiSpanColumnNodes + (i + 1) * msbDoc.m_intNumOfDeckBeamElements + 1;
                    }
                }

            }
            // Advances m past the connection nodes, so that deck numbering starts after them.
            m += l - intBentcapNodeEnd;
            #endregion

            double dbMultiSpanLength = 0;
            double dbDeckLengthIDLength = 0;
            double dbMultiSpanSpanLength = 0;
            double dbHingeX = 0;
            double dbBearingWidth = 0;
            double dbBearingOffset = 0;
            double dbCableOffset = 0;
            double dbMultiSpanStartDeckCoor = 0;
            double dbDeltaNodeX = 0, dbDeltaNodeY = 0, dbDeltaNodeZ = 0;
            double dbHingeLength = 0;
            double dbCosBtwCables = 0, dbSinBtwCables = 0;
            double dbRx = 0, dbRxSinCos = 0;
            // Truncation factor for the hinge orientation recomputed after the global rotation.
            double dbRoundFactor = 1e8;
            int intHingeElementCount = 0;
            int intHingeLinkCount = 0;
            int intHingeCableCount = 0;
            int intBearingElementCount = 0;
            int intBearingLinkCount = 0;
            int intBearingCapNode = 0;
            int intDeckNodeIndexAtTop = 0;
            int intColumnTopCount = 0;
            int itDeckNodeATHinge = 0;
            int itDeckStartNodeAtDeckEnd = 0;
            // Running global number for deck nodes. At the top of each step, the deck node in row
            // l has the number intDeckNodeNo + 1.
            int intDeckNodeNo = m;
            int intHingeLeftNode = 0;
            int intHingeRightNode = 0;
            intColNumberatBent = 0;
            l = 0;
            // Straight, equal-span deck: each span places NumOfDeckBeamElements nodes starting at
            // its own start, and the next span supplies the far end. One closing node at the deck
            // end is added after the loop.
            if (msbDoc.m_intEqualSpanLengths == 0 && !msbDoc.m_blMultiSpanActivateHorizontalAlignment && !msbDoc.m_blMultiSpanActivateVerticalAlignment)
            {
                #region "Deck nodes for each span and all (including pile head nodes for abutments and pile toe nodes)"
                intHingeElementCount = 0;
                intHingeLinkCount = 0;
                intHingeCableCount = 0;
                dbMultiSpanStartDeckCoor = 0;
                itDeckStartNodeAtDeckEnd = 1;
                for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
                {
                    dbMultiSpanLength = i * msbDoc.m_dbSpanLength;
                    dbDeckLengthIDLength = msbDoc.m_dbSpanLength / msbDoc.m_intNumOfDeckBeamElements;

                    // Finds the hinge inside this span, excluding the span ends. dbRigidLinkHeight
                    // is reused as the hinge's distance d from the span start, and
                    // intColNumberatBent as the deck segment k whose node moves onto the hinge. k
                    // = 1 if d ≤ one segment, N − 1 if d ≥ N − 1 segments, otherwise the nearest
                    // boundary. N = 10, segment 5 and d = 23 give k = 5, since 22.5 < 23 ≤ 27.5.
                    blPointSpringExist = false;
                    for (j = 0; j < msbDoc.m_intMultiSpanNumberOfDeckHinges; j++)
                    {
                        if (msbDoc.m_intMultiSpanActivateDeckHinge[j] == 1)
                        {
                            if (hingeLoc[j] > dbMultiSpanLength && hingeLoc[j] < dbMultiSpanLength + msbDoc.m_dbSpanLength)
                            {
                                blPointSpringExist = true;
                                dbRigidLinkHeight = hingeLoc[j] - dbMultiSpanLength; //distance
                                dbTe = msbDoc.m_dbMultiSpanDeckHingeWidth[j] / 2;
                                if (dbRigidLinkHeight <= dbDeckLengthIDLength)
                                {
                                    intColNumberatBent = 1;
                                    break;
                                }
                                if (dbRigidLinkHeight >= (msbDoc.m_intNumOfDeckBeamElements - 1) * dbDeckLengthIDLength)
                                {
                                    intColNumberatBent = msbDoc.m_intNumOfDeckBeamElements - 1;
                                }
                                else
                                {
                                    for (k = 0; k < msbDoc.m_intNumOfDeckBeamElements; k++)
                                    {
                                        if (dbRigidLinkHeight > (k - 0.5) * dbDeckLengthIDLength && dbRigidLinkHeight <= (k + 0.5) * dbDeckLengthIDLength)
                                        {
                                            intColNumberatBent = k;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Deck nodes start on the centre line at z = 0. Bearing and hinge nodes are
                    // inserted directly after the node they attach to, so rows and numbers stay in
                    // step.
                    for (j = 0; j < msbDoc.m_intNumOfDeckBeamElements; j++)
                    {
                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbMultiSpanLength + j * dbDeckLengthIDLength;
                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = 0;
                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0;

                        // Pushover node. Location 0 picks the node at mid-deck within 1e-4, or,
                        // when no node lands there, the last node before the middle. Location i +
                        // 1 picks the first node of span i, the node over support i. The deck-end
                        // choice is made at the end of the method.
                        if (msbDoc.m_intPushoverLocation == 0)
                        {
                            if (Math.Abs(msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] - msbDoc.m_dbSpanLength * msbDoc.m_intNumberOfSpans / 2.0) < 1e-4)
                            {
                                msbDoc.m_intPointLoadNode = intDeckNodeNo + 1;
                            }
                            else if (l > 0 && dbMultiSpanStartDeckCoor < msbDoc.m_dbSpanLength * msbDoc.m_intNumberOfSpans / 2.0 &&
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] > msbDoc.m_dbSpanLength * msbDoc.m_intNumberOfSpans / 2.0)
                            {
                                msbDoc.m_intPointLoadNode = itDeckStartNodeAtDeckEnd;
                            }
                        }
                        else if (msbDoc.m_intPushoverLocation == i + 1 && j == 0)
                        {
                            msbDoc.m_intPointLoadNode = intDeckNodeNo + 1;
                        }


                        // The deck gravity mass node follows the same rules, using its own
                        // location setting.
                        if (msbDoc.m_intGravityNodalMassLocation == 0)
                        {
                            if (Math.Abs(msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] - msbDoc.m_dbSpanLength * msbDoc.m_intNumberOfSpans / 2.0) < 1e-4)
                            {
                                msbDoc.m_intDeckGravityNodalMassNode = intDeckNodeNo + 1;
                            }
                            else if (l > 0 && dbMultiSpanStartDeckCoor < msbDoc.m_dbSpanLength * msbDoc.m_intNumberOfSpans / 2.0 &&
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] > msbDoc.m_dbSpanLength * msbDoc.m_intNumberOfSpans / 2.0)
                            {
                                msbDoc.m_intDeckGravityNodalMassNode = itDeckStartNodeAtDeckEnd;
                            }
                        }
                        else if (msbDoc.m_intGravityNodalMassLocation == i + 1 && j == 0)
                        {
                            msbDoc.m_intDeckGravityNodalMassNode = intDeckNodeNo + 1;
                        }



                        // Remembers this node's x and number for the mid-deck test of the next
                        // node.
                        dbMultiSpanStartDeckCoor = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0];
                        itDeckStartNodeAtDeckEnd = intDeckNodeNo + 1;
                        // Isolation bearings at the bent that starts span i (bent i − 1) are
                        // handled at the span's first node.
                        if (msbDoc.m_intNumMultiSpanIsolationBearingElement > 0 && i >= 1 && msbDoc.m_intMultiSpanActivateBearing[i - 1] == 1 && j == 0)
                        {
                            // additional node at deck
                            if (intMultiSpanDeckCapConnectionElementNum > 0)
                            {
                                // Extra node at the bent's deck station, lowered to the
                                // deck-offset level. Its number and the regular deck node's number
                                // are kept for the connection element.
                                l += 1;
                                intDeckNodeNo += 1;
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbMultiSpanLength + j * dbDeckLengthIDLength;
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = 0;
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0 - msbDoc.m_dbMultiSpanDeckOffset;
                                intArrIsolationBearingNodesAtDeckLevel[i - 1, 0] = intDeckNodeNo + 1;
                                intArrIsolationBearingNodesAtDeckLevel[i - 1, 1] = itDeckStartNodeAtDeckEnd;
                            }

                            //at bent cap
                            intDeckNodeIndexAtTop = intDeckNodeNo + 1;
                            // Bearings are spread evenly across the width. n bearings at spacing s
                            // cover (n − 1)s centred on the axis, so the offsets are −(n − 1)s/2 +
                            // k·s. Three bearings at spacing 2 give −2, 0 and 2.
                            dbBearingWidth = (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) * msbDoc.m_dbMultiSpanBearingSpacing[i - 1];

                            // Second centre node: the cap's centre node, chosen as for the
                            // connection nodes, or the single column's top node. Cap numbers add
                            // the column node count, while top nodes are already global.
                            if (msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns >= 2)
                            {
                                if ((msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns / 2) * 2 == msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns)//even number
                                {
                                    k = msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns / 2 - 1;
                                    intBearingCapNode = msbDoc.m_intNumMultiSpanColumnNodes + msbDoc.m_lstBentMeshData[i - 1].lstBentcapMeshData[k].StartNode + msbDoc.m_intNumberOfElementsBetweenColumns / 2;
                                }
                                else
                                {
                                    k = (msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns - 1) / 2;
                                    intBearingCapNode = msbDoc.m_intNumMultiSpanColumnNodes + msbDoc.m_lstBentMeshData[i - 1].lstBentcapMeshData[k].StartNode;
                                }
                            }
                            else
                            {
                                intBearingCapNode = msbDoc.m_lstBentMeshData[i - 1].lstColumnMeshData[0].TopNode;
                            }

                            for (k = 0; k < msbDoc.m_intMultiSpanNumberOfBearings[i - 1]; k++)
                            {
                                dbBearingOffset = -dbBearingWidth / 2.0 + k * msbDoc.m_dbMultiSpanBearingSpacing[i - 1];

                                // A bearing on the centre line joins the two centre nodes
                                // directly. Every other bearing gets two new coincident nodes with
                                // the bearing element between them.
                                if (Math.Abs(dbBearingOffset) < 1e-10)
                                {
                                    msbDoc.m_intNumMultiSpanIsolationBearingElementNodes[intBearingElementCount, 0] = intDeckNodeIndexAtTop;
                                    msbDoc.m_intNumMultiSpanIsolationBearingElementNodes[intBearingElementCount, 1] = intBearingCapNode;
                                    intBearingElementCount += 1;
                                }
                                else
                                {
                                    l += 1;
                                    intDeckNodeNo += 1;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbMultiSpanLength;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = dbBearingOffset;
                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                    {
                                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0]
                                                                                 - msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbMultiSpanBentSkewAngles[i - 1] / 180 * Pi);
                                    }
                                    else
                                    {
                                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0]
                                                                                 - msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                                    }
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0 - msbDoc.m_dbMultiSpanDeckOffset;

                                    l += 1;
                                    intDeckNodeNo += 1;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];

                                    msbDoc.m_intNumMultiSpanIsolationBearingElementNodes[intBearingElementCount, 0] = intDeckNodeNo;
                                    msbDoc.m_intNumMultiSpanIsolationBearingElementNodes[intBearingElementCount, 1] = intDeckNodeNo + 1;
                                    intBearingElementCount += 1;
                                }


                                // Link elements chain the bearings: one chain joins the first
                                // nodes of the pairs, the other the second nodes. After a new
                                // pair, its nodes are intDeckNodeNo and intDeckNodeNo + 1, and the
                                // previous pair's nodes are two lower. At the centre, the first
                                // chain passes through the first centre node and the second chain
                                // through the cap-side node.
                                if (k > 0)
                                {
                                    // link--------------------------
                                    // left top
                                    if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 != 0 && k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2 + 1)
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeIndexAtTop;
                                    else if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 != 0 && k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2)
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeNo;
                                    else
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeNo - 2;

                                    // left bottom
                                    if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 == 0)
                                    {
                                        // With an even count no bearing lies on the centre, so at
                                        // k = n/2 an extra link is inserted on each chain through
                                        // the centre node. This accounts for the 2n links.
                                        if (k == msbDoc.m_intMultiSpanNumberOfBearings[i - 1] / 2)
                                        {
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeIndexAtTop;
                                            intBearingLinkCount += 1;
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeIndexAtTop;
                                        }
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeNo;
                                        intBearingLinkCount += 1;
                                    }
                                    else
                                    {
                                        // With an odd count the centre bearing has no pair, so the
                                        // link before it ends at the centre node and the next one
                                        // starts there.
                                        if (k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2)
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeIndexAtTop;
                                        else
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeNo;
                                        intBearingLinkCount += 1;
                                    }

                                    // top right       
                                    if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 != 0 && k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2 + 1)
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intBearingCapNode;
                                    else if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 != 0 && k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2)
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeNo + 1;
                                    else
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeNo - 1;

                                    // bottom right
                                    if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 == 0)
                                    {
                                        if (k == msbDoc.m_intMultiSpanNumberOfBearings[i - 1] / 2)
                                        {
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intBearingCapNode;
                                            intBearingLinkCount += 1;
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intBearingCapNode;
                                        }
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeNo + 1;
                                        intBearingLinkCount += 1;
                                    }
                                    else
                                    {
                                        if (k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2)
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intBearingCapNode;
                                        else
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeNo + 1;
                                        intBearingLinkCount += 1;
                                    }
                                }
                            }
                        }

                        // Hinge in this span: nodes up to segment k are spread evenly from the
                        // span start to the hinge, d/k apart, and the rest evenly from the hinge
                        // to the span end, (L − d)/(N − k) apart. L = 50, N = 10, d = 23 and k = 5
                        // give steps of 4.6, then 5.4.
                        if (blPointSpringExist)
                        {
                            if (j <= intColNumberatBent)
                            {
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbMultiSpanLength + j * dbRigidLinkHeight / (intColNumberatBent * 1.0);
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = 0;
                                // Node k sits on the hinge, and a hinge group follows it. The
                                // group is a coincident pair at minus half the width, a pair for
                                // each off-centre cable, a pair at plus half the width, and a
                                // closing node back at the hinge x. The deck element before the
                                // hinge ends at node k, and the one after starts at the closing
                                // node.
                                if (j == intColNumberatBent)
                                {
                                    #region "Deck nodes at cable location: hinge"
                                    // The cable offsets cover (c − 1) × spacing, centred on the
                                    // axis like the bearings.
                                    dbTs = (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) * msbDoc.m_dbMultiSpanDeckHingeCableSpacing[i];
                                    dbHingeX = dbMultiSpanLength + j * dbRigidLinkHeight / (intColNumberatBent * 1.0);
                                    // Left is the deck node at the hinge, and right is the closing
                                    // node, 2c + 5 numbers later for even c and 2(c − 1) + 5 for
                                    // odd c. With two cables, right = left + 9.
                                    intHingeLeftNode = intDeckNodeNo + 1;

                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 == 0)
                                    {
                                        intHingeRightNode = intHingeLeftNode + (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] + 2) * 2 + 1;
                                    }
                                    else
                                    {
                                        intHingeRightNode = intHingeLeftNode + (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1 + 2) * 2 + 1;
                                    }

                                    l += 1;
                                    intDeckNodeNo += 1;
                                    // The pair at minus half the width. Every hinge node follows x
                                    // = hinge x − y·tan(skew), using the hinge's own skew or the
                                    // global one.
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = -dbTe;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0;
                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                    {
                                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbHingeX
                                                                                 + dbTe * Math.Tan(msbDoc.m_dbMultiSpanDeckHingeSkewAngle[i] * Pi / 180);
                                    }
                                    else
                                    {
                                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbHingeX
                                                                                 + dbTe * Math.Tan(msbDoc.m_dbGlobalSkewAngle * Pi / 180);
                                    }
                                    l += 1;
                                    intDeckNodeNo += 1;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];



                                    // The first hinge element joins the two coincident nodes at
                                    // minus half the width.
                                    msbDoc.m_intMultiSpanDeckHingeElementNodes[intHingeElementCount, 0] = intHingeLeftNode + 1;
                                    msbDoc.m_intMultiSpanDeckHingeElementNodes[intHingeElementCount, 1] = intHingeLeftNode + 2;
                                    msbDoc.m_intHingeElementBentNo[intHingeElementCount] = i;

                                    intHingeElementCount += 1;

                                    // Two links tie the minus-half-width pair to the first cable
                                    // pair, or, with a single cable, to the left and right hinge
                                    // nodes. A cable count of zero or less stops the build with a
                                    // message.
                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo;
                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] > 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo + 2;
                                    }
                                    else if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] == 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeLeftNode;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Wrong number of cables for deck hinge.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    intHingeLinkCount += 1;

                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo + 1;
                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] > 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo + 3;
                                    }
                                    else if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] == 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeRightNode;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Wrong number of cables for deck hinge.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    intHingeLinkCount += 1;

                                    // Each off-centre cable gets a new coincident pair with a
                                    // cable element between them. With an odd count, the middle
                                    // cable joins the left and right hinge nodes instead. Links
                                    // chain consecutive pairs and pass through the hinge nodes at
                                    // the middle, as in the bearing chains.
                                    for (k = 0; k < msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i]; k++)
                                    {
                                        if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) / 2)
                                        {
                                            msbDoc.m_intMultiSpanDeckHingeCableElementNodes[intHingeCableCount, 0] = intHingeLeftNode;
                                            msbDoc.m_intMultiSpanDeckHingeCableElementNodes[intHingeCableCount, 1] = intHingeRightNode;

                                            msbDoc.m_intHingeCableElementBentNo[intHingeCableCount] = i;

                                            intHingeCableCount += 1;
                                        }
                                        else
                                        {
                                            l += 1;
                                            intDeckNodeNo += 1;
                                            dbCableOffset = -dbTs / 2 + k * msbDoc.m_dbMultiSpanDeckHingeCableSpacing[i];
                                            if (msbDoc.m_blUseIndividualSkewAngles)
                                            {
                                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbHingeX - dbCableOffset * Math.Tan(msbDoc.m_dbMultiSpanDeckHingeSkewAngle[i] * Pi / 180);
                                            }
                                            else
                                            {
                                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbHingeX - dbCableOffset * Math.Tan(msbDoc.m_dbGlobalSkewAngle * Pi / 180);
                                            }
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = dbCableOffset;
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0;
                                            l += 1;
                                            intDeckNodeNo += 1;
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];

                                            msbDoc.m_intMultiSpanDeckHingeCableElementNodes[intHingeCableCount, 0] = intDeckNodeNo;
                                            msbDoc.m_intMultiSpanDeckHingeCableElementNodes[intHingeCableCount, 1] = intDeckNodeNo + 1;


                                            msbDoc.m_intHingeCableElementBentNo[intHingeCableCount] = i;

                                            intHingeCableCount += 1;


                                        }

                                        if (k > 0)
                                        {
                                            // link--------------------------
                                            // left top
                                            if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] + 1) / 2)
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeLeftNode;
                                            else
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo - 2;


                                            // left bottom
                                            if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) / 2)
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeLeftNode;
                                            else
                                            {
                                                if (k == msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] / 2)
                                                {
                                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeLeftNode;
                                                    intHingeLinkCount += 1;
                                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeLeftNode;
                                                }
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo;
                                            }
                                            intHingeLinkCount += 1;
                                            // top right       
                                            if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] + 1) / 2)
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeRightNode;
                                            else
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo - 1;

                                            // bottom right
                                            if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) / 2)
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeRightNode;
                                            else
                                            {
                                                if (k == msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] / 2)
                                                {
                                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeRightNode;
                                                    intHingeLinkCount += 1;
                                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeRightNode;
                                                }
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo + 1;
                                            }
                                            intHingeLinkCount += 1;
                                        }


                                    }

                                    //last segment
                                    l += 1;
                                    // The pair at plus half the width, with the second hinge
                                    // element between them and two links from the last cable pair
                                    // (or from the hinge nodes when there is one cable).
                                    intDeckNodeNo += 1;
                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                    {
                                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbHingeX - dbTe * Math.Tan(msbDoc.m_dbMultiSpanDeckHingeSkewAngle[i] * Pi / 180);
                                    }
                                    else
                                    {
                                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbHingeX - dbTe * Math.Tan(msbDoc.m_dbGlobalSkewAngle * Pi / 180);
                                    }
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = dbTe;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0;

                                    l += 1;
                                    intDeckNodeNo += 1;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];

                                    msbDoc.m_intMultiSpanDeckHingeElementNodes[intHingeElementCount, 0] = intDeckNodeNo;
                                    msbDoc.m_intMultiSpanDeckHingeElementNodes[intHingeElementCount, 1] = intDeckNodeNo + 1;
                                    msbDoc.m_intHingeElementBentNo[intHingeElementCount] = i;

                                    intHingeElementCount += 1;

                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] > 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo - 2;
                                    }
                                    else if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] == 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeLeftNode;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Wrong number of cables for deck hinge.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo;
                                    intHingeLinkCount += 1;
                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] > 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo - 1;
                                    }
                                    else if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] == 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeRightNode;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Wrong number of cables for deck hinge.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo + 1;
                                    intHingeLinkCount += 1;

                                    // Closing node back at the hinge x on the centre line. The
                                    // next deck element starts here.
                                    l += 1;
                                    intDeckNodeNo += 1;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = 0;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbHingeX;

                                    // Compares the running counts with the allocated counts. If
                                    // any count exceeds its allocation, the build stops with a
                                    // message.
                                    if (intHingeElementCount > msbDoc.m_intNumMultiSpanDeckHingeElement)
                                    {
                                        MessageBox.Show("Error in creating mesh! Please check deck hinge element info.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    if (intHingeLinkCount > msbDoc.m_intNumMultiSpanDeckHingeLinkElement)
                                    {
                                        MessageBox.Show("Error in creating mesh! Please check deck hinge link element info.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    if (intHingeCableCount > msbDoc.m_intNumMultiSpanDeckHingeCableElement)
                                    {
                                        MessageBox.Show("Error in creating mesh! Please check deck hinge cable element info.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    #endregion
                                }


                            }
                            else
                            {

                                // A node past the hinge, spaced evenly over the remaining part of
                                // the span.
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbMultiSpanLength + dbRigidLinkHeight + (j - intColNumberatBent) * (msbDoc.m_dbSpanLength - dbRigidLinkHeight) / (msbDoc.m_intNumOfDeckBeamElements - intColNumberatBent);
                            }
                        }

                        // Every regular deck node advances both the row and the number once, after
                        // any inserted nodes.
                        l += 1;
                        intDeckNodeNo += 1;
                    }



                }

                #region "Addtional deck nodes for normal hinge"

                // Closing deck node at the full deck length.
                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbSpanLength * msbDoc.m_intNumberOfSpans;
                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = 0;
                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0;

                #endregion
                #endregion
            }
            else
            {
                #region "Deck nodes for each span and all (including pile head nodes for abutments and pile toe nodes)"
                // General deck (individual spans or an active alignment): same layout as the
                // straight case. Spans come from m_dbMultiSpanLengths when individual, nodes are
                // moved onto the curves, and hinge nodes are oriented along the local tangent.
                int intHingeCount = 0;
                intColumnTopCount = 0;
                dbCumulativeLength = 0;
                intHingeElementCount = 0;
                intHingeLinkCount = 0;
                intHingeCableCount = 0;
                dbMultiSpanStartDeckCoor = 0;
                itDeckStartNodeAtDeckEnd = 1;
                for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
                {


                    dbMultiSpanLength = dbCumulativeLength;


                    if (msbDoc.m_intEqualSpanLengths == 0)
                        dbMultiSpanSpanLength = msbDoc.m_dbSpanLength;
                    else
                        dbMultiSpanSpanLength = msbDoc.m_dbMultiSpanLengths[i];
                    dbDeckLengthIDLength = dbMultiSpanSpanLength / msbDoc.m_intNumOfDeckBeamElements;

                    blPointSpringExist = false;
                    for (j = 0; j < msbDoc.m_intMultiSpanNumberOfDeckHinges; j++)
                    {
                        if (msbDoc.m_intMultiSpanActivateDeckHinge[j] == 1)
                        {
                            if (hingeLoc[j] > dbMultiSpanLength && hingeLoc[j] < dbMultiSpanLength + dbMultiSpanSpanLength)
                            {
                                blPointSpringExist = true;
                                dbRigidLinkHeight = hingeLoc[j] - dbMultiSpanLength; //distance
                                dbTe = msbDoc.m_dbMultiSpanDeckHingeWidth[j] / 2;
                                // With only two deck elements per span, the hinge segment is
                                // always 1.
                                if (msbDoc.m_intNumOfDeckBeamElements == 2)
                                {
                                    intColNumberatBent = 1;
                                    break;
                                }
                                if (dbRigidLinkHeight <= dbDeckLengthIDLength)
                                {
                                    intColNumberatBent = 1;
                                    break;
                                }
                                if (dbRigidLinkHeight >= (msbDoc.m_intNumOfDeckBeamElements - 1) * dbDeckLengthIDLength)
                                {
                                    intColNumberatBent = msbDoc.m_intNumOfDeckBeamElements - 1;
                                }
                                else
                                {
                                    for (k = 0; k < msbDoc.m_intNumOfDeckBeamElements; k++)
                                    {
                                        if (dbRigidLinkHeight > (k - 0.5) * dbDeckLengthIDLength && dbRigidLinkHeight <= (k + 0.5) * dbDeckLengthIDLength)
                                        {
                                            intColNumberatBent = k;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    for (j = 0; j < msbDoc.m_intNumOfDeckBeamElements; j++)
                    {
                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = 0;
                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0;

                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbMultiSpanLength + j * dbDeckLengthIDLength;
                        if (msbDoc.m_intPushoverLocation == 0)
                        {
                            if (Math.Abs(msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] - dbDeckLength / 2.0) < 1e-4)
                            {
                                msbDoc.m_intPointLoadNode = intDeckNodeNo + 1;
                            }
                            else if (l > 0 && dbMultiSpanStartDeckCoor < dbDeckLength / 2.0 &&
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] > dbDeckLength / 2.0)
                            {
                                msbDoc.m_intPointLoadNode = itDeckStartNodeAtDeckEnd;
                            }
                        }
                        else if (msbDoc.m_intPushoverLocation == i + 1 && j == 0)
                        {
                            msbDoc.m_intPointLoadNode = intDeckNodeNo + 1;
                        }

                        if (msbDoc.m_intGravityNodalMassLocation == 0)
                        {
                            if (Math.Abs(msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] - dbDeckLength / 2.0) < 1e-4)
                            {
                                msbDoc.m_intDeckGravityNodalMassNode = intDeckNodeNo + 1;
                            }
                            else if (l > 0 && dbMultiSpanStartDeckCoor < dbDeckLength / 2.0 &&
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] > dbDeckLength / 2.0)
                            {
                                msbDoc.m_intDeckGravityNodalMassNode = itDeckStartNodeAtDeckEnd;
                            }
                        }
                        else if (msbDoc.m_intGravityNodalMassLocation == i + 1 && j == 0)
                        {
                            msbDoc.m_intDeckGravityNodalMassNode = intDeckNodeNo + 1;
                        }




                        dbMultiSpanStartDeckCoor = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0];
                        itDeckStartNodeAtDeckEnd = intDeckNodeNo + 1;
                        // On a horizontal curve the node is placed at the curve point for its
                        // station. The tangent angle is stored in degrees for each node, and at
                        // each span's first node it is also stored as that support's bearing
                        // angle.
                        if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                        {
                            #region "Horizontal Curves"                           
                            DeckCurveHoriCoor(dbDeckHoriCurve, dbCumulativeLength + j * dbDeckLengthIDLength, dbDeckCurveLocation);
                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbDeckCurveLocation[0];
                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = dbDeckCurveLocation[1];
                            dbDeltay = dbDeckCurveLocation[2];
                            if (j == 0)
                            {
                                msbDoc.m_dbMultiSpanBentBearings[i] = (dbDeltay) * 180 / Pi;
                            }
                            msbDoc.m_dbMultiSpanDeckAlignmentAngle[l] = (dbDeltay) * 180 / Pi;
                            #endregion
                        }

                        #region "Vertical Curves"
                        // On a vertical curve, z is set to the curve elevation at the node's
                        // station.
                        if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                        {
                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = DeckCurveElevation(dbDeckCurveElevation, dbCumulativeLength + j * dbDeckLengthIDLength);
                        }
                        #endregion


                        if (msbDoc.m_intNumMultiSpanIsolationBearingElement > 0 && i >= 1 && msbDoc.m_intMultiSpanActivateBearing[i - 1] == 1 && j == 0)
                        {
                            // primary connection element
                            if (intMultiSpanDeckCapConnectionElementNum > 0)
                            {
                                l += 1;
                                intDeckNodeNo += 1;
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbMultiSpanLength + j * dbDeckLengthIDLength;
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = 0;
                                // The extra deck-level node sits one deck offset below the deck,
                                // and the vertical curve below keeps that offset.
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0 - msbDoc.m_dbMultiSpanDeckOffset;

                                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                                {
                                    #region "Horizontal Curves"                           
                                    DeckCurveHoriCoor(dbDeckHoriCurve, dbMultiSpanLength + j * dbDeckLengthIDLength, dbDeckCurveLocation);
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbDeckCurveLocation[0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = dbDeckCurveLocation[1];
                                    dbDeltay = dbDeckCurveLocation[2];
                                    #endregion
                                }

                                #region "Vertical Curves"
                                if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                                {
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = DeckCurveElevation(dbDeckCurveElevation, dbMultiSpanLength + j * dbDeckLengthIDLength) - msbDoc.m_dbMultiSpanDeckOffset;
                                }
                                #endregion

                                intArrIsolationBearingNodesAtDeckLevel[i - 1, 0] = intDeckNodeNo + 1;
                                intArrIsolationBearingNodesAtDeckLevel[i - 1, 1] = itDeckStartNodeAtDeckEnd;
                            }

                            // transfer to the support bentcap node
                            intDeckNodeIndexAtTop = intDeckNodeNo + 1;
                            // The bearing reference is the first centre node's row. Off-centre
                            // bearing nodes are placed at x = refX + o·sin θ, y = refY − o·cos θ
                            // using the current dbDeltay, then turned by the skew about the
                            // reference node.
                            int intBearingRefNode = l;
                            double dbBearingRefX = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0];
                            dbBearingWidth = (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) * msbDoc.m_dbMultiSpanBearingSpacing[i - 1];
                            if (msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns >= 2)
                            {
                                if ((msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns / 2) * 2 == msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns)//even number
                                {
                                    k = msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns / 2 - 1;
                                    intBearingCapNode = msbDoc.m_intNumMultiSpanColumnNodes + msbDoc.m_lstBentMeshData[i - 1].lstBentcapMeshData[k].StartNode + msbDoc.m_intNumberOfElementsBetweenColumns / 2;
                                }
                                else
                                {
                                    k = (msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns - 1) / 2;
                                    intBearingCapNode = msbDoc.m_intNumMultiSpanColumnNodes + msbDoc.m_lstBentMeshData[i - 1].lstBentcapMeshData[k].StartNode;
                                }
                            }
                            else
                            {
                                intBearingCapNode = msbDoc.m_lstBentMeshData[i - 1].lstColumnMeshData[0].TopNode;
                            }
                            for (k = 0; k < msbDoc.m_intMultiSpanNumberOfBearings[i - 1]; k++)
                            {


                                dbBearingOffset = -dbBearingWidth / 2 + k * msbDoc.m_dbMultiSpanBearingSpacing[i - 1];

                                if (Math.Abs(dbBearingOffset) < 1e-10)
                                {
                                    msbDoc.m_intNumMultiSpanIsolationBearingElementNodes[intBearingElementCount, 0] = intDeckNodeIndexAtTop;
                                    msbDoc.m_intNumMultiSpanIsolationBearingElementNodes[intBearingElementCount, 1] = intBearingCapNode;

                                    intBearingElementCount += 1;
                                }
                                else
                                {
                                    l += 1;
                                    intDeckNodeNo += 1;

                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbBearingRefX + dbBearingOffset * Math.Sin(dbDeltay);
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[intBearingRefNode, 1] - dbBearingOffset * Math.Cos(dbDeltay);
                                    dbFStartX = msbDoc.m_dbMultiSpanDeckNodeCoor[intBearingRefNode, 0];
                                    dbFStartY = msbDoc.m_dbMultiSpanDeckNodeCoor[intBearingRefNode, 1];
                                    dbNx = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0];
                                    dbNy = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1];

                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                            msbDoc.m_dbMultiSpanBentSkewAngles[i - 1] * Pi / 180, XX);
                                    else
                                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                                           msbDoc.m_dbGlobalSkewAngle * Pi / 180, XX);

                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = XX[0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = XX[1];
                                    // Bearing nodes copy the reference node's z, so they follow
                                    // the vertical curve.
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[intBearingRefNode, 2];


                                    l += 1;
                                    intDeckNodeNo += 1;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];


                                    msbDoc.m_intNumMultiSpanIsolationBearingElementNodes[intBearingElementCount, 0] = intDeckNodeNo;
                                    msbDoc.m_intNumMultiSpanIsolationBearingElementNodes[intBearingElementCount, 1] = intDeckNodeNo + 1;
                                    intBearingElementCount += 1;

                                }

                                // link--------------------------
                                if (k > 0)
                                {
                                    //left top
                                    if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 != 0 && k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2 + 1)
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeIndexAtTop;
                                    else if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 != 0 && k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2)
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeNo;
                                    else
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeNo - 2;

                                    // left bottom
                                    if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 == 0)
                                    {
                                        if (k == msbDoc.m_intMultiSpanNumberOfBearings[i - 1] / 2)
                                        {
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeIndexAtTop;
                                            intBearingLinkCount += 1;
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeIndexAtTop;
                                        }
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeNo;
                                        intBearingLinkCount += 1;
                                    }
                                    else
                                    {
                                        if (k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2)
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeIndexAtTop;
                                        else
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeNo;
                                        intBearingLinkCount += 1;
                                    }
                                    //top right       
                                    if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 != 0 && k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2 + 1)
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intBearingCapNode;
                                    else if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 != 0 && k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2)
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeNo + 1;
                                    else
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intDeckNodeNo - 1;

                                    // bottom right
                                    if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 == 0)
                                    {
                                        if (k == msbDoc.m_intMultiSpanNumberOfBearings[i - 1] / 2)
                                        {
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intBearingCapNode;
                                            intBearingLinkCount += 1;
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 0] = intBearingCapNode;
                                        }
                                        msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeNo + 1;
                                        intBearingLinkCount += 1;
                                    }
                                    else
                                    {
                                        if (k == (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) / 2)
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intBearingCapNode;
                                        else
                                            msbDoc.m_intNumMultiSpanIsolationBearingLinkElementNodes[intBearingLinkCount, 1] = intDeckNodeNo + 1;
                                        intBearingLinkCount += 1;
                                    }
                                }
                            }
                        }
                        //hinge nodes for cable
                        if (blPointSpringExist)
                        {
                            if (j <= intColNumberatBent)
                            {
                                // Hinge segment nodes are placed at station d·j/k from the span
                                // start and moved onto the curves. dbDeltay is reset to 0, so a
                                // straight plan gives an axis-aligned hinge.
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbMultiSpanLength + j * dbRigidLinkHeight / (intColNumberatBent * 1.0);
                                dbDeltay = 0;
                                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                                {
                                    #region "Horizontal Curves"                           
                                    DeckCurveHoriCoor(dbDeckHoriCurve, dbCumulativeLength + j * dbRigidLinkHeight / (intColNumberatBent * 1.0), dbDeckCurveLocation);
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbDeckCurveLocation[0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = dbDeckCurveLocation[1];
                                    dbDeltay = dbDeckCurveLocation[2];
                                    #endregion
                                }

                                #region "Vertical Curves"
                                if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                                {
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = DeckCurveElevation(dbDeckCurveElevation, dbCumulativeLength + j * dbRigidLinkHeight / (intColNumberatBent * 1.0));
                                }
                                #endregion
                                // Hinge orientation is taken along the deck from the previous node
                                // to the hinge node, with plan angle θ and grade r = Δz / length.
                                // The first axis is (cos θ·f, sin θ·f, r), where f = √(1 − r²)
                                // carries the sign of r (positive when r is essentially zero). The
                                // second axis is the plan normal at θ + 90°. Values are rounded to
                                // 8 decimals, so a level deck at θ = 0 gives (1, 0, 0) and (0, 1,
                                // 0).
                                if (j == intColNumberatBent)
                                {
                                    #region "Deck nodes at cable location: hinge"
                                    dbTs = (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) * msbDoc.m_dbMultiSpanDeckHingeCableSpacing[i];
                                    dbNx = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                                    dbNy = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                                    dbHeight = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];
                                    dbDeltaNodeX = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0];
                                    dbDeltaNodeY = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1];
                                    dbDeltaNodeZ = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2];

                                    dbHingeLength = Math.Sqrt((dbNx - dbDeltaNodeX) * (dbNx - dbDeltaNodeX)
                                        + (dbNy - dbDeltaNodeY) * (dbNy - dbDeltaNodeY)
                                        + (dbHeight - dbDeltaNodeZ) * (dbHeight - dbDeltaNodeZ));
                                    // Row of the node before the hinge, and the plan angle, kept
                                    // for recomputing the orientation after the global rotation.
                                    ForbidArrDeckHinge[intHingeCount] = l - 1;
                                    ForbidArrHingeWidth[intHingeCount] = dbDeltay; // this is the alignment angle
                                    dbCosBtwCables = Math.Cos(dbDeltay);
                                    dbSinBtwCables = Math.Sin(dbDeltay);
                                    dbRx = (dbDeltaNodeZ - dbHeight) / dbHingeLength;
                                    if (Math.Abs(dbRx) < 1e-50)
                                        dbRxSinCos = Math.Sqrt(1 - dbRx * dbRx);
                                    else
                                        dbRxSinCos = Math.Sign(dbRx) * Math.Sqrt(1 - dbRx * dbRx);
                                    dbCosBtwCables = dbCosBtwCables * dbRxSinCos;
                                    dbSinBtwCables = dbSinBtwCables * dbRxSinCos;

                                    msbDoc.m_dbMultiSpanDeckHingeOrientation[intHingeCount, 0] = Math.Round(dbCosBtwCables, 8);
                                    msbDoc.m_dbMultiSpanDeckHingeOrientation[intHingeCount, 1] = Math.Round(dbSinBtwCables, 8);
                                    msbDoc.m_dbMultiSpanDeckHingeOrientation[intHingeCount, 2] = Math.Round((dbDeltaNodeZ - dbHeight) / dbHingeLength, 8);


                                    msbDoc.m_dbMultiSpanDeckHingeOrientation[intHingeCount, 3] = Math.Round(Math.Cos(dbDeltay + Pi / 2), 8);
                                    msbDoc.m_dbMultiSpanDeckHingeOrientation[intHingeCount, 4] = Math.Round(Math.Sin(dbDeltay + Pi / 2), 8);
                                    msbDoc.m_dbMultiSpanDeckHingeOrientation[intHingeCount, 5] = 0;
                                    intHingeCount += 1;
                                    dbHingeX = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0];
                                    intHingeLeftNode = intDeckNodeNo + 1;

                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 == 0)
                                    {
                                        intHingeRightNode = intHingeLeftNode + (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] + 2) * 2 + 1;
                                    }
                                    else
                                    {
                                        intHingeRightNode = intHingeLeftNode + (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1 + 2) * 2 + 1;
                                    }
                                    // Hinge group nodes are built around the hinge node. For
                                    // signed offset o, a node starts at x = hinge x − o·sin θ, y =
                                    // hinge y + o·cos θ along the normal. TangentRotate then turns
                                    // it by the hinge or global skew about the hinge node, and z
                                    // copies the hinge node.
                                    itDeckNodeATHinge = l;
                                    l += 1;
                                    intDeckNodeNo += 1;
                                    //the first node -------------------------
                                    dbFStartX = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 0];
                                    dbFStartY = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 1];
                                    dbNx = dbHingeX + dbTe * Math.Sin(dbDeltay);
                                    dbNy = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 1] - dbTe * Math.Cos(dbDeltay);
                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                    {
                                        TangentRotate(dbFStartX, dbFStartY,
                                            dbNx, dbNy,
                                            msbDoc.m_dbMultiSpanDeckHingeSkewAngle[i] * Pi / 180, XX);
                                    }
                                    else
                                    {
                                        TangentRotate(dbFStartX, dbFStartY,
                                            dbNx, dbNy,
                                            msbDoc.m_dbGlobalSkewAngle * Pi / 180, XX);
                                    }
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = XX[0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = XX[1];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 2];
                                    l += 1;
                                    intDeckNodeNo += 1;
                                    //the second node--------------------------
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];



                                    msbDoc.m_intMultiSpanDeckHingeElementNodes[intHingeElementCount, 0] = intHingeLeftNode + 1;
                                    msbDoc.m_intMultiSpanDeckHingeElementNodes[intHingeElementCount, 1] = intHingeLeftNode + 2;
                                    msbDoc.m_intHingeElementBentNo[intHingeElementCount] = i;
                                    intHingeElementCount += 1;
                                    //the link element(1st and 3rd nodes)
                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo;
                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] > 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo + 2;
                                    }
                                    else if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] == 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeLeftNode;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Wrong number of cables for deck hinge.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    intHingeLinkCount += 1;
                                    //the link element(2nd and 5th nodes)
                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo + 1;
                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] > 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo + 3;
                                    }
                                    else if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] == 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeRightNode;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Wrong number of cables for deck hinge.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    intHingeLinkCount += 1;
                                    //cable net------------------------------
                                    for (k = 0; k < msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i]; k++)
                                    {
                                        // The middle cable of an odd count joins the left and
                                        // right hinge nodes, so it adds no nodes.
                                        if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) / 2)
                                        {
                                            msbDoc.m_intMultiSpanDeckHingeCableElementNodes[intHingeCableCount, 0] = intHingeLeftNode;
                                            msbDoc.m_intMultiSpanDeckHingeCableElementNodes[intHingeCableCount, 1] = intHingeRightNode;
                                            msbDoc.m_intHingeCableElementBentNo[intHingeCableCount] = i;
                                            intHingeCableCount += 1;
                                        }
                                        else
                                        {
                                            l += 1;
                                            intDeckNodeNo += 1;
                                            dbCableOffset = -dbTs / 2 + k * msbDoc.m_dbMultiSpanDeckHingeCableSpacing[i];
                                            dbFStartX = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 0];
                                            dbFStartY = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 1];
                                            dbNx = dbHingeX - dbCableOffset * Math.Sin(dbDeltay);
                                            dbNy = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 1] + dbCableOffset * Math.Cos(dbDeltay);
                                            if (msbDoc.m_blUseIndividualSkewAngles)
                                            {
                                                TangentRotate(dbFStartX, dbFStartY,
                                                    dbNx, dbNy,
                                                    msbDoc.m_dbMultiSpanDeckHingeSkewAngle[i] * Pi / 180, XX);
                                            }
                                            else
                                            {
                                                TangentRotate(dbFStartX, dbFStartY,
                                                    dbNx, dbNy,
                                                    msbDoc.m_dbGlobalSkewAngle * Pi / 180, XX);
                                            }
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = XX[0];
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = XX[1];
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 2];
                                            l += 1;
                                            intDeckNodeNo += 1;
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                                            msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];

                                            msbDoc.m_intMultiSpanDeckHingeCableElementNodes[intHingeCableCount, 0] = intDeckNodeNo;
                                            msbDoc.m_intMultiSpanDeckHingeCableElementNodes[intHingeCableCount, 1] = intDeckNodeNo + 1;


                                            msbDoc.m_intHingeCableElementBentNo[intHingeCableCount] = i;

                                            intHingeCableCount += 1;


                                        }

                                        if (k > 0)//top and bottom chords
                                        {
                                            // link--------------------------
                                            // left top
                                            if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] + 1) / 2)
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeLeftNode;
                                            else
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo - 2;


                                            // left bottom
                                            if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) / 2)
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeLeftNode;
                                            else
                                            {
                                                if (k == msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] / 2)
                                                {
                                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeLeftNode;
                                                    intHingeLinkCount += 1;
                                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeLeftNode;
                                                }
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo;
                                            }
                                            intHingeLinkCount += 1;
                                            //top right       
                                            if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] + 1) / 2)
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeRightNode;
                                            else
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo - 1;

                                            //bottom right
                                            if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 != 0 && k == (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) / 2)
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeRightNode;
                                            else
                                            {
                                                if (k == msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] / 2)
                                                {
                                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intHingeRightNode;
                                                    intHingeLinkCount += 1;
                                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeRightNode;
                                                }
                                                msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo + 1;
                                            }
                                            intHingeLinkCount += 1;
                                        }
                                    }


                                    // The pair at plus half the width, followed by the second
                                    // hinge element and its two links.
                                    l += 1;
                                    intDeckNodeNo += 1;
                                    dbFStartX = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 0];
                                    dbFStartY = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 1];
                                    dbNx = dbHingeX - dbTe * Math.Sin(dbDeltay);
                                    dbNy = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 1] + dbTe * Math.Cos(dbDeltay);
                                    if (msbDoc.m_blUseIndividualSkewAngles)
                                    {
                                        TangentRotate(dbFStartX, dbFStartY,
                                            dbNx, dbNy,
                                            msbDoc.m_dbMultiSpanDeckHingeSkewAngle[i] * Pi / 180, XX);
                                    }
                                    else
                                    {
                                        TangentRotate(dbFStartX, dbFStartY,
                                            dbNx, dbNy,
                                            msbDoc.m_dbGlobalSkewAngle * Pi / 180, XX);
                                    }
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = XX[0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = XX[1];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 2];
                                    //the second node
                                    l += 1;
                                    intDeckNodeNo += 1;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];

                                    msbDoc.m_intMultiSpanDeckHingeElementNodes[intHingeElementCount, 0] = intDeckNodeNo;
                                    msbDoc.m_intMultiSpanDeckHingeElementNodes[intHingeElementCount, 1] = intDeckNodeNo + 1;
                                    msbDoc.m_intHingeElementBentNo[intHingeElementCount] = i;

                                    intHingeElementCount += 1;
                                    //link element-------------------------------
                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] > 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo - 2;
                                    }
                                    else if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] == 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeLeftNode;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Wrong number of cables for deck hinge.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo;
                                    intHingeLinkCount += 1;
                                    if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] > 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intDeckNodeNo - 1;
                                    }
                                    else if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] == 1)
                                    {
                                        msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 0] = intHingeRightNode;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Wrong number of cables for deck hinge.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    msbDoc.m_intMultiSpanDeckHingeLinkElementNodes[intHingeLinkCount, 1] = intDeckNodeNo + 1;
                                    intHingeLinkCount += 1;

                                    // The closing node copies the hinge node's y and z, so the
                                    // deck resumes on the curve.
                                    l += 1;
                                    intDeckNodeNo += 1;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbHingeX;
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 1];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[itDeckNodeATHinge, 2];
                                    #endregion
                                }

                            }
                            else
                            {
                                // Nodes past the hinge: the straight station is computed first and
                                // is then used both for the elevation and for the curve point,
                                // which replaces x and y.
                                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbMultiSpanLength + dbRigidLinkHeight + (j - intColNumberatBent) * (dbMultiSpanSpanLength - dbRigidLinkHeight) / (msbDoc.m_intNumOfDeckBeamElements - intColNumberatBent);

                                #region "Vertical Curves"
                                if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                                {
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = DeckCurveElevation(dbDeckCurveElevation, msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0]);
                                }
                                #endregion
                                #region "Horizontal Curves"
                                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                                {
                                    DeckCurveHoriCoor(dbDeckHoriCurve, msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0], dbDeckCurveLocation);
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbDeckCurveLocation[0];
                                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = dbDeckCurveLocation[1];
                                }
                                #endregion
                            }


                        }


                        // Column-top elevation per support. The first node of each span gives
                        // supports 0 to n − 1, and the deck end fills the last entry.
                        if (j == 0)
                        {
                            msbDoc.m_dbMultiSpanColumnTopElevation[intColumnTopCount] = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2];
                            intColumnTopCount += 1;
                        }
                        l += 1;
                        intDeckNodeNo += 1;
                    }
                    dbCumulativeLength = dbCumulativeLength + dbMultiSpanSpanLength;
                }


                // Closing node at the deck end, moved onto the curves. Both curve directions take
                // the curve point's y.
                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbDeckLength;
                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = 0;

                #region "Horizontal Curves"
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {

                    DeckCurveHoriCoor(dbDeckHoriCurve, dbDeckLength, dbDeckCurveLocation);
                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0] = dbDeckCurveLocation[0];
                    if (msbDoc.m_intMultiSpanCurveDirection == 0)
                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = dbDeckCurveLocation[1];
                    else
                        msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1] = dbDeckCurveLocation[1];
                    msbDoc.m_dbMultiSpanDeckAlignmentAngle[l] = dbDeckCurveLocation[2] * 180 / Pi;
                }
                #endregion

                msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = 0;
                #region "Vertical Curves"
                if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                {
                    msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2] + DeckCurveElevation(dbDeckCurveElevation, dbDeckLength);
                }
                msbDoc.m_dbMultiSpanColumnTopElevation[intColumnTopCount] = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2];
                #endregion
                #endregion

            }

            // Deck-end coordinates before the rotation; the right abutment's soil springs are
            // placed from this point. m still holds the last cap or connection number, so the deck
            // start number is m + 1.
            double dbDeckEndX = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0];
            double dbDeckEndY = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1];
            double dbDeckEndZ = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2];

            //memory assignment for starting node on deck
            msbDoc.m_intDeckStartNodeNo = m + 1;

            #region "ReDo Deck nodes for each span and all (including pile head nodes for abutments and pile toe nodes)"
            //redo deck element connectivity: 
            dbCumulativeLength = 0;
            // Deck elements are numbered in a separate pass. It repeats the hinge detection and
            // skips over the same inserted nodes, so m must advance exactly as intDeckNodeNo did.
            // Changing the insertion order in either pass breaks the connectivity.
            l = 0;
            int intHingeNodeNum;
            for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
            {
                if (msbDoc.m_intEqualSpanLengths == 0)
                    dbMultiSpanSpanLength = msbDoc.m_dbSpanLength;
                else
                    dbMultiSpanSpanLength = msbDoc.m_dbMultiSpanLengths[i];

                dbMultiSpanLength = dbCumulativeLength;
                dbDeckLengthIDLength = dbMultiSpanSpanLength / msbDoc.m_intNumOfDeckBeamElements;

                blPointSpringExist = false;
                for (j = 0; j < msbDoc.m_intMultiSpanNumberOfDeckHinges; j++)
                {
                    if (msbDoc.m_intMultiSpanActivateDeckHinge[j] == 1)
                    {
                        if (hingeLoc[j] > dbMultiSpanLength && hingeLoc[j] < dbMultiSpanLength + dbMultiSpanSpanLength)
                        {
                            blPointSpringExist = true;
                            dbRigidLinkHeight = hingeLoc[j] - dbMultiSpanLength; //distance
                            dbTe = msbDoc.m_dbMultiSpanDeckHingeWidth[j] / 2;
                            if (msbDoc.m_intNumOfDeckBeamElements == 2)
                            {
                                intColNumberatBent = 1;
                                break;
                            }
                            if (dbRigidLinkHeight <= dbDeckLengthIDLength)
                            {
                                intColNumberatBent = 1;
                                break;
                            }
                            if (dbRigidLinkHeight >= (msbDoc.m_intNumOfDeckBeamElements - 1) * dbDeckLengthIDLength)
                            {
                                intColNumberatBent = msbDoc.m_intNumOfDeckBeamElements - 1;
                            }
                            else
                            {
                                for (k = 0; k < msbDoc.m_intNumOfDeckBeamElements; k++)
                                {
                                    if (dbRigidLinkHeight > (k - 0.5) * dbDeckLengthIDLength && dbRigidLinkHeight <= (k + 0.5) * dbDeckLengthIDLength)
                                    {
                                        intColNumberatBent = k;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Each deck element runs m+1→m+2. At the hinge segment, m jumps over the 5 +
                // 2·(paired cables) group nodes, so the element starts at the closing node.
                for (j = 0; j < msbDoc.m_intNumOfDeckBeamElements; j++)
                {
                    if (blPointSpringExist)
                    {
                        if (j == intColNumberatBent)
                        {
                            if (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] % 2 == 0)
                            {
                                intHingeNodeNum = msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] * 2 + 4;
                            }
                            else
                            {
                                intHingeNodeNum = (msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i] - 1) * 2 + 4;
                            }
                            m += intHingeNodeNum + 1;
                        }
                    }

                    //deck
                    msbDoc.m_intMultiSpanDeckElementNodes[l, 0] = m + 1;
                    //if isolation bearings
                    if (msbDoc.m_intNumMultiSpanIsolationBearingElement > 0 && i >= 1 && msbDoc.m_intMultiSpanActivateBearing[i - 1] == 1 && j == 0)
                    {
                        // The first element after a bearing bent keeps the regular deck node as
                        // its start. Its end skips the bearing pair nodes and the extra deck-level
                        // node.
                        if (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] % 2 == 0)
                        {
                            m = m + msbDoc.m_intMultiSpanNumberOfBearings[i - 1] * 2;
                            msbDoc.m_intMultiSpanDeckElementNodes[l, 0] = m + 1 - msbDoc.m_intMultiSpanNumberOfBearings[i - 1] * 2;
                        }
                        else
                        {
                            m = m + (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) * 2;
                            msbDoc.m_intMultiSpanDeckElementNodes[l, 0] = m + 1 - (msbDoc.m_intMultiSpanNumberOfBearings[i - 1] - 1) * 2;
                        }

                        if (intMultiSpanDeckCapConnectionElementNum > 0)
                        {
                            m += 1;
                            // The bent's connection element chain now starts at the extra
                            // deck-level node and ends at the regular deck node.
                            msbDoc.m_intMultiSpanBentcapConnectionElementNodes[(i - 1) * intMultiSpanDeckCapConnectionElementNum, 0] = intArrIsolationBearingNodesAtDeckLevel[i - 1, 0];
                            msbDoc.m_intMultiSpanBentcapConnectionElementNodes[(i - 1) * intMultiSpanDeckCapConnectionElementNum + intMultiSpanDeckCapConnectionElementNum - 1, 1] = intArrIsolationBearingNodesAtDeckLevel[i - 1, 1];
                        }
                    }

                    msbDoc.m_intMultiSpanDeckElementNodes[l, 1] = m + 2;
                    l += 1;
                    m += 1;
                }

                // Tie of connection elements on pile caps (if not isolator bearings)
                if (msbDoc.m_intNumMultiSpanTiedNodes > 0 && i < msbDoc.m_intNumberOfSpans - 1 && msbDoc.m_intMultiSpanActivateBearing[i] != 1)
                {
                    // Bents without bearings tie their centre cap node, or their single column
                    // top, to the deck node at the bent. That deck node is m + 1 once the span's
                    // elements are done.
                    if (msbDoc.m_lstBentMeshData[i].NumberOfColumns >= 2)
                    {
                        if ((msbDoc.m_lstBentMeshData[i].NumberOfColumns / 2) * 2 == msbDoc.m_lstBentMeshData[i].NumberOfColumns)//even number
                        {
                            j = msbDoc.m_lstBentMeshData[i].NumberOfColumns / 2 - 1;
                            msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 0] = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartNode + msbDoc.m_intNumMultiSpanColumnNodes + msbDoc.m_intNumberOfElementsBetweenColumns / 2;
                        }
                        else
                        {
                            j = (msbDoc.m_lstBentMeshData[i].NumberOfColumns - 1) / 2;
                            msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 0] = msbDoc.m_lstBentMeshData[i].lstBentcapMeshData[j].StartNode + msbDoc.m_intNumMultiSpanColumnNodes;
                        }
                    }
                    else
                    {
                        msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 0] = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[0].TopNode;
                    }
                    msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 1] = m + 1;
                    msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 2] = 2;//deck
                    // With connection elements, the tie is tagged 0, and the deck end of the
                    // bent's last connection element is set to the same deck node.
                    if (intMultiSpanDeckCapConnectionElementNum > 0)//connection element
                    {
                        msbDoc.m_intMultiSpanBentcapConnectionElementNodes[i * intMultiSpanDeckCapConnectionElementNum + intMultiSpanDeckCapConnectionElementNum - 1, 1] = m + 1;
                        msbDoc.m_intMultiSpanTiedNodes[intTiedNodeCount, 2] = 0;
                    }
                    intTiedNodeCount += 1;
                }
                dbCumulativeLength += dbMultiSpanSpanLength;
            }
            msbDoc.m_intMultiSpanLeftDeckendNodeNo = 0;
            msbDoc.m_intMultiSpanRightDeckendNodeNo = 0;
            msbDoc.m_intMultiSpanLeftAbutNodeNo = 0;
            msbDoc.m_intMultiSpanRightAbutNodeNo = 0;

            // Steps past the closing deck node, which ends the last deck element.
            m += 1;//add one node for deck left end abutment
            #region "Left and right springs"
            // Deck-end nodes are placed across the width at x = 0. For even spring counts, node
            // n/2 is on the centre line and the others are W/(S − 1) apart from −W/2; four springs
            // on width 12 give −6, −2, 0, 2, 6. Odd counts spread the nodes evenly from −W/2 to
            // W/2, and a single node sits at 0.
            for (i = 0; i < msbDoc.m_intNumMultiSpanLeftDeckendNodes; i++)
            {
                msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 0] = 0;
                if ((msbDoc.m_intNumMultiSpanSprings / 2) * 2 == msbDoc.m_intNumMultiSpanSprings)//even number
                {
                    if (i == msbDoc.m_intNumMultiSpanLeftDeckendNodes / 2)
                    {
                        dbNy = 0;
                    }
                    else if (i < msbDoc.m_intNumMultiSpanLeftDeckendNodes / 2)
                    {
                        dbNy = i * msbDoc.m_dbDeckWidth / (msbDoc.m_intNumMultiSpanSprings - 1) - msbDoc.m_dbDeckWidth / 2;
                    }
                    else
                    {
                        dbNy = (i - 1) * msbDoc.m_dbDeckWidth / (msbDoc.m_intNumMultiSpanSprings - 1) - msbDoc.m_dbDeckWidth / 2;
                    }
                }
                else
                {
                    if (msbDoc.m_intNumMultiSpanLeftDeckendNodes == 1)
                    {
                        dbNy = 0;
                    }
                    else
                    {
                        dbNy = i * msbDoc.m_dbDeckWidth / (msbDoc.m_intNumMultiSpanLeftDeckendNodes - 1) - msbDoc.m_dbDeckWidth / 2;
                    }

                }
                msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 1] = dbNy;
                #region "Horizontal Curves"
                // The left end follows the curve only for individual span lengths; equal-span jobs
                // keep the left end at the straight start.
                if (msbDoc.m_intEqualSpanLengths != 0 && msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {
                    DeckCurveHoriCoor(dbDeckHoriCurve, 0, dbDeckCurveLocation);
                    dbDeltay = dbDeckCurveLocation[2];
                    msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 0] = -dbNy * Math.Sin(dbDeltay) + dbDeckCurveLocation[0];
                    msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 1] = dbNy * Math.Cos(dbDeltay) + dbDeckCurveLocation[1];
                }
                #endregion
                // With individual angles on, the left end's skew uses m_dbMultiSpanSkewAngle.
                if (msbDoc.m_blUseIndividualSkewAngles)
                {
                    msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 0] = msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 0]
                                                                    - msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 1] * Math.Tan(msbDoc.m_dbMultiSpanSkewAngle / 180 * Pi);
                }
                else
                {
                    msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 0] = msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 0]
                                                                 - msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 1] * Math.Tan(msbDoc.m_dbGlobalSkewAngle / 180 * Pi);
                }
                msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 2] = 0;
                // A single node is recorded as the end node. Otherwise consecutive nodes form
                // elements, and the last node only ends the last element.
                if (msbDoc.m_intNumMultiSpanLeftDeckendNodes == 1)
                {
                    msbDoc.m_intMultiSpanLeftDeckendNodeNo = m + 1;
                }
                else if (i < msbDoc.m_intNumMultiSpanLeftDeckendNodes - 1)
                {
                    msbDoc.m_intMultiSpanLeftDeckendElementNodes[i, 0] = m + 1;
                    msbDoc.m_intMultiSpanLeftDeckendElementNodes[i, 1] = m + 2;
                }
                m += 1;
            }

            msbDoc.m_dbRightAbutCurveAngle = 0.0;
            // Right deck end at the deck length, with the same layout. On a curve, the end tangent
            // angle is also stored as the right abutment angle and as the last bearing angle.
            for (i = 0; i < msbDoc.m_intNumMultiSpanRightDeckendNodes; i++)
            {
                msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 0] = dbDeckLength;
                if ((msbDoc.m_intNumMultiSpanSprings / 2) * 2 == msbDoc.m_intNumMultiSpanSprings)//even number
                {
                    if (i == msbDoc.m_intNumMultiSpanRightDeckendNodes / 2)
                    {
                        dbNy = 0;
                    }
                    else if (i < msbDoc.m_intNumMultiSpanRightDeckendNodes / 2)
                    {
                        dbNy = i * msbDoc.m_dbDeckWidth / (msbDoc.m_intNumMultiSpanSprings - 1) - msbDoc.m_dbDeckWidth / 2;
                    }
                    else
                    {
                        dbNy = (i - 1) * msbDoc.m_dbDeckWidth / (msbDoc.m_intNumMultiSpanSprings - 1) - msbDoc.m_dbDeckWidth / 2;
                    }
                }
                else
                {
                    if (msbDoc.m_intNumMultiSpanRightDeckendNodes == 1)
                    {
                        dbNy = 0;
                    }
                    else
                    {
                        dbNy = i * msbDoc.m_dbDeckWidth / (msbDoc.m_intNumMultiSpanRightDeckendNodes - 1) - msbDoc.m_dbDeckWidth / 2;
                    }
                }

                msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 1] = dbNy;
                #region "Horizontal Curves"
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {
                    DeckCurveHoriCoor(dbDeckHoriCurve, dbDeckLength, dbDeckCurveLocation);
                    dbDeltay = dbDeckCurveLocation[2];
                    msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 0] = -dbNy * Math.Sin(dbDeltay) + dbDeckCurveLocation[0];
                    msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 1] = dbNy * Math.Cos(dbDeltay) + dbDeckCurveLocation[1];
                    msbDoc.m_dbRightAbutCurveAngle = dbDeltay * 180 / Pi;
                    msbDoc.m_dbMultiSpanBentBearings[msbDoc.m_intNumberOfSpans] = dbDeltay * 180 / Pi;
                }
                #endregion  
                // Off-centre nodes are turned by the right abutment skew or the global skew, about
                // the curve point or (deck length, 0).
                if (Math.Abs(dbNy) > 0)
                {
                    if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                    {
                        dbFStartX = dbDeckCurveLocation[0];
                        dbFStartY = dbDeckCurveLocation[1];
                    }
                    else
                    {
                        dbFStartX = dbDeckLength;
                        dbFStartY = 0;
                    }
                    dbNx = msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 0];
                    dbNy = msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 1];

                    if (msbDoc.m_blUseIndividualSkewAngles)
                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                            msbDoc.m_dbMultiSpanRightAbutSkewAngle * Pi / 180, XX);
                    else
                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy,
                           msbDoc.m_dbGlobalSkewAngle * Pi / 180, XX);
                    msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 0] = XX[0];
                    msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 1] = XX[1];
                }
                msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 2] = 0;
                #region "Vertical Curves"
                if (msbDoc.m_blMultiSpanActivateVerticalAlignment)
                {
                    msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 2] = msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 2] + DeckCurveElevation(dbDeckCurveElevation, dbDeckLength);
                }
                #endregion
                if (msbDoc.m_intNumMultiSpanRightDeckendNodes == 1)
                {
                    msbDoc.m_intMultiSpanRightDeckendNodeNo = m + 1;
                }
                else if (i < msbDoc.m_intNumMultiSpanRightDeckendNodes - 1)
                {
                    msbDoc.m_intMultiSpanRightDeckendElementNodes[i, 0] = m + 1;
                    msbDoc.m_intMultiSpanRightDeckendElementNodes[i, 1] = m + 2;
                }
                m += 1;
            }

            //Abutments: abutment will share same node with left/right deck end, but it uses different element

            for (i = 0; i < msbDoc.m_intNumMultiSpanLeftAbutNodes; i++)
            {
                // Abutment nodes copy the deck-end coordinates and take the next numbers, with
                // their elements chained in the same way.
                msbDoc.m_dbMultiSpanLeftAbutNodeCoor[i, 0] = msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 0];
                msbDoc.m_dbMultiSpanLeftAbutNodeCoor[i, 1] = msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 1];
                msbDoc.m_dbMultiSpanLeftAbutNodeCoor[i, 2] = msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[i, 2];
                if (msbDoc.m_intNumMultiSpanLeftAbutNodes == 1)
                {
                    msbDoc.m_intMultiSpanLeftAbutNodeNo = m + 1;
                }
                else if (i < msbDoc.m_intNumMultiSpanLeftAbutNodes - 1)
                {
                    msbDoc.m_intMultiSpanLeftAbutElementNodes[i, 0] = m + 1;
                    msbDoc.m_intMultiSpanLeftAbutElementNodes[i, 1] = m + 2;
                }
                m += 1;
            }
            for (i = 0; i < msbDoc.m_intNumMultiSpanRightAbutNodes; i++)
            {
                msbDoc.m_dbMultiSpanRightAbutNodeCoor[i, 0] = msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 0];
                msbDoc.m_dbMultiSpanRightAbutNodeCoor[i, 1] = msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 1];
                msbDoc.m_dbMultiSpanRightAbutNodeCoor[i, 2] = msbDoc.m_dbMultiSpanRightDeckendNodeCoor[i, 2];
                if (msbDoc.m_intNumMultiSpanRightAbutNodes == 1)
                {
                    msbDoc.m_intMultiSpanRightAbutNodeNo = m + 1;
                }
                else if (i < msbDoc.m_intNumMultiSpanRightAbutNodes - 1)
                {
                    msbDoc.m_intMultiSpanRightAbutElementNodes[i, 0] = m + 1;
                    msbDoc.m_intMultiSpanRightAbutElementNodes[i, 1] = m + 2;
                }
                m += 1;
            }

            #endregion
            #endregion

            #region "Boundary of deck and Pile coords"

            // Node and element totals over the two deck ends and the two abutments.
            int edgeNodesAtLeftDeckend = msbDoc.m_intNumMultiSpanLeftDeckendNodes + msbDoc.m_intNumMultiSpanRightDeckendNodes + msbDoc.m_intNumMultiSpanLeftAbutNodes + msbDoc.m_intNumMultiSpanRightAbutNodes;
            int intEdgeElements = msbDoc.m_intNumMultiSpanLeftDeckendElements + msbDoc.m_intNumMultiSpanRightDeckendElements + msbDoc.m_intNumMultiSpanLeftAbutElements + msbDoc.m_intNumMultiSpanRightAbutElements;

            //soil spring   
            dbNx = 0;
            dbNy = 0;
            dbNz = 0;
            double[] dbM1Coor = new double[3];
            // The left abutment's springs are placed from the deck start (0, 0), lowered by the
            // left wall height, using the multi-span skew angle. The right abutment's springs are
            // placed from the unrotated deck-end point, lowered by the right wall height, using
            // angle 0.
            double[,] dbSpringSample = msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor;
            double[,] dbPileSample = msbDoc.m_dbMultiSpanPileNodeHeights;
            double dbTes = msbDoc.m_dbMultiSpanSkewAngle;
            if (msbDoc.m_blActivateSoilSprings)
            {
                k = 0;
                if (msbDoc.m_intMultiSpanNoShaftFoundation[k] == 0)
                {

                    dbM1Coor[0] = dbNx;
                    dbM1Coor[1] = dbNy;
                    dbM1Coor[2] = dbNz - msbDoc.m_dbMultiSpanAbutmentWallHeight[0];
                    SoilSpringCoor(k, dbM1Coor, dbSpringSample, dbPileSample, dbTes);
                }

                k = msbDoc.m_intNumberOfSpans;
                if (msbDoc.m_intMultiSpanNoShaftFoundation[k] == 0)
                {

                    dbM1Coor[0] = dbDeckEndX;
                    dbM1Coor[1] = dbDeckEndY;
                    dbM1Coor[2] = dbDeckEndZ - msbDoc.m_dbMultiSpanAbutmentWallHeight[1];
                    dbSpringSample = msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor;
                    dbPileSample = msbDoc.m_dbMultiSpanPileNodeHeights;
                    SoilSpringCoor(k, dbM1Coor, dbSpringSample, dbPileSample, 0.0);
                }
            }
            #endregion

            #region "Assign node number for each part and element assembly: pile head, pile tip node and element,"

            msbDoc.m_TotalPileCapLinks = 0;
            if (msbDoc.m_blActivateSoilSprings)
            {
                #region "pile nodes and elements"

                //pile element and nodes
                int intPileNodeNo = m;
                // Pile numbering continues from m, after the abutment nodes. Each depth level
                // takes two numbers, the spring node and then the pile node, in the order the bent
                // pile nodes were placed. At level k, the soil-spring element runs +1→+2 and the
                // pile element runs +1→+3, the next level's first node.
                int intPileElementCount = 0;
                int intSoilSpringElementCount = 0;
                int intPileHeadCount = 0;
                int intPileToeCount = 0;
                for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                {
                    for (j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                    {
                        if (msbDoc.m_intMultiSpanNoShaftFoundation[i + 1] == 0)
                        {

                            msbDoc.m_intMultiSpanNumberofSoilSprings = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i + 1];
                            for (k = 0; k < msbDoc.m_intMultiSpanNumberofSoilSprings; k++)
                            {
                                //pile nodes 
                                if (msbDoc.m_intNumMultiSpanPileElements > 0)
                                {
                                    if (k < msbDoc.m_intMultiSpanNumberofSoilSprings - 1)
                                    {
                                        //pile element
                                        msbDoc.m_intMultiSpanPileElementNodes[intPileElementCount, 0] = intPileNodeNo + 1;
                                        msbDoc.m_intMultiSpanPileElementNodes[intPileElementCount, 1] = intPileNodeNo + 3;
                                        intPileElementCount += 1;
                                    }
                                }

                                //soil spring element
                                if (msbDoc.m_intNumMultiSpanSoilSpringElements > 0)
                                {
                                    msbDoc.m_intMultiSpanSoilSpringElementNodes[intSoilSpringElementCount, 0] = intPileNodeNo + 1;
                                    msbDoc.m_intMultiSpanSoilSpringElementNodes[intSoilSpringElementCount, 1] = intPileNodeNo + 2;
                                    msbDoc.m_intMultiSpanSoilSpringElementToBentNo[intSoilSpringElementCount] = i;
                                    // Maps the depth back to input order: level k uses listed
                                    // depth d − 1 − k.
                                    msbDoc.m_intMultiSpanSoilSpringElementToDepthNo[intSoilSpringElementCount] = msbDoc.m_intMultiSpanNumberofSoilSprings - 1 - k;
                                    intSoilSpringElementCount += 1;
                                }

                                //pile head node below columns
                                if (msbDoc.m_intNumMultiSpanPileHeadNodes > 0)
                                {
                                    // The top level (k = d − 1) is paired with the column base
                                    // node of the same global column as the pile head. Level 0 is
                                    // recorded as the pile toe.
                                    if (k == msbDoc.m_intMultiSpanNumberofSoilSprings - 1)
                                    {
                                        msbDoc.m_intMultiSpanPileHeadColumnBaseNodes[intPileHeadCount, 0] = intPileNodeNo + 1;
                                        msbDoc.m_intMultiSpanPileHeadColumnBaseNodes[intPileHeadCount, 1] = msbDoc.m_intMultiSpanBaseNodes[intPileHeadCount];

                                        intPileHeadCount += 1;
                                    }
                                    //pile bottom (pile elements below natural ground)
                                    if (k == 0)
                                    {
                                        msbDoc.m_intMultiSpanPileToeNodes[intPileToeCount] = intPileNodeNo + 1;
                                        intPileToeCount += 1;
                                    }
                                }
                                intPileNodeNo += 2;//one for spring node and the other for pile node

                            }
                        }
                        else
                        {
                            // Columns without a foundation still use up their pile-head slot, so
                            // the pile heads stay aligned with m_intMultiSpanBaseNodes.
                            intPileHeadCount += 1;
                        }
                    }
                }

                #region "Abutments Nodes"
                // Five-entry counter arrays. Each abutment starts from a zeroed copy,
                // PileElementNodes works on it and advances intPileNodeNo, and the counts left in
                // it are saved and copied back before PilecapLinks runs for the same abutment.
                int[] intArrPileCounts = new int[5];
                int[] intArrLeftAbutCounts = new int[5];
                int[] intArrRightAbutCounts = new int[5];

                k = 0;
                intArrLeftAbutCounts.CopyTo(intArrPileCounts, 0);
                if (msbDoc.m_intMultiSpanNoShaftFoundation[k] == 0)
                {
                    PileElementNodes(k, ref intPileNodeNo, intArrPileCounts,
                        msbDoc.m_intMultiSpanLeftAbutPileToeNodes, msbDoc.m_intMultiSpanLeftAbutPileElementNodes,
                        msbDoc.m_intMultiSpanLeftAbutSoilSpringElementNodes, msbDoc.m_intMultiSpanLeftAbutSoilSpringElement_DepthLevel);
                    intArrPileCounts.CopyTo(intArrLeftAbutCounts, 0);
                }

                k = msbDoc.m_intNumberOfSpans;
                intArrRightAbutCounts.CopyTo(intArrPileCounts, 0);
                if (msbDoc.m_intMultiSpanNoShaftFoundation[k] == 0)
                {
                    PileElementNodes(k, ref intPileNodeNo, intArrPileCounts,
                        msbDoc.m_intMultiSpanRightAbutPileToeNodes, msbDoc.m_intMultiSpanRightAbutPileElementNodes,
                        msbDoc.m_intMultiSpanRightAbutSoilSpringElementNodes, msbDoc.m_intMultiSpanRightAbutSoilSpringElement_DepthLevel);
                    intArrPileCounts.CopyTo(intArrRightAbutCounts, 0);
                }

                #endregion


                #region "Pile-top double nodes "
                // Pile-top double nodes take the next numbers, one for each pile-top element as
                // its second node.
                if (msbDoc.m_blDoubleNodesAtPileTop)
                {
                    // useful for springs (two meanings: zero length springs or start (or end) nodes for soil URC springs
                    for (i = 0; i < msbDoc.m_intNumPileTopElements; i++)
                    {
                        msbDoc.m_intPileTopElementNodes[i, 1] = intPileNodeNo + 1;
                        intPileNodeNo += 1;
                    }
                }

                // now we define pile cap links to connect with abutments
                int t1;
                // Link counts come from NumLinks for each abutment that has a foundation. The link
                // tables are allocated only when links exist.
                k = 0;
                t1 = 0;
                if (msbDoc.m_intMultiSpanNoShaftFoundation[k] == 0)
                {
                    t1 = NumLinks(k);
                }
                k = msbDoc.m_intNumberOfSpans;
                int t2 = 0;
                if (msbDoc.m_intMultiSpanNoShaftFoundation[k] == 0)
                {
                    t2 = NumLinks(k);
                }

                msbDoc.m_TotalPileCapLinks = t1 + t2;// count total number of links

                if (msbDoc.m_TotalPileCapLinks > 0)// initialize node arrays
                {
                    msbDoc.m_ElePileCapLink = new int[msbDoc.m_TotalPileCapLinks, 2];
                    msbDoc.m_ElePileCapLinkTag = new int[msbDoc.m_TotalPileCapLinks];
                }

                int intPileCapLinkCount = 0;
                // left pile cap links
                k = 0;
                intArrLeftAbutCounts.CopyTo(intArrPileCounts, 0);
                // PilecapLinks also receives the abutment's node count, its single-node number and
                // its element table.
                int nodeXXIndex = msbDoc.m_intNumMultiSpanLeftAbutNodes;
                int abutNodeSave = msbDoc.m_intMultiSpanLeftAbutNodeNo;
                int[,] intArrAbutElementNodes = msbDoc.m_intMultiSpanLeftAbutElementNodes;
                if (msbDoc.m_intMultiSpanNoShaftFoundation[k] == 0)
                {
                    PilecapLinks(k, ref intPileCapLinkCount, intArrPileCounts, nodeXXIndex, abutNodeSave, intArrAbutElementNodes);
                }

                // right pile cap links
                k = msbDoc.m_intNumberOfSpans;
                intArrRightAbutCounts.CopyTo(intArrPileCounts, 0);
                nodeXXIndex = msbDoc.m_intNumMultiSpanRightAbutNodes;
                abutNodeSave = msbDoc.m_intMultiSpanRightAbutNodeNo;
                intArrAbutElementNodes = msbDoc.m_intMultiSpanRightAbutElementNodes;

                if (msbDoc.m_intMultiSpanNoShaftFoundation[k] == 0)
                {
                    PilecapLinks(k, ref intPileCapLinkCount, intArrPileCounts, nodeXXIndex, abutNodeSave, intArrAbutElementNodes);
                }

                #endregion

                if (msbDoc.m_blDoubleNodesAtPileTop)
                {
                    CreatePileTopDoubleNodes();
                }

                msbDoc.SoilSpringNodeOutputPositions();
                #endregion
            }



            // Total node count in combined-table order: columns, caps, deck, deck ends and
            // abutments, then, with springs on, bent and abutment soil-spring nodes and pile-top
            // nodes.
            msbDoc.m_intNumBeamNodes = msbDoc.m_intNumMultiSpanDeckNodes + msbDoc.m_intNumMultiSpanBentcapNodes
                + msbDoc.m_intNumMultiSpanColumnNodes + edgeNodesAtLeftDeckend;
            if (msbDoc.m_blActivateSoilSprings)
            {
                msbDoc.m_intNumBeamNodes = msbDoc.m_intNumBeamNodes + msbDoc.m_intNumMultiSpanSoilSpringNodes
                    + msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes + msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes;
                if (msbDoc.m_blDoubleNodesAtPileTop)
                {
                    msbDoc.m_intNumBeamNodes = msbDoc.m_intNumBeamNodes + msbDoc.m_intNumPileTopNodes;
                }
            }

            msbDoc.m_dbBeamCoor = new double[msbDoc.m_intNumBeamNodes, 3];
            // Element count for the flattened list: column, cap, deck and edge elements, plus bent
            // and abutment pile elements when springs are on. Soil-spring elements are not part of
            // this list.
            msbDoc.m_intNumColumnEles = msbDoc.m_intNumMultiSpanDeckElements + msbDoc.m_intNumMultiSpanBentcapElements
                                                                + msbDoc.m_intNumMultiSpanColumnElements + intEdgeElements;
            if (msbDoc.m_blActivateSoilSprings)
            {
                msbDoc.m_intNumColumnEles = msbDoc.m_intNumColumnEles + msbDoc.m_intNumMultiSpanPileElements
                    + msbDoc.m_intNumMultiSpanLeftAbutPileElements + msbDoc.m_intNumMultiSpanRightAbutPileElements;

            }

            // for inelastic node and column
            msbDoc.m_intColumnEles = new int[msbDoc.m_intNumColumnEles, 2];
            #endregion


            #region "Recalculate all node coordinates with a in-horizontal-plane rotation angle to use the horizontal angle as reference"

            // align all the coordinates along the horizontal alignment
            double dbTeXXs = msbDoc.m_dbAlignmentBeginningAngle * Pi / 180; // from beginning
            // Global plan rotation angle. When the beginning data is 0, it is derived from the
            // last deck-node row (x, y) as −sign(x)·atan(y/x), or −sign(y)·90° when x is
            // essentially 0. A last node at (100, 10) gives −atan 0.1 ≈ −0.0997 rad (−5.71°). Any
            // other setting uses m_dbAlignmentBeginningAngle.
            dbTe = msbDoc.m_dbMultiSpanDeckNodeCoor[msbDoc.m_intNumMultiSpanDeckNodes - 1, 0];
            dbTs = msbDoc.m_dbMultiSpanDeckNodeCoor[msbDoc.m_intNumMultiSpanDeckNodes - 1, 1];
            if (msbDoc.m_intAlignmentBeginData == 0) // based the linear line
            {
                if (Math.Abs(dbTe) < 1e-50)
                    dbTeXXs = -Math.Sign(dbTs) * Pi / 2.0;
                else
                    dbTeXXs = -Math.Sign(dbTe) * Math.Atan(dbTs / dbTe);
            }

            //  calculate the absolute angle in beginning and record it
            msbDoc.m_dbAlignmentRotationAngle = dbTeXXs * 180 / Pi; //convert to angle


            // reference point: the first deck node
            dbFStartX = msbDoc.m_dbMultiSpanDeckNodeCoor[0, 0];
            // All rotations pivot on the first deck node.
            dbFStartY = msbDoc.m_dbMultiSpanDeckNodeCoor[0, 1];

            // data
            for (j = 0; j < msbDoc.m_intNumberOfSpans + 1; j++)
                msbDoc.m_dbMultiSpanBentBearings[j] += dbTeXXs * 180 / Pi; // xx-plane angle reference to the bridges.
            // Per-node alignment angles are shifted by the rotation in degrees, like the bearing
            // angles just above, whether or not coordinates are rotated.
            for (j = 0; j < msbDoc.m_intNumMultiSpanDeckNodes; j++)
                msbDoc.m_dbMultiSpanDeckAlignmentAngle[j] += dbTeXXs * 180 / Pi;


            #region "Rotating the Column Nodes"

            // Rotate-and-copy pass. For each group, when the horizontal alignment is on, x and y
            // are turned by the rotation angle about the first deck node. The rows are then copied
            // into m_dbBeamCoor at a running offset, and this group order fixes which global node
            // each row holds.
            int intBeamNodeOffset = 0;
            for (j = 0; j < msbDoc.m_intNumMultiSpanColumnNodes; j++)
            {
                // Column
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {
                    dbNx = msbDoc.m_dbMultiSpanColumnNodeCoor[j, 0];
                    dbNy = msbDoc.m_dbMultiSpanColumnNodeCoor[j, 1];
                    TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                    msbDoc.m_dbMultiSpanColumnNodeCoor[j, 0] = XX[0];
                    msbDoc.m_dbMultiSpanColumnNodeCoor[j, 1] = XX[1];
                }

                for (int s = 0; s < 3; s++)
                {
                    msbDoc.m_dbBeamCoor[j, s] = msbDoc.m_dbMultiSpanColumnNodeCoor[j, s];
                }
            }
            intBeamNodeOffset += msbDoc.m_intNumMultiSpanColumnNodes;
            #endregion

            #region "Rotate the Bentcap Nodes"

            // Cap rows follow the column rows, matching cap numbers that start after the column
            // nodes.
            for (j = 0; j < msbDoc.m_intNumMultiSpanBentcapNodes; j++)
            {
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {
                    dbNx = msbDoc.m_dbMultiSpanBentcapNodeCoor[j, 0];
                    dbNy = msbDoc.m_dbMultiSpanBentcapNodeCoor[j, 1];
                    TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                    msbDoc.m_dbMultiSpanBentcapNodeCoor[j, 0] = XX[0];
                    msbDoc.m_dbMultiSpanBentcapNodeCoor[j, 1] = XX[1];
                }

                for (int q = 0; q < 3; q++)
                {
                    msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbMultiSpanBentcapNodeCoor[j, q];
                }
            }
            intBeamNodeOffset += msbDoc.m_intNumMultiSpanBentcapNodes;

            #endregion

            #region "Rotate the Deck Nodes"

            // Deck rows follow the cap rows, including the bearing and hinge nodes inserted among
            // them.
            for (j = 0; j < msbDoc.m_intNumMultiSpanDeckNodes; j++)
            {
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {
                    dbNx = msbDoc.m_dbMultiSpanDeckNodeCoor[j, 0];
                    dbNy = msbDoc.m_dbMultiSpanDeckNodeCoor[j, 1];
                    TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                    msbDoc.m_dbMultiSpanDeckNodeCoor[j, 0] = XX[0];
                    msbDoc.m_dbMultiSpanDeckNodeCoor[j, 1] = XX[1];
                }
                for (int q = 0; q < 3; q++)
                {
                    msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbMultiSpanDeckNodeCoor[j, q];
                }
            }
            intBeamNodeOffset += msbDoc.m_intNumMultiSpanDeckNodes;

            #endregion


            // Deck hinge orientation after rotation
            if (intAllDeckHingeNum > 0)
            {
                // Recomputes the hinge orientation with the rotation added to each stored plan
                // angle. The factor √(1 − r²) is positive here, and the int cast truncates toward
                // zero to 8 decimals, so 0.123456789 becomes 0.12345678.
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment || msbDoc.m_blMultiSpanActivateVerticalAlignment)
                {
                    for (j = 0; j < intAllDeckHingeNum; j++)
                    {
                        l = ForbidArrDeckHinge[j] + 1;
                        dbNx = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 0];
                        dbNy = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 1];
                        dbHeight = msbDoc.m_dbMultiSpanDeckNodeCoor[l - 1, 2];
                        dbDeltaNodeX = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 0];
                        dbDeltaNodeY = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 1];
                        dbDeltaNodeZ = msbDoc.m_dbMultiSpanDeckNodeCoor[l, 2];
                        dbHingeLength = Math.Sqrt((dbNx - dbDeltaNodeX) * (dbNx - dbDeltaNodeX) +
                                                (dbNy - dbDeltaNodeY) * (dbNy - dbDeltaNodeY) +
                                                (dbHeight - dbDeltaNodeZ) * (dbHeight - dbDeltaNodeZ));
                        dbDeltay = ForbidArrHingeWidth[j];
                        dbCosBtwCables = Math.Cos(dbDeltay + dbTeXXs);
                        dbSinBtwCables = Math.Sin(dbDeltay + dbTeXXs);
                        dbRx = (dbDeltaNodeZ - dbHeight) / dbHingeLength;
                        if (Math.Abs(dbRx) < 1e-50)
                            dbRxSinCos = Math.Sqrt(1 - dbRx * dbRx);
                        else
                            dbRxSinCos = Math.Sqrt(1 - dbRx * dbRx);

                        dbCosBtwCables = dbCosBtwCables * dbRxSinCos;
                        dbSinBtwCables = dbSinBtwCables * dbRxSinCos;
                        msbDoc.m_dbMultiSpanDeckHingeOrientation[j, 0] = (int)(dbCosBtwCables * dbRoundFactor) / dbRoundFactor;
                        msbDoc.m_dbMultiSpanDeckHingeOrientation[j, 1] = (int)(dbSinBtwCables * dbRoundFactor) / dbRoundFactor;
                        msbDoc.m_dbMultiSpanDeckHingeOrientation[j, 2] = (int)((dbDeltaNodeZ - dbHeight) / dbHingeLength * dbRoundFactor) / dbRoundFactor;
                        msbDoc.m_dbMultiSpanDeckHingeOrientation[j, 3] = (int)(Math.Cos(dbDeltay + Pi / 2 + dbTeXXs) * dbRoundFactor) / dbRoundFactor;
                        msbDoc.m_dbMultiSpanDeckHingeOrientation[j, 4] = (int)(Math.Sin(dbDeltay + Pi / 2 + dbTeXXs) * dbRoundFactor) / dbRoundFactor;
                        msbDoc.m_dbMultiSpanDeckHingeOrientation[j, 5] = 0;
                    }
                }
            }



            #region "Abutments, Springs and Pile Nodes"

            #region "Left and right springs"

            // The deck-end, abutment, soil-spring and pile-top groups follow, in the same order as
            // their numbers.
            for (j = 0; j < msbDoc.m_intNumMultiSpanLeftDeckendNodes; j++)
            {
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {
                    dbNx = msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[j, 0];
                    dbNy = msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[j, 1];
                    TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                    msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[j, 0] = XX[0];
                    msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[j, 1] = XX[1];
                }
                for (int q = 0; q < 3; q++)
                {
                    msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbMultiSpanLeftDeckendNodeCoor[j, q];
                }
            }
            intBeamNodeOffset += msbDoc.m_intNumMultiSpanLeftDeckendNodes;
            for (j = 0; j < msbDoc.m_intNumMultiSpanRightDeckendNodes; j++)
            {
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {
                    dbNx = msbDoc.m_dbMultiSpanRightDeckendNodeCoor[j, 0];
                    dbNy = msbDoc.m_dbMultiSpanRightDeckendNodeCoor[j, 1];
                    TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                    msbDoc.m_dbMultiSpanRightDeckendNodeCoor[j, 0] = XX[0];
                    msbDoc.m_dbMultiSpanRightDeckendNodeCoor[j, 1] = XX[1];
                }
                for (int q = 0; q < 3; q++)
                {
                    msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbMultiSpanRightDeckendNodeCoor[j, q];
                }
            }
            intBeamNodeOffset += msbDoc.m_intNumMultiSpanRightDeckendNodes;

            for (j = 0; j < msbDoc.m_intNumMultiSpanLeftAbutNodes; j++)
            {
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {
                    dbNx = msbDoc.m_dbMultiSpanLeftAbutNodeCoor[j, 0];
                    dbNy = msbDoc.m_dbMultiSpanLeftAbutNodeCoor[j, 1];
                    TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                    msbDoc.m_dbMultiSpanLeftAbutNodeCoor[j, 0] = XX[0];
                    msbDoc.m_dbMultiSpanLeftAbutNodeCoor[j, 1] = XX[1];
                }
                for (int q = 0; q < 3; q++)
                {
                    msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbMultiSpanLeftAbutNodeCoor[j, q];
                }
            }
            intBeamNodeOffset += msbDoc.m_intNumMultiSpanLeftAbutNodes;
            for (j = 0; j < msbDoc.m_intNumMultiSpanRightAbutNodes; j++)
            {
                if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                {
                    dbNx = msbDoc.m_dbMultiSpanRightAbutNodeCoor[j, 0];
                    dbNy = msbDoc.m_dbMultiSpanRightAbutNodeCoor[j, 1];
                    TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                    msbDoc.m_dbMultiSpanRightAbutNodeCoor[j, 0] = XX[0];
                    msbDoc.m_dbMultiSpanRightAbutNodeCoor[j, 1] = XX[1];
                }
                for (int q = 0; q < 3; q++)
                {
                    msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbMultiSpanRightAbutNodeCoor[j, q];
                }
            }
            intBeamNodeOffset += msbDoc.m_intNumMultiSpanRightAbutNodes;
            #endregion

            #region "Pile and soil springs & Bent support springs"
            // Bent soil-spring rows come first, then the left and right abutment springs, and then
            // the pile tops.
            if (msbDoc.m_blActivateSoilSprings)
            {

                //bent supports
                for (j = 0; j < msbDoc.m_intNumMultiSpanSoilSpringNodes; j++)
                {
                    if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                    {
                        dbNx = msbDoc.m_dbMultiSpanSoilSpringCoor[j, 0];
                        dbNy = msbDoc.m_dbMultiSpanSoilSpringCoor[j, 1];
                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                        msbDoc.m_dbMultiSpanSoilSpringCoor[j, 0] = XX[0];
                        msbDoc.m_dbMultiSpanSoilSpringCoor[j, 1] = XX[1];
                    }
                    for (int q = 0; q < 3; q++)
                    {
                        msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbMultiSpanSoilSpringCoor[j, q];
                    }
                }
                intBeamNodeOffset += msbDoc.m_intNumMultiSpanSoilSpringNodes;

                //abutments
                for (j = 0; j < msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes; j++)
                {
                    if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                    {
                        dbNx = msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor[j, 0];
                        dbNy = msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor[j, 1];
                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                        msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor[j, 0] = XX[0];
                        msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor[j, 1] = XX[1];
                    }
                    for (int q = 0; q < 3; q++)
                    {
                        msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbMultiSpanLeftAbutSoilSpringCoor[j, q];
                    }
                }

                intBeamNodeOffset += msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes;
                for (j = 0; j < msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes; j++)
                {
                    if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                    {
                        dbNx = msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor[j, 0];
                        dbNy = msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor[j, 1];
                        TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                        msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor[j, 0] = XX[0];
                        msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor[j, 1] = XX[1];
                    }
                    for (int q = 0; q < 3; q++)
                    {
                        msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbMultiSpanRightAbutSoilSpringCoor[j, q];
                    }
                }
                intBeamNodeOffset += msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes;

                if (msbDoc.m_blDoubleNodesAtPileTop)
                {
                    for (j = 0; j < msbDoc.m_intNumPileTopNodes; j++)
                    {
                        if (msbDoc.m_blMultiSpanActivateHorizontalAlignment)
                        {
                            dbNx = msbDoc.m_dbPileTopNodeCoor[j, 0];
                            dbNy = msbDoc.m_dbPileTopNodeCoor[j, 1];
                            TangentRotate(dbFStartX, dbFStartY, dbNx, dbNy, dbTeXXs, XX);
                            msbDoc.m_dbPileTopNodeCoor[j, 0] = XX[0];
                            msbDoc.m_dbPileTopNodeCoor[j, 1] = XX[1];
                        }
                        for (int q = 0; q < 3; q++)
                        {
                            msbDoc.m_dbBeamCoor[j + intBeamNodeOffset, q] = msbDoc.m_dbPileTopNodeCoor[j, q];
                        }
                    }
                    intBeamNodeOffset += msbDoc.m_intNumPileTopNodes;
                }
            }

            #endregion

            #endregion
            #endregion
            #endregion

            #region "Output Column connectivity"
            // Flattens element connectivity into m_intColumnEles, turning 1-based node numbers
            // into 0-based rows of m_dbBeamCoor. The order is column, cap, deck, left and right
            // deck end, then the pile groups when springs are on, then the left and right abutment
            // elements; jj is the running row offset.
            int jj = 0;

            for (j = 0; j < msbDoc.m_intNumMultiSpanColumnElements; j++)
            {
                for (int q = 0; q < 2; q++)
                {
                    msbDoc.m_intColumnEles[j, q] = msbDoc.m_intMultiSpanColumnElementNodes[j, q] - 1;
                }
            }

            jj += msbDoc.m_intNumMultiSpanColumnElements;
            //Bentcap
            for (j = 0; j < msbDoc.m_intNumMultiSpanBentcapElements; j++)
            {
                for (int q = 0; q < 2; q++)
                {
                    msbDoc.m_intColumnEles[jj + j, q] = msbDoc.m_intMultiSpanBentcapElementNodes[j, q] - 1;
                }
            }
            jj += msbDoc.m_intNumMultiSpanBentcapElements;

            //Deck
            for (j = 0; j < msbDoc.m_intNumMultiSpanDeckElements; j++)
            {
                for (int q = 0; q < 2; q++)
                {
                    msbDoc.m_intColumnEles[jj + j, q] = msbDoc.m_intMultiSpanDeckElementNodes[j, q] - 1;
                }
            }
            jj += msbDoc.m_intNumMultiSpanDeckElements;

            //Left and right deck end springs
            for (j = 0; j < msbDoc.m_intNumMultiSpanLeftDeckendElements; j++)
            {
                for (int q = 0; q < 2; q++)
                {
                    msbDoc.m_intColumnEles[jj + j, q] = msbDoc.m_intMultiSpanLeftDeckendElementNodes[j, q] - 1;
                }
            }
            jj += msbDoc.m_intNumMultiSpanLeftDeckendElements;
            for (j = 0; j < msbDoc.m_intNumMultiSpanRightDeckendElements; j++)
            {
                for (int q = 0; q < 2; q++)
                {
                    msbDoc.m_intColumnEles[jj + j, q] = msbDoc.m_intMultiSpanRightDeckendElementNodes[j, q] - 1;
                }
            }
            jj += msbDoc.m_intNumMultiSpanRightDeckendElements;


            //Pile elements and bent/abut soil spring elements
            if (msbDoc.m_blActivateSoilSprings)
            {
                //Pile element        
                for (j = 0; j < msbDoc.m_intNumMultiSpanPileElements; j++)
                {
                    for (int q = 0; q < 2; q++)
                    {
                        msbDoc.m_intColumnEles[jj + j, q] = msbDoc.m_intMultiSpanPileElementNodes[j, q] - 1;
                    }
                }
                jj += msbDoc.m_intNumMultiSpanPileElements;



                for (j = 0; j < msbDoc.m_intNumMultiSpanLeftAbutPileElements; j++)
                {
                    for (int q = 0; q < 2; q++)
                    {
                        msbDoc.m_intColumnEles[jj + j, q] = msbDoc.m_intMultiSpanLeftAbutPileElementNodes[j, q] - 1;
                    }
                }

                jj += msbDoc.m_intNumMultiSpanLeftAbutPileElements;
                for (j = 0; j < msbDoc.m_intNumMultiSpanRightAbutPileElements; j++)
                {
                    for (int q = 0; q < 2; q++)
                    {
                        msbDoc.m_intColumnEles[jj + j, q] = msbDoc.m_intMultiSpanRightAbutPileElementNodes[j, q] - 1;
                    }
                }
                jj += msbDoc.m_intNumMultiSpanRightAbutPileElements;


            }
            for (j = 0; j < msbDoc.m_intNumMultiSpanLeftAbutElements; j++)
            {
                for (int q = 0; q < 2; q++)
                {
                    msbDoc.m_intColumnEles[jj + j, q] = msbDoc.m_intMultiSpanLeftAbutElementNodes[j, q] - 1;
                }
            }
            jj += msbDoc.m_intNumMultiSpanLeftAbutElements;
            for (j = 0; j < msbDoc.m_intNumMultiSpanRightAbutElements; j++)
            {
                for (int q = 0; q < 2; q++)
                {
                    msbDoc.m_intColumnEles[jj + j, q] = msbDoc.m_intMultiSpanRightAbutElementNodes[j, q] - 1;
                }
            }
            jj += msbDoc.m_intNumMultiSpanRightAbutElements;

            #endregion

            #region "Output Joint connectivity"
            // The node and element totals repeat the counts used for the combined tables.
            msbDoc.m_intNumMultiSpanNodes = msbDoc.m_intNumMultiSpanDeckNodes + msbDoc.m_intNumMultiSpanBentcapNodes
                + msbDoc.m_intNumMultiSpanColumnNodes + edgeNodesAtLeftDeckend;
            msbDoc.m_intNumMultiSpanElements = msbDoc.m_intNumMultiSpanColumnElements + msbDoc.m_intNumMultiSpanBentcapElements
                                               + msbDoc.m_intNumMultiSpanDeckElements + intEdgeElements;
            if (msbDoc.m_blActivateSoilSprings)
            {
                msbDoc.m_intNumMultiSpanNodes = msbDoc.m_intNumMultiSpanNodes + msbDoc.m_intNumMultiSpanSoilSpringNodes
                    + msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes + msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes;

                if (msbDoc.m_blDoubleNodesAtPileTop)
                {
                    msbDoc.m_intNumMultiSpanNodes = msbDoc.m_intNumMultiSpanNodes + msbDoc.m_intNumPileTopNodes;
                }

                msbDoc.m_intNumMultiSpanElements = msbDoc.m_intNumMultiSpanElements + msbDoc.m_intNumMultiSpanPileElements
                                                   + msbDoc.m_intNumMultiSpanLeftAbutPileElements + msbDoc.m_intNumMultiSpanRightAbutPileElements;


                // Bent soil-spring setup runs after all pile numbers and coordinates exist.
                CreateBentPileFoundationSoilSprings();
            }
            #endregion

            #region "Calculate parameters"

            //initialize previous column height
            msbDoc.m_dbColumnHeight = msbDoc.m_dbMultiSpanColumnHeights[0];
            // m_dbColumnHeight, used as scratch above, ends as the tallest entry of
            // m_dbMultiSpanColumnHeights over the bents.
            for (i = 1; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                if (msbDoc.m_dbColumnHeight < msbDoc.m_dbMultiSpanColumnHeights[i])
                    msbDoc.m_dbColumnHeight = msbDoc.m_dbMultiSpanColumnHeights[i];
            }

            // Deck-end node: the single right deck-end node, or otherwise the end of the last deck
            // element.
            int intDeckEndNode = 0;
            if (msbDoc.m_intNumMultiSpanRightDeckendNodes == 1)
                intDeckEndNode = msbDoc.m_intMultiSpanRightDeckendNodeNo;
            else
            {
                intDeckEndNode = msbDoc.m_intMultiSpanDeckElementNodes[msbDoc.m_intNumMultiSpanDeckElements - 1, 1];
            }
            // Location n + 1 puts the pushover load, or below the gravity mass, on the deck end.
            if (msbDoc.m_intPushoverLocation == msbDoc.m_intNumberOfSpans + 1)
            {
                msbDoc.m_intPointLoadNode = intDeckEndNode;
            }
            if (msbDoc.m_intGravityNodalMassLocation == msbDoc.m_intNumberOfSpans + 1)
            {
                msbDoc.m_intDeckGravityNodalMassNode = intDeckEndNode;
            }

            // A gravity mass on the first or last deck node moves to the start node of the middle
            // element of that side's abutment chain, or to the single left abutment node. With
            // four abutment elements, that is element 2.
            if (msbDoc.m_intDeckGravityNodalMassNode == msbDoc.m_intMultiSpanDeckElementNodes[0, 0])
            {
                if (msbDoc.m_intNumMultiSpanLeftAbutElements > 0)
                    msbDoc.m_intDeckGravityNodalMassNode = msbDoc.m_intMultiSpanLeftAbutElementNodes[msbDoc.m_intNumMultiSpanLeftAbutElements / 2, 0];
                else
                    msbDoc.m_intDeckGravityNodalMassNode = msbDoc.m_intMultiSpanLeftAbutNodeNo;
            }

            if (msbDoc.m_intDeckGravityNodalMassNode == msbDoc.m_intMultiSpanDeckElementNodes[msbDoc.m_intNumMultiSpanDeckElements - 1, 1])
            {
                msbDoc.m_intDeckGravityNodalMassNode = msbDoc.m_intMultiSpanRightAbutElementNodes[msbDoc.m_intNumMultiSpanRightAbutElements / 2, 0];
            }

            //Recalculate element section number
            msbDoc.CalculateColumnElementSectionNo();
            #endregion

            // Success: every mesh table on msbDoc now describes the new mesh.
            return true;
        }


    }
}
