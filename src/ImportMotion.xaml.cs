/*
 * Lets the user pick up to three ground-motion text files (longitudinal, transverse, vertical),
 * set the time step, header-line count and names, preview one direction as a plot, and on OK copy
 * the settings into public fields for the caller to read. ImportMotionData is the window's
 * DataContext, and its Valid property gates the view, direction-change and OK actions before any
 * string is converted. MotionNumPoints counts the values in a file and updatePlot parses them;
 * both drop blank lines first and then skip the header lines. The caller must set msbDoc before
 * the window loads, because Window_Loaded dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.IO;
using Microsoft.Win32;
using System.Collections;
using OxyPlot;
using OxyPlot.Series;
using FontWeights = System.Windows.FontWeights;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for ImportMotion.xaml
    /// </summary>
    public partial class ImportMotion : Window
    {
        /// <summary>
        /// Builds the bound data object with default values, seeds both series with a single origin
        /// point so the plot starts with data, and styles the series and axes.
        /// </summary>
        public ImportMotion()
        {
            InitializeComponent();

            this.m_intDirection = 0;
            // Slots 0, 1 and 2 hold the longitudinal, transverse and vertical file paths;
            // btnOK_Click fills them in that order.
            this.m_strMotionFiles = new string[] { "", "", "" };

            this.Points = new List<DataPoint> { new DataPoint(0.0, 0.0) };
            this.Points2 = new List<DataPoint> { new DataPoint(0.0, 0.0) };

            importMotionData = new ImportMotionData();
            importMotionData.TimeStep = "0.02";
            importMotionData.NumHeaderLines = "0";
            importMotionData.BinName = "TB";
            importMotionData.EarthquakeName = "EQ";
            importMotionData.MotionName = "Motion";
            // The data object receives the same list instances as the window's properties;
            // updatePlot later replaces both references together.
            importMotionData.Points = this.Points;
            importMotionData.Points2 = this.Points2;
            importMotionData.XTitle = "Time (sec)";
            importMotionData.YTitle = "Acceleration (g)";

            // The XAML bindings read the names, time step, header count, titles and series points
            // from this object.
            this.DataContext = importMotionData;

            // The flag stays false until Window_Loaded runs, so any SelectionChanged raised while
            // the combo box is being built is ignored.
            m_blLoaded = false;

            this.Line1.Color = Colors.Red;
            Line1.Width = 3;
            this.Line2.Color = Colors.Blue;
            Line2.Width = 3;

            this.XAxis.Font = "Microsoft Sans Serif";
            this.XAxis.FontSize = 12;
            this.XAxis.FontWeight = FontWeights.Regular;
            this.XAxis.TitleFont = "Microsoft Sans Serif";
            this.XAxis.TitleColor = Colors.Black;
            this.XAxis.TitleFontSize = 14;
            this.XAxis.TitleFontWeight = FontWeights.Regular;
            this.XAxis.AxisTitleDistance = 15;
            this.XAxis.MajorGridlineColor = Colors.Gainsboro;
            this.XAxis.MajorGridlineThickness = 1.0;
            this.XAxis.MajorGridlineStyle = LineStyle.Solid;
            this.YAxis.Font = "Microsoft Sans Serif";
            this.YAxis.FontSize = 12;
            this.YAxis.FontWeight = FontWeights.Regular;
            this.YAxis.TitleFont = "Microsoft Sans Serif";
            this.YAxis.TitleColor = Colors.Black;
            this.YAxis.TitleFontSize = 14;
            this.YAxis.TitleFontWeight = FontWeights.Regular;
            this.YAxis.AxisTitleDistance = 15;
            this.YAxis.MajorGridlineColor = Colors.Gainsboro;
            this.YAxis.MajorGridlineThickness = 1.0;
            this.YAxis.MajorGridlineStyle = LineStyle.Solid;
            XAxis.MinorGridlineStyle = LineStyle.Dot;
            YAxis.MinorGridlineStyle = LineStyle.Dot;
            this.oxyModel.PlotAreaBackground = Brushes.White;
        }

        public IList<DataPoint> Points { get; private set; }
        public IList<DataPoint> Points2 { get; private set; }

        private double maxX;
        private double minX;
        private double maxY;
        private double minY;
        /// <summary>
        /// Copied from the document on load.
        /// </summary>
        private int m_intUnit;
        /// <summary>
        /// Matches the combo box index: 0 longitudinal, 1 transverse, 2 vertical. updatePlot uses
        /// it to choose which text box supplies the file.
        /// </summary>
        private int m_intDirection;
        public DormeRexDoc msbDoc;
        public GroundInputMotions groundInputMotions;
        public GroundInputMotionsData groundInputMotionsData;
        private readonly ImportMotionData importMotionData;

        private double[,] m_dbMomCurv;
        private double[,] m_dbXSECTION_MomCurv;

        /// <summary>
        /// These public fields are written only by btnOK_Click, just before DialogResult is set to
        /// true, so the caller should read them only after a true result.
        /// </summary>
        public string m_strBinName;
        public string m_strEarthquakeName;
        public string m_strMotionName;
        public double m_dbTimeStep;
        public int m_intNumHeaderLines;
        public string[] m_strMotionFiles;

        /// <summary>
        /// Set once the window has loaded; cboDirection_SelectionChanged does nothing while it is
        /// false.
        /// </summary>
        bool m_blLoaded;

        /// <summary>
        /// OK is disabled while the document's model is locked, so the dialog can still preview
        /// motions but cannot return any.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnOK.IsEnabled = !this.msbDoc.m_blModelLocked;
            m_intUnit = this.msbDoc.m_intUnit;
            this.txtLongitudinalFile.Text = "";
            this.txtTransverseFile.Text = "";
            this.txtVerticalFile.Text = "";
            m_intDirection = this.cboDirection.SelectedIndex;

            m_blLoaded = true;
        }

        /// <summary>
        /// Plots the file for the current direction. Callers check importMotionData.Valid first,
        /// which keeps the Convert calls from throwing on bad text.
        /// </summary>
        private void updatePlot()
        {
            maxX = 0;
            minX = 0;
            maxY = 0;
            minY = 0;

            int intNumHeader = Convert.ToInt32(importMotionData.NumHeaderLines);

            string strFile = "";
            // Any other index leaves the path empty, so MotionNumPoints returns 0 and the plot
            // shows only the origin point.
            if (m_intDirection == 0)
            {
                strFile = this.txtLongitudinalFile.Text;
            }
            else if (m_intDirection == 1)
            {
                strFile = this.txtTransverseFile.Text;
            }
            else if (m_intDirection == 2)
            {
                strFile = this.txtVerticalFile.Text;
            }

            // This first pass returns 0 for an empty path, an unreadable file, or a file with no
            // lines past the header.
            int numPoints = MotionNumPoints(strFile, intNumHeader);

            // The axes are reset before parsing, so an early return below leaves reset axes while
            // the old points stay bound.
            this.XAxis.InternalAxis.Reset();
            this.YAxis.InternalAxis.Reset();

            Points = new List<DataPoint>();
            // Points2 is left empty, so the second series draws nothing.
            Points2 = new List<DataPoint>();

            int i1;

            int j1 = 0;
            if (numPoints <= 0)
            {
                // A single origin point stands in when there is no data.
                Points.Add(new DataPoint(0.0, 0.0));
            }
            else
            {
                double dx = 0.0;
                double dy = 0.0;
                string[] lines = null;
                string[] lines1 = null;
                try
                {
                    lines1 = File.ReadAllLines(strFile);
                }
                catch (Exception)
                {
                    // The file is read a second time here; if it becomes unreadable after
                    // counting, the plot keeps its previous points.
                    return;
                }
                // Blank lines are removed before the header is skipped, so the header count refers
                // to non-blank lines only.
                lines = (from line1 in lines1 where line1.Trim().Length > 0 select line1).ToArray();
                if (lines.Length <= intNumHeader)
                {
                    return;
                }
                string[] strItems = null;
                for (i1 = 0; i1 < lines.Length - intNumHeader; i1++)
                {
                    // An empty separator array splits on whitespace, so a line may hold several
                    // values; samples are read left to right, then line by line.
                    strItems = lines[i1 + intNumHeader].Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    for (int k = 0; k < strItems.Length; k++)
                    {
                        j1 = j1 + 1;
                        // The sample index starts at 1, so the first sample sits one step after
                        // zero. With a step of 0.02 and a first data line of "0.1 0.2", the points
                        // are (0.02, 0.1) and (0.04, 0.2).
                        dx = j1 * Convert.ToDouble(importMotionData.TimeStep);
                        if (!double.TryParse(strItems[k], out dy))
                        {
                            MessageBox.Show("The motion file contains a non-numeric value.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            // On a non-numeric token the method returns without touching the bound
                            // data, so the points collected so far are discarded.
                            return;
                        }
                        Points.Add(new DataPoint(dx, dy));
                    }
                }
            }
            this.Line1.Title = "";
            this.Line2.Title = "";
            // Replacing the lists raises PropertyChanged; InvalidatePlot(true) then makes the plot
            // re-read its data.
            this.importMotionData.Points = Points;
            this.importMotionData.Points2 = Points2;
            this.oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Returns the total count of whitespace-separated tokens after the header lines, or 0 when
        /// there is nothing to count. It does not check that the tokens are numeric. For example, 5
        /// non-blank lines with 2 header lines counts the tokens on the last 3 lines.
        /// </summary>
        private int MotionNumPoints(string strFile, int NumHeaderLines)
        {
            // An empty path stands for "no file for this direction" and counts as zero points.
            if (strFile.Length <= 0)
            {
                return 0;
            }
            string[] lines = null;
            try
            {
                lines = File.ReadAllLines(strFile);
            }
            catch (Exception)
            {
                return 0;
            }
            string[] lines1 = (from line1 in lines where line1.Trim().Length > 0 select line1).ToArray();
            // There must be more non-blank lines than header lines, otherwise no data lines
            // remain.
            if (lines1.Length <= NumHeaderLines)
            {
                return 0;
            }

            int i = 0;
            int numPoints1 = 0;
            string[] strItem = null;
            for (i = 0; i < lines1.Length - NumHeaderLines; i++)
            {
                strItem = lines1[i + NumHeaderLines].Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                numPoints1 = numPoints1 + strItem.Length;
            }
            return numPoints1;
        }


        private void btnBrowserLongitudinal_Click(object sender, RoutedEventArgs e)
        {
            this.txtLongitudinalFile.Text= GetMotionFileName();
        }

        /// <summary>
        /// A cancelled dialog returns an empty string, which clears the text box and so removes the
        /// file for that direction.
        /// </summary>
        private string GetMotionFileName()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                return openFileDialog.FileName;
            }
            return "";
        }

        private void btnBrowserTransverse_Click(object sender, RoutedEventArgs e)
        {
            this.txtTransverseFile.Text = GetMotionFileName();
        }

        private void btnBrowserVertical_Click(object sender, RoutedEventArgs e)
        {
            this.txtVerticalFile.Text = GetMotionFileName();
        }

        /// <summary>
        /// The direction is stored before validation, so it changes even when invalid input stops
        /// the replot.
        /// </summary>
        private void cboDirection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }
            m_intDirection = this.cboDirection.SelectedIndex;
            if (this.importMotionData.Valid == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            this.updatePlot();
        }

        private void btnViewMotion_Click(object sender, RoutedEventArgs e)
        {
            if (this.importMotionData.Valid == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            this.updatePlot();
        }

        /// <summary>
        /// Checks run in order: field validity, at least one file, then per-file point counts. Only
        /// after all three pass are the results copied and the dialog closed.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.importMotionData.Valid == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if((this.txtLongitudinalFile.Text.Length<=0) && (this.txtTransverseFile.Text.Length<=0) && (this.txtVerticalFile.Text.Length <= 0))
            {
                MessageBox.Show("Please specify a file for at least one direction.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if(!CheckValid())
            {
                return;
            }
            m_strBinName = importMotionData.BinName;
            m_strEarthquakeName = importMotionData.EarthquakeName;
            m_strMotionName = importMotionData.MotionName;
            // Valid has already confirmed these strings parse, so the conversions cannot throw
            // here.
            m_dbTimeStep = Convert.ToDouble(importMotionData.TimeStep);
            m_intNumHeaderLines = Convert.ToInt32(importMotionData.NumHeaderLines);
            m_strMotionFiles[0] = this.txtLongitudinalFile.Text;
            m_strMotionFiles[1] = this.txtTransverseFile.Text;
            m_strMotionFiles[2] = this.txtVerticalFile.Text;
            // Setting DialogResult to true is what tells a ShowDialog caller that the public
            // result fields are filled in.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Every non-empty path must yield at least one token, and all the files given must have
        /// the same count. The first failing check shows a message and returns false; unused
        /// directions keep a count of 0 and are left out of the comparison.
        /// </summary>
        private bool CheckValid()
        {
            int intNumHeader = Convert.ToInt32(importMotionData.NumHeaderLines);
            int numPt1 = 0;
            int numPt2 = 0;
            int numPt3 = 0;
            if (this.txtLongitudinalFile.Text.Length > 0)
            {
                numPt1 = MotionNumPoints(this.txtLongitudinalFile.Text, intNumHeader);
                if (numPt1 <= 0)
                {
                    MessageBox.Show("Empty or invalid file specified for the longitudinal direction.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            if (this.txtTransverseFile.Text.Length > 0)
            {
                numPt2 = MotionNumPoints(this.txtTransverseFile.Text, intNumHeader);
                if (numPt2 <= 0)
                {
                    MessageBox.Show("Empty or invalid file specified for the transverse direction.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            if (this.txtVerticalFile.Text.Length > 0)
            {
                numPt3 = MotionNumPoints(this.txtVerticalFile.Text, intNumHeader);
                if (numPt3 <= 0)
                {
                    MessageBox.Show("Empty or invalid file specified for the vertical direction.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            // The branches test the full triple first and then each pair, so exactly one
            // comparison runs for however many files are present. Counts of 1000, 1000 and 999
            // fail; a single file is never compared with anything.
            if ((numPt1 > 0 && numPt2 > 0 &&numPt3 > 0))
            {
                if ((numPt1 != numPt2) || (numPt2 != numPt3) || (numPt1!=numPt3))
                {
                    MessageBox.Show("The number of points must be identical for the directions specified.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            else if ((numPt1 > 0 && numPt2 > 0 ))
            {
                if (numPt1 != numPt2)
                {
                    MessageBox.Show("The number of points must be identical for the directions specified.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            else if (( numPt3 > 0 && numPt2 > 0))
            {
                if ( (numPt3 != numPt2))
                {
                    MessageBox.Show("The number of points must be identical for the directions specified.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            else if ((numPt1 > 0 && numPt3 > 0))
            {
                if ( (numPt1 != numPt3))
                {
                    MessageBox.Show("The number of points must be identical for the directions specified.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            return true;
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }

    /// <summary>
    /// Backing model for the dialog's bindings. Each setter stores the value and raises
    /// PropertyChanged under the property's name. Numeric settings are kept as strings so the user
    /// can type freely, and Valid decides whether they can be converted.
    /// </summary>
    public class ImportMotionData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strBinName;
        private string m_strEarthquakeName;
        private string m_strMotionName;
        private string m_strTimeStep;
        private string m_strNumHeaderLines;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints2;
        private string m_strXTitle;
        private string m_strYTitle;

        /// <summary>
        /// Raised by every property setter; the WPF bindings and the plot series listen to it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string BinName
        {
            get { return m_strBinName; }
            set { m_strBinName = value; OnPropertyChanged("BinName"); }
        }

        public string EarthquakeName
        {
            get { return m_strEarthquakeName; }
            set { m_strEarthquakeName = value; OnPropertyChanged("EarthquakeName"); }
        }

        public string MotionName
        {
            get { return m_strMotionName; }
            set { m_strMotionName = value; OnPropertyChanged("MotionName"); }
        }

        public string TimeStep
        {
            get { return m_strTimeStep; }
            set { m_strTimeStep = value; OnPropertyChanged("TimeStep"); }
        }

        public string NumHeaderLines
        {
            get { return m_strNumHeaderLines; }
            set { m_strNumHeaderLines = value; OnPropertyChanged("NumHeaderLines"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points
        {
            get { return m_lstPoints; }
            set { m_lstPoints = value; OnPropertyChanged("Points"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points2
        {
            get { return m_lstPoints2; }
            set { m_lstPoints2 = value; OnPropertyChanged("Points2"); }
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

        /// <summary>
        /// True only when all five text fields are non-null, the time step parses as a double, and
        /// the header count parses as an int that is not negative. The time step's sign is not
        /// checked, so "0" or "-0.02" passes. Parsing uses the current culture.
        /// </summary>
        public bool Valid
        {
            get
            {
                int intHeader;
                double dbStep;
                return (m_strBinName != null)
                    && (m_strEarthquakeName != null)
                    && (m_strMotionName != null)
                    && (m_strTimeStep != null)
                    && (m_strNumHeaderLines != null)
                    && double.TryParse(m_strTimeStep, out dbStep)
                    && int.TryParse(m_strNumHeaderLines, out intHeader)
                    && (intHeader >= 0);
            }
        }

        /// <summary>
        /// The handler is copied into a local before the null check, so a listener unsubscribing
        /// between the check and the call cannot cause a null invocation.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
