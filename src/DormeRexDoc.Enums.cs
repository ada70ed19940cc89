namespace DormeRex
{
    // Enums nested in DormeRexDoc, with the values that the Doc's int fields hold.
    public partial class DormeRexDoc
    {
        // m_intUnit (0: SI, kN and m; 1: US, kip and in)
        public enum Unit
        {
            /// <summary>
            /// Stored as 0 or 1 in m_intUnit. Unit, UnitType and Units all name the same two
            /// values, so casting between them keeps the meaning only while the numbers stay
            /// matched.
            /// </summary>
            SI = 0,
            USCustomary = 1
        }

        // m_intUnit, as IsolationBearings names it
        public enum UnitType
        {
            MKS_Unit = 0,
            English_Unit = 1
        }

        /// <summary>
        /// Same 0 and 1 split of m_intUnit as Unit and UnitType.
        /// </summary>
        public enum Units
        {
            SI_kN_m_C = 0,
            US_kip_in_F = 1
        }

        // m_intNonlinearColumnElementType (0: force-based beam with hinges, 1: force-based Lobatto, 2: displacement-based)
        public enum NonlinearColumnElementType
        {
            ForceBased = 0,
            /// <summary>
            /// Value 1, the Lobatto variant, has no member, so casting 1 to this enum gives an
            /// unnamed value.
            /// </summary>
            DisplacementBased = 2
        }

        // m_intColumnElementType (0: nonlinearBeamColumn, else dispBeamColumn)
        public enum ColumnElementType
        {
            /// <summary>
            /// Only 0 is named. Every other stored value means dispBeamColumn, so compare against
            /// ForceBased rather than testing for another value.
            /// </summary>
            ForceBased = 0
        }

        // m_intPileElementType (0: forceBeamColumn, the value of files without it; 1: dispBeamColumn)
        public enum PileElementType
        {
            /// <summary>
            /// 0 has no member, so a field that was never set falls into the forceBeamColumn case.
            /// </summary>
            DisplacementBased = 1
        }

        // m_intUniformColumnLayout (0: equal spacing of columns for all bents)
        public enum BentUniformColumnLayout
        {
            Uniform = 0
        }

        // m_intFoundationType (BridgeFoundation: 0 fixed base, 1 piles in soil / soil springs, 2 foundation matrix)
        public enum FoundationType
        {
            FixedBase = 0,
            PilesInSoil = 1,
            FoundationMatrix = 2
        }

        // m_intOpenSees_algorithm (items of cboAlgorithm in OpenSeesParameters)
        public enum OpenSees_Algorithm
        {
            Newton = 0,
            ModifiedNewton = 1,
            KrylovNewton = 2,
            BFGS = 3
        }

        // m_intMultiSpanDeckCapConnection (FiniteElementMesh: 0 fixed link, 1 spring)
        public enum MultiDeckCapConnection
        {
            Fixed = 0,
            Spring = 1
        }

        // m_intMultiSpanActivateBearing[] (IsolationBearings: 1 when selected)
        public enum MultiSpanDeckActivateBearing
        {
            /// <summary>
            /// Only 1 is named. Any other value counts as not selected.
            /// </summary>
            Yes = 1
        }
    }
}
