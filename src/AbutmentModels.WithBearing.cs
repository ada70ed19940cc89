/*
 * Generates AbutmentModel.tcl, a Tcl script that defines one abutment model package. The package
 * name comes from AbutModelType, and the values come from the document settings in msbDoc. The C#
 * code only chooses which text to write. Model type, unit code and document flags pick branches
 * and supply numbers. The geometry and material arithmetic is written as Tcl expressions that run
 * later. In the script, the constructor stores 24 positional arguments in the AbutInfo array,
 * keyed by object name. A dispatcher then routes information, initialize, recorder, post_static
 * and post_dynamic to the matching Op_ procedures. Op_initialize builds the materials, nodes,
 * beams and zero-length springs, and the later procedures rely on its tags and regions.
 */
using System.IO;

namespace DormeRex
{
    public partial class AbutmentModels
    {
        /// <summary>
        /// Writes the whole script in one pass. Any Write call that passes an argument goes through
        /// composite formatting, so literal Tcl braces in it must be doubled ({{ and }}). Writes
        /// without arguments keep single braces. Mixing the two up either throws FormatException or
        /// writes different Tcl. AbutModelType selects the package name and, only for 5, 6 and 7,
        /// different fill and pad materials.
        /// </summary>
        public void CreateAbutmentModelFilewithBearing(int AbutModelType)
        {
            // AbutmentModelName prefixes the package, namespace and procedure names. For example,
            // type 6 produces package HyperbolicGapAbutment and the constructor
            // ::HyperbolicGapAbutment::HyperbolicGapAbutment.
            string AbutmentModelName;
            if (AbutModelType == 2)
            {
                AbutmentModelName = "SDC2004";
            }
            else if (AbutModelType == 3)
            {
                AbutmentModelName = "SDC2010Sand";
            }
            else if (AbutModelType == 4)
            {
                AbutmentModelName = "SDC2010Clay";
            }
            else if (AbutModelType == 5)
            {
                AbutmentModelName = "ElasticPPGap";
            }
            else if (AbutModelType == 6)
            {
                AbutmentModelName = "HyperbolicGap";
            }
            else if (AbutModelType == 7)
            {
                AbutmentModelName = "SHyperbolicGap";
            }
            else if (AbutModelType == 999)
            {
                AbutmentModelName = "GHFD";
            }
            else
            {
                // Any unlisted code, including 0, 1 or a negative value, gets the same name as
                // code 2. Later only 5, 6 and 7 change the generated materials. So 2, 3, 4, 999
                // and unlisted codes all produce Steel01 fill springs with 1 percent hardening.
                AbutmentModelName = "SDC2004";
            }


            string filename;
            // The name is relative, so the script lands in the process's current working
            // directory. The same name is handed to the product header writer.
            filename = "AbutmentModel.tcl";
            // StreamWriter creates the file, or truncates an existing one, and writes UTF-8 by
            // default. Everything below appends to it until Close at the end flushes it.
            StreamWriter ofs = new StreamWriter(filename);
            string productInformation = "Abutment Model (called from the Abutment.tcl file).";
            // The document writes its common product header first, given the file name and this
            // one-line description, so the Tcl body follows that header.
            msbDoc.WriteProductInfo(ofs, filename, productInformation);

            // The block of Tcl comment lines that follows documents units (kN and m) and the
            // constructor inputs. It does nothing when the script is evaluated.
            ofs.Write("# Units: kN, m\n");
            ofs.Write("# 1) 8/26/2010, original code by Alan Reed (areed@mail.example)\n");
            ofs.Write("# 2) 9/25/2012, added distributed springs and skew angle by Paul Stone\n");
            ofs.Write("# 3) 7/17/2013, updated for curve bridges by Chris Doyle\n");
            ofs.Write("#\n");
            ofs.Write("#\n");
            ofs.Write("# Transverse arrays created at abutments and springs inserted in series\n");
            ofs.Write("# and parallel to simulate gapping, embankment, shear keys, bearing\n");
            ofs.Write("# pads, etc.\n");
            ofs.Write("#\n");
            ofs.Write("# 2010/08/16 - fixed a problem where I (Alan) forgot Chris is using Z as vertical\n");
            ofs.Write("# 2010/08/26 - added correct regions for Chris to record element forces\n");
            ofs.Write("#\n");
            ofs.Write("# INPUT for constructor routine:\n");
            ofs.Write("#\t1.\t<massa> lumped mass from embankment soil and structural weight of abutment ()\n");
            ofs.Write("#\t2.\t<Vsoil> embankment soil shear wave velocity (m/s)\n");
            ofs.Write("#\t3.\t<sden> embankment soil density (kg/m3)\n");
            ofs.Write("#\t4.\t<Slp> embankment slope (dimensionless)\n");
            ofs.Write("#\t5.\t<skew> skew angle (degree)\n");
            ofs.Write("#\t6.\t<elastic> 0 = default nonlinear, 1 = elastic analysis\n");
            ofs.Write("#\t7.\t<threeD> 1 = for 3D analysis, 0 for 2D\n");
            ofs.Write("#\t8.\t<coordTransf> geometric transformation tag for deck elements\n");
            ofs.Write("#\t9.\t<fy> steel yield strength (kPa)\n");
            ofs.Write("#\t10.\t<fc> concrete compressive strength (kPa)\n");
            ofs.Write("#\t11.\t<mDenConc> concrete unit weight (kN/m3)\n");
            ofs.Write("#\t12.\t<mDenSteel> steel unit weight (kN/m3)\n");
            ofs.Write("#\t13.\t<deckNode> node connecting to deck\n");
            ofs.Write("#\t14.\t<abutNode> node connecting to diagonal abutment member\n");
            ofs.Write("#\t15.\t<ornt> -1 if compression is in the global -X, 1 if compression is in the global +X\n");
            ofs.Write("#\t16.\t<gap> longitudinal gap (m)\n");
            ofs.Write("#\t17.\t<dead_load> dead load at abutment from superstructure (kN)\n");
            ofs.Write("#\t18.\t<dw> deck width at abutment (m)\n");
            ofs.Write("#\t19.\t<dd> deck depth at abutment (m)\n");
            ofs.Write("#\t20.\t<Ht> height including distance to deck center of mass, used for embankment height ==Hcol in MSBridgr (m)\n");
            ofs.Write("#\n");
            ofs.Write("# INPUT for recorder routine:\n");
            ofs.Write("#\n");
            ofs.Write("# INPUT for post_static routine:\n");
            ofs.Write("\n");
            // package provide registers the model-specific package name with a fixed version
            // string, so a package require of that name can find this code once it is loaded.
            ofs.Write("package provide {0}Abutment 1.1.3\n", AbutmentModelName);
            ofs.Write("\n");
            // The namespace holds a single array, AbutInfo, shared by every object the constructor
            // creates. Keys have the form <object name>-<field>, so several abutments can coexist
            // in the same array.
            ofs.Write("namespace eval ::{0}Abutment:: {{\n", AbutmentModelName);
            ofs.Write("    variable AbutInfo\n");
            ofs.Write("    # Export public commands\n");
            ofs.Write("    namespace export {0}Abutment\n", AbutmentModelName);
            ofs.Write("}\n");
            ofs.Write("\n");
            // The doubled braces come out as single ones, giving the Tcl signature {name tag shift
            // abutArgs}. This constructor must run before any method call on the object name it
            // returns.
            ofs.Write("proc ::{0}Abutment::{1}Abutment {{name tag shift abutArgs}} {{\n", AbutmentModelName, AbutmentModelName);
            ofs.Write("\t# define {0}Abutment namespace variables\n", AbutmentModelName);
            ofs.Write("    variable AbutInfo\n");
            ofs.Write("    \n");
            // g and pi are set each time the constructor runs. Op_initialize reads pi to turn skew
            // and curve angles from degrees into radians.
            ofs.Write("\tvariable g 9.81\n");
            ofs.Write("\tvariable pi [expr acos(-1.0)]\n");
            ofs.Write("\t\n");
            ofs.Write("\t# lumped mass at abutment should take into account structural concrete weight\n");
            ofs.Write("\t# as well as some participating soil mass\n");
            ofs.Write("\t#variable massa 150.0\n");
            ofs.Write("\t\n");
            ofs.Write("\t# Vsoil in m/s, sden in kg/m^3, slope is dimensionless\n");
            ofs.Write("\t#variable Vsoil 150.0\n");
            ofs.Write("\t#variable sden 1760.6\n");
            ofs.Write("\t#variable Slp 2.0\n");
            ofs.Write("\t#variable totalb 2.0\n");
            ofs.Write("\t#variable skew 0.0\n");
            ofs.Write("\n");
            ofs.Write("    # FIRST, qualify the name.\n");
            // A name without a leading :: is qualified with the caller's namespace. Called from
            // the global namespace, abut1 becomes ::abut1; called from ::a, it becomes ::a::abut1.
            ofs.Write("    if {![string match \"::*\" $name]} {\n");
            ofs.Write("        # Get caller's namespace; #\n");
            ofs.Write("        # append :: if not global namespace.\n");
            ofs.Write("        set ns [uplevel 1 namespace current]\n");
            ofs.Write("        if {\"::\" != $ns} {\n");
            ofs.Write("            append ns \"::\"\n");
            ofs.Write("        }\n");
            ofs.Write("        \n");
            ofs.Write("        set name \"$ns$name\"\n");
            ofs.Write("    }\n");
            ofs.Write("\n");
            ofs.Write("    # NEXT, Check the name\n");
            // An existing command of the same name only prints a warning, and the constructor
            // continues. The proc created below replaces that command, and the AbutInfo entries
            // for the name are overwritten.
            ofs.Write("    if {\"\" != [info command $name]} {\n");
            ofs.Write("        #return -code error  \"object name \"$name\" already exists\"\n");
            ofs.Write("        puts \"{0}Abutment warning: object name \"$name\" already exists\"\n", AbutmentModelName);
            ofs.Write("    }\n");
            ofs.Write("    \n");
            ofs.Write("\t# define tags\n");
            // shift is stored three more times, as the common base for material, element and node
            // numbers. Op_initialize adds fixed offsets to these bases (materials go up to +412),
            // so abutments sharing one model need shifts far enough apart that their offset ranges
            // don't overlap.
            ofs.Write("\tset AbutInfo($name-tag) $tag\n");
            ofs.Write("\tset AbutInfo($name-shift) $shift\n");
            ofs.Write("\tset AbutInfo($name-matNum) $shift\n");
            ofs.Write("\tset AbutInfo($name-eleNum) $shift\n");
            ofs.Write("\tset AbutInfo($name-nodeNum) $shift\n");
            ofs.Write("\n");
            ofs.Write("\t# Now parse data from abutArgs\n");
            // lassign exists from Tcl 8.5 onward, so older interpreters take the lindex branch.
            // Both branches must list the same 24 fields in the same order, from massa at index 0
            // to NSpr at index 23. Changing the order in one but not the other changes what
            // callers' values mean.
            ofs.Write("\tif { [info tclversion] > 8.4 } {\n");
            ofs.Write("       # Tcl 8.5 is not installed on MP computer\n");
            ofs.Write("\t\tlassign  $abutArgs  \\\n");
            ofs.Write("\t\t\tmassa Vsoil sden Slp skew Ki Pabut abutKfactor\\\n");
            ofs.Write("\t\t\telastic threeD coordTransf fy fc mDenConc mDenSteel \\\n");
            ofs.Write("\t\tdeckNode abutNode ornt gap dead_load dw dd Ht NSpr\n");
            ofs.Write("    } else {\n");
            // lindex returns an empty string past the end of the list. A short abutArgs therefore
            // only shows up when a later expression in Op_initialize tries to use the empty value.
            ofs.Write("\t\tset massa [lindex $abutArgs 0]\n");
            ofs.Write("\t\tset Vsoil [lindex $abutArgs 1]\n");
            ofs.Write("\t\tset sden [lindex $abutArgs 2]\n");
            ofs.Write("\t\tset Slp [lindex $abutArgs 3]\n");
            ofs.Write("\t\tset skew [lindex $abutArgs 4]\n");
            ofs.Write("\t\tset Ki [lindex $abutArgs 5]\n");
            ofs.Write("\t\tset Pabut [lindex $abutArgs 6]\n");
            ofs.Write("\t\tset abutKfactor [lindex $abutArgs 7]\n");
            ofs.Write("\t\tset elastic [lindex $abutArgs 8]\n");
            ofs.Write("\t\tset threeD [lindex $abutArgs 9]\n");
            ofs.Write("\t\tset coordTransf [lindex $abutArgs 10]\n");
            ofs.Write("\t\tset fy [lindex $abutArgs 11]\n");
            ofs.Write("\t\tset fc [lindex $abutArgs 12]\n");
            ofs.Write("\t\tset mDenConc [lindex $abutArgs 13]\n");
            ofs.Write("\t\tset mDenSteel [lindex $abutArgs 14]\n");
            ofs.Write("\t\tset deckNode [lindex $abutArgs 15]\n");
            ofs.Write("\t\tset abutNode [lindex $abutArgs 16]\n");
            ofs.Write("\t\tset ornt [lindex $abutArgs 17]\n");
            ofs.Write("\t\tset gap [lindex $abutArgs 18]\n");
            ofs.Write("\t\tset dead_load [lindex $abutArgs 19]\n");
            ofs.Write("\t\tset dw [lindex $abutArgs 20]\n");
            ofs.Write("\t\tset dd [lindex $abutArgs 21]\n");
            ofs.Write("\t\tset Ht [lindex $abutArgs 22]\n");
            ofs.Write("    \t\tset NSpr [lindex $abutArgs 23]\n");
            ofs.Write("\t}\n");
            ofs.Write("    \t\n");
            ofs.Write("    # NEXT, Save the data\n");
            // Every parsed value is copied into AbutInfo under this object's name. The Op_
            // procedures read only from AbutInfo, never from these local variables.
            ofs.Write("\tset AbutInfo($name-massa) $massa\n");
            ofs.Write(" \tset AbutInfo($name-Vsoil) $Vsoil\n");
            ofs.Write("    set AbutInfo($name-sden) $sden\n");
            ofs.Write("    set AbutInfo($name-Slp) $Slp\n");
            ofs.Write("    set AbutInfo($name-skew) $skew\n");
            ofs.Write("    set AbutInfo($name-Ki) $Ki\n");
            ofs.Write("    set AbutInfo($name-Pabut) $Pabut\n");
            ofs.Write("    set AbutInfo($name-abutKfactor) $abutKfactor\n");
            ofs.Write("    \n");
            ofs.Write("    set AbutInfo($name-elastic) $elastic\n");
            ofs.Write("    set AbutInfo($name-threeD) $threeD\n");
            // coordTransf is saved under the key dTransf, which is the key every elasticBeamColumn
            // in Op_initialize reads for its transformation tag.
            ofs.Write("    set AbutInfo($name-dTransf) $coordTransf\n");
            ofs.Write("    set AbutInfo($name-fy) $fy\n");
            ofs.Write("    set AbutInfo($name-fc) $fc\n");
            ofs.Write("    set AbutInfo($name-mDenConc) $mDenConc\n");
            ofs.Write("    set AbutInfo($name-mDenSteel) $mDenSteel\n");
            ofs.Write("    \n");
            ofs.Write("    set AbutInfo($name-deckNode) $deckNode\n");
            ofs.Write("    set AbutInfo($name-abutNode) $abutNode\n");
            ofs.Write("    set AbutInfo($name-ornt) $ornt\n");
            ofs.Write("    set AbutInfo($name-gap) $gap\n");
            ofs.Write("    set AbutInfo($name-dead_load) $dead_load\n");
            ofs.Write("    set AbutInfo($name-dw) $dw\n");
            ofs.Write("    set AbutInfo($name-dd) $dd\n");
            ofs.Write("    set AbutInfo($name-Ht) $Ht\n");
            ofs.Write("    set AbutInfo($name-NSpr) $NSpr\n");
            ofs.Write("    # for PEER-Br, some options not supported\n");
            // Only the nonlinear 3D configuration is accepted. threeD equal to 0 or elastic equal
            // to 1 raises a Tcl error after the values are stored, so no object proc is created
            // for that name.
            ofs.Write("    if { $AbutInfo($name-threeD) == 0 } {\n");
            ofs.Write("        error \"{0}Abutment does not support threeD = 0 for PEER-Br\"\n", AbutmentModelName);
            ofs.Write("    }\n");
            ofs.Write("    if { $AbutInfo($name-elastic) == 1 } {\n");
            ofs.Write("        error \"{0}Abutment does not support elastic = 1 for PEER-Br\"\n", AbutmentModelName);
            ofs.Write("    }\n");
            ofs.Write("    \n");
            ofs.Write("    # NEXT, Create the object.\n");
            // The object proc forwards every call to the methods dispatcher. $name is substituted
            // now, while the escaped \$method and \$args stay literal in the proc body and resolve
            // at each call. For example, "abut1 initialize" runs
            // ::<model>Abutment::<model>AbutmentMethods ::abut1 initialize {}.
            ofs.Write("    proc $name {{method args}}  \"::{0}Abutment::{1}AbutmentMethods $name \\$method \\$args\"\n", AbutmentModelName, AbutmentModelName);
            ofs.Write("    \n");
            ofs.Write("    return $name\n");
            ofs.Write("}\n");
            ofs.Write("\n");
            // The dispatcher accepts exactly five method names. It builds "Op_<method> <name>
            // <argList>" as a string and evaluates it, so the elements of argList become separate
            // arguments to the Op_ procedure.
            ofs.Write("proc ::{0}Abutment::{1}AbutmentMethods {{name method argList}} {{\n", AbutmentModelName, AbutmentModelName);
            ofs.Write("    variable AbutInfo\n");
            ofs.Write("    switch -exact -- $method {\n");
            ofs.Write("        information -\n");
            ofs.Write("        initialize -\n");
            ofs.Write("        recorder -\n");
            ofs.Write("        post_static -\n");
            ofs.Write("        post_dynamic {\n");
            // On failure, the error text has Op_<method> replaced by "<name> <method>", so the
            // message names the object call the user actually made.
            ofs.Write("            if {[catch \"Op_$method $name $argList\"  result]} {\n");
            ofs.Write("                regsub -- \"Op_$method\" $result  \"$name $method\" result\n");
            ofs.Write("                return -code error $result\n");
            ofs.Write("            } else {\n");
            ofs.Write("                return $result\n");
            ofs.Write("            }\n");
            ofs.Write("        }\n");
            // Any other method name returns an error naming the object and the method.
            ofs.Write("        default {\n");
            ofs.Write("            return -code error  \"\"$name $method\" is not defined\"\n");
            ofs.Write("        }\n");
            ofs.Write("    }\n");
            ofs.Write("}\n");
            ofs.Write("\n");
            // Op_initialize takes only the object name. It reads inputs from AbutInfo plus
            // document values that were fixed into the text when the script was generated. It
            // creates nodes and elements with fixed tags, so each object should be initialized
            // once.
            ofs.Write("proc ::{0}Abutment::Op_initialize {{name}} {{\n", AbutmentModelName);
            ofs.Write("\t# actually creates the materials, nodes, elements, etc\n");
            ofs.Write("\tvariable AbutInfo\n");
            ofs.Write("\tvariable pi; variable g\n");
            ofs.Write("\n");
            ofs.Write("\t# unit conversions\n");
            // These factors are what the unit-code-1 branches below multiply document values by.
            // kli_kNlm is derived from the two above it: 4.4482/0.0254, about 175.13.
            ofs.Write("\tset ksi_kPa 6894.76\n");
            ofs.Write("\tset kip_kN 4.4482\n");
            ofs.Write("\tset in_m 0.0254\n");
            ofs.Write("   set m_ft [expr 1/$in_m/12]\n");
            ofs.Write("\tset in2_m2 [expr $in_m*$in_m]\n");
            ofs.Write("\tset kli_kNlm [expr $kip_kN/$in_m]\n");
            ofs.Write("\t\n");
            // The C# flag is written as 0 or 1 because every zeroLength element below passes
            // $doRayleigh to its -doRayleigh option.
            int iUseRayleighDampingForAbutment = msbDoc.m_blIncludeRayleighDampingForAbutmentModel ? 1 : 0;
            ofs.Write("\tset doRayleigh {0:d}; # 0 -- no Rayleigh damping for zeroLength (abutment only); 1 - consider Rayleigh\n", iUseRayleighDampingForAbutment);
            ofs.Write("\t\n");
            // The bearing count is written from the document. Zero selects a near-zero-stiffness
            // pad material, and any other value becomes the number of bearing positions in the
            // node layout.
            ofs.Write("\tset numOfActualBearings {0:d}; # 0 -- no bearing; 2 or larger (cannot be 1)\n", msbDoc.m_intAbutmentNumberOfBearings);
            ofs.Write("  if { $numOfActualBearings == 0 } {\n");
            // nbearing drives the layout. Zero bearings still produce two bearing positions, so
            // the mesh keeps the same shape and only the pad materials change.
            ofs.Write("      set nbearing 2;\n");
            ofs.Write("  } else {\n");
            ofs.Write("      set nbearing $numOfActualBearings;\n");
            ofs.Write("  }\n");
            ofs.Write("\t\n");
            // Unit code 1 treats the document value as inches and converts it with $in_m; any
            // other code writes it unchanged as metres. For example, 2 with code 1 writes [expr
            // 2*$in_m], which is 0.0508 m.
            if (msbDoc.m_intUnit == 1)
            {
                ofs.Write("\tset bearingHt [expr {0:g}*$in_m]\n", msbDoc.m_dbAbutmentBearingHeight);
            }
            else
            {
                ofs.Write("\tset bearingHt {0:g}\n", msbDoc.m_dbAbutmentBearingHeight);
            }
            ofs.Write("\t# approximate width of back wall and wing wall (ww is about 1/2-1/3 of bw length)\n");
            // With unit code 1, the backwall width, backwall depth and wingwall width are treated
            // as feet and converted through 12 and $in_m, so 40 becomes 40*12*0.0254 = 12.192 m.
            // The second www line comes after the dw/3 estimate, so it wins.
            if (msbDoc.m_intUnit == 1)
            {
                ofs.Write("   set ft 12.0\n");
                ofs.Write("    set wbw [expr {0:g}*$ft*$in_m]\n", msbDoc.m_dbBackwallWidth);
                ofs.Write("    set hbw [expr {0:g}*$ft*$in_m]\n", msbDoc.m_dbBackwallDepth);
                ofs.Write("    set www [expr $AbutInfo($name-dw)/3.0]\n");
                ofs.Write("    set www [expr {0:g}*$ft*$in_m]; # about $AbutInfo($name-dw)/3.0\n", msbDoc.m_dbWingwallWidth);
            }
            else
            {
                // In the other unit system the three dimensions are written as metres. The
                // trailing Tcl comment keeps dw/3 only as a note.
                ofs.Write("    set wbw [expr {0:g}]\n", msbDoc.m_dbBackwallWidth);
                ofs.Write("    set hbw [expr {0:g}]\n", msbDoc.m_dbBackwallDepth);
                ofs.Write("    set www [expr {0:g}]; # about $AbutInfo($name-dw)/3.0\n", msbDoc.m_dbWingwallWidth);
            }
            ofs.Write("    # longitudinal abutment response properties from Caltrans SDC\n");
            // Fult, K50 and ymax start from the first parameter set. m_intSHFDModelType 1 swaps in
            // the second set and 2 the user set; any other code keeps the first. Only the
            // SHyperbolicGap branch uses these, because the HyperbolicGap branch reassigns all
            // three.
            double Fult = msbDoc.m_dbHSRFult; // unit: kips
            double K50 = msbDoc.m_dbHSRK50;   // unit: kips/in
            double ymax = msbDoc.m_dbHSRymax; // unit: inch
            if (msbDoc.m_intSHFDModelType == 1)
            {
                Fult = msbDoc.m_dbHWYFult; // unit: kips
                K50 = msbDoc.m_dbHWYK50;   // unit: kips/in
                ymax = msbDoc.m_dbHWYymax; // unit: inch
            }
            else if (msbDoc.m_intSHFDModelType == 2)
            {
                Fult = msbDoc.m_dbUserFult; // unit: kips
                K50 = msbDoc.m_dbUserK50;   // unit: kips/in
                ymax = msbDoc.m_dbUserymax; // unit: inch
            }

            // Only types 7 and 6 write Rsita, ymax and the hyperbolic constants. The other types
            // keep Ki and Pabut from abutArgs and never define ymax, so every Tcl line that refers
            // to those names is written inside a matching type check.
            if (AbutModelType == 7) // SHyperbolicGap
            {
                // Rsita scales capacity and stiffness down with skew. Code 0 uses
                // 1/(1+0.7*(skew/45)^2.57), and other codes use exp(-skew/45). At skew 0 both give
                // 1. At skew 45 the first gives 1/1.7 ≈ 0.588 and the second e^-1 ≈ 0.368.
                if (msbDoc.m_intSHFDModelType == 0)
                {
                    ofs.Write("\tset Rsita [expr 1.0 / (1.0 + 0.7 * pow( $AbutInfo($name-skew) / 45.0, 2.57))]\n");
                }
                else
                {
                    ofs.Write("\tset Rsita [expr exp(-$AbutInfo($name-skew)/45.0)]\n");
                }
                // With unit code 1, Fult and K50 get the fixed multipliers written here and ymax
                // gets $in_m. Otherwise only Rsita is applied. Rsita stays a Tcl variable in both
                // forms, so the skew actually passed in abutArgs is what counts.
                if (msbDoc.m_intUnit == 1)
                {
                    ofs.Write("\tset Fult [expr {0:g}*14.5939*$Rsita]\n", Fult);
                    ofs.Write("\tset K50 [expr {0:g}*574.56*$Rsita]\n", K50);
                    ofs.Write("\tset ymax [expr {0:g}*$in_m]\n", ymax);
                }
                else
                {
                    ofs.Write("\tset Fult [expr {0:g}*$Rsita]\n", Fult);
                    ofs.Write("\tset K50 [expr {0:g}*$Rsita]\n", K50);
                    ofs.Write("\tset ymax [expr {0:g}]\n", ymax);
                }
                // Pabut becomes capacity per unit backwall height and replaces the value from
                // abutArgs. With C = 2*K50 - Fult/ymax and D = 2*(K50/Fult - 1/ymax), the curve
                // F(y) = C*y/(1+D*y) passes through (Fult/(2*K50), Fult/2) and (ymax, Fult). For
                // example, Fult 100, K50 50 and ymax 4 give C 75 and D 0.5, so F(1) = 50 and F(4)
                // = 100.
                ofs.Write("\tset Pabut [expr $Fult/$hbw]\n");
                ofs.Write("\tset Ki [expr 2*$K50-$Fult/$ymax]\n");
                // Ki and Pabut are stored back into AbutInfo because the abutKfactor scaling and
                // the kabl, pbwl, kabt and pbwt lines below read them from there.
                ofs.Write("\tset AbutInfo($name-Ki) $Ki\n");
                ofs.Write("\tset AbutInfo($name-Pabut) $Pabut\n");
                // SHFD_constC is captured here, before abutKfactor scales AbutInfo's Ki further
                // down. So the sampled backbone curves use the unscaled Ki, while kabl and kabt
                // use the scaled one.
                ofs.Write("\tset SHFD_constC $Ki\n");
                ofs.Write("\tset SHFD_constD [expr 2.0*($K50/$Fult - 1/$ymax)]\n");
            }
            else if (AbutModelType == 6)
            {
                // the values of the soil type chosen in the HFD dialog (sand, clay, user soil)
                Fult = msbDoc.m_dbHyperbolicGapAbutModelSandFult;
                K50 = msbDoc.m_dbHyperbolicGapAbutModelSandK50;
                ymax = msbDoc.m_dbHyperbolicGapAbutModelSandymax;
                // Soil type 1 selects the clay values and 2 the user values; any other code keeps
                // the sand values assigned just above. These replace whatever m_intSHFDModelType
                // picked.
                if (msbDoc.m_intHyperbolicGapAbutModelSoilType == 1)
                {
                    Fult = msbDoc.m_dbHyperbolicGapAbutModelClayFult;
                    K50 = msbDoc.m_dbHyperbolicGapAbutModelClayK50;
                    ymax = msbDoc.m_dbHyperbolicGapAbutModelClayymax;
                }
                else if (msbDoc.m_intHyperbolicGapAbutModelSoilType == 2)
                {
                    Fult = msbDoc.m_dbHyperbolicGapAbutModelUSoilFult;
                    K50 = msbDoc.m_dbHyperbolicGapAbutModelUSoilK50;
                    ymax = msbDoc.m_dbHyperbolicGapAbutModelUSoilmax;
                }
                // For this model, the first value is written as the pressure Pabut rather than as
                // a force. With unit code 1 it and K50 get fixed multipliers and ymax gets $in_m;
                // otherwise all three are written as given. No skew reduction is applied in this
                // branch.
                if (msbDoc.m_intUnit == 1)
                {
                    ofs.Write("\tset Pabut [expr {0:g}*47.88]\n", Fult);
                    ofs.Write("\tset K50 [expr {0:g}*574.56]\n", K50);
                    ofs.Write("\tset ymax [expr {0:g}*$in_m]\n", ymax);
                }
                else
                {
                    ofs.Write("\tset Pabut [expr {0:g}]\n", Fult);
                    ofs.Write("\tset K50 [expr {0:g}]\n", K50);
                    ofs.Write("\tset ymax [expr {0:g}]\n", ymax);
                }
                // Fult is rebuilt as Pabut times backwall height, the reverse of the type-7 step.
                // The same C and D formulas then give a curve through (Fult/(2*K50), Fult/2) and
                // (ymax, Fult).
                ofs.Write("\tset Fult [expr $Pabut*$hbw]\n");
                ofs.Write("\tset Ki [expr 2*$K50-$Fult/$ymax]\n");
                ofs.Write("\tset AbutInfo($name-Ki) $Ki\n");
                ofs.Write("\tset AbutInfo($name-Pabut) $Pabut\n");
                // HFD_constC is also taken before the abutKfactor scaling, just like its type-7
                // counterpart.
                ofs.Write("\tset HFD_constC $Ki\n");
                ofs.Write("\tset HFD_constD [expr 2.0*($K50/$Fult - 1/$ymax)]\n");
            }
            ofs.Write("\n");
            ofs.Write("   # adjust abutment stiffness for Equivalent Static Analysis\n");
            // abutKfactor multiplies the stored Ki for every model type, so 0.5 halves kabl and
            // kabt. The capacities pbwl and pbwt are not touched by it.
            ofs.Write("\tset AbutInfo($name-Ki) [expr $AbutInfo($name-Ki)*$AbutInfo($name-abutKfactor)]\n");
            ofs.Write("    #set kabl [expr $AbutInfo($name-Ki)*$wbw*($AbutInfo($name-dd)/1.6764)]\n");
            ofs.Write("    #set pbwl [expr $AbutInfo($name-Pabut)*$wbw*$AbutInfo($name-dd)*($AbutInfo($name-dd)/1.6764)]\n");
            // Backwall stiffness scales with width times height, and capacity with width times
            // height squared, both divided by the same constant. For distributed springs, each
            // spring later receives cfactor times these values.
            ofs.Write("    set kabl [expr $AbutInfo($name-Ki)*$wbw*$hbw/1.6764]\n");
            ofs.Write("    set pbwl [expr $AbutInfo($name-Pabut)*$wbw*$hbw*$hbw/1.6764]\n");

            if (AbutModelType == 7)
            {
                // kabl50 is the mean of the initial stiffness and the secant stiffness to (ymax,
                // pbwl). constD and Rf follow from it and feed the HyperbolicGapMaterial form used
                // when outputLFiles is false.
                ofs.Write("    set kabl50 [expr 0.5*($kabl + $pbwl /$ymax) ]\n");
                ofs.Write("    set constD [expr 2*($kabl50/$pbwl - 1 / $ymax )]\n");
                ofs.Write("    set Rf [expr $constD * $pbwl/$kabl]\n");
            }
            else if (AbutModelType == 6)
            {
                // Same derivation for type 6, built from the kabl and pbwl of the type-6 Ki and
                // Pabut.
                ofs.Write("    set kabl50 [expr 0.5*($kabl + $pbwl /$ymax) ]\n");
                ofs.Write("    set constD [expr 2*($kabl50/$pbwl - 1 / $ymax )]\n");
                ofs.Write("    set Rf [expr $constD * $pbwl/$kabl]\n");
            }

            ofs.Write("    # transverse abutment response properties from Caltrans SDC\n");
            ofs.Write("\tset CW [expr 4.0/3.0]\n");
            ofs.Write("\tset CL [expr 2.0/3.0]\n");
            // CWL is written from the document's transverse fill pressure factor and multiplies
            // both kabt and pbwt, so a factor of 0.5 halves the transverse fill response.
            ofs.Write("\tset CWL {0:g}\n", msbDoc.m_dbTransverseFillPressureFactor);
            ofs.Write("    #set kabt [expr $AbutInfo($name-Ki)*$www*($AbutInfo($name-dd)/1.6764)*$CWL]\n");
            ofs.Write("    #set pbwt [expr $AbutInfo($name-Pabut)*$www*$AbutInfo($name-dd)*($AbutInfo($name-dd)/1.6764)*$CWL]\n");
            // The transverse values are built like the longitudinal ones, with wingwall width www
            // in place of backwall width wbw.
            ofs.Write("    set kabt [expr $AbutInfo($name-Ki)*$www*$hbw/1.6764*$CWL]\n");
            ofs.Write("    set pbwt [expr $AbutInfo($name-Pabut)*$www*$hbw*$hbw/1.6764*$CWL]\n");
            if (AbutModelType == 7)
            {
                // The transverse hyperbolic ratio Rft is derived the same way, from kabt and pbwt.
                ofs.Write("\tset kabt50 [expr 0.5*($kabt + $pbwt /$ymax) ]\n");
                ofs.Write("\tset constDt [expr 2*($kabt50/$pbwt - 1 / $ymax )]\n");
                ofs.Write("\tset Rft [expr $constDt * $pbwt/$kabt]\n");
            }
            else if (AbutModelType == 6)
            {
                ofs.Write("\tset kabt50 [expr 0.5*($kabt + $pbwt /$ymax) ]\n");
                ofs.Write("\tset constDt [expr 2*($kabt50/$pbwt - 1 / $ymax )]\n");
                ofs.Write("\tset Rft [expr $constDt * $pbwt/$kabt]\n");
            }

            ofs.Write("\t# bearing pads, EPP materials with small amount of kinematic hardening ----------------------------\n");
            ofs.Write("\t\n");
            ofs.Write("\t# elastomeric properties\n");
            // With unit code 1 the pad moduli are treated as ksi and converted with $ksi_kPa;
            // otherwise they are taken as kPa.
            if (msbDoc.m_intUnit == 1)
            {
                ofs.Write("\tset Gbp [expr {0:g}*$ksi_kPa]\n", msbDoc.m_dbBearingPadShearModulus);
                ofs.Write("\tset Ebp [expr {0:g}*$ksi_kPa]\n", msbDoc.m_dbBearingPadYoungsModulus);
            }
            else
            {
                ofs.Write("\tset Gbp {0:g}\n", msbDoc.m_dbBearingPadShearModulus);
                ofs.Write("\tset Ebp {0:g}\n", msbDoc.m_dbBearingPadYoungsModulus);
            }
            ofs.Write("\t\n");
            ofs.Write("\t# pad dimensions.  Use less than the seat width for the horizontal dimension (assume square)\n");
            ofs.Write("\t#set hbp [expr 2.0*$in_m]\n");
            // Pad height equals bearingHt, so the shear and vertical pad stiffnesses both divide
            // by that same height.
            ofs.Write("\tset hbp [expr $bearingHt]\n");
            if (msbDoc.m_intUnit == 1)
            {
                ofs.Write("\tset dimbp [expr {0:g}*$in_m]\n", msbDoc.m_dbBearingPadLength);
            }
            else
            {
                ofs.Write("\tset dimbp {0:g}\n", msbDoc.m_dbBearingPadLength);
            }
            // The pad is treated as square, so its area is the side length squared; a 0.5 m side
            // gives Abp 0.25 m².
            ofs.Write("\tset Abp [expr $dimbp*$dimbp]\n");
            ofs.Write("\t\n");
            ofs.Write("\t# assume yield at 150% shear strain, ultimate at 300% shear strain\n");
            // The document stores yield strain in percent, so it is divided by 100 before
            // formatting; 150 writes uybp as 1.5*$hbp. Shear stiffness is G*A/h, and yield force
            // is stiffness times yield displacement. For example, G 1000 kPa, A 0.25 m² and h 0.05
            // m give kbp 5000 kN/m, uybp 0.075 m and fybp 375 kN.
            ofs.Write("\tset uybp [expr {0:g}*$hbp]\n", msbDoc.m_dbBearingPadYieldStrain / 100);
            ofs.Write("\tset kbp [expr $Gbp*$Abp/$hbp]\n");
            ofs.Write("\tset fybp [expr $kbp*$uybp]\n");
            ofs.Write("\t\n");
            ofs.Write("\t# vertical bp response\n");
            // Vertical yield stress is converted from ksi under unit code 1. The vertical yield
            // force is that stress times pad area, and the vertical stiffness is E*A/h.
            if (msbDoc.m_intUnit == 1)
            {
                ofs.Write("\tset fyt [expr {0:g}*$ksi_kPa]\n", msbDoc.m_dbBearingPadVerticalYieldStrength);
            }
            else
            {
                ofs.Write("\tset fyt {0:g}\n", msbDoc.m_dbBearingPadVerticalYieldStrength);
            }
            ofs.Write("\tset fvbp [expr $fyt*$Abp]\n");
            ofs.Write("\tset kvbp [expr $Ebp*$Abp/$hbp]\n");
            // vgap also takes the bearing height. The active vertical gap material below uses
            // -$hbp, and the vgap variant appears only as a Tcl comment.
            if (msbDoc.m_intUnit == 1)
            {
                ofs.Write("   set vgap [expr {0:g}*$in_m]\n", msbDoc.m_dbAbutmentBearingHeight);
            }
            else
            {
                ofs.Write("   set vgap {0:g}\n", msbDoc.m_dbAbutmentBearingHeight);
            }
            ofs.Write("\n");
            // Material +1 is pad shear. With zero bearings it is an elastic spring of 1e-10, so
            // the zero-length elements still have a material in those directions but carry almost
            // nothing. Otherwise it is Steel01 with yield fybp and stiffness kbp.
            ofs.Write("  if { $numOfActualBearings == 0 } {\n");
            ofs.Write("\t    uniaxialMaterial Elastic\t\t[expr $AbutInfo($name-matNum)+1]   1.0e-10\n");
            ofs.Write("  } else {\n");

            // Type 5 gives the pad the document's post-yield stiffness ratio; every other type
            // writes 0, which makes the pad elastic-perfectly-plastic.
            if (AbutModelType == 5) // ElasticPPGap
            {
                ofs.Write("\t    uniaxialMaterial Steel01\t\t[expr $AbutInfo($name-matNum)+1]   $fybp  $kbp   {0:g}\n", msbDoc.m_dbEmbankmentPostYieldStiffnessRatio);

            }
            else
            {
                ofs.Write("\t    uniaxialMaterial Steel01\t\t[expr $AbutInfo($name-matNum)+1]   $fybp  $kbp   0\n");
            }

            ofs.Write("  }\n");
            ofs.Write("\n");
            ofs.Write("\t# vertical response of the embankment -------------------------------------------------------------\n");
            // cfactor shares the embankment vertical stiffness equally among the NSpr distributed
            // springs. NSpr 5 gives 0.2, and NSpr 0 would make this Tcl expression divide by zero.
            ofs.Write("\tset cfactor [expr 1.0/$AbutInfo($name-NSpr)]\n");
            // Gsl is soil density times shear-wave velocity squared; for example, 1760 kg/m³ at
            // 150 m/s gives 3.96e7. Esl, zo, kvu and Lc then combine it with slope, Ht and dw to
            // form kv.
            ofs.Write("\tset Gsl [expr $AbutInfo($name-sden)*pow($AbutInfo($name-Vsoil),2)]\n");
            ofs.Write("\tset zo [expr 0.5*$AbutInfo($name-dw)*$AbutInfo($name-Slp)]\n");
            ofs.Write("\tset Esl [expr 2.0*1.4*$Gsl]\n");
            ofs.Write("\tset kvu [expr ($Esl*$AbutInfo($name-dw))/($zo*log(($zo+$AbutInfo($name-Ht))/$zo))]\n");
            ofs.Write("\tset Lc [expr (0.7*pow($AbutInfo($name-Slp)*$AbutInfo($name-Ht)*$AbutInfo($name-dw),0.5))]\n");
            ofs.Write("\tset kv [expr $kvu*$Lc]\n");
            // This kv line comes after the computed one, so materials +23 and +2 use the
            // document's embankment vertical stiffness. The {0:e5} format prints five decimals in
            // exponent form, e.g. 123456.7 becomes 1.23457e+005, which Tcl reads as a number.
            // Under unit code 1 the value is multiplied by $kli_kNlm.
            if (msbDoc.m_intUnit == 1)
            {
                ofs.Write("\tset kv [expr {0:e5}*$kli_kNlm]\n", msbDoc.m_dbEmbankmentVerticalStiffness);
            }
            else
            {
                ofs.Write("\tset kv {0:e5}\n", msbDoc.m_dbEmbankmentVerticalStiffness);
            }
            // Material +23 is the vertical embankment spring per distributed spring, kv*cfactor;
            // with NSpr 5 each spring gets one fifth of kv.
            ofs.Write("\tuniaxialMaterial Elastic       [expr $AbutInfo($name-matNum)+23]   [expr $kv*$cfactor]\n");
            // Vertical bearing material +2 is the same soft embankment spring when there are no
            // bearings. Otherwise it is a Steel01 pad with yield fvbp, stiffness kvbp and 1
            // percent hardening.
            ofs.Write("  if { $numOfActualBearings == 0 } {\n");
            ofs.Write("\t    uniaxialMaterial Elastic\t\t[expr $AbutInfo($name-matNum)+2]   [expr $kv*$cfactor]\n");
            ofs.Write("  } else {\n");
            ofs.Write("\t    uniaxialMaterial Steel01\t\t[expr $AbutInfo($name-matNum)+2]   $fvbp  $kvbp  1.0e-2      \n");
            ofs.Write("  }\n");
            ofs.Write("\n");
            ofs.Write("\t# combine vertical bearing pad and stiff spring for bearing on stem wall\n");
            ofs.Write("\t#uniaxialMaterial ElasticPPGap\t[expr $AbutInfo($name-matNum)+3]   [expr $kv*2.0]  [expr -$kv*2.0*2.0]  -$hbp  damage\n");
            // Material +3 is a compression-only gap with very large stiffness that engages after
            // hbp of closure. +4 puts it in parallel with +2, so vertical compression beyond the
            // pad height meets a near-rigid stop.
            ofs.Write("\tuniaxialMaterial ElasticPPGap\t[expr $AbutInfo($name-matNum)+3]   1.0e10  -1.0e10  -$hbp  damage\n");
            ofs.Write("\t#uniaxialMaterial ElasticPPGap\t[expr $AbutInfo($name-matNum)+3]   1.0e10  -1.0e10  -$vgap  damage\n");
            ofs.Write("\tuniaxialMaterial Parallel\t\t[expr $AbutInfo($name-matNum)+4]   [expr $AbutInfo($name-matNum)+2] [expr $AbutInfo($name-matNum)+3]\n");
            ofs.Write("\t# stiff elastic spring if needed\n");
            ofs.Write("\t#uniaxialMaterial Elastic       [expr $AbutInfo($name-matNum)+29]   1.0e10\n");
            ofs.Write("\n");
            ofs.Write("\t# shear keys (compression only material but on both sides of deck) --------------------------------\n");
            ofs.Write("\t\n");
            ofs.Write("\t# initial elastic stiffness from series stiffness of cantilever shear and flexural portions\n");
            ofs.Write("\t# this assumes some effective rectangular shape of the external shear key\n");
            ofs.Write("\t# hardening and softening stiffness assumed 2.5% of initial\n");
            // Under unit code 1, the key stiffness is converted with $kli_kNlm and the key gap
            // from inches. The hardening and softening stiffnesses are both 2.5 percent of kel.
            if (msbDoc.m_intUnit == 1)
            {
                ofs.Write("\tset kel [expr {0:g}*$kli_kNlm]\n", msbDoc.m_dbShearKeyElasticStiffness);
                ofs.Write("\tset kgp [expr {0:g}*$in_m]\n", msbDoc.m_dbShearKeyGap);
            }
            else
            {
                ofs.Write("\tset kel {0:g}\n", msbDoc.m_dbShearKeyElasticStiffness);
                ofs.Write("\tset kgp {0:g}\n", msbDoc.m_dbShearKeyGap);
            }
            ofs.Write("\tset kskh [expr 0.025*$kel]\n");
            ofs.Write("\tset ksks [expr 0.025*$kel]\n");
            ofs.Write("\t\n");
            ofs.Write("\t# ultimate capacity comes from 30 percent of dead load at abutment\n");
            // Ultimate key force is the document ratio times dead load, and yield force is two
            // thirds of that. u1a is yield displacement plus gap, u2a adds the hardening leg, and
            // flsk is 2 percent of yield. For example, dead load 1000, ratio 0.3, kel 1e5 and gap
            // 0.02 give fusk 300, fysk 200, u1a 0.022, u2a 0.062 and flsk 4.
            ofs.Write("\tset fusk [expr {0:g}*$AbutInfo($name-dead_load)]\n", msbDoc.m_dbShearKeyUltimateCapacityRatio);
            ofs.Write("\tset fysk [expr $fusk*2.0/3.0]\n");
            ofs.Write("\tset kia $kel\n");
            ofs.Write("\tset kha $kskh\n");
            ofs.Write("\tset u1a [expr $fysk/$kia+$kgp]\n");
            ofs.Write("\tset u2a [expr $u1a+($fusk-$fysk)/$kha]\n");
            ofs.Write("\tset flsk [expr 0.02*$fysk]\n");

            // All three shear key forms use material tag +6. The ElasticPPGap form builds one gap
            // material per direction, each opening at ±kgp and capped at ±fyepp, and joins them in
            // parallel so the key resists motion both ways once its gap closes.
            if (msbDoc.m_blShearKeyUseElasticPPGap)
            {
                if (msbDoc.m_intUnit == 1)
                {
                    // The key yield force is treated as kips under unit code 1 and converted with
                    // $kip_kN.
                    ofs.Write("\tset fyepp [expr {0:g}*$kip_kN]\n", msbDoc.m_dbShearKeyYieldForce);
                }
                else
                {
                    ofs.Write("\tset fyepp {0:g}\n", msbDoc.m_dbShearKeyYieldForce);
                }
                ofs.Write("\tuniaxialMaterial ElasticPPGap     [expr $AbutInfo($name-matNum)+61]  [expr $kel]  [expr $fyepp]  [expr $kgp]  damage\n");
                ofs.Write("\tuniaxialMaterial ElasticPPGap     [expr $AbutInfo($name-matNum)+62]  [expr $kel]  [expr -$fyepp]  [expr -$kgp]  damage     \n");
                ofs.Write("\tuniaxialMaterial Parallel\t   [expr $AbutInfo($name-matNum)+6]\t[expr $AbutInfo($name-matNum)+61]  [expr  $AbutInfo($name-matNum)+62]\n");
            }
            else if (msbDoc.m_dbShearKeyGap > 0.0)
            {
                // The outermost points lie ten hardening legs past u2a and fall to flsk, so the
                // key loses strength beyond fusk. With the numbers above, that point sits at
                // strain 0.462 with stress 4.
                ofs.Write("\tuniaxialMaterial ElasticMultiLinear  [expr $AbutInfo($name-matNum)+6] -strain  [expr -($u2a+10.0*($u2a-$u1a))] -$u2a -$u1a -$kgp 0.0 $kgp $u1a $u2a [expr $u2a+10.0*($u2a-$u1a)] \\\n");
                ofs.Write("\t\t   -stress -$flsk -$fusk -$fysk  -1e-10 0.0 1e-10 $fysk $fusk $flsk\n");
            }
            else
            {
                // Without a positive gap the curve has seven points through the origin, and the
                // first segment rises to fysk at u1a.
                ofs.Write("\tuniaxialMaterial ElasticMultiLinear  [expr $AbutInfo($name-matNum)+6] -strain  [expr -($u2a+10.0*($u2a-$u1a))] -$u2a -$u1a  0.0 $u1a $u2a [expr $u2a+10.0*($u2a-$u1a)] \\\n");
                ofs.Write("\t\t   -stress -$flsk -$fusk -$fysk 0.0 $fysk $fusk $flsk\n");
            }
            ofs.Write("\t#uniaxialMaterial MinMax  \t         [expr $AbutInfo($name-matNum)+6]   [expr $AbutInfo($name-shift)+5]  -min [expr -($fusk-$fysk)/$kskh] \\\n");
            ofs.Write("\t#        -max [expr ($fusk-$fysk)/$kskh]\n");
            ofs.Write("\t  \n");
            ofs.Write("\t\n");
            ofs.Write("\t# longitudinal backwall and fill response ---------------------------------------------------------\n");
            ofs.Write("\t# (includes pile effect if model takes this into account)\n");
            ofs.Write("\t# cfactor should be 1/n if n springs are used, 1 if only 1 spring is used\n");
            // cfactor is set again to 1/NSpr for the longitudinal fill springs. The transverse
            // section below changes it to 0.5.
            ofs.Write("\tset cfactor [expr 1.0/$AbutInfo($name-NSpr)] \n");
            ofs.Write("\t#uniaxialMaterial ElasticPPGap     [expr $AbutInfo($name-matNum)+39]  [expr $kabl*$cfactor]  [expr $pbwl*$cfactor]  0  damage\n");
            ofs.Write("\t#uniaxialMaterial ElasticPPGap     [expr $AbutInfo($name-matNum)+40]  [expr $kabl*$cfactor]  [expr -$pbwl*$cfactor]  0  damage     \n");
            // outputLFiles chooses, for types 6 and 7, between a sampled MultiLinear backbone and
            // a HyperbolicGapMaterial combined with a gap material. It is set to true just above,
            // so the sampled form is written.
            bool outputLFiles = true;
            if (AbutModelType == 7) // SHyperbolicGap
            {
                if (outputLFiles)
                {
                    // The backbone is sampled at 200 equal steps up to ymax, each with force
                    // cfactor*wbw*C*y/(1+D*y). Since that curve reaches cfactor*wbw*Fult exactly
                    // at ymax, the extra point at 1.1*ymax with maxF makes the last segment flat.
                    // With ymax 0.05 m each step is 0.00025 m.
                    ofs.Write("\tset maxF [expr $cfactor*$wbw*$Fult]\n");
                    ofs.Write("\tset maxD $ymax\n");
                    ofs.Write("\tset HFDCurve {}\n");
                    ofs.Write("\tset maxNum 200\n");
                    ofs.Write("\tfor {set i 1} {$i <= $maxNum} {incr i 1} {\n");
                    ofs.Write("\t\tset y [expr $maxD/$maxNum*$i]\n");
                    ofs.Write("\t\tlappend HFDCurve [expr $y]\n");
                    ofs.Write("\t\tlappend HFDCurve [expr $cfactor*$wbw*$SHFD_constC * $y / ( 1 + $SHFD_constD*$y)]\n");
                    ofs.Write("\t}\n");
                    ofs.Write("\tlappend HFDCurve [expr $maxD*1.1]\n");
                    ofs.Write("\tlappend HFDCurve [expr $maxF]\n");
                    // eval expands the 402-number list into separate arguments, so MultiLinear
                    // receives strain-stress pairs under tag +41.
                    ofs.Write("\teval \"uniaxialMaterial MultiLinear [expr $AbutInfo($name-matNum)+41] $HFDCurve\"\n");
                }
                else
                {
                    // In the other form, a HyperbolicGapMaterial using Rf and an ElasticPPGap of
                    // equal stiffness and capacity pbwl*cfactor are joined in parallel under the
                    // same tag +41.
                    ofs.Write("\tuniaxialMaterial HyperbolicGapMaterial  [expr $AbutInfo($name-matNum)+411]   [expr $kabl*$cfactor] [expr $kabl*$cfactor] $Rf [expr -$pbwl*$cfactor]  0.0\n");
                    ofs.Write("\tuniaxialMaterial ElasticPPGap     [expr $AbutInfo($name-matNum)+412]  [expr $kabl*$cfactor]  [expr $pbwl*$cfactor]  0 damage\n");
                    ofs.Write("\tuniaxialMaterial Parallel\t   [expr $AbutInfo($name-matNum)+41]\t[expr $AbutInfo($name-matNum)+411]  [expr  $AbutInfo($name-matNum)+412]\n");
                }
            }
            else if (AbutModelType == 6) // hyperbolicGap
            {
                if (outputLFiles)
                {
                    // Type 6 samples the curve the same way, using HFD_constC and HFD_constD from
                    // the soil-type parameter set.
                    ofs.Write("\tset maxF [expr $cfactor*$wbw*$Fult]\n");
                    ofs.Write("\tset maxD $ymax\n");
                    ofs.Write("\tset HFDCurve {}\n");
                    ofs.Write("\tset maxNum 200\n");
                    ofs.Write("\tfor {set i 1} {$i <= $maxNum} {incr i 1} {\n");
                    ofs.Write("\t\tset y [expr $maxD/$maxNum*$i]\n");
                    ofs.Write("\t\tlappend HFDCurve [expr $y]\n");
                    ofs.Write("\t\tlappend HFDCurve [expr $cfactor*$wbw*$HFD_constC * $y / ( 1 + $HFD_constD*$y)]\n");
                    ofs.Write("\t}\n");
                    ofs.Write("\tlappend HFDCurve [expr $maxD*1.1]\n");
                    ofs.Write("\tlappend HFDCurve [expr $maxF]\n");
                    ofs.Write("\teval \"uniaxialMaterial MultiLinear [expr $AbutInfo($name-matNum)+41] $HFDCurve\"\n");
                }
                else
                {
                    ofs.Write("\tuniaxialMaterial HyperbolicGapMaterial  [expr $AbutInfo($name-matNum)+411]   [expr $kabl*$cfactor] [expr $kabl*$cfactor] $Rf [expr -$pbwl*$cfactor]  0.0\n");
                    ofs.Write("\tuniaxialMaterial ElasticPPGap     [expr $AbutInfo($name-matNum)+412]  [expr $kabl*$cfactor]  [expr $pbwl*$cfactor]  0 damage\n");
                    ofs.Write("\tuniaxialMaterial Parallel\t   [expr $AbutInfo($name-matNum)+41]\t[expr $AbutInfo($name-matNum)+411]  [expr  $AbutInfo($name-matNum)+412]\n");
                }
            }
            else if (AbutModelType == 5) // elasticPPGap
            {
                // Type 5 uses bilinear Steel01 with yield pbwl*cfactor, stiffness kabl*cfactor and
                // the document's post-yield ratio; with NSpr 5 each spring gets one fifth of the
                // backwall values.
                ofs.Write("\tuniaxialMaterial Steel01       [expr $AbutInfo($name-matNum)+41]  [expr $pbwl*$cfactor]  [expr  $kabl*$cfactor] {0:g}\n",
                    msbDoc.m_dbEmbankmentPostYieldStiffnessRatio);

            }
            else // SDC2004 or SDC2010Sand or SDC2010Clay
            {
                // Every other model code uses the same Steel01 with a fixed 1 percent hardening
                // ratio.
                ofs.Write("\tuniaxialMaterial Steel01       [expr $AbutInfo($name-matNum)+41]  [expr $pbwl*$cfactor]  [expr  $kabl*$cfactor] 1.0e-2\t\t\n");
            }

            ofs.Write("\t# create additional gap material for impact with backwall\n");
            // Material +37 is a near-rigid stop that engages once the longitudinal gap from
            // abutArgs closes. +36 joins it with pad shear +1 and serves as the longitudinal
            // material of every bearing zero-length element.
            ofs.Write("\tuniaxialMaterial ElasticPPGap       [expr $AbutInfo($name-matNum)+37]  1.0e10  -1.0e10   -$AbutInfo($name-gap)   damage\n");
            ofs.Write("\tuniaxialMaterial Parallel\t   [expr $AbutInfo($name-matNum)+36]\t[expr $AbutInfo($name-matNum)+1]  [expr  $AbutInfo($name-matNum)+37]\n");
            ofs.Write("\t# transverse wingwall/fill response ---------------------------------------------------------------\n");
            // Transverse fill material +38 uses half the wingwall values, because only the two end
            // positions of the distributed array carry it.
            ofs.Write("\tset cfactor 0.5\n");
            if (AbutModelType == 7) // SHyperbolicGap
            {
                if (outputLFiles)
                {

                    // The transverse backbone is sampled just like the longitudinal one, with www
                    // in place of wbw, and ends in the same flat segment past ymax.
                    ofs.Write("\tset maxFt [expr $cfactor*$www*$Fult]\n");
                    ofs.Write("\tset maxDt $ymax\n");
                    ofs.Write("\tset HFDCurvet {}\n");
                    ofs.Write("\tset maxNumt 200\n");
                    ofs.Write("\tfor {set i 1} {$i <= $maxNumt} {incr i 1} {\n");
                    ofs.Write("\t\tset y [expr $maxDt/$maxNumt*$i]\n");
                    ofs.Write("\t\tlappend HFDCurvet [expr $y]\n");
                    ofs.Write("\t\tlappend HFDCurvet [expr $cfactor*$www*$SHFD_constC * $y / ( 1 + $SHFD_constD*$y)]\n");
                    ofs.Write("\t}\n");
                    ofs.Write("\tlappend HFDCurvet [expr $maxDt*1.1]\n");
                    ofs.Write("\tlappend HFDCurvet [expr $maxFt]\n");
                    ofs.Write("\teval \"uniaxialMaterial MultiLinear [expr $AbutInfo($name-matNum)+38] $HFDCurvet\"\n");
                }
                else
                {
                    ofs.Write("\tuniaxialMaterial ElasticPPGap     [expr $AbutInfo($name-matNum)+81]  [expr $kabt*$cfactor]  [expr $pbwt*$cfactor]  0 damage\n");
                    ofs.Write("\tuniaxialMaterial HyperbolicGapMaterial  [expr $AbutInfo($name-matNum)+82]   [expr $kabt*$cfactor] [expr $kabt*$cfactor] $Rft [expr -$pbwt*$cfactor]  0.\n");
                    ofs.Write("\tuniaxialMaterial Parallel\t   [expr $AbutInfo($name-matNum)+38]\t[expr $AbutInfo($name-matNum)+82]   [expr  $AbutInfo($name-matNum)+81]\n");
                }
            }
            else if (AbutModelType == 6) // hyperbolicGap
            {
                if (outputLFiles)
                {
                    ofs.Write("\tset maxFt [expr $cfactor*$www*$Fult]\n");
                    ofs.Write("\tset maxDt $ymax\n");
                    ofs.Write("\tset HFDCurvet {}\n");
                    ofs.Write("\tset maxNumt 200\n");
                    ofs.Write("\tfor {set i 1} {$i <= $maxNumt} {incr i 1} {\n");
                    ofs.Write("\t\tset y [expr $maxDt/$maxNumt*$i]\n");
                    ofs.Write("\t\tlappend HFDCurvet [expr $y]\n");
                    ofs.Write("\t\tlappend HFDCurvet [expr $cfactor*$www*$HFD_constC * $y / ( 1 + $HFD_constD*$y)]\n");
                    ofs.Write("\t}\n");
                    ofs.Write("\tlappend HFDCurvet [expr $maxDt*1.1]\n");
                    ofs.Write("\tlappend HFDCurvet [expr $maxFt]\n");
                    ofs.Write("\teval \"uniaxialMaterial MultiLinear [expr $AbutInfo($name-matNum)+38] $HFDCurvet\"\n");
                }
                else
                {
                    ofs.Write("\tuniaxialMaterial ElasticPPGap     [expr $AbutInfo($name-matNum)+81]  [expr $kabt*$cfactor]  [expr $pbwt*$cfactor]  0 damage\n");
                    ofs.Write("\tuniaxialMaterial HyperbolicGapMaterial  [expr $AbutInfo($name-matNum)+82]   [expr $kabt*$cfactor] [expr $kabt*$cfactor] $Rft [expr -$pbwt*$cfactor]  0.\n");
                    ofs.Write("\tuniaxialMaterial Parallel\t   [expr $AbutInfo($name-matNum)+38]\t[expr $AbutInfo($name-matNum)+82]   [expr  $AbutInfo($name-matNum)+81]\n");
                }
            }
            else if (AbutModelType == 5) // elasticPPGap
            {
                // Type 5 transverse fill is Steel01 with half of pbwt and kabt and the document's
                // post-yield ratio.
                ofs.Write("\tuniaxialMaterial Steel01     [expr $AbutInfo($name-matNum)+38]  [expr $pbwt*$cfactor]  [expr $kabt*$cfactor]  {0:g}\n", msbDoc.m_dbEmbankmentPostYieldStiffnessRatio);
            }
            else // SDC2004 or SDC2010Sand or SDC2010Clay
            {
                // Other codes use the same transverse Steel01 with 1 percent hardening.
                ofs.Write("\tuniaxialMaterial Steel01     [expr $AbutInfo($name-matNum)+38]  [expr $pbwt*$cfactor]  [expr $kabt*$cfactor]  1.0e-2\n");
            }
            ofs.Write("\t# combine bearing pad and shear key for transverse direction\n");

            // Material +26 is the transverse material of the center spring in the even-bearing
            // layout. It is shear key +6 in parallel with pad shear +1 when the document lists any
            // shear keys, and pad shear alone otherwise.
            if (msbDoc.m_intAbutmentNumberOfShearKeys > 0)
                ofs.Write("\tuniaxialMaterial Parallel      [expr $AbutInfo($name-matNum)+26]   [expr $AbutInfo($name-matNum)+6] [expr $AbutInfo($name-matNum)+1]\n");
            else
                ofs.Write("\tuniaxialMaterial Parallel      [expr $AbutInfo($name-matNum)+26]   [expr $AbutInfo($name-matNum)+1]\n");
            ofs.Write("   \n");
            ofs.Write("\t# coordinates of deck connector node\n");
            ofs.Write("\t# note, Chris is using Z as vertical, so we need to switch these with our previous vertical Y\n");
            // The deck node's first coordinate goes to xi and its third to yi, the vertical. The
            // node commands below write xi zi yi, which restores the original order, so every new
            // node shares the deck node's vertical coordinate and differs only in plan.
            ofs.Write("\tset xi [nodeCoord $AbutInfo($name-deckNode) 1]\n");
            ofs.Write("   set yi [nodeCoord $AbutInfo($name-deckNode) 3]\n");
            ofs.Write("   set zi [nodeCoord $AbutInfo($name-deckNode) 2]\n");
            ofs.Write("\t \t\n");
            ofs.Write("   puts \" xi = $xi  yi = $yi  zi = $zi \" \n");

            // DormeRex new alignment parameters
            ofs.Write("   set leftAbutCurveAngle {0:g}\n", msbDoc.m_dbAlignmentRotationAngle);
            // The left curve angle is the alignment rotation alone, and the right one adds the
            // right-abutment curve angle, both in degrees; rotation 10 and right curve 30 write 10
            // and 40.
            ofs.Write("   set rightAbutCurveAngle {0:g}\n", (msbDoc.m_dbRightAbutCurveAngle+ msbDoc.m_dbAlignmentRotationAngle));

            // ornt below 0 marks the left abutment. sinskew and cosskew combine skew with the
            // curve angle and orient the distributed springs. sinabut and cosabut use the negated
            // curve angle to rotate node offsets. For example, skew 30 with left angle 10 gives
            // sin and cos of 40°.
            ofs.Write("\tif { $AbutInfo($name-ornt) < 0 } {; # left abutment\n");
            ofs.Write("\t\tset sinskew [expr sin(($AbutInfo($name-skew)+$leftAbutCurveAngle)*$pi/180.0)]\n");
            ofs.Write("\t\tset cosskew [expr cos(($AbutInfo($name-skew)+$leftAbutCurveAngle)*$pi/180.0)]\n");
            ofs.Write("\t\tset sinabut [expr sin(-$leftAbutCurveAngle*$pi/180.0)]\n");
            ofs.Write("\t\tset cosabut [expr cos(-$leftAbutCurveAngle*$pi/180.0)]\n");
            ofs.Write("\t} else {; # right aboutment\n");
            ofs.Write("\t\tset sinskew [expr sin(($AbutInfo($name-skew)+$rightAbutCurveAngle)*$pi/180.0)]\n");
            ofs.Write("\t\tset cosskew [expr cos(($AbutInfo($name-skew)+$rightAbutCurveAngle)*$pi/180.0)]\n");
            ofs.Write("\t\tset sinabut [expr sin(-$rightAbutCurveAngle*$pi/180.0)]\n");
            ofs.Write("\t\tset cosabut [expr cos(-$rightAbutCurveAngle*$pi/180.0)]\n");
            ofs.Write("\t}\t\n");
            // These two use only the right curve angle, without skew, and orient the right
            // abutment's bearing springs.
            ofs.Write("\tset sinskew_rabut [expr sin($rightAbutCurveAngle*$pi/180.0)]\n");
            ofs.Write("\tset cosskew_rabut [expr cos($rightAbutCurveAngle*$pi/180.0)]\n");
            ofs.Write("\t \t\n");
            // Each orientation string is a local x vector followed by a local y vector. With ornt
            // 1 and no skew or curve, local x is (-1 0 0) and y is (0 -1 0). distributedSpringDir2
            // keeps that x and reverses y.
            ofs.Write("\tset distributedSpringDir \"[expr $AbutInfo($name-ornt)*-1*$cosskew] [expr $AbutInfo($name-ornt)*-1*$sinskew] 0  $sinskew [expr -1*$cosskew] 0\"\n");
            ofs.Write("\tset distributedSpringDir2 \"[expr $AbutInfo($name-ornt)*-1*$cosskew] [expr $AbutInfo($name-ornt)*-1*$sinskew] 0  [expr -1*$sinskew] [expr 1*$cosskew] 0\"\n");
            // The left bearing orientation ignores skew and curve: with ornt -1 it is x (1 0 0), y
            // (0 1 0). The right one turns with the right curve angle only.
            ofs.Write("\tif { $AbutInfo($name-ornt) < 0 } {; # left abutment\n");
            ofs.Write("\t\tset abutDir \"[expr $AbutInfo($name-ornt)*-1] 0 0  0 [expr $AbutInfo($name-ornt)*-1] 0\"\n");
            ofs.Write("\t\tset abutmentModelNodeCoor \"abutmentModelNodeCoorL.txt\"\n");
            ofs.Write("\t \t\n");
            ofs.Write("\t} else {; # right aboutment\n");
            ofs.Write("\t\tset abutmentModelNodeCoor \"abutmentModelNodeCoorR.txt\"\n");
            ofs.Write("\t\tset abutDir \"[expr $AbutInfo($name-ornt)*-1*$cosskew_rabut] [expr $AbutInfo($name-ornt)*-1*$sinskew_rabut] 0  $sinskew_rabut [expr -1*$cosskew_rabut] 0\"\n");
            ofs.Write("\t}\t\n");
            // A coordinate file named for the side is opened for writing here and is closed and
            // deleted at the end of the procedure.
            ofs.Write("\t\tset fabut [open \"$abutmentModelNodeCoor\" \"w\"]\n");
            ofs.Write("\t \t\n");
            ofs.Write("\t# Define transverse arrays of elements at the abutments\n");
            // totalb is one less than the bearing count, the spacing incrt divides dw into
            // totalb+2 parts, and temp is 0 for even totalb and 0.5 for odd. Three bearings give
            // totalb 2, spacing dw/4 and the even branch; two give totalb 1, spacing dw/3 and the
            // odd branch.
            ofs.Write("\tset totalb [expr $nbearing-1.0]\n");
            ofs.Write("\tset incrt [expr $AbutInfo($name-dw)/($totalb+2.0)]\n");
            ofs.Write("\tset temp [expr ($totalb/2.0)-int(floor($totalb/2.0))]\n");
            // The distributed fill springs get their own layout. Two of the NSpr springs sit at
            // the array ends, so NSpr-2 sets totalb2, incrt2 and temp2 the same way. NSpr 5 gives
            // totalb2 2 and spacing dw/4; NSpr 4 gives totalb2 1 and spacing dw/3.
            ofs.Write("\tset interNSpr [expr $AbutInfo($name-NSpr)-2]\n");
            ofs.Write("\t# Define transverse arrays of elements at the abutments\n");
            ofs.Write("\tset totalb2 [expr $interNSpr-1.0]\n");
            ofs.Write("\tset incrt2 [expr $AbutInfo($name-dw)/($totalb2+2.0)]\n");
            ofs.Write("\tset temp2 [expr ($totalb2/2.0)-int(floor($totalb2/2.0))]\n");
            // For even totalb, positions sit at whole multiples of incrt from the center, and x is
            // the along-span offset z*tan(skew). With 3 bearings and dw 12, z(1) is 3 and z(2) is
            // 6, the deck edge.
            ofs.Write("\tif { $temp == 0 } {\n");
            ofs.Write("\t\t# For an even number of boxes\n");
            ofs.Write("\t\tfor {set nb 1} {$nb <= [expr int(($totalb+2.0)/2.0)]} {incr nb} {\n");
            ofs.Write("\t\t\tset z($nb) [expr $incrt*$nb]\n");
            ofs.Write("\t\t\tset x($nb) [expr $incrt*$nb*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            ofs.Write("\t\t}\n");
            // For odd totalb, the first position is half a spacing from the center and is kept in
            // the scalars z1 and x1. Array entries from 2 onward step by full spacings. With 2
            // bearings and dw 12, z1 is 2 and z(2) is 6.
            ofs.Write("\t} elseif { $temp > 0 } {  \n");
            ofs.Write("\t\t# For an odd number of boxes\n");
            ofs.Write("\t\tset z1 [expr 0.5*$incrt]\n");
            ofs.Write("\t\tset x1 [expr 0.5*$incrt*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\tfor {set nb 2} {$nb <= [expr int(($totalb+3.0)/2.0)]} {incr nb} {\n");
            ofs.Write("\t\t\tset z($nb) [expr (0.5*$incrt+$incrt*($nb-1.0))]\n");
            ofs.Write("\t\t\tset x($nb) [expr (0.5*$incrt+$incrt*($nb-1.0))*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\t}\n");
            ofs.Write("\n");
            ofs.Write("\tif { $temp == 0 } {\n");
            ofs.Write("\t\t# For an even number of boxes  \n");
            ofs.Write("\n");
            // nb counts positions per side. Node numbers are offsets from nodeNum: 0 is the center
            // carrying massa in the three translations, 1..nb and nb+1..2nb are the two sides of
            // the deck array, and 4nb+1..5nb and 5nb+1..6nb are abutment-array nodes at the same
            // coordinates.
            ofs.Write("\t\tset nb [expr int(($totalb+2.0)/2.0)]\n");
            ofs.Write("\t\tnode [expr $AbutInfo($name-nodeNum)+0]  $xi  $zi  $yi  -mass $AbutInfo($name-massa) $AbutInfo($name-massa) $AbutInfo($name-massa) 0.0 0.0 0.0\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\tfor {set nn 1} {$nn <= [expr int($nb)]} {incr nn} { \n");
            ofs.Write("\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\tset zz [expr  $z($nn)]\n");
            // Each offset pair is rotated by the abutment angle and then added to the deck node's
            // plan coordinates; with a zero angle xx1 equals xx and zz1 equals zz.
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+$nn]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+$nb)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+4.0*$nb)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+5.0*$nb)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t}  \n");
            ofs.Write("\n");
            ofs.Write("\t\t# deck array\t\n");
            // Deck-array beams chain outward from the deck node on both sides with large fixed
            // section values, so the array acts close to rigid. Each element number matches the
            // node offset at its outer end.
            ofs.Write("\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+1] [expr $AbutInfo($name-nodeNum)+1] $AbutInfo($name-deckNode) \\\n");
            ofs.Write("\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int($nb+1.0)] $AbutInfo($name-deckNode) [expr $AbutInfo($name-nodeNum)+int($nb+1.0)] \\\n");
            ofs.Write("\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t\t\t\t\t\n");
            ofs.Write("\t\tfor {set nn 1} {$nn <= [expr int($nb-1.0)]} {incr nn} { \n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int($nn+1.0)] [expr $AbutInfo($name-nodeNum)+int($nn+1.0)] [expr $AbutInfo($name-nodeNum)+$nn] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int($nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int($nb+$nn)] [expr $AbutInfo($name-nodeNum)+int($nb+$nn+1.0)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\t# abutment array\n");
            // The abutment array chains outward from node 0 in the same way, with element numbers
            // starting at 4nb+1 and 5nb+1.
            ofs.Write("\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(4.0*$nb+1.0)] [expr $AbutInfo($name-nodeNum)+int(4.0*$nb+1.0)] [expr $AbutInfo($name-nodeNum)+0] \\\n");
            ofs.Write("\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(5.0*$nb+1.0)] [expr $AbutInfo($name-nodeNum)+0]  [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+1.0)] \\\n");
            ofs.Write("\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\tfor {set nn 1} {$nn <= [expr int($nb-1.0)]} {incr nn} { \n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(4.0*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(4.0*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(4.0*$nb+$nn)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(5.0*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+$nn)]  [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+$nn+1.0)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\n");
            ofs.Write("\t\t# note: local z for this element is opposite to global Z when orient = -1 (transverse material must be symmetric then)\n");
            // The center spring joins node 0 to the deck node with +36 longitudinal, +26
            // transverse and +4 vertical, and its axes follow abutDir. Only the fifth degree of
            // freedom of node 0 is restrained afterward.
            ofs.Write("\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(8.0*$nb)]  [expr $AbutInfo($name-nodeNum)+0] $AbutInfo($name-deckNode)        -mat  [expr $AbutInfo($name-matNum)+36] [expr $AbutInfo($name-matNum)+26] [expr $AbutInfo($name-matNum)+4] \\\n");
            ofs.Write("\t\t\t-dir  1 2 3 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\tfix [expr $AbutInfo($name-nodeNum)+0]  0 0 0 0 1 0\n");
            ofs.Write("\n");
            // Bearing springs join each abutment-array node to the deck-array node at the same
            // point, for positions 1 to nb-1 on both sides, so position nb gets none. With 3
            // bearings (nb 2) this adds one pair, which makes three together with the center
            // spring.
            ofs.Write("\t\tfor {set nn 1} {$nn <= [expr int($nb-1.0)]} {incr nn} { \n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(8.0*$nb+$nn)]  [expr $AbutInfo($name-nodeNum)+int(4.0*$nb+$nn)] [expr $AbutInfo($name-nodeNum)+$nn]  -mat  [expr $AbutInfo($name-matNum)+36] [expr $AbutInfo($name-matNum)+1] [expr $AbutInfo($name-matNum)+4]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 2 3 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(9.0*$nb+$nn)]  [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+$nn)] [expr $AbutInfo($name-nodeNum)+int($nb+$nn)]  -mat  [expr $AbutInfo($name-matNum)+36] [expr $AbutInfo($name-matNum)+1]  [expr $AbutInfo($name-matNum)+4]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 2 3 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t}\n");
            // The x and z arrays are overwritten here with distributed-spring positions, so the
            // bearing positions are gone after this point.
            ofs.Write("\t\tif { $temp2 == 0 } {\n");
            ofs.Write("\t\t\t# For an even number of boxes\n");
            ofs.Write("\t\t\tfor {set nsp 1} {$nsp <= [expr int(($totalb2+2.0)/2.0)]} {incr nsp} {\n");
            ofs.Write("\t\t\t\tset z($nsp) [expr $incrt2*$nsp]\n");
            ofs.Write("\t\t\t\tset x($nsp) [expr $z($nsp)*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t} elseif { $temp2 > 0 } {  \n");
            ofs.Write("\t\t\t# For an odd number of boxes\n");
            ofs.Write("\t\t\tset z(1) [expr 0.5*$incrt2]\n");
            ofs.Write("\t\t\tset x(1) [expr $z(1)*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            ofs.Write("\t\t\tfor {set nsp 2} {$nsp <= [expr int(($totalb2+3.0)/2.0)]} {incr nsp} {\n");
            ofs.Write("\t\t\t\tset z($nsp) [expr ($z(1)+$incrt2*($nsp-1.0))]\n");
            ofs.Write("\t\t\t\tset x($nsp) [expr $z($nsp)*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\t# node\n");
            ofs.Write("\t\tif { $temp2 == 0 } {\n");
            ofs.Write("\t\t\t# For an even number of boxes  \n");
            // In the distributed layout, nodes 8nb+1..8nb+2nb2 form a second array beamed to node
            // 0. Node 8nb+4nb2 is the center of a partner array, and 8nb+4nb2+1..8nb+6nb2 are its
            // nodes. With a single abutNode, that center follows it in all six degrees of freedom.
            ofs.Write("\t\t\tset nb2 [expr int(($totalb2+2.0)/2.0)]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)]  $xi  $zi  $yi\n");
            ofs.Write("\t\t\t#fix\t[expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] 1 1 1 1 1 1\n");
            ofs.Write("\t\t\tif { [llength $AbutInfo($name-abutNode)] == 1 } {\n");
            ofs.Write("\t\t\t\tequalDOF $AbutInfo($name-abutNode) [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t}\t\t\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2)]} {incr nn} { \n");
            ofs.Write("\t\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+1.0*$nb2)]  [expr  $xx1+$xi]  [expr $zz1+$zi]  $yi\t\n");
            ofs.Write("\t\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)]  [expr  $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            // With two abutNodes, only the last position (nn equal to nb2) is tied. The outermost
            // abutment-array node on each side becomes the retained node for the second array's
            // end, and each abutNode retains one end of the partner array.
            ofs.Write("\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            ofs.Write("\t\t\t\t\tif {$nn<int($nb2)} {\n");
            ofs.Write("\t\t\t\t\t\t#fix [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)]  1 1 1 1 1 1\n");
            ofs.Write("\t\t\t\t\t\t#fix [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)]  1 1 1 1 1 1\n");
            ofs.Write("\t\t\t\t\t\t#\tputs \"fix [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)]  1 1 1 1 1 1\"\n");
            ofs.Write("\t\t\t\t\t\t#\tputs \"fix [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)]  1 1 1 1 1 1\"\n");
            ofs.Write("\t\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\t\tequalDOF [expr $AbutInfo($name-nodeNum)+int(5.0*$nb)] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\tequalDOF [expr $AbutInfo($name-nodeNum)+int(6.0*$nb)] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+1.0*$nb2)]  1 2 3 4 5 6\t\t\t\t\t\n");
            ofs.Write("\t\t\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF [lindex $AbutInfo($name-abutNode) 0] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF [lindex $AbutInfo($name-abutNode) 1] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t} \n");
            ofs.Write("\t\t\t\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            ofs.Write("\t\t\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t#} else {\n");
            ofs.Write("\t\t\t\t#\terror \"{0}Abutment requires either 1 or 2 abutNodes as input\"\n", AbutmentModelName);
            ofs.Write("\t\t\t\t}\t\t\t\n");
            ofs.Write("\t\t\t}  \n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\t\t# abutment array\t\n");
            // The second array's beams start at element 12nb+1 and chain like the first arrays.
            // The partner-array beams start at 12nb+9nb2. The guard skips all of them when nb2 is
            // 0.
            ofs.Write("\t\t\tif { $nb2 >= 1 } {\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+1.0)] [expr $AbutInfo($name-nodeNum)+int(1+8.0*$nb)] [expr $AbutInfo($name-nodeNum)+0] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+1.0+1.0*$nb2)] [expr $AbutInfo($name-nodeNum)+0] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+1.0*$nb2+1)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} { \n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+$nb2+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn+1.0)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12.0*$nb+9.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(1+8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12.0*$nb+10.*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(1+8.0*$nb+5.0*$nb2)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} { \n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+9.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn+1)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+10.*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn+1.0)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t\n");
            ofs.Write("\t\t\t# springs connecting the abutment array to fixity\n");
            ofs.Write("\t\t\t# note: local z for this element is opposite to global Z when orient = -1 (transverse material must be symmetric then)\n");
            // deckSpringArrayEles is global, so code outside this procedure can read it. It is
            // reset here, and each distributed spring is appended as it is created.
            ofs.Write("\t\t\tglobal deckSpringArrayEles\n");
            ofs.Write("\t\t\tset deckSpringArrayEles {}\n");
            // The center distributed spring joins the partner center to node 0, with fill +41
            // along local 1 and embankment +23 along local 3. With a single abutNode, a transverse
            // +38 spring is added between the same two nodes.
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+0] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\" \n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2)]\t\t\t\t\n");
            ofs.Write("\t\t\tif { [llength $AbutInfo($name-abutNode)] == 1 } {\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+1)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+0] -mat  [expr $AbutInfo($name-matNum)+38]  \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $distributedSpringDir\" \n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+1)]\t\t\t\t\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\tif { $nb2 >= 1 } {\n");
            // Interior distributed springs join each partner node to the second-array node at the
            // same position, on both sides.
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1)]} {incr nn} { \n");
            ofs.Write("\t\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb)]  -mat   [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"  \n");
            ofs.Write("\t\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+1.0*$nb2)]  -mat   [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"  \n");
            ofs.Write("\t\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+$nn)]\n");
            ofs.Write("\t\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2+$nn)]\n");
            ofs.Write("\t\t\t}\t\t\n");
            ofs.Write("\t\t\t}\t\t\n");
            ofs.Write("\n");
            // The end springs at position nb2 carry fill and embankment materials, plus separate
            // transverse +38 elements oriented by abutDir. With NSpr 5 there is one center spring,
            // two interior and two end springs: five longitudinal springs, matching cfactor 1/5.
            ofs.Write("\t\t\tif { $nb2 >= 1 } {\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"  \n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+6.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\" \n");
            ofs.Write("\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2)]\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+6.0*$nb2)]\n");
            ofs.Write("\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+7.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)] -mat  [expr $AbutInfo($name-matNum)+38] \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+8.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)] -mat  [expr $AbutInfo($name-matNum)+38]  \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+7.0*$nb2)]\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+8.0*$nb2)]\n");
            ofs.Write("\t\t\t}\t\t\n");
            ofs.Write("\n");
            ofs.Write("\t\t\t# define regions for possible increased abutment damping, should include all elements\n");
            // Region shift+0 collects every distributed spring for damping and for the element
            // recorder. shift+2 lists four bearing elements for the longitudinal recorders, and
            // shift+3 the center spring that carries the shear key.
            ofs.Write("\t\t\tregion [expr $AbutInfo($name-shift)+0] -ele $deckSpringArrayEles\n");
            ofs.Write("\t\t\t# define regions for bearing pad and longitudinal recorders\n");
            ofs.Write("\t\t\tregion [expr $AbutInfo($name-shift)+2] -ele [expr $AbutInfo($name-eleNum)+int(8.0*$nb+1.0)] \\\n");
            ofs.Write("\t\t\t\t[expr $AbutInfo($name-eleNum)+int(9.0*$nb+1.0)] [expr $AbutInfo($name-eleNum)+int(10.0*$nb)] \\\n");
            ofs.Write("\t\t\t\t[expr $AbutInfo($name-eleNum)+int(10.0*$nb+1.0)]\n");
            ofs.Write("\t\t\t# define regions for transverse shear key recorders\n");
            ofs.Write("\t\t\tregion [expr $AbutInfo($name-shift)+3] -ele [expr $AbutInfo($name-eleNum)+int(8.0*$nb)]\n");
            ofs.Write("\n");
            ofs.Write("\t\t} elseif { $temp2 > 0 } {\n");
            ofs.Write("\t\t\t# For an odd number of boxes\n");
            // For an odd NSpr-2, nb2 includes the half-spacing position. The first-side partner
            // nodes start at 8nb+4nb2, one below the other side's pattern, and there is no
            // separate partner center.
            ofs.Write("\t\t\tset nb2 [expr int(($totalb2+3.0)/2.0)]\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2)]} {incr nn} {\n");
            ofs.Write("\t\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn+$nb2)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1.0)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            // One or two abutNodes are accepted, and any other count stops initialization with the
            // error below at the first position. At the last position, the outermost
            // abutment-array nodes are tied in, and the partner ends follow one abutNode each, or
            // the single abutNode at both ends.
            ofs.Write("\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 || [llength $AbutInfo($name-abutNode)] == 1 } {\n");
            ofs.Write("\t\t\t\t\tif {$nn<int($nb2)} {\n");
            ofs.Write("\t\t\t\t\t\t#fix [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1.0)]  1 1 1 1 1 1\n");
            ofs.Write("\t\t\t\t\t\t#fix [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)]  1 1 1 1 1 1\n");
            ofs.Write("\t\t\t\t\t\t#\tputs \"fix [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1.0)]  1 1 1 1 1 1\"\n");
            ofs.Write("\t\t\t\t\t\t#\tputs \"fix [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)]  1 1 1 1 1 1\"\n");
            ofs.Write("\t\t\t\t\t} elseif {$nn==int($nb2)} {\t\t\n");
            ofs.Write("\t\t\t\t\t\tequalDOF [expr $AbutInfo($name-nodeNum)+int(5.0*$nb)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\tequalDOF [expr $AbutInfo($name-nodeNum)+int(6.0*$nb)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)]  1 2 3 4 5 6\t\t\t\t\t\n");
            ofs.Write("\t\t\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF [lindex $AbutInfo($name-abutNode) 0] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2-1.0)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF [lindex $AbutInfo($name-abutNode) 1] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF $AbutInfo($name-abutNode) [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2-1.0)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF $AbutInfo($name-abutNode) [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            ofs.Write("\t\t\t\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\terror \"{0}Abutment requires either 1 or 2 abutNodes as input\"\n", AbutmentModelName);
            ofs.Write("\t\t\t\t}\n");
            ofs.Write("\t\t\t} \n");
            ofs.Write("\n");
            ofs.Write("\t\t\t# deck array \n");
            // The second-array beams match the even case, but the partner array's first beam joins
            // its two innermost nodes directly.
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+1)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+1.0)] [expr $AbutInfo($name-nodeNum)+0]  \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nb2+1.0)]  [expr $AbutInfo($name-nodeNum)+0] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+1.0)]  \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\tif { $nb2 >= 1 } {\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} {\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn)]  \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nb2+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn+1.0)]  \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t}\t\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12.0*$nb+9.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+1)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} { \n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+9.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+10.*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn+1.0)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t# springs connecting the deck array to the abutment array\n");
            ofs.Write("\t\t\t# note: local z for this element is opposite to global Z when orient = -1 (transverse material must be symmetric then)\n");
            ofs.Write("\t\t\tglobal deckSpringArrayEles\n");
            ofs.Write("\t\t\tset deckSpringArrayEles {}\t\n");
            // Interior springs pair partner nodes with second-array nodes, and the end springs
            // further down join the outermost ones. With NSpr 4 (nb2 2), one interior pair and two
            // ends give four longitudinal springs.
            ofs.Write("\t\t\tif { $nb2 >= 1 } {\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} {\n");
            ofs.Write("\t\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn)]  -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"\n");
            ofs.Write("\t\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn)]  -mat [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"\n");
            ofs.Write("\t\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+$nn)]\n");
            ofs.Write("\t\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2+$nn)]\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t\n");
            ofs.Write("\t\t\t# springs connecting the abutment array to fixity\n");
            ofs.Write("\t\t\t# note: local z for this element is opposite to global Z when orient = -1 (transverse material must be symmetric then)\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2-1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+6.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2)] \n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+6.0*$nb2)]  \n");
            ofs.Write("\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+7.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2-1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)] -mat  [expr $AbutInfo($name-matNum)+38] \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+8.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)] -mat  [expr $AbutInfo($name-matNum)+38] \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+7.0*$nb2)] \n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+8.0*$nb2)]  \n");
            ofs.Write("\n");
            ofs.Write("\t\t\t# define regions for possible increased abutment damping, should include all elements\n");
            // This branch defines only region shift+0.
            ofs.Write("\t\t\tregion [expr $AbutInfo($name-shift)+0] -ele $deckSpringArrayEles\n");
            ofs.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\t\t\n");
            ofs.Write("\n");
            ofs.Write("\t} elseif { $temp > 0 } {\n");
            ofs.Write("\t\t# For an odd number of boxes\n");
            // For an odd bearing count, nb includes the half-spacing position. The first-side
            // abutment-array nodes run from 4nb to 5nb-1, one below the other side's 5nb+1..6nb.
            ofs.Write("\t\tset nb [expr int(($totalb+3.0)/2.0)]\n");
            ofs.Write("\t\tnode [expr $AbutInfo($name-nodeNum)+0]   $xi  $zi  $yi  -mass $AbutInfo($name-massa) $AbutInfo($name-massa) $AbutInfo($name-massa) 0.0 0.0 0.0\n");
            ofs.Write("\n");
            // The innermost pair is placed from the scalars z1 and x1, and the loop then fills
            // positions 2 to nb from the arrays.
            ofs.Write("\t\t\tset xx [expr -$x1]\n");
            ofs.Write("\t\t\tset zz [expr  $z1]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+1]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\tset xx [expr  $x1]\n");
            ofs.Write("\t\t\tset zz [expr -$z1]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nb+1)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\tset xx [expr -$x1]\n");
            ofs.Write("\t\t\tset zz [expr  $z1]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(4.0*$nb)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\tset xx [expr  $x1]\n");
            ofs.Write("\t\t\tset zz [expr -$z1]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+1.0)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\tfor {set nn 2} {$nn <= [expr int($nb)]} {incr nn} {\n");
            ofs.Write("\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+$nn]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+$nb)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(4.0*$nb+$nn-1.0)]  [expr $xx1+$xi] [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+$nn)] [expr $xx1+$xi] [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t}             \n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\t# deck array\n");
            ofs.Write("\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+1]  [expr $AbutInfo($name-nodeNum)+1]  $AbutInfo($name-deckNode)  \\\n");
            ofs.Write("\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int($nb+1.0)]  $AbutInfo($name-deckNode) [expr $AbutInfo($name-nodeNum)+int($nb+1.0)]  \\\n");
            ofs.Write("\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\tfor {set nn 1} {$nn <= [expr int($nb-1.0)]} {incr nn} {\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int($nn+1.0)] [expr $AbutInfo($name-nodeNum)+int($nn+1.0)] [expr $AbutInfo($name-nodeNum)+$nn]  \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int($nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int($nb+$nn)]  [expr $AbutInfo($name-nodeNum)+int($nb+$nn+1.0)]  \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\t\t\t\t\t\n");
            ofs.Write("\t\t# abutment array\n");
            ofs.Write("\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(4.0*$nb)]  [expr $AbutInfo($name-nodeNum)+int(4.0*$nb)] [expr $AbutInfo($name-nodeNum)+0]  \\\n");
            ofs.Write("\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(5.0*$nb+1.0)]  [expr $AbutInfo($name-nodeNum)+0] [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+1.0)]  \\\n");
            ofs.Write("\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\tfor {set nn 2} {$nn <= [expr int($nb)]} {incr nn} {\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(4.0*$nb+$nn-1.0)] [expr $AbutInfo($name-nodeNum)+int(4.0*$nb+$nn-1.0)] [expr $AbutInfo($name-nodeNum)+int(4.0*$nb+$nn-2.0)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(5.0*$nb+$nn)] [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+$nn-1.0)]  [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+$nn)]  \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\t# springs connecting the deck array to the abutment array\n");
            ofs.Write("\t\t# note: local z for this element is opposite to global Z when orient = -1 (transverse material must be symmetric then)\n");
            // Here the center spring carries only shear key +6 transversely, and bearing springs
            // start at the innermost pair, elements 8nb+1 and 9nb+1. With 2 bearings (nb 2) the
            // loop below adds none, leaving two bearings at ±dw/6.
            ofs.Write("\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(8.0*$nb+1.0)]  [expr $AbutInfo($name-nodeNum)+int(4.0*$nb)] [expr $AbutInfo($name-nodeNum)+1]  -mat  [expr $AbutInfo($name-matNum)+36] [expr $AbutInfo($name-matNum)+1] [expr $AbutInfo($name-matNum)+4] \\\n");
            ofs.Write("\t\t\t-dir  1 2 3 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(8.0*$nb)]  [expr $AbutInfo($name-nodeNum)+0] $AbutInfo($name-deckNode)        -mat  [expr $AbutInfo($name-matNum)+6] \\\n");
            ofs.Write("\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(9.0*$nb+1.0)] [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+1.0)] [expr $AbutInfo($name-nodeNum)+int($nb+1.0)]  -mat  [expr $AbutInfo($name-matNum)+36] [expr $AbutInfo($name-matNum)+1] [expr $AbutInfo($name-matNum)+4]  \\\n");
            ofs.Write("\t\t\t-dir  1 2 3 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t\t\t\n");
            ofs.Write("\t\tfix [expr $AbutInfo($name-nodeNum)+0]  0 0 0 0 1 0\n");
            ofs.Write("\t\t\t\t\n");
            ofs.Write("\t\t\n");
            // More bearing pairs are added for positions 2 to nb-1; with 4 bearings (nb 3) one
            // more pair gives four.
            ofs.Write("\t\tfor {set nn 2} {$nn <= [expr int($nb-1.0)]} {incr nn} {\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(8.0*$nb+$nn)]  [expr $AbutInfo($name-nodeNum)+int(4.0*$nb+$nn-1.0)] [expr $AbutInfo($name-nodeNum)+$nn]  -mat  [expr $AbutInfo($name-matNum)+36] [expr $AbutInfo($name-matNum)+1] [expr $AbutInfo($name-matNum)+4]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 2 3 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(9.0*$nb+$nn)]  [expr $AbutInfo($name-nodeNum)+int(5.0*$nb+$nn)] [expr $AbutInfo($name-nodeNum)+int($nb+$nn)]  -mat  [expr $AbutInfo($name-matNum)+36] [expr $AbutInfo($name-matNum)+1] [expr $AbutInfo($name-matNum)+4]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 2 3 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\tglobal deckSpringArrayEles\n");
            ofs.Write("\t\tset deckSpringArrayEles {}\n");
            // This list and regions shift+0 and shift+1 are set before the distributed springs.
            // shift+1 holds the two outermost abutment-array nodes that Op_recorder's node
            // recorder reads. The distributed branches below reset deckSpringArrayEles and define
            // shift+0 again.
            ofs.Write("\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(11.0*$nb)]\n");
            ofs.Write("\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(11.0*$nb+1.0)]\n");
            ofs.Write("\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\t# define regions for possible increased abutment damping, should include all elements\n");
            ofs.Write("\t\tregion [expr $AbutInfo($name-shift)+0] -ele [expr $AbutInfo($name-eleNum)+int(11.0*$nb)] [expr $AbutInfo($name-eleNum)+int(11.0*$nb+1.0)]\n");
            ofs.Write("\t\tregion [expr $AbutInfo($name-shift)+1] -node [expr $AbutInfo($name-nodeNum)+int(5.0*$nb-1.0)] [expr $AbutInfo($name-nodeNum)+int(6*$nb)]\n");
            ofs.Write("\t\t# define regions for bearing pad and longitudinal recorders\n");
            ofs.Write("\t\tregion [expr $AbutInfo($name-shift)+2] -ele [expr $AbutInfo($name-eleNum)+int(8.0*$nb+1.0)] \\\n");
            ofs.Write("\t\t\t[expr $AbutInfo($name-eleNum)+int(9.0*$nb+1.0)] [expr $AbutInfo($name-eleNum)+int(11.0*$nb)] \\\n");
            ofs.Write("\t\t\t[expr $AbutInfo($name-eleNum)+int(11.0*$nb+1.0)]\n");
            ofs.Write("\t\t# define regions for transverse shear key recorders\n");
            ofs.Write("\t\tregion [expr $AbutInfo($name-shift)+3] -ele [expr $AbutInfo($name-eleNum)+int(8.0*$nb)]\n");
            // The distributed layout is rebuilt exactly as in the even-bearing case, except that
            // the first-side abutment-array end is 5nb-1.
            ofs.Write("\t\tif { $temp2 == 0 } {\n");
            ofs.Write("\t\t\t# For an even number of boxes\n");
            ofs.Write("\t\t\tfor {set nsp 1} {$nsp <= [expr int(($totalb2+2.0)/2.0)]} {incr nsp} {\n");
            ofs.Write("\t\t\t\tset z($nsp) [expr $incrt2*$nsp]\n");
            ofs.Write("\t\t\t\tset x($nsp) [expr $z($nsp)*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t} elseif { $temp2 > 0 } {  \n");
            ofs.Write("\t\t\t# For an odd number of boxes\n");
            ofs.Write("\t\t\tset z(1) [expr 0.5*$incrt2]\n");
            ofs.Write("\t\t\tset x(1) [expr $z(1)*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            ofs.Write("\t\t\tfor {set nsp 2} {$nsp <= [expr int(($totalb2+3.0)/2.0)]} {incr nsp} {\n");
            ofs.Write("\t\t\t\tset z($nsp) [expr ($z(1)+$incrt2*($nsp-1.0))]\n");
            ofs.Write("\t\t\t\tset x($nsp) [expr $z($nsp)*tan($AbutInfo($name-skew)*$pi/180.0)]\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\t# node\n");
            ofs.Write("\t\tif { $temp2 == 0 } {\n");
            ofs.Write("\t\t\t# For an even number of boxes  \n");
            ofs.Write("\t\t\tset nb2 [expr int(($totalb2+2.0)/2.0)]\n");
            ofs.Write("\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)]  $xi  $zi  $yi\n");
            ofs.Write("\t\t\t#fix\t[expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] 1 1 1 1 1 1\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2)]} {incr nn} { \n");
            ofs.Write("\t\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+1.0*$nb2)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            // In this branch a single abutNode is tied at both ends of the partner array rather
            // than at its center, and any other count stops with the error.
            ofs.Write("\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 || [llength $AbutInfo($name-abutNode)] == 1 } {\n");
            ofs.Write("\t\t\t\t\tif {$nn<int($nb2)} {\n");
            ofs.Write("\t\t\t\t\t\t#fix [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)]  1 1 1 1 1 1\n");
            ofs.Write("\t\t\t\t\t\t#fix [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)]  1 1 1 1 1 1\n");
            ofs.Write("\t\t\t\t\t\t\t#puts \"fix [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)]  1 1 1 1 1 1\"\n");
            ofs.Write("\t\t\t\t\t\t\t#puts \"fix [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)]  1 1 1 1 1 1\"\n");
            ofs.Write("\t\t\t\t\t} else {\n");
            // 5nb-1 and 6nb are the outermost abutment-array nodes in this numbering.
            ofs.Write("\t\t\t\t\t\tequalDOF [expr $AbutInfo($name-nodeNum)+int(5.0*$nb-1)] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\tequalDOF [expr $AbutInfo($name-nodeNum)+int(6.0*$nb)] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+1.0*$nb2)]  1 2 3 4 5 6\t\t\t\t\t\n");
            ofs.Write("\t\t\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF [lindex $AbutInfo($name-abutNode) 0] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF [lindex $AbutInfo($name-abutNode) 1] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF $AbutInfo($name-abutNode) [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF $AbutInfo($name-abutNode) [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            ofs.Write("\t\t\t\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\terror \"{0}Abutment requires either 1 or 2 abutNodes as input\"\n", AbutmentModelName);
            ofs.Write("\t\t\t\t}\t\t\t\n");
            ofs.Write("\t\t\t}  \n");
            ofs.Write("\t\t\n");
            ofs.Write("\t\t\t# abutment array\t\n");
            ofs.Write("\t\t\tif { $nb2 >= 1 } {\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+1.0)] [expr $AbutInfo($name-nodeNum)+int(1+8.0*$nb)] [expr $AbutInfo($name-nodeNum)+0] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+1.0+1.0*$nb2)] [expr $AbutInfo($name-nodeNum)+0] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+1.0*$nb2+1)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} { \n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+$nb2+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn+1.0)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12.0*$nb+9.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(1+8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12.0*$nb+10.*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(1+8.0*$nb+5.0*$nb2)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} { \n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+9.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn+1)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+10.*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn+1.0)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t# springs connecting the abutment array to fixity\n");
            ofs.Write("\t\t\t# note: local z for this element is opposite to global Z when orient = -1 (transverse material must be symmetric then)\n");
            ofs.Write("\t\t\tglobal deckSpringArrayEles\n");
            ofs.Write("\t\t\tset deckSpringArrayEles {}\n");
            // These springs match the even-bearing case element for element, with the same
            // materials and orientations.
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+0] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\" \n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2)]\t\t\t\t\n");
            ofs.Write("\t\t\tif { [llength $AbutInfo($name-abutNode)] == 1 } {\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+1)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+0] -mat  [expr $AbutInfo($name-matNum)+38]  \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $distributedSpringDir\" \n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+1)]\t\t\t\t\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1)]} {incr nn} { \n");
            ofs.Write("\t\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb)]  -mat   [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"  \n");
            ofs.Write("\t\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+5.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int($nn+8.0*$nb+1.0*$nb2)]  -mat   [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\" \n");
            ofs.Write("\t\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+$nn)]\n");
            ofs.Write("\t\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2+$nn)]\n");
            ofs.Write("\t\t\t}\t\t\n");
            ofs.Write("\n");
            ofs.Write("\t\t\tif { $nb2 >= 1 } {\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"  \n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+6.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23]  \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\" \n");
            ofs.Write("\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2)]\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+6.0*$nb2)]\n");
            ofs.Write("\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+7.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)] -mat  [expr $AbutInfo($name-matNum)+38]  \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $abutDir\"  \n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+8.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)] -mat  [expr $AbutInfo($name-matNum)+38]  \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $abutDir\" \n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+7.0*$nb2)]\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+8.0*$nb2)]\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\n");
            ofs.Write("\t\t\t# define regions for possible increased abutment damping, should include all elements\n");
            ofs.Write("\t\t\tregion [expr $AbutInfo($name-shift)+0] -ele $deckSpringArrayEles\n");
            ofs.Write("\t\t\t# define regions for bearing pad and longitudinal recorders\n");
            ofs.Write("\t\t\tregion [expr $AbutInfo($name-shift)+2] -ele [expr $AbutInfo($name-eleNum)+int(8.0*$nb+1.0)] \\\n");
            ofs.Write("\t\t\t\t[expr $AbutInfo($name-eleNum)+int(9.0*$nb+1.0)] [expr $AbutInfo($name-eleNum)+int(10.0*$nb)] \\\n");
            ofs.Write("\t\t\t\t[expr $AbutInfo($name-eleNum)+int(10.0*$nb+1.0)]\n");
            ofs.Write("\t\t\t# define regions for transverse shear key recorders\n");
            ofs.Write("\t\t\tregion [expr $AbutInfo($name-shift)+3] -ele [expr $AbutInfo($name-eleNum)+int(8.0*$nb)]\n");
            ofs.Write("\n");
            ofs.Write("\t\t} elseif { $temp2 > 0 } {\n");
            ofs.Write("\t\t\t\t# For an odd number of boxes\n");
            ofs.Write("\t\t\tset nb2 [expr int(($totalb2+3.0)/2.0)]\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2)]} {incr nn} {\n");
            ofs.Write("\t\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn+$nb2)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr -$x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr  $z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1.0)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tset xx [expr  $x($nn)]\n");
            ofs.Write("\t\t\t\tset zz [expr -$z($nn)]\n");
            ofs.Write("\t\t\t\tset xx1 [expr  $xx * $cosabut + $zz*$sinabut]\n");
            ofs.Write("\t\t\t\tset zz1 [expr -$xx * $sinabut + $zz*$cosabut]\n");
            ofs.Write("\t\t\t\tnode [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)]  [expr $xx1+$xi]  [expr $zz1+$zi]  $yi\n");
            ofs.Write("\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 || [llength $AbutInfo($name-abutNode)] == 1 } {\n");
            ofs.Write("\t\t\t\t\tif {$nn<int($nb2)} {\n");
            ofs.Write("\t\t\t\t\t\t#fix [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1.0)]  1 1 1 1 1 1\n");
            ofs.Write("\t\t\t\t\t\t#fix [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)]  1 1 1 1 1 1\n");
            ofs.Write("\t\t\t\t\t\t\t#puts \"fix [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1.0)]  1 1 1 1 1 1\"\n");
            ofs.Write("\t\t\t\t\t\t\t#puts \"fix [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)]  1 1 1 1 1 1\"\n");
            ofs.Write("\t\t\t\t\t} elseif {$nn==int($nb2)} {\t\t\n");
            ofs.Write("\t\t\t\t\t\tequalDOF [expr $AbutInfo($name-nodeNum)+int(5.0*$nb-1)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\tequalDOF [expr $AbutInfo($name-nodeNum)+int(6.0*$nb)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)]  1 2 3 4 5 6\t\t\t\t\t\n");
            ofs.Write("\t\t\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF [lindex $AbutInfo($name-abutNode) 0] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2-1.0)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF [lindex $AbutInfo($name-abutNode) 1] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF $AbutInfo($name-abutNode) [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2-1.0)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t\tequalDOF $AbutInfo($name-abutNode) [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)]  1 2 3 4 5 6\n");
            ofs.Write("\t\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t\t\t\tif { [llength $AbutInfo($name-abutNode)] == 2 } {\n");
            ofs.Write("\t\t\t\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t\t}\t\t\n");
            ofs.Write("\t\t\t\t} else {\n");
            ofs.Write("\t\t\t\t\terror \"{0}Abutment requires either 1 or 2 abutNodes as input\"\n", AbutmentModelName);
            ofs.Write("\t\t\t\t}\n");
            ofs.Write("\t\t\t} \n");
            ofs.Write("\n");
            ofs.Write("\t\t\t# deck array \n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+1)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+1.0)] [expr $AbutInfo($name-nodeNum)+0]  \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nb2+1.0)]  [expr $AbutInfo($name-nodeNum)+0] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+1.0)]  \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} {\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn)]  \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nb2+$nn+1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn+1.0)]  \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t}\t\n");
            ofs.Write("\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12.0*$nb+9.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+1)] \\\n");
            ofs.Write("\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} { \n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+9.0*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t\telement elasticBeamColumn [expr $AbutInfo($name-eleNum)+int(12*$nb+$nn+10.*$nb2)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn+1.0)] \\\n");
            ofs.Write("\t\t\t\t\t10.0 5.0e10 1.5e7 1.0e3 1.0e3 1.0e3 $AbutInfo($name-dTransf)\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t# springs connecting the deck array to the abutment array\n");
            ofs.Write("\t\t\t# note: local z for this element is opposite to global Z when orient = -1 (transverse material must be symmetric then)\n");
            ofs.Write("\t\t\tglobal deckSpringArrayEles\n");
            ofs.Write("\t\t\tset deckSpringArrayEles {}\t\n");
            // In this branch, the second-side springs and the second end spring use
            // distributedSpringDir2, whose local y is reversed.
            ofs.Write("\t\t\tfor {set nn 1} {$nn <= [expr int($nb2-1.0)]} {incr nn} {\n");
            ofs.Write("\t\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+4.0*$nb2+$nn-1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nn)]  -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"\n");
            ofs.Write("\t\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2+$nn)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2+$nn)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2+$nn)]  -mat [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir2\"\n");
            ofs.Write("\t\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+4.0*$nb2+$nn)]\n");
            ofs.Write("\t\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2+$nn)]\n");
            ofs.Write("\t\t\t}\n");
            ofs.Write("\t\t\t\n");
            ofs.Write("\t\t\t# springs connecting the abutment array to fixity\n");
            ofs.Write("\t\t\t# note: local z for this element is opposite to global Z when orient = -1 (transverse material must be symmetric then)\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2-1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir\"\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+6.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)] -mat  [expr $AbutInfo($name-matNum)+41] [expr $AbutInfo($name-matNum)+23] \\\n");
            ofs.Write("\t\t\t\t-dir  1 3 -doRayleigh $doRayleigh -orient  $distributedSpringDir2\"\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+5.0*$nb2)] \n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+6.0*$nb2)]  \n");
            ofs.Write("\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+7.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+5.0*$nb2-1.0)] [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+$nb2)] -mat  [expr $AbutInfo($name-matNum)+38] \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t\teval \"element zeroLength  [expr $AbutInfo($name-eleNum)+int(12*$nb+8.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+6.0*$nb2)]  [expr $AbutInfo($name-nodeNum)+int(8.0*$nb+2.0*$nb2)] -mat  [expr $AbutInfo($name-matNum)+38] \\\n");
            ofs.Write("\t\t\t\t-dir  2 -doRayleigh $doRayleigh -orient  $abutDir\"\n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+7.0*$nb2)] \n");
            ofs.Write("\t\t\tlappend deckSpringArrayEles [expr $AbutInfo($name-eleNum)+int(12*$nb+8.0*$nb2)]  \n");
            ofs.Write("\n");
            ofs.Write("\t\t\t# define regions for possible increased abutment damping, should include all elements\n");
            ofs.Write("\t\t\tregion [expr $AbutInfo($name-shift)+0] -ele $deckSpringArrayEles\n");
            ofs.Write("\t\t\t\n");
            ofs.Write("\t\t}\n");
            ofs.Write("\t}\n");
            ofs.Write("\t\n");
            // The coordinate file opened earlier is closed and deleted. abutRecRegion is then
            // reset to hold only region shift+0, for use by other code.
            ofs.Write("\t\tclose  $fabut\n");
            ofs.Write("file delete $abutmentModelNodeCoor\n");
            ofs.Write("\tglobal abutRecRegion\n");
            ofs.Write("\tset abutRecRegion {}\n");
            ofs.Write("\tlappend abutRecRegion [expr $AbutInfo($name-shift)+0]\n");
            ofs.Write("\n");
            ofs.Write("}\n");
            ofs.Write("\n");
            ofs.Write("proc ::{0}Abutment::Op_information {{name}} {{\n", AbutmentModelName);
            ofs.Write("\t# information return\n");
            ofs.Write("\t\n");
            ofs.Write("\tvariable AbutInfo\n");
            ofs.Write("\n");
            // information returns a one-element list holding the stored threeD value, which is any
            // value other than 0, since the constructor rejects 0.
            ofs.Write("    return [list $AbutInfo($name-threeD)]\n");
            ofs.Write("}\n");
            ofs.Write("\n");
            ofs.Write("proc ::{0}Abutment::Op_recorder {{name fstub}} {{\n", AbutmentModelName);
            ofs.Write("\t# recorder definition\n");
            ofs.Write("\t\n");
            ofs.Write("    variable AbutInfo\n");
            ofs.Write("   \n");
            ofs.Write("    # node recorders\n");
            // Output goes under output/ with the stub and tag, so stub run1_ and tag 1 give
            // output/run1_nd_abut_1.out. The region numbers must already exist, so initialize has
            // to run first.
            ofs.Write("    recorder Node -file [format \"output/%snd_abut_%i.out\" $fstub $AbutInfo($name-tag)] -region [expr $AbutInfo($name-shift)+1] -dof 1 2 3 disp\n");
            ofs.Write("\t\n");
            ofs.Write("    # element recorders\n");
            ofs.Write("\trecorder Element -file [format \"output/%sel_abut_%i.out\" $fstub $AbutInfo($name-tag)] -region [expr $AbutInfo($name-shift)+0] deformationANDforces\n");
            ofs.Write("\t\n");
            ofs.Write("\t# material recorders\n");
            // Material recorders come from abutMats_<tag>.out in the working directory, and open
            // raises an error if it is missing. Each line not starting with % is used as the
            // region arguments of one stressStrain recorder. The recorders are numbered 1, 2, 3 in
            // file order.
            ofs.Write("\tset filef [open abutMats_$AbutInfo($name-tag).out \"r\"]\n");
            ofs.Write("    set ident 0\n");
            ofs.Write("    while {-1 != [gets $filef line] } {\n");
            ofs.Write("        if { [lindex $line 0] != \"%\" } {\n");
            ofs.Write("            set cmds [split $line]\n");
            ofs.Write("            incr ident\n");
            ofs.Write("\t\t\tset recobj \"recorder Element -file [format \"output/%sem_abut_%i_%i.out\" $fstub $AbutInfo($name-tag) $ident] -region $line stressStrain\"\n");
            ofs.Write("\t\t\teval $recobj\n");
            ofs.Write("        }\n");
            ofs.Write("    }\n");
            ofs.Write("    close $filef\n");
            ofs.Write("}\n");
            ofs.Write("\n");
            ofs.Write("proc ::{0}Abutment::Op_post_static {{name static_args}} {{\n", AbutmentModelName);
            ofs.Write("\t# post-process static analysis data\n");
            ofs.Write("\t\n");
            ofs.Write("    variable AbutInfo\n");
            ofs.Write("    \n");
            ofs.Write("\t# Now parse data from static_args\n");
            // static_args is scanned as a file stub, an output channel, an integer push type and a
            // text tag; only the stub and the channel are used below.
            ofs.Write("\tscan $static_args \"%s %s %i %s\" fstub filehandle push_type texttag\n");
            ofs.Write("    \n");
            ofs.Write("    # now look in each material abutment file and extract data\n");
            ofs.Write("\t# NOTE: this depends on how the recorders were specified in abutment files\n");
            // This procedure assumes material recorder files 1 to 4 were created in the order the
            // abutMats lines define them: longitudinal pad, transverse pad, shear key and
            // longitudinal gap.
            ofs.Write("\t# file *_1 is the neoprene bearing longitudinal\n");
            ofs.Write("\t# file *_2 is the neoprene bearing transverse\n");
            ofs.Write("\tset fL1 [format \"output/%sem_abut_%i_1.out\" $fstub $AbutInfo($name-tag)]\n");
            ofs.Write("\tset fL2 [format \"output/%sem_abut_%i_2.out\" $fstub $AbutInfo($name-tag)]\n");
            ofs.Write("\t\n");
            // FirstLast output is scanned as 16 numbers in two groups of eight. The udLmax and
            // udLmin values of both groups are then reduced through abs and max to one value per
            // direction.
            ofs.Write("\tset dout [FirstLast $fL1 9 \"1 2 3 4\"]\n");
            ofs.Write("\tscan $dout \"%f %f %f %f %f %f %f %f %f %f %f %f %f %f %f %f\" fdLiL1 fdLmaxL1 fdLminL1 fdLrL1 udLiL1 udLmaxL1 udLminL1 udLrL1 \\\n");
            ofs.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t             fdLiL2 fdLmaxL2 fdLminL2 fdLrL2 udLiL2 udLmaxL2 udLminL2 udLrL2\n");
            ofs.Write("\tset dout [FirstLast $fL2 9 \"1 2 3 4\"]\n");
            ofs.Write("\tscan $dout \"%f %f %f %f %f %f %f %f %f %f %f %f %f %f %f %f\" fdLiT1 fdLmaxT1 fdLminT1 fdLrT1 udLiT1 udLmaxT1 udLminT1 udLrT1 \\\n");
            ofs.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t             fdLiT2 fdLmaxT2 fdLminT2 fdLrT2 udLiT2 udLmaxT2 udLminT2 udLrT2\n");
            ofs.Write("\t\n");
            ofs.Write("\tset udLmaxL [max [expr abs($udLmaxL1)] [expr abs($udLmaxL2)]]\n");
            ofs.Write("\tset udLmaxT [max [expr abs($udLmaxT1)] [expr abs($udLmaxT2)]]\n");
            ofs.Write("\tset udLminL [max [expr abs($udLminL1)] [expr abs($udLminL2)]]\n");
            ofs.Write("\tset udLminT [max [expr abs($udLminT1)] [expr abs($udLminT2)]]\n");
            ofs.Write("\tset udLmL [max $udLmaxL $udLminL]\n");
            ofs.Write("\tset udLmT [max $udLmaxT $udLminT]\n");
            ofs.Write("\t\n");
            ofs.Write("\t# file *_3 is the shear key transverse\n");
            ofs.Write("\tset fLsk [format \"output/%sem_abut_%i_3.out\" $fstub $AbutInfo($name-tag)]\n");
            ofs.Write("\t\n");
            ofs.Write("\tset dout [FirstLast $fLsk 9 \"1 2\"]\n");
            ofs.Write("\tscan $dout \"%f %f %f %f %f %f %f %f\" fLski fLskmax fLskmin fLskr uLski uLskmax uLskmin uLskr\n");
            ofs.Write("\tset datmL [XatMaxY $fLsk 1 2]\n");
            ofs.Write("\t\n");
            ofs.Write("\t# file *_4 is the gap longitudinal response, a bit more complicated because we want \n");
            ofs.Write("\t# relative movement of the backwall only on the compression side\n");
            ofs.Write("\t# NOTE, all quantities are negative in compression regardless if looking at L or R side\n");
            ofs.Write("\tset fLgL [format \"output/%sem_abut_%i_4.out\" $fstub $AbutInfo($name-tag)]\n");
            // The gap file is read line by line. For each line of five or more characters whose
            // first field is numeric, load is taken through min from columns 0 and 2, and
            // displacement from columns 1 and 3.
            ofs.Write("\tset gLfile [open $fLgL \"r\"]\n");
            ofs.Write("\tset max_dispL 0.0; set max_loadL 0.0; set prev_forcL 0.0\n");
            ofs.Write("\tset gapL 0.0\n");
            ofs.Write("\t\n");
            ofs.Write("\twhile { -1 != [gets $gLfile lineL] } {\n");
            ofs.Write("\t   if { [string length $lineL] > 4 } {\n");
            ofs.Write("\t\t  set cmdL [specialSplit $lineL]\n");
            ofs.Write("\t\t  set kl [llength $cmdL]\n");
            ofs.Write("\t\n");
            ofs.Write("\t\t  if { [string is double [lindex $cmdL 0]] } {\n");
            ofs.Write("\t\t\t set temp_loadL [min [lindex $cmdL 0] [lindex $cmdL 2]]\n");
            ofs.Write("\t\t\t set temp_dispL [min [lindex $cmdL 1] [lindex $cmdL 3]]\n");
            ofs.Write("\t\n");
            // max_loadL and max_dispL keep the most negative load and displacement. gapL is
            // overwritten each time the load crosses from above -1e-5 to below it, so the last
            // contact wins.
            ofs.Write("\t\t\t if { $temp_loadL < $max_loadL } {\n");
            ofs.Write("\t\t\t\tset max_loadL $temp_loadL\n");
            ofs.Write("\t\t\t }\n");
            ofs.Write("\t\t\t if { $temp_dispL < $max_dispL } {\n");
            ofs.Write("\t\t\t\tset max_dispL $temp_dispL\n");
            ofs.Write("\t\t\t }\n");
            ofs.Write("\t\t\t if { $temp_loadL < -1.0e-5 & $prev_forcL > -1.0e-5 } {\n");
            ofs.Write("\t\t\t\tset gapL $temp_dispL\n");
            ofs.Write("\t\t\t }\n");
            ofs.Write("\t\t\t \n");
            ofs.Write("\t\t\t set prev_forcL $temp_loadL\n");
            ofs.Write("\t\t  }\n");
            ofs.Write("\t   }\n");
            ofs.Write("\t}\n");
            // Backwall displacement is the peak displacement beyond the contact point: a maximum
            // of -0.08 with contact at -0.05 gives -0.03. Without contact it reports -1e-5.
            ofs.Write("\tif { $gapL < -1.0e-5 } {\n");
            ofs.Write("\t\tset bwallL [expr $max_dispL-$gapL]\n");
            ofs.Write("\t} else {\n");
            ofs.Write("\t\tset bwallL -1.0e-5\n");
            ofs.Write("\t}\n");
            ofs.Write("\tclose $gLfile\n");
            ofs.Write("\t\n");
            ofs.Write("\t# file *_5 are the vertical materials (bearing pad and embankment)\n");
            ofs.Write("\t# might just want to look at the max left and right end vertical displacements for now\n");
            ofs.Write("\n");
            ofs.Write("\n");
            // Six labelled lines go to the caller's channel. The pad and shear key values are
            // absolute, while the backwall force and displacement stay negative.
            ofs.Write("\tputs $filehandle \"Max_displ. abut $AbutInfo($name-tag) bearing long.     [expr abs($udLmL)]\"\n");
            ofs.Write("\tputs $filehandle \"Max_displ. abut $AbutInfo($name-tag) bearing tran.     [expr abs($udLmT)]\"\n");
            ofs.Write("\tputs $filehandle \"Max_abs_displ. abut $AbutInfo($name-tag) bearing       [max [expr abs($udLmL)] [expr abs($udLmT)]]\"\n");
            ofs.Write("\tputs $filehandle \"Max_force abut $AbutInfo($name-tag) shear key          [max [expr abs($fLskmax)] [expr abs($fLskmin)]]\"\n");
            ofs.Write("\tputs $filehandle \"Max_force abut $AbutInfo($name-tag) backwall           [expr $max_loadL]\"\n");
            ofs.Write("\tputs $filehandle \"Max_displ. of abut $AbutInfo($name-tag) backwall       $bwallL\"\n");
            ofs.Write("}\n");
            ofs.Write("\n");
            // post_dynamic is accepted by the dispatcher. Its body only declares AbutInfo, so it
            // returns an empty result.
            ofs.Write("proc ::{0}Abutment::Op_post_dynamic {{name dynamic_args}} {{\n", AbutmentModelName);
            ofs.Write("    # post-process dynamic analysis data\n");
            ofs.Write("    \n");
            ofs.Write("    variable AbutInfo\n");
            ofs.Write("\n");
            ofs.Write("}\n");
            ofs.Write("\n");

            // Close flushes and releases the file; until this line runs, the script on disk may be
            // incomplete.
            ofs.Close();
        }

    }
}
