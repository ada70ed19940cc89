/*
 * Declares data classes that only hold values in public properties. None has methods, constructors
 * or validation, so other code fills, reads and links them. Records point at one another through
 * long numbers such as node, material and element IDs, not object references, and nothing here
 * checks that those numbers match an existing record. Numbers start at zero, booleans at false,
 * and strings and the two lists at null until assigned. No class overrides Equals or GetHashCode,
 * so two instances with identical values still compare unequal.
 */
using HelixToolkit.Wpf;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;

namespace DormeRex
{
    #region other classes

    /// <summary>
    /// Pairs an old and a new long with nothing tying them together; both start at 0, so a fresh
    /// instance cannot tell an unset number from a real zero.
    /// </summary>
    public class INT_NAME
    {
        public long OldNumber { get; set; }
        public long NewNumber { get; set; }
    }

    /// <summary>
    /// String counterpart of INT_NAME; both properties start null, so code comparing or matching
    /// names has to handle null on either side.
    /// </summary>
    public class NAME
    {
        public string OldName { get; set; }
        public string NewName { get; set; }
    }

    /// <summary>
    /// Holds eight independent doubles K1 to K8 plus, for each of three directions, a flag and a
    /// string. Setting a flag does not require its string, and clearing it does not reset the
    /// string, so readers must check the flag before trusting the text.
    /// </summary>
    public class FOUNDATIONMATRIX
    {
        public string m_strName { get; set; }
        public double m_dbK1 { get; set; }
        public double m_dbK2 { get; set; }
        public double m_dbK3 { get; set; }
        public double m_dbK4 { get; set; }
        public double m_dbK5 { get; set; }
        public double m_dbK6 { get; set; }
        public double m_dbK7 { get; set; }
        public double m_dbK8 { get; set; }
        public bool m_blBeingUsed { get; set; }
        public bool m_blMultiLinearDir1 { get; set; }
        public bool m_blMultiLinearDir2 { get; set; }
        public bool m_blMultiLinearDir3 { get; set; }
        public string m_strMultiLinearDir1 { get; set; }
        public string m_strMultiLinearDir2 { get; set; }
        public string m_strMultiLinearDir3 { get; set; }
    }

    /// <summary>
    /// Material record for the multi-linear elements, carrying its own ID, a material-props number,
    /// a name, option and data strings, and several doubles. Nothing here parses
    /// m_strMultiLinearData or checks it against m_strMultiLinearOption.
    /// </summary>
    public class MULTILINEARMAT
    {
        public long m_lngMultiLinearMatID { get; set; }
        public long m_lngMatProps { get; set; }
        public double m_dbMatPropsF { get; set; }
        public string m_strName { get; set; }
        public string m_strMultiLinearOption { get; set; }
        public string m_strMultiLinearData { get; set; }
        public bool m_blBeingUsed { get; set; }
        public bool m_blIsPreLoad { get; set; }      
        public bool m_blIsPDelta { get; set; }
        /// <summary>
        /// Plain string with no fixed set of values enforced here; any unit handling is up to the
        /// code that reads it.
        /// </summary>
        public string m_strUnit { get; set; }
        public double m_dbEA { get; set; }
        public double m_dbUnknown2 { get; set; }
        public double m_dbUnknown3 { get; set; }
    }

    /// <summary>
    /// Carries the same no-shear-energy and helical properties as MULTILINEARELMT under the same
    /// names, keyed by an element number. The two classes share no base type and nothing keeps them
    /// in step, so copying between them is up to callers.
    /// </summary>
    public class MULTILINEARELMTEXTRA
    {
        public long m_lngMultiLinearElement { get; set; }
        public bool m_blNoShearEnergy { get; set; }
        public bool m_blHelical { get; set; }
        public double m_dbHelicalRadius { get; set; }
        public double m_dbHelicalRise { get; set; }
        public double m_dbHelicalTop { get; set; }
        public double m_dbHelicalBot { get; set; }
    }

    /// <summary>
    /// Element record that refers to two nodes and a material both by number (m_lngNode1,
    /// m_lngNode2, m_lngMat) and by material name (m_strMatName). The class does not keep the
    /// number and the name consistent, so a change to one needs a matching change to the other.
    /// </summary>
    public class MULTILINEARELMT
    {
        public long m_lngMultiLinearElement { get; set; }
        public bool m_blDefaultsCheck { get; set; }
        public bool m_blOutput { get; set; }
        public bool m_blFibers { get; set; }
        public bool m_blShearDefor { get; set; }
        /// <summary>
        /// Starts at 0 like m_intLayers below; nothing here sets a minimum count.
        /// </summary>
        public int m_intIntegrationPoints { get; set; }
        public long m_lngNode1 { get; set; }
        public long m_lngNode2 { get; set; }
        public long m_lngMat { get; set; }
        public String m_strMatName { get; set; }
        public double m_dbSectionArea { get; set; }
        public double m_dbIy { get; set; }
        public double m_dbIz { get; set; }
        public double m_dbJ { get; set; }
        public double m_dbBeta { get; set; }
        public double m_dbDefaultsY { get; set; }
        public double m_dbDefaultsZ { get; set; }
        public int m_intRGB { get; set; }
        public String m_strName { get; set; }
        public int m_intLayers { get; set; }
        public bool m_blBeingUsed { get; set; }
        public bool m_blIsInPGTable { get; set; }
        public bool m_blIsPreLoad { get; set; }
        public bool m_blNoShearEnergy { get; set; }
        public bool m_blHelical { get; set; }
        public double m_dbHelicalRadius { get; set; }
        public double m_dbHelicalRise { get; set; }
        public double m_dbHelicalTop { get; set; }
        public double m_dbHelicalBot { get; set; }


    }

    /// <summary>
    /// Every double below starts at 0, so a material built with only some values assigned silently
    /// keeps zero for the rest. The class does not check that the values are consistent with
    /// m_strOption.
    /// </summary>
    public class BRIDGEMATERIAL
    {
        public long m_lngMatProps { get; set; }
        public double m_dbMatPropsF { get; set; }
        public string m_strName { get; set; }
        public string m_strOption { get; set; }
        public int m_intRGB { get; set; }
        public bool m_blBeingUsed { get; set; }
        public bool m_blIsPreLoad { get; set; }
        public double EE { get; set; }
        public double GG { get; set; }
        public double DD { get; set; }
        public double FE { get; set; }
        public double ND { get; set; }
        public double TD { get; set; }
        public double AA { get; set; }
        public double BW { get; set; }
        public double WD { get; set; }
        public double NT { get; set; }
        public double WB { get; set; }
        public double WT { get; set; }
        public double BC { get; set; }
        public double WM { get; set; }
        public double WU1 { get; set; }
        public double WU2 { get; set; }
        public double DU { get; set; }
        public double HI { get; set; }
        public double BI { get; set; }
        public double CJ { get; set; }
        public double WJ { get; set; }
        public double ML1 { get; set; }
        public double ML2 { get; set; }
        public double DV { get; set; }
        public double ID { get; set; }
        public double WV { get; set; }
        public double M1 { get; set; }
        public double M2 { get; set; }
        public double HV { get; set; }
        public double AV { get; set; }
        public double IV { get; set; }
        public double JV { get; set; }
        public double TY { get; set; }
        public double IX { get; set; }
        public double IZ { get; set; }
        public double JJ { get; set; }
        public double SX { get; set; }
        public double SZ { get; set; }
        public double CC { get; set; }
        public double U1 { get; set; }
        public double U2 { get; set; }
        public double NF { get; set; }
        public double FY { get; set; }
        public double FU { get; set; }
        public double HA { get; set; }
        public double TB { get; set; }
        public double NB { get; set; }
        public double AH { get; set; }
        public double AU { get; set; }
        public double NH { get; set; }
        public double NU { get; set; }
        public double PH { get; set; }
        public double NP { get; set; }
        public double T1 { get; set; }
        public double T2 { get; set; }
        public double NT1 { get; set; }
        public double C1 { get; set; }
        public double C2 { get; set; }
        public double CT { get; set; }
    }

    /// <summary>
    /// Element record that mirrors most of MULTILINEARELMT and adds its own ID, a material-props
    /// pair and instrumentation indexes. The two classes share no base type, so code handling both
    /// must touch each property set separately.
    /// </summary>
    public class BRIDGEELMT
    {
        public long m_lngID { get; set; }
        public long m_lngMatProps { get; set; }
        public double m_dbMatPropsF { get; set; }
        public bool m_blDefaultsCheck { get; set; }
        public bool m_blOutput { get; set; }
        public bool m_blShearDefor { get; set; }
        public long m_lngNode1 { get; set; }
        public long m_lngNode2 { get; set; }

        public long m_lngMat { get; set; }
        public String m_strMatName { get; set; }

        public double m_dbSectionArea { get; set; }
        public double m_dbIy { get; set; }
        public double m_dbIz { get; set; }
        public double m_dbJ { get; set; }
        public double m_dbBeta { get; set; }
        public double m_dbDefaultsY { get; set; }
        public double m_dbDefaultsZ { get; set; }
        public double m_ipDefaultsY { get; set; }
        public double m_ipDefaultsZ { get; set; }
        public int m_intRGB { get; set; }
        public String m_strName { get; set; }
        public int m_intLayers { get; set; }
        public bool m_blBeingUsed { get; set; }
        public bool m_blIsInPGTable { get; set; }
        public bool m_blIsPreLoad { get; set; }

        #region instrumentation section

        /// <summary>
        /// These four indexes default to 0, which is also a valid list position. Zero therefore
        /// means "none" only if callers store some other sentinel value for unlinked elements.
        /// </summary>
        public int m_intRelAccListIndex { get; set; }
        public int m_intRelAccSensorListIndex { get; set; }
        public int m_intRelDisplListIndex { get; set; }
        public int m_intRelRotListIndex { get; set; }

        #endregion

        public bool m_blNoShearEnergy { get; set; }
        public bool m_blHelical { get; set; }
        public double m_dbHelicalRadius { get; set; }
        public double m_dbHelicalRise { get; set; }
        public double m_dbHelicalTop { get; set; }
        public double m_dbHelicalBot { get; set; }
    }

    /// <summary>
    /// Names a set of nodes with one reference node; the reference node is stored as a bare number
    /// and nothing requires it to appear in m_lstNodes.
    /// </summary>
    public class BRIDGE_NODE_GROUP
    {
        public long m_lngID { get; set; }
        public string m_strName { get; set; }
        public long m_lngReferenceNode { get; set; }
        public bool m_blBeingUsed { get; set; }

        /// <summary>
        /// A field rather than an auto-property, so WPF data binding, which works only on
        /// properties, cannot reach it. It also starts null, so a list must be assigned before any
        /// node is added.
        /// </summary>
        public List<long> m_lstNodes; //internal use
    }

    public class BRIDGE_ELEMENT_GROUP
    {
        public long m_lngID { get; set; }
        public string m_strName { get; set; }
        public bool m_blBeingUsed { get; set; }

        /// <summary>
        /// Same pattern as m_lstNodes: a null-initialised public field that a caller must create
        /// before use. Element numbers in it are not checked for duplicates.
        /// </summary>
        public List<long> m_lstElements; //internal use
    }
    /// <summary>
    /// Links two nodes with a material-props number and three mass values. m_intType and m_intunit
    /// are plain ints with no enum or range check, so any value can be stored.
    /// </summary>
    public class BRIDGEBEARING
    {
        public double m_dbOpenTol { get; set; }
        public long m_lngMatProps { get; set; }
        public double m_dbMatPropsF { get; set; }
        public bool m_blDefaultsCheck { get; set; }
        public bool m_blOutput { get; set; }
        public long m_lngNode1 { get; set; }
        public long m_lngNode2 { get; set; }
        public double m_dbMass1 { get; set; }
        public double m_dbMass2 { get; set; }
        public double m_dbMass3 { get; set; }
        public int m_intRGB { get; set; }
        public String m_strName { get; set; }
        public bool m_blBeingUsed { get; set; }

        public int m_intType { get; set; }
        public int m_intunit { get; set; }
    }

    /// <summary>
    /// Six stiffness-named doubles, three translational and three rotational by naming, all
    /// starting at 0; a bearing built without setting them has zero in every direction.
    /// </summary>
    public class BRIDGEBEARINGMAT
    {
        public long m_lngMatProps { get; set; }
        public double m_dbMatPropsF { get; set; }
        public String m_strName { get; set; }
        public int m_intRGB { get; set; }
        public bool m_blBeingUsed { get; set; }

        public double m_dbKx { get; set; }
        public double m_dbKy { get; set; }
        public double m_dbKz { get; set; }
        public double m_dbKxx { get; set; }
        public double m_dbKyy { get; set; }
        public double m_dbKzz { get; set; }

    }
    /// <summary>
    /// Holds six mass values plus the shared material-props, name, colour and in-use fields. Its
    /// property set matches BRIDGEBEARINGMASSMAT, but as an unrelated type one cannot be passed
    /// where the other is expected.
    /// </summary>
    public class BRIDGEMASSMAT
    {
        public double m_dbXMass { get; set; }
        public double m_dbYMass { get; set; }
        public double m_dbZMass { get; set; }
        public double m_dbXXMass { get; set; }
        public double m_dbYYMass { get; set; }
        public double m_dbZZMass { get; set; }
        public long m_lngMatProps { get; set; }
        public double m_dbMatPropsF { get; set; }
        public String m_strName { get; set; }
        public int m_intRGB { get; set; }
        public bool m_blBeingUsed { get; set; }
    }

    /// <summary>
    /// Same properties as BRIDGEMASSMAT in a different order; converting between the two means
    /// copying each property by hand.
    /// </summary>
    public class BRIDGEBEARINGMASSMAT
    {
        public long m_lngMatProps { get; set; }
        public double m_dbMatPropsF { get; set; }
        public String m_strName { get; set; }
        public int m_intRGB { get; set; }
        public bool m_blBeingUsed { get; set; }

        public double m_dbXMass { get; set; }
        public double m_dbYMass { get; set; }
        public double m_dbZMass { get; set; }
        public double m_dbXXMass { get; set; }
        public double m_dbYYMass { get; set; }
        public double m_dbZZMass { get; set; }
    }
    #endregion
}
