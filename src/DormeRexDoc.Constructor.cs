/*
 * Builds a DormeRexDoc by first choosing a license level and then allocating the document's
 * parameter stores and per-span arrays with fixed capacities. It then sets view and section
 * defaults and hands off to InitVariables(true). The level lives in m_intVersion. It starts at the
 * full-version number and drops to the educational number whenever the key check or the date check
 * fails, and most of those paths show a message box first. IsLicenseExpired compares today's date
 * with the private Expiration triple. The remaining declarations are public state shared across
 * the class; their inline initializers run before the constructor body, so those defaults are
 * already in place when it starts.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
namespace DormeRex
{
    public partial class DormeRexDoc
    {
        /// <summary>
        /// 
        /// PRIVATE MEMBERS
        /// 
        /// </summary>
        private int[] Expiration = new int[] { 2035, 1, 1 };

        /// <summary>
        /// 
        /// PUBLIC FIELDS
        /// 
        /// </summary>
        public bool m_blCoronadoBridgeAnalysisSpecialTechniques;
        /// <summary>
        /// View state for the 3D display. The constructor gives the working offsets and their Def
        /// twins the same starting values (-60, 0, 20 and zoom 1). It allocates the center arrays
        /// with 3 floats and the ortho arrays with 6 floats, all zero at first.
        /// </summary>
        public float[] m_dbModelCenterCoor;
        public float[] m_dbModelCenterCoorDef;
        public float m_dbOffsetKappa;
        public float m_dbOffsetKappaDef;
        public float m_dbOffsetPhi;
        public float m_dbOffsetPhiDef;
        public float m_dbOffsetTheta;
        public float m_dbOffsetThetaDef;
        public float m_dbZoomFactor;
        public float m_dbZoomFactorDef;
        public float[] m_dbaOrtho;
        public float[] m_dbaOrthoDef;
        public float[] m_dbaOrthoOrg;
        public float[] m_dbaOrthoOrgDef;
        public string m_strOpenSees_System;
        public bool m_blAdvancedSeismicAnalysis;
        public string m_strUserDefinedDisplacement;
        public bool m_blDeckHingeDeckRotationUnrestrict;
        public bool m_blLongESADisplacementBasedPushover;
        public bool m_blTranESADisplacementBasedPushover;
        public bool m_blSimpleElasticPPGapAbutment;
        public bool m_blLongitudinalMultiLinear;
        public bool m_blTransverseMultiLinear;
        public string m_strLongitudinalMultiLinear;
        public string m_strTransverseMultiLinear;
        public bool m_blLinearSoilSprings;
        public bool m_blColumnElementForcesInGlobalCoordinateSystem;
        public bool m_blSoilSpringsWithRayleighDamping;
        public bool m_blIndividualBentDisplacementFactors;
        /// <summary>
        /// Allocated in the constructor with one entry per model-size slot, which is 100 entries,
        /// all zero until something writes them.
        /// </summary>
        public double[] m_dbBentDisplacementFactors;
        public bool m_blMultiSupport;
        public int m_intGravityNodalMassLocation;
        public double m_dbDeckGravityNodalMass;
        public double m_dbPilecapGravityNodalMass;
        public bool m_blDoubleNodesAtPileTop;
        public bool m_blLeftAbutmentPiles_ZeroShearUponTension;
        public bool m_blRightAbutmentPiles_ZeroShearUponTension;
        public int m_intNumSubdivCirc_CoreInnerLayer;
        public int m_intNnumSubdivRad_CoreInnerLayer;
        public int m_intNumSubdivCirc_CoreOuterLayer;
        public int m_intNnumSubdivRad_CoreOuterLayer;
        public int m_intNumSubdivCirc_Cover;
        public int m_intNnumSubdivRad_Cover;
        public bool m_blOutputForEDPOnly;
        public double m_dbPileheadShear;
        public double m_dbPileheadMoment;
        public bool m_blFixedPilehead;
        public int MomentCurvatureDirection;
        public double AxialLoad;
        public double MaximumCurvature;
        public int NumberOfLoadingSteps;
        public int NumberOfUnloadingSteps;
        public double pyPileWidth;
        public double pySubmergedUnitWeight;
        public double pyE50;
        public double pyKpy;
        public int pyNumberOfLoadingCycles;
        public int pySoilType;
        public int pyLoadingType;
        public int pyNumberOfLineSegments;
        public string pyShearStrengthProfile;
        public double pyFrictionAngle;
        public double pyPara1;
        public double pyPara2;
        public double pyPara3;
        public double pyPara4;
        public double pyPara5;
        public int pyNumOfDepthSegments;
        public bool m_blPileheadDisplacement;
        public double m_dbPileheadDisplacement;
        public bool usingpyDepthsToRecreatePileNodes;
        public double m_dbPileheadRatationalStiffness;
        public int m_intSHFDModelType;
        public double m_dbTimeHistoryInputComputationTime;
        public double m_dbTimeHistoryInputTimeStep;
        public bool m_blTimeHistoryInputPseudoStaticAnalysis;
        public double m_dbSoilSpringTimeHistoryInputFactorX;
        public double m_dbSoilSpringTimeHistoryInputFactorY;
        public double m_dbSoilSpringTimeHistoryInputFactorZ;
        public string[] m_strSoilSpringNodeTimeHistoryInputFunctionNames1D;
        public int[] m_intSoilSpringNodeOutputPositions;
        public int[] m_intSoilSpringEleOutputPositions;
        public int[] m_intSoilSpringPileNoToBentNo;
        public double m_dbSteel02_a1;
        public double m_dbSteel02_a3;
        public double m_dbSteel02_sigInit;
        public double m_dbJacketSteel02_a1;
        public double m_dbJacketSteel02_a3;
        public double m_dbJacketSteel02_sigInit;
        public int m_intNumberOfPiles;
        public int m_intNumNodesEachPile;
        /// <summary>
        /// This has no initializer and the constructor does not allocate it, so it is null after
        /// the field initializers run.
        /// </summary>
        public double[,] m_dbMultiSpanPileNodeHeights;
        public bool m_blOutputPileResponseProfileOpened;
        public bool m_blOutputPileResponseHistoryOpened;
        public bool m_blOutputPileResponseRelationshipOpened;
        public int m_intNumPileElesAboveGrade;
        public bool m_blOutputBridgeResponseDistributionOpened;
        public string m_strDefaultTimeHistoryFunction;
        public string m_strDefaultZeroTimeHistoryFunction;
        public int updateSoilSpringSelection;
        public int updateVerticalSoilSpringSelection;
        public double transEsaYieldCurvature;
        public double longEsaYieldCurvature;
        public int[] m_intNumColumnSectionOut;
        public int[] m_intNumPileSectionOut;
        public int[] m_intNumESABentColumnSectionOut;
        public int[] m_intNumESABentPileSectionOut;
        public int soilSpringMatStartTag;
        public int verticalSoilSpringMatStartTag;
        public double m_dbESALongitudinalTotalTributaryWeight;
        public double m_dbESATransverseTotalTributaryWeight;
        public ObservableCollection<string> m_lstOpenSeesSystem;
        public ObservableCollection<string> m_lstOpenSeesAlgorithm;
        public double[] m_dbMultiSpanDeckAlignmentAngle;
        public int[] m_intMultiSpanSoilSpringElementToBentNo;
        public int[] m_intMultiSpanSoilSpringElementToDepthNo;
        public int[,,] m_intColumnResponseProfileMaxStep;
        public int[,,] m_intPileResponseProfileMaxStep;
        public bool m_blDispHistFilenameIncludingSymbols;
        public int[] m_intMotionNetIndex;
        /// <summary>
        /// These are jagged arrays whose outer levels hold fixed-rank blocks. None of them is
        /// allocated by the constructor body, so each starts as null.
        /// </summary>
        public double[][][,,,,] m_dbMultiSpanBentSoilSpringCoor;
        public int[][][,,,] m_dbMultiSpanBentSoilSpringNodes;
        public int[][][,,,] m_dbMultiSpanBentSoilSpringElementNodes;
        public int[][][,,,] m_dbMultiSpanBentPileElementNodes;
        public int[][][,] m_dbMultiSpanBentPilecapElementNodes;
        /// <summary>
        /// The FLAT variants hold the same kinds of data in plain two-dimensional arrays. They are
        /// also unallocated here.
        /// </summary>
        public double[,] m_dbMultiSpanBentSoilSpringCoorFLAT;
        public int[,] m_dbMultiSpanBentSoilSpringElementNodesFLAT;
        public int[,] m_dbMultiSpanBentPileElementNodesFLAT;
        public int[,] m_dbMultiSpanBentPilecapElementNodesFLAT;
        public int[,] m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT;
        public int m_intDeckGravityNodalMassNode;
        public int[][,] m_intPilecapGravityNodalMassNodes;
        public int m_intNumPileTopNodes;
        public double[,] m_dbPileTopNodeCoor;
        public int[] m_intPileTopNodes;
        public int m_intNumPileTopElements;
        public int[,] m_intPileTopElementNodes;
        public int[] m_intUsePressureDependShearElementForPileTop;
        public int[] m_intMultiSpanLeftAbutSoilSpringElement_DepthLevel;
        public int[] m_intMultiSpanRightAbutSoilSpringElement_DepthLevel;
        public double[,,] m_dbLowermostDepthDisplacementInput;
        public string[] m_strLowermostDepthDisplacementFile;
        public int[][][,][,] m_intPileNodes;
        public double m_dbHSRFult;
        public double m_dbHSRK50;
        public double m_dbHSRymax;
        public double m_dbHWYFult;
        public double m_dbHWYK50;
        public double m_dbHWYymax;
        public double m_dbUserFult;
        public double m_dbUserK50;
        public double m_dbUserymax;

        /// <summary>
        /// These are five distinct negative integers from -5 to -9. As public fields with
        /// initializers, they are set before the constructor body runs and callers can still change
        /// them.
        /// </summary>
        public int QuickCheckLongitudinalPushoverFlag = -8;
        public int QuickCheckTransversePushoverFlag = -7;
        public int QuickCheckModeShapeFlag = -9;
        public int QuickCheckDeadLoadFlag = -6;
        public int LongitudinalESAFlag = -5;
        /// <summary>
        /// Quick-check pushover defaults. The longitudinal drift limit (0.04) is twice the
        /// transverse one (0.02), and both directions start with 100 pushover steps.
        /// </summary>
        public double m_dbQuickCheckLongitudinalMaxDrift = 0.04;
        public int m_intQuickCheckLongitudinalNumPushoverSteps = 100;
        public double m_dbQuickCheckTransverseMaxDrift = 0.02;
        public int m_intQuickCheckTransverseNumPushoverSteps = 100;
        /// <summary>
        /// Gravity starts with 10 loading steps, while each ESA direction starts with 100.
        /// </summary>
        public int m_intNumLoadingStepsForGravity = 10;
        public int m_intNumLoadingStepsForLongESA = 100;
        public int m_intNumLoadingStepsForTranESA = 100;
        public double m_dbOutputInterval = 0.02;
        /// <summary>
        /// The ESA pushover displacements start at 1.0, the same value as
        /// m_dbDefaultESAPushoverDisplacement further down.
        /// </summary>
        public double m_dbLongESAPushoverDisplacement = 1.0;
        public double m_dbTranESAPushoverDisplacement = 1.0;
        public bool m_blLongESAAdjustAbutmentStiffness = true;
        public double m_dbImposedDisplacement = 10.0;
        public double m_dbImposedHeight = 30.0;
        public double m_dbLiquefiedLayerThickness = 10.0;
        public int m_intPileAnalysisNumSteps = 20;
        /// <summary>
        /// There are three SHFD parameter sets: HSR, HWY and User. The User set starts as an exact
        /// copy of the HSR values (11.0, 1.8, 11.0, 40.0, 0.04), while every HWY value differs from
        /// HSR.
        /// </summary>
        public double m_dbSHFD_HSR_beta = 11.0;
        public double m_dbSHFD_HSR_xee = 1.8;
        public double m_dbSHFD_HSR_psi = 11.0;
        public double m_dbSHFD_HSR_mu = 40.0;
        public double m_dbSHFD_HSR_kappa = 0.04;
        public double m_dbSHFD_HWY_beta = 5.5;
        public double m_dbSHFD_HWY_xee = 2.37;
        public double m_dbSHFD_HWY_psi = 5.5;
        public double m_dbSHFD_HWY_mu = 20.0;
        public double m_dbSHFD_HWY_kappa = 0.05;
        public double m_dbSHFD_User_beta = 11.0;
        public double m_dbSHFD_User_xee = 1.8;
        public double m_dbSHFD_User_psi = 11.0;
        public double m_dbSHFD_User_mu = 40.0;
        public double m_dbSHFD_User_kappa = 0.04;
        /// <summary>
        /// Only a2 and a4 get initializers (1.0). The a1, a3 and sigInit fields declared above have
        /// none, so they start at 0.
        /// </summary>
        public double m_dbSteel02_a2 = 1.0;
        public double m_dbSteel02_a4 = 1.0;
        public double m_dbJacketSteel02_a2 = 1.0;
        public double m_dbJacketSteel02_a4 = 1.0;
        /// <summary>
        /// Default section output counts are 5 for fiber sections and 6 for multilinear sections.
        /// </summary>
        public int m_intNumFiberSectionOut = 5;
        public int m_intNumMultiLinearSectionOut = 6;
        /// <summary>
        /// The two vertical soil spring strings share the first value. They differ only in the sign
        /// of the second value's exponent, 1e-20 versus 1e+20.
        /// </summary>
        public string strVerticalSoilSpringInfo1 = "1e-2 1e-20";
        public string strRigidVerticalSoilSpringInfo1 = "1e-2 1e+20";
        /// <summary>
        /// The multi-line defaults use CRLF separators, so splitting them on '\n' alone would leave
        /// a trailing '\r' on each piece. defaultQz starts empty.
        /// </summary>
        public string defaulttz = "10\r\n0.6 0.5\r\n12.0 0.5\r\n90\r\n0.6 3.0\r\n12.0 3.0";
        public string defaultQz = "";
        /// <summary>
        /// These are the base names used for the longitudinal and transverse ESA files.
        /// </summary>
        public string m_strLongESAFileName = "LongESA";
        public string m_strTranESAFileName = "TranESA";
        public string m_strDefaultUserDefinedDisplacement = "1\r\n2\r\n3";
        public double m_dbDefaultESAPushoverDisplacement = 1.0;
        /// <summary>
        /// Each multilinear default holds number pairs separated by a space. The shared default has
        /// three pairs, one per CRLF-separated line.
        /// </summary>
        public string m_strDefaultLongitudinalMultiLinear = "0.6 883.6";
        public string m_strDefaultTransverseMultiLinear = "0.6 382.9";
        public string m_strDefaultMultiLinearData = "0.5 120.0\r\n1.0 180.0\r\n2.0 240.0";
        public string m_strDefaultFoundationMatrixMultiLinearMat = "MultiLinear 1";
        public int m_intPlotAreaBorderThickness_bottom = 2;
        public int m_intPlotAreaBorderThickness_left = 2;
        public int m_intPlotAreaBorderThickness_right = 2;
        public int m_intPlotAreaBorderThickness_top = 2;
        /// <summary>
        /// These are the building blocks of the displacement-history files. The sample
        /// m_strDispHistFilenameFormat shows them joined in order: set number S001, P01, N00, D1,
        /// then the .DIS extension.
        /// </summary>
        public string m_strDispHistFolderExt = ".DISPHIST";
        public string m_strDispHistFilenameExt = ".DIS";
        public string m_strDispHistInfoFile = "DISPHISTINFO.txt";
        public int m_intDispHistSetNumberLength = 1;
        public string m_strDispHistSetSymbol = "S";
        public string m_strDispHistBentSymbol = "P";
        public string m_strDispHistDepthSymbol = "N";
        public string m_strDispHistDirectionSymbol = "D";
        public string m_strDispHistSetNumber = "S001";
        public string m_strDispHistFilenameFormat = "S001P01N00D1.DIS";
    	
        /// <summary>
        /// 
        /// PUBLIC METHODS
        /// 
        /// </summary>
    	public DormeRexDoc(){
    		// dongle
    		m_strSerialNumber = "0";
    		// Placeholder key values. Only the key branch below replaces them, using what the
    		// utility assembly returns.
    		m_strReg4Number = "0000";
    		
    		// Maximum number of elements
			m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS = 50;

    		// Version numbers
            m_intEDUCATIONAL_VERSION_VERSION_NUMBER = 0;
            // The four level numbers (0, 1, 8, 9) are stored in properties so other code can
            // compare m_intVersion against them by name.
            m_intDONGLE_VERSION_VERSION_NUMBER = 1;
            m_intFULL_VERSION_VERSION_NUMBER = 8;
            m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER = 9;
            // The level starts at the full-license number. Every failure path below lowers it to
            // the educational number, and nothing in this constructor raises it.
            m_intVersion = m_intFULL_VERSION_VERSION_NUMBER;
    		
    		// String
    		string strErrorMessage = string.Format ( "The Edu Version allows up to three spans (with one column/pier at each bent) to be modeled.");
    		
    		// Each message appends the educational-limits text from strErrorMessage after a blank
    		// line.
    		string strKeyNotFound =
    			string.Format( "Security key not found or your license ran out! DormeRex will operate as Edu Version.\n\n {0}", strErrorMessage );
    		string strInvalidKey =
    			string.Format( "Security key found but invalid! DormeRex will operate as Edu Version. \n\n {0}", strErrorMessage );
    		string strTooMany =
    			string.Format( "The current number of active user sessions exceeds the maximum allowed value! DormeRex will operate as Edu Version. \n\n {0}", strErrorMessage );
    		string strExpired =
    			string.Format( "Expired! DormeRex will operate as Edu Version. \n\n {0}", strErrorMessage );

    		// This is cleared so that a path that never reads a key still leaves an empty string
    		// rather than null.
    		m_strExpDate = "";

    		// m_intVersion was just set to the full number, so this comparison is false as written
    		// and the timed-license branch below runs. The key branch applies only when the
    		// starting level equals the dongle number.
    		if ( m_intVersion == m_intDONGLE_VERSION_VERSION_NUMBER )
    		{
    			// File.Exists with a bare file name resolves against the current working
    			// directory, and so does Assembly.LoadFrom below, so the check and the load look
    			// in the same place. If the file is missing, the level drops without a message.
    			if ( File.Exists( "MSB_util.dll" )==true )
    			{
    				// dongle version uses P/N, etc. 
    				//
    				try
    				{
    					// The type is found by name through reflection and created with its
    					// parameterless constructor. A missing type or member ends in an exception
    					// that the catch below handles.
    					Type tUtil = Assembly.LoadFrom( "MSB_util.dll" ).GetType( "MSB_util.Dongle" );
    					Object Util = Activator.CreateInstance( tUtil );

    					// InvokeMember calls the two parameterless methods by name. Their results
    					// are cast to String and overwrite the placeholders from the top of the
    					// constructor.
    					m_strSerialNumber = (String)tUtil.InvokeMember( "getSerialNumber", BindingFlags.InvokeMethod, null, Util, null );
    					m_strReg4Number = (String)tUtil.InvokeMember( "getReg4Number", BindingFlags.InvokeMethod, null, Util, null );

    					// With no key present the user is told, and the level drops to
    					// educational. The expiration date is not read on this path.
    					if ( keylokCSharpDemo.keylok.IsPresent()==false ) // violation
    					{
    						System.Windows.Forms.MessageBox.Show( strKeyNotFound, "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk );
    						m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
    					}
    					else
    					{
    						// Authorize read
    						keylokCSharpDemo.keylok.AuthorizeRead() ;
    						
    						// Check if the hardware key is valid
    						//
    						ushort a1 = keylokCSharpDemo.keylok.ReadSerialNo();
    						// The register values come back as ushort and are turned into decimal
    						// strings. This lets them be compared with the strings obtained from
    						// the utility assembly.
    						string strSerialNumber= a1.ToString();
    						
    						ushort a2 = keylokCSharpDemo.keylok.ReadRegister (4);
    						string strReg4Number = a2.ToString();
    						
    						// Violation
    						if ( strSerialNumber!=m_strSerialNumber && strReg4Number!=m_strReg4Number )
    						{
    							// Shows the invalid-key message and lowers the level, but
    							// execution continues on to read the expiration date.
    							System.Windows.Forms.MessageBox.Show( strInvalidKey, "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk );
    							m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER; // if P/N are different
    						}

    						m_strExpDate = "";
    						// Whatever date text the key returns is kept in m_strExpDate. An empty
    						// result lowers the level silently, with no message box.
    						m_strExpDate = keylokCSharpDemo.keylok.GetExpDate();
    						
    						if ( m_strExpDate.Length<=0 )
    						{
		    						m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
    						}

    					} // key found

    				} 
    				catch ( Exception )
    				{
    					// Any exception from loading the assembly, creating the object or calling
    					// the key functions ends at the educational level without a message.
    					m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
    				}

    			} // if MSB_util.dll
    			else
    			{
    				m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
    			}
    		} // Dongle
    		// Timed license
    		else
    		{
    			// Timed license: a message is shown only when the expiration check reports that
    			// the date has passed.
    			if ( IsLicenseExpired() == true )
    			{
    				System.Windows.Forms.MessageBox.Show( strExpired, "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk );
					m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
    			}

    		}

    		// DormeRex Version
    		string strVersion = Assembly.GetExecutingAssembly ().GetName ().Version.ToString();
    		// Keeps everything before the last dot of the assembly version, so a four-part version
    		// becomes three parts.
    		m_strVersion = strVersion.Substring (0, strVersion.LastIndexOf ( '.' ));
    		    		
    		// DormeRex Params
    		m_intDORMEREXPARAMSIZE = 100000;
    		// m_dbParam gets 100000 doubles, which .NET zero-fills.
    		m_dbParam = new double [m_intDORMEREXPARAMSIZE ];
    		
    		m_intNUMBEROFSTRINGS = 1000000;
    		// m_strParam gets one million slots. The loop replaces each default null with "", so
    		// readers can call string members on any entry without a null check.
    		m_strParam = new string [m_intNUMBEROFSTRINGS];
    		for ( int i=0; i < m_intNUMBEROFSTRINGS; i++ )
    		{
    			m_strParam [ i ] = "";
    		}

			// Fixed capacity that sizes every per-span array below. A model with more spans than
			// this would overrun those arrays.
			int intModelSize = 100;
			
			// Model size
			int k = intModelSize;
			m_intDormeRexModelSize = k;
			
			// InitVariables
			m_dbMultiSpanLengths = new double [k];
					
			// Per-span arrays hold k entries. They are zero-filled until real model data is
			// written.
			m_dbMultiSpanColumnHeights = new double [k];
	
			m_dbMultiSpanVertBeginCurveLength = new double [k];
			m_dbMultiSpanVertCurveLength = new double [k];
			m_dbMultiSpanVertEndCurveSlope = new double [k];
	
			m_dbMultiSpanHoriBeginCurveLength = new double [k];
			m_dbMultiSpanHoriRadius = new double [k];
			m_intMultiSpanHoriCurveDirection = new int [k];
			m_dbMultiSpanHoriCurveLength = new double [k];
	
			// Foundation arrays get k+1 entries, one more than the per-span arrays.
			// m_dbFoundationMatrix pairs those k+1 rows with 8 columns.
			m_intMultiSpanNoShaftFoundation = new int [k+1];
			m_intMultiSpanNumOfPilesX = new int [k+1];
			m_intMultiSpanNumOfPilesY = new int [k+1];
			m_dbMultiSpanSpacingX = new double [k+1];
			m_dbMultiSpanSpacingY = new double[k+1];
			m_dbMultiSpanPileDiameter = new double [k+1];
			m_dbMultiSpanPileYoungsModulus = new double [k+1];

			// Abutment wall heights are kept as exactly two values, independent of k.
			m_dbMultiSpanAbutmentWallHeight = new double [2];
			m_dbFoundationMatrix = new double[k+1, 8];
			
			m_dbMultiSpanJacketLength = new double [k];
			m_dbMultiSpanJacketBottomLocation = new double[k];
			m_dbMultiSpanJacketThickness = new double [k];

			m_intMultiSpanActivateBearing = new int [k];
			m_intMultiSpanNumberOfBearings = new int [k];
			m_dbMultiSpanBearingSpacing = new double [k];
			m_dbMultiSpanBearingKinit = new double [k];
			m_dbMultiSpanBearingFy = new double [k];
			m_dbMultiSpanBearingAlpha = new double [k];

			m_intMultiSpanActivateDeckHinge = new int [k];
			m_dbMultiSpanDeckHingeBeginLength = new double [k];

			m_dbMultiSpanDeckHingeWidth = new double [k];
	
			m_dbMultiSpanDeckHingeCompressionStiffness = new double [k];
			m_dbMultiSpanDeckHingeYieldForce = new double [k];
			
			m_dbMultiSpanDeckHingeGap = new double [k];
			
			m_dbMultiSpanDeckHingeCableStiffness = new double [k];
			m_dbMultiSpanDeckHingeCableYieldForce = new double [k];
			m_dbMultiSpanDeckHingeCableGap = new double [k];
			m_dbMultiSpanDeckHingeBearingStiffness = new double [k];
			m_dbMultiSpanDeckHingeBearingYieldForce = new double [k];		
			m_intMultiSpanDeckHingeNumberOfCables = new int [k];
			m_dbMultiSpanDeckHingeCableSpacing = new double [k];
			m_dbMultiSpanDeckHingeSkewAngle = new double [k];
			
			m_intMultiSpanDeckHingeActivateShearkeys = new int [k];
			// The shear key properties form a k x 3 x 2 block, which is 600 doubles when k is 100.
			m_dbMultiSpanDeckHingeShearkeyProperties = new double[k, 3, 2];

			m_dbMultiSpanBentSkewAngles = new double [k];
			
			m_dbMultiSpanColumnTopElevation = new double [k];
			
			// This replaces the array reference in the public field, so any earlier value of
			// m_dbBentDisplacementFactors is dropped.
			m_dbBentDisplacementFactors = new double [k];

			// All soil spring and motion StringCollections start empty rather than null.
			m_strArrSoilSpringDepths = new StringCollection();
			m_strArrSoilSpringInfo = new StringCollection();
			m_strArrVerticalSoilSpringInfo = new StringCollection();
			
			m_strArrMultiMotion_binDirs = new StringCollection ();
			m_strArrMultiMotion_binNames = new StringCollection ();
			m_strArrMultiMotion_earthquakeDirs = new StringCollection ();
			m_strArrMultiMotion_earthquakeNames = new StringCollection ();
			m_strArrMultiMotion_motionDirs = new StringCollection ();
			m_strArrMultiMotion_motionNames = new StringCollection ();

			// There are ten comparison slots. Unlike m_strParam, the file-name entries stay null.
			m_blCompareModel = new bool [10]; // 10 for now
			m_strCompareModelFile = new string [10];
			
			// There are eight Process slots. Each stays null until a process is stored in it.
			m_exeMultiProcess = new Process [8];
			
			// View angle default
			m_dbaOrtho = new float[6];
            // The ortho arrays hold six floats and the center arrays hold three. They are
            // allocated here before any view code writes them.
            m_dbaOrthoOrg = new float[6];
            m_dbModelCenterCoor = new float[3];
			m_dbaOrthoDef = new float[6];
            m_dbaOrthoOrgDef = new float[6];
            m_dbModelCenterCoorDef = new float[3];

			// Default Section & Matrix
			m_strDefaultDeckSectionName = "Deck 1";
			// Default names used for new deck, bentcap, column section and foundation matrix
			// entries.
			m_strDefaultBentcapSectionName = "Bentcap 1";
			m_strDefaultColumnSectionName = "Cross Section 1";
			m_strDefaultColumnFoundationMatrixName = "Matrix 1";

			// The default time-history function strings each hold four space-separated values. The
			// zero variant differs in every position but the last.
			m_strDefaultTimeHistoryFunction = "10 1.0 0.0 0";
			m_strDefaultZeroTimeHistoryFunction = "1 0 0 0";
          
			// The working view offsets and the Def copies below start with identical values.
			m_dbOffsetPhi = -60.0f;
            m_dbOffsetTheta = 0.0f;
            m_dbOffsetKappa = 20.0f;
            m_dbZoomFactor = 1.0f;

			m_dbOffsetPhiDef = -60.0f;
			m_dbOffsetThetaDef = 0.0f;
			m_dbOffsetKappaDef = 20.0f;
			m_dbZoomFactorDef = 1.0f;

    		// Runs last, once every array and collection above exists, with true as its only
    		// argument.
    		InitVariables(true);
    	}
    	
    	private bool IsLicenseExpired ( )
    	{
    		// Only the date part is used, so the time of day has no effect on the result.
    		DateTime dtT = System.DateTime.Today ;
    		long YearT = (long)(dtT.Year);
    		long MonthT = (long)(dtT.Month);
    		long DayT = (long)(dtT.Day);
    		// The date is packed as year*10000 + month*100 + day. Month*100 + day stays below
    		// 10000, so comparing these integers orders dates the same way as the calendar.
    		long TODAY = YearT*10000 + MonthT*100 + DayT;
    		
    		// Expiration is packed the same way, and the comparison is strict less-than. On the
    		// expiration day itself the license still counts as valid; it counts as expired from
    		// the next day on.
    		if ( Expiration [0]*10000 + Expiration[1]*100 + Expiration[2] < TODAY )
    		{
    			return true;
    		}
    		
    		return false;
    	}

        /// <summary>
        /// 
        /// PUBLIC MEMBERS
        /// VERSION-RELATED ITEMS
        /// 
        /// </summary>
        public int m_intVersion {get; set;}
        /// <summary>
        /// Set in the constructor from the executing assembly's version, without its last
        /// component.
        /// </summary>
        public string m_strVersion{ get; set; }
        public string m_strSerialNumber{ get; set; }
        public string m_strReg4Number{ get; set; }
        public string m_strVersionShort {get;set;}
        public string m_strExpDate { get; set; }
		/// <summary>
		/// The constructor sets this to 50.
		/// </summary>
		public int m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS { get; set; }

		public int m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER {get;set;}
        public int m_intEDUCATIONAL_VERSION_VERSION_NUMBER {get;set;}
        public int m_intDONGLE_VERSION_VERSION_NUMBER {get;set;}
        public int m_intFULL_VERSION_VERSION_NUMBER {get;set;}

		// DormeRex Params
		public int m_intDORMEREXPARAMSIZE {get;set;}
		/// <summary>
		/// Capacity of m_strParam (one million), while m_intDORMEREXPARAMSIZE sizes m_dbParam
		/// (100000).
		/// </summary>
		public int m_intNUMBEROFSTRINGS {get;set;}
		/// <summary>
		/// Holds the k used for the per-span arrays, so code that indexes them can check against
		/// this value.
		/// </summary>
		public int m_intDormeRexModelSize {get;set;}
		/// <summary>
		/// The array holds m_intDORMEREXPARAMSIZE entries. Replacing it through the setter with a
		/// shorter array would no longer match that count.
		/// </summary>
		public double[] m_dbParam {get;set;}
		public string[] m_strParam {get;set;}
		
		public string m_strModelFullPath { get; set; }
		public string m_strModelFolder { get; set; }
		public string m_strModelWorkingFolder { get; set; }
		public string m_strWorkingFilename { get; set; }
		public string m_strTempFolder { get; set; }

		public bool m_blIsModified { get; set; }
		public bool m_blGoodFileName { get; set; }
		public string m_strFileName { get; set; }
		public string m_strFileNameSfx { get; set; }
		public string m_appParentPath { get; set; }
		
		public Process m_exeProcess { get; set; }
		public bool m_blModelLocked { get; set; }
		/// <summary>
		/// Holds the eight-slot Process array allocated in the constructor.
		/// </summary>
		public Process[] m_exeMultiProcess { get; set; }

		public string m_strLocalUserAppDataPath {get; set;}
		public string m_strMotionSelectionFilename { get; set; }
		
		public string m_strDefaultDeckSectionName { get; set; }
		public string m_strDefaultBentcapSectionName { get; set; }
		public string m_strDefaultColumnSectionName { get; set; }
		public string m_strDefaultColumnFoundationMatrixName { get; set; }
		
		public string m_strUniformDeckSectionName { get; set; }
		public string m_strUniformBentcapSectionName { get; set; }
		public string m_strUniformColumnSectionName { get; set; }
		public string m_strUniformShaftSectionName { get; set; }
		public string m_strUniformFoundationMatrixName { get; set; }

		public int m_intUnit { get; set; }
		public int m_intFEAType { get; set; }
		
		public int m_intNumberOfNaturalFrequencies { get; set; }
		
		public int m_intNumberOfSpans { get; set; }
		
		public int m_intEqualSpanLengths { get; set; }
		public double m_dbSpanLength { get; set; }		
		
		/// <summary>
		/// Has 100 entries regardless of m_intNumberOfSpans, so only the first entries up to the
		/// span count describe the model.
		/// </summary>
		public double[] m_dbMultiSpanLengths { get; set; }

		//4. Bridge Alignment
		public bool m_blMultiSpanActivateHorizontalAlignment { get; set; }
		public int m_intMultiSpanNumberofHorizontalCurves { get; set; }
		/// <summary>
		/// Sized k in the constructor, like the other curve arrays in this group.
		/// m_intMultiSpanNumberofHorizontalCurves says how many entries are meaningful.
		/// </summary>
		public double[] m_dbMultiSpanHoriBeginCurveLength { get; set; }		
		public double[] m_dbMultiSpanHoriRadius { get; set; }
		public int[] m_intMultiSpanHoriCurveDirection { get; set; }
		public double[] m_dbMultiSpanHoriCurveLength { get; set; }
		
		public bool m_blMultiSpanActivateVerticalAlignment { get; set; }
		public int m_intMultiSpanNumberofVerticalCurves { get; set; }
		public double m_dbMultiSpanBeginningSlope { get; set; }
		/// <summary>
		/// Sized k in the constructor. m_intMultiSpanNumberofVerticalCurves says how many entries
		/// are meaningful.
		/// </summary>
		public double[] m_dbMultiSpanVertBeginCurveLength { get; set; }
		public double[] m_dbMultiSpanVertCurveLength { get; set; }
		public double[] m_dbMultiSpanVertEndCurveSlope { get; set; }

		public double m_dbBeamDeckE { get; set; }
		public double m_dbBeamDeckG { get; set; }
		public double m_dbBoxGirderRho { get; set; }
		public double m_dbBeamDeckA { get; set; }
		public double m_dbBeamDeckIy { get; set; }
		public double m_dbBeamDeckIz { get; set; }
		public double m_dbBeamDeckJx { get; set; }
		public double m_dbBeamDeckWeightPerUnitLength { get; set; }
		
		public double m_dbBoxWidth { get; set; }
		public double m_dbBoxDepth { get; set; }
		public double m_dbTopSlabThickness { get; set; }
		public double m_dbBottomSlabThickness { get; set; }
		public int m_intNumberOfInteriorWebs { get; set; }
		public double m_dbInteriorWebThickness { get; set; }
		public double m_dbExteriorWebThickness { get; set; }
		public double m_dbExteriorWebOffset { get; set; }
		public double m_dbOverhangWidth { get; set; }
		public double m_dbOutsideThickness { get; set; }
		public double m_dbInsideThickness { get; set; }
		public double m_dbTopFilletWidth { get; set; }
		public double m_dbTopFilletDepth { get; set; }

		public double m_dbRightExteriorWebThickness { get; set; }
		public double m_dbRightExteriorWebOffset { get; set; }
		public double m_dbRightOverhangWidth { get; set; }
		public double m_dbRightOutsideThickness { get; set; }
		public double m_dbRightInsideThickness { get; set; }
		public double m_dbRightFilletWidth { get; set; }
		public double m_dbRightFilletDepth { get; set; }
		public double m_dbBottomFilletWidth { get; set; }
		public double m_dbBottomFilletDepth { get; set; }

		public double m_dbBentcapE { get; set; }
		public double m_dbBentcapG { get; set; }
		public double m_dbBentcapRho { get; set; }
		public double m_dbBentcapA { get; set; }
		public double m_dbBentcapIy { get; set; }
		public double m_dbBentcapIz { get; set; }
		public double m_dbBentcapJx { get; set; }
		public double m_dbBentcapWeightPerUnitLength { get; set; }
		public double m_dbBentcapHorizontalWidth { get; set; }
		public double m_dbBentcapVerticalHeight { get; set; }
		
		public int m_intNumberOfColumns { get; set; }
		public double m_dbColumnSpacing { get; set; }
		public int m_intColumnTopConnection { get; set; }

		/// <summary>
		/// One height per span slot, also sized k, zero until set.
		/// </summary>
		public double[] m_dbMultiSpanColumnHeights { get; set; }
		
		public bool m_blLinearColumn { get; set; }
		
		public double m_dbColumnE { get; set; }
		public double m_dbColumnG { get; set; }
		public double m_dbColumnRou { get; set; }
		public double m_dbColumnA { get; set; }
		public double m_dbColumnIy { get; set; }
		public double m_dbColumnIz { get; set; }
		public double m_dbColumnJx { get; set; }
		public double m_dbColumnCrackedAFactor { get; set; }
		public double m_dbColumnCrackedIyFactor { get; set; }
		public double m_dbColumnCrackedIzFactor { get; set; }
		public double m_dbColumnCrackedJxFactor { get; set; }
		
		public int m_intColumnCrossSectionType { get; set; }
		public double m_dbColumnDiameter { get; set; }

		public int m_intLongitudinalBarSizeNumber { get; set; }
		public int m_intNumLongitudinalBars { get; set; }
		public int m_intTransverseBarSizeNumber { get; set; }
		public double m_dbTransverseBarSpacing { get; set; }

		public double m_dbRecColumnLongitudinalWidth { get; set; }
		public double m_dbRecColumnTransverseWidth { get; set; }
		public int m_intRecColumnLongitudinalBarNumber { get; set; }
		public int m_intRecColumnNumberOfBars { get; set; }
		public int m_intRecColumnTransverseBarNumber { get; set; }
		public double m_dbRecColumnTransverseReinforcementSpacing { get; set; }
		
		public int m_intNonlinearColumnElementType { get; set; }
		public double m_dbLongitudinalSteelPercentage { get; set; }
		public double m_dbTransverseSteelPercentage { get; set; }
		
		public double m_dbSteelUnitWeight { get; set; }
		public double m_dbSteelYieldStrength { get; set; }
		public double m_dbSteelStrainLimit { get; set; }
		
		public double m_dbConcreteUnitWeight { get; set; }
		public double m_dbConcreteUnconfinedStrength { get; set; }
		
		public int m_intSteelMaterialType { get; set; }
		public int m_intCoverMaterialType { get; set; }
		public int m_intCoreMaterialType { get; set; }
		
		public double m_dbSteelYoungsModulus { get; set; }
		public double m_dbSteelStrainHardeningRatio { get; set; }
		/// <summary>
		/// The Steel02 parameters exposed as properties have no initializers, so each starts at 0
		/// until assigned.
		/// </summary>
		public double m_dbSteel02_R0 { get; set; }
		public double m_dbSteel02_cR1 { get; set; }

		public double m_dbSteel02_cR2 { get; set; }

		public double m_dbReinforcingSteelUltimateStress { get; set; }
		public double m_dbReinforcingSteelYoungModulus { get; set; }
		public double m_dbReinforcingSteelYoungModulusAtInitStrainHardening { get; set; }
    }
}
