/*
 * A WPF dialog that edits a box girder cross section. BoxGirderData holds every input as a string,
 * and each geometric setter reruns Compute, which rebuilds the outer outline polygon, up to
 * nineteen cell polygons and the section properties shown in the form. Window_Loaded first sets
 * the unit system and deck unit weight, then copies the current geometry out of bridgeDeck into
 * those strings, so each recalculation already uses the right units. On OK the data must pass both
 * Valid and CheckValid before UItoData writes the geometry back to bridgeDeck and the section
 * properties to bridgeDeckData; Cancel closes without writing. The plot draws Points as the outer
 * boundary and Points2 to Points20 as the cells, and a check box toggles equal axis scaling.
 */
using System;
using System.Collections.Generic;
using DataPoint = OxyPlot.DataPoint;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DormeRex
{
    // Plot data of the box girder cross section (its lines are held by BoxGirderData: Points ... Points20, XTitle, YTitle).
    public class OxyPlotMultiLinesData
    {
    }

    /// <summary>
    /// BoxGirder.xaml 的交互逻辑
    /// </summary>
    public partial class BoxGirder : Window
    {
        /// <summary>
        /// Created in the constructor and set as the DataContext, so the form's fields and the plot
        /// series read from and write to this object.
        /// </summary>
        public BoxGirderData boxGirderData;
        public DormeRexMainWindow dormerex;
        /// <summary>
        /// Must be assigned by the caller before the window loads: Window_Loaded reads its
        /// m_blModelLocked and m_intUnit without a null check.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// The deck whose geometry is loaded in Window_Loaded and overwritten by UItoData on OK; it
        /// must be set before the window loads.
        /// </summary>
        public BridgeDeck bridgeDeck;
        /// <summary>
        /// Supplies UnitWeight at load and receives the five section property strings on OK; it
        /// must be set before the window loads.
        /// </summary>
        public BridgeDeckData bridgeDeckData;

        /// <summary>
        /// Staging copies of the bridgeDeck geometry, filled in Window_Loaded and then turned into
        /// strings on boxGirderData; later edits go to boxGirderData, not back into these fields.
        /// </summary>
        public double m_dbBoxWidth;
        public double m_dbBoxDepth;
        public double m_dbTopSlabThickness;
        public double m_dbBottomSlabThickness;
        public int m_intNumberOfInteriorWebs;
        public double m_dbInteriorWebThickness;
        public double m_dbExteriorWebThickness;
        public double m_dbExteriorWebOffset;
        public double m_dbOverhangWidth;
        public double m_dbOutsideThickness;
        public double m_dbInsideThickness;
        public double m_dbTopFilletWidth;
        public double m_dbTopFilletDepth;
        public double m_dbBottomFilletWidth;
        public double m_dbBottomFilletDepth;

        /// <summary>
        /// The right-hand values are read from bridgeDeck at load, but UItoData sets the deck's
        /// right-hand values equal to the left-hand ones, so the dialog always saves a section that
        /// is symmetric about x = 0.
        /// </summary>
        public double m_dbRightExteriorWebThickness;
        public double m_dbRightExteriorWebOffset;
        public double m_dbRightOverhangWidth;
        public double m_dbRightOutsideThickness;
        public double m_dbRightInsideThickness;

        /// <summary>
        /// The same limit of 18 interior webs that Valid and Compute test with a literal; 18 webs
        /// make 19 cells, which fill Points2 to Points20.
        /// </summary>
        private int maxNumberOfInteriorWebs = 18;

        /// <summary>
        /// Fills boxGirderData with defaults, binds it and styles the plot; the deck objects are
        /// not touched here, so loading the real values waits for Window_Loaded.
        /// </summary>
        public BoxGirder()
        {
            InitializeComponent();

            //布定义表格之初始数据
            boxGirderData = new BoxGirderData();
            // Compute returns early while any geometry string is still null, so these setters only
            // store their text until BottomFilletDepth, the last of them, is set. That call runs
            // Compute once with these defaults, while m_intUnit and m_dbDeckRho are still 0.
            boxGirderData.BoxWidth = "40";
            boxGirderData.BoxDepth = "6";
            boxGirderData.TopSlabThickness = "8";
            boxGirderData.BottomSlabThickness = "6";
            boxGirderData.NumberOfInteriorWebs = "3";
            boxGirderData.InteriorWebThickness = "12";
            boxGirderData.ExteriorWebThickness = "12";
            boxGirderData.ExteriorWebOffset = "0";
            boxGirderData.OverhangWidth = "36";
            boxGirderData.OutsideThickness = "8";
            boxGirderData.InsideThickness = "12";
            boxGirderData.TopFilletWidth = "4";
            boxGirderData.TopFilletDepth = "4";
            boxGirderData.BottomFilletWidth = "0";
            boxGirderData.BottomFilletDepth = "0";
            // These literals overwrite what Compute has just produced, so the window first shows
            // these values until Window_Loaded reloads the geometry and Compute runs again.
            boxGirderData.CrossSectionArea = "68";
            boxGirderData.HoriMomentOfInertia = "356";
            boxGirderData.VertMomentOfInertia = "8379";
            boxGirderData.TorsionConstant = "978";
            boxGirderData.WeightPerUnitLength = "10";

            boxGirderData.OxyPlotData = new OxyPlotMultiLinesData();
            //绑定数据
            this.DataContext = boxGirderData;

            //在图中充满画布
            var ls = new List<OxyPlot.DataPoint> { new OxyPlot.DataPoint(-16.5, -3.4), new OxyPlot.DataPoint(16.5, 2.6) };

            // All twenty series share the one two-point list, so the first layout spans x from
            // -16.5 to 16.5 and y from -3.4 to 2.6. Compute later replaces each property with a
            // list of its own rather than changing this one.
            boxGirderData.Points = ls;
            boxGirderData.Points2 = ls;
            boxGirderData.Points3 = ls;
            boxGirderData.Points4 = ls;
            boxGirderData.Points5 = ls;
            boxGirderData.Points6 = ls;
            boxGirderData.Points7 = ls;
            boxGirderData.Points8 = ls;
            boxGirderData.Points9 = ls;
            boxGirderData.Points10 = ls;
            boxGirderData.Points11 = ls;
            boxGirderData.Points12 = ls;
            boxGirderData.Points13 = ls;
            boxGirderData.Points14 = ls;
            boxGirderData.Points15 = ls;
            boxGirderData.Points16 = ls;
            boxGirderData.Points17 = ls;
            boxGirderData.Points18 = ls;
            boxGirderData.Points19 = ls;
            boxGirderData.Points20 = ls;

            boxGirderData.XTitle = "";
            boxGirderData.YTitle = "";

            // The twenty series are styled alike, red with width 3, so the outline and every cell
            // are drawn the same way.
            int lineW = 3;
            Color lineC = Colors.Red;
            Line1.Color = lineC;
            Line1.Width = lineW;

            Line2.Color = lineC;
            Line2.Width = lineW;

            Line3.Color = lineC;
            Line3.Width = lineW;

            Line4.Color = lineC;
            Line4.Width = lineW;

            Line5.Color = lineC;
            Line5.Width = lineW;

            Line6.Color = lineC;
            Line6.Width = lineW;

            Line7.Color = lineC;
            Line7.Width = lineW;

            Line8.Color = lineC;
            Line8.Width = lineW;

            Line9.Color = lineC;
            Line9.Width = lineW;

            Line10.Color = lineC;
            Line10.Width = lineW;

            Line11.Color = lineC;
            Line11.Width = lineW;

            Line12.Color = lineC;
            Line12.Width = lineW;

            Line13.Color = lineC;
            Line13.Width = lineW;

            Line14.Color = lineC;
            Line14.Width = lineW;

            Line15.Color = lineC;
            Line15.Width = lineW;

            Line16.Color = lineC;
            Line16.Width = lineW;

            Line17.Color = lineC;
            Line17.Width = lineW;

            Line18.Color = lineC;
            Line18.Width = lineW;

            Line19.Color = lineC;
            Line19.Width = lineW;

            Line20.Color = lineC;
            Line20.Width = lineW;

            // Both axes get solid light major gridlines and dotted minor gridlines.
            XAxis.MajorGridlineColor = Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            YAxis.MajorGridlineColor = Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            // Cartesian keeps one unit on x the same length as one unit on y, so the section is
            // drawn undistorted; chkEqualScale_Click switches between this mode and XY.
            oxyModel.PlotType = OxyPlot.PlotType.Cartesian;
        }

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid checks the bound strings for null and requires the web count to be an integer
            // of at most 18; CheckValid checks that each text box parses as a number. If either
            // fails, the warning is shown and the dialog stays open with nothing written to
            // bridgeDeck.
            if (!boxGirderData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //把输入值赋给bridgeDeckData和bridgeDeck

            UItoData();

            // Closes only after UItoData has written the values.
            Close();
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without UItoData leaves bridgeDeck and bridgeDeckData as they were; the
            // edits stay only in boxGirderData.
            Close();
        }

        /// <summary>
        /// Checks the valid.
        /// </summary>
        /// <returns></returns>
        bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtBoxWidth.Text);
            }
            catch(Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtBoxDepth.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtTopSlabThickness.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtBottomSlabThickness.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                // The web count must parse as an Int32, so text such as 3.5 fails here even though
                // the other fields accept decimals; the upper bound of 18 is left to Valid.
                Convert.ToInt32(txtNumberOfInteriorWebs.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtInteriorWebThickness.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtExteriorWebThickness.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtExteriorWebOffset.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtOverhangWidth.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtOutsideThickness.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtInsideThickness.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtTopFilletWidth.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtTopFilletDepth.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtBottomFilletWidth.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtBottomFilletDepth.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                // The five section property boxes are checked as well, because UItoData passes
                // their strings to bridgeDeckData unchanged.
                Convert.ToDouble(txtCrossSectionArea.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtIhori.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtIvert.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtTorsionConstant.Text);
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(txtUnitLengthWeight.Text);
            }
            catch (Exception)
            {
                return false;
            }

            // Reached only when all twenty text boxes parse.
            return true;
        }

        /// <summary>
        /// Converts UI element values to corresponding data
        /// </summary>
        void UItoData()
        {
            //全局参数
            bridgeDeckData.CrossSectionArea = boxGirderData.CrossSectionArea;
            // The section properties are copied as their displayed strings, not as parsed numbers,
            // so bridgeDeckData receives exactly the text shown in the form.
            bridgeDeckData.HoriMomentOfInertia = boxGirderData.HoriMomentOfInertia;
            bridgeDeckData.VertMomentOfInertia = boxGirderData.VertMomentOfInertia;
            bridgeDeckData.TorsionConstant = boxGirderData.TorsionConstant;
            bridgeDeckData.WeightPerUnitLength = boxGirderData.WeightPerUnitLength;


            //中心参数
            bridgeDeck.m_dbBoxWidth = Convert.ToDouble(boxGirderData.BoxWidth);

            bridgeDeck.m_dbBoxDepth = Convert.ToDouble(boxGirderData.BoxDepth);

            bridgeDeck.m_dbTopSlabThickness = Convert.ToDouble(boxGirderData.TopSlabThickness);

            bridgeDeck.m_dbBottomSlabThickness = Convert.ToDouble(boxGirderData.BottomSlabThickness);

            // The count is written as entered, within the at-most-18 bound that Valid enforced.
            bridgeDeck.m_intNumberOfInteriorWebs = Convert.ToInt32(boxGirderData.NumberOfInteriorWebs);

            bridgeDeck.m_dbInteriorWebThickness = Convert.ToDouble(boxGirderData.InteriorWebThickness);

            bridgeDeck.m_dbExteriorWebThickness = Convert.ToDouble(boxGirderData.ExteriorWebThickness);

            bridgeDeck.m_dbExteriorWebOffset = Convert.ToDouble(boxGirderData.ExteriorWebOffset);

            bridgeDeck.m_dbOverhangWidth = Convert.ToDouble(boxGirderData.OverhangWidth);

            bridgeDeck.m_dbOutsideThickness = Convert.ToDouble(boxGirderData.OutsideThickness);

            bridgeDeck.m_dbInsideThickness = Convert.ToDouble(boxGirderData.InsideThickness);

            bridgeDeck.m_dbTopFilletWidth = Convert.ToDouble(boxGirderData.TopFilletWidth);

            bridgeDeck.m_dbTopFilletDepth = Convert.ToDouble(boxGirderData.TopFilletDepth);

            bridgeDeck.m_dbBottomFilletWidth = Convert.ToDouble(boxGirderData.BottomFilletWidth);

            bridgeDeck.m_dbBottomFilletDepth = Convert.ToDouble(boxGirderData.BottomFilletDepth);


            //右侧参数
            bridgeDeck.m_dbRightExteriorWebThickness = bridgeDeck.m_dbExteriorWebThickness;

            // Each right-side value copies the left-side value assigned above, so these lines must
            // come after the left-side assignments. The saved section is therefore mirrored about
            // x = 0, which matches Compute: it builds the right half and reflects it.
            bridgeDeck.m_dbRightExteriorWebOffset = bridgeDeck.m_dbExteriorWebOffset;

            bridgeDeck.m_dbRightOverhangWidth = bridgeDeck.m_dbOverhangWidth;

            bridgeDeck.m_dbRightOutsideThickness = bridgeDeck.m_dbOutsideThickness;

            bridgeDeck.m_dbRightInsideThickness = bridgeDeck.m_dbInsideThickness;
        }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // OK is enabled only while the model is unlocked, so a locked model can be viewed but
            // not changed; Cancel stays available in both cases.
            if (msbDoc.m_blModelLocked == false)
                btnOK.IsEnabled = true;
            else
                btnOK.IsEnabled = false;

            //布定义表格之初始数据
            m_dbBoxWidth = bridgeDeck.m_dbBoxWidth;
            m_dbBoxDepth = bridgeDeck.m_dbBoxDepth;
            m_dbTopSlabThickness = bridgeDeck.m_dbTopSlabThickness;
            m_dbBottomSlabThickness = bridgeDeck.m_dbBottomSlabThickness;
            m_intNumberOfInteriorWebs = bridgeDeck.m_intNumberOfInteriorWebs;
            m_dbInteriorWebThickness = bridgeDeck.m_dbInteriorWebThickness;
            m_dbExteriorWebThickness = bridgeDeck.m_dbExteriorWebThickness;
            m_dbExteriorWebOffset = bridgeDeck.m_dbExteriorWebOffset;
            m_dbOverhangWidth = bridgeDeck.m_dbOverhangWidth;
            m_dbOutsideThickness = bridgeDeck.m_dbOutsideThickness;
            m_dbInsideThickness = bridgeDeck.m_dbInsideThickness;
            m_dbTopFilletWidth = bridgeDeck.m_dbTopFilletWidth;
            m_dbTopFilletDepth = bridgeDeck.m_dbTopFilletDepth;
            m_dbBottomFilletWidth = bridgeDeck.m_dbBottomFilletWidth;
            m_dbBottomFilletDepth = bridgeDeck.m_dbBottomFilletDepth;

            //右端参数
            m_dbRightExteriorWebThickness = bridgeDeck.m_dbRightExteriorWebThickness;
            // Right-side values are loaded as well, although the form edits only one side and
            // UItoData later overwrites the deck's right side from the left side.
            m_dbRightExteriorWebOffset = bridgeDeck.m_dbRightExteriorWebOffset;
            m_dbRightOverhangWidth = bridgeDeck.m_dbRightOverhangWidth;
            m_dbRightOutsideThickness = bridgeDeck.m_dbRightOutsideThickness;
            m_dbRightInsideThickness = bridgeDeck.m_dbRightInsideThickness;

            boxGirderData.m_dbDeckRho = Convert.ToDouble(bridgeDeckData.UnitWeight);

            boxGirderData.m_intUnit = msbDoc.m_intUnit;

            // Each assignment reruns Compute with the new value while the other fields still hold
            // constructor defaults or values loaded just before. Only the last one,
            // BottomFilletDepth, computes from the full loaded geometry, and its results replace
            // the constructor's literal section properties and placeholder lines. ToString uses
            // the current culture, the same culture as the TryParse calls in Compute.
            boxGirderData.BoxWidth = m_dbBoxWidth.ToString();
            boxGirderData.BoxDepth = m_dbBoxDepth.ToString();
            boxGirderData.TopSlabThickness = m_dbTopSlabThickness.ToString();
            boxGirderData.BottomSlabThickness = m_dbBottomSlabThickness.ToString();
            boxGirderData.NumberOfInteriorWebs = m_intNumberOfInteriorWebs.ToString();
            boxGirderData.InteriorWebThickness = m_dbInteriorWebThickness.ToString();
            boxGirderData.ExteriorWebThickness = m_dbExteriorWebThickness.ToString();
            boxGirderData.ExteriorWebOffset = m_dbExteriorWebOffset.ToString();
            boxGirderData.OverhangWidth = m_dbOverhangWidth.ToString();
            boxGirderData.OutsideThickness = m_dbOutsideThickness.ToString();
            boxGirderData.InsideThickness = m_dbInsideThickness.ToString();
            boxGirderData.TopFilletWidth = m_dbTopFilletWidth.ToString();
            boxGirderData.TopFilletDepth = m_dbTopFilletDepth.ToString();
            boxGirderData.BottomFilletWidth = m_dbBottomFilletWidth.ToString();
            boxGirderData.BottomFilletDepth = m_dbBottomFilletDepth.ToString();

            // s1 is the area unit, s2 the unit for both inertias and the torsion constant, and s3
            // the weight-per-length unit.
            String s1 = "";
            String s2 = "";
            String s3 = "";
            String sL = "";//长度
            String sS = "";//更短的长度


            // Unit 0 shows metres throughout. Unit 1 shows feet for the overall width and depth
            // but inches for thicknesses, fillet sizes, offset and overhang, which matches Compute
            // dividing only those values by 12. Any other unit value leaves every label empty.
            if (msbDoc.m_intUnit == 0)
            {
                s1 = "[m2]";
                s2 = "[m4]";
                s3 = "[kN/m]";
                sL = "[m]";
                sS = "[m]";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                s1 = "[ft2]";
                s2 = "[ft4]";
                s3 = "[kip/ft]";
                sL = "[ft]";
                sS = "[in]";
            }


            lblBoxWidthUnit.Content = sL;
            lblBoxDepthUnit.Content = sL;
            lblTopSlabThicknessUnit.Content = sS;
            lblBottomSlabThicknessUnit.Content = sS;
            lblInteriorWebThicknessUnit.Content = sS;
            lblExteriorWebThicknessUnit.Content = sS;
            lblExteriorWebOffsetUnit.Content = sS;
            lblOverhangWidthUnit.Content = sS;
            lblOutsideThicknessUnit.Content = sS;
            lblInsideThicknessUnit.Content = sS;
            lblTopFilletWidthUnit.Content = sS;
            lblTopFilletDepthUnit.Content = sS;
            lblBottomFilletWidthUnit.Content = sS;
            lblBottomFilletDepthUnit.Content = sS;
            lblCrossSectionAreaUnit.Content = s1;
            lblIhoriUnit.Content = s2;
            lblIvertUnit.Content = s2;
            lblTorsionConstantUnit.Content = s2;
            lblUnitLengthWeightUnit.Content = s3;
            // lblCGSuperUnit takes the same unit as the width and depth.
            lblCGSuperUnit.Content = sL;
        }

        /// <summary>
        /// Handles the SizeChanged event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resetting both axes drops any zoom or pan, so the ranges are recomputed from the
            // data; InvalidatePlot(true) also refreshes the series data before redrawing.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();

            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Handles the Click event of the chkEqualScale control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void chkEqualScale_Click(object sender, RoutedEventArgs e)
        {
            // Cartesian forces equal scale on both axes, so the section keeps its true
            // proportions; XY lets each axis stretch to fill the plot. IsChecked is a nullable
            // bool, so an indeterminate state counts as unchecked. The axes are then reset so the
            // new mode applies to a fresh range.
            if (chkEqualScale.IsChecked == true)
            {
                oxyModel.PlotType = OxyPlot.PlotType.Cartesian;
            }
            else
            {
                oxyModel.PlotType = OxyPlot.PlotType.XY;
            }

            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();

            oxyModel.InvalidatePlot(true);
        }
    }

    /// <summary>
    /// Only the setters of the fifteen geometry inputs rerun Compute. The outputs (section
    /// properties, Points lists, titles) just raise PropertyChanged, so Compute can assign them
    /// without calling itself again.
    /// </summary>
    public class BoxGirderData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strBoxWidth;
        private string m_strBoxDepth;
        private string m_strTopSlabThickness;
        private string m_strBottomSlabThickness;
        private string m_strNumberOfInteriorWebs;
        private string m_strInteriorWebThickness;
        private string m_strExteriorWebThickness;
        private string m_strExteriorWebOffset;
        private string m_strOverhangWidth;
        private string m_strOutsideThickness;
        private string m_strInsideThickness;
        private string m_strTopFilletWidth;
        private string m_strTopFilletDepth;
        private string m_strBottomFilletWidth;
        private string m_strBottomFilletDepth;
        private string m_strCrossSectionArea;
        private string m_strHoriMomentOfInertia;
        private string m_strVertMomentOfInertia;
        private string m_strTorsionConstant;
        private string m_strWeightPerUnitLength;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints2;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints3;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints4;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints5;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints6;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints7;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints8;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints9;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints10;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints11;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints12;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints13;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints14;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints15;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints16;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints17;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints18;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints19;
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints20;
        private OxyPlotMultiLinesData m_OxyPlotData;
        private string m_strXTitle;
        private string m_strYTitle;
        /// <summary>
        /// Deck unit weight that Compute uses for WeightPerUnitLength; it is 0 until Window_Loaded
        /// sets it. As a plain field it raises no notification, and changing it alone does not
        /// rerun Compute.
        /// </summary>
        public double m_dbDeckRho;
        /// <summary>
        /// 0 selects SI units and 1 US units; Compute reads it for the factor f and for the weight
        /// divisor.
        /// </summary>
        public int m_intUnit;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string BoxWidth
        {
            get { return m_strBoxWidth; }
            // Stores the text, notifies the view and then recomputes; Compute silently keeps the
            // old outputs if this text does not parse.
            set { m_strBoxWidth = value; OnPropertyChanged("BoxWidth"); Compute(); }
        }

        public string BoxDepth
        {
            get { return m_strBoxDepth; }
            set { m_strBoxDepth = value; OnPropertyChanged("BoxDepth"); Compute(); }
        }

        public string TopSlabThickness
        {
            get { return m_strTopSlabThickness; }
            set { m_strTopSlabThickness = value; OnPropertyChanged("TopSlabThickness"); Compute(); }
        }

        public string BottomSlabThickness
        {
            get { return m_strBottomSlabThickness; }
            set { m_strBottomSlabThickness = value; OnPropertyChanged("BottomSlabThickness"); Compute(); }
        }

        public string NumberOfInteriorWebs
        {
            get { return m_strNumberOfInteriorWebs; }
            set { m_strNumberOfInteriorWebs = value; OnPropertyChanged("NumberOfInteriorWebs"); Compute(); }
        }

        public string InteriorWebThickness
        {
            get { return m_strInteriorWebThickness; }
            set { m_strInteriorWebThickness = value; OnPropertyChanged("InteriorWebThickness"); Compute(); }
        }

        public string ExteriorWebThickness
        {
            get { return m_strExteriorWebThickness; }
            set { m_strExteriorWebThickness = value; OnPropertyChanged("ExteriorWebThickness"); Compute(); }
        }

        public string ExteriorWebOffset
        {
            get { return m_strExteriorWebOffset; }
            set { m_strExteriorWebOffset = value; OnPropertyChanged("ExteriorWebOffset"); Compute(); }
        }

        public string OverhangWidth
        {
            get { return m_strOverhangWidth; }
            set { m_strOverhangWidth = value; OnPropertyChanged("OverhangWidth"); Compute(); }
        }

        public string OutsideThickness
        {
            get { return m_strOutsideThickness; }
            set { m_strOutsideThickness = value; OnPropertyChanged("OutsideThickness"); Compute(); }
        }

        public string InsideThickness
        {
            get { return m_strInsideThickness; }
            set { m_strInsideThickness = value; OnPropertyChanged("InsideThickness"); Compute(); }
        }

        public string TopFilletWidth
        {
            get { return m_strTopFilletWidth; }
            set { m_strTopFilletWidth = value; OnPropertyChanged("TopFilletWidth"); Compute(); }
        }

        public string TopFilletDepth
        {
            get { return m_strTopFilletDepth; }
            set { m_strTopFilletDepth = value; OnPropertyChanged("TopFilletDepth"); Compute(); }
        }

        public string BottomFilletWidth
        {
            get { return m_strBottomFilletWidth; }
            set { m_strBottomFilletWidth = value; OnPropertyChanged("BottomFilletWidth"); Compute(); }
        }

        public string BottomFilletDepth
        {
            get { return m_strBottomFilletDepth; }
            set { m_strBottomFilletDepth = value; OnPropertyChanged("BottomFilletDepth"); Compute(); }
        }

        /// <summary>
        /// There is no Compute call here: Compute itself sets this value, and a value typed by the
        /// user is kept only until the next geometry change overwrites it.
        /// </summary>
        public string CrossSectionArea
        {
            get { return m_strCrossSectionArea; }
            set { m_strCrossSectionArea = value; OnPropertyChanged("CrossSectionArea"); }
        }

        public string HoriMomentOfInertia
        {
            get { return m_strHoriMomentOfInertia; }
            set { m_strHoriMomentOfInertia = value; OnPropertyChanged("HoriMomentOfInertia"); }
        }

        public string VertMomentOfInertia
        {
            get { return m_strVertMomentOfInertia; }
            set { m_strVertMomentOfInertia = value; OnPropertyChanged("VertMomentOfInertia"); }
        }

        public string TorsionConstant
        {
            get { return m_strTorsionConstant; }
            set { m_strTorsionConstant = value; OnPropertyChanged("TorsionConstant"); }
        }

        public string WeightPerUnitLength
        {
            get { return m_strWeightPerUnitLength; }
            set { m_strWeightPerUnitLength = value; OnPropertyChanged("WeightPerUnitLength"); }
        }

        /// <summary>
        /// Outer boundary polygon, closed by repeating its first point.
        /// </summary>
        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points
        {
            get { return m_lstPoints; }
            set { m_lstPoints = value; OnPropertyChanged("Points"); }
        }

        /// <summary>
        /// Points2 to Points20 each hold one cell, from left to right; cells beyond the web count
        /// get an empty list.
        /// </summary>
        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points2
        {
            get { return m_lstPoints2; }
            set { m_lstPoints2 = value; OnPropertyChanged("Points2"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points3
        {
            get { return m_lstPoints3; }
            set { m_lstPoints3 = value; OnPropertyChanged("Points3"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points4
        {
            get { return m_lstPoints4; }
            set { m_lstPoints4 = value; OnPropertyChanged("Points4"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points5
        {
            get { return m_lstPoints5; }
            set { m_lstPoints5 = value; OnPropertyChanged("Points5"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points6
        {
            get { return m_lstPoints6; }
            set { m_lstPoints6 = value; OnPropertyChanged("Points6"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points7
        {
            get { return m_lstPoints7; }
            set { m_lstPoints7 = value; OnPropertyChanged("Points7"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points8
        {
            get { return m_lstPoints8; }
            set { m_lstPoints8 = value; OnPropertyChanged("Points8"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points9
        {
            get { return m_lstPoints9; }
            set { m_lstPoints9 = value; OnPropertyChanged("Points9"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points10
        {
            get { return m_lstPoints10; }
            set { m_lstPoints10 = value; OnPropertyChanged("Points10"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points11
        {
            get { return m_lstPoints11; }
            set { m_lstPoints11 = value; OnPropertyChanged("Points11"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points12
        {
            get { return m_lstPoints12; }
            set { m_lstPoints12 = value; OnPropertyChanged("Points12"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points13
        {
            get { return m_lstPoints13; }
            set { m_lstPoints13 = value; OnPropertyChanged("Points13"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points14
        {
            get { return m_lstPoints14; }
            set { m_lstPoints14 = value; OnPropertyChanged("Points14"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points15
        {
            get { return m_lstPoints15; }
            set { m_lstPoints15 = value; OnPropertyChanged("Points15"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points16
        {
            get { return m_lstPoints16; }
            set { m_lstPoints16 = value; OnPropertyChanged("Points16"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points17
        {
            get { return m_lstPoints17; }
            set { m_lstPoints17 = value; OnPropertyChanged("Points17"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points18
        {
            get { return m_lstPoints18; }
            set { m_lstPoints18 = value; OnPropertyChanged("Points18"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points19
        {
            get { return m_lstPoints19; }
            set { m_lstPoints19 = value; OnPropertyChanged("Points19"); }
        }

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points20
        {
            get { return m_lstPoints20; }
            set { m_lstPoints20 = value; OnPropertyChanged("Points20"); }
        }

        public OxyPlotMultiLinesData OxyPlotData
        {
            get { return m_OxyPlotData; }
            set { m_OxyPlotData = value; OnPropertyChanged("OxyPlotData"); }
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
        /// Only the web count is checked for numeric form: it must parse as an int and be at most
        /// 18, and because TryParse fails on null, a null count is invalid as well. The other
        /// fields are only checked for null, and their numeric checking is left to CheckValid.
        /// </summary>
        public bool Valid
        {
            get
            {
                int i;
                return (m_strBoxWidth != null)
                    && (m_strBoxDepth != null)
                    && (m_strTopSlabThickness != null)
                    && (m_strBottomSlabThickness != null)
                    && int.TryParse(m_strNumberOfInteriorWebs, out i) && i <= 18
                    && (m_strInteriorWebThickness != null)
                    && (m_strExteriorWebThickness != null)
                    && (m_strExteriorWebOffset != null)
                    && (m_strOverhangWidth != null)
                    && (m_strOutsideThickness != null)
                    && (m_strInsideThickness != null)
                    && (m_strTopFilletWidth != null)
                    && (m_strTopFilletDepth != null)
                    && (m_strBottomFilletWidth != null)
                    && (m_strBottomFilletDepth != null)
                    && (m_strCrossSectionArea != null)
                    && (m_strHoriMomentOfInertia != null)
                    && (m_strVertMomentOfInertia != null)
                    && (m_strTorsionConstant != null)
                    && (m_strWeightPerUnitLength != null);
            }
        }

        // outline of the box girder (Points) and of its cells (Points2 ...), and its section properties
        private void Compute()
        {
            // The fourteen numeric inputs in a fixed order. Each v[k] matches strIn[k], so the
            // meaning of v[0] (width), v[1] (depth) and the rest below depends on this order.
            string[] strIn = { m_strBoxWidth, m_strBoxDepth, m_strTopSlabThickness, m_strBottomSlabThickness, m_strInteriorWebThickness,
                m_strExteriorWebThickness, m_strExteriorWebOffset, m_strOverhangWidth, m_strOutsideThickness, m_strInsideThickness,
                m_strTopFilletWidth, m_strTopFilletDepth, m_strBottomFilletWidth, m_strBottomFilletDepth };
            double[] v = new double[strIn.Length];
            int n;
            for (int k = 0; k < strIn.Length; k++)
            {
                // Any null or unparsable string stops the computation, leaving Points and the
                // section properties as they were last set; this is why the constructor's
                // step-by-step setup does no harm.
                if (!double.TryParse(strIn[k], out v[k])) return;
            }
            // A web count outside 0 to 18, or a width or depth that is not positive, also stops
            // the computation; D must not be zero because xo divides by it. Thicknesses are not
            // range-checked here.
            if (!int.TryParse(m_strNumberOfInteriorWebs, out n) || n < 0 || n > 18 || v[0] <= 0 || v[1] <= 0) return;

            // Only W and D stay unscaled. Every other length, including overhang width, web offset
            // and fillet sizes, is multiplied by f, so for unit 1 an entry of 8 becomes 8/12 ≈
            // 0.667 ft while a width of 40 stays 40 ft.
            double f = (m_intUnit == 0) ? 1.0 : 1.0 / 12.0;   // widths and depth in m or ft, thicknesses in m or in
            double W = v[0], D = v[1], ts = v[2] * f, bs = v[3] * f, twi = v[4] * f, twe = v[5] * f, off = v[6] * f, oh = v[7] * f;
            double to = v[8] * f, ti = v[9] * f, tfw = v[10] * f, tfd = v[11] * f, bfw = v[12] * f, bfd = v[13] * f;

            // outer face of the right exterior web at height y (soffit y = 0, deck top y = D)
            Func<double, double> xo = y => W / 2 - oh - off * (D - y) / D;
            // xo runs linearly from W/2 - oh at the deck top to W/2 - oh - off at the soffit; with
            // W = 40, oh = 3, off = 1 and D = 6 it gives 17 at y = 6, 16.5 at y = 3 and 16 at y =
            // 0. The polygon goes clockwise from the top left: across the deck, down the right tip
            // by to, in to the web at depth ti, down the sloped web, across the soffit, then
            // mirrored up the left side.
            List<DataPoint> outer = new List<DataPoint> { new DataPoint(-W / 2, D), new DataPoint(W / 2, D), new DataPoint(W / 2, D - to),
                new DataPoint(xo(D - ti), D - ti), new DataPoint(xo(0), 0), new DataPoint(-xo(0), 0), new DataPoint(-xo(D - ti), D - ti),
                new DataPoint(-W / 2, D - to), new DataPoint(-W / 2, D) };
            // sum collects the area, ∫y, ∫x, ∫y² and ∫x², all taken about an origin at mid-width
            // on the soffit.
            double[] sum = new double[5];
            // A sign of +1 adds the solid outline; the cells are then subtracted with -1.
            Integrate(outer, sum, 1);

            // cells between the webs, interior webs evenly spaced between the exterior web centrelines
            List<IList<DataPoint>> cells = new List<IList<DataPoint>>();
            // c is the x of the exterior web centreline at mid-depth, taken at D/2 because a
            // nonzero offset slopes the web. yb and yt are the top of the bottom slab and the
            // underside of the top slab, which are the cell's vertical limits.
            double c = xo(D / 2) - twe / 2, yb = bs, yt = D - ts;
            for (int j = 0; j <= n; j++)
            {
                // jj is a copy of j for the two lambdas, which are called within this same
                // iteration.
                int jj = j;
                // The left edge of cell 0 is the inner face of the left exterior web and follows
                // its slope. Every other cell starts twi/2 right of an interior web centreline,
                // and these centrelines are spaced 2c/(n+1) apart starting from -c. Example with n
                // = 3 and c = 16: the spacing is 8, the centrelines sit at -8, 0 and 8, and cell 1
                // spans -8 + twi/2 to 0 - twi/2. With n = 0 the single cell runs between both
                // exterior webs.
                Func<double, double> xl = y => (jj == 0) ? twe - xo(y) : -c + jj * 2 * c / (n + 1) + twi / 2;
                Func<double, double> xr = y => (jj == n) ? xo(y) - twe : -c + (jj + 1) * 2 * c / (n + 1) - twi / 2;
                // The cell runs clockwise from the bottom of its left side: up the left face to
                // the top fillet, diagonally tfw across and tfd up to the slab underside, across,
                // down the right side through the mirrored top fillet, then along the bottom
                // fillets of width bfw and depth bfd. With zero fillets, neighbouring points
                // coincide and add nothing to the integrals.
                List<DataPoint> cell = new List<DataPoint> { new DataPoint(xl(yb + bfd), yb + bfd), new DataPoint(xl(yt - tfd), yt - tfd),
                    new DataPoint(xl(yt) + tfw, yt), new DataPoint(xr(yt) - tfw, yt), new DataPoint(xr(yt - tfd), yt - tfd),
                    new DataPoint(xr(yb + bfd), yb + bfd), new DataPoint(xr(yb) - bfw, yb), new DataPoint(xl(yb) + bfw, yb),
                    new DataPoint(xl(yb + bfd), yb + bfd) };
                // Subtracting each void leaves only the concrete section in sum.
                Integrate(cell, sum, -1);
                cells.Add(cell);
            }

            // Because the outline and the set of cells are symmetric about x = 0, xc comes out at
            // zero up to rounding; yc is the centroid height above the soffit.
            double area = sum[0], yc = sum[1] / area, xc = sum[2] / area;
            // torsion: Bredt's single cell on the mid-lines of the slabs and exterior webs
            double bt = 2 * (xo(D - ts / 2) - twe / 2), bb = 2 * (xo(bs / 2) - twe / 2), hm = D - ts / 2 - bs / 2;
            // bt and bb are the distances between the exterior web centrelines at the mid-planes
            // of the top and bottom slabs, and hm is the height between those mid-planes, so a0 is
            // the trapezoid enclosed by those mid-lines. For example, bt = 30, bb = 28 and hm = 5
            // give a0 = 29 · 5 = 145.
            double a0 = (bt + bb) / 2 * hm;
            // J is 4·a0² divided by the sum of length over thickness around the mid-line loop: top
            // slab, bottom slab and two sloped webs, each sqrt(hm² + ((bt - bb)/2)²) long.
            // Interior webs and overhangs do not enter this value. Continuing with ts = bs = 0.25
            // and twe = 0.5: 120 + 112 = 232, each web ≈ 5.099, so 2·5.099/0.5 ≈ 20.4, giving J ≈
            // 84100/252.4 ≈ 333.
            double jt = 4 * a0 * a0 / (bt / ts + bb / bs + 2 * Math.Sqrt(hm * hm + (bt - bb) * (bt - bb) / 4) / twe);

            // g5 keeps five significant digits, so 68.12345 becomes 68.123; these strings go into
            // properties that do not call Compute.
            CrossSectionArea = string.Format("{0:g5}", area);
            // Parallel-axis shift: the moment about the soffit line minus A·yc² gives the moment
            // about the horizontal centroidal axis; the next line does the same about the vertical
            // axis using xc.
            HoriMomentOfInertia = string.Format("{0:g5}", sum[3] - area * yc * yc);
            VertMomentOfInertia = string.Format("{0:g5}", sum[4] - area * xc * xc);
            TorsionConstant = string.Format("{0:g5}", jt);
            // unit weight in kN/m3 (SI) or pcf (US): weight in kN/m or kip/ft
            WeightPerUnitLength = string.Format("{0:g5}", area * m_dbDeckRho / (m_intUnit == 0 ? 1.0 : 1000.0));

            // Assigning new lists raises PropertyChanged for every series, so the plot redraws the
            // outline and all cells. Series past the last cell receive empty lists, which clears
            // whatever they showed before, including the constructor's placeholder line.
            Points = outer;
            Points2 = Cell(cells, 0);
            Points3 = Cell(cells, 1);
            Points4 = Cell(cells, 2);
            Points5 = Cell(cells, 3);
            Points6 = Cell(cells, 4);
            Points7 = Cell(cells, 5);
            Points8 = Cell(cells, 6);
            Points9 = Cell(cells, 7);
            Points10 = Cell(cells, 8);
            Points11 = Cell(cells, 9);
            Points12 = Cell(cells, 10);
            Points13 = Cell(cells, 11);
            Points14 = Cell(cells, 12);
            Points15 = Cell(cells, 13);
            Points16 = Cell(cells, 14);
            Points17 = Cell(cells, 15);
            Points18 = Cell(cells, 16);
            Points19 = Cell(cells, 17);
            Points20 = Cell(cells, 18);
        }

        /// <summary>
        /// Returns cell k, or an empty list when the web count gives fewer than k + 1 cells; for
        /// example, n = 3 gives four cells, so every k from 4 upward yields an empty list.
        /// </summary>
        private static IList<DataPoint> Cell(List<IList<DataPoint>> cells, int k)
        {
            return (k < cells.Count) ? cells[k] : new List<DataPoint>();
        }

        // adds sign * (A, integral of y, of x, of y2, of x2) of the closed polygon p to sum
        private static void Integrate(IList<DataPoint> p, double[] sum, double sign)
        {
            // Uses Green's theorem edge by edge: cr is twice the signed area of the triangle from
            // the origin to the edge, and the other terms are that triangle's exact integrals, so
            // summing all edges gives the polygon's exact moments. The list must repeat its first
            // point at the end, because the loop stops at Count - 1 and never joins the last point
            // to the first.
            double[] s = new double[5];
            for (int k = 0; k < p.Count - 1; k++)
            {
                double x0 = p[k].X, y0 = p[k].Y, x1 = p[k + 1].X, y1 = p[k + 1].Y;
                double cr = x0 * y1 - x1 * y0;
                // Check with the unit square (0,0),(1,0),(1,1),(0,1),(0,0): only edges (1,0)-(1,1)
                // and (1,1)-(0,1) have cr = 1. That gives s[0] = 1, s[1] = 1/6 + 2/6 = 0.5 and
                // s[3] = 1/12 + 3/12 = 1/3, which are the area, ∫y and ∫y² of that square.
                s[0] += cr / 2;
                s[1] += (y0 + y1) * cr / 6;
                s[2] += (x0 + x1) * cr / 6;
                s[3] += (y0 * y0 + y0 * y1 + y1 * y1) * cr / 12;
                s[4] += (x0 * x0 + x0 * x1 + x1 * x1) * cr / 12;
            }
            for (int k = 0; k < 5; k++)
            {
                // Multiplying by the sign of the area makes the orientation irrelevant. A
                // clockwise list, like those Compute builds, gives negative raw values that are
                // flipped here, so only the sign argument decides between adding and subtracting.
                // A degenerate polygon with zero area contributes nothing.
                sum[k] += sign * Math.Sign(s[0]) * s[k];
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first means that a subscriber removed between the null check and
            // the call cannot lead to calling null.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
