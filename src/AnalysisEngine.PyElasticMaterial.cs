/*
 * Writes the -strain and -stress lists of an OpenSees Tcl material command, mirroring the given
 * curve points through the origin so both directions are covered.
 */
using HelixToolkit.Wpf;
using Microsoft.Win32;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    public partial class AnalysisEngine
    {
        //========================================
        //Write opensees tcl file
        public bool WritePYElasticMat(StreamWriter fp, int intNumPoints, double[] dbNumbers, double tinyDbNum, String strUnit_in, String strUnit_kip)
        {
            fp.Write(" -strain {");
            // dbNumbers holds interleaved strain, stress pairs; indices n-1 down to 1 give negated
            // strains, skipping point 0.
            for (int intpy = intNumPoints - 1; intpy > 0; intpy--)
            {
                // Each value becomes a Tcl expr with the unit string appended right after the
                // number.
                fp.Write(" [expr {0:g}{1}]", -dbNumbers[intpy * 2], strUnit_in);
            }
            // For n=3 the list reads -x2 -x1 0.0 x0 x1 x2.
            fp.Write(" 0.0");

            for (int intpy = 0; intpy < intNumPoints; intpy++)
            {
                fp.Write(" [expr {0:g}{1}]", dbNumbers[intpy * 2], strUnit_in);
            }

            fp.Write(" }");
            fp.Write(" -stress {");
            // Stress uses the same ordering, so each entry stays paired with its strain.
            for (int intpy = intNumPoints - 1; intpy > 0; intpy--)
            {
                fp.Write(" [expr {0:g}{1}]", -dbNumbers[intpy * 2 + 1], strUnit_kip); //stress in opensees tcl file
            }
            fp.Write(" 0.0");

            for (int intpy = 0; intpy < intNumPoints; intpy++)
            {

                fp.Write(" [expr {0:g}{1}]", dbNumbers[intpy * 2 + 1], strUnit_kip);
            }
            fp.Write(" }");
            // Always returns true.
            return true;
        }
    }
}
