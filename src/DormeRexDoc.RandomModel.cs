/*
 * Prepares document data for bridge models. FindMultiMotionMotionDuring walks several motion
 * folders, picks out their horizontal records by compass angle, and turns each folder's first
 * .INFO file into a step count using m_dbMultiMotion_TimeStep. CreateRandomModel overwrites most
 * document fields with random values and takes some strings in order from m_strParam.
 * DefaultSpanAndBentSectionList rebuilds the section lists from the span and column counts that
 * CreateRandomModel also writes. niceRange, CheckUniqueness and SwitchUnitSystem are independent
 * helpers; SwitchUnitSystem chooses a conversion direction from m_intUnit.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Permissions;

using System.Collections.Specialized;

using OxyPlot;

namespace DormeRex
{
    #region DormeRex document class
    public partial class DormeRexDoc
    {
        /// <summary>
        /// For each of the first numMotions folders in motionDirs, writes the point count, record
        /// time step and computed step count at the same index of the three arrays, so each array
        /// needs numMotions slots. It returns false on a non-positive count, a folder without three
        /// .DATA and three .INFO files, or an unopenable info file.
        /// </summary>
        public bool FindMultiMotionMotionDuring(int numMotions, StringCollection motionDirs, int[] numOfPoints, double[] timeStep, int[] numOfSteps)
        {
            string foldname   = "";
            string XGM_AT2    = "";
            string YGM        = "";

            string tmpFilename;
            StringCollection tmpDataFileNameColl;
            StringCollection tmpInfoFileNameColl;

            string extension;
            char[] charSeps = { '{', '}' };
            string[] parameters = null;

            tmpDataFileNameColl = new StringCollection();
            tmpInfoFileNameColl = new StringCollection();
            int numOfMotions = numMotions;
            // A count of zero or less returns before any array is touched.
            if (numOfMotions <= 0)
            {
                return false;
            }

            int nameLength;
            int pos;
            for (int i = 0; i < numOfMotions; i++)
            {
                //Split off the folder name: e.g. "El Centro"
                string motionName = motionDirs[i];
                nameLength = motionName.Length;
                pos        = motionName.LastIndexOf('\\');
                // 'X\files\motions\El Centro' gives 'El Centro'; this name is searched for in the
                // file names below.
                foldname   = motionName.Substring(pos + 1); //this is the: "El Centro" part of "X/files/motions/El Centro"

                // Cleared for every folder, so the file counts checked below belong to this folder
                // alone.
                tmpDataFileNameColl.Clear();
                tmpInfoFileNameColl.Clear();

                //in each folder (horizontal motion folder),
                //there are 3 motion files (.DATA) and 3 info files (.INFO)
                //Find the .DATA and .INFO files.
                foreach (string s in System.IO.Directory.GetFiles(motionName))
                {
                    // Only the last five characters are compared, case-insensitively; other files
                    // in the folder are ignored.
                    extension = s.Substring(s.Length - 5).ToUpper();
                    if (extension == ".INFO")
                    {
                        tmpInfoFileNameColl.Add(s);
                    }
                    else if (extension == ".DATA")
                    {
                        tmpDataFileNameColl.Add(s);
                    }
                }

                // A failing folder stops the loop, but array entries for the folders before it are
                // already written.
                if (tmpDataFileNameColl.Count != 3 || tmpInfoFileNameColl.Count != 3)
                {
                    System.Windows.MessageBox.Show("Error in locating input motion files.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }

                // Reset for each folder, so the first horizontal file found below goes to XGM_AT2
                // and the second to YGM.
                XGM_AT2   = "";
                YGM       = "";

                //extract displacement direction info from file names
                for (int j = 0; j < 3; j++)
                {
                    tmpFilename = tmpDataFileNameColl[j];
                    tmpFilename = tmpFilename.ToUpper();

                    //The three input motions are:
                    //e.g. X/files/motions/El Centro/E.Cent NS.@@@.DATA   <-- "X Multi-support motion input"
                    //e.g. X/files/motions/El Centro/E.Cent EW.@@@.DATA   <-- "Y Multi-support motion input"
                    //e.g. X/files/motions/El Centro/E.Cent UD.@@@.DATA   <-- "Z Multi-support motion input"
                    //Skip the files with "UP.AT2", "DWN.AT2" or "-V.AT2".
                    if (tmpFilename.IndexOf("UP.AT2.DATA") != -1 || tmpFilename.IndexOf("DWN.AT2.DATA") != -1 || tmpFilename.IndexOf("-V.AT2.DATA") != -1)
                    {
                        //It's the vertical motion: nothing to do
                    }
                    else
                    {
                        //It's the horizontal motion
                        //Assign the X, and Y direction to the 2 motions based on their names
                        if (XGM_AT2 == "")
                        {
                            // The first horizontal file in listing order; the compass check below
                            // may swap it with YGM.
                            XGM_AT2 = tmpDataFileNameColl[j];
                        }
                        else
                        {
                            YGM = tmpDataFileNameColl[j];
                        }
                    }
                }

                nameLength = foldname.Length;
                pos        = XGM_AT2.LastIndexOf(foldname);
                // The three characters after the last occurrence of the folder name in the path
                // form the direction tag, e.g. 'NS ' or 'S00'.
                string motDir1 = XGM_AT2.Substring(pos + nameLength, 3);
                pos = YGM.LastIndexOf(foldname);
                string motDir2 = YGM.Substring(pos + nameLength, 3);

                //assign down stream and up stream respectively so that the two can
                //be processed in the following steps.
                if (motDir1.ToUpper().IndexOfAny(new char[4] { 'E', 'W', 'N', 'S' }) != -1)
                {
                    //convert from North-South, and East-West to an angle in fixed coordinate
                    double nAngle = 0;
                    double sAngle = 0;
                    // CompassAngle throws on a tag with no compass letter; the catch keeps 0 for
                    // any angle not yet computed.
                    try
                    {
                        nAngle = CompassAngle(motDir1);
                        sAngle = CompassAngle(motDir2);
                    }
                    catch (Exception)
                    {
                    }

                    // The file with the smaller compass angle ends up in XGM_AT2: NS (0) before EW
                    // (90).
                    if (nAngle > sAngle)
                    {
                        string tmpSwap = YGM;
                        YGM = XGM_AT2;
                        XGM_AT2 = tmpSwap;
                    }
                }

                //read info file and get motion info
                StreamReader sr;
                try
                {
                    // Only the first .INFO file in the listing is read; it supplies the point
                    // count and time step for the whole folder.
                    sr = new StreamReader(tmpInfoFileNameColl[0]);
                }
                catch (Exception e)
                {
                    // The message shows the full exception text.
                    System.Windows.MessageBox.Show(string.Format("Failed to read motion info file. Error: {0}", e),
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }

                tmpFilename = sr.ReadLine();
                // Splitting on braces and dropping empty pieces turns a line such as '{N}{2000}'
                // into 'N' and '2000'; the second piece is the value.
                parameters = tmpFilename.Split(charSeps, StringSplitOptions.RemoveEmptyEntries);
                // A missing second piece or a non-integer value throws out of this method rather
                // than returning false.
                numOfPoints[i] = System.Convert.ToInt32(parameters[1]);

                // The second line's value is the record time step. With the point count it sets
                // the step count below: 2000 points at 0.01 s cover 20 s, which is 4000 steps at
                // m_dbMultiMotion_TimeStep 0.005, or ceil(6666.7) = 6667 at 0.003.
                tmpFilename = sr.ReadLine();
                parameters = tmpFilename.Split(charSeps, StringSplitOptions.RemoveEmptyEntries);
                timeStep[i] = System.Convert.ToDouble(parameters[1]);

                //find total number of time step considering 
                //both the input motion 
                //and the desired time step for computing response
                numOfSteps[i] = (int)Math.Ceiling((numOfPoints[i] * timeStep[i]) / m_dbMultiMotion_TimeStep);

                //close info file
                sr.Close();
            }
            // Reached only when every folder passed all checks.
            return true;
        }

        /// <summary>
        /// Writes a rounded lower bound to niceRange[0] and an upper bound to niceRange[1], so the
        /// array needs two slots. The step is one tenth of the power of ten nearest the range
        /// width.
        /// </summary>
        public void niceRange(double min, double max, int numTicks, double[] niceRange)
        {
            //specify min = max if set components to be the same
            if (min == max)
            {
                // Widens a zero-width range to 0.2 so the logarithm below is defined. For example,
                // 5 to 5 becomes 4.9 to 5.1, which gives an interval of 0.1 and a step of 0.01.
                min -= .1;
                max += .1;
            }

            double interval;
            double difference = max - min;
            double temp = Math.Log10(difference);
            temp = Math.Round(temp);
            // The width is rounded in log scale: a width of 44.5 has log10 1.65, which rounds to
            // 2, so the interval is 100 and the step is 10.
            interval = Math.Pow(10, temp);

            // A min within one step of zero snaps to 0, or to minus one step if it is negative;
            // 3.7 becomes 0.
            if (Math.Abs(min) < interval / 10)
            {
                if (min < 0)
                {
                    min = -1 * interval / 10;
                }
                else
                {
                    min = 0;
                }
            }
            else
            {
                // Truncating toward zero and then subtracting one step always lands below min for
                // either sign: 23 gives 10, and -23 gives -30.
                temp = (int)(min / (interval / 10)) - 1;
                min = temp * interval / 10;
            }
            niceRange[0] = min;

            // The upper bound is min plus whole steps, rounded up past max. With min 10 and max
            // 87, that is 10 + (7 + 1) × 10 = 90.
            max = min + ((int)((max - min) / (interval / 10)) + 1) * (interval / 10);
            niceRange[1] = max;
        }

        /// <summary>
        /// Uses default string equality, which is case-sensitive, so 'A' and 'a' count as distinct.
        /// An empty array returns true.
        /// </summary>
        public bool CheckUniqueness(string[] myStrings)
        {
            if (myStrings.Distinct().Count() != myStrings.Count())
                return false;
            else
                return true;
        }
        /// <summary>
        /// Replaces both section lists with defaults. It reads the first entry of m_lstDecks,
        /// m_lstBentcaps, m_lstSections and m_lstFoundationMatrices, so each must hold at least one
        /// item.
        /// </summary>
        public void DefaultSpanAndBentSectionList()
        {
            //Span Sections
            m_lstSpanSections.Clear();
            // One span section per span, all naming the first deck.
            for (int i = 0; i < m_intNumberOfSpans; i++)
            {
                SPANSECTIONS tmpSpanSections = new SPANSECTIONS();
                tmpSpanSections.DeckSection = m_lstDecks[0].m_strName;
                m_lstSpanSections.Add(tmpSpanSections);
            }

            //Bent Sections
            m_lstBentSections.Clear();
            // Only interior bents get sections, one fewer than the spans: 4 spans give 3 bents.
            for (int i = 0; i < m_intNumberOfSpans - 1; i++)
            {
                BENTSECTIONS tmpBentSections = new BENTSECTIONS();
                tmpBentSections.BentcapSection = m_lstBentcaps[0].m_strName;

                int tmpNumCols = m_intNumberOfColumns;
                tmpBentSections.lstColumnSections.Clear();
                for (int j = 0; j < tmpNumCols; j++)
                {
                    COLUMNSECTIONS tmpColumnSections = new COLUMNSECTIONS();
                    // Columns are centred on the bent axis: 3 columns at spacing 10 sit at -10, 0
                    // and 10.
                    tmpColumnSections.ColumnOffset    = -m_dbColumnSpacing * (m_intNumberOfColumns - 1) / 2 + j * m_dbColumnSpacing;
                    // Every column of bent i gets the same height from
                    // m_dbMultiSpanColumnHeights[i], so that array needs an entry for each
                    // interior bent.
                    tmpColumnSections.ColumnHeight    = m_dbMultiSpanColumnHeights[i]; //use the multi-span values
                    tmpColumnSections.ColumnSection   = m_lstSections[0].m_strName; 
                    tmpColumnSections.ColumnConnection= m_intColumnTopConnection;
                    tmpColumnSections.ShaftHeight     = 0;
                    tmpColumnSections.ShaftSection    = m_lstSections[0].m_strName; 
                    tmpColumnSections.FoundationMatrix= m_lstFoundationMatrices[0].m_strName; 
                    tmpColumnSections.BaseOffset      = 0;
                    tmpBentSections.lstColumnSections.Add(tmpColumnSections);
                }
                m_lstBentSections.Add(tmpBentSections);
            }
        }

        /// <summary>
        /// Fills the model fields with random values. Random.Next(a, b) never returns b, so Next(0,
        /// 1 + 1) yields 0 or 1. Some strings are copied in order from m_strParam, starting at
        /// index 0, instead of being drawn at random.
        /// </summary>
        public void CreateRandomModel()
        {
            int idx = 0;
            int i = 0;
            Random r = new Random();

            m_intUnit                       = r.Next(0, 1 + 1);
            m_intFEAType                    = r.Next(0, 2 + 1);
            m_intNumberOfNaturalFrequencies = r.Next(1, 20);

            // Gives 3 to 19 spans.
            m_intNumberOfSpans        = r.Next(3, 20);
            m_intEqualSpanLengths     = r.Next(0, 1 + 1);
            // Draws a length in [1, 201) cut to two decimals: 0.123456 × 200 + 1 = 25.6912, times
            // 100 truncates to 2569, which gives 25.69.
            m_dbSpanLength            = (int)((r.NextDouble() * 200 + 1) * 100) / 100.0;
            // Fills every slot up to m_intDormeRexModelSize, not just the spans in use.
            for (i = 0; i < m_intDormeRexModelSize; i++)
            {
                m_dbMultiSpanLengths[i] = (int)((r.NextDouble() * 200 + 1) * 100) / 100.0;
            }

            m_blMultiSpanActivateHorizontalAlignment = (1 == r.Next(0, 1 + 1) ? true : false);
            m_intMultiSpanNumberofHorizontalCurves   = r.Next(1, 2 + 1);
            double dbHoriCurveTotalLength = 0;
            for (i = 0; i < m_intMultiSpanNumberofHorizontalCurves; i++)
            {
                // Each curve starts up to 100 beyond the end of the previous one, so the curves
                // run in order without overlap.
                m_dbMultiSpanHoriBeginCurveLength[i] = (int)((r.NextDouble() * 100 + dbHoriCurveTotalLength) * 100) / 100.0;
                m_dbMultiSpanHoriRadius[i]           = (int)((r.NextDouble() * 1000 + 1) * 100) / 100.0;
                m_intMultiSpanHoriCurveDirection[i]  = r.Next(0, 1 + 1);
                m_dbMultiSpanHoriCurveLength[i]      = (int)((r.NextDouble() * 100 + 1) * 100) / 100.0;
                dbHoriCurveTotalLength = m_dbMultiSpanHoriBeginCurveLength[i] + m_dbMultiSpanHoriCurveLength[i];
            }

            m_blMultiSpanActivateVerticalAlignment = (1 == r.Next(0, 1 + 1) ? true : false);
            m_intMultiSpanNumberofVerticalCurves   = r.Next(1, 2 + 1);
            // Slopes are whole numbers from 0 to 19.
            m_dbMultiSpanBeginningSlope            = r.Next(0, 20);
            double dbVertCurveTotalLength = 0;
            for (i = 0; i < m_intMultiSpanNumberofVerticalCurves; i++)
            {
                m_dbMultiSpanVertBeginCurveLength[i] = (int)((r.NextDouble() * 100 + dbVertCurveTotalLength) * 100) / 100.0;
                m_dbMultiSpanVertCurveLength[i]      = (int)((r.NextDouble() * 100 + 1) * 100) / 100.0;
                m_dbMultiSpanVertEndCurveSlope[i]    = r.Next(0, 10);
                dbVertCurveTotalLength = m_dbMultiSpanVertBeginCurveLength[i] + m_dbMultiSpanVertCurveLength[i];
            }

            //concrete box girder
            m_dbBeamDeckE                   = r.Next(1, 1000000);
            // These section values are drawn independently as whole numbers from 1 to 999999, so
            // no geometric relation between them holds, such as slabs fitting inside the box
            // depth.
            m_dbBeamDeckG                   = r.Next(1, 1000000);
            m_dbBoxGirderRho                = r.Next(1, 1000000);
            m_dbBeamDeckA                   = r.Next(1, 1000000);
            m_dbBeamDeckIy                  = r.Next(1, 1000000);
            m_dbBeamDeckIz                  = r.Next(1, 1000000);
            m_dbBeamDeckJx                  = r.Next(1, 1000000);
            m_dbBeamDeckWeightPerUnitLength = r.Next(1, 1000000);
            m_dbBoxWidth                    = r.Next(1, 1000000);
            m_dbBoxDepth                    = r.Next(1, 1000000);
            m_dbTopSlabThickness            = r.Next(1, 1000000);
            m_dbBottomSlabThickness         = r.Next(1, 1000000);
            m_intNumberOfInteriorWebs       = r.Next(1, 10);
            m_dbInteriorWebThickness        = r.Next(1, 1000000);
            m_dbExteriorWebThickness        = r.Next(1, 1000000);
            m_dbExteriorWebOffset           = r.Next(1, 1000000);
            m_dbOverhangWidth               = r.Next(1, 1000000);
            m_dbOutsideThickness            = r.Next(1, 1000000);
            m_dbInsideThickness             = r.Next(1, 1000000);
            m_dbTopFilletWidth              = r.Next(1, 1000000);
            m_dbTopFilletDepth              = r.Next(1, 1000000);
            m_dbRightExteriorWebThickness   = r.Next(1, 1000000);
            m_dbRightExteriorWebOffset      = r.Next(1, 1000000);
            m_dbRightOverhangWidth          = r.Next(1, 1000000);
            m_dbRightOutsideThickness       = r.Next(1, 1000000);
            m_dbRightInsideThickness        = r.Next(1, 1000000);
            m_dbBottomFilletWidth           = r.Next(1, 1000000);
            m_dbBottomFilletDepth           = r.Next(1, 1000000);

            m_dbBentcapE                    = r.Next(1, 1000000);
            m_dbBentcapG                    = r.Next(1, 1000000);
            m_dbBentcapRho                  = r.Next(1, 1000000);
            m_dbBentcapA                    = r.Next(1, 1000000);
            m_dbBentcapIy                   = r.Next(1, 1000000);
            m_dbBentcapIz                   = r.Next(1, 1000000);
            m_dbBentcapJx                   = r.Next(1, 1000000);
            m_dbBentcapWeightPerUnitLength  = r.Next(1, 1000000);
            m_dbBentcapHorizontalWidth      = r.Next(1, 1000000);
            m_dbBentcapVerticalHeight       = r.Next(1, 1000000);

            // 1 to 99 columns per bent.
            m_intNumberOfColumns            = r.Next(1, 100);
            m_dbColumnSpacing               = r.Next(1, 1000000);
            m_intColumnTopConnection        = r.Next(0, 2 + 1);
            for (i = 0; i < m_intDormeRexModelSize; i++)
            {
                m_dbMultiSpanColumnHeights[i] = r.Next(1, 100);
            }

            m_blLinearColumn = (1 == r.Next(0, 1 + 1) ? true : false);
            m_dbColumnE      = r.Next(1, 1000000);
            m_dbColumnG      = r.Next(1, 1000000);
            m_dbColumnRou    = r.Next(1, 1000000);
            m_dbColumnA      = r.Next(1, 1000000);
            m_dbColumnIy     = r.Next(1, 1000000);
            m_dbColumnIz     = r.Next(1, 1000000);
            m_dbColumnJx     = r.Next(1, 1000000);
            // Gives a factor from 0.01 to 99.99 in steps of 0.01.
            m_dbColumnCrackedAFactor  = r.Next(1, 10000) / 100.0;
            m_dbColumnCrackedIyFactor = r.Next(1, 10000) / 100.0;
            m_dbColumnCrackedIzFactor = r.Next(1, 10000) / 100.0;
            m_dbColumnCrackedJxFactor = r.Next(1, 10000) / 100.0;

            m_intColumnCrossSectionType       = r.Next(0, 3 + 1);
            m_dbColumnDiameter                = r.Next(1, 10000) / 100.0;
            m_intLongitudinalBarSizeNumber    = r.Next(1, 10);
            m_intNumLongitudinalBars          = r.Next(1, 10);
            m_intTransverseBarSizeNumber      = r.Next(1, 10);
            m_dbTransverseBarSpacing          = r.Next(1, 100);
            m_dbRecColumnLongitudinalWidth    = r.Next(1, 100);
            m_dbRecColumnTransverseWidth      = r.Next(1, 100);
            m_intRecColumnLongitudinalBarNumber = r.Next(1, 20);
            m_intRecColumnNumberOfBars          = r.Next(1, 100);
            m_intRecColumnTransverseBarNumber   = r.Next(1, 20);
            m_dbRecColumnTransverseReinforcementSpacing = r.Next(1, 100);

            m_intNonlinearColumnElementType = r.Next(0, 2 + 1);
            m_dbLongitudinalSteelPercentage = r.Next(1, 10000) / 100.0;
            m_dbTransverseSteelPercentage   = r.Next(1, 10000) / 100.0;
            m_dbSteelUnitWeight             = r.Next(1, 1000000);
            m_dbSteelYieldStrength          = r.Next(1, 1000000);
            m_dbConcreteUnitWeight          = r.Next(1, 1000000);
            m_dbConcreteUnconfinedStrength  = r.Next(1, 1000000);
            m_intSteelMaterialType          = r.Next(0, 4 + 1);
            m_intCoverMaterialType          = r.Next(0, 4 + 1);
            m_intCoreMaterialType           = r.Next(0, 4 + 1);
            // From here on most lower bounds are 0, so zero values can occur.
            m_dbSteelYoungsModulus          = r.Next(0, 1000000);
            m_dbSteelStrainHardeningRatio   = r.Next(0, 100) / 100.0;
            m_dbSteel02_R0                  = r.Next(0, 10);
            m_dbSteel02_cR1                 = r.Next(0, 10);
            m_dbSteel02_cR2                 = r.Next(0, 10);
            m_dbSteelStrainLimit            = r.Next(1, 20) / 100.0;
            m_dbReinforcingSteelUltimateStress = r.Next(0, 1000000);
            m_dbReinforcingSteelYoungModulus   = r.Next(0, 1000000);
            m_dbReinforcingSteelYoungModulusAtInitStrainHardening = r.Next(0, 1000000);
            m_dbReinforcingSteelStrainAtInitStrainHardening = r.Next(0, 1000000);
            m_dbReinforcingSteelStrainAtPeakStress  = r.Next(0, 1000000);
            m_dbCoreConcreteCrushingStrain          = r.Next(0, 1000000);
            m_dbCoreConcreteUnloadingRatio          = r.Next(0, 1000000);
            m_dbCoreConcreteTensileStrength         = r.Next(0, 1000000);
            m_dbCoreConcreteTensileSofteningStiffness = r.Next(0, 1000000);
            m_dbCoverConcreteStrain                 = r.Next(0, 1000000);
            m_dbCoverConcreteCrushingStrain         = r.Next(0, 1000000);
            m_dbCoverConcreteUnloadingRatio         = r.Next(0, 1000000);
            m_dbCoverConcreteTensileStrength        = r.Next(0, 1000000);
            m_dbCoverConcreteTensileSofteningStiffness = r.Next(0, 1000000);

            m_intFoundationType = r.Next(0, 9 + 1);
            int i1 = 0;
            double[] tmpNums = null;
            int total1 = 0;
            // The soil spring entries are taken from m_strParam, not drawn at random, with idx
            // advancing through it. Order: spans + 1 depth strings, then the spring info strings,
            // then m_strUserpy, m_strUPushInfo and m_strMultiMotion_motionFolder.
            m_strArrSoilSpringDepths.Clear();
            for (i = 0; i < m_intNumberOfSpans + 1; i++)
            {
                m_strArrSoilSpringDepths.Add(m_strParam[idx++]);
                // The count returned in i1 for each depth string is added to total1, which sets
                // how many spring info strings follow.
                ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref i1, ref tmpNums);
                total1 += i1;
            }

            m_strArrSoilSpringInfo.Clear();
            for (i = 0; i < total1; i++)
            {
                m_strArrSoilSpringInfo.Add(m_strParam[idx++]);
            }

            m_intGlobalSoilSpringBentNo = r.Next(0, 9 + 1);

            // These arrays are filled to m_intDormeRexModelSize + 1 slots.
            for (i = 0; i < m_intDormeRexModelSize + 1; i++)
            {
                m_intMultiSpanNoShaftFoundation[i] = r.Next(0, 9 + 1);
                m_dbMultiSpanSpacingX[i] = r.Next(0, 1000000);
                m_dbMultiSpanSpacingY[i] = r.Next(0, 1000000);
                m_dbMultiSpanPileDiameter[i] = r.Next(0, 1000000);
                m_dbMultiSpanPileYoungsModulus[i] = r.Next(0, 1000000);
            }

            // Slot 0 is the left abutment and slot 1 the right.
            m_dbMultiSpanAbutmentWallHeight[0] = r.Next(0, 1000000); //left abut
            m_dbMultiSpanAbutmentWallHeight[1] = r.Next(0, 1000000); //right abut
            m_intMultiSpanGlobalPileFoundationBentNo = r.Next(0, 9 + 1);

            m_strUserpy = m_strParam[idx++];

            // Each row of the foundation matrix gets 8 values.
            for (i = 0; i < (m_intDormeRexModelSize + 1); i++)
                for (int j = 0; j < 8; j++)
                    m_dbFoundationMatrix[i, j] = r.Next(0, 1000000);

            m_intGlobalFoundationMatrixBentNo = r.Next(0, 9 + 1);

            m_intAbutmentModelType = r.Next(0, 9 + 1);
            m_intNumMultiSpanSprings = r.Next(0, 9 + 1);

            m_dbLongitudinalGap = r.Next(0, 1000000);
            m_dbLongitudinalTangent = r.Next(0, 1000000);
            m_dbTransverseTangent = r.Next(0, 1000000);
            m_dbVerticalTangent = r.Next(0, 1000000);
            m_dbAbutmentDOF4Stiffness = r.Next(0, 1000000);
            m_dbAbutmentDOF5Stiffness = r.Next(0, 1000000);
            m_dbAbutmentDOF6Stiffness = r.Next(0, 1000000);
            m_intAbutmentNumberOfBearings = r.Next(0, 9 + 1);
            m_dbAbutmentBearingHeight = r.Next(0, 1000000);
            m_dbBearingPadLength = r.Next(0, 1000000);
            m_dbBearingPadShearModulus = r.Next(0, 1000000);
            m_dbBearingPadYoungsModulus = r.Next(0, 1000000);
            m_dbBearingPadVerticalYieldStrength = r.Next(0, 1000000);
            m_dbBearingPadYieldStrain = r.Next(0, 1000000);
            m_intAbutmentNumberOfShearKeys = r.Next(0, 9 + 1);
            m_dbShearKeyElasticStiffness = r.Next(0, 1000000);
            m_dbShearKeyUltimateCapacityRatio = r.Next(0, 1000000);
            m_dbShearKeyGap = r.Next(0, 1000000);
            m_dbBackwallWidth = r.Next(0, 1000000);
            m_dbBackwallDepth = r.Next(0, 1000000);
            m_dbSDC2004ModelInitialStiffness = r.Next(0, 1000000);
            m_dbSDC2004ModelUltimateStrength = r.Next(0, 1000000);
            m_dbSDC2010SandModelInitialStiffness = r.Next(0, 1000000);
            m_dbSDC2010SandModelUltimateStrength = r.Next(0, 1000000);
            m_dbSDC2010ClayModelInitialStiffness = r.Next(0, 1000000);
            m_dbSDC2010ClayModelUltimateStrength = r.Next(0, 1000000);
            m_dbElasticPPGapModelInitialStiffness = r.Next(0, 1000000);
            m_dbElasticPPGapModelUltimateStrength = r.Next(0, 1000000);
            m_intHyperbolicGapAbutModelSoilType = r.Next(0, 9 + 1);
            m_dbHyperbolicGapAbutModelSandymax = r.Next(0, 1000000);
            m_dbHyperbolicGapAbutModelSandK50 = r.Next(0, 1000000);
            m_dbHyperbolicGapAbutModelSandFult = r.Next(0, 1000000);
            m_dbHyperbolicGapAbutModelClayymax = r.Next(0, 1000000);
            m_dbHyperbolicGapAbutModelClayK50 = r.Next(0, 1000000);
            m_dbHyperbolicGapAbutModelClayFult = r.Next(0, 1000000);
            m_dbHyperbolicGapAbutModelUSoilmax = r.Next(0, 1000000);
            m_dbHyperbolicGapAbutModelUSoilK50 = r.Next(0, 1000000);
            m_dbHyperbolicGapAbutModelUSoilFult = r.Next(0, 1000000);
            m_dbGHFDGap = r.Next(0, 1000000);
            m_dbGHFDSkewAngle = r.Next(0, 1000000);
            m_dbGHFDCohesion = r.Next(0, 1000000);
            m_dbGHFDFrictionAngle = r.Next(0, 1000000);
            m_dbGHFDUnitWeight = r.Next(0, 1000000);
            m_dbGHFDStrain50 = r.Next(0, 1000000);
            m_dbGHFDDelta = r.Next(0, 1000000);
            m_dbWingwallWidth = r.Next(0, 1000000);
            m_dbTransverseFillPressureFactor = r.Next(0, 1000000);
            m_dbSDC2010SandModelSoilMassDensity = r.Next(0, 1000000);
            m_dbSDC2010SandModelSoilVs = r.Next(0, 1000000);
            m_dbSDC2010SandModelEmbankmentSlope = r.Next(0, 1000000);
            m_dbEmbankmentTopWidth= r.Next(0, 1000000);
            m_dbEmbankmentHeight = r.Next(0, 1000000);
            m_dbEmbankmentVerticalStiffness = r.Next(0, 1000000);

            m_intMultiSpanNumberOfDeckHinges = r.Next(0, 9 + 1);

            for (i = 0; i < m_intDormeRexModelSize; i++)
            {
                m_intMultiSpanActivateDeckHinge[i] = r.Next(0, 9 + 1);
                m_dbMultiSpanDeckHingeBeginLength[i] = r.Next(0, 1000000);
                m_dbMultiSpanDeckHingeWidth[i] = r.Next(0, 1000000);
                m_dbMultiSpanDeckHingeCableSpacing[i] = r.Next(0, 1000000);
                m_intMultiSpanDeckHingeNumberOfCables[i] = r.Next(0, 9 + 1);
                m_dbMultiSpanDeckHingeCompressionStiffness[i] = r.Next(0, 1000000);
                m_dbMultiSpanDeckHingeYieldForce[i] = r.Next(0, 1000000);
                m_dbMultiSpanDeckHingeGap[i] = r.Next(0, 1000000);
                m_dbMultiSpanDeckHingeCableStiffness[i] = r.Next(0, 1000000);
                m_dbMultiSpanDeckHingeCableYieldForce[i] = r.Next(0, 1000000);
                m_dbMultiSpanDeckHingeCableGap[i] = r.Next(0, 1000000);
                m_dbMultiSpanDeckHingeBearingStiffness[i] = r.Next(0, 1000000);
            }

            for (i = 0; i < m_intDormeRexModelSize; i++)
            {
                m_intMultiSpanActivateBearing[i] = r.Next(0, 9 + 1);
                m_intMultiSpanNumberOfBearings[i] = r.Next(0, 9 + 1);
                m_dbMultiSpanBearingSpacing[i] = r.Next(0, 1000000);
                m_dbMultiSpanBearingFy[i] = r.Next(0, 1000000); // yield force
                m_dbMultiSpanBearingKinit[i] = r.Next(0, 1000000); // elastic stiff.
                m_dbMultiSpanBearingAlpha[i] = r.Next(0, 1000000); // postyielding stiff / elastic stiff
            }

            for (i = 0; i < m_intDormeRexModelSize; i++)
            {
                m_dbMultiSpanJacketLength[i] = r.Next(0, 1000000);
                m_dbMultiSpanJacketBottomLocation[i] = r.Next(0, 1000000);
                m_dbMultiSpanJacketThickness[i] = r.Next(0, 1000000);
            }

            m_dbGlobalSkewAngle = r.Next(0, 1000000);

            // This flag, like the pushover and damping flags below, is true only when Next(0, 10)
            // gives 1 and the coin toss gives 1: a 1 in 20 chance.
            if (r.Next(0, 9 + 1) == 1)
                m_blUseIndividualSkewAngles = (1 == r.Next(0, 1 + 1) ? true : false);
            else
                m_blUseIndividualSkewAngles = false;

            m_dbMultiSpanSkewAngle = r.Next(0, 1000000);
            m_dbMultiSpanRightAbutSkewAngle = r.Next(0, 1000000);

            for (i = 0; i < m_intDormeRexModelSize; i++)
            {
                m_dbMultiSpanBentSkewAngles[i] = r.Next(0, 1000000);
                m_dbMultiSpanDeckHingeSkewAngle[i] = r.Next(0, 1000000);
            }

            m_intNumColumnElesAboveGrade           = r.Next(0, 9 + 1);
            m_intNumOfDeckBeamElements             = r.Next(0, 9 + 1);
            m_intNumberOfElementsBetweenColumns    = r.Next(0, 9 + 1);

            m_intPushoverType          = r.Next(0, 9 + 1);
            m_intNumberOfStepsPerCycle = r.Next(0, 9 + 1);
            m_intNumberOfIncreasingStepsPerCycle = r.Next(0, 9 + 1);

            if (r.Next(0, 9 + 1) == 1)
                m_blForceBasedPushover = (1 == r.Next(0, 1 + 1) ? true : false);
            else
                m_blForceBasedPushover = false;

            // The next string in m_strParam, after m_strUserpy.
            m_strUPushInfo = m_strParam[idx++];

            m_dbForceX          = r.Next(0, 1000000);
            m_dbForceY          = r.Next(0, 1000000);
            m_dbForceZ          = r.Next(0, 1000000);
            m_dbMomentX         = r.Next(0, 1000000);
            m_dbMomentY         = r.Next(0, 1000000);
            m_dbMomentZ         = r.Next(0, 1000000);
            m_dbDisplacementX   = r.Next(0, 1000000);
            m_dbDisplacementY   = r.Next(0, 1000000);
            m_dbDisplacementZ   = r.Next(0, 1000000);
            m_dbRotationX       = r.Next(0, 1000000);
            m_dbRotationY       = r.Next(0, 1000000);
            m_dbRotationZ       = r.Next(0, 1000000);
            m_intPushoverLocation = r.Next(0, 9 + 1);
            m_dbTotalLoadingTime  = r.Next(0, 1000000);

            // The last string taken from m_strParam.
            m_strMultiMotion_motionFolder = m_strParam[idx++];

            m_dbScaleFactor                 = r.Next(0, 1000000);
            m_dbScaleFactorY                = r.Next(0, 1000000);
            m_dbScaleFactorZ                = r.Next(0, 1000000);

            m_intMultiMotion_ComputeResponseType = r.Next(0, 9 + 1);
            m_dbMultiMotion_FreeVibrationDuration = r.Next(0, 1000000);
            m_dbComputeStartTime            = r.Next(0, 1000000);
            m_dbMultiMotion_TotalTime       = r.Next(0, 1000000);
            // FindMultiMotionMotionDuring divides a record's duration by this value to get a step
            // count.
            m_dbMultiMotion_TimeStep        = r.Next(0, 1000000);
            m_intMultiMotion_numOfThreads   = r.Next(0, 9 + 1);

            if (r.Next(0, 9 + 1) == 1)
                m_blByDampingRatios = (1 == r.Next(0, 1 + 1) ? true : false);
            else
                m_blByDampingRatios = false;

            m_dbDampingratio1 = r.Next(0, 1000000);
            m_dbDampingratio2 = r.Next(0, 1000000);
            m_dbFrequency1 = r.Next(0, 1000000);
            m_dbFrequency2 = r.Next(0, 1000000);
            m_dbAm = r.Next(0, 1000000);
            m_dbAk = r.Next(0, 1000000);
            m_dbEquiStaticPushoverLoad    = r.Next(0, 1000000);
            m_dbESALongitudinalPushoverLoad = r.Next(0, 1000000);
            m_intESABentNo                = r.Next(0, 9 + 1);
            m_dbESATransversePushoverLoad = r.Next(0, 1000000);
            m_intOpenSees_algorithm       = r.Next(0, 9 + 1);
            m_intOpenSees_constraints     = r.Next(0, 9 + 1);
            m_intOpenSees_integrator      = r.Next(0, 9 + 1);
            m_intOpenSees_numberer        = r.Next(0, 9 + 1);
            m_intOpenSees_system          = r.Next(0, 9 + 1);
            m_intOpenSees_test            = r.Next(0, 9 + 1);
            m_dbOpenSees_alphaMP          = r.Next(0, 1000000);
            m_dbOpenSees_alphaSP          = r.Next(0, 1000000);
            m_dbOpenSees_gamma            = r.Next(0, 1000000);
            m_intOpenSees_maxNumIter      = r.Next(0, 9 + 1);
            m_dbOpenSees_tol              = r.Next(0, 1000000);
        }

        /// <summary>
        /// Runs one conversion pair chosen by m_intUnit, then refreshes the deck size fields. It
        /// always returns true.
        /// </summary>
        public bool SwitchUnitSystem()
        {
            double[] outNum = new double[1];

            // A value of 1 runs SItoUS and then SItoUS_initVariables. Any other value, 0 included,
            // runs the UStoSI pair.
            if (m_intUnit == 1)
            {
                SItoUS();
                SItoUS_initVariables();
            }
            else
            {
                UStoSI();
                UStoSI_initVariables();
            }

            // Copied after the conversion, so the deck width and depth take the box values in the
            // new units.
            m_dbDeckWidth = m_dbBoxWidth;
            m_dbDeckDepth = m_dbBoxDepth;
            return true;
        }
    }
    #endregion
}
