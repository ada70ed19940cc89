/*
 * Writes a Tcl script, AbutmentModel.tcl, that defines an ElasticAbutment package for the
 * finite-element commands it calls (uniaxialMaterial, element, equalDOF, region, recorder). In the
 * script, a constructor stores one abutment's parameters in the namespace array AbutInfo under
 * keys of the form "$name-key". A dispatcher routes "$name initialize", "recorder", "information",
 * "post_static" and "post_dynamic" to Op_ procedures. Most of the script is fixed text, but some
 * choices are made here from msbDoc when the file is written: unit factors, multi-linear or
 * elastic springs, Rayleigh damping and the right abutment curve angle. A script user must run the
 * constructor before any method, since every Op_ procedure reads AbutInfo.
 */
using System.IO;

namespace DormeRex
{
    public partial class AbutmentModels
    {
        /// <summary>
        /// Opens the writer, writes the script piece by piece, and closes it at the end. The two
        /// early returns, taken when multi-linear data fails to parse, leave a partly written file.
        /// </summary>
        public void CreateElasticAbutmentFile()
        {
            string szSimpleAbutment = "AbutmentModel.tcl";
            // A relative path, so the file lands in the current working directory; StreamWriter
            // creates the file or overwrites an existing one.
            StreamWriter swSimpleAbutmentFile = new StreamWriter(szSimpleAbutment);

            string szSimpleAbutmentDescription = "Abutment Model (called from the Abutment.tcl file).";
            // Hands the writer, file name and description to msbDoc.WriteProductInfo before the
            // script body, so its output comes first in the file.
            msbDoc.WriteProductInfo(swSimpleAbutmentFile, szSimpleAbutment, szSimpleAbutmentDescription);

            // Everything written from here down to the package line is Tcl comment text with units
            // and an input list; it does not change how the script behaves.
            swSimpleAbutmentFile.Write("	# Units: kN, m\n");
            swSimpleAbutmentFile.Write("	# Alex Example, 2010/08/26\n");
            swSimpleAbutmentFile.Write("	# modified by Sam Example, 2012/10/01\n");
            swSimpleAbutmentFile.Write("	# author@mail.example\n");
            swSimpleAbutmentFile.Write("	# Example University\n");
            swSimpleAbutmentFile.Write("	# For PEER-Br project with Example Agency & Example Institute\n");
            swSimpleAbutmentFile.Write("	#\n");
            swSimpleAbutmentFile.Write("	# Simple elastic uniaxial materials for each abutment dof.\n");
            swSimpleAbutmentFile.Write("	#\n");
            swSimpleAbutmentFile.Write("	# 2010/08/26 - added correct regions for Pat Example to record element forces\n");
            swSimpleAbutmentFile.Write("	#\n");
            swSimpleAbutmentFile.Write("	# INPUT for constructor routine:\n");
            swSimpleAbutmentFile.Write("	#	1-6. <kx,ky,kz,thx,kty,ktz> elastic stiffness in each global dof\n");
            swSimpleAbutmentFile.Write("	#	7.	<elastic> 0 = default nonlinear, 1 = elastic analysis\n");
            swSimpleAbutmentFile.Write("	#	8.	<threeD> 1 = for 3D analysis, 0 for 2D\n");
            swSimpleAbutmentFile.Write("	#	9.	<coordTransf> geometric transformation tag for deck elements\n");
            swSimpleAbutmentFile.Write("	#	10.	<fy> steel yield strength (kPa)\n");
            swSimpleAbutmentFile.Write("	#	11.	<fc> concrete compressive strength (kPa)\n");
            swSimpleAbutmentFile.Write("	#	12.	<mDenConc> concrete unit weight (kN/m3)\n");
            swSimpleAbutmentFile.Write("	#	13.	<mDenSteel> steel unit weight (kN/m3)\n");
            swSimpleAbutmentFile.Write("	#	14.	<deckNode> node connecting to deck\n");
            swSimpleAbutmentFile.Write("	#	15.	<abutNode> node connecting to diagonal abutment member\n");
            swSimpleAbutmentFile.Write("	#	16.	<ornt> -1 if compression is in the global -X, 1 if compression is in the global +X\n");
            swSimpleAbutmentFile.Write("	#	17.	<gap> longitudinal gap (m)\n");
            swSimpleAbutmentFile.Write("	#	18.	<dead_load> dead load at abutment from superstructure (kN)\n");
            swSimpleAbutmentFile.Write("	#	19.	<dw> deck width at abutment (m)\n");
            swSimpleAbutmentFile.Write("	#	20.	<dd> deck depth at abutment (m)\n");
            swSimpleAbutmentFile.Write("	#	21.	<Ht> height including distance to deck center of mass, used for embankment height (m)\n");
            swSimpleAbutmentFile.Write("	#\n");
            swSimpleAbutmentFile.Write("	# INPUT for recorder routine:\n");
            swSimpleAbutmentFile.Write("	#\n");
            swSimpleAbutmentFile.Write("	# INPUT for post_static routine:\n");
            swSimpleAbutmentFile.Write("	\n");
            // Declares the package so that another script can load it with package require
            // ElasticAbutment.
            swSimpleAbutmentFile.Write("	package provide ElasticAbutment 1.1.2\n");
            swSimpleAbutmentFile.Write("	\n");
            // AbutInfo is the one array that holds the state of every abutment object; each
            // procedure below reaches it with "variable AbutInfo".
            swSimpleAbutmentFile.Write("	namespace eval ::ElasticAbutment:: {\n");
            swSimpleAbutmentFile.Write("	    variable AbutInfo\n");
            swSimpleAbutmentFile.Write("	    # Export public commands\n");
            swSimpleAbutmentFile.Write("	    namespace export ElasticAbutment\n");
            swSimpleAbutmentFile.Write("	}\n");
            swSimpleAbutmentFile.Write("	\n");
            // Constructor for an abutment object. tag names recorder output, shift offsets every
            // material, node and element number, and abutArgs is a flat list of 23 values in a
            // fixed order.
            swSimpleAbutmentFile.Write("	proc ::ElasticAbutment::ElasticAbutment {name tag shift abutArgs} {\n");
            swSimpleAbutmentFile.Write("		# define ElasticAbutment namespace variables\n");
            swSimpleAbutmentFile.Write("	    variable AbutInfo\n");
            swSimpleAbutmentFile.Write("		variable g 9.81\n");
            swSimpleAbutmentFile.Write("		variable pi [expr acos(-1.0)]\n");
            swSimpleAbutmentFile.Write("		\n");
            swSimpleAbutmentFile.Write("	    # FIRST, qualify the name.\n");
            // A name without a leading "::" is prefixed with the caller's namespace. For example,
            // "abutL" created from the global namespace becomes "::abutL", so two namespaces can
            // each own an abutment with the same short name.
            swSimpleAbutmentFile.Write("	    if {![string match \"::*\" $name]} {\n");
            swSimpleAbutmentFile.Write("	        # Get caller's namespace; #\n");
            swSimpleAbutmentFile.Write("	        # append :: if not global namespace.\n");
            swSimpleAbutmentFile.Write("	        set ns [uplevel 1 namespace current]\n");
            swSimpleAbutmentFile.Write("	        if {\"::\" != $ns} {\n");
            swSimpleAbutmentFile.Write("	            append ns \"::\"\n");
            swSimpleAbutmentFile.Write("	        }\n");
            swSimpleAbutmentFile.Write("	        set name \"$ns$name\"\n");
            swSimpleAbutmentFile.Write("	    }\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("	    # NEXT, Check the name\n");
            // An existing command with this name only produces a printed warning; the proc created
            // further down then replaces it.
            swSimpleAbutmentFile.Write("	    if {\"\" != [info command $name]} {\n");
            swSimpleAbutmentFile.Write("	        #return -code error  \"object name \\\"$name\\\" already exists\"\n");
            swSimpleAbutmentFile.Write("	        puts \"ElasticAbutment warning: object name \\\"$name\\\" already exists\"\n");
            swSimpleAbutmentFile.Write("	    }\n");
            swSimpleAbutmentFile.Write("	    \n");
            swSimpleAbutmentFile.Write("		# define tags\n");
            swSimpleAbutmentFile.Write("		set AbutInfo($name-tag) $tag\n");
            swSimpleAbutmentFile.Write("		set AbutInfo($name-shift) $shift\n");
            // Element and node numbering both start from shift, the same base used for material
            // tags, so abutments created with different shifts get separate number ranges.
            swSimpleAbutmentFile.Write("		set AbutInfo($name-eleNum) $shift\n");
            swSimpleAbutmentFile.Write("		set AbutInfo($name-nodeNum) $shift\n");
            swSimpleAbutmentFile.Write("		\n");
            swSimpleAbutmentFile.Write("		# Now parse data from abutArgs\n");
            // lassign exists only from Tcl 8.5 on, so older interpreters fall back to lindex. Both
            // branches bind the same 23 names in the same order, and a shorter list leaves the
            // missing names as empty strings.
            swSimpleAbutmentFile.Write("		if { [info tclversion] > 8.4 } {\n");
            swSimpleAbutmentFile.Write("			# Tcl 8.5 is not installed on MP computer\n");
            swSimpleAbutmentFile.Write("		lassign  $abutArgs  \\\n");
            swSimpleAbutmentFile.Write("			kx ky kz ktx kty ktz skew\\\n");
            swSimpleAbutmentFile.Write("			elastic threeD coordTransf fy fc mDenConc mDenSteel \\\n");
            swSimpleAbutmentFile.Write("			deckNode abutNode ornt gap dead_load dw dd Ht NSpr\n");
            swSimpleAbutmentFile.Write("		} else {\n");
            swSimpleAbutmentFile.Write("	    set kx [lindex $abutArgs 0]\n");
            swSimpleAbutmentFile.Write("	    set ky [lindex $abutArgs 1]\n");
            swSimpleAbutmentFile.Write("	    set kz [lindex $abutArgs 2]\n");
            swSimpleAbutmentFile.Write("	    set ktx [lindex $abutArgs 3]\n");
            swSimpleAbutmentFile.Write("	    set kty [lindex $abutArgs 4]\n");
            swSimpleAbutmentFile.Write("	    set ktz [lindex $abutArgs 5]\n");
            swSimpleAbutmentFile.Write("		set skew [lindex $abutArgs 6]\n");
            swSimpleAbutmentFile.Write("	    set elastic [lindex $abutArgs 7]\n");
            swSimpleAbutmentFile.Write("	    set threeD [lindex $abutArgs 8]\n");
            swSimpleAbutmentFile.Write("	    set coordTransf [lindex $abutArgs 9]\n");
            swSimpleAbutmentFile.Write("	    set fy [lindex $abutArgs 10]\n");
            swSimpleAbutmentFile.Write("	    set fc [lindex $abutArgs 11]\n");
            swSimpleAbutmentFile.Write("	    set mDenConc [lindex $abutArgs 12]\n");
            swSimpleAbutmentFile.Write("	    set mDenSteel [lindex $abutArgs 13]\n");
            swSimpleAbutmentFile.Write("	    set deckNode [lindex $abutArgs 14]\n");
            swSimpleAbutmentFile.Write("	    set abutNode [lindex $abutArgs 15]\n");
            swSimpleAbutmentFile.Write("	    set ornt [lindex $abutArgs 16]\n");
            swSimpleAbutmentFile.Write("	    set gap [lindex $abutArgs 17]\n");
            swSimpleAbutmentFile.Write("	    set dead_load [lindex $abutArgs 18]\n");
            swSimpleAbutmentFile.Write("	    set dw [lindex $abutArgs 19]\n");
            swSimpleAbutmentFile.Write("	    set dd [lindex $abutArgs 20]\n");
            swSimpleAbutmentFile.Write("	    set Ht [lindex $abutArgs 21]\n");
            swSimpleAbutmentFile.Write("	    set NSpr [lindex $abutArgs 22]\n");
            swSimpleAbutmentFile.Write("		}\n");
            swSimpleAbutmentFile.Write("	    	\n");
            swSimpleAbutmentFile.Write("	    # NEXT, Save the data\n");
            // Saves each parsed value, so the Op_ procedures read the data only through AbutInfo
            // and not through the constructor's locals.
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-kx) $kx\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-ky) $ky\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-kz) $kz\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-ktx) $ktx\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-kty) $kty\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-ktz) $ktz\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-elastic) $elastic\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-threeD) $threeD\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-dTransf) $coordTransf\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-fy) $fy\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-fc) $fc\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-mDenConc) $mDenConc\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-mDenSteel) $mDenSteel\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-deckNode) $deckNode\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-abutNode) $abutNode\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-ornt) $ornt\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-gap) $gap\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-dead_load) $dead_load\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-dw) $dw\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-dd) $dd\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-Ht) $Ht\n");
            swSimpleAbutmentFile.Write("		set AbutInfo($name-skew) $skew\n");
            swSimpleAbutmentFile.Write("	    set AbutInfo($name-NSpr) $NSpr\n");
            swSimpleAbutmentFile.Write("	    # for PEER-Br, some options not supported\n");
            // The script stops with an error for threeD equal to 0 and for elastic equal to 1, so
            // only 3D setups with elastic other than 1 get past the constructor.
            swSimpleAbutmentFile.Write("	    if { $AbutInfo($name-threeD) == 0 } {\n");
            swSimpleAbutmentFile.Write("	        error \"ElasticAbutment does not support threeD = 0 for PEER-Br\"\n");
            swSimpleAbutmentFile.Write("	    }\n");
            swSimpleAbutmentFile.Write("	    if { $AbutInfo($name-elastic) == 1 } {\n");
            swSimpleAbutmentFile.Write("	        error \"ElasticAbutment does not support elastic = 1 for PEER-Br\"\n");
            swSimpleAbutmentFile.Write("	    }\n");
            swSimpleAbutmentFile.Write("	    \n");
            swSimpleAbutmentFile.Write("	    # NEXT, Create the object.\n");
            // The proc body is in double quotes, so $name is substituted now, while the escaped
            // \$method and \$args are resolved only when the new command is called. "abutL
            // recorder run1_" therefore becomes elasticAbutmentMethods ::abutL recorder {run1_}.
            swSimpleAbutmentFile.Write("	    proc $name {method args}  \"::ElasticAbutment::elasticAbutmentMethods $name \\$method \\$args\"\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("	    return $name\n");
            swSimpleAbutmentFile.Write("	}\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("	proc ::ElasticAbutment::elasticAbutmentMethods {name method argList} {\n");
            swSimpleAbutmentFile.Write("	    variable AbutInfo\n");
            // Only the five listed method names fall through to the shared body; any other name
            // reaches default and returns an error.
            swSimpleAbutmentFile.Write("	    switch -exact -- $method {\n");
            swSimpleAbutmentFile.Write("	        information -\n");
            swSimpleAbutmentFile.Write("	        initialize -\n");
            swSimpleAbutmentFile.Write("	        recorder -\n");
            swSimpleAbutmentFile.Write("	        post_static -\n");
            swSimpleAbutmentFile.Write("	        post_dynamic {\n");
            // The command is built as a string, so the items in argList become separate arguments.
            // "recorder" with {run1_} runs "Op_recorder $name run1_", while "initialize" with any
            // extra argument fails because Op_initialize takes only name.
            swSimpleAbutmentFile.Write("	            if {[catch \"Op_$method $name $argList\"  result]} {\n");
            // Rewrites the error text so that a message naming "Op_recorder" names "::abutL
            // recorder" instead.
            swSimpleAbutmentFile.Write("	                regsub -- \"Op_$method\" $result  \"$name $method\" result\n");
            swSimpleAbutmentFile.Write("	                return -code error $result\n");
            swSimpleAbutmentFile.Write("	            } else {\n");
            swSimpleAbutmentFile.Write("	                return $result\n");
            swSimpleAbutmentFile.Write("	            }\n");
            swSimpleAbutmentFile.Write("	        }\n");
            swSimpleAbutmentFile.Write("	        default {\n");
            swSimpleAbutmentFile.Write("	            return -code error  \"\\\"$name $method\\\" is not defined\"\n");
            swSimpleAbutmentFile.Write("	        }\n");
            swSimpleAbutmentFile.Write("	    }\n");
            swSimpleAbutmentFile.Write("	}\n");
            swSimpleAbutmentFile.Write("	\n");
            // Builds the abutment in the model. The C# code below writes the rest of this proc
            // body, choosing some lines by msbDoc settings.
            swSimpleAbutmentFile.Write("	proc ::ElasticAbutment::Op_initialize {name} {\n");
            swSimpleAbutmentFile.Write("		# actually creates the materials, nodes, elements, etc\n");
            swSimpleAbutmentFile.Write("		variable AbutInfo\n");
            swSimpleAbutmentFile.Write("		variable pi; variable g\n");
            swSimpleAbutmentFile.Write("	set in_m 0.0254\n");
            // m_ft is 1/0.0254/12, about 3.281.
            swSimpleAbutmentFile.Write("   set m_ft [expr 1/$in_m/12]\n");
            // In metric units both factors stay empty, so an emitted value such as "[expr 0.05]"
            // passes through unchanged.
            string strDisplacementFactor = "";
            string strForceFactor = "";
            if (msbDoc.m_intUnit == 1)
            {// English unit
                // The format item "{0,15:e6}" writes the factor right-aligned in 15 characters in
                // exponential form with six decimals. Because the factor is a Tcl variable set
                // inside Op_initialize, the material lines below can reference $inTom and $kipTokN
                // at run time.
                swSimpleAbutmentFile.Write("set inTom {0,15:e6}\n", msbDoc.inTom);
                swSimpleAbutmentFile.Write("set kipTokN {0,15:e8}\n", msbDoc.kipTokN);
                // These suffixes are appended inside each emitted expr. A displacement of 0.05
                // becomes "[expr 0.05*$inTom]" and a force of 1000 becomes "[expr 1000*$kipTokN]".
                strDisplacementFactor = "*$inTom";
                strForceFactor = "*$kipTokN";
            }
            // Count and array get values only when the longitudinal multi-linear option is on;
            // otherwise the count stays 0 and the one-element array is not read.
            int intNumOfPointsInLongitudinalMultiLinear = 0;
            double[] dblLongitudinalMultiLinear = new double[1];
            // Because && short-circuits, the string is parsed only when the option is set. The
            // arrays are then read as pairs: index 2i holds displacement and 2i+1 holds force of
            // point i.
            if (msbDoc.m_blLongitudinalMultiLinear && !msbDoc.ConvertStringToNumbers(msbDoc.m_strLongitudinalMultiLinear,2,ref intNumOfPointsInLongitudinalMultiLinear,ref dblLongitudinalMultiLinear))
            {
                System.Windows.MessageBox.Show("Error in processing Multi-Linear Abutment data!", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                // Closes the writer before the early return so the file handle is released; the
                // file keeps the text written so far.
                swSimpleAbutmentFile.Close();
                return;
            }
            int intNumOfPointsInTransverseMultiLinear = 0;
            double[] dblTransverseMultiLinear = new double[1];
            // Same parsing and failure handling for the transverse curve, which is used for
            // material tags shift+2 and shift+22.
            if (msbDoc.m_blTransverseMultiLinear && !msbDoc.ConvertStringToNumbers(msbDoc.m_strTransverseMultiLinear, 2, ref intNumOfPointsInTransverseMultiLinear, ref dblTransverseMultiLinear))
            {
                System.Windows.MessageBox.Show("Error in processing Multi-Linear Abutment data!", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                swSimpleAbutmentFile.Close();
                return;
            }
            swSimpleAbutmentFile.Write("	\n");
            // The boolean setting is emitted as 1 or 0, the form every zeroLength element below
            // receives through -doRayleigh $doRayleigh.
            int damping = msbDoc.m_blIncludeRayleighDampingForAbutmentModel ? 1 : 0;
            // Any line written with format arguments goes through .NET composite formatting, so a
            // literal Tcl brace in such a string would have to be doubled; lines written without
            // arguments can contain braces freely.
            swSimpleAbutmentFile.Write("	set doRayleigh {0:d}; # 0 -- no Rayleigh damping for zeroLength (abutment only); 1 - consider Rayleigh\n", damping);
            swSimpleAbutmentFile.Write("	\n");
            // The spring count decides between two material sets at run time. Both sets are always
            // written, while the C# flags pick MultiLinear or Elastic inside each set when the
            // file is generated.
            swSimpleAbutmentFile.Write("		set nSpr [expr $AbutInfo($name-NSpr)]\n");
            swSimpleAbutmentFile.Write("       set nb $nSpr\n");
            // With one spring or fewer, one set of six materials with tags shift+1 to shift+6
            // carries the full stiffness of each degree of freedom.
            swSimpleAbutmentFile.Write("       if { $nSpr <= 1 } {\n");
            if (msbDoc.m_blLongitudinalMultiLinear)
            {
                // A MultiLinear material made of the user's displacement and force points, with
                // unit suffixes, in the order they were parsed.
                swSimpleAbutmentFile.Write("			uniaxialMaterial MultiLinear [expr $AbutInfo($name-shift)+1] ");
                for (int i = 0; i < intNumOfPointsInLongitudinalMultiLinear; i++)
                {
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}]", dblLongitudinalMultiLinear[i * 2], strDisplacementFactor);
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}]", dblLongitudinalMultiLinear[i * 2 + 1], strForceFactor);
                }
                // Adds one point beyond the last, far out on displacement and barely higher in
                // force. A last point of (0.05, 1000) gives an extra point (500, 1000.001), so the
                // curve continues almost flat well past the input data.
                swSimpleAbutmentFile.Write(" [expr {0:g}{1}] [expr {2:g}{3}]", 
                    dblLongitudinalMultiLinear[(intNumOfPointsInLongitudinalMultiLinear -1) * 2] * 10000, strDisplacementFactor,
                    dblLongitudinalMultiLinear[(intNumOfPointsInLongitudinalMultiLinear - 1) * 2 +1] * 1.000001, strForceFactor);
                swSimpleAbutmentFile.Write("\n");
            }
            else
            {
                // Without multi-linear data, the longitudinal spring is elastic with the stored
                // kx.
                swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+1]  [expr $AbutInfo($name-kx)]\n");
            }
            if (msbDoc.m_blTransverseMultiLinear)
            {
                swSimpleAbutmentFile.Write("			uniaxialMaterial MultiLinear [expr $AbutInfo($name-shift)+2] ");
                for (int i = 0; i < intNumOfPointsInTransverseMultiLinear; i++)
                {
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}]", dblTransverseMultiLinear[i * 2], strDisplacementFactor);
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}]", dblTransverseMultiLinear[i * 2 + 1], strForceFactor);
                }
                swSimpleAbutmentFile.Write(" [expr {0:g}{1}] [expr {2:g}{3}]",
                    dblTransverseMultiLinear[(intNumOfPointsInTransverseMultiLinear - 1) * 2] * 10000, strDisplacementFactor,
                    dblTransverseMultiLinear[(intNumOfPointsInTransverseMultiLinear - 1) * 2 + 1] * 1.000001, strForceFactor);
                swSimpleAbutmentFile.Write("\n");
            }
            else
            {
                swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+2]  [expr $AbutInfo($name-ky)]\n");
            }
            // Vertical and the three rotational springs are always elastic, using kz, ktx, kty and
            // ktz unchanged.
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+3]  [expr $AbutInfo($name-kz)]\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+4]  [expr $AbutInfo($name-ktx)]\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+5]  [expr $AbutInfo($name-kty)]\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+6]  [expr $AbutInfo($name-ktz)]\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("		} else {\n");
            // cfactor divides stiffness among NSpr springs: interior springs take cfactor and the
            // two end springs take half of it. With NSpr = 5, cfactor is 0.25 and kx = 1000 gives
            // three interior springs of 250 and two ends of 125, which adds up to 1000.
            swSimpleAbutmentFile.Write("			set cfactor [expr 1.0/($AbutInfo($name-NSpr)-1)] \n");
            if (msbDoc.m_blLongitudinalMultiLinear)
            {
                swSimpleAbutmentFile.Write("			uniaxialMaterial MultiLinear [expr $AbutInfo($name-shift)+1] ");
                for (int i = 0; i < intNumOfPointsInLongitudinalMultiLinear; i++)
                {
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}]", dblLongitudinalMultiLinear[i * 2], strDisplacementFactor);
                    // Each force value of the longitudinal curve is scaled by cfactor, while
                    // displacements stay as given, so every interior spring yields at the same
                    // displacement with a share of the force.
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}*$cfactor]", dblLongitudinalMultiLinear[i * 2 + 1], strForceFactor);
                }
                swSimpleAbutmentFile.Write(" [expr {0:g}{1}] [expr {2:g}{3}*$cfactor]",
                    dblLongitudinalMultiLinear[(intNumOfPointsInLongitudinalMultiLinear - 1) * 2] * 10000, strDisplacementFactor,
                    dblLongitudinalMultiLinear[(intNumOfPointsInLongitudinalMultiLinear - 1) * 2 + 1] * 1.000001, strForceFactor);
                swSimpleAbutmentFile.Write("\n");
            }
            else
            {
                swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+1]  [expr $AbutInfo($name-kx)*$cfactor]\n");
            }
            // Interior springs carry nothing transversely or in torsion about x (tags +2 and +4
            // are zero); those directions go only to the two end springs below.
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+2]  0.0\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+3]  [expr $AbutInfo($name-kz)*$cfactor]\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+4]  0.0\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+5]  [expr $AbutInfo($name-kty)*$cfactor]\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+6]  [expr $AbutInfo($name-ktz)*$cfactor]\n");
            // End-spring materials use tags shift+12 to shift+62 in steps of 10, so they stay
            // apart from the interior tags shift+1 to shift+6.
            if (msbDoc.m_blLongitudinalMultiLinear)
            {
                swSimpleAbutmentFile.Write("			uniaxialMaterial MultiLinear [expr $AbutInfo($name-shift)+12] ");
                for (int i = 0; i < intNumOfPointsInLongitudinalMultiLinear; i++)
                {
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}]", dblLongitudinalMultiLinear[i * 2], strDisplacementFactor);
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}*$cfactor*0.5]", dblLongitudinalMultiLinear[i * 2 + 1], strForceFactor);
                }
                swSimpleAbutmentFile.Write(" [expr {0:g}{1}] [expr {2:g}{3}*$cfactor*0.5]",
                    dblLongitudinalMultiLinear[(intNumOfPointsInLongitudinalMultiLinear - 1) * 2] * 10000, strDisplacementFactor,
                    dblLongitudinalMultiLinear[(intNumOfPointsInLongitudinalMultiLinear - 1) * 2 + 1] * 1.000001, strForceFactor);
                swSimpleAbutmentFile.Write("\n");
            }
            else
            {
                // Longitudinal end springs take kx*cfactor*0.5; with NSpr = 5 and kx = 1000 that
                // is 125 each.
                swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+12]  [expr $AbutInfo($name-kx)*$cfactor*0.5]\n");
            }
            if (msbDoc.m_blTransverseMultiLinear)
            {
                swSimpleAbutmentFile.Write("			uniaxialMaterial MultiLinear [expr $AbutInfo($name-shift)+22] ");
                for (int i = 0; i < intNumOfPointsInTransverseMultiLinear; i++)
                {
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}]", dblTransverseMultiLinear[i * 2], strDisplacementFactor);
                    // Transverse end-spring forces are halved without cfactor, so the two ends
                    // together give the full transverse curve.
                    swSimpleAbutmentFile.Write(" [expr {0:g}{1}*0.5]", dblTransverseMultiLinear[i * 2 + 1], strForceFactor);
                }
                swSimpleAbutmentFile.Write(" [expr {0:g}{1}] [expr {2:g}{3}*0.5]",
                    dblTransverseMultiLinear[(intNumOfPointsInTransverseMultiLinear - 1) * 2] * 10000, strDisplacementFactor,
                    dblTransverseMultiLinear[(intNumOfPointsInTransverseMultiLinear - 1) * 2 + 1] * 1.000001, strForceFactor);
                swSimpleAbutmentFile.Write("\n");
            }
            else
            {
                // Same split for elastic transverse stiffness: each end takes ky*0.5, so the two
                // ends add up to ky.
                swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+22]  [expr $AbutInfo($name-ky)*0.5]\n");
            }
            // Vertical and the y and z rotations follow the longitudinal pattern (cfactor*0.5),
            // while x rotation follows the transverse one (0.5 only).
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+32]  [expr $AbutInfo($name-kz)*$cfactor*0.5]\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+42]  [expr $AbutInfo($name-ktx)*0.5]\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+52]  [expr $AbutInfo($name-kty)*$cfactor*0.5]\n");
            swSimpleAbutmentFile.Write("			uniaxialMaterial Elastic [expr $AbutInfo($name-shift)+62]  [expr $AbutInfo($name-ktz)*$cfactor*0.5]\n");
            swSimpleAbutmentFile.Write("		}\n");
            // The global list is emptied on each initialize call and then filled with the tag of
            // every spring element this abutment creates.
            swSimpleAbutmentFile.Write("		global deckSpringArrayEles\n");
            swSimpleAbutmentFile.Write("		set deckSpringArrayEles {}\n");
            swSimpleAbutmentFile.Write("	\n");
            // A single abutment node gives one zeroLength element from abutNode to deckNode with
            // the six materials in directions 1 to 6.
            swSimpleAbutmentFile.Write("		if { [llength $AbutInfo($name-abutNode)] == 1 } {\n");
            swSimpleAbutmentFile.Write("			element zeroLength $AbutInfo($name-eleNum) $AbutInfo($name-abutNode) $AbutInfo($name-deckNode) \\\n");
            swSimpleAbutmentFile.Write("				-mat [expr $AbutInfo($name-shift)+1] [expr $AbutInfo($name-shift)+2] [expr $AbutInfo($name-shift)+3] [expr $AbutInfo($name-shift)+4] [expr $AbutInfo($name-shift)+5] [expr $AbutInfo($name-shift)+6] \\\n");
            swSimpleAbutmentFile.Write("				-dir 1 2 3 4 5 6 -doRayleigh $doRayleigh\n");
            swSimpleAbutmentFile.Write("			# define regions for recorders and possible increased abutment damping\n");
            // Region shift+0 holds the spring element and region shift+1 the deck node, for
            // recorders and damping.
            swSimpleAbutmentFile.Write("			region [expr $AbutInfo($name-shift)+0] -ele $AbutInfo($name-eleNum)\n");
            swSimpleAbutmentFile.Write("			region [expr $AbutInfo($name-shift)+1] -node $AbutInfo($name-deckNode)\n");
            swSimpleAbutmentFile.Write("			lappend deckSpringArrayEles $AbutInfo($name-eleNum)\n");
            // With two abutment nodes, a row of springs is spread across the deck width, anchored
            // at the deck node's coordinates.
            swSimpleAbutmentFile.Write("		} elseif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            swSimpleAbutmentFile.Write("			set xi [nodeCoord $AbutInfo($name-deckNode) 1]\n");
            swSimpleAbutmentFile.Write("			set yi [nodeCoord $AbutInfo($name-deckNode) 2]\n");
            swSimpleAbutmentFile.Write("			set zi [nodeCoord $AbutInfo($name-deckNode) 3]\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("			set sinskew [expr sin($AbutInfo($name-skew)*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("			set cosskew [expr cos($AbutInfo($name-skew)*$pi/180.0)]\n");
            // The right abutment's curve angle is fixed into the script at generation time from
            // msbDoc, in degrees.
            swSimpleAbutmentFile.Write("   set rightAbutCurveAngle {0:g}\n", msbDoc.m_dbRightAbutCurveAngle);
            // A negative ornt marks the left abutment: only skew is used and the rotation of the
            // spring row is none (sin 0, cos 1).
            swSimpleAbutmentFile.Write("	if { $AbutInfo($name-ornt) < 0 } {; # left abutment\n");
            swSimpleAbutmentFile.Write("		set sinskew [expr sin($AbutInfo($name-skew)*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("		set cosskew [expr cos($AbutInfo($name-skew)*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("		set sinabut 0.0\n");
            swSimpleAbutmentFile.Write("		set cosabut 1.0\n");
            // For the right abutment the skew angle is increased by the curve angle, and the row
            // is rotated by the negative curve angle.
            swSimpleAbutmentFile.Write("	} else {; # right aboutment\n");
            swSimpleAbutmentFile.Write("		set sinskew [expr sin(($AbutInfo($name-skew)+$rightAbutCurveAngle)*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("		set cosskew [expr cos(($AbutInfo($name-skew)+$rightAbutCurveAngle)*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("		set sinabut [expr sin(-$rightAbutCurveAngle*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("		set cosabut [expr cos(-$rightAbutCurveAngle*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("	}	\n");
            swSimpleAbutmentFile.Write("	set sinskew_rabut [expr sin($rightAbutCurveAngle*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("	set cosskew_rabut [expr cos($rightAbutCurveAngle*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("	 	\n");
            swSimpleAbutmentFile.Write("	set distributedSpringDir \"[expr $AbutInfo($name-ornt)*-1*$cosskew] [expr $AbutInfo($name-ornt)*-1*$sinskew] 0  $sinskew [expr -1*$cosskew] 0\"\n");
            swSimpleAbutmentFile.Write("	set distributedSpringDir2 \"[expr $AbutInfo($name-ornt)*-1*$cosskew] [expr $AbutInfo($name-ornt)*-1*$sinskew] 0  [expr -1*$sinskew] [expr 1*$cosskew] 0\"\n");
            // abutDir gives the spring's local x and y axes for -orient. On the left they are
            // (-ornt, 0, 0) and (0, -ornt, 0); on the right both are turned by the curve angle.
            swSimpleAbutmentFile.Write("	if { $AbutInfo($name-ornt) < 0 } {; # left abutment\n");
            swSimpleAbutmentFile.Write("		set abutDir \"[expr $AbutInfo($name-ornt)*-1] 0 0  0 [expr $AbutInfo($name-ornt)*-1] 0\"\n");
            swSimpleAbutmentFile.Write("		set abutmentModelNodeCoor \"abutmentModelNodeCoorL.txt\"\n");
            swSimpleAbutmentFile.Write("	 	\n");
            swSimpleAbutmentFile.Write("	} else {; # right aboutment\n");
            swSimpleAbutmentFile.Write("		set abutmentModelNodeCoor \"abutmentModelNodeCoorR.txt\"\n");
            swSimpleAbutmentFile.Write("		set abutDir \"[expr $AbutInfo($name-ornt)*-1*$cosskew_rabut] [expr $AbutInfo($name-ornt)*-1*$sinskew_rabut] 0  $sinskew_rabut [expr -1*$cosskew_rabut] 0\"\n");
            swSimpleAbutmentFile.Write("	}	\n");
            swSimpleAbutmentFile.Write("		set fabut [open \"$abutmentModelNodeCoor\" \"w\"]\n");
            swSimpleAbutmentFile.Write("	 	\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("			for {set nn 1} {$nn <= $nb} {incr nn} {\n");
            swSimpleAbutmentFile.Write("				set z($nn) zi\n");
            // Stations are spaced evenly across the deck width. With dw = 10 and nb = 5, y runs
            // -5, -2.5, 0, 2.5, 5.
            swSimpleAbutmentFile.Write("				set y($nn) [expr -$AbutInfo($name-dw)/2+$AbutInfo($name-dw)/($nb-1)*($nn-1)]\n");
            // Each station is shifted along x by y*tan(skew), so the row lies along the skewed
            // abutment line.
            swSimpleAbutmentFile.Write("				set x($nn) [expr $y($nn)*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("				set xx [expr  $x($nn)]\n");
            swSimpleAbutmentFile.Write("				set yy [expr  $y($nn)]\n");
            // Rotates the station offsets by the abutment angle. With sinabut = sin(-θ), this
            // turns the point counterclockwise by θ, and on the left side it leaves the point as
            // it is.
            swSimpleAbutmentFile.Write("				set xx1 [expr  $xx * $cosabut + $yy*$sinabut]\n");
            swSimpleAbutmentFile.Write("				set yy1 [expr -$xx * $sinabut + $yy*$cosabut]\n");
            // Two nodes sit at the same point for each station: nodeNum+nn on the deck side and
            // nodeNum+nb+nn on the abutment side, joined later by a spring.
            swSimpleAbutmentFile.Write("				node [expr $AbutInfo($name-nodeNum)+$nn]  [expr $xx1+$xi]  [expr $yy1+$yi]  $zi\n");
            swSimpleAbutmentFile.Write("				node [expr $AbutInfo($name-nodeNum)+int($nb+$nn)]  [expr $xx1+$xi]  [expr $yy1+$yi]  $zi\n");
            swSimpleAbutmentFile.Write("			}\n");
            // The second listed abutment node is tied in all six directions to the first
            // abutment-side node, and the first listed node to the last one.
            swSimpleAbutmentFile.Write("			equalDOF [lindex $AbutInfo($name-abutNode) 1] [expr $AbutInfo($name-nodeNum)+int(1+$nb)]  1 2 3 4 5 6\n");
            swSimpleAbutmentFile.Write("			equalDOF [lindex $AbutInfo($name-abutNode) 0] [expr $AbutInfo($name-nodeNum)+int(2*$nb)]  1 2 3 4 5 6\n");
            swSimpleAbutmentFile.Write("			# deck array	\n");
            // The deck node is linked to the first and last deck-side stations by elastic
            // beam-columns that use the same fixed section values and the deck's geometric
            // transformation.
            swSimpleAbutmentFile.Write("			element elasticBeamColumn [expr $AbutInfo($name-eleNum)+1] [expr $AbutInfo($name-nodeNum)+1] $AbutInfo($name-deckNode) \\\n");
            swSimpleAbutmentFile.Write("					10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            swSimpleAbutmentFile.Write("			element elasticBeamColumn [expr $AbutInfo($name-eleNum)+int($nb+1.0)] $AbutInfo($name-deckNode) [expr $AbutInfo($name-nodeNum)+int($nb)] \\\n");
            swSimpleAbutmentFile.Write("					10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("	\n");
            // Neighbouring stations in each row are linked. Element numbers run from eleNum+2 to
            // eleNum+nb for the deck side and from eleNum+nb+2 to eleNum+2nb for the abutment
            // side.
            swSimpleAbutmentFile.Write("			for {set nn 1} {$nn <= [expr $nb-1]} {incr nn} { \n");
            swSimpleAbutmentFile.Write("				element elasticBeamColumn [expr $AbutInfo($name-eleNum)+int($nn+1.0)] [expr $AbutInfo($name-nodeNum)+int($nn+1.0)] [expr $AbutInfo($name-nodeNum)+$nn] \\\n");
            swSimpleAbutmentFile.Write("						10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            swSimpleAbutmentFile.Write("				element elasticBeamColumn [expr $AbutInfo($name-eleNum)+int($nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int($nb+$nn)] [expr $AbutInfo($name-nodeNum)+int($nb+$nn+1.0)] \\\n");
            swSimpleAbutmentFile.Write("						10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("			}\n");
            swSimpleAbutmentFile.Write("\n");
            swSimpleAbutmentFile.Write("\n");
            swSimpleAbutmentFile.Write("	\n");
            // One spring per station, numbered eleNum+8nb+nn, so spring numbers start well above
            // the link elements. With nb = 5 they are eleNum+41 to eleNum+45.
            swSimpleAbutmentFile.Write("			for {set nn 1} {$nn <= $nb} {incr nn} { \n");
            swSimpleAbutmentFile.Write("				if { $nn == 1 || $nn == $nb } {; # springs at both sides\n");
            // eval spreads the six numbers in $abutDir into separate -orient arguments. The end
            // stations use the halved end materials (+12 to +62).
            swSimpleAbutmentFile.Write("					eval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(8.0*$nb+$nn)]  [expr $AbutInfo($name-nodeNum)+int($nb+$nn)] [expr $AbutInfo($name-nodeNum)+$nn]  -mat [expr $AbutInfo($name-shift)+12] [expr $AbutInfo($name-shift)+22] [expr $AbutInfo($name-shift)+32] [expr $AbutInfo($name-shift)+42] [expr $AbutInfo($name-shift)+52] [expr $AbutInfo($name-shift)+62] \\\n");
            swSimpleAbutmentFile.Write("						-dir  1 2 3 4 5 6 -doRayleigh $doRayleigh -orient $abutDir \"\n");
            swSimpleAbutmentFile.Write("				} else { \n");
            // Interior stations use the interior materials shift+1 to shift+6 with the same
            // orientation.
            swSimpleAbutmentFile.Write("					eval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(8.0*$nb+$nn)]  [expr $AbutInfo($name-nodeNum)+int($nb+$nn)] [expr $AbutInfo($name-nodeNum)+$nn]  -mat [expr $AbutInfo($name-shift)+1] [expr $AbutInfo($name-shift)+2] [expr $AbutInfo($name-shift)+3] [expr $AbutInfo($name-shift)+4] [expr $AbutInfo($name-shift)+5] [expr $AbutInfo($name-shift)+6] \\\n");
            swSimpleAbutmentFile.Write("						-dir  1 2 3 4 5 6 -doRayleigh $doRayleigh -orient $abutDir \"\n");
            swSimpleAbutmentFile.Write("				}\n");
            // Each spring tag is added to the global list, in station order from 1 to nb.
            swSimpleAbutmentFile.Write("				lappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(8.0*$nb+$nn)]\n");
            swSimpleAbutmentFile.Write("			}\n");
            // The node coordinate file opened earlier is closed and then deleted, so no file
            // remains after initialize.
            swSimpleAbutmentFile.Write("			close  $fabut\n");
            swSimpleAbutmentFile.Write("file delete $abutmentModelNodeCoor\n");
            swSimpleAbutmentFile.Write("		}\n");
            swSimpleAbutmentFile.Write("	}\n");
            swSimpleAbutmentFile.Write("	\n");
            // Prints a marker and returns a one-item list holding the stored elastic flag.
            swSimpleAbutmentFile.Write("	proc ::ElasticAbutment::Op_information {name} {\n");
            swSimpleAbutmentFile.Write("		# information return\n");
            swSimpleAbutmentFile.Write("		puts \"Op_information \"\n");
            swSimpleAbutmentFile.Write("		variable AbutInfo\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("	    return [list $AbutInfo($name-elastic)]\n");
            swSimpleAbutmentFile.Write("	}\n");
            swSimpleAbutmentFile.Write("	\n");
            // fstub is the prefix for output file names.
            swSimpleAbutmentFile.Write("	proc ::ElasticAbutment::Op_recorder {name fstub} {\n");
            swSimpleAbutmentFile.Write("		# recorder definition\n");
            swSimpleAbutmentFile.Write("		puts \"Op_recorder\"\n");
            swSimpleAbutmentFile.Write("	    variable AbutInfo\n");
            swSimpleAbutmentFile.Write("	   \n");
            swSimpleAbutmentFile.Write("	    # node recorders\n");
            // Records displacement of the deck node in directions 1 to 3. With fstub "run1_" and
            // tag 3, the file is output/run1_nd_abut_3.out.
            swSimpleAbutmentFile.Write("	    recorder Node -file [format \"output/%snd_abut_%i.out\" $fstub $AbutInfo($name-tag)] -node $AbutInfo($name-deckNode) -dof 1 2 3 disp\n");
            swSimpleAbutmentFile.Write("		\n");
            swSimpleAbutmentFile.Write("	    # element recorders\n");
            swSimpleAbutmentFile.Write("		#recorder Element -file [format \"output/%%sel_abut_%%i.out\" $fstub $AbutInfo($name-tag)] -ele $AbutInfo($name-eleNum) deformationANDforces\n");
            swSimpleAbutmentFile.Write("		\n");
            swSimpleAbutmentFile.Write("	}\n");
            swSimpleAbutmentFile.Write("	\n");
            // Static post-processing only prints a marker; it reads AbutInfo but computes nothing.
            swSimpleAbutmentFile.Write("	proc ::ElasticAbutment::Op_post_static {name static_args} {\n");
            swSimpleAbutmentFile.Write("		# post-process static analysis data\n");
            swSimpleAbutmentFile.Write("		puts \"Op_post_static\"\n");
            swSimpleAbutmentFile.Write("	    variable AbutInfo\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("	}\n");
            swSimpleAbutmentFile.Write("	\n");
            // Dynamic post-processing likewise only prints a marker.
            swSimpleAbutmentFile.Write("	proc ::ElasticAbutment::Op_post_dynamic {name dynamic_args} {\n");
            swSimpleAbutmentFile.Write("	    # post-process dynamic analysis data\n");
            swSimpleAbutmentFile.Write("	    puts \"Op_post_dynamic\"\n");
            swSimpleAbutmentFile.Write("	    variable AbutInfo\n");
            swSimpleAbutmentFile.Write("	\n");
            swSimpleAbutmentFile.Write("	}\n");
            swSimpleAbutmentFile.Write("	\n");
            // Close flushes the buffered text to disk; without it the end of the script could be
            // missing.
            swSimpleAbutmentFile.Close();
         }
    }
}
