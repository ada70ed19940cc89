/*
 * Shows the eight core or cover concrete properties of a ColumnFiberSection as rows built at load
 * time, and writes them back when OK is pressed. Window_Loaded takes the core values when
 * m_intMaterialType is 0 and the cover values otherwise, in the same order as m_strLabels.
 * btnOK_Click parses every box before it assigns anything, so one bad entry leaves the section
 * unchanged. The caller sets columnFiberSection, msbDoc and m_intMaterialType before the window
 * loads, and OK stays disabled while the model is locked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Core (m_intMaterialType 0) or cover (1) concrete properties of ColumnFiberSection, entered by hand.
    /// </summary>
    public partial class ConcreteProperties : Window
    {
        public ColumnFiberSection columnFiberSection;
        public DormeRexDoc msbDoc;
        public int m_intMaterialType;

        /// <summary>
        /// Row captions, paired by position with the values array in Window_Loaded and the v[]
        /// indices in btnOK_Click, so all three must keep the same order.
        /// </summary>
        private static readonly string[] m_strLabels = { "Young's Modulus", "Compressive Strength", "Strain at Compressive Strength",
            "Crushing Strength", "Crushing Strain", "Unloading Ratio", "Tensile Strength", "Tensile Softening Stiffness" };
        /// <summary>
        /// One box per property row, created in Window_Loaded and read back in btnOK_Click.
        /// </summary>
        private TextBox[] m_txtValues;

        public ConcreteProperties()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = (!msbDoc.m_blModelLocked);
            ColumnFiberSection c = columnFiberSection;
            double[] values;
            // Any m_intMaterialType other than 0 counts as cover concrete, both for the values
            // shown and for the group header.
            if (m_intMaterialType == 0)
                values = new double[] { c.m_dbCoreConcreteYoungsModulus, c.m_dbCoreConcreteCompressiveStrength, c.m_dbCoreConcreteStrain,
                    c.m_dbCoreConcreteCrushingStrength, c.m_dbCoreConcreteCrushingStrain, c.m_dbCoreConcreteUnloadingRatio,
                    c.m_dbCoreConcreteTensileStrength, c.m_dbCoreConcreteTensileSofteningStiffness };
            else
                values = new double[] { c.m_dbCoverConcreteYoungsModulus, c.m_dbCoverConcreteCompressiveStrength, c.m_dbCoverConcreteStrain,
                    c.m_dbCoverConcreteCrushingStrength, c.m_dbCoverConcreteCrushingStrain, c.m_dbCoverConcreteUnloadingRatio,
                    c.m_dbCoverConcreteTensileStrength, c.m_dbCoverConcreteTensileSofteningStiffness };
            if (m_intMaterialType != 0) grpConcrete.Header = "Cover Concrete";

            m_txtValues = new TextBox[values.Length];
            // Each property gets an auto-height grid row, with its caption in column 0 and its
            // editable value in column 1.
            for (int i = 0; i < values.Length; i++)
            {
                grdProperties.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Label label = new Label { Content = m_strLabels[i] };
                Grid.SetRow(label, i);
                grdProperties.Children.Add(label);
                m_txtValues[i] = new TextBox { Text = values[i].ToString(), Margin = new Thickness(2) };
                Grid.SetRow(m_txtValues[i], i);
                Grid.SetColumn(m_txtValues[i], 1);
                grdProperties.Children.Add(m_txtValues[i]);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            double[] v = new double[m_txtValues.Length];
            // All eight boxes are converted first; if any one throws (bad format, empty text,
            // overflow), the warning is shown and no property is written.
            try
            {
                for (int i = 0; i < v.Length; i++)
                    v[i] = Convert.ToDouble(m_txtValues[i].Text);
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            ColumnFiberSection c = columnFiberSection;
            if (m_intMaterialType == 0)
            {
                c.m_dbCoreConcreteYoungsModulus = v[0];
                c.m_dbCoreConcreteCompressiveStrength = v[1];
                c.m_dbCoreConcreteStrain = v[2];
                c.m_dbCoreConcreteCrushingStrength = v[3];
                c.m_dbCoreConcreteCrushingStrain = v[4];
                c.m_dbCoreConcreteUnloadingRatio = v[5];
                c.m_dbCoreConcreteTensileStrength = v[6];
                c.m_dbCoreConcreteTensileSofteningStiffness = v[7];
            }
            else
            {
                c.m_dbCoverConcreteYoungsModulus = v[0];
                c.m_dbCoverConcreteCompressiveStrength = v[1];
                c.m_dbCoverConcreteStrain = v[2];
                c.m_dbCoverConcreteCrushingStrength = v[3];
                c.m_dbCoverConcreteCrushingStrain = v[4];
                c.m_dbCoverConcreteUnloadingRatio = v[5];
                c.m_dbCoverConcreteTensileStrength = v[6];
                c.m_dbCoverConcreteTensileSofteningStiffness = v[7];
            }
            // values entered by hand are kept when the section is recalculated
            c.m_blManuallyModifyConcreteProperties = true;
            // Setting DialogResult to true closes the modal dialog and reports success to the
            // caller.
            DialogResult = true;
        }
    }
}
