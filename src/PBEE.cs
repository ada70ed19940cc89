/*
 * Holds the repair tables and the working arrays for calculations over repair items, performance
 * groups and intensity levels for a bridge model, and checks whether analysis output exists for a
 * selected ground motion. The constructor fills the fixed per-item tables and does not touch
 * msbDoc. After msbDoc is assigned, AllocateMemory sizes the result arrays from m_intNumQ,
 * m_intNumPGs and m_intNumIM. When testPBEE is false, it also makes the repair arrays shared with
 * the document. CreatePGLabels builds group labels from the document's bent and column layout, and
 * FEResultAvailable reads a .tim result file.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using Vector3d = OpenTK.Vector3d;
namespace DormeRex
{
    public partial class PBEE
    {
        #region InitializeVariables
        public int m_intNumQ = 29;    // Column quantity      //CAST
        /// <summary>
        /// Overwritten by AllocateMemory, so the value here only holds until that call.
        /// </summary>
        public int m_intNumPGs = 11; //  number of PGs for member topology //CAST
        public int m_intNumIM = 200;    // Number of IM Levels

        /// <summary>
        /// Must be assigned before AllocateMemory or CreatePGLabels is called, since both read it
        /// without a null check; FEResultAvailable returns false when it is null.
        /// </summary>
        public DormeRexDoc msbDoc;          //Access to document class instance   

        public bool m_blTestCarbon;

        // Fragility functions
        public double[,] m_dbDS_Lambda; //CAST
        public double[,] m_dbDS_Beta;//CAST

        // Repair data
        public double[,] m_dbPBEERepair_DS;//CAST
        public double[] m_dbPBEEProductionRates_Mean;//CAST
        public double[] m_dbPBEEProductionRates_StdDev;//CAST
        public double[] m_dbPBEEUnitCosts_Mean;//CAST
        public double[] m_dbPBEEUnitCosts_StdDev;//CAST
        public double[] m_dbPBEEEmissionFactors_Mean;//CAST
        public double[] m_dbPBEEEmissionFactors_StdDev;//CAST

        // Original repair data
        public double[] m_dbPBEEProductionRates_MeanORG;
        public double[] m_dbPBEEProductionRates_StdDevORG;
        public double[] m_dbPBEEUnitCosts_MeanORG;
        public double[] m_dbPBEEUnitCosts_StdDevORG;
        public double[] m_dbPBEEEmissionFactors_MeanORG;
        public double[] m_dbPBEEEmissionFactors_StdDevORG;

        // Calculated data
        public double[] m_dbIM;
        /// <summary>
        /// Indexed [repair quantity, performance group, intensity level] and sized by
        /// AllocateMemory from m_intNumQ, m_intNumPGs and m_intNumIM.
        /// </summary>
        public double[,,] m_dbE_Q;
        public double[,,] m_dbVar_Q;
        public double[] E_TCnorm;
        public double[] sig_TCnorm;
        public double[,] ETotalPG;
        public double[] E_RTnorm;
        public double[] Var_RTnorm;
        public double[] sig_RTnorm;
        public double[,] ETotalC;
        public double[,] VarTotalC;
        public double[,] ETotalPR;
        public double[,] VarTotalPR;
        public double[,] ETotalPG_Carbon;
        public double[,] ETotalCarbon;
        public double[,] VarTotalCarbon;
        public double[] E_TCarbonnorm;
        public double[] Var_TCarbonnorm;
        public double[] sig_TCarbonnorm;

        public double[] testCarbonmatrix0;

        #endregion
        /// <summary>
        /// Second dimension of the repair array; it matches the 29 entries of each per-item table
        /// built in the constructor.
        /// </summary>
        public int m_intPBEE_numRepair = 29;    //CAST


        public int m_intCurrCalcIM = 0;

        #region InitializeInputs
        public double m_dbHazardLevel10Percent = 0;     //IM to BoreMotion
        public double m_dbHazardLevel5Percent = 0;      //IM to BoreMotion
        public double m_dbHazardLevel2Percent = 0;      //IM to BoreMotion
        public double m_dbHazardInterval = 0;           //IM to BoreMotion

        public double[] vfit, HLorg, P1org;


        public int m_intNumDV = 0;
        public double[] DV;
        public double[] newHaz;

        public int m_intNumDV2 = 0;
        public double[] DV2;
        public double[] newHaz2;
        public int m_intNumDV3 = 0;
        public double[] DV3;
        public double[] newHaz3;
        public double m_dbDisaggIM = 0;
        public double[,] Disagg;
        public double[,] DisaggCostContri;
        public double[,] DisaggTimeContri;

        public double m_dbRepairCostUnitPrice = 0;
        public double m_dbMeanTotal = 0;
        public double m_dbMeanTotalCWD = 0;
        public double m_dbMeanTotalCarbon = 0;

        private double deckWeight_ExternalAndInternalSpans;
        private double deckLength_ExternalAndInternalSpans;
        private double B7;
        private double B28;
        private double B30;
        private double B33;
        private double B34;
        private double B49;
        private double B63;
        private double B80;
        private double DamageE11;

        public string[] strPGLabel;
        public string[] strColumnDescription;
        public string[] strPBEEItemName;
        #endregion
        public void AllocatePBEEMemory()
        {
        }

        /// <summary>
        /// With the default true, AllocateMemory uses a fixed 11 groups and skips creating the
        /// document-backed repair arrays.
        /// </summary>
        public bool testPBEE = true;  // test
        public void AllocateMemory()
        {
            // These sizes are fixed here: vfit gets one slot per intensity level, and HLorg and
            // P1org get three slots each.
            vfit = new double[m_intNumIM];
            HLorg = new double[3];
            P1org = new double[3];

            // For example, 4 columns give 4 × 3 + 8 = 20 groups; the test flag then replaces this
            // with 11.
            m_intNumPGs = msbDoc.m_intTotalNumberOfColumns * 3 + 8;
            if (testPBEE)
                m_intNumPGs = 11;   //CAST
            // With the defaults, each of these arrays holds 29 × 11 × 200 = 63,800 doubles, all
            // starting at zero.
            m_dbE_Q = new double[m_intNumQ, m_intNumPGs, m_intNumIM];
            m_dbVar_Q = new double[m_intNumQ, m_intNumPGs, m_intNumIM];
            m_dbIM = new double[m_intNumIM];

            E_TCnorm = new double[m_intNumIM];
            sig_TCnorm = new double[m_intNumIM];

            E_RTnorm = new double[m_intNumIM];
            Var_RTnorm = new double[m_intNumIM];
            sig_RTnorm = new double[m_intNumIM];

            // The lambda and beta arrays have four columns per group.
            if (!testPBEE) msbDoc.m_dbDS_Lambda = new double[m_intNumPGs, 4];
            if (!testPBEE) msbDoc.m_dbDS_Beta = new double[m_intNumPGs, 4];
            // Gives four rows per group, one for each column of the lambda and beta arrays, and
            // one column per repair item.
            if (!testPBEE) msbDoc.m_dbPBEERepair_DS = new double[m_intNumPGs * 4, m_intPBEE_numRepair];
            // These lengths come from the constructor's tables, so the constructor must have run
            // first; the new arrays start at zero and are not filled from those tables here.
            if (!testPBEE) msbDoc.m_dbPBEEProductionRates_Mean = new double[m_dbPBEEProductionRates_MeanORG.GetLength(0)];
            if (!testPBEE) msbDoc.m_dbPBEEProductionRates_StdDev = new double[m_dbPBEEProductionRates_StdDevORG.GetLength(0)];
            if (!testPBEE) msbDoc.m_dbPBEEUnitCosts_Mean = new double[m_dbPBEEUnitCosts_MeanORG.GetLength(0)];
            if (!testPBEE) msbDoc.m_dbPBEEUnitCosts_StdDev = new double[m_dbPBEEUnitCosts_StdDevORG.GetLength(0)];
            if (!testPBEE) msbDoc.m_dbPBEEEmissionFactors_Mean = new double[m_dbPBEEEmissionFactors_MeanORG.GetLength(0)];
            if (!testPBEE) msbDoc.m_dbPBEEEmissionFactors_StdDev = new double[m_dbPBEEEmissionFactors_StdDevORG.GetLength(0)];

            // These assignments make the fields reference the same arrays as the document. Writes
            // through either one are therefore seen by both.
            if (!testPBEE) m_dbDS_Lambda = msbDoc.m_dbDS_Lambda;
            if (!testPBEE) m_dbDS_Beta = msbDoc.m_dbDS_Beta;
            if (!testPBEE) m_dbPBEERepair_DS = msbDoc.m_dbPBEERepair_DS;
            if (!testPBEE) m_dbPBEEProductionRates_Mean = msbDoc.m_dbPBEEProductionRates_Mean;
            if (!testPBEE) m_dbPBEEProductionRates_StdDev = msbDoc.m_dbPBEEProductionRates_StdDev;
            if (!testPBEE) m_dbPBEEUnitCosts_Mean = msbDoc.m_dbPBEEUnitCosts_Mean;
            if (!testPBEE) m_dbPBEEUnitCosts_StdDev = msbDoc.m_dbPBEEUnitCosts_StdDev;
            if (!testPBEE) m_dbPBEEEmissionFactors_Mean = msbDoc.m_dbPBEEEmissionFactors_Mean;
            if (!testPBEE) m_dbPBEEEmissionFactors_StdDev = msbDoc.m_dbPBEEEmissionFactors_StdDev;
        }

        /// <summary>
        /// Only fills fixed tables and item names. Inputs that depend on the document come later
        /// through AllocateMemory and CreatePGLabels.
        /// </summary>
        public PBEE()
        {

            //HAZUS CWD Unit Cost US$ 
            m_dbRepairCostUnitPrice = 156;

            //Original Parameters
            m_dbPBEEUnitCosts_MeanORG = new double[]{
            165,220,38, 38, 2225,520,1625,325,1.35, 1.2, 215,300,10,275,1500, 55, 55, 2050,9000,265,380,3405,2355,1000,0.4,85,0.55,2,100};
            m_dbPBEEUnitCosts_StdDevORG = new double[]{
            33, 44, 7.6,  7.6,445, 104,325,65, 0.27, 0.24, 43, 60, 2, 55, 300, 11, 11, 410,1800,53,76,681, 471,200,0.08,17,0.11,0.4,20};

            m_dbPBEEProductionRates_MeanORG = new double[]{
                1.2,2.2,34.2,33.2,10.0,10.0,2.0,1.2,1.8,1.8,2.0,2.0,70.0,2.0,1.2,1.2,35.0,2.0,3.0,2.0,2.0,16.2,2.0,4.0,1.2,20.0,1.2,1.8,2.0
            };
            m_dbPBEEProductionRates_StdDevORG = new double[]{
                0.2,0.5,3.8,3.8,0.7,0.7,0.3,0.2,0.2,0.2,0.3,0.3,7.7,0.3,0.2,0.2,1.7,0.3,0.3,0.3,0.3,1.8,0.3,0.7,0.2,3.3,0.2,0.2,0.3
            };

            // Stores 58 values as 29 interleaved pairs: element 2i is the mean and element 2i+1 is
            // the standard deviation for item i.
            testCarbonmatrix0 = new double[] {
                457.1,137.1,  457.1,137.1,  1000,300,  1000,300,    333.33,1000,
                3571.4,1071.4,3285.7,985.7, 3000,900,   4000,1200,  4363.6,1309.1,
                2500,750,   1000,300,   1000,300,   2000,600,   2500,750,   3500,1050,
                2666.7,800, 444.4,133.3,    444.4,133.30, 1000,300, 500,150,
                500,150,    500,150,    562.5,168.80, 1000,300,   1000,300,
                1000,300,   1000,300,   1000,300
            };
            m_dbPBEEEmissionFactors_MeanORG = new double[29];
            m_dbPBEEEmissionFactors_StdDevORG = new double[29];
            for (int i = 0; i < 29; i++)
            {
                // For example, i = 4 reads elements 8 and 9, giving a mean of 333.33 and a
                // standard deviation of 1000.
                m_dbPBEEEmissionFactors_MeanORG[i] = testCarbonmatrix0[i * 2];
                m_dbPBEEEmissionFactors_StdDevORG[i] = testCarbonmatrix0[i * 2 + 1];
                if (m_blTestCarbon)
                {
                    m_dbPBEEEmissionFactors_MeanORG[i] = 1000000;
                    m_dbPBEEEmissionFactors_StdDevORG[i] = 0;
                }
            }
            strPBEEItemName = new string[] { "Structure excavation", "Structure backfill",
                "Temporary support (superstructure)", "Temporary support (abutment)", "Structural concrete (bridge)",
                "Structural concrete (footing)", "Structural concrete (approach slab)", "Aggregate base (approach slab)",
                "Bar reinforcing steel (bridge)", "Bar reinforcing steel (footing, retaining wall)", "Epoxy inject cracks", "Repair minor spalls",
                "Column steel casing", "Joint seal assembly", "Elastomeric bearings",
                "Drill and bond dowel", "Furnish steel pipe pile", "Drive steel pipe pile",
                "Drive abutment pipe pile", "Asphalt concrete", "Mud jacking", "Bridge removal (column)", "Bridge removal (portion)", "Approach slab removal", "Clean deck for methacrylate", "Furnish methacrylate",
                "Treat bridge deck", "Barrier rail", "Re-center column" };
        }

        /// <summary>
        /// Needs the per-bent column counts in m_lstBentMeshData to add up to no more than
        /// m_intTotalNumberOfColumns, or strColumnLabel is indexed past its end.
        /// </summary>
        public void CreatePGLabels()
        {
            strColumnDescription = new string[msbDoc.m_intTotalNumberOfColumns];
            strPGLabel = new string[msbDoc.m_intTotalNumberOfColumns * 3 + 8];
            int cc = 0;
            int kk = 0;
            string[] strColumnLabel = new string[msbDoc.m_intTotalNumberOfColumns];
            // There is one bent per interior support, so spans − 1 bents are read, and bent i is
            // numbered i + 2.
            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                // A bent with one column, or with none, still gets a single label with the bent
                // number alone.
                if (msbDoc.m_lstBentMeshData[i].NumberOfColumns <= 1)
                {
                    strColumnLabel[kk] = string.Format("{0:d}", i + 2);
                    strColumnDescription[kk] = string.Format("Bent {0:d}", i + 2);
                    kk++;
                }
                else
                {
                    for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                    {
                        strColumnLabel[kk] = string.Format("{0:d}-{1:d}", i + 2, j + 1);
                        strColumnDescription[kk] = string.Format("Bent {0:d} - Column {1:d}", i + 2, j + 1);
                        kk++;
                    }
                }
            }

            // The first 2N labels give group 1 and group 2 for each column, where N is the total
            // column count.
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < msbDoc.m_intTotalNumberOfColumns; j++)
                {
                    strPGLabel[cc] = string.Format("PG{0}-{1}", i + 1, strColumnLabel[j]);
                    cc += 1;
                }
            }
            int endCC_start9 = cc;
            // Since cc equals 2N here, this loop runs exactly 8 times and adds PG3 to PG10. The
            // total is 2N + 8 + N, which fills the 3N + 8 array.
            for (int i = 0; i < msbDoc.m_intTotalNumberOfColumns * 2 + 8 - endCC_start9; i++)
            {
                strPGLabel[cc] = string.Format("PG{0:d}", i + 3);
                cc += 1;
            }
            // For example, bents "2-1", "2-2" and "3" (N = 3) give PG1-2-1 … PG2-3, then PG3 …
            // PG10, then PG11-2-1 … PG11-3: 17 labels in all.
            for (int i = 0; i < msbDoc.m_intTotalNumberOfColumns; i++)
            {
                strPGLabel[cc] = string.Format("PG{0}-{1}", 11, strColumnLabel[i]);
                cc += 1;
            }
        }



        /// <summary>
        /// Returns false when the document, the motion count, the selection array or any of the
        /// name arrays is missing.
        /// </summary>
        public bool FEResultAvailable()
        {
            if (msbDoc == null || msbDoc.m_intMultiMotion_numMotions <= 0 || msbDoc.m_intMultiMotionMotion_Selected == null)
                return (false);

            if (msbDoc.m_strArrMultiMotion_binNames == null || msbDoc.m_strArrMultiMotion_earthquakeNames == null || msbDoc.m_strArrMultiMotion_motionNames == null
                || msbDoc.m_strArrMultiMotion_motionDirs == null) return (false);
            // Only the first selected motion is checked, because the loop breaks after it. If no
            // motion is selected, the loop ends without any file check and the method returns
            // true.
            for (int i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[i] != 0)
                {
                    // The folder is built from the document file name plus its suffix, then the
                    // bin, earthquake and motion names, with the suffix added again after the
                    // motion name.
                    string strMotionPath = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[i] + "\\" +
                        msbDoc.m_strArrMultiMotion_earthquakeNames[i] + "\\" + msbDoc.m_strArrMultiMotion_motionNames[i] + msbDoc.m_strFileNameSfx + "\\";
                    string strMotionDir = msbDoc.m_strArrMultiMotion_motionDirs[i];
                    int nStrLen = strMotionDir.Length;
                    // When the path has no backslash, LastIndexOf gives −1, so Substring(0) keeps
                    // the whole string. For example, "C:\m\rec1" gives "rec1".
                    int slashPos = strMotionDir.LastIndexOf('\\');
                    string nameOnly = strMotionDir.Substring(slashPos + 1);
                    string outputFilePath = strMotionPath + nameOnly + ".tim";

                    string[] fLines;
                    int dcNum = 0;
                    try
                    {
                        // Any read failure, such as a missing file or folder, is caught and
                        // reported as no result.
                        fLines = File.ReadAllLines(outputFilePath);
                    }
                    catch (Exception)
                    {
                        return (false);
                    }
                    // Blank and whitespace-only lines are dropped, so trailing empty lines do not
                    // hide the last data line.
                    string[] lineStrs = fLines.Where(line1 => line1.Trim().Length > 0).ToArray();

                    if (lineStrs.Length == 0) return (false);
                    dcNum = lineStrs.Length;
                    // A null separator splits on whitespace, so this takes the first number on the
                    // last non-blank line. The value must be positive for the result to count, and
                    // the parse is outside the try block.
                    double checkVal = Convert.ToDouble(lineStrs[dcNum - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries)[0]);
                    if (checkVal <= 0) return (false);
                    break;
                }
            }
            return (true);
        }
    }
}
