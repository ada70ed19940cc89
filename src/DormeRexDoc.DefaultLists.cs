/*
 * Fills the document's default lists for decks, bentcaps, cross sections, foundation matrices,
 * multilinear materials, pile caps, pile foundations and q-z soil springs, and builds the span and
 * bent section layout from them. It also computes soil spring model values and lays out soil
 * spring outputs and time-history inputs per foundation, pile and spring node. Support n counts
 * piles as the X by Y pile grid at the two ends (n = 0 and n = m_intNumberOfSpans) and as column
 * counts at interior bents, and three methods repeat this rule.
 * InitSoilSpringTimeHistoryInputLayoutData must run before
 * SoilSpringNodeTimeHistoryInputFunctionNames, which reads the layouts it builds.
 */
using System;

namespace DormeRex
{
    public partial class DormeRexDoc
    {
        /// <summary>
        /// Rebuilds one SPANSECTIONS per span and one BENTSECTIONS per interior bent, each with
        /// default columns. Element 0 of m_lstDecks, m_lstBentcaps, m_lstSections,
        /// m_lstFoundationMatrices and m_lstTimeHistoryFunctions-independent lists is read, so the
        /// deck, bentcap, section and foundation matrix lists need at least one entry before this
        /// runs. m_dbMultiSpanColumnHeights needs an entry for each interior bent.
        /// </summary>
        public void InitAdditionalVariables()
        {
            // Pile cap, pile foundation and q-z spring defaults are sized from m_intNumberOfSpans,
            // so that count must be set before this call.
            DefaultPilecap();
            DefaultPileFoundation();
            DefaultQzSoilSprings();

            // Both lists are emptied so they end up with exactly m_intNumberOfSpans and
            // m_intNumberOfSpans - 1 entries.
            m_lstSpanSections.Clear();
            m_lstBentSections.Clear();

            // Every span gets the first deck's name as its section.
            for (int i = 0; i < m_intNumberOfSpans; i++)
            {
                m_lstSpanSections.Add(new SPANSECTIONS
                {
                    DeckSection = m_lstDecks[0].m_strName
                });

                // Bents sit between spans, so the last span adds no bent. With 3 spans, bents are
                // added for i = 0 and 1, and bent i matches m_lstBentSections[i].
                if (i < m_intNumberOfSpans - 1)
                {
                    m_lstBentSections.Add(new BENTSECTIONS
                    {
                        BentcapSection = m_lstBentcaps[0].m_strName
                    });

                    // Empties the new bent's column list, so it ends up holding exactly
                    // m_intNumberOfColumns entries.
                    m_lstBentSections[i].lstColumnSections.Clear();

                    for (int j = 0; j < m_intNumberOfColumns; j++)
                    {
                        // Columns are centred about zero at equal spacing. For 3 columns at
                        // spacing 10 the offsets are -10, 0 and 10. For 2 columns they are -5 and
                        // 5. Each column takes its bent's height and the first section, bentcap
                        // and foundation matrix names.
                        m_lstBentSections[i].lstColumnSections.Add(new COLUMNSECTIONS
                        {
                            ColumnOffset = -m_dbColumnSpacing * (m_intNumberOfColumns-1) / 2 + j * m_dbColumnSpacing,
                            ColumnHeight = m_dbMultiSpanColumnHeights[i],
                            ColumnSection = m_lstSections[0].m_strName,
                            ColumnConnection = 2,
                            ShaftHeight = 50,
                            ShaftSection = m_lstSections[0].m_strName,
                            FoundationMatrix = m_lstFoundationMatrices[0].m_strName,
                            BaseOffset = 00,
                            ColumnTopRigidLinkHeight = 3
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Computes soil capacity Fult = beta * H^2.5 / (1 + xee * H), initial stiffness K50 = psi
        /// * H + mu and displacement ymax = kappa * H, with H in feet. For example, beta = 1, H = 4
        /// and xee = 0.5 give Fult = 32 / 3, about 10.67. The incoming values of Fult, K50 and ymax
        /// are ignored and overwritten. Unit types other than SI and AASHTO get the raw results
        /// without conversion.
        /// </summary>
        public void CalculateSHFDModel(double H, double beta, double xee, double psi, double mu, double kappa, ref double Fult, ref double K50, ref double ymax)
        {
            //Note - this function converts from User Unit to the units that the internal workings of the initial stiffness ideal model needs
            //SI Units: kN, m

            //Convert to kip, ft
            if (m_intUnit == unittype.SI)
            {
                // H is passed by value, so this conversion changes only the local copy and not the
                // caller's value.
                H = H * mToft; //Now H and Fult are in kip, ft
            }

            //Fult being capacity of soil material
            Fult = beta * Math.Pow(H, 2.5) / (1 + xee * H);//in kip

            //K50 is initial stiffness
            K50 = psi * H + mu;

            //Corresponing displacement of K50 loadings
            ymax = kappa * H;

            //Two cases of conversion
            if (m_intUnit == unittype.AASHTO)
            {
                // Only ymax is rescaled for AASHTO, by 12. Fult and K50 keep the values from the
                // formulas.
                ymax = ymax * 12;
            }
            else if (m_intUnit == unittype.SI)
            {
                // All three results are converted back for SI, with K50 using the ratio of two
                // named conversion factors.
                Fult = Fult * kip_ftTokN_m; //Now Fult is in kN
                K50 = K50 * (kip_inTokN_m / ftTom);
                ymax = ymax * ftTom;
            }
        }

        /// <summary>
        /// Fills three arrays with one entry per pile across all supports: the first spring node
        /// index, the first spring element index, and the support index n for that pile. The arrays
        /// are sized by the pile total, so the first counting loop and the assigning loop must use
        /// the same per-support rule.
        /// </summary>
        public void SoilSpringNodeOutputPositions()
        {
            //Find the total number of lines of output spring displacement and force
            int q = 0;
            double[] zArr = new double[1];

            int n;
            n = 0;
            // NoZ[n] holds the number of spring depths at support n and stays 0 for supports where
            // m_intMultiSpanNoShaftFoundation[n] is nonzero.
            int[] NoZ = new int[m_intNumberOfSpans + 1];

            for (n = 0; n <= m_intNumberOfSpans; n++)
            {
                NoZ[n] = 0;

                // Only supports with m_intMultiSpanNoShaftFoundation[n] == 0 have spring nodes
                // counted. The others keep NoZ[n] = 0 and add no nodes.
                if (m_intMultiSpanNoShaftFoundation[n] == 0)
                {
                    // The q set through ref by ConvertStringToNumbers is taken as the depth count
                    // for this support.
                    ConvertStringToNumbers(m_strArrSoilSpringDepths[n], 1, ref q, ref zArr);
                    NoZ[n] = q;
                }
            }

            //Number of foundations, each has same number of piles
            int tempInt = 1;
            // This sums piles and columns over all supports, not pile groups, and it sizes the
            // three output arrays.
            int NumFoundations = 0;

            n = 0;
            for (n = 0; n <= m_intNumberOfSpans; n++)
            {
                // End supports count the cells of their X by Y pile grid. Interior support n reads
                // bent n - 1, because bents are indexed from the first interior support.
                if (n == 0 || n == m_intNumberOfSpans)
                {
                    tempInt = m_intMultiSpanNumOfPilesX[n] * m_intMultiSpanNumOfPilesY[n];
                }
                else
                {
                    tempInt = m_intNumberOfColumns;
                    // When m_intUniformColumnLayout is nonzero, the bent's own column list count
                    // replaces the global column number.
                    if (m_intUniformColumnLayout != 0)
                    {
                        tempInt = m_lstBentSections[n-1].lstColumnSections.Count;
                    }
                }
                // Example: 2 spans with 2x3 pile grids at both ends and one bent of 2 columns
                // gives 6 + 2 + 6 = 14 entries.
                NumFoundations += tempInt;
            }          

            int foundationNo = 0;
            // Running totals of spring nodes and elements over all piles seen so far, and the
            // start values for the next pile.
            int Ncount = 0, Ecount = 0;
            int pileNo = 0;

            //Arrays save the root position of a pile group foundation
            m_intSoilSpringNodeOutputPositions = new int[NumFoundations];
            m_intSoilSpringEleOutputPositions = new int[NumFoundations];
            m_intSoilSpringPileNoToBentNo = new int[NumFoundations];

            n = 0;
            // This loop repeats the counting rule above. If the two loops differed, pileNo would
            // overrun or underfill the arrays.
            for (n = 0; n <= m_intNumberOfSpans; n++)
            {
                if (n == 0 || n == m_intNumberOfSpans)
                {
                    tempInt = m_intMultiSpanNumOfPilesX[n] * m_intMultiSpanNumOfPilesY[n];
                }
                else
                {
                    tempInt = m_intNumberOfColumns;
                    if (m_intUniformColumnLayout != 0)
                    {
                        tempInt = m_lstBentSections[n - 1].lstColumnSections.Count;
                    }
                }

                foundationNo = 0;

                while (foundationNo < tempInt)
                {
                    // The pile's first node and element indices are the totals before this pile's
                    // own springs are added.
                    m_intSoilSpringNodeOutputPositions[pileNo] = Ncount;
                    m_intSoilSpringEleOutputPositions[pileNo] = Ecount;
                    m_intSoilSpringPileNoToBentNo[pileNo] = n;
                    pileNo += 1;

                    // A pile with NoZ nodes along its depth has NoZ - 1 elements between them.
                    // With NoZ = 5, pile k starts at node 5k and element 4k. Piles at supports
                    // with NoZ = 0 share the current totals and do not advance them.
                    if (NoZ[n] > 0)
                    {
                        Ncount += NoZ[n];
                        Ecount += NoZ[n] - 1;
                    }
                    foundationNo += 1;
                }
            }
        }

        /// <summary>
        /// Rebuilds four time-history input layouts, indexed by layout type 0 to 3. Each holds the
        /// function names in the order SoilSpringNodeTimeHistoryInputFunctionNames reads them.
        /// Layout 0 has one entry, layout 1 has one per support, layout 2 has one per support and
        /// depth, and layout 3 has one per support, pile and depth. At least one entry in
        /// m_lstTimeHistoryFunctions is needed.
        /// </summary>
        public void InitSoilSpringTimeHistoryInputLayoutData()
        {
            int i = 0;
            int j = 0;

            m_lstSoilSpringTimeHistoryInputLayout.Clear();

            // Four empty layouts are created, so the layout type can index
            // m_lstSoilSpringTimeHistoryInputLayout directly.
            for (i = 0; i < 4; i++)
                m_lstSoilSpringTimeHistoryInputLayout.Add(new SOILSPRINGTIMEHISTORYINPUTLAYOUT());

            //A single time history to all nodes
            m_lstSoilSpringTimeHistoryInputLayout[0].lstSoilSpringTimeHistoryInput.Add(new SOILSPRINGTIMEHISTORYINPUT
            {
                m_strName = m_lstTimeHistoryFunctions[0].m_strName
            });

            //A time history for each foundation nodes
            for (i = 0; i < m_intNumberOfSpans + 1; i++)
            {
                int func_temp = 0;

                // Support 0 defaults to the second function when more than one exists. Every other
                // support uses the first. The same choice is repeated for layouts 2 and 3.
                if (i == 0 && m_lstTimeHistoryFunctions.Count > 1)
                {
                    func_temp = 1;
                }
                m_lstSoilSpringTimeHistoryInputLayout[1].lstSoilSpringTimeHistoryInput.Add(new SOILSPRINGTIMEHISTORYINPUT
                {
                    m_strName = m_lstTimeHistoryFunctions[func_temp].m_strName
                });
            }

            ///Input layout 2
            //A time history for one single pile
            int q = 0;
            double[] zArr = new double[1];

            // Every support's depth string is parsed here, giving NoZ[i] depth entries per support
            // for layouts 2 and 3.
            int[] NoZ = new int[m_intNumberOfSpans + 1];

            for (i = 0; i <= m_intNumberOfSpans; i++)
            {
                ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref q, ref zArr);
                NoZ[i] = q;
            }

            //First those for the pile cap
            for (i = 0; i < m_intNumberOfSpans + 1; i++)
            {
                int func_temp = 0;

                if (i == 0 && m_lstTimeHistoryFunctions.Count > 1)
                {
                    func_temp = 1;
                }

                // Layout 2 is grouped by support and then by depth index j, with one name per
                // depth that all piles of that support share.
                for (j = 0; j < NoZ[i]; j++)
                {
                    m_lstSoilSpringTimeHistoryInputLayout[2].lstSoilSpringTimeHistoryInput.Add(new SOILSPRINGTIMEHISTORYINPUT
                    {
                        m_strName = m_lstTimeHistoryFunctions[func_temp].m_strName
                    });
                }
            }
            
            ///Input layout 3
            //A time history for each piles
            int tempInt = m_intNumberOfColumns;
            
            // Layout 3 uses the same per-support pile rule as SoilSpringNodeOutputPositions: the
            // pile grid at the ends and the column count at interior bents.
            for (i = 0; i < m_intNumberOfSpans + 1; i++)
            {
                if (i == 0 || i == m_intNumberOfSpans)
                {
                    tempInt = m_intMultiSpanNumOfPilesX[i] * m_intMultiSpanNumOfPilesY[i];
                }
                else
                {
                    tempInt = m_intNumberOfColumns;
                    if (m_intUniformColumnLayout != 0)
                    {
                        tempInt = m_lstBentSections[i-1].lstColumnSections.Count;
                    }
                }

                int func_temp = 0;

                if (i == 0 && m_lstTimeHistoryFunctions.Count > 1)
                {
                    func_temp = 1;
                }
                
                // Entries are added support by support, then pile by pile, then depth by depth.
                // The reader walks the layout 3 list in this same order.
                for (int pile = 0; pile < tempInt; pile++)
                {
                    for (j = 0; j < NoZ[i]; j++)
                    {
                        m_lstSoilSpringTimeHistoryInputLayout[3].lstSoilSpringTimeHistoryInput.Add(new SOILSPRINGTIMEHISTORYINPUT
                        {
                            m_strName = m_lstTimeHistoryFunctions[func_temp].m_strName
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Builds a jagged array with one [pile, depth] grid per support and fills it from the
        /// layout selected by m_intSoilSpringTimeHistoryInputLayoutType. It then flattens the grids
        /// into m_strSoilSpringNodeTimeHistoryInputFunctionNames1D. The layouts must already exist
        /// and have the entry counts InitSoilSpringTimeHistoryInputLayoutData gives them, or the
        /// indexing below runs past a list.
        /// </summary>
        public void SoilSpringNodeTimeHistoryInputFunctionNames()
        {
            int q = 0;
            double[] zArr = new double[1];

            int n;
            n = 0;
            int[] NoZ = new int[m_intNumberOfSpans + 1];

            for (n = 0; n <= m_intNumberOfSpans; n++)
            {
                ConvertStringToNumbers(m_strArrSoilSpringDepths[n], 1, ref q, ref zArr);
                NoZ[n] = q;
            }

            //Number of foundations, each has same number of piles
            int tempInt = 1;
            // Outer index is the support, from 0 to m_intNumberOfSpans.
            m_strSoilSpringNodeTimeHistoryInputFunctionNames = new string[m_intNumberOfSpans + 1][,];

            int totalNumPile = 0;

            n = 0;
            for (n = 0; n <= m_intNumberOfSpans; n++)
            {
                // This call sets q to this support's depth count, which becomes the grid's second
                // dimension.
                ConvertStringToNumbers(m_strArrSoilSpringDepths[n], 1, ref q, ref zArr);

                if (n == 0 || n == m_intNumberOfSpans)
                {
                    tempInt = m_intMultiSpanNumOfPilesX[n] * m_intMultiSpanNumOfPilesY[n];
                }
                else
                {
                    tempInt = m_intNumberOfColumns;
                    if (m_intUniformColumnLayout != 0)
                    {
                        tempInt = m_lstBentSections[n-1].lstColumnSections.Count;
                    }
                }
                // Grid for support n: tempInt piles by q depth nodes.
                m_strSoilSpringNodeTimeHistoryInputFunctionNames[n] = new String[tempInt, q];
                // Running total of all grid cells, and so the length of the flat array.
                totalNumPile += tempInt * q;
            }

            m_strSoilSpringNodeTimeHistoryInputFunctionNames1D = new string[totalNumPile];

            int count = 0;

            //Assign Values in Time history input functions based on layout selected

            //Acceleration time history starts from bottom to top
            if (m_intSoilSpringTimeHistoryInputLayoutType == 3)
            {
                // Layout 3 has one name per cell, consumed in order across support, pile and
                // depth. Entry k fills the k-th cell in that walk.
                count = 0;
                //Pile per layers
                for (int row = 0; row < m_strSoilSpringNodeTimeHistoryInputFunctionNames.GetLength(0); row++)
                {
                    //Number of piles per layers
                    for (int row1 = 0; row1 < m_strSoilSpringNodeTimeHistoryInputFunctionNames[row].GetLength(0); row1++)
                    {
                        //Nodes per piles
                        for (int row2 = 0; row2 < m_strSoilSpringNodeTimeHistoryInputFunctionNames[row].GetLength(1); row2++)
                        {
                            string tempstring = m_lstSoilSpringTimeHistoryInputLayout[m_intSoilSpringTimeHistoryInputLayoutType]
                                                .lstSoilSpringTimeHistoryInput[count].m_strName;
                            m_strSoilSpringNodeTimeHistoryInputFunctionNames[row][row1, row2] = tempstring;
                            count += 1;
                        }
                    }
                }
            }
            else if (m_intSoilSpringTimeHistoryInputLayoutType == 2)
            {
                // Starts at -1 because count is advanced before use. It then moves once per
                // (support, depth) pair, giving 0 for the first pair.
                count = -1;
                //Nodes per layers
                for (int row2 = 0; row2 < m_strSoilSpringNodeTimeHistoryInputFunctionNames.GetLength(0); row2++)
                {
                    //Pile per layers
                    for (int row = 0; row < m_strSoilSpringNodeTimeHistoryInputFunctionNames[row2].GetLength(1); row++)
                    {
                        //Number of piles per layers
                        count += 1;
                        // All piles of a support take the same name at a given depth, which
                        // matches layout 2's one entry per support and depth.
                        for (int row1 = 0; row1 < m_strSoilSpringNodeTimeHistoryInputFunctionNames[row2].GetLength(0); row1++)
                        {
                            string tempstring = m_lstSoilSpringTimeHistoryInputLayout[m_intSoilSpringTimeHistoryInputLayoutType]
                                                .lstSoilSpringTimeHistoryInput[count].m_strName;
                            m_strSoilSpringNodeTimeHistoryInputFunctionNames[row2][row1, row] = tempstring;
                        }
                    }
                }
            }
            else
            {
                // Layouts 0 and 1 are driven by the layout's entry count: one pass for layout 0,
                // and one pass per support for layout 1.
                for (count = 0; count < m_lstSoilSpringTimeHistoryInputLayout[m_intSoilSpringTimeHistoryInputLayoutType]
                                        .lstSoilSpringTimeHistoryInput.Count; count++)
                {
                    string tempstring = m_lstSoilSpringTimeHistoryInputLayout[m_intSoilSpringTimeHistoryInputLayoutType]
                                        .lstSoilSpringTimeHistoryInput[count].m_strName;

                    //A foundation per layer
                    if (m_intSoilSpringTimeHistoryInputLayoutType == 1)
                    {
                        //Nodes from bottom to top
                        for (int row = 0; row < m_strSoilSpringNodeTimeHistoryInputFunctionNames[count].GetLength(0); row++)
                        {
                            //Piles
                            for (int row1 = 0; row1 < m_strSoilSpringNodeTimeHistoryInputFunctionNames[count].GetLength(1); row1++)
                            {
                                // In layout 1, entry count names support count, and every pile and
                                // depth cell of that support gets it.
                                m_strSoilSpringNodeTimeHistoryInputFunctionNames[count][row, row1] = tempstring;
                            }
                        }
                    }
                    //Rest are one function for all
                    else if (m_intSoilSpringTimeHistoryInputLayoutType == 0)
                    {
                        //FoundationNo
                        for (int row2 = 0; row2 < m_strSoilSpringNodeTimeHistoryInputFunctionNames.GetLength(0); row2++)
                        {
                            //number of piles in the layout
                            for (int row = 0; row < m_strSoilSpringNodeTimeHistoryInputFunctionNames[row2].GetLength(0); row++)
                            {
                                //Number of nodes
                                for (int row1 = 0; row1 < m_strSoilSpringNodeTimeHistoryInputFunctionNames[row2].GetLength(1); row1++)
                                {
                                    // In layout 0, the single entry is written into every cell of
                                    // every support.
                                    m_strSoilSpringNodeTimeHistoryInputFunctionNames[row2][row, row1] = tempstring;
                                }
                            }
                        }
                    }
                }
            }

            // Flattens support by support and pile by pile. Within each pile, the depth index is
            // read from last to first.
            count = 0;
            for (int row = 0; row < m_strSoilSpringNodeTimeHistoryInputFunctionNames.GetLength(0); row++)
            {
                for (int row2 = 0; row2 < m_strSoilSpringNodeTimeHistoryInputFunctionNames[row].GetLength(0); row2++)
                {
                    // row1 holds the depth count and i2 counts up from 0. With 3 depths, cells 2,
                    // 1 and 0 are copied in that order.
                    for (int row1 = m_strSoilSpringNodeTimeHistoryInputFunctionNames[row].GetLength(1), i2 = 0; i2 < row1; ++i2)
                    {
                        m_strSoilSpringNodeTimeHistoryInputFunctionNames1D[count] = m_strSoilSpringNodeTimeHistoryInputFunctionNames[row][row2, row1 - 1 - i2];
                        count += 1;
                    }
                }
            }
        }

        //Prepare new arrays for doc
        //Decks
        public void DefaultDeckList(int Count)
        {
            // Replaces the deck list with Count decks. Each copies the document's current deck
            // property fields, and none is marked as used. Count = 0 leaves the list empty.
            m_lstDecks.Clear();

            for (int i = 0; i < Count; i++)
            {
                // Names are numbered from 1, so i = 0 gives "Deck 1".
                m_lstDecks.Add(new DECK
                {
                    m_blBeingUsed = false,
                    m_strName = string.Format("Deck {0:d}", i + 1),
                    m_dbBeamDeckE = m_dbBeamDeckE,
                    m_dbBeamDeckG = m_dbBeamDeckG,
                    m_dbBoxGirderRho = m_dbBoxGirderRho,
                    m_dbBeamDeckA = m_dbBeamDeckA,
                    m_dbBeamDeckIy = m_dbBeamDeckIy,
                    m_dbBeamDeckIz = m_dbBeamDeckIz,
                    m_dbBeamDeckJx = m_dbBeamDeckJx,
                    m_dbBeamDeckWeightPerUnitLength = m_dbBeamDeckWeightPerUnitLength,
                    m_dbBoxWidth = m_dbBoxWidth,
                    m_dbBoxDepth = m_dbBoxDepth,
                    m_dbTopSlabThickness = m_dbTopSlabThickness,
                    m_dbBottomSlabThickness = m_dbBottomSlabThickness,
                    m_intNumberOfInteriorWebs = m_intNumberOfInteriorWebs,
                    m_dbInteriorWebThickness = m_dbInteriorWebThickness,
                    m_dbExteriorWebThickness = m_dbExteriorWebThickness,
                    m_dbExteriorWebOffset = m_dbExteriorWebOffset,
                    m_dbOverhangWidth = m_dbOverhangWidth,
                    m_dbOutsideThickness = m_dbOutsideThickness,
                    m_dbInsideThickness = m_dbInsideThickness,
                    m_dbTopFilletWidth = m_dbTopFilletWidth,
                    m_dbTopFilletDepth = m_dbTopFilletDepth,
                    m_dbRightExteriorWebThickness = m_dbRightExteriorWebThickness,
                    m_dbRightExteriorWebOffset = m_dbRightExteriorWebOffset,
                    m_dbRightOverhangWidth = m_dbRightOverhangWidth,
                    m_dbRightOutsideThickness = m_dbRightOutsideThickness,
                    m_dbRightInsideThickness = m_dbRightInsideThickness,
                    m_dbBottomFilletWidth = m_dbBottomFilletWidth,
                    m_dbBottomFilletDepth = m_dbBottomFilletDepth
                });
            }
        }

        //Bentcap
        public void DefaultBentcapList(int Count)
        {
            // Replaces the bentcap list with Count entries named "Bentcap 1" onward. Each copies
            // the document's current bentcap fields.
            m_lstBentcaps.Clear();

            for (int i = 0; i < Count; i++)
            {
                m_lstBentcaps.Add(new BENTCAP
                {
                    m_blBeingUsed = false,
                    m_strName = string.Format("Bentcap {0:d}", i + 1),
                    m_dbBentcapE = m_dbBentcapE,
                    m_dbBentcapG = m_dbBentcapG,
                    m_dbBentcapRho = m_dbBentcapRho,
                    m_dbBentcapA = m_dbBentcapA,
                    m_dbBentcapIy = m_dbBentcapIy,
                    m_dbBentcapIz = m_dbBentcapIz,
                    m_dbBentcapJx = m_dbBentcapJx,
                    m_dbBentcapWeightPerUnitLength = m_dbBentcapWeightPerUnitLength,
                    m_dbBentcapHorizontalWidth = m_dbBentcapHorizontalWidth,
                    m_dbBentcapVerticalHeight = m_dbBentcapVerticalHeight
                });
            }
        }

        //Section
        public void DefaultSectionList(int Count)
        {
            // Replaces the section list with Count entries named "Cross Section 1" onward. Each
            // copies every current column, reinforcement, material, jacket and user-defined fiber
            // or moment-curvature field from the document.
            m_lstSections.Clear();

            for (int i = 0; i < Count; i++)
            {
                m_lstSections.Add(new SECTION
                {
                    m_blBeingUsed = false,
                    m_strName = string.Format("Cross Section {0:d}",  i + 1),

                    m_blLinearColumn = m_blLinearColumn,
                    m_dbColumnE = m_dbColumnE,
                    m_dbColumnG = m_dbColumnG,
                    m_dbColumnRou = m_dbColumnRou,
                    m_dbColumnA = m_dbColumnA,
                    m_dbColumnIy = m_dbColumnIy,
                    m_dbColumnIz = m_dbColumnIz,
                    m_dbColumnJx = m_dbColumnJx,
                    m_dbColumnCrackedAFactor = m_dbColumnCrackedAFactor,
                    m_dbColumnCrackedIyFactor = m_dbColumnCrackedIyFactor,
                    m_dbColumnCrackedIzFactor = m_dbColumnCrackedIzFactor,
                    m_dbColumnCrackedJxFactor = m_dbColumnCrackedJxFactor,

                    m_intColumnCrossSectionType = m_intColumnCrossSectionType,
                    m_dbColumnDiameter = m_dbColumnDiameter,
                    m_intLongitudinalBarSizeNumber = m_intLongitudinalBarSizeNumber,
                    m_intNumLongitudinalBars = m_intNumLongitudinalBars,
                    m_intTransverseBarSizeNumber = m_intTransverseBarSizeNumber,
                    m_dbTransverseBarSpacing = m_dbTransverseBarSpacing,

                    m_dbRecColumnLongitudinalWidth = m_dbRecColumnLongitudinalWidth,
                    m_dbRecColumnTransverseWidth = m_dbRecColumnTransverseWidth,
                    m_intRecColumnLongitudinalBarNumber = m_intRecColumnLongitudinalBarNumber, 
                    m_intRecColumnNumberOfBars = m_intRecColumnNumberOfBars,
                    m_intRecColumnTransverseBarNumber = m_intRecColumnTransverseBarNumber, 
                    m_dbRecColumnTransverseReinforcementSpacing = m_dbRecColumnTransverseReinforcementSpacing,

                    m_dbOblongColumnLongitudinalWidth = m_dbOblongColumnLongitudinalWidth,
                    m_dbOblongColumnTransverseWidth = m_dbOblongColumnTransverseWidth,
                    m_intOblongOuterZoneColumnLongitudinalBarNumber = m_intOblongOuterZoneColumnLongitudinalBarNumber, 
                    m_intOblongOuterZoneColumnNumberOfBars = m_intOblongOuterZoneColumnNumberOfBars,
                    m_intOblongInnerZoneColumnLongitudinalBarNumber = m_intOblongInnerZoneColumnLongitudinalBarNumber, 
                    m_intOblongInnerZoneColumnNumberOfBars = m_intOblongInnerZoneColumnNumberOfBars,
                    m_intOblongColumnTransverseBarNumber = m_intOblongColumnTransverseBarNumber, 
                    m_dbOblongColumnTransverseReinforcementSpacing = m_dbOblongColumnTransverseReinforcementSpacing,

                    m_blActivateSteelJacket = m_blActivateSteelJacket,
                    m_dbSteelJacketThickness = m_dbSteelJacketThickness,
                    m_blConsiderJacketConfinement = m_blConsiderJacketConfinement,
                    m_blConsiderJacketAsFibers = m_blConsiderJacketAsFibers,
                    m_intNonlinearColumnElementType = m_intNonlinearColumnElementType,

                    m_dbLongitudinalSteelPercentage = m_dbLongitudinalSteelPercentage,
                    m_dbTransverseSteelPercentage = m_dbTransverseSteelPercentage,
                    m_dbSteelUnitWeight = m_dbSteelUnitWeight,
                    m_dbSteelYieldStrength = m_dbSteelYieldStrength,
                    m_dbConcreteUnitWeight = m_dbConcreteUnitWeight,
                    m_dbConcreteUnconfinedStrength = m_dbConcreteUnconfinedStrength,

                    m_intSteelMaterialType = m_intSteelMaterialType,
                    m_intCoverMaterialType = m_intCoverMaterialType,
                    m_intCoreMaterialType = m_intCoreMaterialType,
                    m_dbSteelYoungsModulus = m_dbSteelYoungsModulus,
                    m_dbSteelStrainHardeningRatio = m_dbSteelStrainHardeningRatio,
                    m_dbSteel02_R0 = m_dbSteel02_R0, 
                    m_dbSteel02_cR1 = m_dbSteel02_cR1, 
                    m_dbSteel02_cR2 = m_dbSteel02_cR2, 
                    m_dbSteel02_a1 = m_dbSteel02_a1, 
                    m_dbSteel02_a2 = m_dbSteel02_a2, 
                    m_dbSteel02_a3 = m_dbSteel02_a3, 
                    m_dbSteel02_a4 = m_dbSteel02_a4, 
                    m_dbSteel02_sigInit = m_dbSteel02_sigInit,
                    m_dbSteelStrainLimit = m_dbSteelStrainLimit,
                    m_dbReinforcingSteelUltimateStress = m_dbReinforcingSteelUltimateStress,
                    m_dbReinforcingSteelYoungModulus = m_dbReinforcingSteelYoungModulus,
                    m_dbReinforcingSteelYoungModulusAtInitStrainHardening = m_dbReinforcingSteelYoungModulusAtInitStrainHardening,
                    m_dbReinforcingSteelStrainAtInitStrainHardening = m_dbReinforcingSteelStrainAtInitStrainHardening,
                    m_dbReinforcingSteelStrainAtPeakStress = m_dbReinforcingSteelStrainAtPeakStress,
                    m_dbCoreConcreteCrushingStrain = m_dbCoreConcreteCrushingStrain,
                    m_dbCoreConcreteUnloadingRatio = m_dbCoreConcreteUnloadingRatio,
                    m_dbCoreConcreteTensileStrength = m_dbCoreConcreteTensileStrength,
                    m_dbCoreConcreteTensileSofteningStiffness = m_dbCoreConcreteTensileSofteningStiffness,
                    m_dbCoverConcreteStrain = m_dbCoverConcreteStrain,
                    m_dbCoverConcreteCrushingStrain = m_dbCoverConcreteCrushingStrain,
                    m_dbCoverConcreteUnloadingRatio = m_dbCoverConcreteUnloadingRatio,
                    m_dbCoverConcreteTensileStrength = m_dbCoverConcreteTensileStrength,
                    m_dbCoverConcreteTensileSofteningStiffness = m_dbCoverConcreteTensileSofteningStiffness,
                    m_dbCircularAreaOfIndividualBar = m_dbCircularAreaOfIndividualBar,
                    m_dbCircularCoreExternalRadius = m_dbCircularCoreExternalRadius,
                    m_dbCircularCoreInternalRadius = m_dbCircularCoreInternalRadius,
                    m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection,
                    m_intCircularCoreNumOfSubdivisionsInRadialDirection = m_intCircularCoreNumOfSubdivisionsInRadialDirection,
                    m_dbCircularCoverExternalRadius = m_dbCircularCoverExternalRadius,
                    m_dbCircularCoverInternalRadius = m_dbCircularCoverInternalRadius,
                    m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection,
                    m_intCircularCoverNumOfSubdivisionsInRadialDirection = m_intCircularCoverNumOfSubdivisionsInRadialDirection,
                    m_intCircularNumOfReinforcingBars = m_intCircularNumOfReinforcingBars,
                    m_dbCircularReinforcingRadius = m_dbCircularReinforcingRadius,

                    m_blUserDefinedFiberSection = m_blUserDefinedFiberSection,
                    m_strMaterialTclCodeSnippet = m_strMaterialTclCodeSnippet,
                    m_strFiberSectionTclCodeSnippet = m_strFiberSectionTclCodeSnippet,
                    m_blUserDefinedMomentCurvature = m_blUserDefinedMomentCurvature,
                    m_strUserDefinedMomentCurvatureAboutLong = m_strUserDefinedMomentCurvatureAboutLong,
                    m_blDiffUserDefinedMomentCurvatureAboutTrans = m_blDiffUserDefinedMomentCurvatureAboutTrans,
                    m_strUserDefinedMomentCurvatureAboutTrans = m_strUserDefinedMomentCurvatureAboutTrans,
                    m_dbUserDefinedShearRigidityAboutLong = m_dbUserDefinedShearRigidityAboutLong,
                    m_blDiffUserDefinedShearRigidityAboutTrans = m_blDiffUserDefinedShearRigidityAboutTrans,
                    m_dbUserDefinedShearRigidityAboutTrans = m_dbUserDefinedShearRigidityAboutTrans,
                    m_dbUserDefinedTorsionalRigidity = m_dbUserDefinedTorsionalRigidity,
                    m_dbUserDefinedAxialRigidity = m_dbUserDefinedAxialRigidity,

                    m_dbCoreConcreteYoungsModulus = m_dbCoreConcreteYoungsModulus,
                    m_dbCoreConcreteCompressiveStrength = m_dbCoreConcreteCompressiveStrength,   //protected by m_blManuallyModifyConcreteProperties
                    m_dbCoreConcreteStrain = m_dbCoreConcreteStrain,
                    m_dbCoreConcreteCrushingStrength = m_dbCoreConcreteCrushingStrength,
                    m_dbCoverConcreteYoungsModulus = m_dbCoverConcreteYoungsModulus,
                    m_dbCoverConcreteCompressiveStrength = m_dbCoverConcreteCompressiveStrength,  //protected by m_blManuallyModifyConcreteProperties
                    m_dbCoverConcreteCrushingStrength = m_dbCoverConcreteCrushingStrength, //protected by m_blManuallyModifyConcreteProperties
                    m_blManuallyModifyConcreteProperties = m_blManuallyModifyConcreteProperties,

                    m_dbJacketSteelUnitWeight = m_dbJacketSteelUnitWeight,
                    m_dbJacketSteelYieldStrength = m_dbJacketSteelYieldStrength,
                    m_intJacketSteelMaterialType = m_intJacketSteelMaterialType,
                    m_dbJacketSteelYoungsModulus = m_dbJacketSteelYoungsModulus,
                    m_dbJacketSteelStrainHardeningRatio = m_dbJacketSteelStrainHardeningRatio,
                    m_dbJacketSteel02_R0 = m_dbJacketSteel02_R0, 
                    m_dbJacketSteel02_cR1 = m_dbJacketSteel02_cR1, 
                    m_dbJacketSteel02_cR2 = m_dbJacketSteel02_cR2, 
                    m_dbJacketSteel02_a1 = m_dbJacketSteel02_a1, 
                    m_dbJacketSteel02_a2 = m_dbJacketSteel02_a2, 
                    m_dbJacketSteel02_a3 = m_dbJacketSteel02_a3, 
                    m_dbJacketSteel02_a4 = m_dbJacketSteel02_a4, 
                    m_dbJacketSteel02_sigInit = m_dbJacketSteel02_sigInit,
                    m_dbJacketSteelStrainLimit = m_dbJacketSteelStrainLimit,
                    m_dbJacketReinforcingSteelUltimateStress = m_dbJacketReinforcingSteelUltimateStress,
                    m_dbJacketReinforcingSteelYoungModulus = m_dbJacketReinforcingSteelYoungModulus,
                    m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening,
                    m_dbJacketReinforcingSteelStrainAtInitStrainHardening = m_dbJacketReinforcingSteelStrainAtInitStrainHardening,
                    m_dbJacketReinforcingSteelStrainAtPeakStress = m_dbJacketReinforcingSteelStrainAtPeakStress
                });
            }
        }

        //Foundation Matrix
        public void DefaultFoundationMatrixList(int Count)
        {
            // Replaces the foundation matrix list with Count entries named "Matrix 1" onward.
            m_lstFoundationMatrices.Clear();

            for (int i = 0; i < Count; i++)
            {
                // K1 to K8 take columns 0 to 7 of row 0 of m_dbFoundationMatrix, so that array
                // needs at least eight columns. The multilinear flags start off, and each
                // direction gets the default multilinear material name.
                m_lstFoundationMatrices.Add(new FOUNDATIONMATRIX
                {
                    m_blBeingUsed = false,
                    m_strName = string.Format("Matrix {0:d}", i + 1),
                    m_dbK1 = m_dbFoundationMatrix[0, 0],
                    m_dbK2 = m_dbFoundationMatrix[0, 1],
                    m_dbK3 = m_dbFoundationMatrix[0, 2],
                    m_dbK4 = m_dbFoundationMatrix[0, 3],
                    m_dbK5 = m_dbFoundationMatrix[0, 4],
                    m_dbK6 = m_dbFoundationMatrix[0, 5],
                    m_dbK7 = m_dbFoundationMatrix[0, 6],
                    m_dbK8 = m_dbFoundationMatrix[0, 7],
                    m_blMultiLinearDir1 = false,
                    m_blMultiLinearDir2 = false,
                    m_blMultiLinearDir3 = false,
                    m_strMultiLinearDir1 = m_strDefaultFoundationMatrixMultiLinearMat,
                    m_strMultiLinearDir2 = m_strDefaultFoundationMatrixMultiLinearMat,
                    m_strMultiLinearDir3 = m_strDefaultFoundationMatrixMultiLinearMat
                });
            }
        }

        //MultiLinear
        public void DefaultMultiLinearMatList(int Count)
        {
            // Replaces the multilinear material list with Count entries named "MultiLinear 1"
            // onward, each with the default multilinear data string.
            m_lstMultiLinearMats.Clear();

            for (int i = 0; i < Count; i++)
            {
                m_lstMultiLinearMats.Add(new MULTILINEARMAT
                {
                    m_blBeingUsed = false,
                    m_strName = string.Format("MultiLinear {0:d}", i + 1),
                    m_strMultiLinearData = m_strDefaultMultiLinearData
                });
            }
        }

        /// <summary>
        /// Adds one pile cap per interior bent, m_intNumberOfSpans - 1 of them, each with zero mass
        /// and all three rotations free.
        /// </summary>
        public void DefaultPilecap()
        {
         //Set pile cap mass and rotational fixities
            for(int i=0; i<m_intNumberOfSpans-1; i++)
            {
                m_lstPilecap.Add(new PILECAP
                {
                    Mass = 0,
                    FixRotationAroundX = false,
                    FixRotationAroundY = false,
                    FixRotationAroundZ = false
                });
            }
        }

        /// <summary>
        /// Rebuilds one pile foundation per support, m_intNumberOfSpans + 1 in all, with one set of
        /// values for the two ends and another for the interior bents.
        /// </summary>
        public void DefaultPileFoundation()
        {
            m_lstPileFoundation.Clear();

            for (int i = 0; i < m_intNumberOfSpans + 1; i++)
            {
                // The ends are support 0 and support m_intNumberOfSpans, the same test the soil
                // spring methods use.
                if( i == 0 || i == m_intNumberOfSpans)
                {
                    m_lstPileFoundation.Add(new PILEFOUNDATION
                    {
                        PilecapDimension1 = 45.0, //pile cap dimension in x direction
                        PilecapDimension2 = 10.0, //pile cap dimension in y direction
                        PilecapDepth = 3.0, //pile cap depth
                        PilecapSteelReinforcement = 0, //pile cap steel reinforcement 
                        PilecapVolume = 0, //pile cap volume
                        PileDiameter = 24.0, //pile diameter
                        PileThickness = 0.5, //pile thickness
                        Pilefye = 68.0, //pile fye in ksi
                        PileSpacing = 96.0, //pile spacing
                        PileLength = 70.0, //length of each pile
                        NumberOfPiles = 10, //number of piles
                        EnlargedPilecapDimension1 = 0.0, //pile cap dimension in x direction after interlocking
                        EnlargedPilecapDimension2 = 0.0, //pile cap dimension in y direction after interlocking
                        PilecapEmbedmentDepth = 0, //pile cap enbedment depth after interlocking
                        SteelWeightEstimateFooting = 0, //pile steel weight estimatation
                        IsPipePile = true, //is pipe pile or not
                        AxialForce = 369, //axial load on each pile in kip
                        YoungsModulus = 29000, //young's modulus for steel pile in ksi
                        MomentOfInertia = 2549.35, //moment of inertia for steel pile
                        CriticalLiquefactionLayerThickness = 280.0, //critical liquefaction layer thickness
                        AreaOfLongitudinalReinforcingSteel = 36 //cross sectional area of longitudinal steel reinforcement in steel pile
                    });
                }
                else 
                {
                    m_lstPileFoundation.Add(new PILEFOUNDATION
                    {
                        PilecapDimension1 = 15.0, //pile cap dimension in x direction
                        PilecapDimension2 = 10.0, //pile cap dimension in y direction
                        PilecapDepth = 3.25, //pile cap depth
                        PilecapSteelReinforcement = 0.0365, //pile cap steel reinforcement
                        PilecapVolume = 10.06, //pile cap volume
                        PileDiameter = 24.0, //pile diameter
                        PileThickness = 0.5, //pile thickness
                        Pilefye = 68.0, //pile fye in ksi
                        PileSpacing = 72.0, //pile spacing
                        PileLength = 60.0, //total length of each pile
                        NumberOfPiles = 14, //number of piles
                        EnlargedPilecapDimension1 = 27.0, //pile cap dimension in x direction after interlocking
                        EnlargedPilecapDimension2 = 22.0, //pile cap dimension in y direction after interlocking
                        PilecapEmbedmentDepth = 2, //pile cap enbedment depth after interlocking
                        SteelWeightEstimateFooting = 6.552, //pile steel weight estimatation
                        IsPipePile = true, //is pipe pile or not
                        AxialForce = 369, //axial load on each pile in kip
                        YoungsModulus = 29000, //young's modulus for steel pile in ksi 
                        MomentOfInertia = 2549.35, //moment of inertia for steel pile
                        CriticalLiquefactionLayerThickness = 320.0, //critical liquefaction layer thickness
                        AreaOfLongitudinalReinforcingSteel = 36 //cross sectional area of longitudinal steel reinforcement in steel pile
                    });
                }
            }
        }

        public void DefaultQzSoilSprings( )
        {   
            m_lstQzSoilSprings.Clear();

            for (int i = 0; i < m_intNumberOfSpans + 1; i++)
            {                       
                    // One q-z spring per support, each starting with the same displacement and
                    // force.
                    m_lstQzSoilSprings.Add(new QZSOILSPRING
                    {
                        Displacement = 0.01 , //displacement of the q-z spring
                        Force = 1e10 //force of the q-z spring
                    });
            }
        }

        ///Function to calculate Longitudinal Rebar area
        public double LongRebarArea(int BarSizeNumber)
        {
            // D comes from RebarDiameter for the bar size number, and Pi is computed as acos(-1).
            double D = RebarDiameter(BarSizeNumber);
            double Pi=Math.Acos(-1.0);

            double dBarUnit = D * inTom;
            double dAreaBarUnit;
            // For SI, D is scaled by inTom. For other unit types, D is used as returned.
            if (m_intUnit != unittype.SI)
            {
                dBarUnit = D;
            }
            // Area of a round bar, pi * d^2 / 4. For example, d = 1 gives about 0.785.
            dAreaBarUnit = Pi * dBarUnit * dBarUnit / 4;

            return dAreaBarUnit;
        }
    }
}
