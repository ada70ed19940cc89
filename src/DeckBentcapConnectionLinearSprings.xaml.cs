/*
 * Builds one label and text-box row for each deck-to-bentcap spring stiffness of a BridgeBentCaps,
 * and writes the six values back on OK only if every entry parses. The labels give the unit of
 * each spring from msbDoc.m_intUnit, and OK is disabled while the model is locked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Stiffness of the six linear springs (DOF 1 to 6) that connect the deck to the bentcaps (BridgeBentCaps.m_dbMultiSpanDeckCapSpringDOF1..6).
    /// </summary>
    public partial class DeckBentcapConnectionLinearSprings : Window
    {
        public BridgeBentCaps bridgeBentcaps;
        public DormeRexDoc msbDoc;

        private TextBox[] m_txtSprings;

        public DeckBentcapConnectionLinearSprings()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = (!msbDoc.m_blModelLocked);
            BridgeBentCaps b = bridgeBentcaps;
            double[] values = { b.m_dbMultiSpanDeckCapSpringDOF1, b.m_dbMultiSpanDeckCapSpringDOF2, b.m_dbMultiSpanDeckCapSpringDOF3,
                b.m_dbMultiSpanDeckCapSpringDOF4, b.m_dbMultiSpanDeckCapSpringDOF5, b.m_dbMultiSpanDeckCapSpringDOF6 };
            // Unit 0 gives SI labels and any other value US labels; DOFs 1 to 3 (i < 3) get
            // force-per-length units and DOFs 4 to 6 get moment-per-radian units, so i = 3 is
            // labelled "DOF 4 (kN-m/rad)" in SI.
            string strForce = (msbDoc.m_intUnit == 0) ? "kN/m" : "kip/in";
            string strMoment = (msbDoc.m_intUnit == 0) ? "kN-m/rad" : "kip-in/rad";

            // One box per spring, so m_txtSprings has six entries, matching v[0] to v[5] in
            // btnOK_Click.
            m_txtSprings = new TextBox[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                grdSprings.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Label label = new Label { Content = string.Format("DOF {0:d} ({1})", i + 1, i < 3 ? strForce : strMoment) };
                Grid.SetRow(label, i);
                grdSprings.Children.Add(label);
                m_txtSprings[i] = new TextBox { Text = values[i].ToString(), Margin = new Thickness(2) };
                Grid.SetRow(m_txtSprings[i], i);
                Grid.SetColumn(m_txtSprings[i], 1);
                grdSprings.Children.Add(m_txtSprings[i]);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            double[] v = new double[m_txtSprings.Length];
            // All six boxes are converted before any spring is assigned, so one bad entry leaves
            // every stiffness unchanged.
            try
            {
                for (int i = 0; i < v.Length; i++)
                    v[i] = Convert.ToDouble(m_txtSprings[i].Text);
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            bridgeBentcaps.m_dbMultiSpanDeckCapSpringDOF1 = v[0];
            bridgeBentcaps.m_dbMultiSpanDeckCapSpringDOF2 = v[1];
            bridgeBentcaps.m_dbMultiSpanDeckCapSpringDOF3 = v[2];
            bridgeBentcaps.m_dbMultiSpanDeckCapSpringDOF4 = v[3];
            bridgeBentcaps.m_dbMultiSpanDeckCapSpringDOF5 = v[4];
            bridgeBentcaps.m_dbMultiSpanDeckCapSpringDOF6 = v[5];
            DialogResult = true;
        }
    }
}
