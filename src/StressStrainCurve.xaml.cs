/*
 * Draws the monotonic stress-strain curve of one material of a ColumnFiberSection. Window_Loaded
 * picks the steel routine for types 0 and 3 and the concrete routine otherwise, passing the
 * matching set of section properties. Each routine samples the strain range in equal steps,
 * chooses its formula by the uniaxial material name and adds the points to one line series, which
 * is placed in a new plot model.
 */
using System;
using System.Windows;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace DormeRex
{
    /// <summary>
    /// Monotonic stress-strain curve of a material of ColumnFiberSection:
    /// m_intMaterialType 0 steel, 1 core concrete, 2 cover concrete, 3 jacket steel;
    /// m_strUniaxialMaterial the item of its material list (Elastic, Steel01, Steel02, ReinforcingSteel, Concrete01, Concrete04).
    /// </summary>
    public partial class StressStrainCurve : Window
    {
        public ColumnFiberSection columnFiberSection;
        public DormeRexDoc msbDoc;
        public int m_intMaterialType;
        public string m_strUniaxialMaterial;

        /// <summary>
        /// Steps per curve; the loops add kNumPoints + 1 points, including strain 0.
        /// </summary>
        private const int kNumPoints = 50;

        public StressStrainCurve()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ColumnFiberSection c = columnFiberSection;
            LineSeries series = new LineSeries { Title = m_strUniaxialMaterial, Color = OxyColors.Red, StrokeThickness = 2 };
            string strMaterial;

            if (m_intMaterialType == 0 || m_intMaterialType == 3)
            {
                strMaterial = (m_intMaterialType == 0) ? "Steel" : "Jacket Steel";
                if (m_intMaterialType == 0)
                    AddSteelCurve(series, c.m_dbSteelYoungsModulus, c.m_dbSteelYieldStrength, c.m_dbSteelStrainHardeningRatio, c.m_dbSteelStrainLimit,
                        c.m_dbReinforcingSteelUltimateStress, c.m_dbReinforcingSteelStrainAtInitStrainHardening, c.m_dbReinforcingSteelStrainAtPeakStress,
                        c.m_dbReinforcingSteelYoungModulusAtInitStrainHardening);
                else
                    AddSteelCurve(series, c.m_dbJacketSteelYoungsModulus, c.m_dbJacketSteelYieldStrength, c.m_dbJacketSteelStrainHardeningRatio, c.m_dbJacketSteelStrainLimit,
                        c.m_dbJacketReinforcingSteelUltimateStress, c.m_dbJacketReinforcingSteelStrainAtInitStrainHardening, c.m_dbJacketReinforcingSteelStrainAtPeakStress,
                        c.m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening);
            }
            else
            {
                // Any type other than 0, 1 or 3 draws cover concrete.
                strMaterial = (m_intMaterialType == 1) ? "Core Concrete" : "Cover Concrete";
                if (m_intMaterialType == 1)
                    AddConcreteCurve(series, c.m_dbCoreConcreteYoungsModulus, c.m_dbCoreConcreteCompressiveStrength, c.m_dbCoreConcreteStrain,
                        c.m_dbCoreConcreteCrushingStrength, c.m_dbCoreConcreteCrushingStrain);
                else
                    AddConcreteCurve(series, c.m_dbCoverConcreteYoungsModulus, c.m_dbCoverConcreteCompressiveStrength, c.m_dbCoverConcreteStrain,
                        c.m_dbCoverConcreteCrushingStrength, c.m_dbCoverConcreteCrushingStrain);
            }

            // For example "Stress-Strain Curve - Core Concrete (Concrete01)".
            Title = string.Format("Stress-Strain Curve - {0} ({1})", strMaterial, m_strUniaxialMaterial);
            PlotModel model = new PlotModel { PlotAreaBackground = OxyColors.White };
            model.Axes.Add(new LinearAxis { Position = AxisPosition.Bottom, Title = "Strain", MajorGridlineStyle = LineStyle.Solid });
            model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Title = "Stress", MajorGridlineStyle = LineStyle.Solid });
            model.Series.Add(series);
            // The plot control shows the model only once it is assigned here.
            oxyModel.Model = model;
        }

        // Steel in tension up to the strain limit: Elastic; Steel01/Steel02 bilinear with hardening ratio b;
        // ReinforcingSteel with a yield plateau up to esh, then hardening to fu at esu.
        private void AddSteelCurve(LineSeries series, double E, double fy, double b, double strainLimit, double fu, double esh, double esu, double Esh)
        {
            // Yield strain: E = 200000 and fy = 400 give 0.002.
            double ey = fy / E;
            double eMax = (m_strUniaxialMaterial == "ReinforcingSteel") ? esu : strainLimit;
            // A limit at or below yield would show only the elastic line, so the range widens to
            // ten times the yield strain.
            if (eMax <= ey) eMax = 10.0 * ey;
            for (int i = 0; i <= kNumPoints; i++)
            {
                // With eMax 0.05, the strain steps by 0.001.
                double eps = eMax * i / kNumPoints;
                double sig;
                // Below yield every material is linear. Above it, Elastic stays linear,
                // ReinforcingSteel follows its plateau and then its hardening branch, and any
                // other name is bilinear: E 200000, fy 400 and b 0.01 at strain 0.01 give 400 +
                // 0.01 * 200000 * 0.008 = 416.
                if (m_strUniaxialMaterial == "Elastic" || eps <= ey)
                    sig = E * eps;
                else if (m_strUniaxialMaterial == "ReinforcingSteel")
                {
                    if (eps <= esh)
                        sig = fy;
                    else
                    {
                        // This exponent makes the hardening branch start at fy with slope Esh at
                        // esh and reach fu at esu.
                        double p = Esh * (esu - esh) / (fu - fy);
                        sig = fu + (fy - fu) * Math.Pow((esu - eps) / (esu - esh), p);
                    }
                }
                else
                    sig = fy + b * E * (eps - ey);
                series.Points.Add(new DataPoint(eps, sig));
            }
        }

        // Concrete in compression (strain and stress positive): Elastic; Concrete01 (Kent-Park: parabola to fpc at epsc0, line to fpcu at epsU);
        // Concrete04 (Popovics up to epsU).
        private void AddConcreteCurve(LineSeries series, double Ec, double fpc, double epsc0, double fpcu, double epsU)
        {
            // Magnitudes are taken so that compression may be entered with either sign.
            fpc = Math.Abs(fpc); epsc0 = Math.Abs(epsc0); fpcu = Math.Abs(fpcu); epsU = Math.Abs(epsU);
            // The range reaches the crushing strain, or the peak strain if that is larger.
            double eMax = Math.Max(epsU, epsc0);
            for (int i = 0; i <= kNumPoints; i++)
            {
                double eps = eMax * i / kNumPoints;
                double sig;
                // Elastic concrete is one straight line over the whole range, with no peak.
                if (m_strUniaxialMaterial == "Elastic")
                    sig = Ec * eps;
                else if (m_strUniaxialMaterial == "Concrete04")
                {
                    // Popovics exponent from the initial and secant moduli: Ec 25000, fpc 30 and
                    // epsc0 0.002 give a secant of 15000 and n = 2.5; at eps = epsc0, x is 1 and
                    // the stress is fpc.
                    double n = Ec / (Ec - fpc / epsc0);
                    double x = eps / epsc0;
                    sig = fpc * x * n / (n - 1.0 + Math.Pow(x, n));
                }
                else if (eps <= epsc0)
                    sig = fpc * (2.0 * eps / epsc0 - (eps / epsc0) * (eps / epsc0));
                else
                    sig = fpc + (fpcu - fpc) * (eps - epsc0) / (epsU - epsc0);
                series.Points.Add(new DataPoint(eps, sig));
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
