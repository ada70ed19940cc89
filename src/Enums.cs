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
}
