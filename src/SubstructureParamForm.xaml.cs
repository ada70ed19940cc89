/*
 * Sets up the substructure parameter window so that each numeric text box gets the same check when
 * it loses focus. After InitializeComponent creates the controls, the constructor attaches one
 * shared handler to every listed box: abutment, bearing pad, shear key, backwall, alignment,
 * location and pier column inputs. When a box loses focus, the handler tries to parse its text as
 * a double. It replaces only text that fails with 0.0 and selects it. Text that parses is left
 * exactly as typed. A box missing from the constructor's list gets no check at all.
 */
using HelixToolkit.Wpf;
using System.Windows;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for SubstructureParamForm.xaml
    /// </summary>
    public partial class SubstructureParamForm : Window
    {
        /// <summary>
        /// InitializeComponent has to run before any subscription, because the txt fields are
        /// assigned by the XAML loading inside it and are null until then.
        /// </summary>
        public SubstructureParamForm()
        {
            InitializeComponent();

            // The abutment, bearing pad, shear key, backwall and fill boxes are checked first.
            // Count boxes, such as the number of shear keys or bearings, get the same
            // floating-point check, so a value like 2.5 passes it unchanged.
            this.txtAbutmentDepth.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentWidth.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentKI.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentPult.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentHSRFult.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentHSRK50.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentHSRymax.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentHWYFult.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentHWYK50.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentHWYymax.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentUserFult.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentUserK50.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentUserymax.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtEmbankmentVerticalStiffness.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtEmbankmentPostYieldStiffnessRatio.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBearingPadShearModulus.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBearingPadYoungsModulus.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBearingPadYieldStrain.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBearingPadVerticalYieldStrength.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBearingPadShearKeyElasticStiffness.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBearingPadShearKeyGap.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtShearKeyYieldForce.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBearingPadShearKeyUltimateCapacityRatio.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtLeftAbutmentCurveAngle.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtRightAbutmentCurveAngle.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentBearingHeight.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentNumberOfShearKeys.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAbutmentNumberOfBearings.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBackwallDepth.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBackwallWidth.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtWingwallWidth.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtTransverseFillPressureFactor.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtBearingPadLength.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtWingWidthTransverseStiffnessRatio.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);

            // Abutment and pier location ranges, counts, heights and rotation angles use the same
            // handler. Adding a new numeric box to the form needs a matching line here for it to
            // be checked.
            this.txtStartAbutmentY.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtEndAbutmentY.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtNumAbutmentY.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtStartAbutmentZ.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtEndAbutmentZ.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtNumAbutmentZ.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtStartPierY.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtEndPierY.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtNumPierY.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierX.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierZ.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierHeight.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierRotationAngle.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtAlignmentRotationAngle.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);

            // Pier column section, material-number, interaction-surface and hysteresis inputs are
            // checked the same way. The handler can't tell which box it is serving, so all of them
            // fall back to the same 0.0.
            this.txtPierColumnHc.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnDc.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnFc.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnFy.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnRol.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnRoh.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnConcMatnoConf.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnConcMatnoCore.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnSteelMatno.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPMMYieldP.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPMMYieldV.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPMMXo.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPMMP0.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPMMNC.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnAlpha.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnKo.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnCoeff.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnCF.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnCmd1.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnCmd2.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnCmd3.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPEnv1.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPEnv2.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPEnv3.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPEnv4.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPEnv5.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPEnv6.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS11.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS12.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS13.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS14.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS21.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS22.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS23.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS24.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS31.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS32.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS33.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnPOS34.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnNegD1.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnNegD2.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnNegD3.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnNegF1.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnNegF2.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnNegF3.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnConfConcY0.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnConfConcA.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnConfConcB.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnConfConcC.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnUnconfConcY0.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnUnconfConcA.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnUnconfConcB.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnUnconfConcC.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnSteelEleasticModulus.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnFuoFy.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
            this.txtPierColumnEsuEsy.LostFocus += new RoutedEventHandler(OnTextBoxLostFocusForNumber);
        }

        /// <summary>
        /// One handler serves every box: RoutedEventArgs.OriginalSource gives the box that actually
        /// lost focus, and the as-cast expects that source to be a TextBox.
        /// </summary>
        void OnTextBoxLostFocusForNumber(object sender, RoutedEventArgs e)
        {
            var focusedTextBox = e.OriginalSource as System.Windows.Controls.TextBox;
            double number;
            // double.TryParse uses the current culture with its default float and thousands
            // styles. Surrounding spaces, a sign, group separators and exponents are accepted,
            // while empty text, letters, or a decimal mark that doesn't match the culture fail.
            // For example, " 1,234.5" parses as 1234.5 under an English culture, and "abc" fails.
            if (!double.TryParse(focusedTextBox.Text, out number))
            {
                // Failed text becomes the literal 0.0 and is selected, so the next keystroke
                // overwrites it. This happens only on the failure path; text that parses is never
                // reformatted.
                focusedTextBox.Text = "0.0";
                focusedTextBox.SelectAll();
            }
        }
    }
}
