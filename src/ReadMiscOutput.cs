/*
 * Loads the text result files of a bridge time-history analysis into the shared msbDoc object,
 * which supplies the file names, model counts, unit flags and motion lists and also receives every
 * array these methods fill. The three multi-motion readers walk each selected motion and check its
 * .tim file for a complete run. They then reduce that motion's histories to peak and residual
 * values, write the .RD run-status file and rebuild the first-motion flags; a boolean on msbDoc
 * caches each reader, so a repeat call returns at once. ReadMultiMotionOutputMaxShearAndMoment
 * hands the per-motion force work to ReadMaxForces. The five single-motion readers find the folder
 * of the motion on display and copy its displacement and force histories, scaled to the display
 * units, into msbDoc arrays whose row 0 stays zero. Relative paths resolve against the process
 * current directory, which the multi-motion readers set to the model folder when they succeed.
 */
using System;
using System.Linq;
using System.Windows;
using System.IO;

namespace DormeRex
{
    /// <summary>
    /// Holds no result data of its own: every method reads its inputs from msbDoc and writes its
    /// results back to msbDoc. So msbDoc must be assigned before any call. mainWindow is optional
    /// and is used only to show status text.
    /// </summary>
    public class ReadMiscOutput
    {
        /// <summary>
        /// Shared document that supplies file names, counts, unit flags and motion lists, and
        /// receives every array these readers build. Each method reads it directly, so it must be
        /// set before the first call.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Optional window. When it is not null, its txtMSBStatus text box shows per-motion
        /// progress and then the text Ready at the end of each multi-motion reader.
        /// </summary>
        public DormeRexMainWindow mainWindow;

        /// <summary>
        /// Builds column drift ratios, residual pilecap displacements and abutment relative
        /// displacements for each selected motion, then writes the .EDP and .RD files. It returns
        /// true on success or when the data is already loaded. It returns false after showing a
        /// warning when a required file cannot be opened; because the ready flag is set only at the
        /// end, the next call then starts over with freshly allocated arrays.
        /// </summary>
        public bool ReadMultiMotionOutput()
        {
            // Cache check. The flag is set only after every file below has been read and written,
            // so a call that stopped part way is retried in full next time.
            if (msbDoc.m_blMultiMotionOutputDataReady)
            {
                return (true);
            }

            int i, j, k, n, m;
            int numDims;

            int counter = 0, numOfString;
            int vectorSize = 3;
            int countLines;
            int numOutSteps;
            double PI = Math.Acos(-1.0);

            string filename;
            // Result root folder, relative to the current directory: the model file name, its
            // suffix, then a backslash. filename2 is reassigned for each motion before it is read.
            string maintainFolder = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\";
            string filename2 = maintainFolder + msbDoc.m_strFileName + ".tim";

            string[] strArray;
            string[] newStrArray;
            string[] result;

            string path;
            string path1;

            double deltaT;

            // disp holds the 18 values of an abutment line; the drift pass reuses only slots 0 and
            // 1 of it for drift percentages.
            double[] disp = new double[18];
            double[] resDisp = new double[18];
            double[] currDisp = new double[3];
            double[] currRotD = new double[3];
            double[] resRotD = new double[3];
            // dout holds the six values of one column node, taken relative to the reference state.
            // Only its first six of 11 slots are used; the first three are the length values that
            // get unit conversion.
            double[] dout = new double[11];
            double[] timeHist;

            double total;

            StreamReader iReader = null;

            double[,] deckGDspTran = new double[msbDoc.m_intNumMultiSpanDeckNodes, vectorSize];

            // One slot for every motion in the list, selected or not. Unselected motions and
            // motions marked failed keep the zeros these allocations give them.
            numDims = msbDoc.m_intMultiMotion_numMotions;

            counter = 0;
            int numCols = msbDoc.m_intTotalNumberOfColumns;
            // Column arrays carry one extra slot: index 0 receives the envelope over all columns,
            // and columns are stored at 1..numCols.
            int numColsP1 = msbDoc.m_intTotalNumberOfColumns + 1;

            // The last dimension of 4 holds components 0..2 and, at index 3, a horizontal value
            // built from components 0 and 1. The drift pass never writes component 2, so that slot
            // stays 0 for drift ratios.
            msbDoc.m_dbMaxDriftRatio = new double[numDims, numColsP1, 4];
            msbDoc.m_dbResidualDriftRatio = new double[numDims, numColsP1, 4];
            msbDoc.m_dbMaxDriftRatioSRSS = new double[numDims, numColsP1];
            msbDoc.m_dbResidualDriftRatioSRSS = new double[numDims, numColsP1];
            // Of the pilecap arrays, only m_dbResidualPilecapDisp is filled further down. The
            // others are simply reset to zeros by these allocations.
            msbDoc.m_dbMaxPilecapDisp = new double[numDims, numColsP1, 4];
            msbDoc.m_dbResidualPilecapDisp = new double[numDims, numColsP1, 4];
            msbDoc.m_dbMaxPilecapDispSRSS = new double[numDims, numColsP1];
            msbDoc.m_dbResidualPilecapDispSRSS = new double[numDims, numColsP1];
            msbDoc.m_dbMaxPilecapAcc = new double[numDims, numColsP1, 4];
            msbDoc.m_dbResidualPilecapAcc = new double[numDims, numColsP1, 4];
            msbDoc.m_dbMaxPilecapAccSRSS = new double[numDims, numColsP1];
            msbDoc.m_dbResidualPilecapAccSRSS = new double[numDims, numColsP1];
            // Eight slots per motion. Slots 0..2 are components and slot 3 a resultant for the
            // first abutment group (file values 0..8); slots 4..6 and 7 are the same for the
            // second group (values 9..17).
            msbDoc.m_dbMaxRelDeckAbutDisp = new double[numDims, 8];
            msbDoc.m_dbResidualRelDeckAbutDisp = new double[numDims, 8];
            msbDoc.m_dbMaxBearingDisp = new double[numDims, 8];
            msbDoc.m_dbResidualBearingDisp = new double[numDims, 8];
            msbDoc.m_dbMaxApproachDisp = new double[numDims, 8];
            msbDoc.m_dbResidualApproachDisp = new double[numDims, 8];
            msbDoc.m_dbMaxAbutFoundDisp = new double[numDims, 8];
            msbDoc.m_dbResidualAbutFoundDisp = new double[numDims, 8];

            // The intensity-measure arrays are reallocated here and in both other multi-motion
            // readers, so whichever of those ran last defines them.
            msbDoc.m_dbPGA = new double[numDims, 4];
            msbDoc.m_dbPGV = new double[numDims, 4];
            msbDoc.m_dbPGD = new double[numDims, 4];
            msbDoc.m_dbSMD = new double[numDims, 4];
            msbDoc.m_dbCAV = new double[numDims, 4];
            msbDoc.m_dbAriasBracketed = new double[numDims, 4];
            msbDoc.m_dbSa = new double[numDims, 4];
            msbDoc.m_dbSv = new double[numDims, 4];
            msbDoc.m_dbSd = new double[numDims, 4];
            msbDoc.m_dbPSa = new double[numDims, 4];
            msbDoc.m_dbPSv = new double[numDims, 4];

            // MSB intensity measures data

            filename = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + ".IM";
            // If the .IM file is missing or cannot be opened, the StreamReader constructor throws.
            // The method then shows a warning and returns false before any motion is processed.
            try
            {
                iReader = new StreamReader(filename);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("Could not read file '{0}'!", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            counter = 0;
            // The .IM file must hold four lines for each motion whose selection flag is exactly 1,
            // in list order. Each line needs at least 11 numbers in the order PGA, PGV, PGD, SMD,
            // CAV, bracketed Arias, Sa, Sv, Sd, PSa, PSv. Lines are consumed one after another, so
            // if the file does not match the current selection flags, every later motion gets the
            // wrong values.
            for (n = 0; n < numDims; n++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[n] == 1)
                {
                    for (m = 0; m < 4; m++)
                    {
                        string data = iReader.ReadLine();
                        // A null separator array makes Split break on any whitespace, and
                        // RemoveEmptyEntries lets runs of spaces or tabs count as one separator.
                        string[] newData = data.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        counter = 0;
                        msbDoc.m_dbPGA[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPGV[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPGD[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSMD[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbCAV[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbAriasBracketed[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSa[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSv[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSd[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPSa[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPSv[n, m] = Convert.ToDouble(newData[counter++]);
                    }
                }
            }
            iReader.Close();

            int NumCols = msbDoc.m_intTotalNumberOfColumns;
            int n1 = msbDoc.m_intNumMultiSpanColumnNodes;

            double[,] residualColDisp = new double[NumCols, 2];

            double[] dist = new double[1];
            counter = 0;
            msbDoc.ConvertStringToNumbers(msbDoc.m_strUserDefinedDisplacement, 1, ref counter, ref dist);

            // Main pass, one iteration per motion whose selection flag is not zero. Each iteration
            // either marks the motion failed by setting m_intMultiMotion_runDone to -1, or fills
            // row n of the result arrays.
            for (n = 0; n < numDims; n++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[n] != 0)
                {
                    string pathNoPostfix;
                    int lastIndex;
                    string dirNoPostfix;
                    string[] residualCRDRoutput = null;
                    string[] residualCRDRLastLine = null;

                    path = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[n] + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[n] + "\\" + msbDoc.m_strArrMultiMotion_motionNames[n] + msbDoc.m_strFileNameSfx + "\\";
                    pathNoPostfix = msbDoc.m_strArrMultiMotion_motionDirs[n];
                    lastIndex = pathNoPostfix.LastIndexOf('\\');
                    // Only the last segment of the motion directory names the result files. If the
                    // string has no backslash, LastIndexOf returns -1 and the whole string is
                    // used. Example: an entry of rec\M01 yields M01, so the files read are
                    // M01.tim, M01.coldisp and so on.
                    dirNoPostfix = pathNoPostfix.Substring(lastIndex + 1);
                    filename2 = path + dirNoPostfix + ".tim";

                    // A .tim file that is missing or unreadable aborts the whole method with
                    // false. An empty one only marks this motion as failed.
                    try
                    {
                        strArray = System.IO.File.ReadAllLines(filename2);
                    }
                    catch (System.Exception e)
                    {
                        MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename2), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return (false);
                    }

                    // Blank and whitespace-only lines are dropped before counting, so trailing
                    // empty lines do not count as output steps.
                    newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                    if (newStrArray.Length == 0)     // empty .tim file
                    {
                        // A value of -1 marks the motion as incomplete: .RD records it, and the
                        // first-motion pass at the end does not count it.
                        msbDoc.m_intMultiMotion_runDone[n] = -1;               //-->
                    }
                    else
                    {

                        countLines = newStrArray.Length;
                        // Column 0 of the last non-blank line is the last output time the analysis
                        // reached. The checks below compare it with the expected length of the
                        // run.
                        result = newStrArray[countLines - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        deltaT = Convert.ToDouble(result[0]);

                        // The completeness check applies in every case except a multiple-support
                        // analysis with the multi-support or advanced seismic flag set. In those
                        // cases any non-empty .tim file is accepted.
                        if (msbDoc.m_intFEAType != (int)MSBFEAType.Multiple_Support || (!msbDoc.m_blMultiSupport && !msbDoc.m_blAdvancedSeismicAnalysis))
                        {
                            // Full time history: the run counts as finished when its last time
                            // reaches the total time minus two output intervals. Example: a total
                            // of 20 s and an interval of 0.02 s give a threshold of 19.96 s. A
                            // last time of 19.9 s then marks the motion failed, and continue skips
                            // all its remaining files.
                            if (msbDoc.m_intMultiMotion_ComputeResponseType == (int)MSBMultiMotion_ComputeResponseType.Full_Time_History)
                            {
                                // if the analysis is not converged:
                                if (deltaT < msbDoc.m_dbMultiMotion_TotalTime - 2 * msbDoc.m_dbOutputInterval)   //-->
                                {
                                    msbDoc.m_intMultiMotion_runDone[n] = -1;           //-->
                                    continue;           //-->
                                }
                            }
                            else
                            {
                                // Otherwise the target is the record length (points times time
                                // step) minus two output intervals, scaled by 0.95. Example: 2000
                                // points at 0.01 s with a 0.02 s interval give 0.95 * (20 - 0.04)
                                // = 18.962 s, so a last time of 18.9 s fails.
                                if (deltaT < 0.95 * (msbDoc.m_intMultiMotionMotion_numOfPoints[n] * msbDoc.m_dbMultiMotionMotion_timeStep[n] - 2 * msbDoc.m_dbOutputInterval))
                                {
                                    msbDoc.m_intMultiMotion_runDone[n] = -1;           //-->
                                    continue;           //-->
                                }
                            }
                        }

                        numOfString = countLines;

                        if (numOfString <= 0)
                        {
                            msbDoc.m_intMultiMotion_runDone[n] = -1;
                        }
                        else
                        {
                            // numOutSteps is the non-blank .tim line count. It is used again below
                            // as the index of the step whose drift resultant becomes the residual.
                            numOutSteps = numOfString;
                            timeHist = new double[numOutSteps];
                            for (k = 0; k < numOutSteps; k++)
                            {
                                result = newStrArray[k].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                timeHist[k] = Convert.ToDouble(result[0]);
                            }


                            filename = path + dirNoPostfix; //computed for each record in the record set!  *

                            //LOADING RESIDUAL DISPLACEMENT
                            // reading RDR output:
                            string filename1 = path + dirNoPostfix + ".colbasedispg";
                            // The reference-state base file is optional. A read failure is
                            // swallowed and leaves residualCRDRoutput null, which skips the
                            // residual pilecap values for this motion.
                            try
                            {
                                residualCRDRoutput = System.IO.File.ReadAllLines(filename1);
                            }
                            catch (System.Exception e)
                            {
                            }

                            if (residualCRDRoutput != null)
                            {
                                newStrArray = residualCRDRoutput.Where(line1 => line1.Trim().Length > 0).ToArray();
                                countLines = newStrArray.Length;
                                // Only the last non-blank line is kept, since it is the state that
                                // later values are measured from. An all-blank file would make the
                                // index -1, and the indexing would throw.
                                residualCRDRLastLine = newStrArray[(countLines - 1)].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                            }



                            filename1 = path + dirNoPostfix + ".colbasedisp";
                            strArray = null;
                            try
                            {
                                // Also optional. A read failure leaves strArray null, which the
                                // null reset just above guarantees is not left over from the .tim
                                // read.
                                strArray = System.IO.File.ReadAllLines(filename1);
                            }
                            catch (System.Exception e)
                            {
                            }

                            // The loop bound is the base-node count, but rows are stored at rowNo
                            // + 1 in arrays sized for columns + 1. So the base-node count must not
                            // exceed the column count.
                            int NumRows = msbDoc.m_intNumMultiSpanBaseNodes;

                            // Residual pilecap values need both files. The last line of
                            // .colbasedisp is compared with the last line of the reference file;
                            // earlier steps are not read.
                            if (strArray != null && residualCRDRoutput != null)
                            {
                                newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                                countLines = newStrArray.Length;
                                counter = countLines - 1;
                                result = newStrArray[counter].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                                for (int rowNo = 0; rowNo < NumRows; rowNo++)
                                {
                                    for (j = 0; j < 3; j++)
                                    {
                                        // Each line is the time in column 0, followed by three
                                        // values per base node, so node r, component j sits at
                                        // column r * 3 + j + 1. Example: node 2, component 1 is
                                        // column 8.
                                        currRotD[j] =
                                            Convert.ToDouble(result[(rowNo) * vectorSize + j + 1]) - Convert.ToDouble(residualCRDRLastLine[(rowNo) * vectorSize + j + 1]);

                                        // With English display units and SI analysis output, the
                                        // metre difference is converted to inches by mToin.
                                        if (msbDoc.m_intUnit == (int)MSBUnit.English && msbDoc.m_blTclUseSI == true)
                                        {
                                            currRotD[j] = currRotD[j] * msbDoc.mToin;
                                        }
                                        resRotD[j] = Math.Abs(currRotD[j]);
                                        this.msbDoc.m_dbResidualPilecapDisp[n, rowNo + 1, j] = resRotD[j];
                                    }

                                    // Index 3 is the horizontal resultant of components 0 and 1;
                                    // component 2 is left out. Example: 0.3 and 0.4 give 0.5.
                                    total = Math.Sqrt(resRotD[0] * resRotD[0] + resRotD[1] * resRotD[1]);
                                    this.msbDoc.m_dbResidualPilecapDisp[n, rowNo + 1, 3] = total;
                                }
                            }


                            // Envelope over base nodes into slot 0: the first row seeds it and
                            // later rows can only raise it. This runs even when the residual block
                            // above was skipped, and then it just copies zeros.
                            for (int rowNo = 0; rowNo < NumRows; rowNo++)
                            {
                                for (j = 0; j < 4; j++)
                                {
                                    if (rowNo == 0)
                                    {
                                        this.msbDoc.m_dbResidualPilecapDisp[n, 0, j] = this.msbDoc.m_dbResidualPilecapDisp[n, rowNo + 1, j];
                                    }
                                    else
                                    {
                                        if (this.msbDoc.m_dbResidualPilecapDisp[n, 0, j] < this.msbDoc.m_dbResidualPilecapDisp[n, rowNo + 1, j])
                                        {
                                            this.msbDoc.m_dbResidualPilecapDisp[n, 0, j] = this.msbDoc.m_dbResidualPilecapDisp[n, rowNo + 1, j];
                                        }
                                    }
                                }
                            }

                            double colHeight;

                            // Six values per column node in both .coldisp and .coldispg.
                            int recv = 6;

                            int countCurv = 0;

                            string[] resultEDR;

                            // The last line of .coldispg is the reference state, subtracted from
                            // every .coldisp step. Unlike the base files, this file and .coldisp
                            // are required: a read failure returns false.
                            filename = path + dirNoPostfix + ".coldispg";


                            try
                            {
                                strArray = System.IO.File.ReadAllLines(filename);
                            }
                            catch (System.Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }
                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            countLines = newStrArray.Length;
                            resultEDR = newStrArray[countLines - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);


                            //LOADING Max DISPLACEMENT

                            path1 = path + dirNoPostfix + ".coldisp";

                            try
                            {
                                strArray = System.IO.File.ReadAllLines(path1);
                            }
                            catch (System.Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", path1), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }

                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            countLines = newStrArray.Length;

                            // crdrot[c, k] holds the reference-corrected values of the first node
                            // of zero-based column c. The first inner loop refreshes it on every
                            // line before the second loop reads it.
                            double[,] crdrot = new double[numCols, recv];

                            // One pass per output line. Each line is the time followed by six
                            // values per node, so node i, value k is at column i * 6 + k + 1.
                            for (j = 0; j < countLines; j++)
                            {
                                strArray = newStrArray[j].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                                for (i = 0; i < n1; i++)
                                {
                                    // Column nodes come in groups of m_intNumColumnElesAboveGrade
                                    // + 2 per column. Node i starts a group when i is a multiple
                                    // of the group size, and integer division (i + 1) / size then
                                    // gives the zero-based column. Example: 3 elements give groups
                                    // of 5, so nodes 0, 5 and 10 start columns 0, 1 and 2.
                                    if (i % (msbDoc.m_intNumColumnElesAboveGrade + 2) == 0)
                                    {
                                        countCurv = (i + 1) / (msbDoc.m_intNumColumnElesAboveGrade + 2);

                                        for (k = 0; k < recv; k++)
                                        {
                                            dout[k] = Convert.ToDouble(strArray[i * recv + k + 1]) - Convert.ToDouble(resultEDR[i * recv + k + 1]);

                                            if (msbDoc.m_intUnit == (int)MSBUnit.English && msbDoc.m_blTclUseSI == true)
                                            {
                                                // Only the first three values are converted from
                                                // metres to feet; values 3..5 are stored as read.
                                                if (k < 3)
                                                {
                                                    dout[k] = dout[k] * msbDoc.mToft;
                                                }
                                            }
                                            crdrot[countCurv, k] = dout[k];
                                        }

                                    }
                                }

                                // The second loop picks the last node of each group, where i + 1
                                // is a multiple of the group size. Here (i + 1) / size is the
                                // one-based column number used as the storage index. Example: with
                                // groups of 5, node 4 gives column 1 and node 9 gives column 2.
                                for (i = 0; i < n1; i++)
                                {
                                    for (k = 0; k < recv; k++)
                                    {
                                        dout[k] = Convert.ToDouble(strArray[i * recv + k + 1]) - Convert.ToDouble(resultEDR[i * recv + k + 1]);
                                    }

                                    if ((i + 1) % (msbDoc.m_intNumColumnElesAboveGrade + 2) == 0)
                                    {
                                        if (msbDoc.m_intUnit == (int)MSBUnit.English && msbDoc.m_blTclUseSI == true)
                                        {
                                            // Only the two horizontal values are converted, which
                                            // matches the feet already stored in crdrot for the
                                            // group's first node.
                                            dout[0] = dout[0] * msbDoc.mToft;
                                            dout[1] = dout[1] * msbDoc.mToft;
                                        }
                                        countCurv = (i + 1) / (msbDoc.m_intNumColumnElesAboveGrade + 2);

                                        // Heights are indexed from zero, so one-based column
                                        // countCurv uses entry countCurv - 1. The ratio has no
                                        // unit only when the height uses the same length unit as
                                        // the converted differences.
                                        colHeight = msbDoc.m_dbEachColumnHeight[countCurv - 1];
                                        // *100.0 to change to %
                                        disp[0] = Math.Abs(dout[0] - crdrot[countCurv - 1, 0]) / colHeight * 100.0;
                                        disp[1] = Math.Abs(dout[1] - crdrot[countCurv - 1, 1]) / colHeight * 100.0;
                                        // Drift is the absolute difference between the group's
                                        // last and first node, divided by the column height, in
                                        // percent. Example: top 0.05, base 0.01 and height 20 give
                                        // 0.04 / 20 * 100 = 0.2.
                                        total = Math.Sqrt(disp[0] * disp[0] + disp[1] * disp[1]);
                                        for (k = 0; k < 2; k++)
                                        {
                                            // The first output line seeds the maximum, and later
                                            // lines can only raise it. The value on the last
                                            // .coldisp line becomes the residual for that
                                            // direction.
                                            if (j == 0)
                                            {
                                                this.msbDoc.m_dbMaxDriftRatio[n, countCurv, k] = disp[k];
                                            }
                                            else
                                            {
                                                if (disp[k] > this.msbDoc.m_dbMaxDriftRatio[n, countCurv, k])
                                                {
                                                    this.msbDoc.m_dbMaxDriftRatio[n, countCurv, k] = disp[k];
                                                }
                                            }

                                            if (j == countLines - 1)
                                            {
                                                this.msbDoc.m_dbResidualDriftRatio[n, countCurv, k] = disp[k];
                                            }
                                        }

                                        total = Math.Sqrt(disp[0] * disp[0] + disp[1] * disp[1]);
                                        if (j == 0)
                                        {
                                            this.msbDoc.m_dbMaxDriftRatioSRSS[n, countCurv] = total;
                                        }
                                        else
                                        {
                                            if (total > this.msbDoc.m_dbMaxDriftRatioSRSS[n, countCurv])
                                            {
                                                this.msbDoc.m_dbMaxDriftRatioSRSS[n, countCurv] = total;
                                            }
                                        }

                                        // The resultant residual is taken at index numOutSteps -
                                        // 1, from the .tim line count. The per-direction residual
                                        // above uses the .coldisp line count instead, so both
                                        // agree only when the two files have the same number of
                                        // non-blank lines.
                                        if (j == numOutSteps - 1)
                                        {
                                            this.msbDoc.m_dbResidualDriftRatioSRSS[n, countCurv] = total;
                                        }

                                        // Slot 3 of the per-direction arrays mirrors the resultant
                                        // arrays. It is rewritten on every matching step, so it
                                        // ends with the final maximum and residual.
                                        this.msbDoc.m_dbMaxDriftRatio[n, countCurv, 3] = this.msbDoc.m_dbMaxDriftRatioSRSS[n, countCurv];
                                        this.msbDoc.m_dbResidualDriftRatio[n, countCurv, 3] = this.msbDoc.m_dbResidualDriftRatioSRSS[n, countCurv];

                                    }
                                }
                            }

                            // Envelope over columns into slot 0 for all four slots. Columns are
                            // stored at 1..numCols, and column 1 seeds the envelope.
                            for (j = 0; j < numCols; j++)
                            {
                                countCurv = j + 1;
                                for (k = 0; k < 4; k++)
                                {
                                    if (j == 0)
                                    {
                                        this.msbDoc.m_dbMaxDriftRatio[n, 0, k] = this.msbDoc.m_dbMaxDriftRatio[n, countCurv, k];
                                        this.msbDoc.m_dbResidualDriftRatio[n, 0, k] = this.msbDoc.m_dbResidualDriftRatio[n, countCurv, k];
                                    }
                                    else
                                    {
                                        if (this.msbDoc.m_dbMaxDriftRatio[n, 0, k] < this.msbDoc.m_dbMaxDriftRatio[n, countCurv, k])
                                        {
                                            this.msbDoc.m_dbMaxDriftRatio[n, 0, k] = this.msbDoc.m_dbMaxDriftRatio[n, countCurv, k];
                                        }
                                        if (this.msbDoc.m_dbResidualDriftRatio[n, 0, k] < this.msbDoc.m_dbResidualDriftRatio[n, countCurv, k])
                                        {
                                            this.msbDoc.m_dbResidualDriftRatio[n, 0, k] = this.msbDoc.m_dbResidualDriftRatio[n, countCurv, k];
                                        }
                                    }
                                }
                            }

                            // The resultant arrays get their slot 0 from the largest slot-3 value,
                            // which mirrors them column by column.
                            for (j = 0; j < numCols; j++)
                            {
                                countCurv = j + 1;
                                if (j == 0 || this.msbDoc.m_dbMaxDriftRatioSRSS[n, 0] < this.msbDoc.m_dbMaxDriftRatio[n, countCurv, 3])
                                    this.msbDoc.m_dbMaxDriftRatioSRSS[n, 0] = this.msbDoc.m_dbMaxDriftRatio[n, countCurv, 3];
                                if (j == 0 || this.msbDoc.m_dbResidualDriftRatioSRSS[n, 0] < this.msbDoc.m_dbResidualDriftRatio[n, countCurv, 3])
                                    this.msbDoc.m_dbResidualDriftRatioSRSS[n, 0] = this.msbDoc.m_dbResidualDriftRatio[n, countCurv, 3];
                            }


                            //Compute response distribution
                            filename2 = path + dirNoPostfix + ".abutdg";

                            // The last line of .abutdg gives 18 reference values, which are
                            // subtracted from every .abutdsp line before conversion.
                            try
                            {
                                strArray = System.IO.File.ReadAllLines(filename2);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename2), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }

                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            countLines = newStrArray.Length;

                            result = newStrArray[countLines - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                            // The reference values are fields 1..18 of the line; field 0 is the
                            // time.
                            for (j = 0; j < 18; j++)
                            {
                                resDisp[j] = Convert.ToDouble(result[j + 1]);
                            }

                            filename1 = path + dirNoPostfix + ".abutdsp";

                            try
                            {
                                strArray = System.IO.File.ReadAllLines(filename1);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename1), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }

                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            countLines = newStrArray.Length;

                            // Each .abutdsp line is one step. Values are made relative to the
                            // reference and then converted from metres to inches in the
                            // English-with-SI case.
                            for (j = 0; j < countLines; j++)
                            {
                                result = newStrArray[j].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                for (k = 0; k < 18; k++)
                                {
                                    disp[k] = Convert.ToDouble(result[k + 1]);

                                    disp[k] = disp[k] - resDisp[k];
                                    if (msbDoc.m_intUnit == (int)MSBUnit.English && msbDoc.m_blTclUseSI == true)
                                    {
                                        disp[k] = disp[k] * msbDoc.mToin;
                                    }


                                }
                                // First group: the difference of values 0..2 and 3..5. As the
                                // inline note says, a negative difference means contact. So
                                // m_dbMaxRelDeckAbutDisp keeps only the largest negative
                                // magnitude, while the bearing and approach arrays keep the
                                // largest magnitude of either sign.
                                for (k = 0; k < 3; k++)
                                {
                                    currDisp[k] = disp[k] - disp[k + 3];   // positive means the deck is moving away from abutment. If negative, they are in contact.

                                    if (j == 0)
                                    {
                                        // A non-negative difference on the first step records
                                        // 1E-20, which any later negative difference replaces. It
                                        // also stays above the 1e-50 floor applied when .EDP is
                                        // written.
                                        if (currDisp[k] >= 0.0)
                                            this.msbDoc.m_dbMaxRelDeckAbutDisp[n, k] = 1E-20;    // will not report looseness
                                        else
                                            this.msbDoc.m_dbMaxRelDeckAbutDisp[n, k] = Math.Abs(currDisp[k]);      // might cause pounding.
                                        this.msbDoc.m_dbMaxBearingDisp[n, k] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbMaxApproachDisp[n, k] = Math.Abs(currDisp[k]);
                                        // Foundation values 6..8 are tracked as absolute values on
                                        // their own, not as differences.
                                        this.msbDoc.m_dbMaxAbutFoundDisp[n, k] = Math.Abs(disp[k + 6]);
                                    }
                                    else
                                    {
                                        if (currDisp[k] < 0.0)
                                        {
                                            // we are interested in the minimum (most negative) value here
                                            if ((Math.Abs(currDisp[k]) > this.msbDoc.m_dbMaxRelDeckAbutDisp[n, k]))
                                                this.msbDoc.m_dbMaxRelDeckAbutDisp[n, k] = Math.Abs(currDisp[k]);
                                        }
                                        if ((Math.Abs(currDisp[k]) > this.msbDoc.m_dbMaxBearingDisp[n, k]))
                                            this.msbDoc.m_dbMaxBearingDisp[n, k] = Math.Abs(currDisp[k]);
                                        if ((Math.Abs(currDisp[k]) > this.msbDoc.m_dbMaxApproachDisp[n, k]))
                                            this.msbDoc.m_dbMaxApproachDisp[n, k] = Math.Abs(currDisp[k]);
                                        if ((Math.Abs(disp[k + 6]) > this.msbDoc.m_dbMaxAbutFoundDisp[n, k]))
                                            this.msbDoc.m_dbMaxAbutFoundDisp[n, k] = Math.Abs(disp[k + 6]);
                                    }

                                    // The last .abutdsp line supplies the residuals, using the
                                    // same rule that a non-negative difference records 1E-20.
                                    if (j == countLines - 1)
                                    {
                                        if (currDisp[k] >= 0.0)
                                            this.msbDoc.m_dbResidualRelDeckAbutDisp[n, k] = 1E-20;    // will not report looseness
                                        else
                                            this.msbDoc.m_dbResidualRelDeckAbutDisp[n, k] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbResidualBearingDisp[n, k] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbResidualApproachDisp[n, k] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbResidualAbutFoundDisp[n, k] = Math.Abs(disp[k + 6]);
                                    }
                                }


                                // Slot 3 of the three relative arrays gets the horizontal
                                // resultant of the differences, whatever their sign, so it can be
                                // non-zero even without contact. The foundation array gets the
                                // resultant of values 6 and 7. Example: differences -0.6 and 0.8
                                // give 1.0.
                                total = Math.Sqrt(currDisp[0] * currDisp[0] + currDisp[1] * currDisp[1]);
                                double deckTran = Math.Sqrt(disp[3] * disp[3] + disp[4] * disp[4]);
                                double abutFoundTran = Math.Sqrt(disp[6] * disp[6] + disp[7] * disp[7]);

                                if (j == 0)
                                {
                                    this.msbDoc.m_dbMaxRelDeckAbutDisp[n, 3] = total;
                                    this.msbDoc.m_dbMaxBearingDisp[n, 3] = total;
                                    this.msbDoc.m_dbMaxApproachDisp[n, 3] = total;
                                    this.msbDoc.m_dbMaxAbutFoundDisp[n, 3] = abutFoundTran;
                                }
                                else
                                {
                                    if (total > this.msbDoc.m_dbMaxRelDeckAbutDisp[n, 3])
                                        this.msbDoc.m_dbMaxRelDeckAbutDisp[n, 3] = total;
                                    if (total > this.msbDoc.m_dbMaxBearingDisp[n, 3])
                                        this.msbDoc.m_dbMaxBearingDisp[n, 3] = total;
                                    if (total > this.msbDoc.m_dbMaxApproachDisp[n, 3])
                                        this.msbDoc.m_dbMaxApproachDisp[n, 3] = total;
                                    if (abutFoundTran > this.msbDoc.m_dbMaxAbutFoundDisp[n, 3])
                                        this.msbDoc.m_dbMaxAbutFoundDisp[n, 3] = abutFoundTran;
                                }

                                if (j == countLines - 1)
                                {
                                    this.msbDoc.m_dbResidualRelDeckAbutDisp[n, 3] = total;
                                    this.msbDoc.m_dbResidualBearingDisp[n, 3] = total;
                                    this.msbDoc.m_dbResidualApproachDisp[n, 3] = total;
                                    this.msbDoc.m_dbResidualAbutFoundDisp[n, 3] = abutFoundTran;
                                }

                                // The second group mirrors the first, using values 9..11 minus
                                // 12..14, but with the sign rule reversed. Only positive
                                // differences feed m_dbMaxRelDeckAbutDisp, and zero or negative
                                // ones record 1E-20. The foundation values are 15..17.
                                for (k = 0; k < 3; k++)
                                {
                                    currDisp[k] = disp[k + 9] - disp[k + 12]; // positive means the deck is moving away from abutment. If negative, they are in contact.

                                    if (j == 0)
                                    {
                                        if (currDisp[k] <= 0.0)
                                            this.msbDoc.m_dbMaxRelDeckAbutDisp[n, k + 4] = 1E-20;    // will not report looseness
                                        else
                                            this.msbDoc.m_dbMaxRelDeckAbutDisp[n, k + 4] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbMaxBearingDisp[n, k + 4] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbMaxApproachDisp[n, k + 4] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbMaxAbutFoundDisp[n, k + 4] = Math.Abs(disp[k + 15]);
                                    }
                                    else
                                    {
                                        if (currDisp[k] > 0.0)
                                        {
                                            if ((Math.Abs(currDisp[k]) > this.msbDoc.m_dbMaxRelDeckAbutDisp[n, k + 4]))
                                                this.msbDoc.m_dbMaxRelDeckAbutDisp[n, k + 4] = Math.Abs(currDisp[k]);
                                        }
                                        if ((Math.Abs(currDisp[k]) > this.msbDoc.m_dbMaxBearingDisp[n, k + 4]))
                                            this.msbDoc.m_dbMaxBearingDisp[n, k + 4] = Math.Abs(currDisp[k]);
                                        if ((Math.Abs(currDisp[k]) > this.msbDoc.m_dbMaxApproachDisp[n, k + 4]))
                                            this.msbDoc.m_dbMaxApproachDisp[n, k + 4] = Math.Abs(currDisp[k]);
                                        if ((Math.Abs(disp[k + 15]) > this.msbDoc.m_dbMaxAbutFoundDisp[n, k + 4]))
                                            this.msbDoc.m_dbMaxAbutFoundDisp[n, k + 4] = Math.Abs(disp[k + 15]);
                                    }

                                    if (j == countLines - 1)
                                    {
                                        if (currDisp[k] <= 0.0)
                                            this.msbDoc.m_dbResidualRelDeckAbutDisp[n, k + 4] = 1E-20;    // will not report looseness
                                        else
                                            this.msbDoc.m_dbResidualRelDeckAbutDisp[n, k + 4] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbResidualBearingDisp[n, k + 4] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbResidualApproachDisp[n, k + 4] = Math.Abs(currDisp[k]);
                                        this.msbDoc.m_dbResidualAbutFoundDisp[n, k + 4] = Math.Abs(disp[k + 15]);
                                    }
                                }

                                // Slot 7 gets the horizontal resultant of the second group's
                                // differences, and of values 15 and 16 for the foundation.
                                total = Math.Sqrt(currDisp[0] * currDisp[0] + currDisp[1] * currDisp[1]);
                                deckTran = Math.Sqrt(disp[12] * disp[12] + disp[13] * disp[13]);
                                abutFoundTran = Math.Sqrt(disp[15] * disp[15] + disp[16] * disp[16]);

                                if (j == 0)
                                {
                                    this.msbDoc.m_dbMaxRelDeckAbutDisp[n, 7] = total;
                                    this.msbDoc.m_dbMaxBearingDisp[n, 7] = total;
                                    this.msbDoc.m_dbMaxApproachDisp[n, 7] = total;
                                    this.msbDoc.m_dbMaxAbutFoundDisp[n, 7] = abutFoundTran;
                                }
                                else
                                {
                                    if (total > this.msbDoc.m_dbMaxRelDeckAbutDisp[n, 7])
                                        this.msbDoc.m_dbMaxRelDeckAbutDisp[n, 7] = total;
                                    if (total > this.msbDoc.m_dbMaxBearingDisp[n, 7])
                                        this.msbDoc.m_dbMaxBearingDisp[n, 7] = total;
                                    if (total > this.msbDoc.m_dbMaxApproachDisp[n, 7])
                                        this.msbDoc.m_dbMaxApproachDisp[n, 7] = total;
                                    if (abutFoundTran > this.msbDoc.m_dbMaxAbutFoundDisp[n, 7])
                                        this.msbDoc.m_dbMaxAbutFoundDisp[n, 7] = abutFoundTran;
                                }
                                if (j == countLines - 1)
                                {
                                    this.msbDoc.m_dbResidualRelDeckAbutDisp[n, 7] = total;
                                    this.msbDoc.m_dbResidualBearingDisp[n, 7] = total;
                                    this.msbDoc.m_dbResidualApproachDisp[n, 7] = total;
                                    this.msbDoc.m_dbResidualAbutFoundDisp[n, 7] = abutFoundTran;

                                }
                            }

                            // Progress appears once per processed motion, as n + 1 over the full
                            // motion count, which includes unselected motions.
                            if (this.mainWindow != null)
                            {
                                this.mainWindow.txtMSBStatus.Text = string.Format("Reading done for motion {0:d}/{1:d}.", n + 1, numDims);
                            }
                        }
                    }
                }
            }


            // Set before the .EDP write, so it stays true even if that write fails and the method
            // returns false.
            msbDoc.m_blBentDataReady = true; //report that the results are currently ready for viewing

            // .EDP has one line per motion whose selection flag is exactly 1. This includes
            // motions marked failed, whose rows still hold zeros, which become 1e-50 below.
            string filename3 = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + ".EDP";

            StreamWriter file = null;
            // Opening a StreamWriter on a path replaces any existing file there.
            try
            {
                file = new StreamWriter(filename3);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in opening file '{0}' for writing!", filename3), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            // Values below this floor, including zeros, are replaced in place in msbDoc before
            // they are written, so the stored arrays change as well as the file.
            const double DELTA = 1.0e-50;

            //write the edp.
            for (i = 0; i < numDims; i++)
            {
                // Line layout: numCols maximum drift resultants, numCols residual drift
                // resultants, eight abutment values, then numCols residual horizontal pilecap
                // values, for 3 * numCols + 8 numbers. Example: 4 columns give 20 numbers.
                if (msbDoc.m_intMultiMotionMotion_Selected[i] == 1)
                {
                    for (k = 0; k < numCols; k++)
                    {
                        if (this.msbDoc.m_dbMaxDriftRatioSRSS[i, k + 1] < DELTA)
                            this.msbDoc.m_dbMaxDriftRatioSRSS[i, k + 1] = DELTA;
                        // The e format writes exponential notation with six decimals and a
                        // three-digit exponent, for example 1.500000e-001. It uses the current
                        // culture's decimal separator.
                        file.Write("{0:e} ", this.msbDoc.m_dbMaxDriftRatioSRSS[i, k + 1]);
                    }

                    for (k = 0; k < numCols; k++)
                    {
                        if (this.msbDoc.m_dbResidualDriftRatioSRSS[i, k + 1] < DELTA)
                            this.msbDoc.m_dbResidualDriftRatioSRSS[i, k + 1] = DELTA;
                        file.Write("{0:e} ", this.msbDoc.m_dbResidualDriftRatioSRSS[i, k + 1]);
                    }


                    if (this.msbDoc.m_dbMaxRelDeckAbutDisp[i, 0] < DELTA)
                        this.msbDoc.m_dbMaxRelDeckAbutDisp[i, 0] = DELTA;
                    if (this.msbDoc.m_dbMaxRelDeckAbutDisp[i, 4] < DELTA)
                        this.msbDoc.m_dbMaxRelDeckAbutDisp[i, 4] = DELTA;
                    if (this.msbDoc.m_dbMaxBearingDisp[i, 3] < DELTA)
                        this.msbDoc.m_dbMaxBearingDisp[i, 3] = DELTA;
                    if (this.msbDoc.m_dbMaxBearingDisp[i, 7] < DELTA)
                        this.msbDoc.m_dbMaxBearingDisp[i, 7] = DELTA;
                    if (this.msbDoc.m_dbResidualApproachDisp[i, 2] < DELTA)
                        this.msbDoc.m_dbResidualApproachDisp[i, 2] = DELTA;
                    if (this.msbDoc.m_dbResidualApproachDisp[i, 6] < DELTA)
                        this.msbDoc.m_dbResidualApproachDisp[i, 6] = DELTA;

                    if (this.msbDoc.m_dbResidualAbutFoundDisp[i, 3] < DELTA)
                        this.msbDoc.m_dbResidualAbutFoundDisp[i, 3] = DELTA;
                    if (this.msbDoc.m_dbResidualAbutFoundDisp[i, 7] < DELTA)
                        this.msbDoc.m_dbResidualAbutFoundDisp[i, 7] = DELTA;

                    // The eight abutment values, in order: maximum relative slot 0 and 4, maximum
                    // bearing resultant slot 3 and 7, residual approach slot 2 and 6, and residual
                    // foundation resultant slot 3 and 7.
                    file.Write("{0:e} {1:e} {2:e} {3:e} {4:e} {5:e} {6:e} {7:e} ", this.msbDoc.m_dbMaxRelDeckAbutDisp[i, 0], this.msbDoc.m_dbMaxRelDeckAbutDisp[i, 4],
                        this.msbDoc.m_dbMaxBearingDisp[i, 3], this.msbDoc.m_dbMaxBearingDisp[i, 7],
                        this.msbDoc.m_dbResidualApproachDisp[i, 2], this.msbDoc.m_dbResidualApproachDisp[i, 6],
                        this.msbDoc.m_dbResidualAbutFoundDisp[i, 3], this.msbDoc.m_dbResidualAbutFoundDisp[i, 7]);

                    for (k = 0; k < numCols; k++)
                    {
                        if (this.msbDoc.m_dbResidualPilecapDisp[i, k + 1, 3] < DELTA)
                            this.msbDoc.m_dbResidualPilecapDisp[i, k + 1, 3] = DELTA;
                        file.Write("{0:e} ", this.msbDoc.m_dbResidualPilecapDisp[i, k + 1, 3]);
                    }

                    // Each line ends with a bare newline character, after a trailing space that
                    // follows the last value.
                    file.Write("\n");
                }
            }

            file.Close();

            // .RD layout: the motion count, then one runDone value per motion in list order. This
            // includes unselected motions, whose value this method leaves unchanged.
            string filename4 = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + ".RD";

            try
            {
                file = new StreamWriter(filename4);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in opening file '{0}' for writing!", filename4), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }


            file.WriteLine("{0:d}", msbDoc.m_intMultiMotion_numMotions);

            for (i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
            {
                file.WriteLine("{0:d}", msbDoc.m_intMultiMotion_runDone[i]);
            }

            file.Close();

            //Write flags to indicate the first motion of each event

            msbDoc.m_intBinFirstMotion = new int[msbDoc.m_intMultiMotion_numMotions];

            // Counts motions that are selected and not marked -1. The same pass flags the first
            // such motion in each run of consecutive motions that share a name.
            msbDoc.m_intNumActual = 0;

            bool flag = true;

            for (n = 0; n < msbDoc.m_intMultiMotion_numMotions; n++)
            {
                // The flag resets whenever the motion name differs from the previous entry, so
                // only consecutive equal names form one group. Example: with names A, A, B and the
                // first A failed, the flags are set at indices 1 and 2.
                if ((n == 0) || ((n > 0) && (msbDoc.m_strArrMultiMotion_motionNames[n].CompareTo(msbDoc.m_strArrMultiMotion_motionNames[n - 1]) != 0)))
                {
                    flag = true;
                }

                if ((msbDoc.m_intMultiMotionMotion_Selected[n] != 0) && (msbDoc.m_intMultiMotion_runDone[n] != -1))
                {
                    msbDoc.m_intNumActual++;

                    if (flag == true)
                    {
                        msbDoc.m_intBinFirstMotion[n] = 1;
                        flag = false;
                    }
                }
            }
            // Sets the process current directory to the model folder. The relative paths above
            // resolved against whatever directory was current when the method began.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);

            msbDoc.m_blMultiMotionOutputDataReady = true; //no need to call this again if the data is already loaded previously.

            if (this.mainWindow != null)
            {
                // Overwrites the last per-motion progress message once every file has been read
                // and written.
                this.mainWindow.txtMSBStatus.Text = "Ready";
            }
            return (true);
        }

        /// <summary>
        /// For each selected, complete motion, finds the peak scaled input accelerations, the peak
        /// deck displacement relative to the reference state and the peak deck acceleration. It
        /// then writes .RD and the first-motion flags as ReadMultiMotionOutput does; unlike that
        /// method it writes no .EDP file and leaves m_blBentDataReady alone. It returns false after
        /// a warning when a required file is missing.
        /// </summary>
        public bool ReadMultiMotionOutputMaxDispAndAcc()
        {
            // Separate cache flag from the drift reader, set only at the end of a full successful
            // pass.
            if (msbDoc.m_blMultiMotionOutputDataReady_MaxDispAndAcc)
            {
                return (true);
            }

            int i, j, k, n, m;
            int numDims;

            // Always true, so rotation to global axes depends only on
            // m_blMultiSpanActivateHorizontalAlignment.
            bool resetGlobalAxesFlag = true;

            int counter = 0, numOfString;
            int vectorSize = 3;
            int countLines;
            int numOutSteps;
            // Deck node count. It sizes the reference array, limits the sampled nodes and indexes
            // the alignment angles.
            int numDeckNodes = msbDoc.m_intNumMultiSpanDeckNodes;

            double PI = Math.Acos(-1.0);
            double currDist;

            string filename;
            string maintainFolder = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\";
            string filename2 = maintainFolder + msbDoc.m_strFileName + ".tim";

            string[] strArray;
            string[] newStrArray;
            string[] result;

            string path;

            double deltaT;

            double[] globalCoords = new double[2];
            double[] currDisp = new double[3];
            double[] decDisp = new double[18];
            // Reference deck state per node, converted to the same units as the step values it is
            // subtracted from.
            double[,] residualDeckDisp = new double[numDeckNodes, vectorSize];

            StreamReader iReader = null;

            numDims = msbDoc.m_intMultiMotion_numMotions;

            // Slots 0..2 hold components and slot 3 the horizontal resultant. m_dbMaxFreefieldAcc
            // is not written in this method, so this allocation only resets it to zeros.
            msbDoc.m_dbMaxBridgeAcc = new double[numDims, 4];
            msbDoc.m_dbMaxBridgeDisp = new double[numDims, 4];
            msbDoc.m_dbMaxFreefieldAcc = new double[numDims, 4];
            // m_dbMaxInputAcc starts at zero, and slots 0..2 are raised without a first-sample
            // seed, so they hold absolute peaks.
            msbDoc.m_dbMaxInputAcc = new double[numDims, 4];

            // Intensity measures are reallocated and reread here as well, overwriting the values
            // any other multi-motion reader loaded.
            msbDoc.m_dbPGA = new double[numDims, 4];
            msbDoc.m_dbPGV = new double[numDims, 4];
            msbDoc.m_dbPGD = new double[numDims, 4];
            msbDoc.m_dbSMD = new double[numDims, 4];
            msbDoc.m_dbCAV = new double[numDims, 4];
            msbDoc.m_dbAriasBracketed = new double[numDims, 4];
            msbDoc.m_dbSa = new double[numDims, 4];
            msbDoc.m_dbSv = new double[numDims, 4];
            msbDoc.m_dbSd = new double[numDims, 4];
            msbDoc.m_dbPSa = new double[numDims, 4];
            msbDoc.m_dbPSv = new double[numDims, 4];

            filename = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + ".IM";
            try
            {
                iReader = new StreamReader(filename);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("Could not read file '{0}'!", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            counter = 0;
            // The .IM file is read with the same four-lines-per-selected-motion layout and field
            // order as in ReadMultiMotionOutput.
            for (n = 0; n < numDims; n++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[n] == 1)
                {
                    for (m = 0; m < 4; m++)
                    {
                        string data = iReader.ReadLine();
                        string[] newData = data.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        counter = 0;
                        msbDoc.m_dbPGA[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPGV[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPGD[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSMD[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbCAV[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbAriasBracketed[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSa[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSv[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSd[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPSa[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPSv[n, m] = Convert.ToDouble(newData[counter++]);
                    }
                }
            }
            iReader.Close();

            // Per-motion pass with the same folder, .tim and completeness rules as
            // ReadMultiMotionOutput. A motion marked -1 keeps zeros in every array below.
            for (n = 0; n < numDims; n++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[n] != 0)
                {
                    string pathNoPostfix;
                    int lastIndex;
                    string dirNoPostfix;


                    path = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[n] + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[n] + "\\" + msbDoc.m_strArrMultiMotion_motionNames[n] + msbDoc.m_strFileNameSfx + "\\";
                    pathNoPostfix = msbDoc.m_strArrMultiMotion_motionDirs[n];
                    lastIndex = pathNoPostfix.LastIndexOf('\\');
                    dirNoPostfix = pathNoPostfix.Substring(lastIndex + 1);
                    filename2 = path + dirNoPostfix + ".tim";

                    try
                    {
                        strArray = System.IO.File.ReadAllLines(filename2);
                    }
                    catch (System.Exception e)
                    {
                        MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename2), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return (false);
                    }

                    newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                    if (newStrArray.Length == 0)     // empty .tim file
                    {
                        // An empty .tim file marks the motion failed without an error message, and
                        // the motion gets no peak values.
                        msbDoc.m_intMultiMotion_runDone[n] = -1;               //-->
                    }
                    else
                    {

                        countLines = newStrArray.Length;
                        result = newStrArray[countLines - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        deltaT = Convert.ToDouble(result[0]);

                        //  deltaT (or end time of the time history) must be within one time step difference of the specified total ground motion time to be considered a complete analysis.
                        if (msbDoc.m_intFEAType != (int)MSBFEAType.Multiple_Support || (!msbDoc.m_blMultiSupport && !msbDoc.m_blAdvancedSeismicAnalysis))
                        {
                            if (msbDoc.m_intMultiMotion_ComputeResponseType == (int)MSBMultiMotion_ComputeResponseType.Full_Time_History)
                            {
                                // if the analysis is not converged:
                                if (deltaT < msbDoc.m_dbMultiMotion_TotalTime - 2 * msbDoc.m_dbOutputInterval)   //-->
                                {
                                    msbDoc.m_intMultiMotion_runDone[n] = -1;           //-->
                                    continue;           //-->
                                }
                            }
                            else
                            {
                                if (deltaT < 0.95 * (msbDoc.m_intMultiMotionMotion_numOfPoints[n] * msbDoc.m_dbMultiMotionMotion_timeStep[n] - 2 * msbDoc.m_dbOutputInterval))
                                {
                                    msbDoc.m_intMultiMotion_runDone[n] = -1;           //-->
                                    continue;           //-->
                                }
                            }
                        }

                        numOfString = countLines;

                        if (numOfString <= 0)
                        {
                            msbDoc.m_intMultiMotion_runDone[n] = -1;
                        }
                        else
                        {
                            // numOutSteps sizes deckAbsAcc, so it also limits how many .deckacc
                            // lines can be processed.
                            numOutSteps = numOfString;

                            double[] timeHist = new double[numOutSteps];
                            for (k = 0; k < numOutSteps; k++)
                            {
                                result = newStrArray[k].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                timeHist[k] = Convert.ToDouble(result[0]);
                            }

                            // input acceleration

                            string filenameAcc = path + "acc_value" + ".txt";

                            string filenameAccY = path + "acc_valueY" + ".txt";

                            string filenameAccZ = path + "acc_valueZ" + ".txt";

                            // The input records sit in the motion folder itself and are not named
                            // after the motion: acc_value.txt, acc_valueY.txt and acc_valueZ.txt.
                            // Each holds one value per non-blank line.
                            try
                            {
                                strArray = System.IO.File.ReadAllLines(filenameAcc);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filenameAcc), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }


                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            counter = newStrArray.Length;

                            var accXTimes = new double[counter];
                            var accXValues = new double[counter];

                            for (j = 0; j < counter; j++)
                            {
                                // Sample j gets time (j + 1) * time step, so the first sample is
                                // at one step rather than zero. Example: a step of 0.01 gives
                                // 0.01, 0.02, 0.03 and so on.
                                accXTimes[j] = msbDoc.m_dbMultiMotionMotion_timeStep[n] * (j + 1);

                                // Each direction has its own scale factor. The scaled values feed
                                // both the peaks and the interpolation used for deck acceleration.
                                accXValues[j] = (msbDoc.m_dbScaleFactor) * Convert.ToDouble(newStrArray[j]);

                                if (Math.Abs(accXValues[j]) >
                                  (msbDoc.m_dbMaxInputAcc[n, 0]))
                                    (msbDoc.m_dbMaxInputAcc[n, 0]) = Math.Abs(accXValues[j]);
                            }

                            try
                            {
                                strArray = System.IO.File.ReadAllLines(filenameAccY);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filenameAccY), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }
                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            counter = newStrArray.Length;

                            var accYTimes = new double[counter];
                            var accYValues = new double[counter];

                            for (j = 0; j < counter; j++)
                            {
                                accYTimes[j] = msbDoc.m_dbMultiMotionMotion_timeStep[n] * (j + 1);

                                accYValues[j] = (msbDoc.m_dbScaleFactorY) * Convert.ToDouble(newStrArray[j]);

                                if (Math.Abs(accYValues[j]) >
                                  (msbDoc.m_dbMaxInputAcc[n, 1]))
                                    (msbDoc.m_dbMaxInputAcc[n, 1]) = Math.Abs(accYValues[j]);

                            }
                            // Horizontal resultant per sample, over the length of the X record.
                            // The Y record needs at least as many non-blank lines, or indexing
                            // throws.
                            for (j = 0; j < accXValues.Length; j++)
                            {

                                currDist = Math.Sqrt(accXValues[j] * accXValues[j] + accYValues[j] * accYValues[j]);

                                // The first sample seeds slot 3, and later samples can only raise
                                // it.
                                if (j == 0)
                                {

                                    (msbDoc.m_dbMaxInputAcc[n, 3]) = currDist;
                                }
                                else
                                {
                                    if (currDist >
                                      (msbDoc.m_dbMaxInputAcc[n, 3]))
                                        (msbDoc.m_dbMaxInputAcc[n, 3]) = currDist;

                                }
                            }

                            try
                            {
                                strArray = System.IO.File.ReadAllLines(filenameAccZ);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filenameAccZ), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }
                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            counter = newStrArray.Length;

                            var accZTimes = new double[counter];
                            var accZValues = new double[counter];

                            for (j = 0; j < counter; j++)
                            {
                                accZTimes[j] = msbDoc.m_dbMultiMotionMotion_timeStep[n] * (j + 1);

                                accZValues[j] = (msbDoc.m_dbScaleFactorZ) * Convert.ToDouble(newStrArray[j]);

                                if (Math.Abs(accZValues[j]) >
                                  (msbDoc.m_dbMaxInputAcc[n, 2]))
                                    (msbDoc.m_dbMaxInputAcc[n, 2]) = Math.Abs(accZValues[j]);
                            }

                            // Load Displacement
                            //LOADING MAX Displacements

                            string deckDispFile = path + dirNoPostfix + ".deckdispg";

                            // The last line of .deckdispg is the reference deck state: three
                            // values per deck node at columns i * 3 + k + 1, converted to inches
                            // in the English-with-SI case.
                            try
                            {
                                strArray = System.IO.File.ReadAllLines(deckDispFile);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", deckDispFile), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }

                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            countLines = newStrArray.Length;
                            result = newStrArray[countLines - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                            for (i = 0; i < numDeckNodes; i++)
                            {
                                for (j = 0; j < 3; j++)
                                {
                                    currDisp[j] =
                                        Convert.ToDouble(result[(i) * vectorSize + j + 1]);

                                    if (msbDoc.m_intUnit == (int)MSBUnit.English && msbDoc.m_blTclUseSI == true)
                                    {
                                        currDisp[j] = currDisp[j] * msbDoc.mToin;
                                    }
                                    residualDeckDisp[i, j] = currDisp[j];

                                }


                            }

                            // the max bridge displacements (deck)
                            filename = path + dirNoPostfix + ".deckdisp";

                            try
                            {
                                strArray = System.IO.File.ReadAllLines(filename);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }
                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            countLines = newStrArray.Length;

                            // Each .deckdisp line is one step. Peaks are absolute differences from
                            // the reference state, taken per component.
                            for (j = 0; j < countLines; j++)
                            {
                                result = newStrArray[j].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                int numSections = msbDoc.m_intNumOfDeckBeamElements + 1;
                                // Only every numSections-th node is sampled, where numSections is
                                // the deck beam element count plus one. Example: a count of 4
                                // gives nodes 0, 5, 10 and so on below numDeckNodes.
                                for (i = 0; i < numDeckNodes; i = i + numSections)
                                {
                                    for (k = 0; k < vectorSize; k++)
                                    {

                                        currDisp[k] = Convert.ToDouble(result[(i) * vectorSize + k + 1]);

                                        if (msbDoc.m_intUnit == (int)MSBUnit.English && msbDoc.m_blTclUseSI == true)
                                        {
                                            currDisp[k] = currDisp[k] * msbDoc.mToin;
                                        }
                                        decDisp[k] = Math.Abs(currDisp[k] - residualDeckDisp[i, k]);
                                    }

                                    // With horizontal alignment on, the absolute components are
                                    // rotated by the node's alignment angle in degrees, using x' =
                                    // x cos a - y sin a and y' = x sin a + y cos a. currDist
                                    // briefly holds the angle in radians. Example: 90 degrees maps
                                    // (1, 0) to about (0, 1).
                                    if (resetGlobalAxesFlag == true && msbDoc.m_blMultiSpanActivateHorizontalAlignment == true)
                                    {

                                        currDist = msbDoc.m_dbMultiSpanDeckAlignmentAngle[(i)] * PI / 180.0;
                                        globalCoords[0] = decDisp[0] * Math.Cos(currDist) - (decDisp[1]) * Math.Sin(currDist);
                                        globalCoords[1] = decDisp[0] * Math.Sin(currDist) + (decDisp[1]) * Math.Cos(currDist);
                                        decDisp[0] = globalCoords[0];
                                        decDisp[1] = globalCoords[1];
                                    }

                                    for (k = 0; k < vectorSize; k++)
                                    {
                                        // On the first line, each sampled node overwrites the
                                        // entry, so the seed is the last sampled node's value;
                                        // after that, lines can only raise it.
                                        if (j == 0)
                                        {
                                            this.msbDoc.m_dbMaxBridgeDisp[n, k] = decDisp[k];
                                        }
                                        else
                                        {
                                            if (decDisp[k] > this.msbDoc.m_dbMaxBridgeDisp[n, k])
                                            {
                                                this.msbDoc.m_dbMaxBridgeDisp[n, k] = decDisp[k];
                                            }
                                        }
                                    }

                                    // A rotation keeps the length of the vector, so this
                                    // horizontal resultant is the same with or without alignment.
                                    currDist = Math.Sqrt(decDisp[0] * decDisp[0] + decDisp[1] * decDisp[1]);
                                    if (j == 0)
                                    {
                                        this.msbDoc.m_dbMaxBridgeDisp[n, 3] = currDist;
                                    }
                                    else
                                    {
                                        if (currDist > this.msbDoc.m_dbMaxBridgeDisp[n, 3])
                                        {
                                            this.msbDoc.m_dbMaxBridgeDisp[n, 3] = currDist;
                                        }
                                    }
                                }
                            }

                            // One row per .tim step. The rows stay zero unless the analysis type
                            // below holds; in that case the ground acceleration at each output
                            // time is added to the deck values.
                            double[,] deckAbsAcc = new double[numOutSteps, vectorSize];
                            if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Motion
                                || (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support
                                && (msbDoc.m_blMultiSupport == true || msbDoc.m_blAdvancedSeismicAnalysis)))
                            {
                                for (j = 0; j < numOutSteps; j++)
                                {
                                    // msbDoc.Interp gets the scaled input samples with their times
                                    // and is evaluated at each .tim time, one call per direction.
                                    deckAbsAcc[j, 0] = msbDoc.Interp(accXTimes, accXValues, timeHist[j], accXTimes.Length);
                                    deckAbsAcc[j, 1] = msbDoc.Interp(accYTimes, accYValues, timeHist[j], accYTimes.Length);
                                    deckAbsAcc[j, 2] = msbDoc.Interp(accZTimes, accZValues, timeHist[j], accZTimes.Length);

                                }
                            }

                            // Load deck acc

                            filename = path + dirNoPostfix + ".deckacc";


                            try
                            {
                                strArray = System.IO.File.ReadAllLines(filename);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return (false);
                            }
                            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                            countLines = newStrArray.Length;

                            // Rows of .deckacc are matched to deckAbsAcc rows by index, so the
                            // file may not have more non-blank lines than .tim.
                            for (j = 0; j < countLines; j++)
                            {
                                result = newStrArray[j].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                                // Unlike the displacement pass, every deck node is visited here,
                                // not just every numSections-th one.
                                for (i = 0; i < numDeckNodes; i++)
                                {
                                    for (k = 0; k < vectorSize; k++)
                                    {

                                        currDisp[k] = Convert.ToDouble(result[(i) * vectorSize + k + 1]);
                                        // Metric output, and SI output shown in English units, is
                                        // divided by 9.81; values from an English analysis are
                                        // kept as read.
                                        if (msbDoc.m_intUnit == (int)MSBUnit.Metric || (msbDoc.m_intUnit == (int)MSBUnit.English && msbDoc.m_blTclUseSI == true))
                                        {
                                            currDisp[k] = currDisp[k] / 9.81;  //  gravity acceleration
                                        }

                                        // The interpolated ground value is added before the
                                        // absolute value is taken, so for those analysis types the
                                        // peak is of deck plus ground acceleration.
                                        decDisp[k] = Math.Abs(currDisp[k] + deckAbsAcc[j, k]);
                                    }

                                    if (resetGlobalAxesFlag == true && msbDoc.m_blMultiSpanActivateHorizontalAlignment == true)
                                    {

                                        currDist = msbDoc.m_dbMultiSpanDeckAlignmentAngle[(i)] * PI / 180.0;
                                        globalCoords[0] = decDisp[0] * Math.Cos(currDist) - (decDisp[1]) * Math.Sin(currDist);
                                        globalCoords[1] = decDisp[0] * Math.Sin(currDist) + (decDisp[1]) * Math.Cos(currDist);
                                        decDisp[0] = globalCoords[0];
                                        decDisp[1] = globalCoords[1];
                                    }

                                    for (k = 0; k < vectorSize; k++)
                                    {
                                        if (j == 0)
                                        {
                                            this.msbDoc.m_dbMaxBridgeAcc[n, k] = decDisp[k];
                                        }
                                        else
                                        {
                                            if (decDisp[k] > this.msbDoc.m_dbMaxBridgeAcc[n, k])
                                            {
                                                this.msbDoc.m_dbMaxBridgeAcc[n, k] = decDisp[k];
                                            }
                                        }
                                    }
                                    currDist = Math.Sqrt(decDisp[0] * decDisp[0] + decDisp[1] * decDisp[1]);
                                    if (j == 0)
                                    {
                                        this.msbDoc.m_dbMaxBridgeAcc[n, 3] = currDist;
                                    }
                                    else
                                    {
                                        if (currDist > this.msbDoc.m_dbMaxBridgeAcc[n, 3])
                                        {
                                            this.msbDoc.m_dbMaxBridgeAcc[n, 3] = currDist;
                                        }
                                    }
                                }
                            }

                            if (this.mainWindow != null)
                            {
                                this.mainWindow.txtMSBStatus.Text = string.Format("Reading done for motion {0:d}/{1:d}.", n + 1, numDims);
                            }
                        }
                    }
                }
            }

            // .RD and the first-motion flags are rebuilt exactly as in ReadMultiMotionOutput, from
            // the runDone values this pass left.
            string filenameRD = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + ".RD";
            StreamWriter file = null;
            try
            {
                file = new StreamWriter(filenameRD);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in opening file '{0}' for writing!", filenameRD), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            file.WriteLine("{0:d}", msbDoc.m_intMultiMotion_numMotions);

            for (i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
            {
                file.WriteLine("{0:d}", msbDoc.m_intMultiMotion_runDone[i]);
            }

            file.Close();

            //Write flags to indicate the first motion of each event

            msbDoc.m_intBinFirstMotion = new int[msbDoc.m_intMultiMotion_numMotions];

            msbDoc.m_intNumActual = 0;

            bool flag = true;

            for (n = 0; n < msbDoc.m_intMultiMotion_numMotions; n++)
            {
                if ((n == 0) || ((n > 0) && (msbDoc.m_strArrMultiMotion_motionNames[n].CompareTo(msbDoc.m_strArrMultiMotion_motionNames[n - 1]) != 0)))
                {
                    flag = true;
                }

                if ((msbDoc.m_intMultiMotionMotion_Selected[n] != 0) && (msbDoc.m_intMultiMotion_runDone[n] != -1))
                {
                    msbDoc.m_intNumActual++;

                    if (flag == true)
                    {
                        msbDoc.m_intBinFirstMotion[n] = 1;
                        flag = false;
                    }
                }
            }
            // Sets the current directory to the model folder after all relative reads and writes
            // are done, as the other multi-motion readers do.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
            msbDoc.m_blMultiMotionOutputDataReady_MaxDispAndAcc = true; //no need to call this again if the data is already loaded previously.
            if (this.mainWindow != null)
            {
                this.mainWindow.txtMSBStatus.Text = "Ready";
            }

            return true;
        }

        /// <summary>
        /// Loads peak column forces, column moments and abutment forces for each selected, complete
        /// motion by passing freshly zeroed arrays to ReadMaxForces. It then writes .RD and the
        /// first-motion flags. It is cached by its own ready flag and returns false only for a
        /// missing .IM, .tim or .RD write target.
        /// </summary>
        public bool ReadMultiMotionOutputMaxShearAndMoment()
        {
            if (msbDoc.m_blMultiMotionOutputDataReady_MaxShearAndMoment)
            {
                return (true);
            }

            int i, k, n, m;
            int numDims;

            int counter = 0, numOfString;
            int countLines;
            int numOutSteps;
            double PI = Math.Acos(-1.0);

            string filename;
            string maintainFolder = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\";
            string filename2 = maintainFolder + msbDoc.m_strFileName + ".tim";

            string[] strArray;
            string[] newStrArray;
            string[] result;


            string path;

            double deltaT;

            StreamReader iReader = null;


            int NumCols = msbDoc.m_intTotalNumberOfColumns;
            int n1 = msbDoc.m_intNumMultiSpanColumnNodes;



            numDims = msbDoc.m_intMultiMotion_numMotions;

            counter = 0;

            // Column arrays have slot 0 for the envelope and columns at 1..N, each with three
            // components and a horizontal resultant. They start at zero, which ReadMaxForces needs
            // because it can only raise values.
            msbDoc.m_dbMaxColForces = new double[numDims, msbDoc.m_intTotalNumberOfColumns + 1, 4];
            msbDoc.m_dbMaxColBendingMoments = new double[numDims, msbDoc.m_intTotalNumberOfColumns + 1, 4];
            msbDoc.m_dbMaxColBaseForces = new double[numDims, msbDoc.m_intTotalNumberOfColumns + 1, 4];
            msbDoc.m_dbMaxColBaseBendingMoments = new double[numDims, msbDoc.m_intTotalNumberOfColumns + 1, 4];
            // Abutment force peaks: slots 0..3 come from the left file and 4..7 from the right
            // file.
            msbDoc.m_dbMaxAbutForces = new double[numDims, 8];

            msbDoc.m_dbPGA = new double[numDims, 4];
            msbDoc.m_dbPGV = new double[numDims, 4];
            msbDoc.m_dbPGD = new double[numDims, 4];
            msbDoc.m_dbSMD = new double[numDims, 4];
            msbDoc.m_dbCAV = new double[numDims, 4];
            msbDoc.m_dbAriasBracketed = new double[numDims, 4];
            msbDoc.m_dbSa = new double[numDims, 4];
            msbDoc.m_dbSv = new double[numDims, 4];
            msbDoc.m_dbSd = new double[numDims, 4];
            msbDoc.m_dbPSa = new double[numDims, 4];
            msbDoc.m_dbPSv = new double[numDims, 4];

            // MSB intensity measures data

            filename = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + ".IM";
            try
            {
                iReader = new StreamReader(filename);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("Could not read file '{0}'!", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            counter = 0;
            // Same .IM layout and read order as the other two multi-motion readers.
            for (n = 0; n < numDims; n++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[n] == 1)
                {
                    for (m = 0; m < 4; m++)
                    {
                        string data = iReader.ReadLine();
                        string[] newData = data.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        counter = 0;
                        msbDoc.m_dbPGA[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPGV[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPGD[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSMD[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbCAV[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbAriasBracketed[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSa[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSv[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbSd[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPSa[n, m] = Convert.ToDouble(newData[counter++]);
                        msbDoc.m_dbPSv[n, m] = Convert.ToDouble(newData[counter++]);
                    }
                }
            }
            iReader.Close();

            double[] maxPosition = new double[3];

            double[,] residualColDisp = new double[NumCols, 2];

            // Same folder, .tim and completeness rules as the other multi-motion readers. A failed
            // motion keeps zeros in every force array.
            for (n = 0; n < numDims; n++)
            {
                //msbDoc.m_intMultiMotionMotion_Selected[n] between 0 and 1
                if (msbDoc.m_intMultiMotionMotion_Selected[n] != 0)
                {
                    string pathNoPostfix;
                    int lastIndex;
                    string dirNoPostfix;

                    path = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[n] + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[n] + "\\" + msbDoc.m_strArrMultiMotion_motionNames[n] + msbDoc.m_strFileNameSfx + "\\";
                    pathNoPostfix = msbDoc.m_strArrMultiMotion_motionDirs[n];
                    lastIndex = pathNoPostfix.LastIndexOf('\\');
                    dirNoPostfix = pathNoPostfix.Substring(lastIndex + 1);
                    filename2 = path + dirNoPostfix + ".tim";

                    try
                    {
                        strArray = System.IO.File.ReadAllLines(filename2);
                    }
                    catch (System.Exception e)
                    {
                        MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename2), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return (false);
                    }

                    newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();
                    if (newStrArray.Length == 0)     // empty .tim file
                    {
                        msbDoc.m_intMultiMotion_runDone[n] = -1;               //-->
                    }
                    else
                    {

                        countLines = newStrArray.Length;
                        result = newStrArray[countLines - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        deltaT = Convert.ToDouble(result[0]);

                        //  deltaT (or end time of the time history) must be within one time step difference of the specified total ground motion time to be considered a complete analysis.
                        if (msbDoc.m_intFEAType != (int)MSBFEAType.Multiple_Support || (!msbDoc.m_blMultiSupport && !msbDoc.m_blAdvancedSeismicAnalysis))
                        {
                            if (msbDoc.m_intMultiMotion_ComputeResponseType == (int)MSBMultiMotion_ComputeResponseType.Full_Time_History)
                            {
                                // if the analysis is not converged:
                                if (deltaT < msbDoc.m_dbMultiMotion_TotalTime - 2 * msbDoc.m_dbOutputInterval)   //-->
                                {
                                    msbDoc.m_intMultiMotion_runDone[n] = -1;           //-->
                                    continue;           //-->
                                }
                            }
                            else
                            {
                                if (deltaT < 0.95 * (msbDoc.m_intMultiMotionMotion_numOfPoints[n] * msbDoc.m_dbMultiMotionMotion_timeStep[n] - 2 * msbDoc.m_dbOutputInterval))
                                {
                                    msbDoc.m_intMultiMotion_runDone[n] = -1;           //-->
                                    continue;           //-->
                                }
                            }
                        }


                        numOfString = countLines;

                        if (numOfString <= 0)
                        {
                            msbDoc.m_intMultiMotion_runDone[n] = -1;
                        }
                        else
                        {
                            numOutSteps = numOfString;
                            double[] timeHist = new double[numOutSteps];
                            for (k = 0; k < numOutSteps; k++)
                            {
                                result = newStrArray[k].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                timeHist[k] = Convert.ToDouble(result[0]);
                            }


                            // ReadMaxForces adds its own extensions to this base. It returns
                            // nothing, so missing force files do not stop this method from
                            // returning true.
                            string pathFile = path + dirNoPostfix;
                            ReadMaxForces(
                                    pathFile, numOutSteps, n,
                                    msbDoc.m_dbMaxColForces, msbDoc.m_dbMaxColBendingMoments, msbDoc.m_dbMaxColBaseForces, msbDoc.m_dbMaxColBaseBendingMoments,
                                    msbDoc.m_dbMaxAbutForces);
                        }
                    }
                }
            }


            // .RD and the first-motion flags are rebuilt here as well, so this reader also leaves
            // them matching its own completeness checks.
            string filenameRD = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + ".RD";
            StreamWriter file = null;
            try
            {
                file = new StreamWriter(filenameRD);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in opening file '{0}' for writing!", filenameRD), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }


            file.WriteLine("{0:d}", msbDoc.m_intMultiMotion_numMotions);

            for (i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
            {
                file.WriteLine("{0:d}", msbDoc.m_intMultiMotion_runDone[i]);
            }

            file.Close();

            //Write flags to indicate the first motion of each event

            msbDoc.m_intBinFirstMotion = new int[msbDoc.m_intMultiMotion_numMotions];

            msbDoc.m_intNumActual = 0;

            bool flag = true;

            for (n = 0; n < msbDoc.m_intMultiMotion_numMotions; n++)
            {
                if ((n == 0) || ((n > 0) && (msbDoc.m_strArrMultiMotion_motionNames[n].CompareTo(msbDoc.m_strArrMultiMotion_motionNames[n - 1]) != 0)))
                {
                    flag = true;
                }

                if ((msbDoc.m_intMultiMotionMotion_Selected[n] != 0) && (msbDoc.m_intMultiMotion_runDone[n] != -1))
                {
                    msbDoc.m_intNumActual++;

                    if (flag == true)
                    {
                        msbDoc.m_intBinFirstMotion[n] = 1;
                        flag = false;
                    }
                }
            }
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);

            msbDoc.m_blMultiMotionOutputDataReady_MaxShearAndMoment = true; //no need to call this again if the data is already loaded previously.

            if (this.mainWindow != null)
            {
                this.mainWindow.txtMSBStatus.Text = "Ready";
            }
            return (true);
        }

        /// <summary>
        /// Scans the column element force file and the two abutment force files of one motion, and
        /// raises the peak magnitudes in row num of the supplied arrays. Because it never lowers a
        /// value, the arrays must start at zero or hold earlier peaks. A missing .colforce returns
        /// silently; a missing abutment file shows a warning and returns, leaving later peaks
        /// unread.
        /// </summary>
        public void ReadMaxForces(
            string strFileLocation, int numOutSteps, int num,
            double[,,] MaxColForces, double[,,] MaxColBendingMoments, double[,,] MaxColBaseForces, double[,,] MaxColBaseBendingMoments,
            double[,] MaxAbutForces)
        {
            // Twelve values per column element, six for each end. The same width is used as the
            // block size for each abutment spring.
            int vectorSize = 12;
            // Default springs per abutment line: the spring count plus 2 when there is more than
            // one spring, otherwise 2. Example: 3 springs give 5 and 1 spring gives 2. The
            // branches below override this default.
            int numSprings = msbDoc.m_intNumMultiSpanSprings > 1 ? msbDoc.m_intNumMultiSpanSprings + 2 : 2;   // For abutment force output (one spring: the two of its one-node form)

            // Abutment types ordered at or below Simple_Friction_Bearing use the spring count
            // directly. The gap type with m_blSimpleElasticPPGapAbutment uses a single spring.
            if (msbDoc.m_intAbutmentModelType <= (int)MSBAbutmentModelType.Simple_Friction_Bearing)
            {
                numSprings = msbDoc.m_intNumMultiSpanSprings;
            }
            else if (msbDoc.m_intAbutmentModelType == (int)MSBAbutmentModelType.L_M_Bilin_Spring_Linear_Bearing_N_PP_Gap && msbDoc.m_blSimpleElasticPPGapAbutment)
            {
                numSprings = 1;
            }

            int i, j, k, colNo, eleNo, col, end;
            double total;
            double[] vals = new double[vectorSize];
            double[] itemp1 = new double[numSprings * vectorSize];
            double[] temp = new double[4];

            // sign conversion switched based on the abutment type
            double sign = 1.0;
            // The sign is applied to the summed abutment components before their magnitudes are
            // taken.
            if (msbDoc.m_intAbutmentModelType == (int)MSBAbutmentModelType.L_M_Bilin_Spring_and_Bearing)
            {
                sign = -1.0;
            }

            string filename1 = strFileLocation + ".colforce";
            string filename2 = strFileLocation + ".labutforce";
            string filename3 = strFileLocation + ".rabutforce";

            // Force output transformation

            int[] colOut1;
            int[] colOut2;
            // Each map takes output slots to raw element values: entries 0..2 are for end 0 and
            // 3..5 for end 1. The first two entries of each end also form the resultant in slot 3.
            int[] zSectionOut1 = { 0, 1, 2, 6, 7, 8 };
            int[] zSectionOut2 = { 4, 3, 5, 10, 9, 11 };

            // Original setting
            colOut1 = new int[] { 1, 2, 0, 7, 8, 6 };
            // Default mapping: forces take raw values 1, 2, 0 and 7, 8, 6; moments take 5, 4, 3
            // and 11, 10, 9.
            colOut2 = new int[] { 5, 4, 3, 11, 10, 9 };


            // Modified setting that calculates resultant force of section
            if (msbDoc.m_blColumnElementForcesInGlobalCoordinateSystem == true)
            {
                // With element forces in global coordinates, forces take raw 0, 1, 2 and 6, 7, 8,
                // and moments take 4, 3, 5 and 10, 9, 11.
                colOut1 = zSectionOut1;
                colOut2 = zSectionOut2;
            }

            // factor stays 1.0 here; every magnitude below is multiplied by it.
            double factor = 1.0;
            double val = 0.0;

            string[] strArray = null;
            string[] newStrArray = null;
            string[] result = null;

            try
            {
                // Silent return: with no .colforce file, neither column nor abutment peaks are
                // updated for this motion.
                strArray = System.IO.File.ReadAllLines(filename1);
            }
            catch (System.Exception e)
            {
                return;
            }

            newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();

            // Reads exactly numOutSteps non-blank lines, so the file must have at least that many.
            for (i = 0; i < numOutSteps; i++)
            {
                result = newStrArray[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                for (col = 0; col < msbDoc.m_intTotalNumberOfColumns; col++)
                {
                    colNo = col + 1;

                    for (eleNo = 0; eleNo < msbDoc.m_intNumColumnElesAboveGrade; eleNo++)
                    {
                        for (k = 0; k < vectorSize; k++)
                        {
                            // Element e of column c is block c * elements + e, and value k sits at
                            // column block * 12 + k + 1. Example: 3 elements per column, column 1,
                            // element 2, value 0 gives (3 + 2) * 12 + 1 = 61.
                            vals[k] = Convert.ToDouble(result[(col * msbDoc.m_intNumColumnElesAboveGrade + eleNo) * vectorSize + k + 1]);
                        }

                        for (k = 0; k < vectorSize; k++)
                        {
                            // Values 3..5 and 9..11 are treated as moments; the rest are forces.
                            bool isMoment = (k >= 3 && k <= 5) || (k >= 9 && k <= 11);

                            // English output from an English analysis only divides moments by 12.
                            // SI output shown in English multiplies forces by kNTokip and moments
                            // by kNTokip and mToft. Metric values pass through unchanged.
                            if (msbDoc.m_intUnit == (int)MSBUnit.English)
                            {
                                if (msbDoc.m_blTclUseSI == false)
                                {
                                    if (isMoment)
                                        vals[k] = vals[k] / 12.0;
                                }
                                else if (isMoment)
                                {
                                    vals[k] = vals[k] * msbDoc.kNTokip * msbDoc.mToft;
                                }
                                else
                                {
                                    vals[k] = vals[k] * msbDoc.kNTokip;
                                }
                            }
                        }

                        // element forces at both ends
                        for (end = 0; end < 2; end++)
                        {
                            // Both element ends feed the same per-column maxima: slot j reads map
                            // entry j + 3 * end. Example: with the default map, end 1, slot 0
                            // reads raw value 7.
                            for (j = 0; j < 3; j++)
                            {
                                val = Math.Abs(vals[colOut1[j + end * 3]] * factor);
                                // Stored values are magnitudes, so the check keeps the largest
                                // absolute value over elements, ends and steps.
                                if (Math.Abs(MaxColForces[num, colNo, j]) < val)
                                {
                                    MaxColForces[num, colNo, j] = val;
                                }
                            }

                            // Resultant of the end's first two mapped values. Example: 3 and 4
                            // give 5.
                            total = Math.Sqrt(vals[colOut1[end * 3]] * vals[colOut1[end * 3]] + vals[colOut1[1 + end * 3]] * vals[colOut1[1 + end * 3]]) * factor;
                            if (Math.Abs(MaxColForces[num, colNo, 3]) < total)
                            {
                                MaxColForces[num, colNo, 3] = total;
                            }
                        }

                        // element moments at both ends
                        for (end = 0; end < 2; end++)
                        {
                            for (j = 0; j < 3; j++)
                            {
                                val = Math.Abs(vals[colOut2[j + end * 3]] * factor);
                                if (Math.Abs(MaxColBendingMoments[num, colNo, j]) < val)
                                {
                                    MaxColBendingMoments[num, colNo, j] = val;
                                }
                            }

                            total = Math.Sqrt(vals[colOut2[end * 3]] * vals[colOut2[end * 3]] + vals[colOut2[1 + end * 3]] * vals[colOut2[1 + end * 3]]) * factor;
                            if (Math.Abs(MaxColBendingMoments[num, colNo, 3]) < total)
                            {
                                MaxColBendingMoments[num, colNo, 3] = total;
                            }
                        }

                        // column base
                        if (eleNo == 0)
                        {
                            // The base envelope uses only end 0 of element 0 in each column.
                            for (j = 0; j < 3; j++)
                            {
                                val = Math.Abs(vals[colOut1[j]] * factor);
                                if (Math.Abs(MaxColBaseForces[num, colNo, j]) < val)
                                {
                                    MaxColBaseForces[num, colNo, j] = val;
                                }
                            }

                            total = Math.Sqrt(vals[colOut1[0]] * vals[colOut1[0]] + vals[colOut1[1]] * vals[colOut1[1]]) * factor;
                            if (Math.Abs(MaxColBaseForces[num, colNo, 3]) < total)
                            {
                                MaxColBaseForces[num, colNo, 3] = total;
                            }

                            for (j = 0; j < 3; j++)
                            {
                                val = Math.Abs(vals[colOut2[j]] * factor);
                                if (Math.Abs(MaxColBaseBendingMoments[num, colNo, j]) < val)
                                {
                                    MaxColBaseBendingMoments[num, colNo, j] = val;
                                }
                            }

                            total = Math.Sqrt(vals[colOut2[0]] * vals[colOut2[0]] + vals[colOut2[1]] * vals[colOut2[1]]) * factor;
                            if (Math.Abs(MaxColBaseBendingMoments[num, colNo, 3]) < total)
                            {
                                MaxColBaseBendingMoments[num, colNo, 3] = total;
                            }
                        }
                    }
                }
            }

            // Envelope over columns into slot 0, done once after all steps; column 1 seeds it.
            for (col = 0; col < msbDoc.m_intTotalNumberOfColumns; col++)
            {
                colNo = col + 1;
                for (k = 0; k < 4; k++)
                {
                    if (col == 0)
                    {
                        MaxColForces[num, 0, k] = MaxColForces[num, colNo, k];
                        MaxColBendingMoments[num, 0, k] = MaxColBendingMoments[num, colNo, k];
                        MaxColBaseForces[num, 0, k] = MaxColBaseForces[num, colNo, k];
                        MaxColBaseBendingMoments[num, 0, k] = MaxColBaseBendingMoments[num, colNo, k];
                    }
                    else
                    {
                        if (MaxColForces[num, 0, k] < MaxColForces[num, colNo, k])
                            MaxColForces[num, 0, k] = MaxColForces[num, colNo, k];
                        if (MaxColBendingMoments[num, 0, k] < MaxColBendingMoments[num, colNo, k])
                            MaxColBendingMoments[num, 0, k] = MaxColBendingMoments[num, colNo, k];
                        if (MaxColBaseForces[num, 0, k] < MaxColBaseForces[num, colNo, k])
                            MaxColBaseForces[num, 0, k] = MaxColBaseForces[num, colNo, k];
                        if (MaxColBaseBendingMoments[num, 0, k] < MaxColBaseBendingMoments[num, colNo, k])
                            MaxColBaseBendingMoments[num, 0, k] = MaxColBaseBendingMoments[num, colNo, k];
                    }
                }
            }

            double sum = 0.0;

            // abutment forces of a run in SI in kip, as ReadAbutmentOutput gives them
            double fact1 = 1.0;
            // Only the force conversion applies here; no other unit case changes abutment forces
            // in this method.
            if (msbDoc.m_intUnit == (int)MSBUnit.English && msbDoc.m_blTclUseSI == true)
            {
                fact1 = msbDoc.kNTokip;
            }

            // Simple_Friction_Bearing has no abutment force files, so its slots stay zero.
            if (msbDoc.m_intAbutmentModelType != (int)MSBAbutmentModelType.Simple_Friction_Bearing)
            {
                try
                {
                    strArray = System.IO.File.ReadAllLines(filename2);
                }
                catch (System.Exception e)
                {
                    MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename2), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();

                for (i = 0; i < numOutSteps; i++)
                {
                    result = newStrArray[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                    // Each step line holds numSprings blocks of 12 values after the time. The
                    // first three values of each block are summed across springs. Example: two
                    // springs with first values 3 and -1 sum to 2, which is then multiplied by the
                    // sign.
                    for (k = 0; k < numSprings * vectorSize; k++)
                    {
                        itemp1[k] = Convert.ToDouble(result[k + 1]);

                        itemp1[k] *= fact1;
                    }

                    for (j = 0; j < 3; j++)
                    {
                        sum = 0.0;
                        for (k = 0; k < numSprings; k++)
                            sum = sum + itemp1[k * vectorSize + j];
                        temp[j] = sign * sum;
                    }

                    // Slot 3 is the horizontal resultant of the first two summed components.
                    temp[3] = Math.Sqrt(temp[0] * temp[0] + temp[1] * temp[1]);

                    for (j = 0; j < 4; j++)
                    {
                        // Peaks can only rise, so each slot ends with the largest absolute value
                        // over all steps.
                        if (Math.Abs(MaxAbutForces[num, j]) < Math.Abs(temp[j]))
                        { // read and replace if bigger
                            MaxAbutForces[num, j] = Math.Abs(temp[j]);
                        }
                    }
                }

                try
                {
                    strArray = System.IO.File.ReadAllLines(filename3);
                }
                catch (System.Exception e)
                {
                    MessageBox.Show(string.Format("Error in opening file '{0}' for reading! Please check whether the file is missing or invalid.", filename3), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                newStrArray = strArray.Where(line1 => line1.Trim().Length > 0).ToArray();

                // The right file has the same layout, and its peaks go to slots 4..7.
                for (i = 0; i < numOutSteps; i++)
                {
                    result = newStrArray[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                    for (k = 0; k < numSprings * vectorSize; k++)
                    {
                        itemp1[k] = Convert.ToDouble(result[k + 1]);

                        itemp1[k] *= fact1;
                    }

                    for (j = 0; j < 3; j++)
                    {
                        sum = 0.0;
                        for (k = 0; k < numSprings; k++)
                            sum = sum + itemp1[k * vectorSize + j];
                        temp[j] = sign * sum;
                    }

                    temp[3] = Math.Sqrt(temp[0] * temp[0] + temp[1] * temp[1]);

                    for (j = 0; j < 4; j++)
                    {
                        if (Math.Abs(MaxAbutForces[num, j + 4]) < Math.Abs(temp[j]))
                        // read and replace if bigger
                        {
                            MaxAbutForces[num, j + 4] = Math.Abs(temp[j]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads displacement and force histories at both abutments of the motion on display into
        /// m_dbAbutmentDisp and m_dbAbutmentForce, one row per step with row 0 left at zero. It
        /// also redefines m_intNumOutStepsActual and m_dbTimeHist. It returns false after a warning
        /// when the motion is not available or a file is missing.
        /// </summary>
        public bool ReadAbutmentOutput()
        {
            string strFileLocation = "";
            string modelname = "";



            // Multiple-support runs with the multi-support flag use a Set<number> name, taken from
            // the displacement-history list entry at the displayed motion index, and an absolute
            // folder under the model folder. The list must be non-empty and that index must be
            // valid.
            if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blMultiSupport)
            {
                if (msbDoc.m_lstDispHistInfo == null || msbDoc.m_lstDispHistInfo.Count <= 0)
                {
                    MessageBox.Show("Result not available.\n", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                string strFileLocationPre = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
                string strFileLocation2 = msbDoc.m_strModelWorkingFolder;
                // If model was previously run and single support analysis was run for MSB files.
                modelname = "Set" + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
                strFileLocation = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\"
                                                                    + msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt + "\\" + msbDoc.m_strWorkingFilename;

            }
            else if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Motion ||
                (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                // Multi-motion runs, and multiple-support runs with the advanced flag, use the
                // bin, earthquake and motion folders and the motion name as the file base. The
                // motion must have selection flag 1.
                if (msbDoc.m_intMultiMotionMotion_Selected[msbDoc.m_intMultiMotion_currDisplayedMotion] != 1)
                {
                    MessageBox.Show("This motion is not included for analysis. Please click Menu 'Choose Motion' to select a record.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                strFileLocation = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
                modelname = msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
            }
            else
            {
                // Any other analysis reads files named after the model directly.
                strFileLocation = msbDoc.m_strFileName;
                modelname = msbDoc.m_strFileName;
            }

            string strFileLocationId = strFileLocation;
            string modelNameId = modelname;

            // The suffix and a backslash are added to every location, so each file is
            // <location><sfx>\<name>.ext.
            String strFileLocationBd = strFileLocationId + msbDoc.m_strFileNameSfx + "\\";


            int i, j, k;
            string filename = strFileLocationBd + modelNameId + ".abutdg";
            string filename1 = strFileLocationBd + modelNameId + ".abutdsp";
            string filename2 = strFileLocationBd + modelNameId + ".labutforce";
            string filename3 = strFileLocationBd + modelNameId + ".rabutforce";

            string filename6 = strFileLocationBd + modelNameId + ".tim";

            string[] results = null, recv1 = null;

            try
            {
                results = System.IO.File.ReadAllLines(filename6);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading file '{0}'!", filename6), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            recv1 = results.Where(line1 => line1.Trim().Length > 0).ToArray();

            int cnt = recv1.Length;

            // A .tim file with no non-blank lines means there are no results, so the method
            // returns false before opening any other file.
            if (cnt <= 0)
            {
                MessageBox.Show("Result not available. Please run analysis first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }


            // The step arrays get one extra row: times fill rows 1..cnt and row 0 stays zero.
            // Example: 3 time lines give 4 rows, with row 0 at time 0.
            msbDoc.m_intNumOutStepsActual = cnt + 1;
            msbDoc.m_dbTimeHist = new double[msbDoc.m_intNumOutStepsActual];

            for (i = 0; i < cnt; i++)
            {
                string[] recv11 = recv1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                msbDoc.m_dbTimeHist[i + 1] = Convert.ToDouble(recv11[0]);
            }

            StreamReader r = null, rR = null, rT = null;
            try
            {
                r = new System.IO.StreamReader(filename1);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading abutment displacement file: '{0}'!", filename1), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }


            // The force readers are opened only when the abutment type has force output.
            if (msbDoc.m_intAbutmentModelType != (int)MSBAbutmentModelType.Simple_Friction_Bearing)
            {
                try
                {
                    rR = new System.IO.StreamReader(filename2);
                }
                catch (System.Exception e)
                {
                    MessageBox.Show(string.Format("Error in reading abutment response force file: '{0}'!", filename2), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                try
                {
                    rT = new System.IO.StreamReader(filename3);
                }
                catch (System.Exception e)
                {
                    MessageBox.Show(string.Format("Error in reading abutment response force file: '{0}'!", filename3), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
            }

            msbDoc.m_dbAbutmentDisp = new double[msbDoc.m_intNumOutStepsActual, 6];
            msbDoc.m_dbAbutmentForce = new double[msbDoc.m_intNumOutStepsActual, 6];

            double fact, fact1;
            int vectorSize = 12;
            int numDisp = 18;
            // Same spring-count rule as ReadMaxForces: springs plus 2, or 2, overridden to the
            // spring count or to 1 by abutment type.
            int numSprings = msbDoc.m_intNumMultiSpanSprings > 1 ? msbDoc.m_intNumMultiSpanSprings + 2 : 2;
            if (msbDoc.m_intAbutmentModelType <= (int)MSBAbutmentModelType.Simple_Friction_Bearing)
                numSprings = msbDoc.m_intNumMultiSpanSprings;
            else if (msbDoc.m_intAbutmentModelType == (int)MSBAbutmentModelType.L_M_Bilin_Spring_Linear_Bearing_N_PP_Gap && msbDoc.m_blSimpleElasticPPGapAbutment)
                numSprings = 1;

            // residual displacements from the gravity analysis
            try
            {
                results = System.IO.File.ReadAllLines(filename);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading file '{0}'!", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            recv1 = results.Where(line1 => line1.Trim().Length > 0).ToArray();
            cnt = recv1.Length;
            // The last non-blank line of .abutdg is the reference. Its 18 values are subtracted
            // from each displacement line before scaling.
            string[] recvResidual = recv1[cnt - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
            double[] residual = new double[numDisp];
            for (i = 0; i < numDisp; i++)
            {
                residual[i] = Convert.ToDouble(recvResidual[i + 1]);
            }

            // Sign of each summed force component: every left component is negated. On the right,
            // component 0 keeps its sign and 1 and 2 are negated, except for
            // L_M_Bilin_Spring_and_Bearing, where all right components are negated.
            double[] delta = { -1.0, -1.0, -1.0 };
            double[] temp = { 1.0, -1.0, -1.0 };

            if (msbDoc.m_intAbutmentModelType == (int)MSBAbutmentModelType.L_M_Bilin_Spring_and_Bearing)
            {
                delta[0] = -1.0;
                delta[1] = -1.0;
                delta[2] = -1.0;

                temp[0] = -1.0;
                temp[1] = -1.0;
                temp[2] = -1.0;
            }

            // Stays all zeros for Simple_Friction_Bearing, so both abutments then report zero
            // force.
            double[] vals1 = new double[numSprings * vectorSize];

            fact = 1.0;
            fact1 = 1.0;
            // Metric keeps the file values. English with SI output converts lengths by mToin and
            // forces by kNTokip. English without SI divides lengths by 12 and leaves forces
            // unchanged. Metric is tested first, so metric forces are never converted.
            if (msbDoc.m_intUnit == (int)MSBUnit.Metric)
            {
                fact = 1.0;
            }
            else if (msbDoc.m_blTclUseSI == true)
            {
                fact = msbDoc.mToin;
                fact1 = msbDoc.kNTokip;
            }
            else
            {
                fact = 1.0 / 12.0;
            }

            double[] vals = new double[numDisp];
            // Reads one raw line per step from each stream, with no blank-line filtering. So the
            // displacement and force files must have at least cnt lines, lined up with the
            // non-blank .tim lines.
            for (i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                string[] result = r.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                for (j = 0; j < numDisp; j++)
                {
                    vals[j] = Convert.ToDouble(result[j + 1]);
                    vals[j] -= residual[j];

                    vals[j] *= fact;
                }

                if (msbDoc.m_intAbutmentModelType != (int)MSBAbutmentModelType.Simple_Friction_Bearing)
                {
                    string[] recv2 = rR.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                    for (j = 0; j < numSprings * vectorSize; j++)
                    {
                        vals1[j] = Convert.ToDouble(recv2[j + 1]);

                        vals1[j] *= fact1;
                    }

                }

                double sum = 0.0;
                for (j = 0; j < 3; j++)
                {
                    sum = 0.0;
                    for (k = 0; k < numSprings; k++)
                    {
                        sum += vals1[k * vectorSize + j];
                    }

                    // Left displacement is value j minus value j + 3, after reference removal and
                    // scaling. Force is the signed sum of component j over all springs.
                    msbDoc.m_dbAbutmentDisp[i, j] = vals[j] - vals[j + 3];
                    msbDoc.m_dbAbutmentForce[i, j] = delta[j] * sum;
                }

                if (msbDoc.m_intAbutmentModelType != (int)MSBAbutmentModelType.Simple_Friction_Bearing)
                {
                    string[] recv3 = rT.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                    for (j = 0; j < numSprings * vectorSize; j++)
                    {
                        vals1[j] = Convert.ToDouble(recv3[j + 1]);

                        vals1[j] *= fact1;
                    }
                }

                for (j = 0; j < 3; j++)
                {
                    sum = 0.0;
                    for (k = 0; k < numSprings; k++)
                    {
                        sum += vals1[k * vectorSize + j];
                    }

                    // The right side uses values j + 9 minus j + 12, stored at columns 3..5.
                    msbDoc.m_dbAbutmentDisp[i, j + 3] = vals[j + 9] - vals[j + 12];
                    msbDoc.m_dbAbutmentForce[i, j + 3] = temp[j] * sum;
                }
            }

            //close files
            r.Close();
            // The force readers are null when the abutment type skipped them.
            if (rR != null)
            {
                rR.Close();
            }
            if (rT != null)
            {
                rT.Close();
            }

            return true;
        }



        /// <summary>
        /// Loads soil spring displacement and force histories for the motion on display into
        /// m_dbSoilSpringDisp and m_dbSoilSpringForce. It uses the same folder rules and row-0
        /// convention as ReadAbutmentOutput, and it also redefines m_intNumOutStepsActual and
        /// m_dbTimeHist.
        /// </summary>
        public bool ReadSoilSpringOutput()
        {
            string filename, filename1, filename3;

            string strFileLocation = "";
            string modelname = "";

            if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blMultiSupport)
            {
                if (msbDoc.m_lstDispHistInfo == null || msbDoc.m_lstDispHistInfo.Count <= 0)
                {
                    MessageBox.Show("Result not available.\n", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                string strFileLocationPre = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
                string strFileLocation2 = msbDoc.m_strModelWorkingFolder;
                // If model was previously run and single support analysis was run for MSB files.
                modelname = "Set" + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
                strFileLocation = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\"
                                                                    + msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt + "\\" + msbDoc.m_strWorkingFilename;

            }
            else if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Motion ||
                (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[msbDoc.m_intMultiMotion_currDisplayedMotion] != 1)
                {
                    MessageBox.Show("This motion is not included for analysis. Please click Menu 'Choose Motion' to select a record.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                strFileLocation = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
                modelname = msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];

            }
            else
            {
                strFileLocation = msbDoc.m_strFileName;
                modelname = msbDoc.m_strFileName;
            }

            // Every location variant gets the suffix and a backslash, giving
            // <location><sfx>\<name>.soilspringdef and .soilspringfor.
            string strFileLocationBd = strFileLocation + msbDoc.m_strFileNameSfx + "\\";

            string modelNameId = modelname;
            filename = strFileLocationBd + modelNameId + ".soilspringdef";
            filename1 = strFileLocationBd + modelNameId + ".soilspringfor";
            filename3 = strFileLocationBd + modelNameId + ".tim";

            string[] results = null, recv1 = null;

            try
            {
                results = System.IO.File.ReadAllLines(filename3);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading file '{0}'!", filename3), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            recv1 = results.Where(line1 => line1.Trim().Length > 0).ToArray();

            int cnt = recv1.Length;

            if (cnt <= 0)
            {
                MessageBox.Show("Result not available. Please run analysis first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }


            // Rows 1..cnt hold the times and row 0 stays zero. The same count sizes the spring
            // arrays below.
            msbDoc.m_intNumOutStepsActual = cnt + 1;
            msbDoc.m_dbTimeHist = new double[msbDoc.m_intNumOutStepsActual];

            for (int i = 0; i < cnt; i++)
            {
                string[] recv11 = recv1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                msbDoc.m_dbTimeHist[i + 1] = Convert.ToDouble(recv11[0]);
            }

            StreamReader r = null, rR = null;
            try
            {
                r = new System.IO.StreamReader(filename);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading soil spring displacement file: '{0}'!", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }
            try
            {
                rR = new System.IO.StreamReader(filename1);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading soil spring response force file: '{0}'!", filename1), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);

            }


            // Three values per soil spring element, across the left-abutment, general and
            // right-abutment element groups. Example: 2 + 6 + 2 elements give 30 values per line
            // after the time.
            int tt = msbDoc.m_intNumMultiSpanLeftAbutSoilSpringElements + msbDoc.m_intNumMultiSpanSoilSpringElements + msbDoc.m_intNumMultiSpanRightAbutSoilSpringElements;
            msbDoc.m_intTotalNumberOfSoilSprings = tt * 3;
            msbDoc.m_dbSoilSpringDisp = new double[msbDoc.m_intNumOutStepsActual, msbDoc.m_intTotalNumberOfSoilSprings];
            msbDoc.m_dbSoilSpringForce = new double[msbDoc.m_intNumOutStepsActual, msbDoc.m_intTotalNumberOfSoilSprings];

            double[] recvTemp = new double[tt * 3];
            double[] recvTemp1 = new double[tt * 3];


            double y = 1.0;
            double y1 = 1.0;
            // Scaling: metric is unchanged; English with SI output uses mToin for displacements
            // and kNTokip for forces; English without SI divides displacements by 12 only.
            if (msbDoc.m_intUnit != (int)MSBUnit.Metric)
            {
                if (msbDoc.m_blTclUseSI == true)
                {
                    y = msbDoc.mToin;
                    y1 = msbDoc.kNTokip;
                }
                else         /* EDP file has kips and ft */
                {
                    y = 1.0 / 12.0;
                }
            }


            // Each step reads one raw line from each file, so both files must have at least cnt
            // lines, each with the time in column 0.
            for (int i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                string[] result = r.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                string[] result1 = rR.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < msbDoc.m_intTotalNumberOfSoilSprings; j++)
                {
                    recvTemp1[j] = Convert.ToDouble(result[j + 1]);
                    recvTemp1[j] *= y;

                    recvTemp[j] = Convert.ToDouble(result1[j + 1]);
                    recvTemp[j] *= y1;

                    msbDoc.m_dbSoilSpringDisp[i, j] = recvTemp1[j];
                    msbDoc.m_dbSoilSpringForce[i, j] = recvTemp[j];
                }
            }

            //close files
            r.Close();
            rR.Close();

            return (true);
        }

        /// <summary>
        /// Loads foundation matrix displacement and force histories for the motion on display into
        /// m_dbFoundationMatrixDisp and m_dbFoundationMatrixForce. It uses the same folder rules,
        /// row-0 convention and unit scaling as the soil spring reader.
        /// </summary>
        public bool ReadFoundationMatrixOutput()
        {
            string filename, filename1, filename3;

            string strFileLocationId = "";
            string strFileLocation = "";
            string modelname = "";

            if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blMultiSupport)
            {
                if (msbDoc.m_lstDispHistInfo == null || msbDoc.m_lstDispHistInfo.Count <= 0)
                {
                    MessageBox.Show("Result not available.\n", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                string strFileLocationPre = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
                string strFileLocation2 = msbDoc.m_strModelWorkingFolder;
                // If model was previously run and single support analysis was run for MSB files.
                modelname = "Set" + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
                strFileLocation = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\"
                                                                    + msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt + "\\" + msbDoc.m_strWorkingFilename;

            }
            else if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Motion ||
                (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[msbDoc.m_intMultiMotion_currDisplayedMotion] != 1)
                {
                    MessageBox.Show("This motion is not included for analysis. Please click Menu 'Choose Motion' to select a record.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                strFileLocation = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
                modelname = msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
            }
            else
            {
                strFileLocation = msbDoc.m_strFileName;
                modelname = msbDoc.m_strFileName;
            }
            strFileLocationId = strFileLocation;
            string modelNameId = modelname;

            // Files are <location><sfx>\<name>.foundationMatrixdef and .foundationMatrixfor, next
            // to the motion's .tim.
            string strFileLocationBd = strFileLocationId + msbDoc.m_strFileNameSfx + "\\";

            filename = strFileLocationBd + modelNameId + ".foundationMatrixdef";
            filename1 = strFileLocationBd + modelNameId + ".foundationMatrixfor";
            filename3 = strFileLocationBd + modelNameId + ".tim";


            string[] results = null, recv1 = null;

            try
            {
                results = System.IO.File.ReadAllLines(filename3);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading file '{0}'!", filename3), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            recv1 = results.Where(line1 => line1.Trim().Length > 0).ToArray();

            int cnt = recv1.Length;

            if (cnt <= 0)
            {
                MessageBox.Show("Result not available. Please run analysis first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }


            // Overwrites the shared step count and times, so they always describe the file set
            // loaded most recently.
            msbDoc.m_intNumOutStepsActual = cnt + 1;
            msbDoc.m_dbTimeHist = new double[msbDoc.m_intNumOutStepsActual];

            for (int i = 0; i < cnt; i++)
            {
                string[] recv11 = recv1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                msbDoc.m_dbTimeHist[i + 1] = Convert.ToDouble(recv11[0]);

            }

            StreamReader r = null, rR = null;
            try
            {
                r = new System.IO.StreamReader(filename);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading foundation matrix displacement file: '{0}'!", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }
            try
            {
                rR = new System.IO.StreamReader(filename1);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading foundation matrix response force file: '{0}'!", filename1), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);

            }


            // Eight values per column on each line. Example: 3 columns give 24 values after the
            // time.
            msbDoc.m_intTotalNumberOfFoundationMatrices = msbDoc.m_intTotalNumberOfColumns * 8;
            msbDoc.m_dbFoundationMatrixDisp = new double[msbDoc.m_intNumOutStepsActual, msbDoc.m_intTotalNumberOfFoundationMatrices];
            msbDoc.m_dbFoundationMatrixForce = new double[msbDoc.m_intNumOutStepsActual, msbDoc.m_intTotalNumberOfFoundationMatrices];

            double[] Force = new double[msbDoc.m_intTotalNumberOfFoundationMatrices];
            double[] Disp = new double[msbDoc.m_intTotalNumberOfFoundationMatrices];


            // x scales displacements and y scales forces. English without SI only divides
            // displacements by 12.
            double x = 1.0;
            double y = 1.0;
            // conversion factors match the output file from which they are obtained
            if (msbDoc.m_intUnit != (int)MSBUnit.Metric)
            {
                if (msbDoc.m_blTclUseSI == true)
                {
                    x = msbDoc.mToin;
                    y = msbDoc.kNTokip;
                }
                else         /* EDP file has kips and ft */
                {
                    x = 1.0 / 12.0;
                }
            }

            // Rows 1..cnt are filled from one raw line per file per step, with no blank-line
            // filtering.
            for (int i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                string[] result = r.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                string[] result1 = rR.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < msbDoc.m_intTotalNumberOfFoundationMatrices; j++)
                {
                    Disp[j] = Convert.ToDouble(result[j + 1]);
                    Disp[j] *= x;

                    Force[j] = Convert.ToDouble(result1[j + 1]);
                    Force[j] *= y;

                    msbDoc.m_dbFoundationMatrixDisp[i, j] = Disp[j];
                    msbDoc.m_dbFoundationMatrixForce[i, j] = Force[j];
                }
            }

            //close files
            r.Close();
            rR.Close();

            return (true);
        }

        /// <summary>
        /// Loads deck hinge displacement and force histories for the motion on display into
        /// m_dbDeckHingeDisp and m_dbDeckHingeForce. It uses the same folder rules, row-0
        /// convention and unit scaling as the soil spring reader.
        /// </summary>
        public bool ReadDeckHingeOutput()
        {
            string filename, filename1, filename3;

            string strFileLocation = "";
            string modelname = "";

            if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blMultiSupport)
            {
                if (msbDoc.m_lstDispHistInfo == null || msbDoc.m_lstDispHistInfo.Count <= 0)
                {
                    MessageBox.Show("Result not available.\n", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                string strFileLocationPre = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
                string strFileLocation2 = msbDoc.m_strModelWorkingFolder;
                // If model was previously run and single support analysis was run for MSB files.
                modelname = "Set" + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
                strFileLocation = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\"
                                                                    + msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt + "\\" + msbDoc.m_strWorkingFilename;

            }
            else if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Motion ||
                (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[msbDoc.m_intMultiMotion_currDisplayedMotion] != 1)
                {
                    MessageBox.Show("This motion is not included for analysis. Please click Menu 'Choose Motion' to select a record.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                strFileLocation = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
                modelname = msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
            }
            else
            {
                strFileLocation = msbDoc.m_strFileName;
                modelname = msbDoc.m_strFileName;
            }
            // Files are <location><sfx>\<name>.hingedef and .hingefor.
            string strFileLocationBd = strFileLocation + msbDoc.m_strFileNameSfx + "\\";
            string modelNameId = modelname;
            filename = strFileLocationBd + modelNameId + ".hingedef";
            filename1 = strFileLocationBd + modelNameId + ".hingefor";
            filename3 = strFileLocationBd + modelNameId + ".tim";

            string[] results = null, recv1 = null;

            try
            {
                results = System.IO.File.ReadAllLines(filename3);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading file '{0}'!", filename3), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            recv1 = results.Where(line1 => line1.Trim().Length > 0).ToArray();

            int cnt = recv1.Length;

            if (cnt <= 0)
            {
                MessageBox.Show("Result not available. Please run analysis first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }


            // Overwrites the shared step count and times, like the other single-motion readers.
            msbDoc.m_intNumOutStepsActual = cnt + 1;
            msbDoc.m_dbTimeHist = new double[msbDoc.m_intNumOutStepsActual];

            for (int i = 0; i < cnt; i++)
            {
                string[] recv11 = recv1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                msbDoc.m_dbTimeHist[i + 1] = Convert.ToDouble(recv11[0]);
            }

            StreamReader r = null, rR = null;
            try
            {
                r = new System.IO.StreamReader(filename);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading Deck Hinge displacement file: '{0}'!", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }
            try
            {
                rR = new System.IO.StreamReader(filename1);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading Deck Hinge response force file: '{0}'!", filename1), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);

            }

            int totalDeckHingeSections;
            totalDeckHingeSections = msbDoc.m_intNumMultiSpanDeckHingeElement + msbDoc.m_intNumMultiSpanDeckHingeCableElement;
            // Two outputs per hinge element plus one per cable element. Example: 4 hinges and 2
            // cables give 10 values after the time.
            msbDoc.m_intTotalNumberOfDeckHingeOutput = msbDoc.m_intNumMultiSpanDeckHingeElement * 2 + msbDoc.m_intNumMultiSpanDeckHingeCableElement;
            msbDoc.m_dbDeckHingeDisp = new double[msbDoc.m_intNumOutStepsActual, msbDoc.m_intTotalNumberOfDeckHingeOutput];
            msbDoc.m_dbDeckHingeForce = new double[msbDoc.m_intNumOutStepsActual, msbDoc.m_intTotalNumberOfDeckHingeOutput];

            double[] Force = new double[msbDoc.m_intTotalNumberOfDeckHingeOutput];
            double[] Disp = new double[msbDoc.m_intTotalNumberOfDeckHingeOutput];


            double x = 1.0;
            double y = 1.0;
            // conversion factors match the output file from which they are obtained
            if (msbDoc.m_intUnit != (int)MSBUnit.Metric)
            {
                if (msbDoc.m_blTclUseSI == true)
                {
                    x = msbDoc.mToin;
                    y = msbDoc.kNTokip;
                }
                else         /* EDP file has kips and ft */
                {
                    x = 1.0 / 12.0;
                }
            }

            // Rows 1..cnt are filled from one raw line per file per step. Both files need at least
            // that many values per line.
            for (int i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                string[] result = r.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                string[] result1 = rR.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < msbDoc.m_intTotalNumberOfDeckHingeOutput; j++)
                {
                    Disp[j] = Convert.ToDouble(result[j + 1]);
                    Disp[j] *= x;

                    Force[j] = Convert.ToDouble(result1[j + 1]);
                    Force[j] *= y;

                    msbDoc.m_dbDeckHingeDisp[i, j] = Disp[j];
                    msbDoc.m_dbDeckHingeForce[i, j] = Force[j];
                }
            }

            //close files
            r.Close();
            rR.Close();

            return (true);
        }


        /// <summary>
        /// Loads isolation bearing displacement and force histories for the motion on display into
        /// m_dbIsolationBearingDisp and m_dbIsolationBearingForce. It uses the same folder rules,
        /// row-0 convention and unit scaling as the soil spring reader.
        /// </summary>
        public bool ReadIsolationBearingOutput()
        {
            string filename, filename1, filename3;

            string strFileLocationId = "";
            string strFileLocation = "";
            string modelname = "";

            if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blMultiSupport)
            {
                if (msbDoc.m_lstDispHistInfo == null || msbDoc.m_lstDispHistInfo.Count <= 0)
                {
                    MessageBox.Show("Result not available.\n", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                string strFileLocationPre = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
                string strFileLocation2 = msbDoc.m_strModelWorkingFolder;
                // If model was previously run and single support analysis was run for MSB files.
                modelname = "Set" + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
                strFileLocation = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\"
                                                                    + msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt + "\\" + msbDoc.m_strWorkingFilename;

            }
            else if (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Motion ||
                (msbDoc.m_intFEAType == (int)MSBFEAType.Multiple_Support && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[msbDoc.m_intMultiMotion_currDisplayedMotion] != 1)
                {
                    MessageBox.Show("This motion is not included for analysis. Please click Menu 'Choose Motion' to select a record.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return (false);
                }
                strFileLocation = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[msbDoc.m_intMultiMotion_currDisplayedMotion]
                           + "\\" + msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
                modelname = msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion];
            }
            else
            {
                strFileLocation = msbDoc.m_strFileName;
                modelname = msbDoc.m_strFileName;
            }
            strFileLocationId = strFileLocation;

            // Files are <location><sfx>\<name>.isobearingdef and .isobearingfor.
            string strFileLocationBd = strFileLocationId + msbDoc.m_strFileNameSfx + "\\";

            string modelNameId = modelname;
            filename = strFileLocationBd + modelNameId + ".isobearingdef";
            filename1 = strFileLocationBd + modelNameId + ".isobearingfor";
            filename3 = strFileLocationBd + modelNameId + ".tim";

            string[] results = null, recv1 = null;

            try
            {
                results = System.IO.File.ReadAllLines(filename3);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading file '{0}'!", filename3), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }

            recv1 = results.Where(line1 => line1.Trim().Length > 0).ToArray();

            int cnt = recv1.Length;

            if (cnt <= 0)
            {
                MessageBox.Show("Result not available. Please run analysis first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }


            // Overwrites the shared step count and times, like the other single-motion readers.
            msbDoc.m_intNumOutStepsActual = cnt + 1;
            msbDoc.m_dbTimeHist = new double[msbDoc.m_intNumOutStepsActual];

            for (int i = 0; i < cnt; i++)
            {
                string[] recv11 = recv1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                msbDoc.m_dbTimeHist[i + 1] = Convert.ToDouble(recv11[0]);
            }

            StreamReader r = null, rR = null;
            try
            {
                r = new System.IO.StreamReader(filename);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading Isolation Bearing displacement file: '{0}'!", filename), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }
            try
            {
                rR = new System.IO.StreamReader(filename1);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format("Error in reading Isolation Bearing response force file: '{0}'!", filename1), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);

            }

            int totalDeckHingeSections;
            totalDeckHingeSections = msbDoc.m_intNumMultiSpanIsolationBearingElement;
            // Two outputs per bearing element. Example: 6 bearings give 12 values after the time.
            msbDoc.m_intTotalNumberOfIsolationBearingOutput = totalDeckHingeSections * 2;
            msbDoc.m_dbIsolationBearingDisp = new double[msbDoc.m_intNumOutStepsActual, msbDoc.m_intTotalNumberOfIsolationBearingOutput];
            msbDoc.m_dbIsolationBearingForce = new double[msbDoc.m_intNumOutStepsActual, msbDoc.m_intTotalNumberOfIsolationBearingOutput];

            double[] Force = new double[msbDoc.m_intTotalNumberOfIsolationBearingOutput];
            double[] Disp = new double[msbDoc.m_intTotalNumberOfIsolationBearingOutput];


            double x = 1.0;
            double y = 1.0;
            // conversion factors match the output file from which they are obtained
            if (msbDoc.m_intUnit != (int)MSBUnit.Metric)
            {
                if (msbDoc.m_blTclUseSI == true)
                {
                    x = msbDoc.mToin;
                    y = msbDoc.kNTokip;
                }
                else         /* EDP file has kips and ft */
                {
                    x = 1.0 / 12.0;
                }
            }

            // Rows 1..cnt are filled from one raw line per file per step, scaled by x for
            // displacements and y for forces.
            for (int i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                string[] result = r.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                string[] result1 = rR.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < msbDoc.m_intTotalNumberOfIsolationBearingOutput; j++)
                {
                    Disp[j] = Convert.ToDouble(result[j + 1]);
                    Disp[j] *= x;

                    Force[j] = Convert.ToDouble(result1[j + 1]);
                    Force[j] *= y;

                    msbDoc.m_dbIsolationBearingDisp[i, j] = Disp[j];
                    msbDoc.m_dbIsolationBearingForce[i, j] = Force[j];
                }
            }

            //close files
            r.Close();
            rR.Close();

            return (true);
        }
    }
}
