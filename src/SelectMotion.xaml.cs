/*
 * Lets the user pick which motion, or which displacement time history set, the document shows. On
 * load it fills the combo box from msbDoc and builds two index maps between document indices and
 * combo positions. OK writes the chosen document index back through those maps. msbDoc must be
 * assigned before the window loads.
 */
using HelixToolkit.Wpf;
using Microsoft.Win32;
using OpenTK.Graphics.OpenGL;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for SelectMotion.xaml
    /// </summary>
    public partial class SelectMotion : Window
    {
        /// <summary>
        /// Maps a document motion or set index to its position in cboMotion.
        /// </summary>
        int[] m_intMapping;
        /// <summary>
        /// Maps a cboMotion position back to the document index it stands for.
        /// </summary>
        int[] m_intReverseMapping;
        public DormeRexDoc msbDoc;


        public SelectMotion()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int i;
            string strSetName;
            int intCount=0;

            cboMotion.Items.Clear();

            // Multi-support NLTH runs list displacement history sets; all other runs list the
            // selected motions.
            if(msbDoc.m_intFEAType==(int)FEAType.NLTH && msbDoc.m_blMultiSupport)
            {
                Title = "Select Displacement Time History Set";
                grpSelect.Header = "Please Select a Set";
                lblMotion.Content = "Set";

                m_intMapping = new int[msbDoc.m_lstDispHistInfo.Count];
                m_intReverseMapping = new int[msbDoc.m_lstDispHistInfo.Count];

                for(i=0;i<msbDoc.m_lstDispHistInfo.Count;i++)
                {
                    strSetName = "Set " + msbDoc.m_lstDispHistInfo[i].SetNumber.ToString();

                    // Every set is listed, so both maps here are the identity.
                    m_intMapping[i] = intCount;
                    m_intReverseMapping[intCount] = i;
                    intCount++;

                    cboMotion.Items.Add(strSetName);
                }
            }
            else
            {
                m_intMapping = new int[msbDoc.m_intMultiMotion_numMotions];
                m_intReverseMapping = new int[msbDoc.m_intMultiMotionMotion_numOfSelected];

                for (i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
                {
                    // Only selected motions are listed, so unselected indices keep 0 in
                    // m_intMapping. With Selected {1,0,1}, m_intMapping is {0,0,1} and
                    // m_intReverseMapping is {0,2}.
                    if (msbDoc.m_intMultiMotionMotion_Selected[i] != 0)
                    {
                        strSetName = msbDoc.m_strArrMultiMotion_binNames[i] + @"/" + msbDoc.m_strArrMultiMotion_earthquakeNames[i] + @"/" + msbDoc.m_strArrMultiMotion_motionNames[i];

                        m_intMapping[i] = intCount;
                        m_intReverseMapping[intCount] = i;
                        intCount++;

                        cboMotion.Items.Add(strSetName);
                    }
                }
            }

            // Preselects the entry for the motion currently displayed.
            cboMotion.SelectedIndex = m_intMapping[msbDoc.m_intMultiMotion_currDisplayedMotion];
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            int intPrevDispMotion=msbDoc.m_intMultiMotion_currDisplayedMotion;

            msbDoc.m_intMultiMotion_currDisplayedMotion = m_intReverseMapping[cboMotion.SelectedIndex];

            // Clears the ready flag only when the choice changed, so an unchanged pick keeps the
            // existing output data.
            if (msbDoc.m_intMultiMotion_currDisplayedMotion != intPrevDispMotion)
            {
                // invalidate previous data so that it is recomputed using the correct set.
                msbDoc.m_blSingleOutputDataReady = false;
            }



            // Setting DialogResult to true tells the caller that a choice was made.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the dialog and leaves the document unchanged.
            Close();
        }


    }
}
