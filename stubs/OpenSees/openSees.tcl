# Stand-in for the OpenSees solver: it defines the OpenSees commands that DormeRex's generated input
# uses, keeps the tags of the model (nodes, elements, sections, regions; a repeated element tag is an error,
# as in OpenSees), advances the time in `analyze`,
# and writes every recorder's file, one row per committed step (time first when -time is given), with the
# width that the recorder's nodes, dofs, elements and response imply. It computes nothing else: every
# response is zero, except the eigenvalues (mode i has frequency i Hz, period 1/i s) and the eigenvectors
# (nonzero), and `analyze` always succeeds. At the end traceCurr.txt (and traceCurrAuto.txt) is set to the
# total in traceTot.txt, so the program's progress windows finish.
# Usage (what the launcher openSees.exe runs, in the current folder): tclsh openSees.tcl <input>.tcl

namespace eval ::OS {
    variable ndm 3; variable ndf 6
    variable nodeNdf; array set nodeNdf {}
    variable nodeXYZ; array set nodeXYZ {}
    variable eleType; array set eleType {}
    variable eleInfo; array set eleInfo {}
    variable secWidth; array set secWidth {}
    variable integ; array set integ {}
    variable regNodes; array set regNodes {}
    variable regEles; array set regEles {}
    variable rec; array set rec {}
    variable recs {}
    variable nextRec 0
    variable time 0.0; variable dLambda 1.0; variable transient 0
    variable log ""
    variable traceLast 0; variable traceTot ""
}

proc ::OS::warn {msg} {
    variable log
    puts stderr "WARNING (OpenSees stand-in) $msg"
    if {$log ne ""} { puts $log "WARNING (OpenSees stand-in) $msg" }
}

proc ::OS::ints {lst i} {
    # the integers of lst from index i on, up to the first token that is not an integer
    set out {}
    while {$i < [llength $lst] && [string is integer -strict [lindex $lst $i]]} { lappend out [lindex $lst $i]; incr i }
    return $out
}

proc ::OS::fmt {x} { format %.6g $x }

# ---------------------------------------------------------------- model
proc model {args} {
    set ::OS::ndm 3; set ndf ""
    foreach {k v} [lrange $args 1 end] {
        if {$k eq "-ndm"} { set ::OS::ndm $v } elseif {$k eq "-ndf"} { set ndf $v }
    }
    if {$ndf eq ""} { set ndf [lindex {0 1 3 6} $::OS::ndm] }
    set ::OS::ndf $ndf
    return ""
}

proc node {tag args} {
    set ::OS::nodeXYZ($tag) [lrange $args 0 [expr {$::OS::ndm - 1}]]
    set ::OS::nodeNdf($tag) $::OS::ndf
    set i [lsearch -exact $args -ndf]
    if {$i >= 0} { set ::OS::nodeNdf($tag) [lindex $args [expr {$i + 1}]] }
    return ""
}

proc nodeCoord {tag {dim ""}} {
    set c $::OS::nodeXYZ($tag)
    if {$dim eq ""} { return $c }
    return [lindex $c [expr {$dim - 1}]]
}

foreach cmd {fix fixX equalDOF rigidLink uniaxialMaterial geomTransf timeSeries rayleigh load sp eleLoad imposedMotion groundMotion
             patch layer constraints numberer system test algorithm wipeAnalysis initialize mesh} {
    proc $cmd {args} { return "" }
}

# section widths (number of section response values): the section's dof count as OpenSees 3 reports it
proc section {type tag args} {
    set nd $::OS::ndm
    switch -- $type {
        Fiber - fiberSec - FiberThermal - FiberInt {
            # P Mz My T in 3D (P M in 2D); the body (patch, layer) is evaluated
            set w [expr {$nd == 3 ? 4 : 2}]
            uplevel 1 [lindex $args end]
        }
        Elastic {
            set w [expr {$nd == 3 ? ([llength $args] >= 8 ? 6 : 4) : ([llength $args] >= 4 ? 3 : 2)}]
        }
        Aggregator {
            set w 0
            set i [lsearch -exact $args -section]
            set pairs [expr {$i < 0 ? $args : [lrange $args 0 [expr {$i - 1}]]}]
            incr w [expr {[llength $pairs] / 2}]
            if {$i >= 0} {
                set base [lindex $args [expr {$i + 1}]]
                if {[info exists ::OS::secWidth($base)]} { incr w $::OS::secWidth($base) }
            }
        }
        Uniaxial { set w 1 }
        default {
            set w [expr {$nd == 3 ? 4 : 2}]
            if {[llength $args] > 0 && [string first "\n" [lindex $args end]] >= 0} { uplevel 1 [lindex $args end] }
        }
    }
    set ::OS::secWidth($tag) $w
    return ""
}

# elements: type, nodes, the section tag at each integration point (beams), the number of -dir (springs)
proc element {type tag args} {
    if {[info exists ::OS::eleType($tag)]} { error "WARNING could not add element with tag: $tag and of type: $type to the Domain" }
    set ::OS::eleType($tag) $type
    set flat [concat {*}$args]
    set secs {}; set dirs 0
    switch -- $type {
        forceBeamColumn - dispBeamColumn - nonlinearBeamColumn - dispBeamColumnInt - forceBeamColumnCBDI -
        elasticForceBeamColumn - mixedBeamColumn {
            set r [lrange $flat 2 end]
            if {[lindex $r 1] eq "-sections" || ([string is integer -strict [lindex $r 1]] && [string is integer -strict [lindex $r 2]])} {
                # old form: numIntgrPts secTag transfTag | numIntgrPts -sections s1 s2 ... transfTag
                set n [lindex $r 0]
                if {[lindex $r 1] eq "-sections"} { set secs [lrange $r 2 [expr {$n + 1}]] } else { set secs [lrepeat $n [lindex $r 1]] }
            } else {
                # transfTag integrationType args | transfTag beamIntegrationTag
                set it [lindex $r 1]
                if {[info exists ::OS::integ($it)]} { set secs $::OS::integ($it) } else { set secs [::OS::integSecs $it [lrange $r 2 end]] }
            }
        }
        beamWithHinges {
            # secTagI lpI secTagJ lpJ E A Iz Iy G J transfTag: two points per hinge, elastic interior
            lassign $flat iN jN sI lI sJ
            set secs [list $sI "" "" "" "" $sJ]
        }
        default {
            set i [lsearch -exact $flat -dir]
            if {$i >= 0} { set dirs [llength [::OS::ints $flat [expr {$i + 1}]]] }
        }
    }
    set n1 [lindex $flat 0]
    set nodeDofs [expr {[info exists ::OS::nodeNdf($n1)] ? $::OS::nodeNdf($n1) : $::OS::ndf}]
    set ::OS::eleInfo($tag) [list $secs $dirs [expr {2 * $nodeDofs}]]
    return ""
}

# the section tag at each integration point of a beam integration rule
proc ::OS::integSecs {type p} {
    switch -- $type {
        HingeRadau - HingeEndpoint - HingeMidpoint - HingeRadauTwo {
            lassign $p sI lI sJ lJ sE
            switch -- $type {
                HingeRadau { list $sI $sE $sE $sE $sE $sJ }
                HingeRadauTwo { list $sI $sI $sE $sE $sJ $sJ }
                default { list $sI $sE $sE $sJ }
            }
        }
        default {
            # Lobatto, Legendre, Radau, NewtonCotes, Trapezoidal ...: secTag N
            if {[string is integer -strict [lindex $p 1]]} { lrepeat [lindex $p 1] [lindex $p 0] }
        }
    }
}

proc beamIntegration {type tag args} { set ::OS::integ($tag) [::OS::integSecs $type $args]; return "" }

proc region {tag args} {
    set nodes {}; set eles {}
    for {set i 0} {$i < [llength $args]} {incr i} {
        switch -- [lindex $args $i] {
            -node - -nodeOnly { set l [::OS::ints $args [expr {$i + 1}]]; lappend nodes {*}$l; incr i [llength $l] }
            -ele - -eleOnly { set l [::OS::ints $args [expr {$i + 1}]]; lappend eles {*}$l; incr i [llength $l] }
            -nodeRange - -nodeOnlyRange { for {set k [lindex $args $i+1]} {$k <= [lindex $args $i+2]} {incr k} { lappend nodes $k }; incr i 2 }
            -eleRange - -eleOnlyRange { for {set k [lindex $args $i+1]} {$k <= [lindex $args $i+2]} {incr k} { lappend eles $k }; incr i 2 }
        }
    }
    set ::OS::regNodes($tag) $nodes; set ::OS::regEles($tag) $eles
    return ""
}

proc pattern {type tag args} {
    # Plain and MultipleSupport patterns carry a body (load, sp, eleLoad, groundMotion, imposedMotion)
    if {($type eq "Plain" || $type eq "MultipleSupport") && [llength $args] > 0} { uplevel 1 [lindex $args end] }
    return ""
}

# ---------------------------------------------------------------- recorders
proc recorder {type args} {
    set id [incr ::OS::nextRec]
    array set r {file "" time 0 dT 0 prec 6 nodes {} eles {} dofs {} resp {} all 1 last ""}
    set r(type) $type
    for {set i 0} {$i < [llength $args]} {incr i} {
        set a [lindex $args $i]
        switch -- $a {
            -file - -xml - -binary - -fileName - -fileAdd { set r(file) [lindex $args [incr i]] }
            -time - -load { set r(time) 1 }
            -dT { set r(dT) [lindex $args [incr i]] }
            -precision { set r(prec) [lindex $args [incr i]] }
            -closeOnWrite {}
            -rTolDt { incr i }
            -timeSeries { incr i [llength [::OS::ints $args [expr {$i + 1}]]] }
            -node - -nodes - -ele - -eles - -element - -iNode - -jNode - -dof - -dofs {
                set l [::OS::ints $args [expr {$i + 1}]]; incr i [llength $l]
                switch -- $a {
                    -node - -nodes - -iNode { lappend r(nodes) {*}$l; set r(all) 0 }
                    -ele - -eles - -element { lappend r(eles) {*}$l; set r(all) 0 }
                    -jNode {}
                    default { lappend r(dofs) {*}$l }
                }
            }
            -nodeRange - -eleRange {
                set l {}
                for {set k [lindex $args $i+1]} {$k <= [lindex $args $i+2]} {incr k} { lappend l $k }
                incr i 2; set r(all) 0
                if {$a eq "-nodeRange"} { lappend r(nodes) {*}$l } else { lappend r(eles) {*}$l }
            }
            -region {
                set g [lindex $args [incr i]]; set r(all) 0
                if {[info exists ::OS::regNodes($g)]} { lappend r(nodes) {*}$::OS::regNodes($g); lappend r(eles) {*}$::OS::regEles($g) }
            }
            -perpDirn { incr i }
            default { set r(resp) [lrange $args $i end]; break }
        }
    }
    if {$r(file) eq ""} { return $id }
    set d [file dirname $r(file)]
    if {[catch {file mkdir $d; set r(ch) [open $r(file) w]} msg]} { ::OS::warn "recorder: $msg"; return $id }
    fconfigure $r(ch) -translation lf -buffering line
    foreach k [array names r] { set ::OS::rec($id,$k) $r($k) }
    lappend ::OS::recs $id
    return $id
}

proc ::OS::sorted {names} { lsort -integer $names }

# number of values an element gives for a response
proc ::OS::eleWidth {tag resp} {
    lassign $::OS::eleInfo($tag) secs dirs force
    set r0 [lindex $resp 0]
    if {$r0 eq "section"} {
        set k [lindex $resp 1]
        if {![string is integer -strict $k]} { return 0 }
        set s [lindex $secs [expr {$k - 1}]]
        if {$s eq "" || $k < 1} { return 0 }
        set w [expr {[info exists ::OS::secWidth($s)] ? $::OS::secWidth($s) : 0}]
        switch -- [lindex $resp 2] {
            force - forces - deformation - deformations { return $w }
            stiffness { return [expr {$w * $w}] }
            fiber { return [expr {[lindex $resp end] eq "stressStrain" ? 2 : 1}] }
            default { return 1 }
        }
    }
    if {$r0 eq "material"} { return [expr {[lindex $resp end] eq "stressStrain" ? 2 : 1}] }
    if {[llength $secs] > 0 || [string match *eam* $::OS::eleType($tag)]} {
        switch -- $r0 {
            force - forces - globalForce - globalForces - localForce - localForces { return $force }
            integrationPoints - integrationWeights { return [llength $secs] }
            default { return [expr {$force / 2}] }
        }
    }
    switch -- $r0 {
        deformation - deformations - basicDeformation - basicDeformations - basicForce - basicForces - stressStrain { return $dirs }
        deformationANDforces - deformationsANDforces { return [expr {2 * $dirs}] }
        default { return $force }
    }
}

proc ::OS::eigvec {tag dof mode} {
    # nonzero and plain: the mode's main dof (1, 2, 3 in turn) 1, the others 0.1
    expr {$dof == ($mode - 1) % 3 + 1 ? 1.0 : 0.1}
}

# the values of one row (without time); zero rows are made once
proc ::OS::values {id} {
    upvar #0 ::OS::rec R
    if {[info exists R($id,row)]} { return $R($id,row) }
    set resp $R($id,resp); set mode 0
    regexp {^eigen\s*(\d+)$} [join $resp " "] -> mode
    set v {}
    switch -- $R($id,type) {
        Node - EnvelopeNode {
            set nodes [expr {$R($id,all) ? [::OS::sorted [array names ::OS::nodeNdf]] : $R($id,nodes)}]
            foreach n $nodes {
                if {![info exists ::OS::nodeNdf($n)]} continue
                set dofs $R($id,dofs)
                if {$dofs eq ""} { for {set k 1} {$k <= $::OS::nodeNdf($n)} {incr k} { lappend dofs $k } }
                foreach d $dofs { lappend v [expr {$mode > 0 ? [::OS::fmt [::OS::eigvec $n $d $mode]] : 0}] }
            }
        }
        Drift { foreach n $R($id,nodes) { lappend v 0 } }
        default {
            set eles [expr {$R($id,all) ? [::OS::sorted [array names ::OS::eleInfo]] : $R($id,eles)}]
            foreach e $eles {
                if {![info exists ::OS::eleInfo($e)]} continue
                set w [::OS::eleWidth $e $resp]
                if {$R($id,dofs) ne "" && $w > 0} { set w [llength $R($id,dofs)] }
                for {set k 0} {$k < $w} {incr k} { lappend v 0 }
            }
        }
    }
    set R($id,row) [join $v " "]
}

proc ::OS::recordAll {} {
    upvar #0 ::OS::rec R
    foreach id $::OS::recs {
        if {[string match Envelope* $R($id,type)]} { ::OS::values $id; continue }
        if {$R($id,dT) > 0 && $R($id,last) ne "" && $::OS::time - $R($id,last) < $R($id,dT) - 1e-10} continue
        set row [::OS::values $id]
        set R($id,last) $::OS::time
        if {$R($id,time)} { set row [string trim "[format %.*g $R($id,prec) $::OS::time] $row"] }
        puts $R($id,ch) $row
    }
}

proc ::OS::closeRec {id} {
    upvar #0 ::OS::rec R
    if {[string match Envelope* $R($id,type)]} {
        # min, max, absmax rows, each value preceded by the time when -time is given
        set row [::OS::values $id]
        if {$R($id,time)} { set row [join [lmap x $row {list 0 $x}] " "] }
        foreach k {1 2 3} { puts $R($id,ch) $row }
    }
    ::close $R($id,ch)
    array unset R $id,*
    set i [lsearch -exact $::OS::recs $id]
    set ::OS::recs [lreplace $::OS::recs $i $i]
}

proc record {} { ::OS::recordAll; return "" }

proc remove {what args} {
    switch -- $what {
        recorders { foreach id $::OS::recs { ::OS::closeRec $id } }
    }
    return ""
}

# ---------------------------------------------------------------- analysis
proc integrator {type args} {
    set ::OS::dLambda 1.0
    if {$type eq "LoadControl" && [llength $args] > 0} { set ::OS::dLambda [lindex $args 0] }
    return ""
}

proc analysis {type args} { set ::OS::transient [string match *Transient $type]; return "" }

proc ::OS::traceFile {var def} { expr {[info exists ::$var] ? [set ::$var] : $def} }

proc ::OS::writeTrace {value} {
    # one write: a reader sees the file empty or whole
    foreach f [list [::OS::traceFile tracefnameCurr traceCurr.txt] traceCurrAuto.txt] {
        catch { set ch [open $f w]; puts -nonewline $ch "[::OS::fmt $value]\n"; ::close $ch }
    }
}

proc ::OS::readTotal {} {
    set ::OS::traceTot ""
    catch {
        set ch [open [::OS::traceFile tracefnameTot traceTot.txt] r]
        set ::OS::traceTot [lindex [gets $ch] 1]
        ::close $ch
    }
    if {![string is double -strict $::OS::traceTot]} { set ::OS::traceTot "" }
}

proc analyze {n args} {
    ::OS::readTotal
    set dt [expr {$::OS::transient && [llength $args] > 0 ? [lindex $args 0] : $::OS::dLambda}]
    for {set i 0} {$i < $n} {incr i} {
        set ::OS::time [expr {$::OS::time + $dt}]
        ::OS::recordAll
        if {$::OS::traceTot ne "" && ([clock milliseconds] - $::OS::traceLast > 100 || $i == $n - 1)} {
            # below the total until the run ends (see ::OS::finish)
            ::OS::writeTrace [expr {min($::OS::time, 0.99 * $::OS::traceTot)}]
            set ::OS::traceLast [clock milliseconds]
        }
    }
    return 0
}

proc loadConst {args} {
    if {[lindex $args 0] eq "-time"} { set ::OS::time [lindex $args 1] }
    return ""
}
proc getTime {} { return $::OS::time }

proc eigen {args} {
    # eigenvalue of mode i = (2 pi i)^2, so frequency i Hz and period 1/i s
    set n [lindex $args end]
    set l {}
    for {set i 1} {$i <= $n} {incr i} { lappend l [expr {pow(2.0 * acos(-1) * $i, 2)}] }
    return $l
}

proc wipe {} {
    foreach id $::OS::recs { ::OS::closeRec $id }
    foreach a {nodeNdf nodeXYZ eleType eleInfo secWidth integ regNodes regEles} { array unset ::OS::$a }
    set ::OS::time 0.0
    return ""
}

proc logFile {name args} {
    if {$::OS::log ne ""} { ::close $::OS::log }
    set ::OS::log [open $name [expr {"-append" in $args ? "a" : "w"}]]
    fconfigure $::OS::log -translation lf -buffering line
    puts $::OS::log "OpenSees stand-in (no analysis is computed): [info script]"
    return ""
}

# a command OpenSees has and this stand-in does not define is accepted and noted
rename unknown ::OS::_unknown
proc unknown {args} {
    if {[catch {uplevel 1 [list ::OS::_unknown {*}$args]} r opts]} {
        if {[string match "invalid command name*" $r]} { ::OS::warn "command ignored: [lindex $args 0]"; return "" }
        return -options $opts $r
    }
    return $r
}

# closes the recorders and sets the progress trace to its total
proc ::OS::finish {} {
    foreach id $::OS::recs { ::OS::closeRec $id }
    ::OS::readTotal
    if {$::OS::traceTot ne ""} { ::OS::writeTrace $::OS::traceTot }
    if {$::OS::log ne ""} { ::close $::OS::log; set ::OS::log "" }
}

rename exit ::OS::_exit
proc exit {{code 0}} {
    if {$code == 0} { ::OS::finish }
    ::OS::_exit $code
}

if {$argc < 1} { puts stderr "usage: openSees <input>.tcl"; ::OS::_exit 1 }
set ::OS::input [lindex $argv 0]
set argv [lrange $argv 1 end]
set argc [llength $argv]
if {[catch {uplevel #0 [list source $::OS::input]} msg]} {
    puts stderr $::errorInfo
    if {$::OS::log ne ""} { puts $::OS::log $::errorInfo; ::close $::OS::log }
    ::OS::_exit 1
}
exit 0
