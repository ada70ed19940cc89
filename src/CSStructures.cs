using System;
using System.Collections.Generic;

namespace DormeRex
{
    public class BENTCAP
    {
        public bool m_blBeingUsed { get; set; }
        public String m_strName { get; set; }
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
    }

    public class SECTION
    {
        public bool m_blBeingUsed { get; set; }
        public String m_strName { get; set; }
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
        public double m_dbOblongColumnLongitudinalWidth { get; set; }
        public double m_dbOblongColumnTransverseWidth { get; set; }
        public int m_intOblongOuterZoneColumnLongitudinalBarNumber { get; set; }
        public int m_intOblongOuterZoneColumnNumberOfBars { get; set; }
        public int m_intOblongInnerZoneColumnLongitudinalBarNumber { get; set; }
        public int m_intOblongInnerZoneColumnNumberOfBars { get; set; }
        public int m_intOblongColumnTransverseBarNumber { get; set; }
        public double m_dbOblongColumnTransverseReinforcementSpacing { get; set; }
        public bool m_blActivateSteelJacket { get; set; }
        public double m_dbSteelJacketThickness { get; set; }
        public bool m_blConsiderJacketConfinement { get; set; }
        public bool m_blConsiderJacketAsFibers { get; set; }
        public bool m_blUserDefinedMomentCurvature = false;
        public string m_strUserDefinedMomentCurvatureAboutLong;
        public bool m_blDiffUserDefinedMomentCurvatureAboutTrans = false;
        public string m_strUserDefinedMomentCurvatureAboutTrans;
        public double m_dbUserDefinedShearRigidityAboutLong;
        public bool m_blDiffUserDefinedShearRigidityAboutTrans;
        public double m_dbUserDefinedShearRigidityAboutTrans;
        public double m_dbUserDefinedTorsionalRigidity;
        public double m_dbUserDefinedAxialRigidity;

        //--Nonlinear Column Parameters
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
        //--Steel02 Material Parameters
        public double m_dbSteelYoungsModulus { get; set; }
        public double m_dbSteelStrainHardeningRatio { get; set; }
        public double m_dbSteel02_R0 { get; set; }
        public double m_dbSteel02_cR1 { get; set; }
        public double m_dbSteel02_cR2 { get; set; }
        public double m_dbSteel02_a1 { get; set; }
        public double m_dbSteel02_a2 { get; set; }
        public double m_dbSteel02_a3 { get; set; }
        public double m_dbSteel02_a4 { get; set; }
        public double m_dbSteel02_sigInit { get; set; }
        //--Reinforcing Steel Rebar Parameters
        public double m_dbReinforcingSteelUltimateStress { get; set; }
        public double m_dbReinforcingSteelYoungModulus { get; set; }
        public double m_dbReinforcingSteelYoungModulusAtInitStrainHardening { get; set; }
        public double m_dbReinforcingSteelStrainAtInitStrainHardening { get; set; }
        public double m_dbReinforcingSteelStrainAtPeakStress { get; set; }
        //--Core Concrete Material
        public double m_dbCoreConcreteCrushingStrain { get; set; }
        public double m_dbCoreConcreteUnloadingRatio { get; set; }
        public double m_dbCoreConcreteTensileStrength { get; set; }
        public double m_dbCoreConcreteTensileSofteningStiffness { get; set; }
        //--Cover Concrete Material
        public double m_dbCoverConcreteStrain { get; set; }
        public double m_dbCoverConcreteCrushingStrain { get; set; }
        public double m_dbCoverConcreteUnloadingRatio { get; set; }
        public double m_dbCoverConcreteTensileStrength { get; set; }
        public double m_dbCoverConcreteTensileSofteningStiffness { get; set; }
        //--Circular Column Fiber Section Parameters
        public double m_dbCircularAreaOfIndividualBar { get; set; }
        public double m_dbCircularCoreExternalRadius { get; set; }
        public double m_dbCircularCoreInternalRadius { get; set; }
        public int m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection { get; set; }
        public int m_intCircularCoreNumOfSubdivisionsInRadialDirection { get; set; }
        public double m_dbCircularCoverExternalRadius { get; set; }
        public double m_dbCircularCoverInternalRadius { get; set; }
        public int m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection { get; set; }
        public int m_intCircularCoverNumOfSubdivisionsInRadialDirection { get; set; }
        public int m_intCircularNumOfReinforcingBars { get; set; }
        public double m_dbCircularReinforcingRadius { get; set; }
        //--User Defined Fiber Section
        public bool m_blUserDefinedFiberSection { get; set; }
        public string m_strMaterialTclCodeSnippet { get; set; }
        public string m_strFiberSectionTclCodeSnippet { get; set; }
        //--Manually specify concrete properties
        public double m_dbCoreConcreteYoungsModulus { get; set; }
        public double m_dbCoreConcreteCompressiveStrength { get; set; }
        public double m_dbCoreConcreteStrain { get; set; }
        public double m_dbCoreConcreteCrushingStrength { get; set; }
        public double m_dbCoverConcreteYoungsModulus { get; set; }
        public double m_dbCoverConcreteCompressiveStrength { get; set; }
        public double m_dbCoverConcreteCrushingStrength { get; set; }
        public bool m_blManuallyModifyConcreteProperties { get; set; }
        //--Jacket Steel Material Parameters
        public double m_dbJacketSteelUnitWeight { get; set; }
        public double m_dbJacketSteelYieldStrength { get; set; }
        public int m_intJacketSteelMaterialType { get; set; }
        //--Jacket Steel02 Material Parameters
        public double m_dbJacketSteelYoungsModulus { get; set; }
        public double m_dbJacketSteelStrainHardeningRatio { get; set; }
        public double m_dbJacketSteel02_R0 { get; set; }
        public double m_dbJacketSteel02_cR1 { get; set; }
        public double m_dbJacketSteel02_cR2 { get; set; }
        public double m_dbJacketSteel02_a1 { get; set; }
        public double m_dbJacketSteel02_a2 { get; set; }
        public double m_dbJacketSteel02_a3 { get; set; }
        public double m_dbJacketSteel02_a4 { get; set; }
        public double m_dbJacketSteel02_sigInit { get; set; }
        public double m_dbJacketSteelStrainLimit { get; set; }
        //--Jacket Reinforcing Steel Rebar Parameters
        public double m_dbJacketReinforcingSteelUltimateStress { get; set; }
        public double m_dbJacketReinforcingSteelYoungModulus { get; set; }
        public double m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening { get; set; }
        public double m_dbJacketReinforcingSteelStrainAtInitStrainHardening { get; set; }
        public double m_dbJacketReinforcingSteelStrainAtPeakStress { get; set; }

        public SECTION Copy()
        {
            return (SECTION)MemberwiseClone();
        }
    }


    public class COLUMN
    {

    }

    public class DECK
    {
        public bool m_blBeingUsed { get; set; }
        public String m_strName { get; set; }
        public double m_dbBeamDeckE { get; set; }
        public double m_dbBeamDeckG { get; set; }
        public double m_dbBoxGirderRho { get; set; }
        public double m_dbBeamDeckA { get; set; }
        public double m_dbBeamDeckIy { get; set; }
        public double m_dbBeamDeckIz { get; set; }
        public double m_dbBeamDeckJx { get; set; }
        public double m_dbBeamDeckWeightPerUnitLength { get; set; }
        //Box Width
        public double m_dbBoxWidth { get; set; }
        //Box Depth
        public double m_dbBoxDepth { get; set; }
        //Top Slab Thickness
        public double m_dbTopSlabThickness { get; set; }
        //Bottom Slab Thickness
        public double m_dbBottomSlabThickness { get; set; }
        //Number of Interior Webs
        public int m_intNumberOfInteriorWebs { get; set; }
        //Interior Web Thickness
        public double m_dbInteriorWebThickness { get; set; }
        //Exterior Web Thickness
        public double m_dbExteriorWebThickness { get; set; }
        //Exterior Web Offset
        public double m_dbExteriorWebOffset { get; set; }
        //Overhang Width
        public double m_dbOverhangWidth { get; set; }
        //Outside Thickness
        public double m_dbOutsideThickness { get; set; }
        //Inside Thickness
        public double m_dbInsideThickness { get; set; }
        //Top Fillet Width
        public double m_dbTopFilletWidth { get; set; }
        //Top Fillet Depth
        public double m_dbTopFilletDepth { get; set; }
        //Right Exterior Web Thickness
        public double m_dbRightExteriorWebThickness { get; set; }
        //Right Exterior Web Offset
        public double m_dbRightExteriorWebOffset { get; set; }
        //Right Overhang Width
        public double m_dbRightOverhangWidth { get; set; }
        //Right Outside Thickness
        public double m_dbRightOutsideThickness { get; set; }
        //Right Inside Thickness
        public double m_dbRightInsideThickness { get; set; }
        //Bottom Fillet Width
        public double m_dbBottomFilletWidth { get; set; }
        //Bottom Fillet Depth
        public double m_dbBottomFilletDepth { get; set; }
    }

#if SECOND_COPY // FOUNDATIONMATRIX, MULTILINEARMAT and NAME are built from their fuller copies in DormeRexClasses.cs
    public class FOUNDATIONMATRIX
    {
        public bool m_blBeingUsed { get; set; }
        public String m_strName { get; set; }
        public double m_dbK1 { get; set; }
        public double m_dbK2 { get; set; }
        public double m_dbK3 { get; set; }
        public double m_dbK4 { get; set; }
        public double m_dbK5 { get; set; }
        public double m_dbK6 { get; set; }
        public double m_dbK7 { get; set; }
        public double m_dbK8 { get; set; }
        public bool m_blMultiLinearDir1 { get; set; }
        public bool m_blMultiLinearDir2 { get; set; }
        public bool m_blMultiLinearDir3 { get; set; }
        public string m_strMultiLinearDir1 { get; set; }
        public string m_strMultiLinearDir2 { get; set; }
        public string m_strMultiLinearDir3 { get; set; }
    }

    public class MULTILINEARMAT
    {
        public bool m_blBeingUsed { get; set; }
        public String m_strName { get; set; }
        public String m_strMultiLinearData { get; set; }
    }

    public class NAME
    {
        public String OldName;
        public String NewName;
    }
#endif

    public class SPANSECTIONS
    {
        public String DeckSection;
    }

    public class BENTSECTIONS
    {
        public String BentcapSection;
        public List<COLUMNSECTIONS> lstColumnSections;
        public BENTSECTIONS()
        {
            lstColumnSections = new List<COLUMNSECTIONS>();
        }
    }

    public class COLUMNSECTIONS
    {
        public double ColumnOffset;
        public double ColumnHeight;
        public String ColumnSection;
        public int ColumnConnection;
        public double ShaftHeight;
        public String ShaftSection;
        public String FoundationMatrix;
        public double BaseOffset;
        public double ColumnTopRigidLinkHeight;
    }

    public class PILECAP
    {
        public double Mass;
        public bool FixRotationAroundX;
        public bool FixRotationAroundY;
        public bool FixRotationAroundZ;
    }

    public class BENTMESHDATA
    {
        public List<BENTCAPMESHDATA> lstBentcapMeshData;
        public List<COLUMNMESHDATA> lstColumnMeshData;
        public int DeckNodeConnectedToBentcap;
        public int BentcapNodeConnectedToDeck;
        public int NumberOfColumns;

        public BENTMESHDATA()
        {
            lstBentcapMeshData = new List<BENTCAPMESHDATA>();
            lstColumnMeshData = new List<COLUMNMESHDATA>();
        }
    }

    public class COLUMNMESHDATA
    {
        public List<Int32> Nodes;
        public List<Int32> Elements;
        public Int32 BentNo;
        public Int32 NumberOfElements;
        public Int32 TopNode;
        public Double Height;
        public Double Offset;
        public Int32 ColumnConnection;
        public Double BaseOffset;
        public Int32 SectionNo;
        public Double ColumnTopRigidLinkHeight;
        public int[] ColumnTopRigidLinkNodes;

        public COLUMNMESHDATA()
        {
            Nodes = new List<Int32>();
            Elements = new List<Int32>();
            NumberOfElements = 0;
            BentNo = -1;
            Height = 0;
            Offset = 0;
            ColumnConnection = 2;
            ColumnTopRigidLinkNodes = new int[] { -1, -1 };
        }
    }

    public class BENTCAPMESHDATA
    {
        public List<Int32> Nodes;
        public List<Int32> Elements;
        public Int32 BentNo;
        public Int32 NumberOfElements;
        public Double Length;
        public Double StartOffset;
        public Int32 StartNode;

        public BENTCAPMESHDATA()
        {
            Nodes = new List<Int32>();
            Elements = new List<Int32>();
        }
    }


    public class TIMEHISTORYFUNCTION
    {
        public bool m_blBeingUsed;
        public String m_strName;
        public String Function;

        public TIMEHISTORYFUNCTION()
        {
            Function = "";
        }

    }

    public class SOILSPRINGTIMEHISTORYINPUT
    {
        public String m_strName;
    }

    //For Layout
    public class SOILSPRINGTIMEHISTORYINPUTLAYOUT
    {
        public List<SOILSPRINGTIMEHISTORYINPUT> lstSoilSpringTimeHistoryInput;

        public SOILSPRINGTIMEHISTORYINPUTLAYOUT()
        {
            lstSoilSpringTimeHistoryInput = new List<SOILSPRINGTIMEHISTORYINPUT>();
        }
    }

    //For Depth
    public class SOILSPRINGTIMEHISTORYINPUTDEPTH
    {
        public List<SOILSPRINGTIMEHISTORYINPUT> lstSoilSpringTimeHistoryInput;

        public SOILSPRINGTIMEHISTORYINPUTDEPTH()
        {
            lstSoilSpringTimeHistoryInput = new List<SOILSPRINGTIMEHISTORYINPUT>();
        }
    }

    //For Column
    public class SOILSPRINGTIMEHISTORYINPUTCOLUMN
    {
        public List<SOILSPRINGTIMEHISTORYINPUTDEPTH> lstSoilSpringTimeHistoryInputDepth;

        public SOILSPRINGTIMEHISTORYINPUTCOLUMN()
        {
            lstSoilSpringTimeHistoryInputDepth = new List<SOILSPRINGTIMEHISTORYINPUTDEPTH>();
        }
    }

    //For Bent
    public class SOILSPRINGTIMEHISTORYINPUTBENT
    {
        public List<SOILSPRINGTIMEHISTORYINPUTCOLUMN> lstSoilSpringTimeHistoryInputColumn;

        public SOILSPRINGTIMEHISTORYINPUTBENT()
        {
            lstSoilSpringTimeHistoryInputColumn = new List<SOILSPRINGTIMEHISTORYINPUTCOLUMN>();
        }
    }

    public class DISPHISTINFO
    {
        public String SetNumber;
        public double TimeStep;
        public int NumberOfPoints;
    }


    public class PILEFOUNDATION
    {
        public double PilecapDimension1;
        public double PilecapDimension2;
        public double PilecapDepth;
        public double PilecapSteelReinforcement;
        public double PilecapVolume;
        public double PileDiameter;
        public double PileThickness;
        public double Pilefye;
        public double PileSpacing;
        public double PileLength;
        public int NumberOfPiles;
        public double EnlargedPilecapDimension1;
        public double EnlargedPilecapDimension2;
        public double PilecapEmbedmentDepth;
        public double SteelWeightEstimateFooting;
        public Boolean IsPipePile;
        public double AxialForce;
        public double YoungsModulus;
        public double MomentOfInertia;
        public double CriticalLiquefactionLayerThickness;
        public double AreaOfLongitudinalReinforcingSteel;
        public double ExtraParameter1;
        public double ExtraParameter2;
        public double ExtraParameter3;
        public double ExtraParameter4;
        public double ExtraParameter5;
    }

    public class QZSOILSPRING
    {
        public Double Displacement;
        public Double Force;
    }

}
