using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace DormeRex
{
    /// <summary>
    /// Class that contains logic for handling the bridge's Bridge Foundation Window UI.
    /// </summary>
    public partial class BridgeFoundation : Window
    {
        //Private variables
        private bool m_blLoaded;
        
        //Public variables
        public List<PILEFOUNDATION> m_lstPileFoundation { get; set; }

        /// <summary>
        /// Rows are interior bents (span count minus one), with eight columns each.
        /// </summary>
        public double[,] m_dbFoundationMatrix;
        /// <summary>
        /// Always two entries.
        /// </summary>
        public double[] m_dbMultiSpanAbutmentWallHeight;
        public double[] m_dbMultiSpanPileDiameter;
        public double[] m_dbMultiSpanPileYoungsModulus;
        public double[] m_dbMultiSpanSpacingX;
        public double[] m_dbMultiSpanSpacingY;
        /// <summary>
        /// 0 is rigid base, 1 is soil springs and 2 is foundation matrix, matching the radio
        /// buttons.
        /// </summary>
        public int m_intFoundationType;
        public int m_intGlobalFoundationMatrixBentNo;
        public int m_intMultiSpanGlobalPileFoundationBentNo;
        /// <summary>
        /// This and the per-support arrays below hold span count plus one entries.
        /// </summary>
        public int[] m_intMultiSpanNoShaftFoundation;
        public int[] m_intMultiSpanNumOfPilesX;
        public int[] m_intMultiSpanNumOfPilesY;
        public int m_intPreviousFoundationType;
        public string m_strUserpy;
        public StringCollection m_strArrSoilSpringDepths;
        public StringCollection m_strArrSoilSpringInfo;
        public StringCollection m_strArrVerticalSoilSpringInfo;
        public string m_strUsertz;
        public string m_strUserQz;
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        public List<NAME> lstNames;
        public List<FOUNDATIONMATRIX> m_lstFoundationMatrices;
        public List<MULTILINEARMAT> m_lstMultiLinearMats;
        /// <summary>
        /// This is reset to false on load. When true, applying resets the pushover layout data
        /// after a warning.
        /// </summary>
        public bool m_blNumberOfSoilSpringDepthsModified;
        public bool usingpyDepthsToRecreatePileNodes;
        public List<QZSOILSPRING> m_lstQzSoilSprings;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BridgeFoundation()
        {
            InitializeComponent();

            // The lists are created here so that Window_Loaded can clear and refill them. The
            // arrays are not allocated until the window loads.
            this.m_intGlobalFoundationMatrixBentNo = 0;
            this.lstNames = new List<NAME>();
            this.m_lstFoundationMatrices = new List<FOUNDATIONMATRIX>();
            this.m_lstMultiLinearMats = new List<MULTILINEARMAT>();
            this.m_lstPileFoundation = new List<PILEFOUNDATION>();
            this.m_lstQzSoilSprings = new List<QZSOILSPRING>();
        }

        /// <summary>
        /// Closes the current window when the OK button has been pressed and applies directly to the current file.
        /// </summary>
        /// <param name="sender">Object from the OK button of the Bridge Foundation window.</param>
        /// <param name="e">Event from clicking the OK button of the Bridge Foundation window.</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.UItoData();
            msbDoc.m_blIsModified = true;

            // For version 0 files, the response buttons are only usable with a rigid base (type
            // 0).
            if (msbDoc.m_intVersion == 0)
            {
                dormerex.btnViewBridgeLongitudinalResponse.IsEnabled = (msbDoc.m_intFoundationType == 0);
                dormerex.btnViewBridgeTransverseResponse.IsEnabled = (msbDoc.m_intFoundationType == 0);
            }

            // UItoData has already written to the document and set the modified flag. If the
            // redraw fails, the window stays open, but those changes remain in the document.
            if (!dormerex.RedrawFEMesh())
            {
                return;
            }

            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Updates the abutment and interior bent column shaft heights from the soil spring depths calculated from the pile node heights.
        /// </summary>
        public void UpdateShaftHeights()
        {
            int i, j;
            int intNumOfDepths;
            double dbPileXTopHeight;
            double dbPileXBottomHeight;
            double dbShaftHeight;

            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                // Bent section i is paired with per-support entry i + 1, because entry 0 is not an
                // interior bent. The bent and per-support arrays must stay in that offset.
                intNumOfDepths = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i + 1];
                dbPileXBottomHeight = msbDoc.m_dbMultiSpanPileNodeHeights[i + 1, 0];
                // The top pile node is the last one, at index depths - 1, so every interior
                // support needs at least one depth or the index becomes -1.
                dbPileXTopHeight = msbDoc.m_dbMultiSpanPileNodeHeights[i + 1, intNumOfDepths - 1];
                // Abs makes the result independent of which node is higher. For example, bottom
                // -12.0 and top 0.0 give a shaft height of 12.0.
                dbShaftHeight = Math.Abs(dbPileXBottomHeight - dbPileXTopHeight);

                // Every column in the bent gets the same shaft height.
                for (j = 0; j < msbDoc.m_lstBentSections[i].lstColumnSections.Count; j++)
                {
                    msbDoc.m_lstBentSections[i].lstColumnSections[j].ShaftHeight = dbShaftHeight;
                }
            }
        }

        /// <summary>
        /// Closes the current Bridge Foundation window without making and changes to the current file.
        /// </summary>
        /// <param name="sender">Object from the cancel button of the Bridge Foundation window.</param>
        /// <param name="e">Event from clicking the cancel button of the Bridge Foundation window.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The Click event handler for the apply button.
        /// </summary>
        /// <param name="sender">The sender object from the button being clicked.</param>
        /// <param name="e">The event arguments of the button being clicked.</param>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Apply all parameters that has been entered
            // But remain the dialog window
            this.UItoData();
            msbDoc.m_blIsModified = true;
            // The redraw result is not checked here, and the window stays open either way.
            dormerex.RedrawFEMesh();
        }

        /// <summary>
        /// Method to apply data from the UI into parameter variables.
        /// </summary>
        private void UItoData()
        {
            int i, j;

            // If no radio button is checked, the foundation type keeps its current value.
            if (rbtRigidBase.IsChecked == true)
            {
                this.m_intFoundationType = 0;
            }
            else if (rbtSoilSprings.IsChecked == true)
            {
                this.m_intFoundationType = 1;
            }
            else if (rbtFoundationMatrix.IsChecked == true)
            {
                this.m_intFoundationType = 2;
            }

            msbDoc.m_intFoundationType = this.m_intFoundationType;
            // After an apply, the current and previous types are the same again.
            this.m_intPreviousFoundationType = this.m_intFoundationType;
            
            // Values are copied element by element into the document's existing arrays. This
            // relies on the span count being unchanged since the window loaded.
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (j = 0; j < 8; j++)
                {
                    msbDoc.m_dbFoundationMatrix[i, j] = this.m_dbFoundationMatrix[i, j];
                }
            }

            msbDoc.m_intGlobalFoundationMatrixBentNo = this.m_intGlobalFoundationMatrixBentNo;

            for (i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)
            {
                msbDoc.m_intMultiSpanNoShaftFoundation[i] = this.m_intMultiSpanNoShaftFoundation[i];
                msbDoc.m_intMultiSpanNumOfPilesX[i] = this.m_intMultiSpanNumOfPilesX[i];
                msbDoc.m_intMultiSpanNumOfPilesY[i] = this.m_intMultiSpanNumOfPilesY[i];
                msbDoc.m_dbMultiSpanSpacingX[i] = this.m_dbMultiSpanSpacingX[i];
                msbDoc.m_dbMultiSpanSpacingY[i] = this.m_dbMultiSpanSpacingY[i];
                msbDoc.m_dbMultiSpanPileDiameter[i] = this.m_dbMultiSpanPileDiameter[i];
                msbDoc.m_dbMultiSpanPileYoungsModulus[i] = this.m_dbMultiSpanPileYoungsModulus[i];
            }

            // There are exactly two abutment wall heights.
            msbDoc.m_dbMultiSpanAbutmentWallHeight[0] = this.m_dbMultiSpanAbutmentWallHeight[0];
            msbDoc.m_dbMultiSpanAbutmentWallHeight[1] = this.m_dbMultiSpanAbutmentWallHeight[1];

            msbDoc.m_intMultiSpanGlobalPileFoundationBentNo = this.m_intMultiSpanGlobalPileFoundationBentNo;

            // Clearing and refilling keeps the document's own collection objects, so anything else
            // holding them sees the new contents.
            msbDoc.m_strArrSoilSpringDepths.Clear();
            msbDoc.m_strArrSoilSpringInfo.Clear();
            msbDoc.m_strArrVerticalSoilSpringInfo.Clear();
            for (i = 0; i < m_strArrSoilSpringDepths.Count; i++)
            {
                msbDoc.m_strArrSoilSpringDepths.Add(m_strArrSoilSpringDepths[i]);
            }
            for (i = 0; i < m_strArrSoilSpringInfo.Count; i++)
            {
                msbDoc.m_strArrSoilSpringInfo.Add(m_strArrSoilSpringInfo[i]);
            }
            for (i = 0; i < m_strArrVerticalSoilSpringInfo.Count; i++)
            {
                msbDoc.m_strArrVerticalSoilSpringInfo.Add(m_strArrVerticalSoilSpringInfo[i]);
            }

            //Bridge Foundation data
            msbDoc.m_lstFoundationMatrices = this.m_lstFoundationMatrices;
            msbDoc.UpdateColumnFoundationMatrixNames(this.lstNames);
            // These lists, like the foundation matrices list just above, are handed over by
            // reference rather than copied. After an apply, the dialog and the document share the
            // same list objects, so later edits in this window reach the document directly.
            msbDoc.m_lstMultiLinearMats = this.m_lstMultiLinearMats;
            msbDoc.m_lstPileFoundation = this.m_lstPileFoundation;

            // The flag is cleared on every load, so only a depth change made in this session
            // triggers the warning and the reset of the layout data.
            if (this.m_blNumberOfSoilSpringDepthsModified)
            {
                MessageBox.Show("Depth info has changed! The Layout data for Displacement Profile Pushover Analysis will be reset accordingly.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                msbDoc.InitSoilSpringTimeHistoryInputLayoutData();
            }

            msbDoc.m_strUserpy = this.m_strUserpy;

            msbDoc.m_strUsertz = this.m_strUsertz;
            msbDoc.m_strUserQz = this.m_strUserQz;

            msbDoc.usingpyDepthsToRecreatePileNodes = this.usingpyDepthsToRecreatePileNodes;
            // The q-z spring list is shared by reference in the same way.
            msbDoc.m_lstQzSoilSprings = this.m_lstQzSoilSprings;
        }

        /// <summary>
        /// The Loaded event handler for the window.
        /// </summary>
        /// <param name="sender">The sender object for the window being loaded.</param>
        /// <param name="e">The event arguments for the loaded window.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int i = 0;

            // OK is disabled while the model is locked.
            this.btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            this.m_blNumberOfSoilSpringDepthsModified = false;

            //Copy parameters from the document
            this.m_lstFoundationMatrices.Clear();
            // Each entry is copied field by field into a new object, so edits in this window do
            // not touch the document until OK or Apply. Cancel can then just close the window.
            for (i = 0; i < msbDoc.m_lstFoundationMatrices.Count; i++)
            {
                this.m_lstFoundationMatrices.Add(new FOUNDATIONMATRIX()
                {
                    m_blBeingUsed = msbDoc.m_lstFoundationMatrices[i].m_blBeingUsed,
                    m_strName = msbDoc.m_lstFoundationMatrices[i].m_strName,
                    m_dbK1 = msbDoc.m_lstFoundationMatrices[i].m_dbK1,
                    m_dbK2 = msbDoc.m_lstFoundationMatrices[i].m_dbK2,
                    m_dbK3 = msbDoc.m_lstFoundationMatrices[i].m_dbK3,
                    m_dbK4 = msbDoc.m_lstFoundationMatrices[i].m_dbK4,
                    m_dbK5 = msbDoc.m_lstFoundationMatrices[i].m_dbK5,
                    m_dbK6 = msbDoc.m_lstFoundationMatrices[i].m_dbK6,
                    m_dbK7 = msbDoc.m_lstFoundationMatrices[i].m_dbK7,
                    m_dbK8 = msbDoc.m_lstFoundationMatrices[i].m_dbK8,
                    m_blMultiLinearDir1 = msbDoc.m_lstFoundationMatrices[i].m_blMultiLinearDir1,
                    m_blMultiLinearDir2 = msbDoc.m_lstFoundationMatrices[i].m_blMultiLinearDir2,
                    m_blMultiLinearDir3 = msbDoc.m_lstFoundationMatrices[i].m_blMultiLinearDir3,
                    m_strMultiLinearDir1 = msbDoc.m_lstFoundationMatrices[i].m_strMultiLinearDir1,
                    m_strMultiLinearDir2 = msbDoc.m_lstFoundationMatrices[i].m_strMultiLinearDir2,
                    m_strMultiLinearDir3 = msbDoc.m_lstFoundationMatrices[i].m_strMultiLinearDir3
                });
            }

            this.m_lstMultiLinearMats.Clear();
            for (i = 0; i < msbDoc.m_lstMultiLinearMats.Count; i++)
            {
                this.m_lstMultiLinearMats.Add(new MULTILINEARMAT()
                {
                    m_blBeingUsed = msbDoc.m_lstMultiLinearMats[i].m_blBeingUsed,
                    m_strName = msbDoc.m_lstMultiLinearMats[i].m_strName,
                    m_strMultiLinearData = msbDoc.m_lstMultiLinearMats[i].m_strMultiLinearData
                });
            }

            // New collections are made here instead of clearing existing ones, so these never
            // share an object with the document's collections.
            this.m_strArrSoilSpringDepths = new StringCollection();
            this.m_strArrSoilSpringInfo = new StringCollection();
            this.m_strArrVerticalSoilSpringInfo = new StringCollection();
            for (i = 0; i < msbDoc.m_strArrSoilSpringDepths.Count; i++)
            {
                this.m_strArrSoilSpringDepths.Add(msbDoc.m_strArrSoilSpringDepths[i]);
            }
            for (i = 0; i < msbDoc.m_strArrSoilSpringInfo.Count; i++)
            {
                this.m_strArrSoilSpringInfo.Add(msbDoc.m_strArrSoilSpringInfo[i]);
            }
            for (i = 0; i < msbDoc.m_strArrVerticalSoilSpringInfo.Count; i++)
            {
                this.m_strArrVerticalSoilSpringInfo.Add(msbDoc.m_strArrVerticalSoilSpringInfo[i]);
            }

            this.m_intFoundationType = msbDoc.m_intFoundationType;
            this.m_intPreviousFoundationType = m_intFoundationType;

            // Only types 0, 1 and 2 check a radio button. Any other value leaves all three
            // unchecked.
            if (m_intFoundationType == 0)
            {
                rbtRigidBase.IsChecked = true;
            }
            else if (m_intFoundationType == 1)
            {
                rbtSoilSprings.IsChecked = true;
            }
            else if (m_intFoundationType == 2)
            {
                rbtFoundationMatrix.IsChecked = true;
            }
            // ShowControls reads only the foundation type, so it can run before the arrays below
            // are filled.
            this.ShowControls();

            // One row per interior bent (span count minus one) with eight terms each. With 3 spans
            // this gives a 2 x 8 array, and with a single span it has no rows at all.
            this.m_dbFoundationMatrix = new double[msbDoc.m_intNumberOfSpans - 1, 8];
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    this.m_dbFoundationMatrix[i, j] = msbDoc.m_dbFoundationMatrix[i, j];
                }
            }

            // Per-support arrays hold one more entry than there are spans. For example, 3 spans
            // give 4 entries, indexed 0 to 3. They are sized here, so UItoData must not run before
            // the window has loaded.
            this.m_intMultiSpanNoShaftFoundation = new int[msbDoc.m_intNumberOfSpans + 1];
            this.m_intMultiSpanNumOfPilesX = new int[msbDoc.m_intNumberOfSpans + 1];
            this.m_intMultiSpanNumOfPilesY = new int[msbDoc.m_intNumberOfSpans + 1];
            this.m_dbMultiSpanSpacingX = new double[msbDoc.m_intNumberOfSpans + 1];
            this.m_dbMultiSpanSpacingY = new double[msbDoc.m_intNumberOfSpans + 1];
            this.m_dbMultiSpanPileDiameter = new double[msbDoc.m_intNumberOfSpans + 1];
            this.m_dbMultiSpanPileYoungsModulus = new double[msbDoc.m_intNumberOfSpans + 1];
            this.m_dbMultiSpanAbutmentWallHeight = new double[2];
            for (i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)
            {
                this.m_intMultiSpanNoShaftFoundation[i] = msbDoc.m_intMultiSpanNoShaftFoundation[i];
                this.m_intMultiSpanNumOfPilesX[i] = msbDoc.m_intMultiSpanNumOfPilesX[i];
                this.m_intMultiSpanNumOfPilesY[i] = msbDoc.m_intMultiSpanNumOfPilesY[i];
                this.m_dbMultiSpanSpacingX[i] = msbDoc.m_dbMultiSpanSpacingX[i];
                this.m_dbMultiSpanSpacingY[i] = msbDoc.m_dbMultiSpanSpacingY[i];
                this.m_dbMultiSpanPileDiameter[i] = msbDoc.m_dbMultiSpanPileDiameter[i];
                this.m_dbMultiSpanPileYoungsModulus[i] = msbDoc.m_dbMultiSpanPileYoungsModulus[i];
            }

            this.m_dbMultiSpanAbutmentWallHeight[0] = msbDoc.m_dbMultiSpanAbutmentWallHeight[0];
            this.m_dbMultiSpanAbutmentWallHeight[1] = msbDoc.m_dbMultiSpanAbutmentWallHeight[1];

            this.m_intMultiSpanGlobalPileFoundationBentNo = msbDoc.m_intMultiSpanGlobalPileFoundationBentNo;

            this.m_strUserpy = msbDoc.m_strUserpy;

            this.m_strUsertz = msbDoc.m_strUsertz;
            this.m_strUserQz = msbDoc.m_strUserQz;

            this.usingpyDepthsToRecreatePileNodes = msbDoc.usingpyDepthsToRecreatePileNodes;

            //Bridge Foundation data
            this.m_lstPileFoundation.Clear();
            for (i = 0; i < msbDoc.m_lstPileFoundation.Count; i++)
            {
                this.m_lstPileFoundation.Add(new PILEFOUNDATION()
                {
                    PilecapDimension1 = msbDoc.m_lstPileFoundation[i].PilecapDimension1,
                    PilecapDimension2 = msbDoc.m_lstPileFoundation[i].PilecapDimension2,
                    PilecapDepth = msbDoc.m_lstPileFoundation[i].PilecapDepth,
                    PilecapSteelReinforcement = msbDoc.m_lstPileFoundation[i].PilecapSteelReinforcement,
                    PilecapVolume = msbDoc.m_lstPileFoundation[i].PilecapVolume,
                    PileDiameter = msbDoc.m_lstPileFoundation[i].PileDiameter,
                    PileThickness = msbDoc.m_lstPileFoundation[i].PileThickness,
                    Pilefye = msbDoc.m_lstPileFoundation[i].Pilefye,
                    PileSpacing = msbDoc.m_lstPileFoundation[i].PileSpacing,
                    PileLength = msbDoc.m_lstPileFoundation[i].PileLength,
                    NumberOfPiles = msbDoc.m_lstPileFoundation[i].NumberOfPiles,
                    EnlargedPilecapDimension1 = msbDoc.m_lstPileFoundation[i].EnlargedPilecapDimension1,
                    EnlargedPilecapDimension2 = msbDoc.m_lstPileFoundation[i].EnlargedPilecapDimension2,
                    PilecapEmbedmentDepth = msbDoc.m_lstPileFoundation[i].PilecapEmbedmentDepth,
                    SteelWeightEstimateFooting = msbDoc.m_lstPileFoundation[i].SteelWeightEstimateFooting,
                    IsPipePile = msbDoc.m_lstPileFoundation[i].IsPipePile,
                    AxialForce = msbDoc.m_lstPileFoundation[i].AxialForce,
                    YoungsModulus = msbDoc.m_lstPileFoundation[i].YoungsModulus,
                    MomentOfInertia = msbDoc.m_lstPileFoundation[i].MomentOfInertia,
                    CriticalLiquefactionLayerThickness = msbDoc.m_lstPileFoundation[i].CriticalLiquefactionLayerThickness,
                    AreaOfLongitudinalReinforcingSteel = msbDoc.m_lstPileFoundation[i].AreaOfLongitudinalReinforcingSteel
                });
            }

            this.m_lstQzSoilSprings.Clear();
            for (i = 0; i < msbDoc.m_lstQzSoilSprings.Count; i++)
            {
                this.m_lstQzSoilSprings.Add(new QZSOILSPRING()
                {
                    Displacement = msbDoc.m_lstQzSoilSprings[i].Displacement,
                    Force = msbDoc.m_lstQzSoilSprings[i].Force,
                });
            }

            this.m_blLoaded = true;
        }

        /// <summary>
        /// Method for disabling and enabling GUI control depending on runnings states of variables.
        /// </summary>
        private void ShowControls()
        {
            // Soil spring inputs apply only to type 1, and the matrix and multilinear editors only
            // to type 2.
            pnlSoilSprings.IsEnabled = (m_intFoundationType == 1);
            btnModifyFoundationMatrix.IsEnabled = (m_intFoundationType == 2);
            btnModifyMultiLinear.IsEnabled = (m_intFoundationType == 2);
        }

        /// <summary>
        /// The Click event handler for the rigid base radio button.
        /// </summary>
        /// <param name="sender">The sender oject for the button being clicked.</param>
        /// <param name="e">The event arguments for the button being clicked.</param>
        private void rbtRigidBase_Click(object sender, RoutedEventArgs e)
        {
            this.m_intFoundationType = 0;
            this.ShowControls();
        }

        /// <summary>
        /// The Click event handler for the soil springs radio button.
        /// </summary>
        /// <param name="sender">The sender oject for the button being clicked.</param>
        /// <param name="e">The event arguments for the button being clicked.</param>
        private void rbtSoilSprings_Click(object sender, RoutedEventArgs e)
        {
            this.m_intFoundationType = 1;
            this.ShowControls();
        }

        /// <summary>
        /// The Click event handler for the foundation matrix radio button.
        /// </summary>
        /// <param name="sender">The sender oject for the button being clicked.</param>
        /// <param name="e">The event arguments for the button being clicked.</param>
        private void rbtFoundationMatrix_Click(object sender, RoutedEventArgs e)
        {
            this.m_intFoundationType = 2;
            this.ShowControls();
        }

        /// <summary>
        /// The Click event handler for the soil springs button.
        /// </summary>
        /// <param name="sender">The sender object for the button being clicked.</param>
        /// <param name="e">The event arguments for the button being clicked.</param>
        private void btnSoilSprings_Click(object sender, RoutedEventArgs e)
        {
            // The child window gets this window and the document. Setting Owner keeps it above
            // this window, and ShowDialog blocks until it closes.
            SoilSprings soilSprings = new SoilSprings()
            {
                msbDoc = this.msbDoc,
                bridgeFoundation = this,
                Owner = this
            };
            soilSprings.ShowDialog();
        }

        /// <summary>
        /// The Click event handler for the shaft foundation button.
        /// </summary>
        /// <param name="sender">The sender object for the button being clicked.</param>
        /// <param name="e">The event arguments for the button being clicked.</param>
        private void btnShaftFoundation_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the soil springs dialog: this window and the document are passed in,
            // and the call blocks until the child closes.
            ShaftFoundation shaftFoundation = new ShaftFoundation()
            {
                bridgeFoundation = this,
                msbDoc = this.msbDoc,
                Owner = this
            };
            shaftFoundation.ShowDialog();
        }

        /// <summary>
        /// The Click event handler for the modify foundation matrix button.
        /// </summary>
        /// <param name="sender">The sender object for the button being clicked.</param>
        /// <param name="e">The event arguments for the button being clicked.</param>
        private void btnModifyFoundationMatrix_Click(object sender, RoutedEventArgs e)
        {
            FoundationMatrix foundationMatrix = new FoundationMatrix()
            {
                bridgeFoundation = this,
                msbDoc = this.msbDoc,
                Owner = this
            };
            foundationMatrix.ShowDialog();
        }

        /// <summary>
        /// The Click event handler for the multilinear force displacement matrix button.
        /// </summary>
        /// <param name="sender">The sender object for the button being clicked.</param>
        /// <param name="e">The event arguments for the button being clicked.</param>
        private void btnModifyMultiLinear_Click(object sender, RoutedEventArgs e)
        {
            MultiLinearForceDisp multiLinearForceDisp = new MultiLinearForceDisp()
            {
                bridgeFoundation = this,
                msbDoc = this.msbDoc,
                Owner = this
            };
            multiLinearForceDisp.ShowDialog();
        }

        /// <summary>
        /// The Click event handler for the pile foundations button.
        /// </summary>
        /// <param name="sender">The sender object for the button being clicked.</param>
        /// <param name="e">The event arguments for the button being clicked.</param>
        private void btnPileFoundations_Click(object sender, RoutedEventArgs e)
        {
            PileFoundations pileFoundations = new PileFoundations()
            {
                msbDoc = this.msbDoc,
                bridgeFoundation = this,
                Owner = this
            };

            pileFoundations.ShowDialog();
        }

        /// <summary>
        /// The Click event handler for the q-z soil springs button.
        /// </summary>
        /// <param name="sender">The sender object for the button being clicked.</param>
        /// <param name="e">The event arguments for the button being clicked.</param>
        private void btnQzSoilSprings_Click(object sender, RoutedEventArgs e)
        {
            QzSoilSprings springs = new QzSoilSprings()
            {
                msbDoc = this.msbDoc,
                bridgeFoundation = this,
                Owner = this
            };

            springs.ShowDialog();
        }
    }
}
