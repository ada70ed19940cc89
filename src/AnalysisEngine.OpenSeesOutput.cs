/*
 * Loads the text result files of a finished analysis into the shared msbDoc arrays, and reports
 * the first file it cannot open or read with a warning box and a false return.
 * ReadOpenSeesOutputFiles builds every file name from the working folder, m_strFileNameSfx and the
 * working file name, then takes one of two paths. For m_intFEAType 1 it reads one eigenvector per
 * mode and the frequencies, then returns early. Otherwise it reads the gravity state from the
 * files ending in g, then walks the .tim file line by line, taking one line from every per-step
 * file in lockstep. Row 0 of each step array holds the gravity or zero baseline and row n + 1
 * holds output time n, with gravity displacements subtracted and input ground acceleration added.
 * A true m_blSingleOutputDataReady makes later calls return at once; only the time-history path
 * sets it, at its very end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace DormeRex
{
    public partial class AnalysisEngine
    {
        /// <summary>
        /// Returns true when results are loaded, or were already loaded, and false after showing a
        /// warning. Many msbDoc arrays are reallocated before the later file reads, so a false
        /// return can leave some of them freshly created and only partly filled. The per-step files
        /// are read in a fixed order that assumes every file lists the same output times, one per
        /// line.
        /// </summary>
        public bool ReadOpenSeesOutputFiles()
        {
            // Cache test: the time-history path sets this flag as its last step, so repeat calls
            // skip all file work. The eigen path never sets it, so an eigen result is read again
            // on every call.
            if (msbDoc.m_blSingleOutputDataReady == true) return true;

            // One block of 6 by 3 entries per column. Every entry is then set to -1 instead of
            // being left at the default 0, so 0 stays free to mean a real step index.
            msbDoc.m_intColumnResponseProfileMaxStep = new int[msbDoc.m_intTotalNumberOfColumns, 6, 3];
            for (int ia = 0; ia < msbDoc.m_intColumnResponseProfileMaxStep.GetLength(0); ia++)
            {
                for (int ib = 0; ib < msbDoc.m_intColumnResponseProfileMaxStep.GetLength(1); ib++)
                {
                    for (int ic = 0; ic < msbDoc.m_intColumnResponseProfileMaxStep.GetLength(2); ic++)
                    {
                        msbDoc.m_intColumnResponseProfileMaxStep[ia, ib, ic] = -1;
                    }
                }
            }

            int step, hingeStatus, j;
            string backupOutputFolder, timeFilename, dispFilename;
            // These name arrays and the reader arrays further down hold 50 slots. ifx and
            // m_intNumberOfNaturalFrequencies must therefore stay at or below 50, or the naming
            // loops index past the end.
            string[] columnForceFilename = new string[50];
            string[] columnDeformationFilename = new string[50];
            string[] pileForceFilename = new string[50];
            string[] pileDeformationFilename = new string[50];
            string[] inititalYieldFilename = new string[50];
            string backupFilename, dgFilename;
            string[] eigFilename = new string[50];
            string frqFilename = "";
            int ifx;

            // Piles exist only when m_intFoundationType is 1. Every pile array, pile file name and
            // pile reader in this method sits behind the same test, so the other foundation types
            // never touch pile files.
            if (msbDoc.m_intFoundationType == 1)
            {
                // Abutment pile counts come from the pile grids at span index 0 (left) and
                // m_intNumberOfSpans (right). For example, 4 columns with a 2 by 3 left grid and a
                // 2 by 2 right grid give 4 + 6 + 4 = 14 rows in the pile profile array.
                int numLeftAbutPiles = msbDoc.m_intMultiSpanNumOfPilesX[0] * msbDoc.m_intMultiSpanNumOfPilesY[0];
                int numRightAbutPiles = msbDoc.m_intMultiSpanNumOfPilesX[msbDoc.m_intNumberOfSpans] * msbDoc.m_intMultiSpanNumOfPilesY[msbDoc.m_intNumberOfSpans];
                msbDoc.m_intPileResponseProfileMaxStep = new int[msbDoc.m_intTotalNumberOfColumns + numLeftAbutPiles + numRightAbutPiles, 6, 3];
                for (int ia = 0; ia < msbDoc.m_intPileResponseProfileMaxStep.GetLength(0); ia++)
                {
                    for (int ib = 0; ib < msbDoc.m_intPileResponseProfileMaxStep.GetLength(1); ib++)
                    {
                        for (int ic = 0; ic < msbDoc.m_intPileResponseProfileMaxStep.GetLength(2); ic++)
                        {
                            msbDoc.m_intPileResponseProfileMaxStep[ia, ib, ic] = -1;
                        }
                    }
                }
            }

            backupOutputFolder = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\";
            // ifx is the number of numbered per-section files read for each element. It is 2 when
            // m_intNonlinearColumnElementType is 0 and m_intNumIntPointsColumn otherwise. It also
            // fixes the width of the section force, deformation and hinge arrays, which use
            // nColEles * ifx section slots.
            ifx = 2;
            if (msbDoc.m_intNonlinearColumnElementType != 0) ifx = msbDoc.m_intNumIntPointsColumn;
            // All result names share one base: the model working folder, then m_strFileNameSfx as
            // a subfolder, then the working file name with a type extension. So .tim lists the
            // output times, .dsp the nodal displacements and .dg the gravity displacements.
            timeFilename = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strWorkingFilename + ".tim";
            dispFilename = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strWorkingFilename + ".dsp";
            columnForceFilename = new string[50];
            columnDeformationFilename = new string[50];
            inititalYieldFilename = new string[50];
            dgFilename = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strWorkingFilename + ".dg";
            eigFilename = new string[50];
            frqFilename = "";
            // Mode files exist only for m_intFEAType 1. Each mode gets the 1-based mode number
            // appended to the .eig extension, so mode index 0 reads base.eig1 and index 4 reads
            // base.eig5.
            if (msbDoc.m_intFEAType == 1)
            {
                for (j = 0; j < msbDoc.m_intNumberOfNaturalFrequencies; j++)
                {
                    backupFilename = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strWorkingFilename + ".eig";
                    eigFilename[j] = string.Format("{0}{1:d}", backupFilename, j + 1);
                }
                frqFilename = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strWorkingFilename + ".frq";
            }
            backupFilename = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strWorkingFilename;
            // The {1:d} format writes j + 1 as a plain integer. With ifx = 3 the column force
            // files are base.cfor1, base.cfor2 and base.cfor3. Deformation, initial-yield and, for
            // pile foundations, pile force and pile deformation files use the same numbering.
            for (j = 0; j < ifx; j++)
            {
                columnForceFilename[j] = string.Format("{0}.cfor{1:d}", backupFilename, j + 1);
                columnDeformationFilename[j] = string.Format("{0}.cdef{1:d}", backupFilename, j + 1);
                inititalYieldFilename[j] = string.Format("{0}.initYield{1:d}", backupFilename, j + 1);
                if (msbDoc.m_intFoundationType == 1)
                {
                    pileForceFilename[j] = string.Format("{0}.pfor{1:d}", backupFilename, j + 1);
                    pileDeformationFilename[j] = string.Format("{0}.pdef{1:d}", backupFilename, j + 1);
                }
            }

            // The names ending in g hold the gravity-load state and are read once into row 0. The
            // names without it hold one line per output time and are read inside the step loop.
            string deckAccFilename = "", abutAccFilename = "", deckForceFilename = "", columnDispFilename = "", columnAccFilename = "", columnForceFilename1 = "",
                pileDispFilename = "", pileAccFilename = "", pileForceFilename1 = "",
                columnDispGFilename = "", deckForceGFilename = "", columnForceGFilename = "", pileDispGFilename = "", pileForceGFilename = "";

            backupFilename = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strWorkingFilename;
            deckAccFilename = backupFilename + ".deckacc";
            abutAccFilename = backupFilename + ".abutacc";
            deckForceFilename = backupFilename + ".deckforce";
            columnDispFilename = backupFilename + ".coldisp";
            columnAccFilename = backupFilename + ".colacc";
            columnForceFilename1 = backupFilename + ".colforce";
            pileDispFilename = backupFilename + ".piledisp";
            pileAccFilename = backupFilename + ".pileacc";
            pileForceFilename1 = backupFilename + ".pileforce";
            columnDispGFilename = backupFilename + ".coldispg";
            deckForceGFilename = backupFilename + ".deckforceg";
            columnForceGFilename = backupFilename + ".colforceg";
            pileDispGFilename = backupFilename + ".piledispg";
            pileForceGFilename = backupFilename + ".pileforceg";

            string sourceDispFilename = "", sourceBackupOutputFolder = "", sourceFilename;
            string[] sourceColumnForceFilename = new string[50];
            string[] sourceColumnDeformationFilename = new string[50];
            string[] sourceInititalYieldFilename = new string[50];
            string[] sourceEigFilename = new string[50];
            string sourceFrqFilename = "";
            // Names for a second model used for comparison. The compare path serves as the folder
            // stem, and its text after the last backslash as the file name, so the same suffix and
            // extensions as the current model apply.
            if (msbDoc.m_blCompareModel[0] == true)
            {
                sourceBackupOutputFolder = msbDoc.m_strCompareModelFile[0] + msbDoc.m_strFileNameSfx + "\\";
                // For a compare path ending in \ModelB, sourceFilename becomes ModelB and the
                // displacement file is the compare path plus m_strFileNameSfx plus \ModelB.dsp. A
                // path without any backslash gives LastIndexOf of -1, so the whole string is used.
                sourceFilename = msbDoc.m_strCompareModelFile[0].Substring(msbDoc.m_strCompareModelFile[0].LastIndexOf('\\') + 1);
                sourceDispFilename = sourceBackupOutputFolder + sourceFilename + ".dsp";
                // Comparison section files use the same ifx count as the current model, so both
                // models are taken to have the same number of section files per element.
                for (j = 0; j < ifx; j++)
                {
                    backupFilename = sourceBackupOutputFolder + sourceFilename;
                    sourceColumnForceFilename[j] = string.Format("{0}.cfor{1:d}", backupFilename, j + 1);
                    sourceColumnDeformationFilename[j] = string.Format("{0}.cdef{1:d}", backupFilename, j + 1);
                    sourceInititalYieldFilename[j] = string.Format("{0}.initYield{1:d}", backupFilename, j + 1);
                }
                if (msbDoc.m_intFEAType == 1)
                {
                    for (j = 0; j < msbDoc.m_intNumberOfNaturalFrequencies; j++)
                    {
                        backupFilename = sourceBackupOutputFolder + sourceFilename + ".eig";
                        sourceEigFilename[j] = string.Format("{0}{1:d}", backupFilename, j + 1);
                    }
                    sourceFrqFilename = sourceBackupOutputFolder + sourceFilename + ".frq";
                }
            }

            string inputAccelFile = "", inputAccelFileY = "", inputAccelFileZ = "";
            // These starting lengths of 2000000 are overwritten by the real line counts whenever
            // the acceleration files are read. When the files are not read, the data arrays stay
            // null, and the step loop calls Interp on them only under the same m_intFEAType test
            // that reads them.
            int inputAccelFileLength = 2000000, inputAccelFileYLength = 2000000, inputAccelFileZLength = 2000000;
            double[] inputAccelFileDataTime = null, inputAccelFileDataX = null;
            double[] inputAccelFileDataYTime = null, inputAccelFileDataY = null;
            double[] inputAccelFileDataZTime = null, inputAccelFileDataZ = null;

            // The three ground-motion input files use fixed names in the same output folder, one
            // file per direction.
            inputAccelFile = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + "acc_value.txt";
            inputAccelFileY = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + "acc_valueY.txt";
            inputAccelFileZ = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + "acc_valueZ.txt";

            string[] allLines = null;
            string[] lines = null;
            double[] sectionValues = new double[6];

            double gravityAnalysisOutputTime = 0.0;

            int actualOutSteps;

            // The number of output steps is the mode count for an eigen analysis. For every other
            // analysis it is the count of non-blank lines in the .tim file.
            if (msbDoc.m_intFEAType == 1)
            {
                actualOutSteps = msbDoc.m_intNumberOfNaturalFrequencies;
            }
            else
            {
                try
                {
                    allLines = File.ReadAllLines(timeFilename);
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show("Error in reading file: \n '" + timeFilename + "'", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                
                // Lines that are empty or only whitespace are dropped before counting, so a
                // trailing newline or blank line in the .tim file does not add a step.
                lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                actualOutSteps = lines.Length;
            }

            // Zero steps means the analysis produced nothing to show, so the method stops and asks
            // for the analysis to be run first.
            if (actualOutSteps <= 0)
            {
                System.Windows.MessageBox.Show("Result not available. Please run analysis first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            int numOutSteps;
            // One extra row is added because row 0 holds the baseline and row n + 1 holds output
            // time n. For example, 500 non-blank time lines give 501 rows in every per-step array.
            // m_intNumOutSteps keeps this padded count for other code.
            numOutSteps = actualOutSteps + 1;
            msbDoc.m_intNumOutSteps = numOutSteps;

            // Recorded accelerations are later divided by 9.81 or by this value to express them in
            // multiples of g. The 386.4 value is chosen only when m_intUnit is 1.
            double gravity = 9.81;
            if (msbDoc.m_intUnit == 1) gravity = 386.4;

            // Input ground acceleration is loaded for m_intFEAType 2, and for type 3 only with
            // m_blAdvancedSeismicAnalysis. In every other case tmp1 to tmp3 stay 0 in the step
            // loop, so nothing is added to the recorded accelerations.
            if (msbDoc.m_intFEAType == 2 ||
              (msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis == true))
            {
                try
                {
                    allLines = File.ReadAllLines(inputAccelFile);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in opening file '" + inputAccelFile + "' for reading! Please check whether the file is missing or invalid.", 
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                inputAccelFileLength = lines.Length;

                // The time axis is rebuilt from the displayed motion's time step instead of being
                // read from the file, and it starts one step in. With a time step of 0.01, sample
                // 0 sits at 0.01 and sample 2 at 0.03. Each value is multiplied by the X scale
                // factor.
                inputAccelFileDataTime = new double[inputAccelFileLength];
                inputAccelFileDataX = new double[inputAccelFileLength];
                for (step = 0; step < inputAccelFileLength; step++)
                {
                    inputAccelFileDataTime[step] = msbDoc.m_dbMultiMotionMotion_timeStep[msbDoc.m_intMultiMotion_currDisplayedMotion]
                        * (step + 1);
                    inputAccelFileDataX[step] = msbDoc.m_dbScaleFactor * System.Convert.ToDouble(lines[step]);
                }
                try
                {
                    allLines = File.ReadAllLines(inputAccelFileY);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in opening file '" + inputAccelFileY + "' for reading! Please check whether the file is missing or invalid.", 
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                inputAccelFileYLength = lines.Length;
                inputAccelFileDataYTime = new double[inputAccelFileYLength];
                // Y and Z use the same layout as X but keep their own lengths and scale factors,
                // so the three directions may hold different numbers of samples.
                inputAccelFileDataY = new double[inputAccelFileYLength];
                for (step = 0; step < inputAccelFileYLength; step++)
                {
                    inputAccelFileDataYTime[step] = msbDoc.m_dbMultiMotionMotion_timeStep[msbDoc.m_intMultiMotion_currDisplayedMotion]
                        * (step + 1);
                    inputAccelFileDataY[step] = msbDoc.m_dbScaleFactorY * System.Convert.ToDouble(lines[step]);
                }
                try
                {
                    allLines = File.ReadAllLines(inputAccelFileZ);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in opening file '" + inputAccelFileZ + "' for reading! Please check whether the file is missing or invalid.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                inputAccelFileZLength = lines.Length;
                inputAccelFileDataZTime = new double[inputAccelFileZLength];
                inputAccelFileDataZ = new double[inputAccelFileZLength];
                for (step = 0; step < inputAccelFileZLength; step++)
                {
                    inputAccelFileDataZTime[step] = msbDoc.m_dbMultiMotionMotion_timeStep[msbDoc.m_intMultiMotion_currDisplayedMotion] * (step + 1);
                    inputAccelFileDataZ[step] = msbDoc.m_dbScaleFactorZ * System.Convert.ToDouble(lines[step]);
                }
            }


            // Readers for the per-step files. Slots past the number actually opened, or whose open
            // failed without aborting, stay null, and the step loop tests each slot for null
            // before reading.
            StreamReader[] FileEig = new StreamReader[50];
            StreamReader FileFrq = null;
            StreamReader FileDisp = null;
            StreamReader[] FileColumnForce = new StreamReader[50];
            StreamReader[] FileColumnDef = new StreamReader[50];
            StreamReader[] FilePileForce = new StreamReader[50];
            StreamReader[] FilePileDef = new StreamReader[50];
            StreamReader[] FileColumnInitialYield = new StreamReader[50];

            // In the eigen branch these readers are opened here and closed before returning, while
            // the mode and frequency data are read with File.ReadAllLines.
            if (msbDoc.m_intFEAType == 1)
            {
                for (step = 0; step < msbDoc.m_intNumberOfNaturalFrequencies; step++)
                {
                    try
                    {
                        FileEig[step] = new StreamReader(eigFilename[step]);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error in opening file '" + eigFilename[step] + "' for reading! Please check whether the file is missing or invalid.", 
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
                try
                {
                    FileFrq = new StreamReader(frqFilename);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in opening file '" + frqFilename + "' for reading! Please check whether the file is missing or invalid.", 
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            else
            {
                try
                {
                    FileDisp = new StreamReader(dispFilename);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in opening file '" + dispFilename + "' for reading! Please check whether the file is missing or invalid.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                // A failure on the force or deformation reader aborts the method. A failure on the
                // initial-yield reader, or on a pile reader, falls through: that slot stays null
                // and the loop moves on. Because the opens share one try, the first failure also
                // skips any later opens for the same step.
                for (step = 0; step < ifx; step++)
                {
                    try
                    {
                        FileColumnForce[step] = new StreamReader(columnForceFilename[step]);
                        FileColumnDef[step] = new StreamReader(columnDeformationFilename[step]);
                        FileColumnInitialYield[step] = new StreamReader(inititalYieldFilename[step]);
                        if (msbDoc.m_intFoundationType == 1)
                        {
                            FilePileForce[step] = new StreamReader(pileForceFilename[step]);
                            FilePileDef[step] = new StreamReader(pileDeformationFilename[step]);
                        }
                    }
                    catch (Exception)
                    {
                        // Opens run in order, so a null force reader means the force file failed
                        // first. If both force and deformation readers exist, the failure came
                        // from a later file and no message is shown.
                        if (FileColumnForce[step] == null)
                        {
                            MessageBox.Show("Error in opening file '" + columnForceFilename[step] + "' for reading! Please check whether the file is missing or invalid.",
                                                "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }

                        if (FileColumnDef[step] == null)
                        {
                            MessageBox.Show("Error in opening file '" + columnDeformationFilename[step] + "' for reading! Please check whether the file is missing or invalid.",
                                                "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
            }

            StreamReader File2T = null;
            StreamReader File2Disp = null;
            StreamReader[] File2Eig = new StreamReader[50];
            StreamReader[] File2ColumnForce = new StreamReader[50];
            StreamReader[] File2ColumnDef = new StreamReader[50];
            StreamReader[] File2ColumnInitialYield = new StreamReader[50];
            // The comparison model's files are opened with the same ordering. Here any exception
            // ends the method with false, and the null checks only decide which file name the
            // warning shows.
            if (msbDoc.m_blCompareModel[0] == true)
            {
                if (msbDoc.m_intFEAType == 1)
                {
                    for (step = 0; step < msbDoc.m_intNumberOfNaturalFrequencies; step++)
                    {
                        try
                        {
                            File2Eig[step] = new StreamReader(sourceEigFilename[step]);
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Error in opening file '" + sourceEigFilename[step] + "' for reading! Please check whether the file is missing or invalid.",
                                                "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                    try
                    {
                        File2T = new StreamReader(sourceFrqFilename);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error in opening file '" + sourceFrqFilename + "' for reading! Please check whether the file is missing or invalid.",
                                                "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        File2Disp = new StreamReader(sourceDispFilename);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error in opening file '" + sourceDispFilename + "' for reading! Please check whether the file is missing or invalid.",
                                                "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    for (step = 0; step < ifx; step++)
                    {
                        try
                        {
                            File2ColumnForce[step] = new StreamReader(sourceColumnForceFilename[step]);
                            File2ColumnDef[step] = new StreamReader(sourceColumnDeformationFilename[step]);
                            File2ColumnInitialYield[step] = new StreamReader(sourceInititalYieldFilename[step]);
                        }
                        catch (Exception)
                        {
                            if (File2ColumnForce[step] == null)
                            {
                                MessageBox.Show("Error in opening file '" + sourceColumnForceFilename[step] + "' for reading! Please check whether the file is missing or invalid.",
                                                 "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return false;
                            }

                            if (File2ColumnDef[step] == null)
                            {
                                MessageBox.Show("Error in opening file '" + sourceColumnDeformationFilename[step] + "' for reading! Please check whether the file is missing or invalid.",
                                                 "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return false;
                            }

                            if (File2ColumnInitialYield[step] == null)
                            {
                                MessageBox.Show("Error in opening file '" + sourceInititalYieldFilename[step] + "' for reading! Please check whether the file is missing or invalid.",
                                                 "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return false;
                            }
                            return false;
                        }
                    }
                }
            }

            // Per-node and per-element widths. The full nodal vector has 3 translations per node,
            // column and pile nodes carry 6 values, accelerations carry 3, and element forces are
            // stored 9 wide per element from 12 raw values.
            int deckNodeDisps = 6;
            int deckForceItems = 9;
            int deckForceItems2 = 9;
            int colAccAvailable = 3;
            int nodeDofs = 3;
            int pileDispAvailable = 0;
            int numPileSpringNodes = 0;

            // This count must match the displacement columns in the .dsp and .dg files, since each
            // line is read as a leading token followed by totalNumberNodes * 3 values. Soil-spring
            // nodes, and pile-top nodes when doubled, are counted only when soil springs are
            // active.
            int totalNumberNodes = msbDoc.m_intNumMultiSpanColumnNodes + msbDoc.m_intNumMultiSpanBentcapNodes +
                msbDoc.m_intNumMultiSpanDeckNodes +
                msbDoc.m_intNumMultiSpanLeftDeckendNodes + msbDoc.m_intNumMultiSpanRightDeckendNodes +
                msbDoc.m_intNumMultiSpanLeftAbutNodes + msbDoc.m_intNumMultiSpanRightAbutNodes;
            if (msbDoc.m_blActivateSoilSprings == true)
            {
                totalNumberNodes += msbDoc.m_intNumMultiSpanSoilSpringNodes + msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes +
                    msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes;
                if (msbDoc.m_blDoubleNodesAtPileTop == true)
                {
                    totalNumberNodes += msbDoc.m_intNumPileTopNodes;
                }
            }

            // The index ranges used below treat nodes as ordered in blocks: column and bentcap,
            // deck, deck-end, abutment. For example, 10 column nodes, 20 deck nodes, 4 deck-end
            // nodes and 6 abutment nodes put the deck at indices 10 to 29 and the abutment at 34
            // to 39.
            int numColumnNodes = msbDoc.m_intNumMultiSpanColumnNodes + msbDoc.m_intNumMultiSpanBentcapNodes;
            int numDeckNodes = msbDoc.m_intNumMultiSpanDeckNodes;
            int numDeckendNodes = msbDoc.m_intNumMultiSpanLeftDeckendNodes + msbDoc.m_intNumMultiSpanRightDeckendNodes;
            int numAbutNodes = msbDoc.m_intNumMultiSpanLeftAbutNodes + msbDoc.m_intNumMultiSpanRightAbutNodes;
            int numDeckElem = msbDoc.m_intNumMultiSpanDeckElements;

            msbDoc.m_intNumBridgeNodes = totalNumberNodes;

            int nColNodes, nColEles;
            nColNodes = msbDoc.m_intNumMultiSpanColumnNodes;
            nColEles = msbDoc.m_intNumMultiSpanColumnElements;

            // FNodeDisp is reused for each line read: gravity first, then every step. It holds the
            // node translations after unit scaling and, within a step, after the gravity and
            // support subtractions.
            double[] FNodeDisp = new double[totalNumberNodes * nodeDofs];
            // m_dbDisp and m_dbDispGrav have a leading time column, so node j in direction d sits
            // at column j * 3 + d + 1. For example, node 4 in direction 1 is column 14.
            msbDoc.m_dbDisp = new double[numOutSteps, totalNumberNodes * nodeDofs + 1];
            msbDoc.m_dbDispGrav = new double[1, totalNumberNodes * nodeDofs + 1];
            // Input acceleration is kept twice per step: once as three columns of m_dbInputAcc,
            // and once as separate time and value arrays for each direction. Row 0 stays at zero
            // in all of them.
            msbDoc.m_dbInputAcc = new double[numOutSteps, 3];
            msbDoc.m_dbAccTimeX = new double[numOutSteps];
            msbDoc.m_dbAccValueX = new double[numOutSteps];
            msbDoc.m_dbAccTimeY = new double[numOutSteps];
            msbDoc.m_dbAccValueY = new double[numOutSteps];
            msbDoc.m_dbAccTimeZ = new double[numOutSteps];
            msbDoc.m_dbAccValueZ = new double[numOutSteps];

            msbDoc.m_dbDeckDisp = new double[numOutSteps, numDeckNodes * 3];
            msbDoc.m_dbDeckAcc = new double[numOutSteps, numDeckNodes * 3];
            msbDoc.m_dbDeckForce = new double[numOutSteps, numDeckElem * deckForceItems2];
            msbDoc.m_dbDeckForce2 = new double[numOutSteps, numDeckElem * deckForceItems2];

            msbDoc.m_dbAbutDisp = new double[numOutSteps, numAbutNodes * 3];
            msbDoc.m_dbAbutAcc = new double[numOutSteps, numAbutNodes * 3];

            // Column arrays keep all nodes or all elements side by side in one row per step. Each
            // section array holds 3 values for each of the nColEles * ifx sections.
            msbDoc.m_dbColumnDisp = new double[numOutSteps, nColNodes * deckNodeDisps];
            msbDoc.m_intColumnPlasticHinge = new int[numOutSteps, nColNodes];
            msbDoc.m_dbColumnDispGrav = new double[nColNodes * deckNodeDisps];
            msbDoc.m_dbColumnAcc = new double[numOutSteps, nColNodes * colAccAvailable];
            msbDoc.m_dbColumnForce = new double[numOutSteps, nColEles * deckForceItems];
            msbDoc.m_dbColumnForce2 = new double[numOutSteps, nColEles * deckForceItems];
            msbDoc.m_dbColumnSectionForce = new double[numOutSteps, nColEles * ifx * 3];
            msbDoc.m_dbColumnSectionDeformation = new double[numOutSteps, nColEles * ifx * 3];
            msbDoc.m_intPlasticHingeStatus = new int[numOutSteps, nColEles * ifx];

            if (msbDoc.m_intFoundationType == 1)
            {
                // pileDispAvailable is half the total soil-spring node count, using integer
                // division; for example, 24 spring nodes give 12 pile nodes with 6 displacement
                // values each. numPileSpringNodes adds up pile element counts, and it sizes the
                // pile force and section arrays.
                pileDispAvailable = (msbDoc.m_intNumMultiSpanSoilSpringNodes + msbDoc.m_intNumMultiSpanLeftAbutSoilSpringNodes +
                    msbDoc.m_intNumMultiSpanRightAbutSoilSpringNodes) / 2;
                numPileSpringNodes = msbDoc.m_intNumMultiSpanPileElements + msbDoc.m_intNumMultiSpanLeftAbutPileElements + msbDoc.m_intNumMultiSpanRightAbutPileElements;
                msbDoc.m_dbPileDisp = new double[numOutSteps, pileDispAvailable * deckNodeDisps];
                msbDoc.m_dbPileDispGrav = new double[pileDispAvailable * deckNodeDisps];
                // Soil-spring end displacements are kept only for m_intFEAType 3. They are filled
                // at the end of each step from the adjusted nodal displacements, 3 values per
                // spring.
                if (msbDoc.m_intFEAType == 3)
                {
                    msbDoc.m_dbSoilSpringEndDisp = new double[numOutSteps, pileDispAvailable * 3];
                }
                msbDoc.m_dbPileAcc = new double[numOutSteps, pileDispAvailable * colAccAvailable];
                msbDoc.m_dbPileForce = new double[numOutSteps, numPileSpringNodes * deckForceItems];
                msbDoc.m_dbPileForce2 = new double[numOutSteps, numPileSpringNodes * deckForceItems];
                msbDoc.m_dbPileSectionForce = new double[numOutSteps, numPileSpringNodes * ifx * 3];
                msbDoc.m_dbPileSectionDeformation = new double[numOutSteps, numPileSpringNodes * ifx * 3];
            }

            // Time values per row; row 0 stays at 0.0 and row n + 1 gets the time read from the
            // .tim file.
            msbDoc.m_dbTimeHist = new double[msbDoc.m_intNumOutSteps];
            // for multi-support, input displacement
            double[] dispInputTime1 = new double[numOutSteps];
            double[] dispInputValueX1 = new double[numOutSteps];
            double[] dispInputValueY1 = new double[numOutSteps];
            double[] dispInputValueZ1 = new double[numOutSteps];
            // For multi-support runs the ground displacement at the lowest depth is loaded so the
            // step loop can subtract it from nodal displacements.
            // CreateLowermostDepthDisplacementFilenames runs first, because the file names used
            // below come from m_strLowermostDepthDisplacementFile after that call.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == true)
            {
                int currentMotionIndex = msbDoc.m_intMultiMotion_currDisplayedMotion;
                msbDoc.CreateLowermostDepthDisplacementFilenames(currentMotionIndex);
                // Layout is [support, sample, k], with k = 0 for time and 1 to 3 for the three
                // directions. There are m_intNumberOfSpans + 1 supports, e.g. 4 for a three-span
                // model.
                msbDoc.m_dbLowermostDepthDisplacementInput = new double[msbDoc.m_intNumberOfSpans + 1, 
                    msbDoc.m_lstDispHistInfo[currentMotionIndex].NumberOfPoints, 4];

                dispInputTime1 = new double[msbDoc.m_lstDispHistInfo[currentMotionIndex].NumberOfPoints];
                dispInputValueX1 = new double[msbDoc.m_lstDispHistInfo[currentMotionIndex].NumberOfPoints];
                dispInputValueY1 = new double[msbDoc.m_lstDispHistInfo[currentMotionIndex].NumberOfPoints];
                dispInputValueZ1 = new double[msbDoc.m_lstDispHistInfo[currentMotionIndex].NumberOfPoints];
                for (int startx = 0; startx < msbDoc.m_intNumberOfSpans + 1; startx++)
                {
                    for (int stepx = 0; stepx < msbDoc.m_lstDispHistInfo[currentMotionIndex].NumberOfPoints; stepx++)
                    {
                        // Times are rebuilt as TimeStep * (sample + 1), the same convention as the
                        // input-acceleration files. Support 0's times are also copied into
                        // dispInputTime1, which the step loop passes to Interp.
                        msbDoc.m_dbLowermostDepthDisplacementInput[startx, stepx, 0] = msbDoc.m_lstDispHistInfo[currentMotionIndex].TimeStep * (stepx + 1);
                        if (startx == 0)
                        {
                            dispInputTime1[stepx] = msbDoc.m_dbLowermostDepthDisplacementInput[startx, stepx, 0];
                        }
                    }
                }
                // The record folder lies under the model folder rather than the working folder, in
                // a subfolder named from m_strFileName, m_strFileNameSfx and
                // m_strDispHistFolderExt.
                string dispHistFolder = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
                string dispHistFullDirectoryName = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + dispHistFolder;
                // One file per direction. Each file's values are copied to every support, so all
                // supports receive the same record, and support 0's copy also fills the
                // per-direction arrays passed to Interp.
                for (int lrx = 0; lrx < 3; lrx++)
                {
                    string dispHistCurrFilename = dispHistFullDirectoryName + "\\" +
                            string.Format(msbDoc.m_strLowermostDepthDisplacementFile[lrx]);

                    try
                    {
                        allLines = File.ReadAllLines(dispHistCurrFilename);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error in read file '" + dispHistCurrFilename + "'! Please check whether the file is missing or invalid.",
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                    for (int startx = 0; startx < msbDoc.m_intNumberOfSpans + 1; startx++)
                    {
                        for (int stepx = 0; stepx < msbDoc.m_lstDispHistInfo[currentMotionIndex].NumberOfPoints; stepx++)
                        {
                            // Each file must hold at least NumberOfPoints non-blank lines; fewer
                            // lines raise IndexOutOfRangeException, which no handler in this
                            // method catches.
                            msbDoc.m_dbLowermostDepthDisplacementInput[startx, stepx, lrx + 1] = System.Convert.ToDouble(lines[stepx]);

                            if (startx == 0)
                            {
                                if (lrx == 0)
                                {
                                    dispInputValueX1[stepx] = System.Convert.ToDouble(lines[stepx]);
                                }
                                else if (lrx == 1)
                                {
                                    dispInputValueY1[stepx] = System.Convert.ToDouble(lines[stepx]);
                                }
                                else if (lrx == 2)
                                {
                                    dispInputValueZ1[stepx] = System.Convert.ToDouble(lines[stepx]);
                                }
                            }
                        }
                    }
                }
            }

            // Arrays for the comparison model use the same row count as the current model; the
            // sizes of these arrays assume both models share their node and element counts.
            if (msbDoc.m_blCompareModel[0] == true)
            {
                msbDoc.m_dbDisp2 = new double[numOutSteps, totalNumberNodes * nodeDofs + 1];
                msbDoc.m_dbDispGrav2 = new double[1, totalNumberNodes * nodeDofs + 1];

                msbDoc.m_dbColumnDisp2 = new double[numOutSteps, nColNodes * deckNodeDisps];
                msbDoc.m_intPilePlasticHinge2 = new int[numOutSteps, nColNodes];
                msbDoc.m_dbColumnDispGrav2 = new double[nColNodes * deckNodeDisps];
                msbDoc.m_dbColumnAcc2 = new double[numOutSteps, nColNodes * colAccAvailable];
                msbDoc.m_dbColumnForceII = new double[numOutSteps, nColEles * deckForceItems];
                msbDoc.m_dbColumnForce2II = new double[numOutSteps, nColEles * deckForceItems];
                msbDoc.m_dbColumnSectionForce2 = new double[numOutSteps, nColEles * ifx * 2];
                msbDoc.m_dbColumnSectionDeformation2 = new double[numOutSteps, nColEles * ifx * 2];
                msbDoc.m_intPlasticHingeStatus2 = new int[numOutSteps, nColEles * ifx];

                msbDoc.m_dbTimeHist2 = new double[msbDoc.m_intNumOutSteps];
            }

            int nstep = 0;
            string[] result = null;
            string[] tmpresult = null;
            string[] freqLines = null;
            // Eigen branch. Row 0 of m_dbDisp is all zeros, and row n + 1 holds mode n, with
            // column 0 set from line n of the .frq file.
            if (msbDoc.m_intFEAType == 1)
            {
                msbDoc.m_dbDisp[0, 0] = 0.0;
                for (j = 0; j < totalNumberNodes * nodeDofs; j++)
                {
                    msbDoc.m_dbDisp[0, j + 1] = 0.0;
                }

                try
                {
                    tmpresult = File.ReadAllLines(frqFilename);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in reading file '" + frqFilename + "'! Please check whether the file is missing or invalid.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                // Frequencies come from the non-blank lines of the .frq file, one per mode, in
                // mode order; at least m_intNumberOfNaturalFrequencies such lines are needed.
                freqLines = tmpresult.Where(line1 => line1.Trim().Length > 0).ToArray();
                for (int nfreq = 0; nfreq < msbDoc.m_intNumberOfNaturalFrequencies; nfreq++)
                {
                    try
                    {
                        allLines = File.ReadAllLines(eigFilename[nfreq]);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error in read file '" + eigFilename[nfreq] + "'! Please check whether the file is missing or invalid.",
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                    nstep = lines.Length;
                    // Only the last non-blank line of each mode file is used. Splitting with a
                    // null separator and RemoveEmptyEntries breaks it on any whitespace. Mode
                    // lines carry no leading time token, so token j goes straight to column j + 1,
                    // and at least totalNumberNodes * 3 tokens are needed.
                    result = lines[nstep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < totalNumberNodes * nodeDofs; j++)
                    {
                        msbDoc.m_dbDisp[nfreq + 1, j + 1] = Convert.ToDouble(result[j]);
                    }
                    msbDoc.m_dbDisp[nfreq + 1, 0] = Convert.ToDouble(freqLines[nfreq]);
                }

                // The step count includes the zero row, so 10 modes give 11. m_blHistDataReady
                // belongs to this class and is separate from the msbDoc flag tested on entry.
                msbDoc.m_intNumOutStepsActual = msbDoc.m_intNumberOfNaturalFrequencies + 1;
                m_blHistDataReady = true;

                for (step = 0; step < msbDoc.m_intNumberOfNaturalFrequencies; step++)
                {
                    FileEig[step].Close();
                }
                FileFrq.Close();
                // The comparison readers for modes and frequencies are closed here as well, since
                // this branch returns before the closing code at the end of the method.
                if (msbDoc.m_blCompareModel[0] == true)
                {
                    for (step = 0; step < msbDoc.m_intNumberOfNaturalFrequencies; step++)
                    {
                        File2Eig[step].Close();
                    }
                    File2T.Close();
                }

                return true;
            }

            // tmpForce holds one element's 12 raw force values at a time. unitFactor stays 1.0
            // throughout this method, so the multiplications by it leave values unchanged.
            double[] tmpForce = new double[12];
            double unitFactor = 1.0;

            nstep = 0;

            int counter = 0;
            // Each table lists, in writing order, which raw value feeds each stored slot. The
            // second table is used unless m_blColumnElementForcesInGlobalCoordinateSystem is true,
            // in which case both names refer to the first. With the second table, element j's slot
            // 0 gets -tmpForce[5], slot 1 gets -tmpForce[1], and m_dbColumnForce2 starts with
            // tmpForce[11] and tmpForce[7].
            int[] kkColumnForceMatrixTemp = new int[] { 4, 0, 10, 6, 3, 1, 9, 7, 5, 2, 11, 8 };
            int[] kkColumnForceMatrixTemp2 = new int[] { 5, 1, 11, 7, 4, 2, 10, 8, 3, 0, 9, 6 };
            if (msbDoc.m_blColumnElementForcesInGlobalCoordinateSystem == true)
            {
                kkColumnForceMatrixTemp2 = kkColumnForceMatrixTemp;
            }

            // Deck forces always use this table whatever the global-coordinate flag says; its
            // first entries send -tmpForce[3] and -tmpForce[0] to slots 0 and 1 of each deck
            // element.
            int[] kkDeckForceMatrix = new int[] { 3, 0, 9, 6, 4, 1, 10, 7, 5, 2, 11, 8 };

            // Pile toe node numbers are 1-based. The first positive entry of
            // m_intMultiSpanPileToeNodes is taken; the value stays 1 when springs are off or no
            // entry is positive, which keeps the later (n - 1) * 3 index at 0.
            int pileToeFirstNodeNo = 1;
            if (msbDoc.m_blActivateSoilSprings == true)
            {
                for (j = 0; j < msbDoc.m_intNumMultiSpanPileHeadNodes; j++)
                {
                    if (msbDoc.m_intMultiSpanPileToeNodes[j] > 0)
                    {
                        pileToeFirstNodeNo = msbDoc.m_intMultiSpanPileToeNodes[j];
                        break;
                    }
                }
            }

            // Gravity state: only the last non-blank line of the .dg file is used. Token 0 is
            // skipped, and the following totalNumberNodes * 3 tokens fill FNodeDisp.
            try
            {
                allLines = File.ReadAllLines(dgFilename);
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("Error in reading file '" + dgFilename + "'!",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
            nstep = lines.Length;
            result = lines[nstep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
            for (j = 0; j < totalNumberNodes * nodeDofs; j++)
            {
                FNodeDisp[j] = Convert.ToDouble(result[j + 1]);
                // Translations are multiplied by mToin only when m_intUnit is 1 and m_blTclUseSI
                // is true; every other unit combination keeps the file values as they are.
                if (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true)
                {
                    FNodeDisp[j] *= msbDoc.mToin;
                }
            }
            // gravityAnalysisOutputTime is still 0.0 here, so the time column of the gravity row
            // is zero.
            msbDoc.m_dbDispGrav[0, 0] = gravityAnalysisOutputTime;

            int startPos, endPos;
            // startPos skips the column, deck and deck-end blocks. With 10 + 20 + 4 nodes it is
            // 34, and with 6 abutment nodes endPos is 40.
            startPos = numColumnNodes + numDeckNodes + numDeckendNodes;
            endPos = startPos + numAbutNodes;

            // Row 0 of m_dbDeckDisp and m_dbAbutDisp gets the gravity displacements as read, while
            // later rows hold values relative to this state.
            for (j = 0; j < totalNumberNodes; j++)
            {
                msbDoc.m_dbDispGrav[0, j * nodeDofs + 1] = FNodeDisp[j * nodeDofs];
                msbDoc.m_dbDispGrav[0, j * nodeDofs + 2] = FNodeDisp[j * nodeDofs + 1];
                msbDoc.m_dbDispGrav[0, j * nodeDofs + 3] = FNodeDisp[j * nodeDofs + 2];
                if (j >= numColumnNodes && j < numColumnNodes + numDeckNodes)
                {
                    for (int u = 0; u < 3; u++)
                    {
                        msbDoc.m_dbDeckDisp[0, (j - numColumnNodes) * 3 + u] = FNodeDisp[j * nodeDofs + u];
                    }
                }
                else if (j >= startPos && j < endPos)
                {
                    for (int u = 0; u < 3; u++)
                    {
                        msbDoc.m_dbAbutDisp[0, (j - startPos) * 3 + u] = FNodeDisp[j * nodeDofs + u];
                    }
                }
            }

            try
            {
                allLines = File.ReadAllLines(columnDispGFilename);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in reading file '" + columnDispGFilename + "'!", 
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Column gravity displacements: 6 values per node after a leading token, with only the
            // first 3 scaled by mToin. They are subtracted from every later column displacement
            // line.
            lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
            nstep = lines.Length;
            result = lines[nstep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
            for (j = 0; j < nColNodes; j++)
            {
                int m;
                for (m = 0; m < deckNodeDisps; m++)
                {
                    msbDoc.m_dbColumnDispGrav[j * deckNodeDisps + m] = Convert.ToDouble(result[j * deckNodeDisps + m + 1]);
                    if (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true && m < 3)
                    {
                        msbDoc.m_dbColumnDispGrav[j * deckNodeDisps + m] *= msbDoc.mToin;
                    }
                }
            }

            // Pile gravity displacements follow the same layout as columns: 6 values per pile
            // node, translations scaled in the SI case, subtracted from each later pile line.
            if (msbDoc.m_intFoundationType == 1)
            {
                try
                {
                    allLines = File.ReadAllLines(pileDispGFilename);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in reading file '" + pileDispGFilename + "'!", 
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                nstep = lines.Length;
                result = lines[nstep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < pileDispAvailable; j++)
                {
                    int m;
                    for (m = 0; m < deckNodeDisps; m++)
                    {
                        msbDoc.m_dbPileDispGrav[j * deckNodeDisps + m] = Convert.ToDouble(result[j * deckNodeDisps + m + 1]);
                        if (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true && m < 3)
                        {
                            msbDoc.m_dbPileDispGrav[j * deckNodeDisps + m] *= msbDoc.mToin;
                        }
                    }
                }
            }

            try
            {
                allLines = File.ReadAllLines(columnForceGFilename);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in reading file '" + columnForceGFilename + "'!", 
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
            nstep = lines.Length;
            result = lines[nstep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
            // Element j's 12 raw values start at token j * 12 + 1, so element 2 starts at token
            // 25. With m_intUnit 1, components 3 to 5 and 9 to 11 are divided by 12.0 when
            // m_blTclUseSI is false, or multiplied by kNTokip * mToft when it is true. In the SI
            // case the other components get kNTokip alone.
            for (j = 0; j < nColEles; j++)
            {
                int k;
                for (k = 0; k < 12; k++)
                {
                    tmpForce[k] = Convert.ToDouble(result[j * 12 + k + 1]);
                    if (msbDoc.m_intUnit == 1)
                    {
                        if (msbDoc.m_blTclUseSI == false)
                        {
                            if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] / 12.0;
                        }
                        else
                        {
                            if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] * msbDoc.kNTokip * msbDoc.mToft;
                            else tmpForce[k] = tmpForce[k] * msbDoc.kNTokip;
                        }
                    }
                }

                // counter walks the chosen table in order. Each element's 9-wide block gets slots
                // 0, 1, 3, 4, 6 and 7, so slots 2, 5 and 8 keep the zero the array was created
                // with. m_dbColumnForce takes negated values and m_dbColumnForce2 takes them
                // unchanged.
                counter = 0;
                msbDoc.m_dbColumnForce[0, j * deckForceItems] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce[0, j * deckForceItems + 1] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce2[0, j * deckForceItems] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce2[0, j * deckForceItems + 1] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce[0, j * deckForceItems + 3] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce[0, j * deckForceItems + 4] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce2[0, j * deckForceItems + 3] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce2[0, j * deckForceItems + 4] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce[0, j * deckForceItems + 6] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce[0, j * deckForceItems + 7] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce2[0, j * deckForceItems + 6] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                msbDoc.m_dbColumnForce2[0, j * deckForceItems + 7] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
            }

            // Pile gravity forces use the same parsing, unit rules and column table as column
            // forces, one 12-value group per pile element counted in numPileSpringNodes.
            if (msbDoc.m_intFoundationType == 1)
            {
                try
                {
                    allLines = File.ReadAllLines(pileForceGFilename);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in reading file '" + pileForceGFilename + "'!", 
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                nstep = lines.Length;
                result = lines[nstep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < numPileSpringNodes; j++)
                {
                    int k;
                    for (k = 0; k < 12; k++)
                    {
                        tmpForce[k] = Convert.ToDouble(result[j * 12 + k + 1]);
                        if (msbDoc.m_intUnit == 1)
                        {
                            if (msbDoc.m_blTclUseSI == false)
                            {
                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] / 12.0;
                            }
                            else
                            {
                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] * msbDoc.kNTokip * msbDoc.mToft;
                                else tmpForce[k] = tmpForce[k] * msbDoc.kNTokip;
                            }
                        }
                    }
                    counter = 0;
                    msbDoc.m_dbPileForce[0, j * deckForceItems] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce[0, j * deckForceItems + 1] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce2[0, j * deckForceItems] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce2[0, j * deckForceItems + 1] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce[0, j * deckForceItems + 3] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce[0, j * deckForceItems + 4] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce2[0, j * deckForceItems + 3] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce2[0, j * deckForceItems + 4] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce[0, j * deckForceItems + 6] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce[0, j * deckForceItems + 7] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce2[0, j * deckForceItems + 6] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbPileForce2[0, j * deckForceItems + 7] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                }
            }

            // The deck gravity force file is optional. allLines is reset to null first, so a
            // failed read leaves it null and this block is skipped, keeping row 0 of both deck
            // force arrays at zero.
            allLines = null;
            try
            {
                allLines = File.ReadAllLines(deckForceGFilename);
            }
            catch (Exception)
            {
            }

            if (allLines != null)
            {
                lines = allLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                nstep = lines.Length;
                result = lines[nstep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < numDeckElem; j++)
                {
                    int k;
                    for (k = 0; k < 12; k++)
                    {
                        tmpForce[k] = Convert.ToDouble(result[j * 12 + k + 1]);
                        if (msbDoc.m_intUnit == 1)
                        {
                            if (msbDoc.m_blTclUseSI == false)
                            {
                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] / 12.0;
                            }
                            else
                            {
                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] * msbDoc.kNTokip * msbDoc.mToft;
                                else tmpForce[k] = tmpForce[k] * msbDoc.kNTokip;
                            }
                        }
                    }

                    counter = 0;
                    msbDoc.m_dbDeckForce[0, j * deckForceItems2] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce[0, j * deckForceItems2 + 1] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce2[0, j * deckForceItems2] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce2[0, j * deckForceItems2 + 1] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce[0, j * deckForceItems2 + 3] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce[0, j * deckForceItems2 + 4] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce2[0, j * deckForceItems2 + 3] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce2[0, j * deckForceItems2 + 4] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce[0, j * deckForceItems2 + 6] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce[0, j * deckForceItems2 + 7] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce2[0, j * deckForceItems2 + 6] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    msbDoc.m_dbDeckForce2[0, j * deckForceItems2 + 7] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                }
            }

            // inputAcc is overwritten on every pass and added to the column, pile, deck and
            // abutment accelerations of that step.
            double[] inputAcc = new double[3];
            double[] pileToeDisp = new double[3];
            unitFactor = 1.0;

            // Step-loop readers: each pass consumes one line from every open reader. All files
            // must list the same output times in the same order, or rows from different files
            // would no longer line up.
            StreamReader FileT = null;
            try
            {
                FileT = new StreamReader(timeFilename);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in reading file '" + timeFilename + "'!",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            StreamReader Filedeckforce = null;
            StreamReader Filepiledisp = null;
            StreamReader Filepileacc = null;
            StreamReader Filepileforce = null;

            StreamReader Filedeckacc = null;
            try
            {
                Filedeckacc = new StreamReader(deckAccFilename);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in reading file '" + deckAccFilename + "'!",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            StreamReader Fileabutacc = null;
            try
            {
                Fileabutacc = new StreamReader(abutAccFilename);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in reading file '" + abutAccFilename + "'!",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            StreamReader FileColumnDisp = null;
            try
            {
                FileColumnDisp = new StreamReader(columnDispFilename);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in reading file '" + columnDispFilename + "'!",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            StreamReader FileColumnAcc = null;
            try
            {
                FileColumnAcc = new StreamReader(columnAccFilename);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in reading file '" + columnAccFilename + "'!",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            StreamReader FileColumnElementForce = null;
            try
            {
                FileColumnElementForce = new StreamReader(columnForceFilename1);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in reading file '" + columnForceFilename1 + "'", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // The deck force stream is optional too. If it cannot be opened, Filedeckforce stays
            // null and deck force rows stay zero for every step.
            try
            {
                Filedeckforce = new StreamReader(deckForceFilename);
            }
            catch (Exception)
            {
            }

            if (msbDoc.m_intFoundationType == 1)
            {
                try
                {
                    Filepiledisp = new StreamReader(pileDispFilename);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in reading file '" + pileDispFilename + "'!", 
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                try
                {
                    Filepileacc = new StreamReader(pileAccFilename);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in reading file '" + pileAccFilename + "'!", 
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                try
                {
                    Filepileforce = new StreamReader(pileForceFilename1);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in reading file '" + pileForceFilename1 + "'", 
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            // cntCsSec adds up m_intNumColumnSectionOut over the column elements, which gives the
            // value count a column section line must carry after its time token. Lines shorter
            // than cntCsSec + 1 tokens are skipped, so that step's section values stay zero.
            int cntCsSec, cntPSec;
            cntCsSec = 0;

            for (step = 0; step < nColEles; step++)
            {
                cntCsSec += msbDoc.m_intNumColumnSectionOut[step];
            }

            cntPSec = 0;
            // cntPSec plays the same role for pile section lines, and is only built for pile
            // foundations.
            if (msbDoc.m_intFoundationType == 1)
            {
                for (step = 0; step < numPileSpringNodes; step++)
                {
                    cntPSec += msbDoc.m_intNumPileSectionOut[step];
                }
            }

            double FU1 = 0.0;
            double FU2 = 0.0;
            double FU3 = 0.0;
            string line;
            nstep = 0;
            // Each pass handles one output time; nstep counts from 0 and data go to row nstep + 1.
            // The pass count follows the .tim file, whose non-blank line count also sized the
            // arrays.
            while (!FileT.EndOfStream)
            {
                line = FileT.ReadLine();
                result = line.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                // Token 0 of the time line becomes the current step's time. The same variable held
                // 0.0 for the gravity row, and from here on it drives every interpolation and time
                // column.
                gravityAnalysisOutputTime = Convert.ToDouble(result[0]);
                if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == true)
                {
                    // The support displacement at this time comes from Interp over support 0's
                    // record, one call per direction. All supports hold the same record, so one
                    // value per direction serves every node.
                    FU1 = msbDoc.Interp(dispInputTime1, dispInputValueX1, gravityAnalysisOutputTime, dispInputTime1.Length);
                    FU2 = msbDoc.Interp(dispInputTime1, dispInputValueY1, gravityAnalysisOutputTime, dispInputTime1.Length);
                    FU3 = msbDoc.Interp(dispInputTime1, dispInputValueZ1, gravityAnalysisOutputTime, dispInputTime1.Length);
                }

                // The .dsp line has the same layout as the .dg line: a leading token, then three
                // translations per node in node order.
                line = FileDisp.ReadLine();
                tmpresult = line.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                for (j = 0; j < totalNumberNodes * nodeDofs; j++)
                {
                    FNodeDisp[j] = Convert.ToDouble(tmpresult[j + 1]);
                    if (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true)
                    {
                        FNodeDisp[j] *= msbDoc.mToin;
                    }
                }
                pileToeDisp[0] = FNodeDisp[(pileToeFirstNodeNo - 1) * nodeDofs];
                pileToeDisp[1] = FNodeDisp[(pileToeFirstNodeNo - 1) * nodeDofs + 1];
                pileToeDisp[2] = FNodeDisp[(pileToeFirstNodeNo - 1) * nodeDofs + 2];
                // Each node's translations are made relative to gravity by subtracting row 0 of
                // m_dbDispGrav, whose index is offset by 1 for its time column. For example, a raw
                // 0.015 with a gravity value of 0.010 stores 0.005.
                for (j = 0; j < totalNumberNodes; j++)
                {
                    int u;
                    for (u = 0; u < 3; u++)
                    {
                        FNodeDisp[j * nodeDofs + u] -= msbDoc.m_dbDispGrav[0, j * nodeDofs + u + 1];
                    }

                    //--------------change the boundary displacement of multi-support model
                    if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == true)
                    {
                        // In multi-support runs the interpolated support displacement is also
                        // taken off every node, so stored values are measured from the moving
                        // support rather than the fixed frame.
                        FNodeDisp[j * nodeDofs] -= FU1;
                        FNodeDisp[j * nodeDofs + 1] -= FU2;
                        FNodeDisp[j * nodeDofs + 2] -= FU3;
                    }

                    if (j >= numColumnNodes && j < numColumnNodes + numDeckNodes)
                    {
                        for (u = 0; u < 3; u++)
                        {
                            msbDoc.m_dbDeckDisp[nstep + 1, (j - numColumnNodes) * 3 + u] = FNodeDisp[j * nodeDofs + u];
                        }
                    }
                    else if (j >= startPos && j < endPos)
                    {
                        for (u = 0; u < 3; u++)
                        {
                            msbDoc.m_dbAbutDisp[nstep + 1, (j - startPos) * 3 + u] = FNodeDisp[j * nodeDofs + u];
                        }
                    }

                }
                // For section file step, element uu's three stored values go to sectionIndex = uu
                // * ifx + step. For example, ifx 5, uu 2 and step 3 give index 13 and columns 39
                // to 41. The raw order is remapped, so the stored slots hold raw values 1, 2 and
                // then 0.
                for (step = 0; step < ifx; step++)
                {
                    if (FileColumnForce[step] != null)
                    {
                        line = FileColumnForce[step].ReadLine();
                        if (line != null)
                        {
                            result = line.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                            if (result.Length >= cntCsSec + 1)
                            {
                                counter = 0;
                                for (int uu = 0; uu < nColEles; uu++)
                                {
                                    int cnter = msbDoc.m_intNumColumnSectionOut[uu];
                                    for (int flm = 0; flm < cnter; flm++)
                                    {
                                        // Each element contributes m_intNumColumnSectionOut[uu]
                                        // consecutive values, and counter advances by that count.
                                        // sectionValues holds 6 entries, so no element may report
                                        // more than 6 values.
                                        sectionValues[flm] = Convert.ToDouble(result[counter + flm + 1]);
                                    }
                                    counter += cnter;
                                    if (msbDoc.m_intUnit == 1)
                                    {
                                        if (msbDoc.m_blTclUseSI == true)
                                        {
                                            // With m_intUnit 1, raw value 0 gets kNTokip and
                                            // values 1 and 2 get kNTokip * mToft in the SI case.
                                            // Without SI only values 1 and 2 change, divided by
                                            // 12.0. Other unit settings keep the raw numbers.
                                            sectionValues[0] = sectionValues[0] * msbDoc.kNTokip;
                                            sectionValues[1] = sectionValues[1] * msbDoc.kNTokip * msbDoc.mToft;
                                            sectionValues[2] = sectionValues[2] * msbDoc.kNTokip * msbDoc.mToft;
                                        }
                                        else
                                        {
                                            sectionValues[1] = sectionValues[1] / 12.0;
                                            sectionValues[2] = sectionValues[2] / 12.0;
                                        }
                                    }
                                    int sectionIndex = uu * ifx + step;
                                    msbDoc.m_dbColumnSectionForce[nstep + 1, sectionIndex * 3] = sectionValues[1] * unitFactor;
                                    msbDoc.m_dbColumnSectionForce[nstep + 1, sectionIndex * 3 + 1] = sectionValues[2] * unitFactor;
                                    msbDoc.m_dbColumnSectionForce[nstep + 1, sectionIndex * 3 + 2] = sectionValues[0] * unitFactor;
                                }
                            }
                        }
                    }
                }

                for (step = 0; step < ifx; step++)
                {
                    if (FileColumnDef[step] != null)
                    {
                        line = FileColumnDef[step].ReadLine();
                        if (line != null)
                        {
                            result = line.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                            if (result.Length >= cntCsSec + 1)
                            {
                                counter = 0;

                                for (int uu = 0; uu < nColEles; uu++)
                                {
                                    int cnter = msbDoc.m_intNumColumnSectionOut[uu];
                                    for (int flm = 0; flm < cnter; flm++)
                                    {
                                        sectionValues[flm] = Convert.ToDouble(result[counter + flm + 1]);
                                    }
                                    counter += cnter;
                                    // Deformations change only when m_intUnit is 1 with
                                    // m_blTclUseSI: values 1 and 2 are divided by mToin and value
                                    // 0 stays as read.
                                    if (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true)
                                    {
                                        sectionValues[1] = sectionValues[1] / msbDoc.mToin;
                                        sectionValues[2] = sectionValues[2] / msbDoc.mToin;
                                    }
                                    int sectionIndex = uu * ifx + step;
                                    msbDoc.m_dbColumnSectionDeformation[nstep + 1, sectionIndex * 3] = sectionValues[1];
                                    msbDoc.m_dbColumnSectionDeformation[nstep + 1, sectionIndex * 3 + 1] = sectionValues[2];
                                    msbDoc.m_dbColumnSectionDeformation[nstep + 1, sectionIndex * 3 + 2] = sectionValues[0];
                                }
                            }
                        }
                    }
                }

                // Initial-yield lines carry one integer per column element after the time token,
                // and each goes to slot uu * ifx + step of m_intPlasticHingeStatus.
                // Convert.ToInt32 needs whole-number text, and a line with too few tokens leaves
                // that step's statuses at 0.
                for (step = 0; step < ifx; step++)
                {
                    if (FileColumnInitialYield[step] != null)
                    {
                        line = FileColumnInitialYield[step].ReadLine();
                        if (line != null)
                        {
                            result = line.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                            if (result.Length >= nColEles + 1)
                            {
                                for (int uu = 0; uu < nColEles; uu++)
                                {
                                    hingeStatus = Convert.ToInt32(result[uu + 1]);
                                    msbDoc.m_intPlasticHingeStatus[nstep + 1, uu * ifx + step] = hingeStatus;
                                }
                            }
                        }
                    }
                }

                // Pile section force and deformation lines follow the column rules exactly, with
                // m_intNumPileSectionOut, cntPSec and numPileSpringNodes taking the place of the
                // column counts.
                if (msbDoc.m_intFoundationType == 1)
                {
                    for (step = 0; step < ifx; step++)
                    {
                        if (FilePileForce[step] != null)
                        {
                            line = FilePileForce[step].ReadLine();
                            if (line != null)
                            {
                                result = line.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                if (result.Length >= cntPSec + 1)
                                {
                                    counter = 0;

                                    for (int uu = 0; uu < numPileSpringNodes; uu++)
                                    {
                                        int cnter = msbDoc.m_intNumPileSectionOut[uu];
                                        for (int flm = 0; flm < cnter; flm++)
                                        {
                                            sectionValues[flm] = Convert.ToDouble(result[counter + flm + 1]);
                                        }
                                        counter += cnter;
                                        if (msbDoc.m_intUnit == 1)
                                        {
                                            if (msbDoc.m_blTclUseSI == true)
                                            {
                                                sectionValues[0] = sectionValues[0] * msbDoc.kNTokip;
                                                sectionValues[1] = sectionValues[1] * msbDoc.kNTokip * msbDoc.mToft;
                                                sectionValues[2] = sectionValues[2] * msbDoc.kNTokip * msbDoc.mToft;
                                            }
                                            else
                                            {
                                                sectionValues[1] = sectionValues[1] / 12.0;
                                                sectionValues[2] = sectionValues[2] / 12.0;
                                            }
                                        }
                                        int sectionIndex = uu * ifx + step;
                                        msbDoc.m_dbPileSectionForce[nstep + 1, sectionIndex * 3] = sectionValues[1] * unitFactor;
                                        msbDoc.m_dbPileSectionForce[nstep + 1, sectionIndex * 3 + 1] = sectionValues[2] * unitFactor;
                                        msbDoc.m_dbPileSectionForce[nstep + 1, sectionIndex * 3 + 2] = sectionValues[0] * unitFactor;
                                    }
                                }
                            }
                        }
                    }

                    for (step = 0; step < ifx; step++)
                    {
                        if (FilePileDef[step] != null)
                        {
                            line = FilePileDef[step].ReadLine();
                            if (line != null)
                            {
                                result = line.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                if (result.Length >= cntPSec + 1)
                                {
                                    counter = 0;

                                    for (int uu = 0; uu < numPileSpringNodes; uu++)
                                    {
                                        int cnter = msbDoc.m_intNumPileSectionOut[uu];
                                        for (int flm = 0; flm < cnter; flm++)
                                        {
                                            sectionValues[flm] = Convert.ToDouble(result[counter + flm + 1]);
                                        }
                                        counter += cnter;
                                        if (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true)
                                        {
                                            sectionValues[1] = sectionValues[1] / msbDoc.mToin;
                                            sectionValues[2] = sectionValues[2] / msbDoc.mToin;
                                        }
                                        int sectionIndex = uu * ifx + step;
                                        msbDoc.m_dbPileSectionDeformation[nstep + 1, sectionIndex * 3] = sectionValues[1];
                                        msbDoc.m_dbPileSectionDeformation[nstep + 1, sectionIndex * 3 + 1] = sectionValues[2];
                                        msbDoc.m_dbPileSectionDeformation[nstep + 1, sectionIndex * 3 + 2] = sectionValues[0];
                                    }
                                }
                            }
                        }
                    }
                }

                double tmp1 = 0.0;
                double tmp2 = 0.0;
                double tmp3 = 0.0;
                // The input acceleration is sampled at this step's time from each direction's
                // rebuilt time axis. When the acceleration files were not loaded the three values
                // stay 0.
                if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis == true))
                {
                    tmp1 = msbDoc.Interp(inputAccelFileDataTime, inputAccelFileDataX, gravityAnalysisOutputTime, inputAccelFileLength);
                    tmp2 = msbDoc.Interp(inputAccelFileDataYTime, inputAccelFileDataY, gravityAnalysisOutputTime, inputAccelFileYLength);
                    tmp3 = msbDoc.Interp(inputAccelFileDataZTime, inputAccelFileDataZ, gravityAnalysisOutputTime, inputAccelFileZLength);

                }

                inputAcc[0] = tmp1;
                inputAcc[1] = tmp2;
                inputAcc[2] = tmp3;
                for (j = 0; j < 3; j++)
                {
                    msbDoc.m_dbInputAcc[nstep + 1, j] = inputAcc[j];
                }

                msbDoc.m_dbAccTimeX[nstep + 1] = gravityAnalysisOutputTime;
                msbDoc.m_dbAccValueX[nstep + 1] = inputAcc[0];
                msbDoc.m_dbAccTimeY[nstep + 1] = gravityAnalysisOutputTime;
                msbDoc.m_dbAccValueY[nstep + 1] = inputAcc[1];
                msbDoc.m_dbAccTimeZ[nstep + 1] = gravityAnalysisOutputTime;
                msbDoc.m_dbAccValueZ[nstep + 1] = inputAcc[2];

                // The column displacement line has a time token, then 6 values per node. The first
                // 3 are scaled by mToin in the SI case, and all 6 then have the matching .coldispg
                // value subtracted.
                lines = FileColumnDisp.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < nColNodes; j++)
                {
                    int l;
                    for (l = 0; l < deckNodeDisps; l++)
                    {
                        msbDoc.m_dbColumnDisp[nstep + 1, j * deckNodeDisps + l] = Convert.ToDouble(lines[j * deckNodeDisps + l + 1]);
                        if (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true && l < 3)
                        {
                            msbDoc.m_dbColumnDisp[nstep + 1, j * deckNodeDisps + l] *= msbDoc.mToin;
                        }
                        msbDoc.m_dbColumnDisp[nstep + 1, j * deckNodeDisps + l] -= msbDoc.m_dbColumnDispGrav[j * deckNodeDisps + l];
                    }
                }

                // Accelerations become multiples of g, then this step's input acceleration is
                // added. With m_intUnit 1 and m_blTclUseSI false the divisor is 386.4, so a
                // recorded 193.2 becomes 0.5 and, with an input of 0.1, is stored as 0.6. Metric
                // units or SI-based model files use 9.81.
                lines = FileColumnAcc.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < nColNodes; j++)
                {
                    int v;
                    for (v = 0; v < colAccAvailable; v++)
                    {
                        msbDoc.m_dbColumnAcc[nstep + 1, j * colAccAvailable + v] = Convert.ToDouble(lines[j * colAccAvailable + v + 1]);
                        if (msbDoc.m_intUnit == 0 || (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true))
                        {
                            msbDoc.m_dbColumnAcc[nstep + 1, j * colAccAvailable + v] = msbDoc.m_dbColumnAcc[nstep + 1, j * colAccAvailable + v] / 9.81;
                        }
                        else
                        {
                            msbDoc.m_dbColumnAcc[nstep + 1, j * colAccAvailable + v] = msbDoc.m_dbColumnAcc[nstep + 1, j * colAccAvailable + v] / gravity;
                        }
                        msbDoc.m_dbColumnAcc[nstep + 1, j * colAccAvailable + v] = msbDoc.m_dbColumnAcc[nstep + 1, j * colAccAvailable + v] + inputAcc[v];
                    }
                }

                if (msbDoc.m_intFoundationType == 1)
                {
                    // Pile displacements get the same unit scaling and gravity subtraction as
                    // columns. Multi-support runs also take FU1 to FU3 off the first three of each
                    // node's 6 values.
                    lines = Filepiledisp.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < pileDispAvailable; j++)
                    {
                        int l;
                        for (l = 0; l < deckNodeDisps; l++)
                        {
                            msbDoc.m_dbPileDisp[nstep + 1, j * deckNodeDisps + l] = Convert.ToDouble(lines[j * deckNodeDisps + l + 1]);
                            if (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true && l < 3)
                            {
                                msbDoc.m_dbPileDisp[nstep + 1, j * deckNodeDisps + l] *= msbDoc.mToin;
                            }
                            msbDoc.m_dbPileDisp[nstep + 1, j * deckNodeDisps + l] -= msbDoc.m_dbPileDispGrav[j * deckNodeDisps + l];
                        }

                        if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == true)
                        {
                            msbDoc.m_dbPileDisp[nstep + 1, j * deckNodeDisps] = msbDoc.m_dbPileDisp[nstep + 1, j * deckNodeDisps] - FU1;
                            msbDoc.m_dbPileDisp[nstep + 1, j * deckNodeDisps + 1] = msbDoc.m_dbPileDisp[nstep + 1, j * deckNodeDisps + 1] - FU2;
                            msbDoc.m_dbPileDisp[nstep + 1, j * deckNodeDisps + 2] = msbDoc.m_dbPileDisp[nstep + 1, j * deckNodeDisps + 2] - FU3;
                        }
                    }

                    // Pile accelerations follow the same g conversion and input-acceleration
                    // addition as the column accelerations, 3 values per pile node.
                    lines = Filepileacc.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < pileDispAvailable; j++)
                    {
                        int v;
                        for (v = 0; v < colAccAvailable; v++)
                        {
                            msbDoc.m_dbPileAcc[nstep + 1, j * colAccAvailable + v] = Convert.ToDouble(lines[j * colAccAvailable + v + 1]);
                            if (msbDoc.m_intUnit == 0 || (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true))
                            {
                                msbDoc.m_dbPileAcc[nstep + 1, j * colAccAvailable + v] = msbDoc.m_dbPileAcc[nstep + 1, j * colAccAvailable + v] / 9.81;
                            }
                            else
                            {
                                msbDoc.m_dbPileAcc[nstep + 1, j * colAccAvailable + v] = msbDoc.m_dbPileAcc[nstep + 1, j * colAccAvailable + v] / gravity;
                            }
                            msbDoc.m_dbPileAcc[nstep + 1, j * colAccAvailable + v] = msbDoc.m_dbPileAcc[nstep + 1, j * colAccAvailable + v] + inputAcc[v];
                        }
                    }
                }

                // Deck and abutment acceleration lines hold 3 values per node after the time
                // token, converted to multiples of g and offset by the input acceleration in the
                // same way as columns.
                lines = Filedeckacc.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < numDeckNodes; j++)
                {
                    int v;
                    for (v = 0; v < 3; v++)
                    {
                        msbDoc.m_dbDeckAcc[nstep + 1, j * 3 + v] = Convert.ToDouble(lines[j * 3 + v + 1]);
                        if (msbDoc.m_intUnit == 0 || (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true))
                        {
                            msbDoc.m_dbDeckAcc[nstep + 1, j * 3 + v] = msbDoc.m_dbDeckAcc[nstep + 1, j * 3 + v] / 9.81;
                        }
                        else
                        {
                            msbDoc.m_dbDeckAcc[nstep + 1, j * 3 + v] = msbDoc.m_dbDeckAcc[nstep + 1, j * 3 + v] / gravity;
                        }
                        msbDoc.m_dbDeckAcc[nstep + 1, j * 3 + v] = msbDoc.m_dbDeckAcc[nstep + 1, j * 3 + v] + inputAcc[v];
                    }
                }
                lines = Fileabutacc.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < numAbutNodes; j++)
                {
                    int v;
                    for (v = 0; v < 3; v++)
                    {
                        msbDoc.m_dbAbutAcc[nstep + 1, j * 3 + v] = Convert.ToDouble(lines[j * 3 + v + 1]);
                        if (msbDoc.m_intUnit == 0 || (msbDoc.m_intUnit == 1 && msbDoc.m_blTclUseSI == true))
                        {
                            msbDoc.m_dbAbutAcc[nstep + 1, j * 3 + v] = msbDoc.m_dbAbutAcc[nstep + 1, j * 3 + v] / 9.81;
                        }
                        else
                        {
                            msbDoc.m_dbAbutAcc[nstep + 1, j * 3 + v] = msbDoc.m_dbAbutAcc[nstep + 1, j * 3 + v] / gravity;
                        }
                        msbDoc.m_dbAbutAcc[nstep + 1, j * 3 + v] = msbDoc.m_dbAbutAcc[nstep + 1, j * 3 + v] + inputAcc[v];
                    }
                }

                // Per-step column forces repeat the gravity-row parsing, unit rules and table
                // mapping exactly, writing to row nstep + 1. Unlike displacements, no gravity
                // force is subtracted.
                lines = FileColumnElementForce.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < nColEles; j++)
                {
                    int k;
                    for (k = 0; k < 12; k++)
                    {
                        tmpForce[k] = Convert.ToDouble(lines[j * 12 + k + 1]);
                        if (msbDoc.m_intUnit == 1)
                        {
                            if (msbDoc.m_blTclUseSI == false)
                            {
                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] / 12.0;
                            }
                            else
                            {
                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] * msbDoc.kNTokip * msbDoc.mToft;
                                else tmpForce[k] = tmpForce[k] * msbDoc.kNTokip;
                            }
                        }
                    }

                    counter = 0;
                    msbDoc.m_dbColumnForce[nstep + 1, j * deckForceItems] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce[nstep + 1, j * deckForceItems + 1] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce2[nstep + 1, j * deckForceItems] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce2[nstep + 1, j * deckForceItems + 1] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce[nstep + 1, j * deckForceItems + 3] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce[nstep + 1, j * deckForceItems + 4] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce2[nstep + 1, j * deckForceItems + 3] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce2[nstep + 1, j * deckForceItems + 4] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce[nstep + 1, j * deckForceItems + 6] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce[nstep + 1, j * deckForceItems + 7] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce2[nstep + 1, j * deckForceItems + 6] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    msbDoc.m_dbColumnForce2[nstep + 1, j * deckForceItems + 7] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                }

                if (msbDoc.m_intFoundationType == 1)
                {
                    // Per-step pile forces use the column table and unit rules, one 12-value group
                    // per pile element.
                    lines = Filepileforce.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < numPileSpringNodes; j++)
                    {
                        int k;
                        for (k = 0; k < 12; k++)
                        {
                            tmpForce[k] = Convert.ToDouble(lines[j * 12 + k + 1]);
                            if (msbDoc.m_intUnit == 1)
                            {
                                if (msbDoc.m_blTclUseSI == false)
                                {
                                    if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] / 12.0;
                                }
                                else
                                {
                                    if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] * msbDoc.kNTokip * msbDoc.mToft;
                                    else tmpForce[k] = tmpForce[k] * msbDoc.kNTokip;
                                }
                            }
                        }

                        counter = 0;
                        msbDoc.m_dbPileForce[nstep + 1, j * deckForceItems] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce[nstep + 1, j * deckForceItems + 1] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce2[nstep + 1, j * deckForceItems] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce2[nstep + 1, j * deckForceItems + 1] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce[nstep + 1, j * deckForceItems + 3] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce[nstep + 1, j * deckForceItems + 4] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce2[nstep + 1, j * deckForceItems + 3] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce2[nstep + 1, j * deckForceItems + 4] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce[nstep + 1, j * deckForceItems + 6] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce[nstep + 1, j * deckForceItems + 7] = -tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce2[nstep + 1, j * deckForceItems + 6] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                        msbDoc.m_dbPileForce2[nstep + 1, j * deckForceItems + 7] = tmpForce[kkColumnForceMatrixTemp2[counter++]] * unitFactor;
                    }
                }

                // Deck forces are read only when their stream opened; the deck table and the usual
                // unit rules apply.
                if (Filedeckforce != null)
                {
                    lines = Filedeckforce.ReadLine().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < numDeckElem; j++)
                    {
                        int k;
                        for (k = 0; k < 12; k++)
                        {
                            tmpForce[k] = Convert.ToDouble(lines[j * 12 + k + 1]);
                            if (msbDoc.m_intUnit == 1)
                            {
                                if (msbDoc.m_blTclUseSI == false)
                                {
                                    if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] / 12.0;
                                }
                                else
                                {
                                    if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11)) tmpForce[k] = tmpForce[k] * msbDoc.kNTokip * msbDoc.mToft;
                                    else tmpForce[k] = tmpForce[k] * msbDoc.kNTokip;
                                }
                            }
                        }

                        counter = 0;
                        msbDoc.m_dbDeckForce[nstep + 1, j * deckForceItems2] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce[nstep + 1, j * deckForceItems2 + 1] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce2[nstep + 1, j * deckForceItems2] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce2[nstep + 1, j * deckForceItems2 + 1] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce[nstep + 1, j * deckForceItems2 + 3] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce[nstep + 1, j * deckForceItems2 + 4] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce2[nstep + 1, j * deckForceItems2 + 3] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce2[nstep + 1, j * deckForceItems2 + 4] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce[nstep + 1, j * deckForceItems2 + 6] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce[nstep + 1, j * deckForceItems2 + 7] = -tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce2[nstep + 1, j * deckForceItems2 + 6] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                        msbDoc.m_dbDeckForce2[nstep + 1, j * deckForceItems2 + 7] = tmpForce[kkDeckForceMatrix[counter++]] * unitFactor;
                    }
                }

                msbDoc.m_dbTimeHist[nstep + 1] = gravityAnalysisOutputTime;
                // Row 0 of m_dbDisp keeps zeros for every node and gets time 0. It acts as a zero
                // reference, while the gravity state stays in m_dbDispGrav.
                if (nstep == 0) msbDoc.m_dbDisp[nstep, 0] = 0.0;

                // When only the final step is wanted, every pass writes to row 1, so after the
                // loop row 1 holds the last time. Later rows stay zero, while
                // m_intNumOutStepsActual still counts every pass.
                if (msbDoc.m_blDisplayFinalStepOnly == true)
                {
                    msbDoc.m_dbDisp[1, 0] = gravityAnalysisOutputTime;
                    for (j = 0; j < totalNumberNodes; j++)
                    {
                        msbDoc.m_dbDisp[1, j * nodeDofs + 1] = FNodeDisp[j * nodeDofs];
                        msbDoc.m_dbDisp[1, j * nodeDofs + 2] = FNodeDisp[j * nodeDofs + 1];
                        msbDoc.m_dbDisp[1, j * nodeDofs + 3] = FNodeDisp[j * nodeDofs + 2];
                    }
                }
                else
                {
                    msbDoc.m_dbDisp[nstep + 1, 0] = gravityAnalysisOutputTime;
                    for (j = 0; j < totalNumberNodes; j++)
                    {
                        msbDoc.m_dbDisp[nstep + 1, j * nodeDofs + 1] = FNodeDisp[j * nodeDofs];
                        msbDoc.m_dbDisp[nstep + 1, j * nodeDofs + 2] = FNodeDisp[j * nodeDofs + 1];
                        msbDoc.m_dbDisp[nstep + 1, j * nodeDofs + 3] = FNodeDisp[j * nodeDofs + 2];
                    }
                }

                // For each soil-spring element, the node in column 1 of its node table (1-based)
                // has its adjusted translations copied. Groups go left abutment, intermediate,
                // right abutment, with seqNo offsetting each group; for example, 4 left and 6
                // intermediate springs put the first right-abutment spring at position 10.
                if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intFEAType == 3)
                {
                    int seqNo = 0;
                    int cc = 0;
                    for (j = 0; j < msbDoc.m_intNumMultiSpanLeftAbutSoilSpringElements; j++)
                    {
                        cc = msbDoc.m_intMultiSpanLeftAbutSoilSpringElementNodes[j, 1];
                        for (int v = 0; v < 3; v++)
                            msbDoc.m_dbSoilSpringEndDisp[nstep + 1, (seqNo + j) * 3 + v] = FNodeDisp[(cc - 1) * nodeDofs + v];
                    }
                    seqNo += msbDoc.m_intNumMultiSpanLeftAbutSoilSpringElements;
                    for (j = 0; j < msbDoc.m_intNumMultiSpanSoilSpringElements; j++)
                    {
                        cc = msbDoc.m_intMultiSpanSoilSpringElementNodes[j, 1];
                        for (int v = 0; v < 3; v++)
                            msbDoc.m_dbSoilSpringEndDisp[nstep + 1, (seqNo + j) * 3 + v] = FNodeDisp[(cc - 1) * nodeDofs + v];
                    }
                    seqNo += msbDoc.m_intNumMultiSpanSoilSpringElements;
                    for (j = 0; j < msbDoc.m_intNumMultiSpanRightAbutSoilSpringElements; j++)
                    {
                        cc = msbDoc.m_intMultiSpanRightAbutSoilSpringElementNodes[j, 1];
                        for (int v = 0; v < 3; v++)
                            msbDoc.m_dbSoilSpringEndDisp[nstep + 1, (seqNo + j) * 3 + v] = FNodeDisp[(cc - 1) * nodeDofs + v];
                    }
                }


                nstep++;
            }//while

            // The actual step count includes the baseline row, so 500 passes give 501, matching
            // numOutSteps when every .tim line is non-blank.
            msbDoc.m_intNumOutStepsActual = nstep + 1;

            if (FileT != null) FileT.Close();
            if (Filedeckacc != null) Filedeckacc.Close();
            if (Fileabutacc != null) Fileabutacc.Close();
            if (FileColumnDisp != null) FileColumnDisp.Close();
            if (FileColumnAcc != null) FileColumnAcc.Close();
            if (FileColumnElementForce != null) FileColumnElementForce.Close();
            if (msbDoc.m_intFoundationType == 1)
            {
                if (Filepiledisp != null) Filepiledisp.Close();
                if (Filepileacc != null) Filepileacc.Close();
                if (Filepileforce != null) Filepileforce.Close();
            }
            if (Filedeckforce != null) Filedeckforce.Close();

            FileDisp.Close();
            // Per-step readers are closed inside a try with an empty catch. A null slot, such as
            // an initial-yield reader whose open failed, ends that step's closing without an
            // error, and the loop moves on to the next step.
            for (step = 0; step < ifx; step++)
            {
                try
                {
                    FileColumnForce[step].Close();
                    FileColumnDef[step].Close();
                    FileColumnInitialYield[step].Close();
                    if (msbDoc.m_intFoundationType == 1)
                    {
                        FilePileForce[step].Close();
                        FilePileDef[step].Close();
                    }
                }
                catch (Exception)
                {
                }
            }

            // Setting the cache flag last means a call that returned false earlier never marks the
            // data ready, and the next call reads everything again.
            msbDoc.m_blSingleOutputDataReady = true;

            return true;   
        }
    }
}
