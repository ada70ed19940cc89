using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Media3D;
using Microsoft.Win32;
using DormeRex;

namespace DormeRex
{
    public partial class PileFoundations : Window
    {
        private readonly PileFoundationsData pileFoundationsData;

        public List<PILEFOUNDATION> m_lstPileFoundation { get; set; }

        public BridgeFoundation bridgeFoundation;
        public bool m_blIsModified;
        private bool m_blLoaded;

        public double[] m_dbMultiSpanAbutmentWallHeight;
        public double[] m_dbMultiSpanPileDiameter;
        public double[] m_dbMultiSpanPileYoungsModulus;
        public double[] m_dbMultiSpanSpacingX;
        public double[] m_dbMultiSpanSpacingY;
        public int m_intMultiSpanGlobalPileFoundationBentNo;
        public int[] m_intMultiSpanNoPileFoundations;
        public int[] m_intMultiSpanNumOfPilesX;
        public int[] m_intMultiSpanNumOfPilesY;
        private int m_intPreviousBentIndex;

        public DormeRexDoc msbDoc;

        public PileFoundations()
        {
            InitializeComponent();

            m_intPreviousBentIndex = 0;

            pileFoundationsData = new PileFoundationsData();
            pileFoundationsData.PilecapDimension1 = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapDimension2 = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapDepth = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapSteelReinforcement = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapVolume = String.Format("{0:g}", 1);
            pileFoundationsData.PileDiameter = String.Format("{0:g}", 1);
            pileFoundationsData.PileThickness = String.Format("{0:g}", 1);
            pileFoundationsData.Pilefye = String.Format("{0:g}", 1);
            pileFoundationsData.PileSpacing = String.Format("{0:g}", 1);
            pileFoundationsData.PileLength = String.Format("{0:g}", 1);
            pileFoundationsData.NumberOfPiles = String.Format("{0:d}", 1);
            pileFoundationsData.EnlargedPilecapDimension1 = String.Format("{0:g}", 1);
            pileFoundationsData.EnlargedPilecapDimension2 = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapEmbedmentDepth = String.Format("{0:g}", 1);
            pileFoundationsData.SteelWeightEstimateFooting = String.Format("{0:g}", 1);
            pileFoundationsData.IsPipePile = true;
            pileFoundationsData.AxialForce = String.Format("{0:g}", 1);
            pileFoundationsData.YoungsModulus = String.Format("{0:g}", 1);
            pileFoundationsData.MomentOfInertia = String.Format("{0:g}", 1);
            pileFoundationsData.CriticalLiquefactionLayerThickness = String.Format("{0:g}", 1);
            pileFoundationsData.AreaOfLongitudinalReinforcingSteel = String.Format("{0:g}", 1);
            pileFoundationsData.Valid = true;

            m_lstPileFoundation = new List<PILEFOUNDATION>();

            this.DataContext = pileFoundationsData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!pileFoundationsData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            UItoData();

            m_blIsModified = true;

            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtPilecapDimension1.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapDimension2.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapDepth.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapSteelReinforcement.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapVolume.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPileDiameter.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPileThickness.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilefye.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPileSpacing.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPileLength.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(txtNumberOfPiles.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtEnlargedPilecapDimension1.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtEnlargedPilecapDimension2.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapEmbedmentDepth.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtSteelWeightEstimateFooting.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtAxialForce.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtYoungsModulus.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtMomentOfInertia.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtCriticalLiquefactionLayerThickness.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtAreaOfLongitudinalReinforcingSteel.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        void UItoData()
        {
            storeBent(lbxBentNumber.SelectedIndex);

            bridgeFoundation.m_lstPileFoundation = m_lstPileFoundation;
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = !(msbDoc.m_blModelLocked);

            chkUseThisPileFoundationsForAllBents.Visibility = Visibility.Hidden;
            chkUseThisPileFoundationsForAllBents.Visibility = Visibility.Collapsed;

            m_lstPileFoundation.Clear();
            for (int i = 0; i < bridgeFoundation.m_lstPileFoundation.Count; i++)
            {
                m_lstPileFoundation.Add(new PILEFOUNDATION
                {
                    PilecapDimension1 = bridgeFoundation.m_lstPileFoundation[i].PilecapDimension1,
                    PilecapDimension2 = bridgeFoundation.m_lstPileFoundation[i].PilecapDimension2,
                    PilecapDepth = bridgeFoundation.m_lstPileFoundation[i].PilecapDepth,
                    PilecapSteelReinforcement = bridgeFoundation.m_lstPileFoundation[i].PilecapSteelReinforcement,
                    PilecapVolume = bridgeFoundation.m_lstPileFoundation[i].PilecapVolume,
                    PileDiameter = bridgeFoundation.m_lstPileFoundation[i].PileDiameter,
                    PileThickness = bridgeFoundation.m_lstPileFoundation[i].PileThickness,
                    Pilefye = bridgeFoundation.m_lstPileFoundation[i].Pilefye,
                    PileSpacing = bridgeFoundation.m_lstPileFoundation[i].PileSpacing,
                    PileLength = bridgeFoundation.m_lstPileFoundation[i].PileLength,
                    NumberOfPiles = bridgeFoundation.m_lstPileFoundation[i].NumberOfPiles,
                    EnlargedPilecapDimension1 = bridgeFoundation.m_lstPileFoundation[i].EnlargedPilecapDimension1,
                    EnlargedPilecapDimension2 = bridgeFoundation.m_lstPileFoundation[i].EnlargedPilecapDimension2,
                    PilecapEmbedmentDepth = bridgeFoundation.m_lstPileFoundation[i].PilecapEmbedmentDepth,
                    SteelWeightEstimateFooting = bridgeFoundation.m_lstPileFoundation[i].SteelWeightEstimateFooting,
                    IsPipePile = bridgeFoundation.m_lstPileFoundation[i].IsPipePile,
                    AxialForce = bridgeFoundation.m_lstPileFoundation[i].AxialForce,
                    YoungsModulus = bridgeFoundation.m_lstPileFoundation[i].YoungsModulus,
                    MomentOfInertia = bridgeFoundation.m_lstPileFoundation[i].MomentOfInertia,
                    CriticalLiquefactionLayerThickness = bridgeFoundation.m_lstPileFoundation[i].CriticalLiquefactionLayerThickness,
                    AreaOfLongitudinalReinforcingSteel = bridgeFoundation.m_lstPileFoundation[i].AreaOfLongitudinalReinforcingSteel,
                });
            }

            lbxBentNumber.Items.Clear();
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
                if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                    lbxBentNumber.Items.Add(string.Format("Abutment {0}", i + 1));
                else
                    lbxBentNumber.Items.Add(string.Format("Bent {0}", i + 1));
            lbxBentNumber.SelectedIndex = 0;

            m_intPreviousBentIndex = 0;

            int intIndex = lbxBentNumber.SelectedIndex;
            showBent(intIndex);
            m_blLoaded = true;
        }

        private void showBent(int i)
        {
            pileFoundationsData.PilecapDimension1 = string.Format("{0:g}", m_lstPileFoundation[i].PilecapDimension1);
            pileFoundationsData.PilecapDimension2 = string.Format("{0:g}", m_lstPileFoundation[i].PilecapDimension2);
            pileFoundationsData.PilecapDepth = string.Format("{0:g}", m_lstPileFoundation[i].PilecapDepth);
            pileFoundationsData.PilecapSteelReinforcement = string.Format("{0:g}", m_lstPileFoundation[i].PilecapSteelReinforcement);
            pileFoundationsData.PilecapVolume = string.Format("{0:g}", m_lstPileFoundation[i].PilecapVolume);
            pileFoundationsData.PileDiameter = string.Format("{0:g}", m_lstPileFoundation[i].PileDiameter);
            pileFoundationsData.PileThickness = string.Format("{0:g}", m_lstPileFoundation[i].PileThickness);
            pileFoundationsData.Pilefye = string.Format("{0:g}", m_lstPileFoundation[i].Pilefye);
            pileFoundationsData.PileSpacing = string.Format("{0:g}", m_lstPileFoundation[i].PileSpacing);
            pileFoundationsData.PileLength = string.Format("{0:g}", m_lstPileFoundation[i].PileLength);
            pileFoundationsData.NumberOfPiles = string.Format("{0:g}", m_lstPileFoundation[i].NumberOfPiles);
            pileFoundationsData.EnlargedPilecapDimension1 = string.Format("{0:g}", m_lstPileFoundation[i].EnlargedPilecapDimension1);
            pileFoundationsData.EnlargedPilecapDimension2 = string.Format("{0:g}", m_lstPileFoundation[i].EnlargedPilecapDimension2);
            pileFoundationsData.PilecapEmbedmentDepth = string.Format("{0:g}", m_lstPileFoundation[i].PilecapEmbedmentDepth);
            pileFoundationsData.SteelWeightEstimateFooting = string.Format("{0:g}", m_lstPileFoundation[i].SteelWeightEstimateFooting);
            pileFoundationsData.IsPipePile = m_lstPileFoundation[i].IsPipePile;
            pileFoundationsData.AxialForce = string.Format("{0:g}", m_lstPileFoundation[i].AxialForce);
            pileFoundationsData.YoungsModulus = string.Format("{0:g}", m_lstPileFoundation[i].YoungsModulus);
            pileFoundationsData.MomentOfInertia = string.Format("{0:g}", m_lstPileFoundation[i].MomentOfInertia);
            pileFoundationsData.CriticalLiquefactionLayerThickness = string.Format("{0:g}", m_lstPileFoundation[i].CriticalLiquefactionLayerThickness);
            pileFoundationsData.AreaOfLongitudinalReinforcingSteel = string.Format("{0:g}", m_lstPileFoundation[i].AreaOfLongitudinalReinforcingSteel);
        }

        private void storeBent(int i)
        {
            m_lstPileFoundation[i].PilecapDimension1 = Convert.ToDouble(pileFoundationsData.PilecapDimension1);
            m_lstPileFoundation[i].PilecapDimension2 = Convert.ToDouble(pileFoundationsData.PilecapDimension2);
            m_lstPileFoundation[i].PilecapDepth = Convert.ToDouble(pileFoundationsData.PilecapDepth);
            m_lstPileFoundation[i].PilecapSteelReinforcement = Convert.ToDouble(pileFoundationsData.PilecapSteelReinforcement);
            m_lstPileFoundation[i].PilecapVolume = Convert.ToDouble(pileFoundationsData.PilecapVolume);
            m_lstPileFoundation[i].PileDiameter = Convert.ToDouble(pileFoundationsData.PileDiameter);
            m_lstPileFoundation[i].PileThickness = Convert.ToDouble(pileFoundationsData.PileThickness);
            m_lstPileFoundation[i].Pilefye = Convert.ToDouble(pileFoundationsData.Pilefye);
            m_lstPileFoundation[i].PileSpacing = Convert.ToDouble(pileFoundationsData.PileSpacing);
            m_lstPileFoundation[i].PileLength = Convert.ToDouble(pileFoundationsData.PileLength);
            m_lstPileFoundation[i].NumberOfPiles = Convert.ToInt32(pileFoundationsData.NumberOfPiles);
            m_lstPileFoundation[i].EnlargedPilecapDimension1 = Convert.ToDouble(pileFoundationsData.EnlargedPilecapDimension1);
            m_lstPileFoundation[i].EnlargedPilecapDimension2 = Convert.ToDouble(pileFoundationsData.EnlargedPilecapDimension2);
            m_lstPileFoundation[i].PilecapEmbedmentDepth = Convert.ToDouble(pileFoundationsData.PilecapEmbedmentDepth);
            m_lstPileFoundation[i].SteelWeightEstimateFooting = Convert.ToDouble(pileFoundationsData.SteelWeightEstimateFooting);
            m_lstPileFoundation[i].IsPipePile = pileFoundationsData.IsPipePile;
            m_lstPileFoundation[i].AxialForce = Convert.ToDouble(pileFoundationsData.AxialForce);
            m_lstPileFoundation[i].YoungsModulus = Convert.ToDouble(pileFoundationsData.YoungsModulus);
            m_lstPileFoundation[i].MomentOfInertia = Convert.ToDouble(pileFoundationsData.MomentOfInertia);
            m_lstPileFoundation[i].CriticalLiquefactionLayerThickness = Convert.ToDouble(pileFoundationsData.CriticalLiquefactionLayerThickness);
            m_lstPileFoundation[i].AreaOfLongitudinalReinforcingSteel = Convert.ToDouble(pileFoundationsData.AreaOfLongitudinalReinforcingSteel);
        }

        private void lstBentNumber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            storeBent(m_intPreviousBentIndex);

            int intIndex = lbxBentNumber.SelectedIndex;
            showBent(intIndex);

            m_intPreviousBentIndex = lbxBentNumber.SelectedIndex;
        }

        private void chkUseThisPileFoundationsForAllBents_Click(object sender, RoutedEventArgs e)
        {
            if (chkUseThisPileFoundationsForAllBents.IsChecked == true)
            {
                m_intMultiSpanGlobalPileFoundationBentNo = lbxBentNumber.SelectedIndex + 2;
            }
            else
            {
                m_intMultiSpanGlobalPileFoundationBentNo = 0;
            }
        }
    }
}
