using System;
using System.Collections.Generic;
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
        public BoxGirderData boxGirderData;
        public DormeRexMainWindow dormerex;
        public DormeRexDoc msbDoc;
        public BridgeDeck bridgeDeck;
        public BridgeDeckData bridgeDeckData;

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

        public double m_dbRightExteriorWebThickness;
        public double m_dbRightExteriorWebOffset;
        public double m_dbRightOverhangWidth;
        public double m_dbRightOutsideThickness;
        public double m_dbRightInsideThickness;

        private int maxNumberOfInteriorWebs = 18;

        public BoxGirder()
        {
            InitializeComponent();

            //布定义表格之初始数据
            boxGirderData = new BoxGirderData();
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

            XAxis.MajorGridlineColor = Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            YAxis.MajorGridlineColor = Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            oxyModel.PlotType = OxyPlot.PlotType.Cartesian;
        }

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!boxGirderData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //把输入值赋给bridgeDeckData和bridgeDeck

            UItoData();

            Close();
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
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

            return true;
        }

        /// <summary>
        /// Converts UI element values to corresponding data
        /// </summary>
        void UItoData()
        {
            //全局参数
            bridgeDeckData.CrossSectionArea = boxGirderData.CrossSectionArea;
            bridgeDeckData.HoriMomentOfInertia = boxGirderData.HoriMomentOfInertia;
            bridgeDeckData.VertMomentOfInertia = boxGirderData.VertMomentOfInertia;
            bridgeDeckData.TorsionConstant = boxGirderData.TorsionConstant;
            bridgeDeckData.WeightPerUnitLength = boxGirderData.WeightPerUnitLength;


            //中心参数
            bridgeDeck.m_dbBoxWidth = Convert.ToDouble(boxGirderData.BoxWidth);

            bridgeDeck.m_dbBoxDepth = Convert.ToDouble(boxGirderData.BoxDepth);

            bridgeDeck.m_dbTopSlabThickness = Convert.ToDouble(boxGirderData.TopSlabThickness);

            bridgeDeck.m_dbBottomSlabThickness = Convert.ToDouble(boxGirderData.BottomSlabThickness);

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
            bridgeDeck.m_dbRightExteriorWebThickness = m_dbExteriorWebThickness;

            bridgeDeck.m_dbRightExteriorWebOffset = m_dbExteriorWebOffset;

            bridgeDeck.m_dbRightOverhangWidth = m_dbOverhangWidth;

            bridgeDeck.m_dbRightOutsideThickness = m_dbOutsideThickness;

            bridgeDeck.m_dbRightInsideThickness = m_dbInsideThickness;
        }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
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
            m_dbRightExteriorWebOffset = bridgeDeck.m_dbRightExteriorWebOffset;
            m_dbRightOverhangWidth = bridgeDeck.m_dbRightOverhangWidth;
            m_dbRightOutsideThickness = bridgeDeck.m_dbRightOutsideThickness;
            m_dbRightInsideThickness = bridgeDeck.m_dbRightInsideThickness;

            boxGirderData.m_dbDeckRho = Convert.ToDouble(bridgeDeckData.UnitWeight);

            boxGirderData.m_intUnit = msbDoc.m_intUnit;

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

            String s1 = "";
            String s2 = "";
            String s3 = "";
            String sL = "";//长度
            String sS = "";//更短的长度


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
            lblCGSuperUnit.Content = sL;
        }

        /// <summary>
        /// Handles the SizeChanged event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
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
}
