namespace DormeRex
{
    // Unit systems as DormeRexDoc.m_intUnit holds them (0: SI, kN and m; 1: US, kip and in).
    public static class unittype
    {
        public const int SI = 0;
        public const int AASHTO = 1;
    }

    // Items of the steel material list of ColumnFiberSection (m_intSteelMaterialType).
    public enum UC_SteelMaterial
    {
        MENEGOTTO_PINTO = 2
    }

    // Items of the concrete material lists of ColumnFiberSection (m_intCoreMaterialType, m_intCoverMaterialType).
    public enum UC_ConcreteMaterial
    {
        CONCRETE04 = 2
    }

    // Version numbers as DormeRexDoc.m_intVersion holds them (DormeRexDoc constructor: EDU 0, DONGLE 1, FULL 8, UNRESTRICTED 9).
    public enum AppVersion
    {
        StudentVersion = 0
    }

    // Analysis types as DormeRexDoc.m_intFEAType holds them (main window radio buttons: 0 pushover, 1 mode shape,
    // 2 ground shaking with multiple motions, 3 time history input).
    public enum FEATypes
    {
        EigenValueAnalysis = 1,
        MultipleBaseAnalysis = 2,
        TimeHistoryAnalysis = 3
    }

    public enum FEAType
    {
        STATIC_PUSHOVER = 0,
        EIGENVALUE_ANALYSIS = 1,
        DYNAMIC_ANALYSIS = 2,
        MPA_ANALYSIS = 3,
        NLTH = 3
    }

    public enum FEAnalysisType
    {
        PushoverAnalysis = 0,
        EigenAnalysis = 1,
        IncrementalDynamicAnalysis = 2,
        NLTHanalysis = 3
    }

    public enum MSBFEAType
    {
        Multiple_Motion = 2,
        Multiple_Support = 3
    }

    // Unit systems as DormeRexDoc.m_intUnit holds them (0: SI, 1: US).
    public enum MSBUnit
    {
        Metric = 0,
        English = 1
    }

    public enum UNIT
    {
        METRIC = 0,
        US = 1
    }

    public enum Units
    {
        SI = 0,
        US = 1
    }

    public enum srcUnit
    {
        SI = 0,
        English = 1
    }

    // Items of the steel material list of ColumnFiberSection (Elastic, Steel01, Steel02, ReinforcingSteel).
    public enum eSteelMat
    {
        linear = 0,
        steel01 = 1,
        steel02 = 2,
        reinforcing = 3
    }

    // Column cross section types (m_intColumnCrossSectionType, DormeRexDoc_SectionalProperties.cs).
    public enum eSection
    {
        eCircular = 0,
        eOctagonal = 1,
        eHexagonal = 2,
        eRect = 3,
        eOblong = 4
    }

    // Concrete materials (m_intCoreMaterialType, m_intCoverMaterialType): Elastic, ENT, Concrete01, Concrete02, Concrete07.
    public enum eConcreteMat
    {
        linear = 0,
        ENT = 1,
        Popovics = 2,
        ModPop = 3,
        SDC = 4
    }

    // Nonlinear column elements (m_intNonlinearColumnElementType; 0: beam with hinges).
    public enum eColumnElement
    {
        beamWithHinge = 0
    }

    // Abutment models (m_intAbutmentModelType: 0 elastic, 1 roller, 2 SDC2004, 3/4 SDC2010 sand/clay, 5 ElasticPPGap, 6 hyperbolic).
    public enum MSBAbutmentModelType
    {
        Simple_Friction_Bearing = 1,
        L_M_Bilin_Spring_and_Bearing = 2,
        L_M_Bilin_Spring_Linear_Bearing_N_PP_Gap = 5
    }

    // m_intMultiMotion_ComputeResponseType (GroundInputMotions: 0 entire record, 1 partial record, which runs up to the end time
    // m_dbMultiMotion_TotalTime that ReadMiscOutput compares Full_Time_History runs with).
    public enum MSBMultiMotion_ComputeResponseType
    {
        Full_Time_History = 1
    }
}
