/*
 * A WPF dialog for the Rayleigh damping coefficients Am and Ak, where the damping ratio in percent
 * at frequency f is (Am/(4πf) + Ak·πf)·100. In ratio mode the user gives two ratios at two
 * frequencies and findAmk solves for Am and Ak; in coefficient mode the user gives Am and Ak and
 * calc_r computes the ratios at the two frequencies. Window_Loaded copies values from msbDoc into
 * numeric fields and into a bound DampingData object, then draws the curve. Recalculate and OK
 * both branch on m_blByDampingRatios. OK writes the bound strings back to msbDoc only after the
 * calculation succeeds, then closes.
 */
using OxyPlot;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using FontWeights = System.Windows.FontWeights;

namespace DormeRex
{
    public partial class Damping : Window
    {
        /// <summary>
        /// Current mode: true when ratios and frequencies are inputs and Am/Ak are solved, false
        /// when Am/Ak are inputs. It is loaded from the document, changed by the radio-button
        /// handlers, and read by btnOK and btnRecaculate.
        /// </summary>
        bool m_blByDampingRatios;
        /// <summary>
        /// Numeric copies of the bound values. updatePlot reads m_dbAm and m_dbAk, and findAmk and
        /// calc_r change these fields only after validation passes, so a rejected input keeps the
        /// last good values and curve.
        /// </summary>
        double m_dbAk;
        double m_dbAm;
        double m_dbDampingratio1;
        double m_dbDampingratio2;
        double m_dbFrequency1;
        double m_dbFrequency2;
        double m_dbPeriod1;
        double m_dbPeriod2;

        public DormeRexMainWindow mainWindow;
        /// <summary>
        /// Source of the initial values and target of the results. It must be assigned before the
        /// window loads, because Window_Loaded dereferences it.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Text table of the plotted samples, one "freq  damp" line per point. It is rebuilt by
        /// every updatePlot and passed to ViewData.
        /// </summary>
        public string m_strData = "";

        /// <summary>
        /// Binding source for the text boxes and the plot. Its values are strings, so parsing
        /// happens in findAmk, calc_r and btnOK.
        /// </summary>
        public DampingData dampingData;

        public Damping()
        {
            InitializeComponent();

            dampingData = new DampingData();

            this.Points = new List<DataPoint>();
            // Placeholder values shown until Window_Loaded overwrites every one of them from the
            // document.
            dampingData.DampingRatio1 = "2";
            dampingData.DampingRatio2 = "2";
            dampingData.Frequency1 = "1";
            dampingData.Frequency2 = "6";
            dampingData.Period1 = "1";
            dampingData.Period2 = "0.67";
            dampingData.Am = "0";
            dampingData.Ak = "0";
            // The bound list and the Points property start as the same list. updatePlot later
            // replaces both.
            dampingData.Points = this.Points;
            dampingData.XTitle = "Frequency (Hz)";
            dampingData.YTitle = "Damping Ratio (%)";
            this.DataContext = dampingData;

            this.Line1.Color = Colors.Red;
            this.Line1.Width = 3;

            // Both axes get the same fonts, title spacing and gridline styling.
            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12;
            XAxis.FontWeight = FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = Colors.Black;
            XAxis.TitleFontSize = 14;
            XAxis.TitleFontWeight = FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;
            XAxis.MajorGridlineColor = Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12;
            YAxis.FontWeight = FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = Colors.Black;
            YAxis.TitleFontSize = 14;
            YAxis.TitleFontWeight = FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            oxyModel.PlotAreaBackground = Brushes.White;
        }

        /// <summary>
        /// Latest plotted samples. The private setter leaves updatePlot as the only place that
        /// replaces the list.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // OK is disabled for a locked model, but Recalculate and View Data still work.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            m_blByDampingRatios = msbDoc.m_blByDampingRatios;
            m_dbDampingratio1 = msbDoc.m_dbDampingratio1;
            m_dbDampingratio2 = msbDoc.m_dbDampingratio2;
            m_dbFrequency1 = msbDoc.m_dbFrequency1;
            m_dbFrequency2 = msbDoc.m_dbFrequency2;
            // Each period is 1/f rounded to six significant digits by a round trip through a "g6"
            // string. For example, f = 6 gives 0.166667.
            m_dbPeriod1 = Convert.ToDouble(string.Format(("{0:g6}"), 1.0 / m_dbFrequency1));
            m_dbPeriod2 = Convert.ToDouble(string.Format(("{0:g6}"), 1.0 / m_dbFrequency2));
            m_dbAm = msbDoc.m_dbAm;
            m_dbAk = msbDoc.m_dbAk;

            dampingData.DampingRatio1 = m_dbDampingratio1.ToString();
            dampingData.DampingRatio2 = m_dbDampingratio2.ToString();
            dampingData.Frequency1 = m_dbFrequency1.ToString();
            dampingData.Frequency2 = m_dbFrequency2.ToString();
            dampingData.Period1 = m_dbPeriod1.ToString();
            dampingData.Period2 = m_dbPeriod2.ToString();
            dampingData.Am = m_dbAm.ToString();
            dampingData.Ak = m_dbAk.ToString();

            // Setting IsChecked from code does not raise Click, so enableControls is called
            // explicitly below.
            if (msbDoc.m_blByDampingRatios)
                rbtByDampingRatios.IsChecked = true;
            else
                rbtByDampingCoefficients.IsChecked = true;

            enableControls(msbDoc.m_blByDampingRatios);
            // The first curve uses the document's stored Am and Ak, whichever mode is active.
            updatePlot();
        }

        private void rbtByDampingRatios_Click(object sender, RoutedEventArgs e)
        {
            // Both radio handlers take the mode from the checked state. They change only which
            // boxes are editable and leave all values alone.
            if (rbtByDampingRatios.IsChecked == true)
                m_blByDampingRatios = true;
            else
                m_blByDampingRatios = false;

            enableControls(m_blByDampingRatios);
        }

        private void rbtByDampingCoefficients_Click(object sender, RoutedEventArgs e)
        {
            if (rbtByDampingCoefficients.IsChecked == true)
                m_blByDampingRatios = false;
            else
                m_blByDampingRatios = true;

            enableControls(m_blByDampingRatios);
        }

        /// <summary>
        /// In ratio mode the ratio and frequency boxes are editable and Am/Ak are read-only;
        /// coefficient mode reverses this. calc_r still reads the frequencies while their boxes are
        /// read-only.
        /// </summary>
        private void enableControls(bool byDampingRatio)
        {
            txtDampingRatio1.IsReadOnly = !byDampingRatio;
            txtDampingRatio2.IsReadOnly = !byDampingRatio;

            txtFrequency1.IsReadOnly = !byDampingRatio;
            txtFrequency2.IsReadOnly = !byDampingRatio;

            txtAm.IsReadOnly = byDampingRatio;
            txtAk.IsReadOnly = byDampingRatio;

            // Each box's background follows the IsReadOnly value set above: light gray when
            // read-only, white when editable.
            if (txtDampingRatio1.IsReadOnly == true)
                txtDampingRatio1.Background = Brushes.LightGray;
            else
                txtDampingRatio1.Background = Brushes.White;

            if (txtDampingRatio2.IsReadOnly == true)
                txtDampingRatio2.Background = Brushes.LightGray;
            else
                txtDampingRatio2.Background = Brushes.White;

            if (txtFrequency1.IsReadOnly == true)
                txtFrequency1.Background = Brushes.LightGray;
            else
                txtFrequency1.Background = Brushes.White;

            if (txtFrequency2.IsReadOnly == true)
                txtFrequency2.Background = Brushes.LightGray;
            else
                txtFrequency2.Background = Brushes.White;

            if (txtAm.IsReadOnly == true)
                txtAm.Background = Brushes.LightGray;
            else
                txtAm.Background = Brushes.White;

            if (txtAk.IsReadOnly == true)
                txtAk.Background = Brushes.LightGray;
            else
                txtAk.Background = Brushes.White;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Recomputes the derived side from the current inputs before saving. A false result
            // leaves the dialog open and the document unchanged.
            if (m_blByDampingRatios == true)
            {
                if (!findAmk()) return;
            }
            else
            {
                if (!calc_r()) return;
            }

            // By this point the calculation has rewritten the derived strings, so inputs and
            // outputs agree. Periods are not stored; the document keeps only frequencies.
            msbDoc.m_dbDampingratio1 = Convert.ToDouble(dampingData.DampingRatio1);
            msbDoc.m_dbDampingratio2 = Convert.ToDouble(dampingData.DampingRatio2);
            msbDoc.m_dbFrequency1 = Convert.ToDouble(dampingData.Frequency1);
            msbDoc.m_dbFrequency2 = Convert.ToDouble(dampingData.Frequency2);
            msbDoc.m_dbAm = Convert.ToDouble(dampingData.Am);
            msbDoc.m_dbAk = Convert.ToDouble(dampingData.Ak);

            // The mode is taken from the radio buttons. If neither is checked, the document keeps
            // its previous mode.
            if (rbtByDampingRatios.IsChecked == true)
                msbDoc.m_blByDampingRatios = true;
            else if (rbtByDampingCoefficients.IsChecked == true)
                msbDoc.m_blByDampingRatios = false;

            // Marks the document as changed once the new values are written.
            msbDoc.m_blIsModified = true;

            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnRecaculate_Click(object sender, RoutedEventArgs e)
        {
            // Runs the same calculation as OK but saves nothing. Only the validation messages and
            // the refreshed display show the result.
            if (m_blByDampingRatios == true)
                findAmk();
            else
                calc_r();
        }

        private void updatePlot()
        {
            // Resetting the axes lets their ranges be recomputed from the new samples.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();

            Points = new List<DataPoint>();

            int i;
            double freqMin = 0.1;
            double freqMax = 20;
            // 200 samples starting at 0.1 Hz with a step of (20 − 0.1)/200 = 0.0995 Hz. The last
            // sample (i = 199) is 19.9005 Hz, so 20 Hz itself is never plotted.
            int num = 200;

            double freq, damp;
            // Acos(−1) is π.
            double pi = Math.Acos(-1.0);

            m_strData = "";
            for (i = 0; i < num; i++)
            {
                freq = (freqMin + (double)i * (freqMax - freqMin) / (double)num);
                // Example: Am = 0.5, Ak = 0.01 and f = 1 give 0.5/(4π) + 0.01·π ≈ 0.0398 + 0.0314
                // = 0.0712, which is 7.12%.
                damp = (m_dbAm / (4.0 * pi * freq) + m_dbAk * pi * freq) * 100;
                Points.Add(new DataPoint(freq, damp));

                m_strData += string.Format(("{0:g}  {1:g}\r\n"), freq, damp); 
            }

            // Assigning the new list raises PropertyChanged on Points, so the binding picks up the
            // replacement.
            dampingData.Points = Points;
            // Both axes start at zero; their maximums stay automatic.
            XAxis.Minimum = 0;
            YAxis.Minimum = 0;
            // Passing true makes the plot re-read its bound data, not just repaint.
            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Ratio mode. Parses both ratios and frequencies, solves for Am and Ak, then commits the
        /// fields, replots and writes Am/Ak back as strings. It returns false, with a message
        /// already shown, on unparsable input or any solver rejection.
        /// </summary>
        private bool findAmk()
        {
            double[] amk = new double[2];
            double r1 = 0, r2 = 0;
            double f1 = 0, f2 = 0;

            try
            {
                r1 = Convert.ToDouble(dampingData.DampingRatio1);
                r2 = Convert.ToDouble(dampingData.DampingRatio2);
                f1 = Convert.ToDouble(dampingData.Frequency1);
                f2 = Convert.ToDouble(dampingData.Frequency2);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in input!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            // The periods are displayed before validation, so they update even when the solver
            // rejects the input.
            double p1 = 1.0 / f1;
            double p2 = 1.0 / f2;

            dampingData.Period1 = p1.ToString();
            dampingData.Period2 = p2.ToString();

            if (LinearEquationsSolver(f1, r1, f2, r2, amk) != true)
                return false;

            m_dbPeriod1 = p1;
            m_dbPeriod2 = p2;
            m_dbDampingratio1 = r1;
            m_dbDampingratio2 = r2;
            m_dbFrequency1 = f1;
            m_dbFrequency2 = f2;
            m_dbAm = Convert.ToDouble(string.Format(("{0:g6} "), amk[0]));
            m_dbAk = Convert.ToDouble(string.Format(("{0:g6} "), amk[1]));

            // updatePlot reads the fields just set, so it may run before the bound Am/Ak strings
            // are updated.
            updatePlot();

            dampingData.Am = m_dbAm.ToString();
            dampingData.Ak = m_dbAk.ToString();

            return true;
        }

        /// <summary>
        /// Checks ranges, then solves A_i·Am + B_i·Ak = R_i for i = 1, 2 by Cramer's rule, with A =
        /// 1/(4πf), B = πf and R = ratio/100. Results go into amk before the non-negativity check.
        /// </summary>
        private bool LinearEquationsSolver(double f1, double r1, double f2, double r2, double[] amk)
        {
            if (f1 < 0.1 || f1 > 50 || f2 < 0.1 || f2 > 50)
            {
                MessageBox.Show("Frequency has to be a number ranging from 0.1 to 50."
                    , "DormeRex", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }
            // Frequencies must strictly increase. Equal frequencies would also make the
            // determinant zero.
            if (f2 <= f1)
            {
                MessageBox.Show("Frequency #1 must be less than Frequency #2."
                    , "DormeRex", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }
            if (r1 < 0 || r1 > 100 || r2 < 0 || r2 > 100)
            {
                MessageBox.Show("Damping Ratio has to be a number ranging from 0. to 100."
                    , "DormeRex", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            double A1, A2, B1, B2, R1, R2;
            double pi = Math.Acos(-1.0);

            A1 = 1 / (4.0 * pi * f1);
            A2 = 1 / (4.0 * pi * f2);
            B1 = pi * f1;
            B2 = pi * f2;
            R1 = r1 * 0.01;
            R2 = r2 * 0.01;

            // With f2 > f1, det reduces to (f2/f1 − f1/f2)/4, which is positive; f1 = 1 and f2 = 6
            // give about 1.4583. This check therefore guards only against near-zero values.
            double det; // determinant of 2 diminsion linear equations
            det = A1 * B2 - B1 * A2;

            if (Math.Abs(det) < 1.0e-10)
            {
                MessageBox.Show("Error in trying to solve for damping coefficients."
                    , "DormeRex", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            double am, ak;
            // Example: r1 = r2 = 2%, f1 = 1, f2 = 6 gives am ≈ 0.31416/1.4583 ≈ 0.2154 and ak ≈
            // 0.0013263/1.4583 ≈ 0.00090945. am turns negative when r1·f2 < r2·f1, for example r1
            // = 1 and r2 = 10 at the same frequencies.
            am = (B2 * R1 - B1 * R2) / det;
            ak = (A1 * R2 - A2 * R1) / det;

            amk[0] = am;
            amk[1] = ak;

            if (am < 0 || ak < 0)
            {
                MessageBox.Show("Rayleigh damping coefficients must be greater than or equal to zero."
                    + " Please modify damping ratios or frequencies and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Coefficient mode. Parses Am, Ak and both frequencies, computes the ratios at the two
        /// frequencies, rounds them to six significant digits, commits the fields, replots and
        /// writes the ratios back as strings.
        /// </summary>
        private bool calc_r()
        {
            double[] r = new double[2];
            double am = 0, ak = 0;
            double f1 = 0, f2 = 0;

            try
            {
                am = Convert.ToDouble(dampingData.Am);
                ak = Convert.ToDouble(dampingData.Ak);
                f1 = Convert.ToDouble(dampingData.Frequency1);
                f2 = Convert.ToDouble(dampingData.Frequency2);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in input!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            double p1 = 1.0 / f1;
            double p2 = 1.0 / f2;

            dampingData.Period1 = p1.ToString();
            dampingData.Period2 = p2.ToString();

            if (calculateDampingRatio(f1, f2, r, am, ak) != true)
                return false;

            m_dbPeriod1 = p1;
            m_dbPeriod2 = p2;
            m_dbFrequency1 = f1;
            m_dbFrequency2 = f2;
            m_dbAm = am;
            m_dbAk = ak;
            m_dbDampingratio1 = Convert.ToDouble(string.Format(("{0:g6} "), r[0]));
            m_dbDampingratio2 = Convert.ToDouble(string.Format(("{0:g6} "), r[1]));
            updatePlot();

            dampingData.DampingRatio1 = m_dbDampingratio1.ToString();
            dampingData.DampingRatio2 = m_dbDampingratio2.ToString();

            return true;
        }

        private bool calculateDampingRatio(double f1, double f2, double[] r, double am, double ak)
        {
            if (f1 < 0.1 || f1 > 50 || f2 < 0.1 || f2 > 50)
            {
                MessageBox.Show("Frequency has to be a number ranging from 0.1 to 50."
                    , "DormeRex", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }
            if (f2 <= f1)
            {
                MessageBox.Show("Frequency #1 must be less than Frequency #2."
                    , "DormeRex", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            if (am < 0)
            {
                MessageBox.Show("Am must be greater than or equal to zero."
                    , "DormeRex", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            if (ak < 0)
            {
                MessageBox.Show("Ak must be greater than or equal to zero."
                    , "DormeRex", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            double pi = Math.Acos(-1.0);
            // This is the same formula updatePlot uses, so the computed ratios lie on the drawn
            // curve. With Am ≈ 0.2154 and Ak ≈ 0.00090945, f = 1 gives about 2%.
            r[0] = am / (4.0 * pi * f1) + ak * pi * f1;
            r[1] = am / (4.0 * pi * f2) + ak * pi * f2;

            r[0] *= 100;
            r[1] *= 100;

            return true;
        }

        /// <summary>
        /// Shows the sample table from the most recent plot in a modal window owned by this dialog.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData vd = new ViewData();
            vd.Owner = this;
            vd.m_strData = m_strData;
            vd.ShowDialog();
        }
    }

    /// <summary>
    /// Bindable model whose values are all kept as strings. Each setter stores its value and raises
    /// PropertyChanged with its own name every time, even when the value is unchanged.
    /// </summary>
    public class DampingData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strDampingRatio1;
        private string m_strDampingRatio2;
        private string m_strFrequency1;
        private string m_strFrequency2;
        private string m_strPeriod1;
        private string m_strPeriod2;
        private string m_strAm;
        private string m_strAk;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints;
        private string m_strXTitle;
        private string m_strYTitle;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string DampingRatio1
        {
            get { return m_strDampingRatio1; }
            set { m_strDampingRatio1 = value; OnPropertyChanged("DampingRatio1"); }
        }

        public string DampingRatio2
        {
            get { return m_strDampingRatio2; }
            set { m_strDampingRatio2 = value; OnPropertyChanged("DampingRatio2"); }
        }

        public string Frequency1
        {
            get { return m_strFrequency1; }
            set { m_strFrequency1 = value; OnPropertyChanged("Frequency1"); }
        }

        public string Frequency2
        {
            get { return m_strFrequency2; }
            set { m_strFrequency2 = value; OnPropertyChanged("Frequency2"); }
        }

        public string Period1
        {
            get { return m_strPeriod1; }
            set { m_strPeriod1 = value; OnPropertyChanged("Period1"); }
        }

        public string Period2
        {
            get { return m_strPeriod2; }
            set { m_strPeriod2 = value; OnPropertyChanged("Period2"); }
        }

        public string Am
        {
            get { return m_strAm; }
            set { m_strAm = value; OnPropertyChanged("Am"); }
        }

        public string Ak
        {
            get { return m_strAk; }
            set { m_strAk = value; OnPropertyChanged("Ak"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points
        {
            get { return m_lstPoints; }
            set { m_lstPoints = value; OnPropertyChanged("Points"); }
        }

        public string XTitle
        {
            get { return m_strXTitle; }
            set { m_strXTitle = value; OnPropertyChanged("XTitle"); }
        }

        public string YTitle
        {
            get { return m_strYTitle; }
            set { m_strYTitle = value; OnPropertyChanged("YTitle"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local first means an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
