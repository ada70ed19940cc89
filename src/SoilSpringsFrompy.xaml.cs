/*
 * Builds lateral p-y soil spring curves for five soil models from pile width, unit weight, E50 or
 * friction angle, Kpy and a depth-versus-shear-strength profile, plots one curve per spring depth,
 * and writes the resulting springs into a SoilSprings object. The caller must assign msbDoc,
 * soilSprings and m_strDepth before the window loads. Every input change runs Recalculate, which
 * reads the text boxes, calls CalculatePY and then CalculateSoftClayPY to fill the shared arrays,
 * saves the settings to msbDoc, and rebuilds the plot series and the ViewData text. Confirming
 * with OK copies the arrays out through UItoData.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using LinearAxis = OxyPlot.Axes.LinearAxis;
using LineSeries = OxyPlot.Series.LineSeries;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for SoilSpringsFrompy.xaml
    /// </summary>
    public partial class SoilSpringsFrompy : Window
    {
        /// <summary>
        /// Number of integration samples taken around each spring depth; the total number of sample
        /// rows is this count times the number of spring depths.
        /// </summary>
        private int m_intNumOfDepthSegments;
        /// <summary>
        /// Plain-text listing of the plotted curves, rebuilt by every successful Recalculate and
        /// shown by btnViewData_Click.
        /// </summary>
        public string m_strData = "";
        public PlotModel MyPlotModel;
        public LineSeries[] binLines;
        public LinearAxis[] linearAxis;
        private bool m_blLoaded;
        /// <summary>
        /// Recalculate fills these from the text boxes. Para1 is pile width, Para2 is submerged
        /// unit weight, Para3 is E50 (or the friction angle for soil type 2), Para4 is Kpy and
        /// Para5 is the number of loading cycles. CalculateSoftClayPY converts the widths and
        /// weights from imperial units when needed.
        /// </summary>
        private double m_dbPara1;
        private double m_dbPara2;
        private double m_dbPara3;
        private double m_dbPara4;
        private double m_dbPara5;
        private double m_dbSandFrictionAngle;
        /// <summary>
        /// Shear strength profile in kPa, paired by index with m_dbShearStrengthDepth (metres);
        /// CalculatePY converts imperial input into these units.
        /// </summary>
        private double[] m_dbShearStrength;

        private double[] m_dbShearStrengthDepth;
        private double m_dbSoftClay_b;
        private double m_dbSoftClay_cu;
        private double m_dbSoftClay_e50;
        private double m_dbSoftClay_gamma;
        /// <summary>
        /// Spring depths in metres, starting at zero and strictly increasing, as enforced by
        /// CalculatePY.
        /// </summary>
        private double[] m_dbSoilSpringDepth;
        /// <summary>
        /// Indexed [spring depth, curve point]; displacement and the force integrated over that
        /// depth's tributary interval, both already converted to display units.
        /// </summary>
        private double[,] m_dbSoilSpringDisp;
        private double[,] m_dbSoilSpringForce;
        private int m_intLoadingType;
        private int m_intNumOfLineSegments;
        private int m_intNumOfShearStrengthDepth;
        private int m_intNumOfSoilSpringDepth;
        /// <summary>
        /// Points per curve, equal to the line segment count plus 2; this includes the zero point
        /// at index 0 and the flat extension point at the last index.
        /// </summary>
        private int m_intNumOfSoilSprings;
        /// <summary>
        /// Row count of soilp and soilz: one row per integration sample across all spring depths.
        /// </summary>
        private int m_intNumofTotalDepths;
        private int m_intSoilType;
        private int m_intUnit;
        public string m_strDepth;
        private string m_strShearStrengthProfile;
        private string m_strSoilSpringInfo;
        private string m_strTempFolder;
        /// <summary>
        /// Shared document that supplies units, conversion factors and saved p-y settings;
        /// Window_Loaded dereferences it, so it must be set first.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Receives the finished springs in UItoData; must be set before OK is pressed.
        /// </summary>
        public SoilSprings soilSprings;
        public SoilSpringsFrompyData soilSpringsFrompyData;
        /// <summary>
        /// soilp is the force per unit length at each sample row and curve point; soily holds one
        /// displacement per curve point shared by all rows; soilz holds each row's depth. After
        /// CalculatePY they are in display units.
        /// </summary>
        private double[,] soilp;
        private double[] soily;
        private double[] soilz;

        /// <summary>
        /// Sets fallback values and styles the two plot axes; Window_Loaded later replaces the
        /// fallback values with the settings stored in msbDoc.
        /// </summary>
        public SoilSpringsFrompy()
        {
            InitializeComponent();

            m_intSoilType = 0;
            m_dbPara1 = 3d;
            m_dbPara2 = 20d;
            m_dbPara3 = 0.02d;
            m_dbPara4 = 16.3d;
            m_dbPara5 = 100d;
            m_intNumOfLineSegments = 20;
            m_intLoadingType = 0;
            m_intNumOfDepthSegments = 10;

            soilSpringsFrompyData = new SoilSpringsFrompyData();
            // The data object becomes the binding source, so the text boxes and plot can read its
            // properties and see its change notifications.
            DataContext = soilSpringsFrompyData;
            soilSpringsFrompyData.PileWidth = "1";
            soilSpringsFrompyData.SubmergedUnitWeight = "1";
            soilSpringsFrompyData.FrictionAngle = "1";
            soilSpringsFrompyData.E50 = "1";
            soilSpringsFrompyData.Kpy = "1";
            soilSpringsFrompyData.NumberOfLoadingCycles = "100";
            soilSpringsFrompyData.NumberOfLineSegments = "2";
            soilSpringsFrompyData.NumOfDepthSegments = "10";

            MyPlotModel = new PlotModel();
            MyPlotModel.PlotAreaBackground = OxyColors.White;
            MyPlotModel.LegendBackground = OxyColor.FromArgb(220, 255, 255, 255);
            MyPlotModel.LegendBorder = OxyColors.Black;
            MyPlotModel.LegendPosition = LegendPosition.LeftTop;

            // Axis 0 along the bottom carries displacement y and axis 1 on the left carries force
            // p; Recalculate sets their titles to match the unit system.
            linearAxis = new LinearAxis[2] {
                new LinearAxis(), new LinearAxis()
            };
            linearAxis[0].Position = AxisPosition.Bottom;
            MyPlotModel.Axes.Add(linearAxis[0]);
            linearAxis[1].Position = AxisPosition.Left;
            MyPlotModel.Axes.Add(linearAxis[1]);

            soilSpringsFrompyData.MyPlotModel = MyPlotModel;
            for (int i = 0; i < 2; i++)
            {
                linearAxis[i].Font = "Microsoft Sans Serif";
                linearAxis[i].FontSize = 12;
                linearAxis[i].FontWeight = 1;
                linearAxis[i].TitleFont = "Microsoft Sans Serif";
                linearAxis[i].TitleColor = OxyColors.Black;
                linearAxis[i].TitleFontSize = 14;
                linearAxis[i].TitleFontWeight = 0;
                linearAxis[i].AxisTitleDistance = 15;
                linearAxis[i].MajorGridlineColor = OxyColors.Gainsboro;
                linearAxis[i].MajorGridlineThickness = 1;
                linearAxis[i].MajorGridlineStyle = LineStyle.Solid;
                linearAxis[i].MinorGridlineStyle = LineStyle.Dot;
            }
        }

        /// <summary>
        /// Validates, then recalculates so the arrays match the current inputs exactly, then asks
        /// before overwriting. Answering No or Cancel keeps the dialog open, though the settings
        /// that Recalculate saved into msbDoc remain.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!soilSpringsFrompyData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // A failed calculation has left the arrays out of date, so nothing is written.
            if (!Recalculate()) return;

            var result = MessageBox.Show("All existing soil spring data will be overwritten! Do you want to continue?",
                "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                UItoData();
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Closes without setting DialogResult; settings that an earlier Recalculate stored in
        /// msbDoc are not rolled back.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns false if any field fails to parse, because Convert throws on bad text. Convert
        /// uses the current culture for decimals. Counts must parse as Int32, and the friction
        /// angle is only checked when the current soil type is 2.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtPileWidth.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtSubmergedUnitWeight.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtE50.Text);
            }
            catch (Exception)
            {
                return false;
            }

            if (m_intSoilType == 2)
            {
                try
                {
                    Convert.ToDouble(txtFrictionAngle.Text);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            try
            {
                Convert.ToDouble(txtKpy.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(txtNumberOfLoadingCycles.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(txtNumberOfLineSegments.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(txtNumDepthSegments.Text);
            }
            catch (Exception)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Replaces all soil spring entries in soilSprings with the curves computed by the last
        /// CalculatePY, so it needs Recalculate to have succeeded first.
        /// </summary>
        private void UItoData()
        {
            int i;
            int j;
            int k;
            string str = "";
            soilSprings.m_strArrSoilSpringDepths.Clear();
            soilSprings.m_strArrSoilSpringInfo.Clear();
            soilSprings.m_strArrVerticalSoilSpringInfo.Clear();
            // The same depth list and curves are added once per entry, and there are
            // m_intNumberOfSpans + 1 entries.
            for (i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)
            {
                soilSprings.m_strArrSoilSpringDepths.Add(m_strDepth);
                for (j = 0; j < m_intNumOfSoilSpringDepth; j++)
                {
                    // Using k + 1 takes columns 1 through N-2: it skips the zero point and the
                    // last extension point. With 20 line segments there are 22 columns, which
                    // gives 20 "disp force" lines per depth.
                    for (k = 0; k < m_intNumOfSoilSprings - 1; k++)
                    {
                        string str2;
                        // The first pair starts the string and each later pair is appended after a
                        // CRLF, giving one pair per line.
                        if (k == 0)
                        {
                            str = $"{m_dbSoilSpringDisp[j, k + 1]:g} {m_dbSoilSpringForce[j, k + 1]:g}";
                            str2 = str;
                        }
                        else
                        {
                            str2 = $"{str}\r\n{m_dbSoilSpringDisp[j, k + 1]:g} {m_dbSoilSpringForce[j, k + 1]:g}";
                        }
                        str = str2;
                    }
                    soilSprings.m_strArrSoilSpringInfo.Add(str);
                    // The deepest spring depth gets the rigid vertical spring text; every
                    // shallower depth gets the ordinary one.
                    if (j == (m_intNumOfSoilSpringDepth - 1))
                    {
                        soilSprings.m_strArrVerticalSoilSpringInfo.Add(msbDoc.strRigidVerticalSoilSpringInfo1);
                    }
                    else
                    {
                        soilSprings.m_strArrVerticalSoilSpringInfo.Add(msbDoc.strVerticalSoilSpringInfo1);
                    }
                }
            }
        }

        /// <summary>
        /// Loads saved settings from msbDoc into fields and bound properties, sets unit labels,
        /// then runs one calculation so the plot is filled on open.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can be viewed and recalculated, but its springs cannot be written
            // back.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // The depth segment count is not editable here; it comes from
            // msbDoc.pyNumOfDepthSegments.
            grpNumDepthSegments.Visibility = Visibility.Hidden;

            grpNumDepthSegments.Visibility = Visibility.Collapsed;


            m_intSoilType = msbDoc.pySoilType;
            m_intLoadingType = msbDoc.pyLoadingType;
            m_intNumOfLineSegments = msbDoc.pyNumberOfLineSegments;
            m_strShearStrengthProfile = msbDoc.pyShearStrengthProfile;
            m_dbSandFrictionAngle = msbDoc.pyFrictionAngle;

            m_dbPara1 = msbDoc.pyPara1;
            m_dbPara2 = msbDoc.pyPara2;
            m_dbPara3 = msbDoc.pyPara3;
            m_dbPara4 = msbDoc.pyPara4;
            m_dbPara5 = msbDoc.pyPara5;

            m_intNumOfDepthSegments = msbDoc.pyNumOfDepthSegments;

            rbtStaticLoading.IsChecked = m_intLoadingType == 0;
            rbtCyclicLoading.IsChecked = !rbtStaticLoading.IsChecked.Value;

            m_dbSoftClay_e50 = 0.02;
            m_strTempFolder = msbDoc.m_strTempFolder;

            txtProfile.Text = m_strShearStrengthProfile;
            txtSpringDepth.Text = m_strDepth;
            soilSpringsFrompyData.PileWidth = m_dbPara1.ToString();
            soilSpringsFrompyData.SubmergedUnitWeight = m_dbPara2.ToString();
            soilSpringsFrompyData.E50 = m_dbPara3.ToString();
            soilSpringsFrompyData.FrictionAngle = m_dbSandFrictionAngle.ToString();
            soilSpringsFrompyData.Kpy = m_dbPara4.ToString();
            soilSpringsFrompyData.NumberOfLoadingCycles = m_dbPara5.ToString();
            soilSpringsFrompyData.NumberOfLineSegments = m_intNumOfLineSegments.ToString();
            soilSpringsFrompyData.NumOfDepthSegments = m_intNumOfDepthSegments.ToString();

            // Unit labels follow msbDoc.m_intUnit: 0 means metric, anything else means imperial.
            // The Kpy label reuses the unit-weight unit.
            string criticalDepthUnit = "";
            string pileWidthUnit = "";
            string subWeightUnit = "";
            string shearStrengthUnit = "";
            if (msbDoc.m_intUnit == 0)
            {
                criticalDepthUnit = "[m]";
                pileWidthUnit = "[m]";
                subWeightUnit = "[kN/m3]";
                shearStrengthUnit = "[kPa]";
            }
            else
            {
                criticalDepthUnit = "[ft]";
                pileWidthUnit = "[in]";
                subWeightUnit = "[pcf]";
                shearStrengthUnit = "[psi]";
            }
            lblPileWidthUnit.Content = pileWidthUnit;
            lblSubmergedUnitWeightUnit.Content = subWeightUnit;
            lblKpyUnit.Content = subWeightUnit;
            txtProfileDesc.Text = String.Format("Please enter depth {0} and shear strength {1} in pairs:", criticalDepthUnit, shearStrengthUnit);

            grpSpringDepth.Header = String.Format("Soil Spring Depth {0}", criticalDepthUnit);

            // The selection is set before m_blLoaded becomes true, so
            // cboSoilMaterial_SelectionChanged returns early instead of recalculating with partly
            // loaded fields.
            cboSoilMaterial.SelectedIndex = m_intSoilType;
            m_blLoaded = true;

            // The result is not checked; on failure the plot simply keeps no series.
            Recalculate();

            var index = cboSoilMaterial.SelectedIndex;
            if (index >= 0)
            {
                showControls(index);
            }

            txtNumDepthSegments.Text = m_intNumOfDepthSegments.ToString();
        }

        /// <summary>
        /// Every panel is first made visible and enabled, so switching soil types never inherits
        /// hiding left by the previous type; then the inputs the chosen type does not use are
        /// hidden or disabled. The types match the branches in CalculateSoftClayPY.
        /// </summary>
        private void showControls(int soilType)
        {
            pnlSubmergedUnitWeight.Visibility = Visibility.Visible;
            pnlFrictionAngle.Visibility = Visibility.Visible;
            pnlKpy.Visibility = Visibility.Visible;
            pnlCyclicLoading.Visibility = Visibility.Visible;
            pnlE50.Visibility = Visibility.Visible;
            grpLoadingOptions.Visibility = Visibility.Visible;
            pnlNumCycles.Visibility = Visibility.Visible;

            pnlNumCycles.IsEnabled = true;
            pnlSubmergedUnitWeight.IsEnabled = true;
            pnlFrictionAngle.IsEnabled = true;
            pnlKpy.IsEnabled = true;
            pnlCyclicLoading.IsEnabled = true;
            pnlE50.IsEnabled = true;
            grpShearStrengthProfile.IsEnabled = true;

            // Type 0 uses neither friction angle, Kpy nor cyclic loading, so static loading is
            // forced and the cycle count is disabled.
            if (soilType == 0)
            {
                pnlFrictionAngle.Visibility = Visibility.Hidden;
                pnlFrictionAngle.Visibility = Visibility.Collapsed;
                pnlKpy.Visibility = Visibility.Hidden;
                pnlKpy.Visibility = Visibility.Collapsed;
                pnlCyclicLoading.Visibility = Visibility.Hidden;
                pnlCyclicLoading.Visibility = Visibility.Collapsed;

                rbtStaticLoading.IsChecked = true;

                pnlNumCycles.IsEnabled = rbtCyclicLoading.IsChecked.Value;
            }
            else if (soilType == 1)
            {
                // Type 1 keeps E50 and the cyclic option, and the cycle count is editable only
                // under cyclic loading.
                pnlFrictionAngle.Visibility = Visibility.Hidden;
                pnlFrictionAngle.Visibility = Visibility.Collapsed;
                pnlKpy.Visibility = Visibility.Hidden;
                pnlKpy.Visibility = Visibility.Collapsed;
                pnlNumCycles.IsEnabled = rbtCyclicLoading.IsChecked.Value;
            }
            else if (soilType == 2)
            {
                // Type 2 uses the friction angle and Kpy instead of E50 and the shear profile, and
                // it hides the cycle count.
                pnlE50.Visibility = Visibility.Hidden;
                pnlE50.Visibility = Visibility.Collapsed;
                pnlNumCycles.Visibility = Visibility.Hidden;
                pnlNumCycles.Visibility = Visibility.Collapsed;
                grpShearStrengthProfile.IsEnabled = false;
                pnlNumCycles.IsEnabled = false;
                pnlNumCycles.IsEnabled = rbtCyclicLoading.IsChecked.Value;
            }
            else if (soilType == 3)
            {
                // Type 3 depends only on width and depth in the calculation, so every other
                // material input and the shear profile are disabled and the loading options are
                // hidden.
                pnlSubmergedUnitWeight.IsEnabled = false;
                pnlFrictionAngle.IsEnabled = false;
                pnlKpy.IsEnabled = false;
                pnlCyclicLoading.IsEnabled = false;
                pnlE50.IsEnabled = false;
                grpShearStrengthProfile.IsEnabled = false;
                grpLoadingOptions.Visibility = Visibility.Hidden;
                grpLoadingOptions.Visibility = Visibility.Collapsed;
            }
            else if (soilType == 4)
            {
                // Type 4 still uses unit weight and the shear profile, because its ultimate force
                // is built from gamma and the interpolated Cu.
                pnlFrictionAngle.IsEnabled = false;
                pnlKpy.IsEnabled = false;
                pnlCyclicLoading.IsEnabled = false;
                pnlE50.IsEnabled = false;
                grpLoadingOptions.Visibility = Visibility.Hidden;
                grpLoadingOptions.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Parses and checks the depth and profile text, converts them to metres and kPa, sizes
        /// every result array, runs the curve calculation, and converts the results back to display
        /// units. It returns false after a message, or silently when parsing fails.
        /// </summary>
        private bool CalculatePY()
        {
            // Two or more segments keep the divisor (N - 2) / 2 used for displacement steps at 1
            // or more.
            if (m_intNumOfLineSegments < 2)
            {
                MessageBox.Show("Number of Line Segments must be equal to or greater than 2", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            m_intSoilType = cboSoilMaterial.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected; there is no curve type to run.
            if (m_intSoilType < 0)
                return false;
            m_intLoadingType = rbtStaticLoading.IsChecked == true ? 0 : 1;
            var strDepth = txtSpringDepth.Text;
            int intNum = 0;
            double[] dbArray = null;
            // The second argument gives the numbers per entry: 1 for the depth list and 2 for the
            // depth/strength pairs.
            if (msbDoc.ConvertStringToNumbers(strDepth, 1, ref intNum, ref dbArray) == false)
                return false;
            m_intNumOfSoilSpringDepth = intNum;
            if (m_intNumOfSoilSpringDepth < 2)
            {
                MessageBox.Show("Number of Depths must be equal to or greater than 2.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // The first spring's tributary interval starts at zero depth, so the first listed
            // depth must be zero within 1e-10.
            if (Math.Abs(dbArray[0]) > 1e-10)
            {
                MessageBox.Show("The first depth must be zero.", "DormeRex", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return false;
            }
            // Equal or descending depths would give empty or negative tributary intervals.
            for (var i = 0; i < (m_intNumOfSoilSpringDepth - 1); i++)
            {
                if (dbArray[i] >= dbArray[i + 1])
                {
                    MessageBox.Show("The depths must be in increasing order.", "DormeRex", MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);
                    return false;
                }
            }
            m_dbSoilSpringDepth = new double[m_intNumOfSoilSpringDepth];
            for (var i = 0; i < m_intNumOfSoilSpringDepth; i++)
            {
                m_dbSoilSpringDepth[i] = dbArray[i];
                // Imperial depths in feet are converted so the whole calculation runs in metres
                // and kN.
                if (msbDoc.m_intUnit == 1)
                {
                    m_dbSoilSpringDepth[i] *= msbDoc.ftTom;
                }
            }

            var strProfile = txtProfile.Text;
            if (msbDoc.ConvertStringToNumbers(strProfile, 2, ref intNum, ref dbArray) == false)
                return false;
            m_intNumOfShearStrengthDepth = intNum;
            m_dbShearStrengthDepth = new double[m_intNumOfShearStrengthDepth];
            m_dbShearStrength = new double[m_intNumOfShearStrengthDepth];
            for (var i = 0; i < m_intNumOfShearStrengthDepth; i++)
            {
                m_dbShearStrengthDepth[i] = dbArray[i * 2];
                m_dbShearStrength[i] = dbArray[i * 2 + 1];
                if (msbDoc.m_intUnit == 1)
                {
                    m_dbShearStrengthDepth[i] *= msbDoc.ftTom;
                    m_dbShearStrength[i] *= msbDoc.psiTokPa;
                }
            }

            // For example, 20 line segments give 22 curve points.
            m_intNumOfSoilSprings = m_intNumOfLineSegments + 2;

            m_dbSoilSpringDisp = new double[m_intNumOfSoilSpringDepth, m_intNumOfSoilSprings];
            m_dbSoilSpringForce = new double[m_intNumOfSoilSpringDepth, m_intNumOfSoilSprings];

            // For example, 10 samples for each of 3 depths give 30 sample rows.
            m_intNumofTotalDepths = m_intNumOfDepthSegments * m_intNumOfSoilSpringDepth;
            soilp = new double[m_intNumofTotalDepths, m_intNumOfSoilSprings];
            soilz = new double[m_intNumofTotalDepths];
            soily = new double[m_intNumOfSoilSprings];

            // expo and maxy only shape the soft clay branch for types 0 and 1, where the force
            // 0.5·(y/y50)^expo·p1 reaches p1 at y = maxy·y50: 0.5·8^(1/3) = 1 and 0.5·16^(1/4) =
            // 1. Types 2 to 4 set their own last displacement.
            switch (m_intSoilType)
            {
                case 0:
                    CalculateSoftClayPY(1.0 / 3, 8.0);
                    break;
                case 1:
                    CalculateSoftClayPY(1.0 / 4, 16.0);
                    break;
                case 2:
                    CalculateSoftClayPY(1.0, 1.0);
                    break;
                case 3:
                    CalculateSoftClayPY(0.0, 1.0);
                    break;
                case 4:
                    CalculateSoftClayPY(0.0, 1.0);
                    break;
            }

            // The curves were computed in metres and kN/m; imperial output converts y to inches,
            // depths to feet and p to kip/in. The spring arrays were already converted inside
            // CalculateSoftClayPY.
            for (var i = 0; i < m_intNumOfSoilSprings; i++)
            {
                if (msbDoc.m_intUnit == 1)
                {
                    soily[i] *= msbDoc.mToin;
                }
            }
            for (var i = 0; i < m_intNumofTotalDepths; i++)
            {
                if (msbDoc.m_intUnit == 1)
                {
                    soilz[i] *= msbDoc.mToft;
                }
                for (var j = 0; j < m_intNumOfSoilSprings; j++)
                {
                    if (msbDoc.m_intUnit == 1)
                    {
                        soilp[i, j] *= msbDoc.kN_mTokip_in;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fills soily, soilz, soilp and the per-depth spring arrays. For each curve point it picks
        /// a displacement, then at every spring depth samples the soil force across that depth's
        /// tributary interval and sums it into a spring force. It always returns true.
        /// </summary>
        private bool CalculateSoftClayPY(double expo, double maxy)
        {
            double b;
            double gamma;
            double frictionAngle = 0;
            double PI = Math.Acos(-1);
            var deltaY1 = 0.0;
            // Four pairs of tables are used only in the type 2 branch and indexed by depth divided
            // by width. Static loading uses yOCR1/pOCR1 and pOKCr/yOKCr, and cyclic loading uses
            // yOK/pOK and yOCR8/pOCR8. The first array of each pair is Interp's x argument.
            var yOK = new[]
                {
                    0d, 0.12645, 0.32267, 0.40843, 0.5189, 0.61337, 0.7311, 0.82558, 0.95058, 1.07703,
                    1.15552,
                    1.26453, 1.375, 1.46948, 1.61047, 1.74419, 1.84593, 1.94041, 2.12064, 2.23837, 2.45785,
                    2.57558,
                    2.67878, 2.80378, 2.96948, 3.10174, 3.21948, 3.3532, 3.48692, 3.61337, 3.77762, 3.97384,
                    4.17733,
                    4.51599, 5d
                };
            var pOK = new[]
                {
                    0.69034, 0.7407, 0.84065, 0.86157, 0.91581, 0.94525, 0.97082, 0.99948, 1.02893, 1.04985,
                    1.05449,
                    1.06224, 1.06689, 1.07076, 1.05449, 1.0204, 1.00413, 0.99174, 0.97856, 0.97082, 0.94137,
                    0.93673,
                    0.92898, 0.91193, 0.90806, 0.89489, 0.88249, 0.87862, 0.87397, 0.87009, 0.86157, 0.8577,
                    0.85305,
                    0.84917, 0.88
                };
            var yOCR1 = new[]
                {
                    0.02335, 0.07006, 0.17368, 0.26709, 0.37801, 0.45682, 0.48893, 0.56775, 0.68596, 0.76478,
                    0.86694,
                    0.93846, 1.03333, 1.12673, 1.23766, 1.35587, 1.49015, 1.58502, 1.70324, 1.8054, 1.94697,
                    2.06519,
                    2.20676, 2.31768, 2.42861, 2.51472, 2.66505, 2.80662, 2.94819, 3.06641, 3.23279, 3.42107,
                    3.64291,
                    3.91, 4.25736, 4.72294, 5d
                };
            var pOCR1 = new[]
                {
                    2.79803, 2.76075, 2.68928, 2.61393, 2.52538, 2.45391, 2.41196, 2.3537, 2.27369, 2.20689,
                    2.15251,
                    2.09736, 2.03444, 1.96375, 1.88374, 1.80839, 1.72838, 1.65691, 1.60254, 1.53962, 1.45572,
                    1.3928,
                    1.32988, 1.25842, 1.20792, 1.16598, 1.1116, 1.06111, 1.01916, 0.9943, 0.9609, 0.93138,
                    0.89798,
                    0.87235, 0.84749, 0.8436, 0.88
                };
            var yOCR8 = new[]
                {
                    0.00689, 0.13367, 0.22324, 0.33486, 0.47542, 0.565, 0.72898, 0.84061, 0.89986, 0.98944,
                    1.22095,
                    1.31741, 1.42903, 1.55581, 1.73358, 1.87552, 2.0836, 2.17317, 2.29306, 2.40469, 2.61277,
                    2.73128,
                    2.83601, 2.97795, 3.44649, 3.61047, 3.78135, 3.89297, 4.18374, 4.33257, 4.51171, 4.62333,
                    4.81626,
                    4.92788, 5d
                };
            var pOCR8 = new[]
                {
                    0.51849, 0.56098, 0.59953, 0.66326, 0.69315, 0.72227, 0.77813, 0.8033, 0.82061, 0.8332,
                    0.8631,
                    0.86703, 0.87569, 0.87962, 0.87175, 0.86703, 0.84579, 0.8332, 0.82927, 0.81589, 0.77341,
                    0.76947,
                    0.73092, 0.71833, 0.65067, 0.61212, 0.59481, 0.58222, 0.5657, 0.55704, 0.55232, 0.55704,
                    0.55704,
                    0.55704, 0.55
                };
            var pOKCr = new[]
                {
                    0d, 0.16399, 0.2384, 0.33486, 0.45338, 0.53606, 0.66284, 0.73725, 0.89297, 1.03491,
                    1.10932,
                    1.17547, 1.2802, 1.39871, 1.54754, 1.68948, 1.7639, 1.90583, 2.05466, 2.23243, 2.41984,
                    2.60588,
                    2.75471, 2.91732, 3.14883, 3.41617, 3.62563, 3.89297, 4.16858, 4.38493, 4.66054, 4.81626,
                    5d
                };
            var yOKCr = new[]
                {
                    2.25079, 2.18304, 2.12316, 2.06801, 2.00026, 1.91912, 1.8553, 1.8041, 1.70641, 1.62132,
                    1.56618,
                    1.52363, 1.48109, 1.40861, 1.32747, 1.26366, 1.22111, 1.1573, 1.10688, 1.02574, 0.95798,
                    0.88944,
                    0.83824, 0.76182, 0.70194, 0.63813, 0.59559, 0.55305, 0.53178, 0.51523, 0.49396, 0.50263,
                    0.5
                };

            // Width in inches and unit weight in pcf are converted to metres and kN/m3.
            if (msbDoc.m_intUnit == 1)
            {
                b = m_dbPara1 * msbDoc.inTom;
                gamma = m_dbPara2 * msbDoc.pcfTokN_m3;
            }
            else
            {
                b = m_dbPara1;
                gamma = m_dbPara2;
            }

            // For type 2, m_dbPara3 holds the friction angle in degrees and the local
            // frictionAngle holds m_dbPara4 (Kpy), converted like a unit weight; it becomes the
            // slope of the initial straight part of the curve. For other types, m_dbPara3 is E50.
            if (m_intSoilType == 2)
            {
                m_dbSandFrictionAngle = m_dbPara3;
                if (msbDoc.m_intUnit == 1)
                {
                    frictionAngle = m_dbPara4 * msbDoc.pcfTokN_m3;
                }
                else
                {
                    frictionAngle = m_dbPara4;
                }
            }
            else
            {
                deltaY1 = m_dbPara3;
            }

            double y50, fierstDeltaY;
            var factor = 0.5;
            // For example, E50 0.02 and b = 1 m give y50 = 0.05 m, so type 0 reaches its last
            // displacement at 8 × 0.05 = 0.4 m.
            y50 = 2.5 * deltaY1 * b;
            var factorM = 0.0254;

            fierstDeltaY = maxy * y50;
            double deltaYFinal = 0, deltaY40 = 0, deltaY50 = 0;
            double kValueMin = 0, kValueMax = 0;
            double pukValue, uValue, yToPMaxRatio = 0, kValueRatio = 0, aa;
            double p1, p2;
            // Type 2 uses displacements proportional to width: for b = 1 m, the final displacement
            // is 0.0375 m and the intermediate one is about 0.0167 m.
            if (m_intSoilType == 2)
            {
                fierstDeltaY = 3.0 * b / 80;
                deltaY40 = b / 60;
                deltaYFinal = fierstDeltaY;
            }
            if (m_intSoilType == 3)
            {
                fierstDeltaY = 0.15;
            }
            else if (m_intSoilType == 4)
            {
                fierstDeltaY = 1.5 * b;
            }
            for (var j = 0; j < m_intNumOfSoilSpringDepth; j++)
            {
                m_dbSoilSpringDisp[j, (m_intNumOfSoilSprings - 2)] = fierstDeltaY;
            }
            double myUnitLbs, force;
            int depthSegmentSize;
            double sumY = 0;
            depthSegmentSize = m_intNumOfDepthSegments;
            var yValues = new double[m_intNumOfSoilSprings];

            var subWaterWeight = 1d;

            // Type 3 scales its force by a width factor. It is continuous at b = 2.6, since
            // 3.81·ln 2.6 + 5.6 ≈ 9.24, and below b = 0.3 it falls linearly to zero; for example,
            // b = 0.15 gives about 0.51.
            if (m_intSoilType == 3)
            {
                if (b > 2.6)
                {
                    subWaterWeight = 9.24;
                }
                else
                {
                    subWaterWeight = 3.81 * Math.Log(Math.Abs(b)) + 5.6;

                    if (b < 0.3)
                    {
                        subWaterWeight = (3.81 * Math.Log(0.3) + 5.6) * b / 0.3;
                    }
                }
            }

            // sumY carries the displacement from point to point, so the points must be visited in
            // order starting at ni = 0.
            for (var ni = 0; ni < m_intNumOfSoilSprings; ni++)
            {
                if (ni == 0)
                {
                    sumY = 0;
                }

                else if (m_intSoilType == 2)
                {
                    // Type 2 fixes the last three points at the intermediate displacement, the
                    // final displacement and a point beyond it, and spreads the remaining points
                    // below the intermediate one.
                    if (ni == (m_intNumOfSoilSprings - 1))
                    {
                        sumY = deltaYFinal + (deltaYFinal - deltaY40) / 2;
                    }
                    else if (ni == (m_intNumOfSoilSprings - 2))
                    {
                        sumY = deltaYFinal;
                    }
                    else if (ni == (m_intNumOfSoilSprings - 3))
                    {
                        sumY = deltaY40;
                    }
                    else
                    {
                        // With 22 points, firstN = 9 and lastN = 10. Points 1 to 9 each add 1/90
                        // of deltaY40, which totals 0.1·deltaY40. Points 10 to 18 each add
                        // 0.09·deltaY40, reaching 0.91·deltaY40, and point 19 jumps to deltaY40
                        // itself.
                        var firstN = (m_intNumOfSoilSprings - 3) / 2;
                        var lastN = (m_intNumOfSoilSprings - 3) - firstN;
                        if (ni <= firstN)
                        {
                            deltaY50 = deltaY40 / 10 / firstN;
                        }
                        else
                        {
                            deltaY50 = deltaY40 * 9 / 10 / lastN;
                        }
                        sumY += deltaY50;
                        if (ni == (m_intNumOfSoilSprings - 1))
                        {
                            sumY += deltaY50;
                        }
                    }
                }
                else
                {
                    // Points in the first half take small steps of fierstDeltaY/10 shared over (N
                    // - 2)/2 points; the rest take nine times larger steps. With 22 points, points
                    // 1 to 10 reach 0.1·fierstDeltaY and points 11 to 20 reach fierstDeltaY
                    // exactly. This only lands exactly when the segment count is even.
                    if (ni < (m_intNumOfSoilSprings / 2))
                    {
                        deltaY50 = fierstDeltaY / 10 / ((m_intNumOfSoilSprings - 2) / 2);
                    }
                    else
                    {
                        deltaY50 = fierstDeltaY * 9 / 10 / ((m_intNumOfSoilSprings - 2) / 2);
                    }
                    sumY = sumY + deltaY50;
                    if (ni == (m_intNumOfSoilSprings - 1))
                    {
                        sumY = sumY + deltaY50;
                    }
                }
                yValues[ni] = sumY;
                soily[ni] = sumY;
                // The last point reuses the previous point's displacement for its force and shifts
                // its plotted displacement by 0.0254, so each curve ends with a flat step.
                if (ni == (m_intNumOfSoilSprings - 1))
                {
                    sumY = yValues[ni - 1];
                    soily[ni] = sumY + factorM;
                }

                for (var i = 0; i < m_intNumOfSoilSpringDepth; i++)
                {
                    depthSegmentSize = m_intNumOfDepthSegments;
                    double yStart, yEnd, tempDepth, sumPs = 0;
                    // Each spring depth covers from the midpoint with the previous depth to the
                    // midpoint with the next; the last depth extends by half its spacing. For
                    // depths 0, 2 and 6 m, the intervals are [0, 1], [1, 4] and [4, 8].
                    if (i == 0)
                    {
                        yStart = 0;
                    }
                    else
                    {
                        yStart = (m_dbSoilSpringDepth[i - 1] + m_dbSoilSpringDepth[i]) / 2;
                    }
                    if (i == (m_intNumOfSoilSpringDepth - 1))
                    {
                        yEnd = m_dbSoilSpringDepth[i] + (m_dbSoilSpringDepth[i] - m_dbSoilSpringDepth[i - 1]) / 2;
                    }
                    else
                    {
                        yEnd = (m_dbSoilSpringDepth[i] + m_dbSoilSpringDepth[i + 1]) / 2;
                    }
                    tempDepth = m_dbSoilSpringDepth[i];

                    double incStep1, incStep2;
                    // The first depth, or a count of 1, uses equal steps across the whole
                    // interval. Otherwise half the samples cover the part above the spring depth
                    // and half the part below. For the [1, 4] interval with 10 samples, the steps
                    // are 0.2 above and 0.4 below depth 2.
                    if (i == 0 || depthSegmentSize == 1)
                    {
                        incStep1 = (yEnd - yStart) / depthSegmentSize;
                        incStep2 = incStep1;
                    }
                    else
                    {
                        incStep1 = (tempDepth - yStart) / (depthSegmentSize / 2);
                        incStep2 = (yEnd - tempDepth) / (depthSegmentSize / 2);
                    }
                    for (var j = 0; j < depthSegmentSize; j++)
                    {
                        double dbUValue;
                        // These samples are all evaluated at the spring depth itself. Otherwise
                        // the samples run 1.0, 1.2 … 1.8, then 2.0, 2.4 … 3.6 in the example, so
                        // sample count / 2 falls exactly on the spring depth.
                        if (depthSegmentSize == 1 || i == 0)
                        {
                            dbUValue = tempDepth;
                        }
                        else
                        {
                            if (j < depthSegmentSize / 2)
                            {
                                dbUValue = yStart + j * incStep1;
                            }
                            else
                            {
                                dbUValue = yStart + depthSegmentSize / 2 * incStep1 +
                                           (j - depthSegmentSize / 2) * incStep2;
                            }
                        }
                        if (m_intSoilType == 3)
                        {
                            // Type 3 uses an empirical depth-dependent power law in displacement
                            // scaled by 1000, capped at 15, then multiplied by the width factor.
                            var z = dbUValue;
                            var ypp = sumY * 1000;
                            var yFactor1 = 3E-07 * Math.Pow(z + 1, 6.05);
                            var yFactor2 = 2.8 * Math.Pow(z + 1, 0.11);
                            var yFactor3 = 2.85 * Math.Pow(z + 1, -0.41);
                            var t = yFactor1 * Math.Pow(yFactor2 * ypp, yFactor3);
                            if (t > 15)
                                t = 15;
                            force = t * subWaterWeight;
                        }
                        else if (m_intSoilType == 4)
                        {
                            // Type 4 uses a fixed strain of 0.028, so y50 = 0.07·b and ym =
                            // 4.1·0.3·y50. Its ultimate value u comes from unit weight, the
                            // interpolated Cu, the constant 2.22 and the width.
                            var zr = 0.3;
                            if (dbUValue >= b)
                            {
                                zr = 0.3;
                            }
                            var N = 2.22;
                            var Cu = 6.2;
                            Cu = Interp(m_dbShearStrengthDepth, m_dbShearStrength, dbUValue,
                                m_intNumOfShearStrengthDepth);
                            var u = gamma * N * Cu * b;
                            deltaY1 = 0.028;
                            y50 = 2.5 * deltaY1 * b;

                            var ym = 4.1 * zr * y50;
                            var y16 = 0.1 * ym;
                            // The three ranges meet at their edges. At 0.6·ym the middle formula
                            // gives 1.15 − (1/3)^4 ≈ 1.138, where the falling line starts. Below
                            // 0.1·ym the force is a straight line from the origin to the middle
                            // formula's value at y16.
                            if (sumY >= (0.6 * ym))
                            {
                                force = 1.138 * zr * u - 0.018 / y50 * u * (sumY - 0.6 * ym);
                                if (force < 0)
                                    force = 0;
                            }
                            else if (sumY >= 0.1 * ym)
                            {
                                force = zr * u * (1.15 - Math.Pow(Math.Abs((sumY - 0.45 * ym) / 0.45 / ym), 4));
                            }
                            else
                            {
                                force = zr * u * (1.15 - Math.Pow(Math.Abs((y16 - 0.45 * ym) / 0.45 / ym), 4)) / y16 * sumY;
                            }
                        }
                        else if (m_intSoilType == 2)
                        {
                            // At zero depth the sand resistance is taken as zero; this also avoids
                            // dividing by the depth in kValueMax.
                            if (dbUValue < 1e-50)
                            {
                                force = 0;
                            }
                            else
                            {
                                // The friction angle in degrees is converted to radians. The
                                // ultimate resistance pukValue is the smaller of two expressions,
                                // pus and pud + puc, both growing with depth and unit weight.
                                var beta = m_dbSandFrictionAngle * PI / 180;
                                var beta2 = beta / 2;
                                var alfar = PI / 4 + beta / 2;
                                var k0 = 0.4;
                                var ka = Math.Tan(PI / 4 - beta / 2) * Math.Tan(PI / 4 - beta / 2);
                                var pst = (k0 * dbUValue) * Math.Tan(beta) * Math.Sin(alfar) / Math.Tan(alfar - beta) / Math.Cos(beta2);
                                var pss =
                                    Math.Tan(alfar) * (b + (dbUValue * Math.Tan(alfar) * Math.Tan(beta2))) / Math.Tan(alfar - beta);
                                var pct = k0 * dbUValue * Math.Tan(alfar) * (Math.Tan(beta) * Math.Sin(alfar) - Math.Tan(beta2));
                                var pam = ka * b;
                                var pus = gamma * dbUValue * (pst + pss + pct - pam);
                                var pud = ka * b * gamma * dbUValue * (Math.Pow(Math.Tan(alfar), 8) - 1);
                                var puc = k0 * b * gamma * dbUValue * Math.Tan(beta) * Math.Pow(Math.Tan(alfar), 4);
                                var pucd = pud + puc;
                                pukValue = Math.Min(pus, pucd);
                                // Both ratios are read at depth divided by width, and Interp
                                // clamps the ratio at each table's ends.
                                if (m_intLoadingType == 0)
                                {
                                    yToPMaxRatio = Interp(yOCR1, pOCR1, dbUValue / b, 37);
                                    kValueRatio = Interp(pOKCr, yOKCr, dbUValue / b, 33);
                                }
                                else if (m_intLoadingType == 1)
                                {
                                    yToPMaxRatio = Interp(yOK, pOK, dbUValue / b, 35);
                                    kValueRatio = Interp(yOCR8, pOCR8, dbUValue / b, 35);
                                }
                                // The curve is made of four parts: a straight start of slope
                                // frictionAngle·depth, a power curve kValueMin·y^(1/uValue)
                                // reaching p2 at deltaY40, a straight line from p2 to p1 at
                                // deltaYFinal, and then a constant p1.
                                p1 = yToPMaxRatio * pukValue;
                                p2 = kValueRatio * pukValue;
                                myUnitLbs = (p1 - p2) / (deltaYFinal - deltaY40);
                                // uValue makes the power curve's slope at deltaY40 equal the
                                // straight segment's slope myUnitLbs. kValueMin makes it pass
                                // through p2 there, and kValueMax is the displacement where the
                                // initial straight line meets the power curve.
                                uValue = p2 / myUnitLbs / deltaY40;
                                kValueMin = (p2 / Math.Pow(deltaY40, 1 / uValue));
                                kValueMax = Math.Pow(kValueMin / frictionAngle / dbUValue, (uValue / (uValue - 1)));
                                if (sumY <= kValueMax)
                                    force = frictionAngle * dbUValue * sumY;
                                else if (sumY <= deltaY40)
                                    force = kValueMin * Math.Pow(sumY, 1 / uValue);
                                else if (sumY < deltaYFinal)
                                    force = p2 + (p1 - p2) / (deltaYFinal - deltaY40) * (sumY - deltaY40);
                                else
                                    force = p1;
                            }
                        }
                        else
                        {
                            // Soft clay, types 0 and 1: the shear strength is interpolated at the
                            // sample depth from the profile.
                            var shearStrength = Interp(m_dbShearStrengthDepth, m_dbShearStrength, dbUValue,
                                m_intNumOfShearStrengthDepth);
                            // The ultimate value grows with depth and is capped at 9·c·b. For
                            // example, c = 20, gamma = 10, b = 1 and z = 2 give (3 + 1 + 1)·20 =
                            // 100, which is below the cap of 180.
                            p1 = (3 + gamma / shearStrength * dbUValue + factor / b * dbUValue) * shearStrength * b;
                            p2 = 9 * shearStrength * b;
                            if (p1 > p2)
                                p1 = p2;
                            force = 0.5 * Math.Pow(sumY / y50, expo) * p1;
                            // Type 1 under cyclic loading moves the displacement out by
                            // y50·9.6·(force/p1)^4·log10(cycles). soily is rewritten at every
                            // sample, so each spring depth keeps the value from its own last
                            // sample, and the plot uses the value left by the deepest sample.
                            if (m_intSoilType == 1 && m_intLoadingType == 1)
                            {
                                aa = 9.6 * Math.Pow(force / p1, 4);
                                p2 = sumY + y50 * aa * Math.Log10(m_dbPara5);
                                soily[ni] = p2;
                                if (ni == (m_intNumOfSoilSprings - 1))
                                {
                                    soily[ni] += 2 * (soily[ni - 1] - soily[ni - 2]);
                                }
                            }
                        }
                        // This is a rectangle sum: each sample's force times its step length, so
                        // the total over the interval is a force and not a force per length.
                        sumPs = sumPs + force * (j < depthSegmentSize / 2 ? incStep1 : incStep2);
                        // Each spring depth owns a block of rows starting at i × the sample count.
                        soilz[i * depthSegmentSize + j] = dbUValue;
                        soilp[i * depthSegmentSize + j, ni] = force;
                    }
                    // The curve point's displacement is shared by all depths, except where the
                    // type 1 cyclic branch has just rewritten it.
                    m_dbSoilSpringDisp[i, ni] = soily[ni];
                    m_dbSoilSpringForce[i, ni] = sumPs;
                    if (msbDoc.m_intUnit == 1)
                    {
                        m_dbSoilSpringDisp[i, ni] *= msbDoc.mToin;
                        m_dbSoilSpringForce[i, ni] *= msbDoc.kNTokip;
                    }
                }
            }

            m_dbSoftClay_b = b;
            m_dbSoftClay_gamma = gamma;

            return true;
        }

        /// <summary>
        /// Linear interpolation in the ascending x table, clamped to the first and last y values.
        /// For x = {0, 2}, y = {10, 20} and xx = 0.5, it returns 10 + 0.5·10/2 = 12.5.
        /// </summary>
        private double Interp(double[] x, double[] y, double xx, int n)
        {
            if (xx <= x[0])
                return y[0];
            if (xx >= x[n - 1])
                return y[n - 1];
            for (var i = 0; i < n; i++)
            {
                // The first x that is not below xx has index 1 or more, because xx was already
                // found to be above x[0].
                if (x[i] >= xx)
                {
                    return y[i - 1] + (xx - x[i - 1]) * (y[i] - y[i - 1]) / (x[i] - x[i - 1]);
                }
            }
            return 0;
        }

        /// <summary>
        /// Recalculates only when every field parses, so Recalculate's Convert calls cannot throw.
        /// </summary>
        private void btnRecalculate_Click(object sender, RoutedEventArgs e)
        {
            if (!soilSpringsFrompyData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return;
            }
            Recalculate();
        }

        /// <summary>
        /// Reads every input, runs CalculatePY, saves the settings to msbDoc, and rebuilds the plot
        /// series and the ViewData text. It returns false when the depth sample count is below 1 or
        /// the calculation fails, and in that case nothing is saved or redrawn.
        /// </summary>
        private bool Recalculate()
        {
            m_intNumOfDepthSegments = Convert.ToInt32(txtNumDepthSegments.Text);
            if (m_intNumOfDepthSegments < 1)
            {
                MessageBox.Show("Number of Depth Increments between 2 Depths cannot be less than 1.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);

                return false;
            }
            m_dbPara1 = Convert.ToDouble(txtPileWidth.Text);
            m_dbPara2 = Convert.ToDouble(txtSubmergedUnitWeight.Text);
            m_dbPara3 = Convert.ToDouble(txtE50.Text);
            // m_intSoilType still holds the type from the last calculation or selection change at
            // this point; CalculatePY re-reads it from the combo box.
            if (m_intSoilType == 2)
            {
                m_dbPara3 = Convert.ToDouble(txtFrictionAngle.Text);
            }
            m_dbPara4 = Convert.ToDouble(txtKpy.Text);
            m_dbPara5 = Convert.ToDouble(txtNumberOfLoadingCycles.Text);
            m_strShearStrengthProfile = txtProfile.Text;
            m_strDepth = txtSpringDepth.Text;
            m_intNumOfLineSegments = Convert.ToInt32(txtNumberOfLineSegments.Text);
            m_intNumOfDepthSegments = Convert.ToInt32(txtNumDepthSegments.Text);

            if (!CalculatePY())
            {
                return false;
            }

            m_intLoadingType = rbtStaticLoading.IsChecked == true ? 0 : 1;
            // The settings go into msbDoc as soon as a calculation succeeds, so they persist even
            // if the dialog is then cancelled.
            msbDoc.pySoilType = m_intSoilType;
            msbDoc.pyLoadingType = m_intLoadingType;
            msbDoc.pyNumberOfLineSegments = m_intNumOfLineSegments;
            msbDoc.pyShearStrengthProfile = m_strShearStrengthProfile;
            msbDoc.pyFrictionAngle = m_dbSandFrictionAngle;
            msbDoc.pyPara1 = m_dbPara1;
            msbDoc.pyPara2 = m_dbPara2;
            msbDoc.pyPara3 = m_dbPara3;
            msbDoc.pyPara4 = m_dbPara4;
            msbDoc.pyPara5 = m_dbPara5;
            msbDoc.pyNumOfDepthSegments = m_intNumOfDepthSegments;

            {
                const string strYTitle = @"y";
                string yUnit = @"(in)";
                if (msbDoc.m_intUnit == 0)
                {
                    yUnit = @"(m)";
                }
                linearAxis[0].Title = strYTitle + " " + yUnit;
                const string strXTitle = @"p";
                string xUnit = @"(kip/in)";
                if (msbDoc.m_intUnit == 0)
                {
                    xUnit = @"(kN/m)";
                }
                linearAxis[1].Title = strXTitle + " " + xUnit;
            }


            int index;
            var strInfo = "";
            // There is one series per spring depth, and the old series are removed first so
            // repeated recalculation does not stack curves.
            binLines = new LineSeries[m_intNumOfSoilSpringDepth];
            soilSpringsFrompyData.MyPlotModel.Series.Clear();

            var criticalDepthUnit = @"[ft]";
            var pileWidthUnit = @"[in]";
            var subWeightUnit = @"[kip/in]";
            if (msbDoc.m_intUnit == 0)
            {
                criticalDepthUnit = "[m]";
                pileWidthUnit = "[m]";
                subWeightUnit = "[kN/m]";
            }
            var strDisplay = String.Format("(Depth {0} and then followed by pairs of y {1} and p {2}):\r\n\r\n", criticalDepthUnit, pileWidthUnit, subWeightUnit);
            index = 0;
            // Only the row at each spring depth is plotted. Row 0 is the first depth; after it,
            // the extra half-step moves to row count + count/2, the sample that sits exactly on
            // each later spring depth. With 10 samples and 3 depths, the rows are 0, 15 and 25.
            for (var i = 0; i < m_intNumofTotalDepths; i += m_intNumOfDepthSegments)
            {
                strInfo = $"{soilz[i]:g}";
                strDisplay += $"{strInfo}\r\n";
                binLines[index] = new LineSeries();
                binLines[index].Title = strInfo;
                binLines[index].StrokeThickness = 3;
                soilSpringsFrompyData.MyPlotModel.Series.Add(binLines[index]);
                binLines[index].Points.Clear();
                for (var j = 0; j < m_intNumOfSoilSprings; j++)
                {
                    // Both unit branches add the same values; the arrays were already converted to
                    // display units in CalculatePY.
                    if (msbDoc.m_intUnit == 0)
                    {
                        binLines[index].Points.Add(new DataPoint(soily[j], soilp[i, j]));
                        // The origin point is plotted but left out of the text listing.
                        if (j > 0)
                            strDisplay += $"{soily[j]:g}  {soilp[i, j]:g}\r\n";
                    }
                    else
                    {
                        binLines[index].Points.Add(new DataPoint(soily[j], soilp[i, j]));
                        if (j > 0)
                            strDisplay += $"{soily[j]:g}  {soilp[i, j]:g}\r\n";
                    }
                }
                if (i == 0)
                {
                    i += m_intNumOfDepthSegments / 2;
                }
                index++;
            }
            m_strData = strDisplay;
            // Redraws the plot control so it picks up the new series and axis titles.
            oxyModel.InvalidatePlot(true);

            return true;
        }

        /// <summary>
        /// Ignored until Window_Loaded has finished. After that, a new soil type updates the
        /// visible inputs and recalculates only when all fields parse.
        /// </summary>
        private void cboSoilMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }
            var index = cboSoilMaterial.SelectedIndex;
            if (index >= 0)
            {
                m_intSoilType = index;
                showControls(index);
                if (!soilSpringsFrompyData.Valid || !CheckValid())
                {
                    return;
                }
                // Para3 is the friction angle for type 2 and E50 otherwise; Recalculate re-reads
                // it the same way.
                if (m_intSoilType == 2)
                {
                    m_dbPara3 = Convert.ToDouble(txtFrictionAngle.Text);
                }
                else
                {
                    m_dbPara3 = Convert.ToDouble(txtE50.Text);
                }
                Recalculate();
            }
        }

        /// <summary>
        /// The cycle count matters only under cyclic loading; the curves are recomputed for the new
        /// loading type.
        /// </summary>
        private void rbtStaticLoading_Click(object sender, RoutedEventArgs e)
        {
            pnlNumCycles.IsEnabled = rbtCyclicLoading.IsChecked.Value;
            if (soilSpringsFrompyData.Valid && CheckValid())
                Recalculate();
        }

        private void rbtCyclicLoading_Click(object sender, RoutedEventArgs e)
        {
            pnlNumCycles.IsEnabled = rbtCyclicLoading.IsChecked.Value;
            if (soilSpringsFrompyData.Valid && CheckValid())
                Recalculate();
        }

        /// <summary>
        /// Shows the text from the last successful Recalculate, which may be out of date if a later
        /// calculation failed.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new ViewData { Owner = this, m_strData = m_strData };
            dialog.ShowDialog();
        }
    }

    /// <summary>
    /// Binding source for the dialog's inputs and plot model; each setter raises PropertyChanged
    /// with the property's name.
    /// </summary>
    public class SoilSpringsFrompyData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strPileWidth;
        private string m_strSubmergedUnitWeight;
        private string m_strFrictionAngle;
        private string m_strE50;
        private string m_strKpy;
        private string m_strNumberOfLoadingCycles;
        private string m_strNumberOfLineSegments;
        private string m_strNumOfDepthSegments;
        private OxyPlot.PlotModel m_MyPlotModel;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string PileWidth
        {
            get { return m_strPileWidth; }
            set { m_strPileWidth = value; OnPropertyChanged("PileWidth"); }
        }

        public string SubmergedUnitWeight
        {
            get { return m_strSubmergedUnitWeight; }
            set { m_strSubmergedUnitWeight = value; OnPropertyChanged("SubmergedUnitWeight"); }
        }

        public string FrictionAngle
        {
            get { return m_strFrictionAngle; }
            set { m_strFrictionAngle = value; OnPropertyChanged("FrictionAngle"); }
        }

        public string E50
        {
            get { return m_strE50; }
            set { m_strE50 = value; OnPropertyChanged("E50"); }
        }

        public string Kpy
        {
            get { return m_strKpy; }
            set { m_strKpy = value; OnPropertyChanged("Kpy"); }
        }

        public string NumberOfLoadingCycles
        {
            get { return m_strNumberOfLoadingCycles; }
            set { m_strNumberOfLoadingCycles = value; OnPropertyChanged("NumberOfLoadingCycles"); }
        }

        public string NumberOfLineSegments
        {
            get { return m_strNumberOfLineSegments; }
            set { m_strNumberOfLineSegments = value; OnPropertyChanged("NumberOfLineSegments"); }
        }

        public string NumOfDepthSegments
        {
            get { return m_strNumOfDepthSegments; }
            set { m_strNumOfDepthSegments = value; OnPropertyChanged("NumOfDepthSegments"); }
        }

        public OxyPlot.PlotModel MyPlotModel
        {
            get { return m_MyPlotModel; }
            set { m_MyPlotModel = value; OnPropertyChanged("MyPlotModel"); }
        }

        /// <summary>
        /// Only checks that every input string is non-null; CheckValid separately checks that the
        /// text boxes parse.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strPileWidth != null)
                    && (m_strSubmergedUnitWeight != null)
                    && (m_strFrictionAngle != null)
                    && (m_strE50 != null)
                    && (m_strKpy != null)
                    && (m_strNumberOfLoadingCycles != null)
                    && (m_strNumberOfLineSegments != null)
                    && (m_strNumOfDepthSegments != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // handler list.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
