using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for circularpatchparameters.xaml
    /// </summary>
    public partial class CircularPatchParameters : Window
    {
        public BridgeAdvancedOptions bridgeAdvancedOptions;
        public CircularPatchParameterData circularPatchParameterData;
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        private bool m_blLoaded = false;

        public CircularPatchParameters()
        {
            InitializeComponent();
            circularPatchParameterData = new CircularPatchParameterData();
            circularPatchParameterData.NumSubdivCirc_CoreInnerLayer = "1";
            circularPatchParameterData.NnumSubdivRad_CoreInnerLayer = "1";
            circularPatchParameterData.NumSubdivCirc_CoreOuterLayer = "1";
            circularPatchParameterData.NnumSubdivRad_CoreOuterLayer = "1";
            circularPatchParameterData.NumSubdivCirc_Cover = "1";
            circularPatchParameterData.NnumSubdivRad_Cover = "1";

            this.DataContext = circularPatchParameterData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            circularPatchParameterData.NumSubdivCirc_CoreInnerLayer = msbDoc.m_intNumSubdivCirc_CoreInnerLayer.ToString();
            circularPatchParameterData.NnumSubdivRad_CoreInnerLayer = msbDoc.m_intNnumSubdivRad_CoreInnerLayer.ToString();
            circularPatchParameterData.NumSubdivCirc_CoreOuterLayer = msbDoc.m_intNumSubdivCirc_CoreOuterLayer.ToString();
            circularPatchParameterData.NnumSubdivRad_CoreOuterLayer = msbDoc.m_intNnumSubdivRad_CoreOuterLayer.ToString();
            circularPatchParameterData.NumSubdivCirc_Cover = msbDoc.m_intNumSubdivCirc_Cover.ToString();
            circularPatchParameterData.NnumSubdivRad_Cover = msbDoc.m_intNnumSubdivRad_Cover.ToString();

            m_blLoaded = true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (circularPatchParameterData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }    


            msbDoc.m_intNumSubdivCirc_CoreInnerLayer = Convert.ToInt32(circularPatchParameterData.NumSubdivCirc_CoreInnerLayer);
            msbDoc.m_intNnumSubdivRad_CoreInnerLayer = Convert.ToInt32(circularPatchParameterData.NnumSubdivRad_CoreInnerLayer);
            msbDoc.m_intNumSubdivCirc_CoreOuterLayer = Convert.ToInt32(circularPatchParameterData.NumSubdivCirc_CoreOuterLayer);
            msbDoc.m_intNnumSubdivRad_CoreOuterLayer = Convert.ToInt32(circularPatchParameterData.NnumSubdivRad_CoreOuterLayer);
            msbDoc.m_intNumSubdivCirc_Cover = Convert.ToInt32(circularPatchParameterData.NumSubdivCirc_Cover);
            msbDoc.m_intNnumSubdivRad_Cover = Convert.ToInt32(circularPatchParameterData.NnumSubdivRad_Cover);
            msbDoc.m_blIsModified = true;
            DialogResult = true;
            this.Close();
        }

        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(this.txtNumSubdivCirc_CoreInnerLayer.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(this.txtNnumSubdivRad_CoreInnerLayer.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtNumSubdivCirc_CoreOuterLayer.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(this.txtNnumSubdivRad_CoreOuterLayer.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtNumSubdivCirc_Cover.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(this.txtNnumSubdivRad_Cover.Text);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
