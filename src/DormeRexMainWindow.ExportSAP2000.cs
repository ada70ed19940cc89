/*
 * Writes the bridge model held in msbDoc to a SAP2000 text file. Version 0 selects the table form,
 * written as "<name>.s2k"; any other Version selects the keyword form, written as "<name>_V7.s2k".
 * Models with features the export cannot express are rejected with a message box first. Otherwise
 * the file is opened and sections are written in a fixed order: joints, restraints, constraints,
 * foundation springs, materials, frame sections, frames, link properties, links and loads. Frame
 * and link numbers come from running counters that several sections share, so groups must be
 * written in the same order wherever they are numbered.
 */
using System;
using System.IO;
using System.Drawing;

using OpenTK;
using OxyPlot;
using Microsoft.Win32;
using OxyPlot.Series;

using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;

using System.Windows.Forms.Integration;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for DormeRexMainWindow.xaml
	/// </summary>
	public partial class DormeRexMainWindow : Window
	{
        bool ExportSAP2000(int Version = 0)
        {
            // This text lists, in words, the conditions tested further down. It is shown whenever
            // any of them fails.
            string msgConstraints = string.Format("Exporting to SAP2000 .s2k file will work only if all of the following conditions are met:\n") +
				"1) The column is linearly elastic\n" + "2) The abutment model is Elastic or Roller\n" +
				"3) The foundation must be Rigid-Base or Foundation Matrix\n" + "4) There is no Deck Hinge, no Isolation Bearing and no Steel Jacket, and\n" +
				"5) Analysis option is Pushover (Monotolic) or Mode Shape Analysis\n";

			int i, j;

			// A deck hinge blocks the export only when its activate flag is exactly 1. The scan
			// stops at the first active hinge.
			bool blDH = false;
			for( j=0; j<msbDoc.m_intMultiSpanNumberOfDeckHinges; j++ )
			{
				if( msbDoc.m_intMultiSpanActivateDeckHinge[j] == 1 ) {
					blDH = true;
					break;
				}
			}

			bool blIB = false;
			// Bearing flags and jacket sizes are stored per bent, so m_intNumberOfSpans-1 entries
			// are scanned. For 3 spans, indices 0 and 1 are checked.
			for( i=0; i<msbDoc.m_intNumberOfSpans-1; i++ )
			{
				if( msbDoc.m_intMultiSpanActivateBearing[i] == 1 ) {
					blIB = true;
					break;
				}
			}

			bool blJK = false;
			for( i=0; i<msbDoc.m_intNumberOfSpans-1; i++ )
			{
				// A jacket counts only when both its length and its thickness are positive, so a
				// zero-thickness jacket does not block the export.
				if( msbDoc.m_dbMultiSpanJacketLength[i]>0.0 && msbDoc.m_dbMultiSpanJacketThickness[i]>0.0 ) {
					blJK = true;
					break;
				}
			}

			bool blNLC = false;
			// Each column element's section number indexes m_lstSections. A single non-linear
			// section is enough to reject the model.
			for( i=0; i<msbDoc.m_intNumMultiSpanColumnElements; i++ )
			{
				int intSecNum = msbDoc.m_intColumnElementSectionNo[i];
				if( !msbDoc.m_lstSections[intSecNum].m_blLinearColumn ) {
					blNLC = true;
					break;
				}
			}

			// To pass, FEAType must be 0 or 1, the abutment model 0 or 1, PushoverType 0, and the
			// foundation type anything but 1. Later code writes fixed bases for foundation type 0
			// and coupled springs for type 2.
			if( msbDoc.m_intFEAType>=2 || msbDoc.m_intFoundationType==1 || blNLC
				|| msbDoc.m_intAbutmentModelType>=2 || msbDoc.m_intPushoverType!=0 || blDH || blIB || blJK ) {
					System.Windows.MessageBox.Show( msgConstraints, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation );
					return false;
			}

			// Both names go in a folder named m_strFileName plus m_strFileNameSfx. With name "Br1"
			// and suffix "_out", Version 0 gives "Br1_out\Br1.s2k".
			string strFileName = msbDoc.m_strFileName + "_V7.s2k";
			if( Version==0 ) strFileName = msbDoc.m_strFileName + ".s2k";
			string strPath = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + strFileName;
			string strFullPath = msbDoc.m_strModelFolder + "\\" + strPath;

			StreamWriter swOutput = null;
			// The folder and the writer path are both relative, so they resolve against the
			// process's current directory. strFullPath, which adds m_strModelFolder, is used only
			// in the success message.
			Directory.CreateDirectory(msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);
			try {
				// If the file cannot be opened, the exception text is shown and the method returns
				// false before anything is written.
				swOutput = new StreamWriter( strPath );
			}
			catch( Exception ex ) {
				string msgError = string.Format( "Cannot create file '{0}': {1}.", strFileName, ex );
				System.Windows.MessageBox.Show( msgError, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation );
				return false;
			}

			string strUnitLength, strUnitForce;
			// Unit 0 writes metres and KN. Any other value writes inches and Kip, and also
			// switches the header temperature unit and the scale factors below.
			if( msbDoc.m_intUnit == 0 ) {
				strUnitLength = "m";
				strUnitForce = "KN";
			}
			else {
				strUnitLength = "in";
				strUnitForce = "Kip";
			}

			if( Version == 0 ) {
				// Header
				swOutput.WriteLine("TABLE:  \"PROGRAM CONTROL\"");
				// CurrUnits is assembled from force, length and a temperature letter, for example
				// "KN, m, C" for unit 0 and "Kip, in, F" otherwise.
				swOutput.WriteLine("   ProgramName=SAP2000   Version=15.0.1   ProgLevel=Educational   LicenseOS=Yes   LicenseSC=Yes   LicenseBR=No   LicenseHT=No   CurrUnits=\"" + strUnitForce + ", " + strUnitLength + (msbDoc.m_intUnit == 0 ? ", C" : ", F") + "\"   SteelCode=AISC-ASD89   ConcCode=\"ACI 318-99\"   AlumCode=\"AA-ASD 2000\" _");
				swOutput.WriteLine("        ColdCode=AISI-ASD96   BridgeCode=\"AASHTO LRFD 2007\"   RegenHinge=No");
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"ACTIVE DEGREES OF FREEDOM\"");
				swOutput.WriteLine("   UX=Yes   UY=Yes   UZ=Yes   RX=Yes   RY=Yes   RZ=Yes");
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"ANALYSIS OPTIONS\"");
				swOutput.WriteLine("   Solver=Advanced   SolverProc=Auto   Force32Bit=No   StiffCase=None   GeomMod=No");
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"COORDINATE SYSTEMS\"");
				swOutput.WriteLine("   Name=GLOBAL   Type=Cartesian   X=0   Y=0   Z=0   AboutZ=0   AboutY=0   AboutX=0");
				swOutput.WriteLine("");
			}

			swOutput.WriteLine(";     ");
			// π is taken as Acos(-1) and is used to turn degrees into radians for the bent axes.
			double Pi = Math.Acos( -1.0 );
			if( Version==0 ) {
				swOutput.WriteLine("TABLE:  \"JOINT COORDINATES\"");
			}
			else {
				swOutput.WriteLine("");
				swOutput.WriteLine("SYSTEM");
				swOutput.WriteLine("  DOF=UX,UY,UZ,RX,RY,RZ  LENGTH={0}  FORCE={1}  ", strUnitLength, strUnitForce );
				swOutput.WriteLine("");
				swOutput.WriteLine("COORDINATE");
				// One local coordinate system is written per bent, named CSYS{i+2}, so the first
				// bent gets CSYS2. The foundation spring section refers to bents by the same i+2
				// names.
				for( i=0; i<msbDoc.m_intNumberOfSpans-1; i++ )
				{
					double dbSkewAngle = msbDoc.m_dbGlobalSkewAngle;
					if( msbDoc.m_blUseIndividualSkewAngles )
						dbSkewAngle = msbDoc.m_dbMultiSpanBentSkewAngles[i];

					// The bent axis angle is the negated sum of bearing and skew, in radians. For
					// example, bearing 0 and skew 30 give -30°, so X=(0.866,-0.5) and Y=(cos 60°,
					// sin 60°)=(0.5,0.866).
					double dbBearing = -(msbDoc.m_dbMultiSpanBentBearings[i+1] + dbSkewAngle) * Pi / 180.0;

					swOutput.WriteLine("  NAME=CSYS{0:d}", i+2);
					swOutput.WriteLine("      X={0,15:e6} Y={1,15:e6}   Z=0", Math.Cos(dbBearing), Math.Sin(dbBearing) );
					swOutput.WriteLine("      X={0,15:e6} Y={1,15:e6}   Z=0", Math.Cos(dbBearing+Pi/2.0), Math.Sin(dbBearing+Pi/2.0) );
				}
				swOutput.WriteLine("");
				swOutput.WriteLine("JOINT");
			}

			// The format is chosen once, before the joint loop. The keyword form prints
			// coordinates in exponent notation, the table form in general notation.
			string strFrmt = "    {0,6:d}    X={1:e}  Y={2:e}  Z={3:e}";
			if( Version==0 ) {
				strFrmt = "   Joint={0:d}   CoordSys=GLOBAL   CoordType=Cartesian  XorR={1:g}   Y={2:g}   Z={3:g}  SpecialJt=No";
			}

			double dbUnitConvert1 = 1.0;
			double dbUnitConvert2 = 1.0;
			double dbUnitConvert3 = 1.0;
			// Unit 1 scales lengths by 12, areas by 144 and second moments and torsion constants
			// by 144², so an area of 2 becomes 288.
			if( msbDoc.m_intUnit == 1 ) {
				dbUnitConvert1 = 12.0;
				dbUnitConvert2 = 144.0;
				dbUnitConvert3 = 144.0 * 144.0;
			}

			// Joint Coordinates
			for( i=0; i<msbDoc.m_intNumMultiSpanNodes; i++ )
			{
				// Joint numbers are the node index plus 1, so node 0 becomes joint 1. The frame
				// connectivity below applies the same +1 to m_intColumnEles. The other node arrays
				// (base, tied, deck-end, abutment) are written without this offset.
				if( msbDoc.m_intUnit == 0 ) {
					swOutput.WriteLine(strFrmt, i+1,
						msbDoc.m_dbBeamCoor[i,0], msbDoc.m_dbBeamCoor[i,1], msbDoc.m_dbBeamCoor[i,2] );
				}
				else {
					// With unit 1, each coordinate is multiplied by 12, so x=2.5 is written as 30.
					swOutput.WriteLine(strFrmt, i+1,
						msbDoc.m_dbBeamCoor[i,0] * dbUnitConvert1, msbDoc.m_dbBeamCoor[i,1] * dbUnitConvert1, msbDoc.m_dbBeamCoor[i,2] * dbUnitConvert1 );
				}
			}
	
			if( Version==0 ) {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"JOINT RESTRAINT ASSIGNMENTS\"");
			}
			else {
				swOutput.WriteLine("");
				swOutput.WriteLine("RESTRAINT");
			}
			// Base restraints are written only for foundation type 0. Type 2 bases are instead
			// held by the coupled springs written further down.
			if( msbDoc.m_intFoundationType==0 ) {
				for( i=0; i<msbDoc.m_intNumMultiSpanBaseNodes; i++ )
				{
					// A multi-column bent with column top connection 0 has its base translations
					// fixed and its rotations free. In every other case all six DOF are fixed.
					if( msbDoc.m_intNumberOfColumns>1 && msbDoc.m_intColumnTopConnection==0 ) {
						if( Version == 0 ) {
							swOutput.WriteLine("  Joint={0:d}   U1=Yes   U2=Yes   U3=Yes   R1=No  R2=No   R3=No", msbDoc.m_intMultiSpanBaseNodes[i] );
						}			
						else {
							swOutput.WriteLine("  ADD={0:d} DOF=UX,UY,UZ", msbDoc.m_intMultiSpanBaseNodes[i] );
						}
					}
					else {
						if( Version == 0 ) {
							swOutput.WriteLine("  Joint={0:d}   U1=Yes   U2=Yes   U3=Yes   R1=Yes   R2=Yes   R3=Yes", msbDoc.m_intMultiSpanBaseNodes[i] );
						}			
						else {
							swOutput.WriteLine("  ADD={0:d} DOF=UX,UY,UZ,RX,RY,RZ", msbDoc.m_intMultiSpanBaseNodes[i] );
						}
					}
				}
			}

			// fix left abutment
			swOutput.WriteLine("; fix left abutment" );
			// Abutment nodes are the last ones in node order. With 100 nodes and 3 nodes on each
			// side, the left abutment is joints 95–97 and the right is 98–100.
			for( i=0; i<msbDoc.m_intNumMultiSpanLeftAbutNodes; i++ )
			{
				if( Version == 0 ) {
					swOutput.WriteLine("  Joint={0:d}   U1=Yes   U2=Yes   U3=Yes   R1=Yes   R2=Yes   R3=Yes",
						msbDoc.m_intNumMultiSpanNodes-msbDoc.m_intNumMultiSpanLeftAbutNodes-msbDoc.m_intNumMultiSpanRightAbutNodes+i+1 );
				}			
				else {
					swOutput.WriteLine("  ADD={0:d} DOF=UX,UY,UZ,RX,RY,RZ",
						msbDoc.m_intNumMultiSpanNodes-msbDoc.m_intNumMultiSpanLeftAbutNodes-msbDoc.m_intNumMultiSpanRightAbutNodes+i+1 );
				}
			}
			// fix right abutment
			swOutput.WriteLine("; fix right abutment" );
			// Right abutment joints are the final m_intNumMultiSpanRightAbutNodes numbers, ending
			// at m_intNumMultiSpanNodes.
			for( i=0; i<msbDoc.m_intNumMultiSpanRightAbutNodes; i++ )
			{
				if( Version == 0 ) {
					swOutput.WriteLine("  Joint={0:d}   U1=Yes   U2=Yes   U3=Yes   R1=Yes   R2=Yes   R3=Yes",
						msbDoc.m_intNumMultiSpanNodes-msbDoc.m_intNumMultiSpanRightAbutNodes+i+1 );
				}
				else {
					swOutput.WriteLine("  ADD={0:d} DOF=UX,UY,UZ,RX,RY,RZ",
						msbDoc.m_intNumMultiSpanNodes-msbDoc.m_intNumMultiSpanRightAbutNodes+i+1 );
				}
			}

			// In displacement-controlled pushover, each DOF with a nonzero prescribed value is
			// restrained at the load node. This is what lets the DISP1 ground displacement written
			// in the load section act on that node.
			if( msbDoc.m_intFEAType == 0 ) {
				swOutput.WriteLine("; pushover location" );
				if( !msbDoc.m_blForceBasedPushover ) {
					if( Math.Abs( msbDoc.m_dbDisplacementX ) > 0.0 ) {
						if( Version == 0 ) {
							swOutput.WriteLine("  Joint={0:d}   U1=Yes", msbDoc.m_intPointLoadNode );
						}
						else {
							swOutput.WriteLine("  ADD={0:d} DOF=UX", msbDoc.m_intPointLoadNode );
						}
					}
					if( Math.Abs( msbDoc.m_dbDisplacementY ) > 0.0 ) {
						if( Version == 0 ) {
							swOutput.WriteLine("  Joint={0:d}   U2=Yes", msbDoc.m_intPointLoadNode );
						}
						else {
							swOutput.WriteLine("  ADD={0:d} DOF=UY", msbDoc.m_intPointLoadNode );
						}
					}
					if( Math.Abs( msbDoc.m_dbDisplacementZ ) > 0.0 ) {
						if( Version == 0 ) {
							swOutput.WriteLine("  Joint={0:d}   U3=Yes", msbDoc.m_intPointLoadNode );
						}
						else {
							swOutput.WriteLine("  ADD={0:d} DOF=UZ", msbDoc.m_intPointLoadNode );
						}
					}
					if( Math.Abs( msbDoc.m_dbRotationX ) > 0.0 ) {
						if( Version == 0 ) {
							swOutput.WriteLine("  Joint={0:d}   R1=Yes", msbDoc.m_intPointLoadNode );
						}
						else {
							swOutput.WriteLine("  ADD={0:d} DOF=RX", msbDoc.m_intPointLoadNode );
						}
					}
					if( Math.Abs( msbDoc.m_dbRotationY ) > 0.0 ) {
						if( Version == 0 ) {
							swOutput.WriteLine("  Joint={0:d}   R2=Yes", msbDoc.m_intPointLoadNode );
						}
						else {
							swOutput.WriteLine("  ADD={0:d} DOF=RY", msbDoc.m_intPointLoadNode );
						}
					}
					if( Math.Abs( msbDoc.m_dbRotationZ ) > 0.0 ) {
						if( Version == 0 ) {
							swOutput.WriteLine("  Joint={0:d}   R3=Yes", msbDoc.m_intPointLoadNode );
						}
						else {
							swOutput.WriteLine("  ADD={0:d} DOF=RZ", msbDoc.m_intPointLoadNode );
						}
					}
				}
			}

			// EDOFL and EDOFR tie all six DOF. EDOFn is defined for each tied entry of type 0 or 1
			// and TIED{n} for type 2. Both use n = i+1 over the full tied list, so numbers can
			// skip.
			if( Version == 0 ) {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"CONSTRAINT DEFINITIONS - EQUAL\"");
				swOutput.WriteLine("Name=EDOFL   CoordSys=GLOBAL   UX=Yes   UY=Yes   UZ=Yes   RX=Yes   RY=Yes   RZ=Yes");
				swOutput.WriteLine("Name=EDOFR   CoordSys=GLOBAL   UX=Yes   UY=Yes   UZ=Yes   RX=Yes   RY=Yes   RZ=Yes");
				if( msbDoc.m_intNumMultiSpanTiedNodes > 0 ) {
					for( i=0; i<msbDoc.m_intNumMultiSpanTiedNodes; i++ )
					{
						if( msbDoc.m_intMultiSpanTiedNodes[i,2] < 2 ) {	// 0 - column/bentcap, 1 - wingwall
							// A wingwall tie (type 1) on a multi-column bent with top connection 1
							// ties translations only. Every other column or bentcap tie ties all
							// six DOF.
							if( msbDoc.m_intNumberOfColumns>1 && msbDoc.m_intMultiSpanTiedNodes[i,2]==1 && msbDoc.m_intColumnTopConnection==1) {
								swOutput.WriteLine("  NAME=EDOF{0:d}   CoordSys=GLOBAL   UX=Yes   UY=Yes   UZ=Yes   RX=No   RY=No   RZ=No", i+1);
							}
							else {
								swOutput.WriteLine("  NAME=EDOF{0:d}   CoordSys=GLOBAL   UX=Yes   UY=Yes   UZ=Yes   RX=Yes   RY=Yes   RZ=Yes", i+1);
							}
						}
					}
				}

				if( msbDoc.m_intNumMultiSpanTiedNodes > 0 ) {
					for( i=0; i<msbDoc.m_intNumMultiSpanTiedNodes; i++ )
					{
						if( msbDoc.m_intMultiSpanTiedNodes[i,2] == 2 ) {	// 0 - column/bentcap, 1 - wingwall
							swOutput.WriteLine("Name=TIED{0:d}   CoordSys=GLOBAL   UX=Yes   UY=Yes   UZ=Yes   RX=Yes   RY=Yes   RZ=Yes", i+1);
						}
					}
				}
			} // Version

			if (Version == 0) {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"JOINT CONSTRAINT ASSIGNMENTS\"");
			}
			else {
				swOutput.WriteLine("");
				swOutput.WriteLine("CONSTRAINTS");
			}
			// The keyword form names each equal constraint here, just before its ADD lines. The
			// table form defined EDOFL and EDOFR in the definitions table above.
			if( Version != 0 ) {
				swOutput.WriteLine("  NAME=EDOFL   TYPE=EQUAL  DOF=UX,UY,UZ,RX,RY,RZ");
			}
			swOutput.WriteLine("; connect left deck-end nodes");
			// With a single left abutment node, the first deck node is tied to the left deck-end
			// node. Otherwise it is tied to the start node of the middle deck-end element row;
			// with 5 elements, integer division picks row 2.
			if( msbDoc.m_intNumMultiSpanLeftAbutNodes == 1 ) {
				if( Version == 0 ) {
					swOutput.WriteLine("Joint={0:d}   Constraint=EDOFL   Type=Equal", msbDoc.m_intMultiSpanDeckElementNodes[0,0]);
					swOutput.WriteLine("Joint={0:d}   Constraint=EDOFL   Type=Equal", msbDoc.m_intMultiSpanLeftDeckendNodeNo);
				}
				else {					
					swOutput.WriteLine("  ADD={0:d}",
						msbDoc.m_intMultiSpanDeckElementNodes[0,0]);
					swOutput.WriteLine("  ADD={0:d}",
						msbDoc.m_intMultiSpanLeftDeckendNodeNo);
				}
			}
			else {
				if( Version == 0 ) {
					swOutput.WriteLine("Joint={0:d}   Constraint=EDOFL   Type=Equal", msbDoc.m_intMultiSpanDeckElementNodes[0,0]);
					swOutput.WriteLine("Joint={0:d}   Constraint=EDOFL   Type=Equal", msbDoc.m_intMultiSpanLeftDeckendElementNodes[msbDoc.m_intNumMultiSpanLeftDeckendElements/2,0]);
				}
				else {					
					swOutput.WriteLine("  ADD={0:d}",
						msbDoc.m_intMultiSpanDeckElementNodes[0,0]);
					swOutput.WriteLine("  ADD={0:d}",
						msbDoc.m_intMultiSpanLeftDeckendElementNodes[msbDoc.m_intNumMultiSpanLeftDeckendElements/2,0]);
				}
			}
			swOutput.WriteLine("");
			if( Version != 0 ) {
				swOutput.WriteLine("  NAME=EDOFR   TYPE=EQUAL  DOF=UX,UY,UZ,RX,RY,RZ");
			}
			swOutput.WriteLine("; connect right deck-end nodes");
			// The right end mirrors the left, using the end node [count-1,1] of the last deck
			// element.
			if( msbDoc.m_intNumMultiSpanRightAbutNodes == 1 ) {
				if( Version == 0 ) {
					swOutput.WriteLine("Joint={0:d}   Constraint=EDOFR   Type=Equal", msbDoc.m_intMultiSpanDeckElementNodes[msbDoc.m_intNumMultiSpanDeckElements-1,1]);
					swOutput.WriteLine("Joint={0:d}   Constraint=EDOFR   Type=Equal", msbDoc.m_intMultiSpanRightDeckendNodeNo);
				}
				else {					
					swOutput.WriteLine("  ADD={0:d}",
						msbDoc.m_intMultiSpanDeckElementNodes[msbDoc.m_intNumMultiSpanDeckElements-1,1]);
					swOutput.WriteLine("  ADD={0:d}",
						msbDoc.m_intMultiSpanRightDeckendNodeNo);
				}
			}
			else {
				if( Version == 0 ) {
					swOutput.WriteLine("Joint={0:d}   Constraint=EDOFR   Type=Equal", msbDoc.m_intMultiSpanDeckElementNodes[msbDoc.m_intNumMultiSpanDeckElements-1,1]);
					swOutput.WriteLine("Joint={0:d}   Constraint=EDOFR   Type=Equal", msbDoc.m_intMultiSpanRightDeckendElementNodes[msbDoc.m_intNumMultiSpanRightDeckendElements/2,0]);
				}
				else {					
					swOutput.WriteLine("  ADD={0:d}",
						msbDoc.m_intMultiSpanDeckElementNodes[msbDoc.m_intNumMultiSpanDeckElements-1,1]);
					swOutput.WriteLine("  ADD={0:d}",
						msbDoc.m_intMultiSpanRightDeckendElementNodes[msbDoc.m_intNumMultiSpanRightDeckendElements/2,0]);
				}
			}

			// Tied pairs are joined by equal constraints only in force-based pushover. Otherwise
			// they are joined by RLC or RGC links in the link section.
			if( msbDoc.m_blForceBasedPushover && msbDoc.m_intNumMultiSpanTiedNodes>0 ) {
				swOutput.WriteLine("; column/bentcap connection" );
				for( i=0; i<msbDoc.m_intNumMultiSpanTiedNodes; i++ )
				{
					if( msbDoc.m_intMultiSpanTiedNodes[i,2] < 2 ) {	// 0 - column/bentcap, 1 - wingwall
						if( Version == 0 ) {
							swOutput.WriteLine("Joint={0:d}   Constraint=EDOF{1:d}   Type=Equal", msbDoc.m_intMultiSpanTiedNodes[i,0], i+1);
							swOutput.WriteLine("Joint={0:d}   Constraint=EDOF{1:d}   Type=Equal", msbDoc.m_intMultiSpanTiedNodes[i,1], i+1);
						}
						else {
							// The keyword form defines each EDOFn in place, with the same DOF
							// choice the table form made in its definitions table.
							if( msbDoc.m_intNumberOfColumns>1 && msbDoc.m_intMultiSpanTiedNodes[i,2]==1 && msbDoc.m_intColumnTopConnection==1) {
								swOutput.WriteLine("  NAME=EDOF{0:d}   TYPE=EQUAL  DOF=UX,UY,UZ", i+1);
							}
							else {
								swOutput.WriteLine("  NAME=EDOF{0:d}   TYPE=EQUAL  DOF=UX,UY,UZ,RX,RY,RZ", i+1);
							}
							swOutput.WriteLine("  ADD={0:d}", msbDoc.m_intMultiSpanTiedNodes[i,0] );
							swOutput.WriteLine("  ADD={0:d}", msbDoc.m_intMultiSpanTiedNodes[i,1] );
						}
					}
				}
			}

			// Foundation type 2 gives every column base a coupled 6×6 spring taken from a named
			// foundation matrix.
			if( msbDoc.m_intFoundationType == 2 ) {
				if( Version == 0 ) {
					swOutput.WriteLine("");
					swOutput.WriteLine("TABLE:  \"JOINT SPRING ASSIGNMENTS 2 - COUPLED\"");
				}
				else {
					swOutput.WriteLine("");
					swOutput.WriteLine("SPRING");
				}

				// The names are copied into an array so that Array.IndexOf can turn a matrix name
				// into a list index.
				string[] arrMatNames = new string [msbDoc.m_lstFoundationMatrices.Count];
				for( i=0; i<msbDoc.m_lstFoundationMatrices.Count; i++ ) {
					arrMatNames[i] = msbDoc.m_lstFoundationMatrices[i].m_strName;
				}

				// node advances through m_intMultiSpanBaseNodes bent by bent, then column by
				// column. That array must be ordered the same way, or springs land on the wrong
				// bases.
				int node = 0;
				for( i=0; i<msbDoc.m_intNumberOfSpans-1; i++ )
				{
					for( int k=0; k<msbDoc.m_lstBentMeshData[i].NumberOfColumns; k++ )
					{
						int nodeNo = msbDoc.m_intMultiSpanBaseNodes[node];
						node++;

						// The uniform matrix name is used unless the column layout is non-uniform,
						// in which case each column's own FoundationMatrix is looked up. The name
						// must be in the list, because IndexOf returns -1 otherwise and the list
						// indexer then throws.
						int matIndex = Array.IndexOf( arrMatNames, msbDoc.m_strUniformFoundationMatrixName );
						if( msbDoc.m_intUniformColumnLayout != 0 ) 
							matIndex = Array.IndexOf( arrMatNames, msbDoc.m_lstBentSections[i].lstColumnSections[k].FoundationMatrix );

						if( Version==0 ) {
							// The spring terms are expressed in the bent's CSYS. K1–K3 are the
							// translational diagonal terms and K4–K6 the rotational ones; K8 is
							// written as U2R1 and K7 as U1R2. Every other coupling term is written
							// as 0.
							swOutput.WriteLine("  Joint={0:d}   CoordSys=CSYS{1:d}   U1={2:g}   U1U2=0   U2={3:g}   U1U3=0   U2U3=0   U3={4:g}   U1R1=0   U2R1={5:g}   U3R1=0   R1={6:g}   U1R2={7:g}   U2R2=0   U3R2=0   R1R2=0   R2={8:g}   U1R3=0   U2R3=0   U3R3=0   R1R3=0   R2R3=0   R3={9:g}",
								nodeNo, i+2,
								msbDoc.m_lstFoundationMatrices[matIndex].m_dbK1, msbDoc.m_lstFoundationMatrices[matIndex].m_dbK2, msbDoc.m_lstFoundationMatrices[matIndex].m_dbK3,
								msbDoc.m_lstFoundationMatrices[matIndex].m_dbK8, msbDoc.m_lstFoundationMatrices[matIndex].m_dbK4,
								msbDoc.m_lstFoundationMatrices[matIndex].m_dbK7, msbDoc.m_lstFoundationMatrices[matIndex].m_dbK5,
								msbDoc.m_lstFoundationMatrices[matIndex].m_dbK6);
						}
						else {
							// The keyword form sets CSYS before each ADD. UR123 lists the 21
							// upper-triangle terms, with the same eight values in the same
							// positions as the table row.
							swOutput.WriteLine("CSYS=CSYS{0:d}", i+2);
							swOutput.WriteLine("  ADD={0:d}  UR123={1:g},0,{2:g},0,0,{3:g},0,{4:g},0,{5:g},{6:g},0,0,0,{7:g},0,0,0,0,0,{8:g}",
								nodeNo,
								msbDoc.m_lstFoundationMatrices[matIndex].m_dbK1, msbDoc.m_lstFoundationMatrices[matIndex].m_dbK2, msbDoc.m_lstFoundationMatrices[matIndex].m_dbK3,
								msbDoc.m_lstFoundationMatrices[matIndex].m_dbK8, msbDoc.m_lstFoundationMatrices[matIndex].m_dbK4,
								msbDoc.m_lstFoundationMatrices[matIndex].m_dbK7, msbDoc.m_lstFoundationMatrices[matIndex].m_dbK5,
								msbDoc.m_lstFoundationMatrices[matIndex].m_dbK6);
						}
					}
				}

				swOutput.WriteLine("");
			}

			// Material
			double dbLength = 9.81;
			double dbTemp1 = 0.2;
			double dbTemp2 = 1.0;
			double dbTemp3 = 1.0;
			if( msbDoc.m_intUnit == 1 ) {
				dbLength = 386.4;
			}

			if( Version == 0 ) {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"MATERIAL PROPERTIES 01 - GENERAL\"");
				swOutput.WriteLine("Material=COLC   Type=Other   SymType=Isotropic   TempDepend=No");
				swOutput.WriteLine("Material=CAPC   Type=Other   SymType=Isotropic   TempDepend=No");
				swOutput.WriteLine("Material=DEKC   Type=Other   SymType=Isotropic   TempDepend=No");
				swOutput.WriteLine("Material=RIGD   Type=Other   SymType=Isotropic   TempDepend=No");
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"MATERIAL PROPERTIES 02 - BASIC MECHANICAL PROPERTIES\"");
			}
			else {
				swOutput.WriteLine("");
				swOutput.WriteLine("MATERIAL");
			}

			// The column's unit weight comes straight from m_dbColumnRou, divided by 1.728e+06
			// when unit is 1. Its unit mass is that weight divided by dbLength.
			dbTemp2 = msbDoc.m_dbColumnRou;
			if( msbDoc.m_intUnit == 1 ) dbTemp2 = dbTemp2 / 1.728e+06;
			dbTemp3 = dbTemp2 / dbLength;
			// Poisson's ratio is taken from the isotropic relation ν = E/(2G) − 1, rounded to 6
			// places. For example, E=200 and G=80 give 200/160 − 1 = 0.25.
			dbTemp1 = Math.Round( msbDoc.m_dbColumnE / 2.0 / msbDoc.m_dbColumnG - 1.0, 6 );
			if( Version == 0 ) {
				swOutput.WriteLine("  Material=COLC   UnitWeight={0:g}   UnitMass={1:g}   E1={2:g}   G12={3:g}   U12={4:f} A1=0.0",
					dbTemp2, dbTemp3, msbDoc.m_dbColumnE, msbDoc.m_dbColumnG, dbTemp1);
			}
			else {
				swOutput.WriteLine("  NAME=COLC TYPE=ISO M={0:e} W={1:e}", dbTemp3, dbTemp2 );
				swOutput.WriteLine("    E={0:e} U={1:f}", msbDoc.m_dbColumnE, dbTemp1);
			}

			// The cap's unit weight is its weight per length divided by its area. For example, 30
			// over an area of 1.5 gives 20, and dividing by 9.81 gives a unit mass of about 2.039.
			// With unit 1 the weight is further divided by 12³.
			dbTemp2 = msbDoc.m_dbBentcapWeightPerUnitLength / msbDoc.m_dbBentcapA;
			if( msbDoc.m_intUnit == 1 ) dbTemp2 = dbTemp2 / (12.0 * 12.0 * 12.0);
			dbTemp3 = dbTemp2 / dbLength;
			dbTemp1 = Math.Round( msbDoc.m_dbBentcapE / 2.0 / msbDoc.m_dbBentcapG - 1.0, 6 );
			if( Version == 0 ) {
				swOutput.WriteLine("  Material=CAPC   UnitWeight={0:g}   UnitMass={1:g}   E1={2:g}   G12={3:g}   U12={4:f} A1=0.0",
					dbTemp2, dbTemp3, msbDoc.m_dbBentcapE, msbDoc.m_dbBentcapG, dbTemp1);
			}
			else {
				swOutput.WriteLine("  NAME=CAPC TYPE=ISO M={0:e} W={1:e}", dbTemp3, dbTemp2 );
				swOutput.WriteLine("    E={0:e} U={1:f}", msbDoc.m_dbBentcapE, dbTemp1);
			}

			// The deck material is derived the same way from the deck's weight per length and
			// area.
			dbTemp2 = msbDoc.m_dbBeamDeckWeightPerUnitLength / msbDoc.m_dbBeamDeckA;
			if( msbDoc.m_intUnit == 1 )  dbTemp2 = dbTemp2 / (12.0 * 12.0 * 12.0);
			dbTemp3 = dbTemp2 / dbLength;
			dbTemp1 = Math.Round( msbDoc.m_dbBeamDeckE / 2.0 / msbDoc.m_dbBeamDeckG - 1.0, 6 );
			if( Version == 0 ) {
				swOutput.WriteLine("  Material=DEKC   UnitWeight={0:g}   UnitMass={1:g}   E1={2:g}   G12={3:g}   U12={4:f} A1=0.0",
					dbTemp2, dbTemp3, msbDoc.m_dbBeamDeckE, msbDoc.m_dbBeamDeckG, dbTemp1);
			}
			else {
				swOutput.WriteLine("  NAME=DEKC TYPE=ISO M={0:e} W={1:e}", dbTemp3, dbTemp2 );
				swOutput.WriteLine("    E={0:e} U={1:f}", msbDoc.m_dbBeamDeckE, dbTemp1 );
			}

			// RIGD has 1000 times the deck's E and G and zero weight and mass. Its Poisson ratio
			// is truncated to 4 places instead of rounded, so 0.234567 becomes 0.2345.
			dbTemp1 = (int)((msbDoc.m_dbBeamDeckE / 2.0 / msbDoc.m_dbBeamDeckG - 1.0)*10000)/10000.0;
			if( Version == 0 ) {
				swOutput.WriteLine("  Material=RIGD  UnitWeight={0:g}   UnitMass={1:g}  E1={2:g}   G12={3:g}   U12={4:f} A1=0.0",
					0.0, 0.0, msbDoc.m_dbBeamDeckE*1000.0, msbDoc.m_dbBeamDeckG*1000.0, dbTemp1);
			}
			else {
				swOutput.WriteLine("  NAME=RIGD");
				swOutput.WriteLine("    E={0:e} U={1:f}", msbDoc.m_dbBeamDeckE*1000.0, dbTemp1 );
			}

			// Sections
			swOutput.WriteLine("");
			if( Version != 0 ) {
				swOutput.WriteLine("FRAME SECTION" );
				// Column I33 comes from Iy and I22 from Iz, while the cap swaps them. The cap
				// torsion constant gets an extra factor of 100. Shear areas are always written as
				// 0.
				swOutput.WriteLine("  NAME=COL  MAT=COLC  A={0:e} J={1:e} I={2:e},{3:e} AS={4:g},{5:g}",
					msbDoc.m_dbColumnA*dbUnitConvert2, msbDoc.m_dbColumnJx*dbUnitConvert3,
					msbDoc.m_dbColumnIy*dbUnitConvert3, msbDoc.m_dbColumnIz*dbUnitConvert3, 0.0, 0.0 );	// Area, TorConst, I33, I22, AS2, AS3
				swOutput.WriteLine("  NAME=CAP  MAT=CAPC  A={0:e} J={1:e} I={2:e},{3:e} AS={4:g},{5:g}",
					msbDoc.m_dbBentcapA*dbUnitConvert2, msbDoc.m_dbBentcapJx*dbUnitConvert3*100.0,
					msbDoc.m_dbBentcapIz*dbUnitConvert3, msbDoc.m_dbBentcapIy*dbUnitConvert3, 0.0, 0.0 );	// Area, TorConst, I33, I22, AS2, AS3
				swOutput.WriteLine("  NAME=DEK  MAT=DEKC  A={0:e} J={1:e} I={2:e},{3:e} AS={4:g},{5:g}",
					msbDoc.m_dbBeamDeckA*dbUnitConvert2, msbDoc.m_dbBeamDeckJx*dbUnitConvert3, 
					msbDoc.m_dbBeamDeckIy*dbUnitConvert3, msbDoc.m_dbBeamDeckIz*dbUnitConvert3, 0.0, 0.0 );	// Area, TorConst, I33, I22, AS2, AS3
				// RGD reuses the deck's geometry. Only its material, RIGD, differs from DEK.
				swOutput.WriteLine("  NAME=RGD  MAT=RIGD  A={0:e} J={1:e} I={2:e},{3:e} AS={4:g},{5:g}",
					msbDoc.m_dbBeamDeckA*dbUnitConvert2, msbDoc.m_dbBeamDeckJx*dbUnitConvert3, 
					msbDoc.m_dbBeamDeckIy*dbUnitConvert3, msbDoc.m_dbBeamDeckIz*dbUnitConvert3, 0.0, 0.0 );	// Area, TorConst, I33, I22, AS2, AS3
			}
			else {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"FRAME SECTION PROPERTIES 01 - GENERAL\"");
				swOutput.WriteLine("SectionName=COL   Material=COLC   Shape=General   Area={0:e}   TorsConst={1:e}   I33={2:e}   I22={3:e}   AS2={4:g}   AS3={5:g}",
					msbDoc.m_dbColumnA*dbUnitConvert2, msbDoc.m_dbColumnJx*dbUnitConvert3,
					msbDoc.m_dbColumnIy*dbUnitConvert3, msbDoc.m_dbColumnIz*dbUnitConvert3, 0.0, 0.0 );	// Area, TorConst, I33, I22, AS2, AS3
				swOutput.WriteLine("SectionName=CAP   Material=CAPC   Shape=General   Area={0:e}   TorsConst={1:e}   I33={2:e}   I22={3:e}   AS2={4:g}   AS3={5:g}",
					msbDoc.m_dbBentcapA*dbUnitConvert2, msbDoc.m_dbBentcapJx*dbUnitConvert3*100.0,
					msbDoc.m_dbBentcapIz*dbUnitConvert3, msbDoc.m_dbBentcapIy*dbUnitConvert3, 0.0, 0.0 );	// Area, TorConst, I33, I22, AS2, AS3
				swOutput.WriteLine("SectionName=DEK   Material=DEKC   Shape=General   Area={0:e}   TorsConst={1:e}   I33={2:e}   I22={3:e}   AS2={4:g}   AS3={5:g}",
					msbDoc.m_dbBeamDeckA*dbUnitConvert2, msbDoc.m_dbBeamDeckJx*dbUnitConvert3, 
					msbDoc.m_dbBeamDeckIy*dbUnitConvert3, msbDoc.m_dbBeamDeckIz*dbUnitConvert3, 0.0, 0.0 );	// Area, TorConst, I33, I22, AS2, AS3
				swOutput.WriteLine("SectionName=RGD   Material=RIGD   Shape=General   Area={0:e}   TorsConst={1:e}   I33={2:e}   I22={3:e}   AS2={4:g}   AS3={5:g}",
					msbDoc.m_dbBeamDeckA*dbUnitConvert2, msbDoc.m_dbBeamDeckJx*dbUnitConvert3,
					msbDoc.m_dbBeamDeckIy*dbUnitConvert3, msbDoc.m_dbBeamDeckIz*dbUnitConvert3, 0.0, 0.0 );	// Area, TorConst, I33, I22, AS2, AS3
			}

			// Elements
			if( Version == 0 ) {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"CONNECTIVITY - FRAME\"");
				// The table form writes connectivity for all m_intNumColumnEles rows of
				// m_intColumnEles. That array holds every frame element (column, cap, deck and
				// rigid), indexed by the eleNo order used below.
				for( i=0; i<msbDoc.m_intNumColumnEles; i++ )
				{
					swOutput.WriteLine("   Frame={0:d}   JointI={1:d}   JointJ={2:d}", i+1, msbDoc.m_intColumnEles[i,0]+1, msbDoc.m_intColumnEles[i,1]+1 );
				}
			}
			else {
				swOutput.WriteLine("");
				swOutput.WriteLine("FRAME");
			}

			if( Version == 0 ) {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"FRAME SECTION ASSIGNMENTS\"");
			}
			// eleNo runs through columns, caps, deck and rigid elements in that order. For
			// example, 10 columns, 4 caps and 20 deck elements give caps as frames 11–14, deck as
			// 15–34 and rigid elements from 35. The keyword form reads row eleNo of
			// m_intColumnEles for each frame.
			int eleNo = 0;
			for( i=0; i<msbDoc.m_intNumMultiSpanColumnElements; i++ )
			{
				if( Version == 0 ) {
					swOutput.WriteLine("  Frame={0:d}  AnalSect=COL   DesignSect=COL   MatProp=Default", eleNo+1);
				}
				else {
					swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  SEC=COL  LOCAL=12  PLDIR=+Z,+X",
						eleNo+1, msbDoc.m_intColumnEles[eleNo,0]+1, msbDoc.m_intColumnEles[eleNo,1]+1 );
				}
				eleNo++;
			}
			// This records the index of the first cap frame, so the local-axes table can rotate
			// exactly the cap frames.
			int nbcEleIndex = eleNo;
			if( msbDoc.m_intNumMultiSpanBentcapElements > 0 ) {
				for( i=0; i<msbDoc.m_intNumMultiSpanBentcapElements; i++ )
				{
					if( Version == 0 ) {
						swOutput.WriteLine("  Frame={0:d}  AnalSect=CAP   DesignSect=CAP   MatProp=Default", eleNo+1);
					}
					else {
						swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  SEC=CAP  LOCAL=12  PLDIR=+Z,+X ANG=90",
							eleNo+1, msbDoc.m_intColumnEles[eleNo,0]+1, msbDoc.m_intColumnEles[eleNo,1]+1 );
					}
					eleNo++;
				}
			}
			for( i=0; i<msbDoc.m_intNumMultiSpanDeckElements; i++ )
			{
				if( Version == 0 ) {
					swOutput.WriteLine("  Frame={0:d}  AnalSect=DEK   DesignSect=DEK   MatProp=Default", eleNo+1);
				}
				else {
					swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  SEC=DEK  LOCAL=12  PLDIR=+Z,+X",
						eleNo+1, msbDoc.m_intColumnEles[eleNo,0]+1, msbDoc.m_intColumnEles[eleNo,1]+1 );
				}
				eleNo++;
			}
			// Deck-end and abutment elements on both sides all take the RGD section and follow the
			// deck frames.
			int totalRigidElements = msbDoc.m_intNumMultiSpanLeftDeckendElements + msbDoc.m_intNumMultiSpanRightDeckendElements
				+ msbDoc.m_intNumMultiSpanLeftAbutElements + msbDoc.m_intNumMultiSpanRightAbutElements;
			for( i=0; i<totalRigidElements; i++ )
			{
				if( Version == 0 ) {
					swOutput.WriteLine("  Frame={0:d}  AnalSect=RGD   DesignSect=RGD   MatProp=Default", eleNo+1);
				}
				else {
					swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  SEC=RGD  LOCAL=12  PLDIR=+Z,+X",
						eleNo+1, msbDoc.m_intColumnEles[eleNo,0]+1, msbDoc.m_intColumnEles[eleNo,1]+1 );
				}
				eleNo++;
			}
			// The table form rotates cap local axes by 90° here. The keyword form wrote ANG=90 on
			// each cap frame instead.
			if( Version == 0 && msbDoc.m_intNumMultiSpanBentcapElements>0 ) {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"FRAME LOCAL AXES ASSIGNMENTS 1 - TYPICAL\"");
				for( i=0; i<msbDoc.m_intNumMultiSpanBentcapElements; i++ )
				{
					swOutput.WriteLine("  Frame={0:d}   Angle=90   AdvanceAxes=No", nbcEleIndex+i+1);
				}
			}

			// Up to 2 springs, each gets 1/n of the abutment stiffness (1 or 0.5). With more
			// springs, the factor is 1/(n−1); for example, 5 springs give 0.25.
			double dbStiffnessFactor = 1.0;
			if( msbDoc.m_intNumMultiSpanSprings <= 2 ) {
				dbStiffnessFactor = 1.0 / msbDoc.m_intNumMultiSpanSprings;
			}
			else {
				dbStiffnessFactor = 1.0 / (msbDoc.m_intNumMultiSpanSprings-1);
			}	

			if( Version == 0 ) {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"LINK PROPERTY DEFINITIONS 01 - GENERAL\"");
				swOutput.WriteLine("Link=ELASPR   LinkType=Linear   Mass=0   Weight=0  Color=Yellow  ");
				swOutput.WriteLine("Link=ELMD   LinkType=Linear   Mass=0   Weight=0  Color=Yellow  ");
				swOutput.WriteLine("Link=ELEG   LinkType=Linear   Mass=0   Weight=0  Color=Yellow  ");
				swOutput.WriteLine("Link=RGC   LinkType=Linear   Mass=0   Weight=0  Color=Yellow  ");
				swOutput.WriteLine("Link=RLC   LinkType=Linear   Mass=0   Weight=0  Color=Yellow  ");
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"LINK PROPERTY DEFINITIONS 02 - LINEAR\"");
				// Elastic abutments always define ELASPR. ELMD and ELEG are added only with more
				// than 2 springs. For n=5, middle links get 0.25 and end links 0.125 of the
				// longitudinal tangent, so three middle links and two end links add up to the full
				// value. Transverse and R2 stiffness go only to end links, at half each.
				if( msbDoc.m_intAbutmentModelType == 0 ) {
					// Save spring constants
					swOutput.WriteLine("Link=ELASPR   DOF=U2   Fixed=No   TransKE={0:e}   TransCE=0", msbDoc.m_dbLongitudinalTangent * dbStiffnessFactor);
					swOutput.WriteLine("Link=ELASPR   DOF=U3   Fixed=No   TransKE={0:e}   TransCE=0", msbDoc.m_dbTransverseTangent * dbStiffnessFactor);
					swOutput.WriteLine("Link=ELASPR   DOF=U1   Fixed=No   TransKE={0:e}   TransCE=0", msbDoc.m_dbVerticalTangent * dbStiffnessFactor);
					swOutput.WriteLine("Link=ELASPR   DOF=R2   Fixed=No   RotKE={0:e}   RotCE=0",	   msbDoc.m_dbAbutmentDOF4Stiffness * dbStiffnessFactor);
					swOutput.WriteLine("Link=ELASPR   DOF=R3   Fixed=No   RotKE={0:e}   RotCE=0",	   msbDoc.m_dbAbutmentDOF5Stiffness * dbStiffnessFactor);
					swOutput.WriteLine("Link=ELASPR   DOF=R1   Fixed=No   RotKE={0:e}   RotCE=0",	   msbDoc.m_dbAbutmentDOF6Stiffness * dbStiffnessFactor);

					// Middle springs
					if( msbDoc.m_intNumMultiSpanSprings > 2 ) {
						swOutput.WriteLine("Link=ELMD   DOF=U2   Fixed=No   TransKE={0:e}   TransCE=0", msbDoc.m_dbLongitudinalTangent * dbStiffnessFactor);
						swOutput.WriteLine("Link=ELMD   DOF=U3   Fixed=No   TransKE={0:e}   TransCE=0", 0.0);
						swOutput.WriteLine("Link=ELMD   DOF=U1   Fixed=No   TransKE={0:e}   TransCE=0", msbDoc.m_dbVerticalTangent * dbStiffnessFactor);
						swOutput.WriteLine("Link=ELMD   DOF=R2   Fixed=No   RotKE={0:e}   RotCE=0",	   0.0);	// means free release
						swOutput.WriteLine("Link=ELMD   DOF=R3   Fixed=No   RotKE={0:e}   RotCE=0",	   msbDoc.m_dbAbutmentDOF5Stiffness * dbStiffnessFactor);
						swOutput.WriteLine("Link=ELMD   DOF=R1   Fixed=No   RotKE={0:e}   RotCE=0",	   msbDoc.m_dbAbutmentDOF6Stiffness * dbStiffnessFactor);

						// Embankment springs
						swOutput.WriteLine("Link=ELEG   DOF=U2   Fixed=No   TransKE={0:e}   TransCE=0", msbDoc.m_dbLongitudinalTangent * dbStiffnessFactor * 0.5);
						swOutput.WriteLine("Link=ELEG   DOF=U3   Fixed=No   TransKE={0:e}   TransCE=0", msbDoc.m_dbTransverseTangent * 0.5);
						swOutput.WriteLine("Link=ELEG   DOF=U1   Fixed=No   TransKE={0:e}   TransCE=0", msbDoc.m_dbVerticalTangent * dbStiffnessFactor * 0.5);
						swOutput.WriteLine("Link=ELEG   DOF=R2   Fixed=No   RotKE={0:e}   RotCE=0",	   msbDoc.m_dbAbutmentDOF4Stiffness * 0.5);	
						swOutput.WriteLine("Link=ELEG   DOF=R3   Fixed=No   RotKE={0:e}   RotCE=0",	   msbDoc.m_dbAbutmentDOF5Stiffness * dbStiffnessFactor * 0.5);
						swOutput.WriteLine("Link=ELEG   DOF=R1   Fixed=No   RotKE={0:e}   RotCE=0",	   msbDoc.m_dbAbutmentDOF6Stiffness * dbStiffnessFactor * 0.5);
					}
				}
				else if( msbDoc.m_intAbutmentModelType == 1 ) {
					// A roller abutment gets only an axial U1 stiffness on ELASPR. Every other DOF
					// is left undefined.
					swOutput.WriteLine("Link=ELASPR   DOF=U1   Fixed=No   TransKE={0:e}   TransCE=0", 1e+10 );
				}

				// RGC uses 1e+10 on all six DOF. RLC uses 1e+10 on translations and 0 on
				// rotations.
				swOutput.WriteLine("Link=RGC   DOF=U1   Fixed=No   TransKE={0:e}   TransCE=0", 1e+10 );
				swOutput.WriteLine("Link=RGC   DOF=U2   Fixed=No   TransKE={0:e}   TransCE=0", 1e+10 );
				swOutput.WriteLine("Link=RGC   DOF=U3   Fixed=No   TransKE={0:e}   TransCE=0", 1e+10 );
				swOutput.WriteLine("Link=RGC   DOF=R1   Fixed=No   RotKE={0:e}   RotCE=0", 1e+10 );
				swOutput.WriteLine("Link=RGC   DOF=R2   Fixed=No   RotKE={0:e}   RotCE=0", 1e+10 );
				swOutput.WriteLine("Link=RGC   DOF=R3   Fixed=No   RotKE={0:e}   RotCE=0", 1e+10 );

				swOutput.WriteLine("Link=RLC   DOF=U1   Fixed=No   TransKE={0:e}   TransCE=0", 1e+10 );
				swOutput.WriteLine("Link=RLC   DOF=U2   Fixed=No   TransKE={0:e}   TransCE=0", 1e+10 );
				swOutput.WriteLine("Link=RLC   DOF=U3   Fixed=No   TransKE={0:e}   TransCE=0", 1e+10 );
				swOutput.WriteLine("Link=RLC   DOF=R1   Fixed=No   RotKE={0:e}   RotCE=0", 0.0 );	// means free release
				swOutput.WriteLine("Link=RLC   DOF=R2   Fixed=No   RotKE={0:e}   RotCE=0", 0.0 );
				swOutput.WriteLine("Link=RLC   DOF=R3   Fixed=No   RotKE={0:e}   RotCE=0", 0.0 );
			} // Version==0
			else {
				// In the keyword form, every link property is declared as a Damper type, with
				// stiffness in KE and CE set to 0.
				swOutput.WriteLine("");
				swOutput.WriteLine("NLPROP");
				swOutput.WriteLine("  NAME=ELASPR TYPE=Damper");
				if( msbDoc.m_intAbutmentModelType == 0 ) {
					// Save spring constants
					swOutput.WriteLine("\tDOF=U2  KE={0:e} CE=0.0", msbDoc.m_dbLongitudinalTangent * dbStiffnessFactor);
					swOutput.WriteLine("\tDOF=U3  KE={0:e} CE=0.0", msbDoc.m_dbTransverseTangent * dbStiffnessFactor);
					swOutput.WriteLine("\tDOF=U1  KE={0:e} CE=0.0", msbDoc.m_dbVerticalTangent * dbStiffnessFactor);
					swOutput.WriteLine("\tDOF=R2  KE={0:e} CE=0.0", msbDoc.m_dbAbutmentDOF4Stiffness * dbStiffnessFactor);
					swOutput.WriteLine("\tDOF=R3  KE={0:e} CE=0.0", msbDoc.m_dbAbutmentDOF5Stiffness * dbStiffnessFactor);
					swOutput.WriteLine("\tDOF=R1  KE={0:e} CE=0.0", msbDoc.m_dbAbutmentDOF6Stiffness * dbStiffnessFactor);

					// Middle springs
					if( msbDoc.m_intNumMultiSpanSprings > 2 ) {
						swOutput.WriteLine("  NAME=ELMD TYPE=Damper");
						swOutput.WriteLine("\tDOF=U2  KE={0:e} CE=0.0", msbDoc.m_dbLongitudinalTangent * dbStiffnessFactor);
						swOutput.WriteLine("\tDOF=U3  KE={0:e} CE=0.0", 0.0);
						swOutput.WriteLine("\tDOF=U1  KE={0:e} CE=0.0", msbDoc.m_dbVerticalTangent * dbStiffnessFactor);
						swOutput.WriteLine("\tDOF=R2  KE={0:e} CE=0.0", 0.0);			// means free release
						swOutput.WriteLine("\tDOF=R3  KE={0:e} CE=0.0", msbDoc.m_dbAbutmentDOF5Stiffness * dbStiffnessFactor);
						swOutput.WriteLine("\tDOF=R1  KE={0:e} CE=0.0", msbDoc.m_dbAbutmentDOF6Stiffness * dbStiffnessFactor);

						// Embankment springs
						swOutput.WriteLine("  NAME=ELEG TYPE=Damper");
						swOutput.WriteLine("\tDOF=U2  KE={0:e} CE=0.0", msbDoc.m_dbLongitudinalTangent * dbStiffnessFactor * 0.5);
						swOutput.WriteLine("\tDOF=U3  KE={0:e} CE=0.0", msbDoc.m_dbTransverseTangent * 0.5);
						swOutput.WriteLine("\tDOF=U1  KE={0:e} CE=0.0", msbDoc.m_dbVerticalTangent * dbStiffnessFactor * 0.5);
						swOutput.WriteLine("\tDOF=R2  KE={0:e} CE=0.0", msbDoc.m_dbAbutmentDOF4Stiffness * 0.5);	
						swOutput.WriteLine("\tDOF=R3  KE={0:e} CE=0.0", msbDoc.m_dbAbutmentDOF5Stiffness * dbStiffnessFactor * 0.5);
						swOutput.WriteLine("\tDOF=R1  KE={0:e} CE=0.0", msbDoc.m_dbAbutmentDOF6Stiffness * dbStiffnessFactor * 0.5);
					}
				}
				else if( msbDoc.m_intAbutmentModelType == 1 ) {
					// As in the table form, a roller abutment sets only U1 on ELASPR.
					swOutput.WriteLine("\tDOF=U1  KE=1e+10 CE=0.0");
				}

				swOutput.WriteLine("  NAME=RGC TYPE=Damper");
				swOutput.WriteLine("\tDOF=U1  KE=1e+10 CE=0.0");
				swOutput.WriteLine("\tDOF=U2  KE=1e+10 CE=0.0");
				swOutput.WriteLine("\tDOF=U3  KE=1e+10 CE=0.0");
				swOutput.WriteLine("\tDOF=R1  KE=1e+10 CE=0.0");
				swOutput.WriteLine("\tDOF=R2  KE=1e+10 CE=0.0");
				swOutput.WriteLine("\tDOF=R3  KE=1e+10 CE=0.0");

				// In the keyword form, RLC lists only the three translations. Its rotations are
				// not given any stiffness.
				swOutput.WriteLine("  NAME=RLC TYPE=Damper");
				swOutput.WriteLine("\tDOF=U1  KE=1e+10 CE=0.0");
				swOutput.WriteLine("\tDOF=U2  KE=1e+10 CE=0.0");
				swOutput.WriteLine("\tDOF=U3  KE=1e+10 CE=0.0");
			} // Version

			swOutput.WriteLine("" );
			if( Version == 0 ) {
				swOutput.WriteLine("");
				swOutput.WriteLine("TABLE:  \"CONNECTIVITY - LINK\"");
			}
			else {
				swOutput.WriteLine("");
				swOutput.WriteLine("NLLINK");
			}

			// Link numbers continue from the last frame number, eleNo.
			int intLinkNo = eleNo;
			// Each abutment gets one link more than it has abutment elements, one per node along
			// the element chain. strDir picks ELASPR for 2 or fewer springs or a roller abutment,
			// ELEG for the two end links, and ELMD for the rest.
			for( i=0; i<msbDoc.m_intNumMultiSpanLeftAbutElements+1; i++ )
			{
				string strDir;
				if( msbDoc.m_intNumMultiSpanSprings <= 2 || msbDoc.m_intAbutmentModelType==1 )
					strDir = "ELASPR";
				else if( i==0 || i==msbDoc.m_intNumMultiSpanLeftAbutElements )
					strDir = "ELEG";
				else
					strDir = "ELMD";

				intLinkNo++;
				// With a single spring there is one link, from the abutment node to the deck-end
				// node.
				if( msbDoc.m_intNumMultiSpanSprings == 1 ) {
					if( Version == 0 ) {
						swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo, msbDoc.m_intMultiSpanLeftAbutNodeNo, msbDoc.m_intMultiSpanLeftDeckendNodeNo);
					}
					else {
						swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP={3} LOCAL=12  PLDIR=+Z,+X", intLinkNo, 
							msbDoc.m_intMultiSpanLeftAbutNodeNo, msbDoc.m_intMultiSpanLeftDeckendNodeNo, strDir);
					}
				}
				else if( i == msbDoc.m_intNumMultiSpanLeftAbutElements ) {
					if( Version == 0 ) {
						swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo,
							msbDoc.m_intMultiSpanLeftAbutElementNodes[i-1,1], msbDoc.m_intMultiSpanLeftDeckendElementNodes[i-1,1]);
					}
					else {
						swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP={3} LOCAL=12  PLDIR=+Z,+X", intLinkNo, 
							msbDoc.m_intMultiSpanLeftAbutElementNodes[i-1,1], msbDoc.m_intMultiSpanLeftDeckendElementNodes[i-1,1], strDir);
					}
				}
				else {
					if( Version == 0 ) {
						swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo,
							msbDoc.m_intMultiSpanLeftAbutElementNodes[i,0], msbDoc.m_intMultiSpanLeftDeckendElementNodes[i,0]);
					}
					else {
						swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP={3} LOCAL=12  PLDIR=+Z,+X", intLinkNo, 
							msbDoc.m_intMultiSpanLeftAbutElementNodes[i,0], msbDoc.m_intMultiSpanLeftDeckendElementNodes[i,0], strDir);
					}
				}
			}

			for( i=0; i<msbDoc.m_intNumMultiSpanRightAbutElements+1; i++ )
			{
				string strDir;
				if( msbDoc.m_intNumMultiSpanSprings <= 2 || msbDoc.m_intAbutmentModelType==1 )
					strDir = "ELASPR";
				else if( i==0 || i==msbDoc.m_intNumMultiSpanRightAbutElements )
					strDir = "ELEG";
				else
					strDir = "ELMD";
				
				intLinkNo++;
				if( msbDoc.m_intNumMultiSpanSprings == 1 ) {
					if( Version == 0 ) {
						swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo, msbDoc.m_intMultiSpanRightAbutNodeNo, msbDoc.m_intMultiSpanRightDeckendNodeNo);
					}
					else {
						swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP={3} LOCAL=12  PLDIR=+X,+Z", intLinkNo, 
							msbDoc.m_intMultiSpanRightAbutNodeNo, msbDoc.m_intMultiSpanRightDeckendNodeNo, strDir);
					}
				}
				else if( i == msbDoc.m_intNumMultiSpanRightAbutElements ) {
					if( Version == 0 ) {
						swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo,
							msbDoc.m_intMultiSpanRightAbutElementNodes[i-1,1], msbDoc.m_intMultiSpanRightDeckendElementNodes[i-1,1]);
					}
					else {
						swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP={3} LOCAL=12  PLDIR=+X,+Z", intLinkNo, 
							msbDoc.m_intMultiSpanRightAbutElementNodes[i-1,1], msbDoc.m_intMultiSpanRightDeckendElementNodes[i-1,1], strDir);
					}
				}
				else {
					if( Version == 0 ) {
						swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo,
							msbDoc.m_intMultiSpanRightAbutElementNodes[i,0], msbDoc.m_intMultiSpanRightDeckendElementNodes[i,0]);
					}
					else {
						swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP={3} LOCAL=12  PLDIR=+X,+Z", intLinkNo, 
							msbDoc.m_intMultiSpanRightAbutElementNodes[i,0], msbDoc.m_intMultiSpanRightDeckendElementNodes[i,0], strDir);
					}
				}
			}

			// Outside force-based pushover, every tied entry gets a link: RLC for a multi-column
			// wingwall tie with top connection 1, RGC otherwise. The link count here equals
			// m_intNumMultiSpanTiedNodes.
			if( !msbDoc.m_blForceBasedPushover && msbDoc.m_intNumMultiSpanTiedNodes>0 ) {
				for( i=0; i<msbDoc.m_intNumMultiSpanTiedNodes; i++ )
				{
					intLinkNo++;
					if( msbDoc.m_intNumberOfColumns>1 && msbDoc.m_intMultiSpanTiedNodes[i,2]==1 && msbDoc.m_intColumnTopConnection==1) {
						if( Version == 0 ) {
							swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo, msbDoc.m_intMultiSpanTiedNodes[i,0], msbDoc.m_intMultiSpanTiedNodes[i,1]);
						}
						else {
							swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP=RLC LOCAL=12  PLDIR=+X,+Z", intLinkNo, msbDoc.m_intMultiSpanTiedNodes[i,0], msbDoc.m_intMultiSpanTiedNodes[i,1]);
						}
					}
					else {
						if( Version == 0 ) {
							swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo, msbDoc.m_intMultiSpanTiedNodes[i,0], msbDoc.m_intMultiSpanTiedNodes[i,1]);
						}
						else {
							swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP=RGC LOCAL=12  PLDIR=+X,+Z", intLinkNo, msbDoc.m_intMultiSpanTiedNodes[i,0], msbDoc.m_intMultiSpanTiedNodes[i,1]);
						}
					}
				}
				swOutput.WriteLine("");
			}

			// Type 2 tied entries get an RGC link whatever the pushover mode.
			if( msbDoc.m_intNumMultiSpanTiedNodes > 0 ) {
				for( i=0; i<msbDoc.m_intNumMultiSpanTiedNodes; i++ )
				{
					if( msbDoc.m_intMultiSpanTiedNodes[i,2] == 2 ) {
						intLinkNo++;
						if( Version == 0 ) {
							swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo, msbDoc.m_intMultiSpanTiedNodes[i,0], msbDoc.m_intMultiSpanTiedNodes[i,1]);
						}
						else {
							swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP=RGC LOCAL=12  PLDIR=+X,+Z", intLinkNo, msbDoc.m_intMultiSpanTiedNodes[i,0], msbDoc.m_intMultiSpanTiedNodes[i,1]);
						}
					}
				}
			}

			swOutput.WriteLine("");
			// Rigid links are added between each column's two ColumnTopRigidLinkNodes. A column
			// whose list lacks either entry is skipped by the catch, and a negative node number
			// means no link.
			for( i=0; i<(msbDoc.m_intNumberOfSpans-1); i++ )
			{
				for( j=0; j<msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++ )
				{
					int wingwallBotNode;
					int wingwallTopNode;

					try {
						wingwallBotNode = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[0];
						wingwallTopNode = msbDoc.m_lstBentMeshData[i].lstColumnMeshData[j].ColumnTopRigidLinkNodes[1];
					}
					catch( Exception ) {
						continue;
					}

					if( wingwallBotNode>=0 && wingwallTopNode>=0 ) {
						intLinkNo++;
						if( Version == 0 ) {
							swOutput.WriteLine("  LINK={0:d}   JointI={1:d}   JointJ={2:d}", intLinkNo, wingwallBotNode, wingwallTopNode);
						}
						else {
							swOutput.WriteLine("  {0:d}  J={1:d} {2:d}  NLP=RGC LOCAL=12  PLDIR=+X,+Z", intLinkNo, wingwallBotNode, wingwallTopNode );
						}
					}
				}
			}

			swOutput.WriteLine("");
			// Link numbers restart from eleNo so that the property rows match the numbers written
			// in the abutment and tied-node connectivity loops above. These loops must keep the
			// same order and conditions as those.
			if( Version == 0 ) {
				swOutput.WriteLine("TABLE:  \"LINK PROPERTY ASSIGNMENTS\"");

				intLinkNo = eleNo;
				for( i=0; i<msbDoc.m_intNumMultiSpanLeftAbutElements+1; i++ )
				{
					string strDir;
					if( msbDoc.m_intNumMultiSpanSprings <= 2 || msbDoc.m_intAbutmentModelType==1 )
						strDir = "ELASPR";
					else if( i==0 || i==msbDoc.m_intNumMultiSpanLeftAbutElements )
						strDir = "ELEG";
					else
						strDir = "ELMD";

					intLinkNo++;
					swOutput.WriteLine("Link={0:d}   LinkType=Linear   LinkJoints=TwoJoint   LinkProp={1}   LinkFDProp=None", intLinkNo, strDir);
				}

				for( i=0; i<msbDoc.m_intNumMultiSpanRightAbutElements+1; i++ )
				{
					string strDir;
					if( msbDoc.m_intNumMultiSpanSprings <= 2 || msbDoc.m_intAbutmentModelType==1 )
						strDir = "ELASPR";
					else if( i==0 || i==msbDoc.m_intNumMultiSpanRightAbutElements )
						strDir = "ELEG";
					else
						strDir = "ELMD";
					
					intLinkNo++;
					swOutput.WriteLine("Link={0:d}   LinkType=Linear   LinkJoints=TwoJoint   LinkProp={1}   LinkFDProp=None", intLinkNo, strDir);
				}

				if( !msbDoc.m_blForceBasedPushover && msbDoc.m_intNumMultiSpanTiedNodes>0 ) {
					for( i=0; i<msbDoc.m_intNumMultiSpanTiedNodes; i++ )
					{
						intLinkNo++;
						if( msbDoc.m_intNumberOfColumns>1 && msbDoc.m_intMultiSpanTiedNodes[i,2]==1 && msbDoc.m_intColumnTopConnection==1) {
							swOutput.WriteLine("Link={0:d}   LinkType=Linear   LinkJoints=TwoJoint   LinkProp=RLC   LinkFDProp=None", intLinkNo);
						}
						else {
							swOutput.WriteLine("Link={0:d}   LinkType=Linear   LinkJoints=TwoJoint   LinkProp=RGC   LinkFDProp=None", intLinkNo);
						}
					}
					swOutput.WriteLine("");
				}

				if( msbDoc.m_intNumMultiSpanTiedNodes > 0 ) {
					for( i=0; i<msbDoc.m_intNumMultiSpanTiedNodes; i++ )
					{
						if( msbDoc.m_intMultiSpanTiedNodes[i,2] == 2 ) {
							intLinkNo++;
							swOutput.WriteLine("Link={0:d}   LinkType=Linear   LinkJoints=TwoJoint   LinkProp=RGC   LinkFDProp=None", intLinkNo);
						}
					}
				}

			} // Version==0

			// Loads
			if( msbDoc.m_intFEAType == 0 ) {
				// A force-based pushover writes the target forces and moments times
				// m_dbTotalLoadingTime. For example, ForceX 10 with a time of 2 is written as
				// F1=20.
				if( msbDoc.m_blForceBasedPushover ) {
					if( Version == 0 ) {
						swOutput.WriteLine("");
						swOutput.WriteLine("TABLE:  \"JOINT LOADS - FORCE\"");
						swOutput.WriteLine("Joint={0:d}   LoadPat=DEAD   CoordSys=GLOBAL   F1={1:f}   F2={2:f}   F3={3:f}   M1={4:f}   M2={5:f}   M3={6:f}",
							msbDoc.m_intPointLoadNode, msbDoc.m_dbForceX*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbForceY*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbForceZ*msbDoc.m_dbTotalLoadingTime,
							msbDoc.m_dbMomentX*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbMomentY*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbMomentZ*msbDoc.m_dbTotalLoadingTime);
					}
					else {
						swOutput.WriteLine("");
						swOutput.WriteLine("LOAD");
						swOutput.WriteLine("\tNAME=LOAD1  SW=1" );
						swOutput.WriteLine("    TYPE=FORCE");
						swOutput.WriteLine("    ADD={0:d} UX={1:f} UY={2:f} UZ={3:f} ",
							msbDoc.m_intPointLoadNode, msbDoc.m_dbForceX*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbForceY*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbForceZ*msbDoc.m_dbTotalLoadingTime );
						swOutput.WriteLine(" RX={0:f}  RY={1:f}  RZ={2:f} ",
							msbDoc.m_dbMomentX*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbMomentY*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbMomentZ*msbDoc.m_dbTotalLoadingTime );

					}
				}
				else {
					// A displacement-based pushover writes a DISP1 ground displacement at the load
					// node. Its DOFs match the ones restrained under "pushover location".
					if( Version == 0 ) {
						swOutput.WriteLine("");
						swOutput.WriteLine("TABLE:  \"LOAD PATTERN DEFINITIONS\"");
						swOutput.WriteLine("LoadPat=DISP1   DesignType=DEAD   SelfWtMult=1");
						swOutput.WriteLine("");
						swOutput.WriteLine("TABLE:  \"LOAD CASE DEFINITIONS\"");
						swOutput.WriteLine("Case=DISP1   Type=LinStatic   InitialCond=Zero   DesTypeOpt=\"Prog Det\"   DesignType=DEAD   DesActOpt=\"Prog Det\"   DesignAct=Non-Composite   AutoType=None   RunCase=Yes   CaseStatus=Finished");
						swOutput.WriteLine("");
						swOutput.WriteLine("TABLE:  \"CASE - STATIC 1 - LOAD ASSIGNMENTS\"");
						swOutput.WriteLine("Case=DISP1   LoadType=\"Load pattern\"   LoadName=DISP1   LoadSF=1");
						swOutput.WriteLine("");
						swOutput.WriteLine("TABLE:  \"JOINT LOADS - GROUND DISPLACEMENT\"");
						swOutput.WriteLine("Joint={0:d}   LoadPat=DISP1   CoordSys=GLOBAL   U1={1:f}   U2={2:f}   U3={3:f}   R1={4:f}   R2={5:f}   R3={6:f}",
							msbDoc.m_intPointLoadNode, msbDoc.m_dbDisplacementX*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbDisplacementY*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbDisplacementZ*msbDoc.m_dbTotalLoadingTime,
							msbDoc.m_dbRotationX*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbRotationY*msbDoc.m_dbTotalLoadingTime, msbDoc.m_dbRotationZ*msbDoc.m_dbTotalLoadingTime);
					}
					else {
						swOutput.WriteLine("");
						swOutput.WriteLine("LOAD");
						swOutput.WriteLine("  NAME=DISP1  SW=1\n    TYPE=REST" );
						// The keyword form writes only the nonzero components, each on its own
						// line after the ADD line.
						swOutput.WriteLine("    ADD={0:d} ", msbDoc.m_intPointLoadNode); 
						if( Math.Abs(msbDoc.m_dbDisplacementX) > 0.0 ) {
							swOutput.WriteLine("UX={0:f} ", msbDoc.m_dbDisplacementX*msbDoc.m_dbTotalLoadingTime);
						}
						if( Math.Abs(msbDoc.m_dbDisplacementY) > 0.0 ) {
							swOutput.WriteLine("UY={0:f} ", msbDoc.m_dbDisplacementY*msbDoc.m_dbTotalLoadingTime);
						}
						if( Math.Abs(msbDoc.m_dbDisplacementZ) > 0.0 ) {
							swOutput.WriteLine("UZ={0:f} ", msbDoc.m_dbDisplacementZ*msbDoc.m_dbTotalLoadingTime);
						}
						if( Math.Abs(msbDoc.m_dbRotationX) > 0.0 ) {
							swOutput.WriteLine("RX={0:f} ", msbDoc.m_dbRotationX*msbDoc.m_dbTotalLoadingTime);
						}
						if( Math.Abs(msbDoc.m_dbRotationY) > 0.0 ) {
							swOutput.WriteLine("RY={0:f} ", msbDoc.m_dbRotationY*msbDoc.m_dbTotalLoadingTime);
						}
						if( Math.Abs(msbDoc.m_dbRotationZ) > 0.0 ) {
							swOutput.WriteLine("RZ={0:f} ", msbDoc.m_dbRotationZ*msbDoc.m_dbTotalLoadingTime);
						}
					}
					swOutput.WriteLine("");
				}
			}
			else if( msbDoc.m_intFEAType == 1 ) {
				// A mode shape analysis writes an eigen case that asks for up to
				// m_intNumberOfNaturalFrequencies modes.
				if( Version == 0 ) {
					swOutput.WriteLine("");
					swOutput.WriteLine("TABLE:  \"LOAD PATTERN DEFINITIONS\"");
					swOutput.WriteLine("LoadPat=LOAD1   DesignType=DEAD   SelfWtMult=1");
					swOutput.WriteLine("");
					swOutput.WriteLine("TABLE:  \"LOAD CASE DEFINITIONS\"");
					swOutput.WriteLine("Case=LOAD1   Type=LinStatic   InitialCond=Zero   DesTypeOpt=\"Prog Det\"   DesignType=DEAD   DesActOpt=\"Prog Det\"   DesignAct=Non-Composite   AutoType=None   RunCase=Yes   CaseStatus=Finished");
					swOutput.WriteLine("Case=EIGENMODES   Type=LinModal   InitialCond=Zero   DesTypeOpt=\"Prog Det\"   DesignType=OTHER   DesActOpt=\"Prog Det\"   DesignAct=Other   AutoType=None   RunCase=Yes   CaseStatus=Finished");
					swOutput.WriteLine("");
					swOutput.WriteLine("TABLE:  \"CASE - STATIC 1 - LOAD ASSIGNMENTS\"");
					swOutput.WriteLine("Case=LOAD1   LoadType=\"Load pattern\"   LoadName=LOAD1   LoadSF=1");
					swOutput.WriteLine("");
					swOutput.WriteLine("TABLE:  \"CASE - MODAL 1 - GENERAL\"");
					swOutput.WriteLine("Case=EIGENMODES   ModeType=Eigen   MaxNumModes={0:d}   MinNumModes=1   EigenShift=0   EigenCutoff=0   EigenTol=1e-5   AutoShift=No", msbDoc.m_intNumberOfNaturalFrequencies);
				}
				else {
					swOutput.WriteLine("");
					swOutput.WriteLine("MODES");
					swOutput.WriteLine("TYPE=EIGEN N={0:d}", msbDoc.m_intNumberOfNaturalFrequencies);
					swOutput.WriteLine("");
				}
			}

			// Closing flushes the writer. Only after that is the success message shown and true
			// returned.
			swOutput.Close();

            System.Windows.MessageBox.Show(string.Format("SAP2000 file '{0}' has been successfully created.\n\nFile location:\n    {1}", strFileName, strFullPath),
                "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);

			return true;
        }
	}
}
