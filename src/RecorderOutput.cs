using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DormeRex
{
    // Reads the files that the solver's recorders write: one line per recorded step, numbers separated by blanks.
    public static class RecorderOutput
    {
        /// <summary>
        /// A missing file gives an empty array, not an exception. Each row keeps the token count of
        /// its own line, so rows may differ in length, and blank lines add no row.
        /// </summary>
        public static double[][] ReadRows(string strFile)
        {
            List<double[]> rows = new List<double[]>();
            if (!File.Exists(strFile))
                return rows.ToArray();
            foreach (string line in File.ReadAllLines(strFile))
            {
                string[] tokens = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 0)
                    continue;
                double[] row = new double[tokens.Length];
                // A token that does not parse leaves 0 in its place. The invariant culture keeps
                // the decimal point fixed whatever the user's locale.
                for (int i = 0; i < tokens.Length; i++)
                    double.TryParse(tokens[i], NumberStyles.Float, CultureInfo.InvariantCulture, out row[i]);
                rows.Add(row);
            }
            return rows.ToArray();
        }

        // periods (s) from the natural frequencies (Hz) of the .frq file
        public static double[] FrequenciesToPeriods(double[] frequencies)
        {
            double[] periods = new double[frequencies.Length];
            // A frequency of zero or less gives period 0 instead of dividing by zero. For example,
            // 2 Hz gives 0.5 s.
            for (int i = 0; i < frequencies.Length; i++)
                periods[i] = frequencies[i] > 0.0 ? 1.0 / frequencies[i] : 0.0;
            return periods;
        }

        // section force against section deformation of one section over the output steps 1..numSteps-1,
        // interleaved (deformation, force); component 0/1/2 of a section's triple
        public static double[] SectionCurve(double[,] force, double[,] deformation, int sectionIndex, int component, int numSteps)
        {
            // Step 0 is skipped and n is clipped to the shorter array, so n = 5 yields 8 values.
            // Component 1 of section 2 reads column 2 * 3 + 1 = 7.
            int n = Math.Min(numSteps, Math.Min(force.GetLength(0), deformation.GetLength(0)));
            double[] curve = new double[Math.Max(n - 1, 0) * 2];
            for (int i = 1; i < n; i++)
            {
                curve[(i - 1) * 2] = deformation[i, sectionIndex * 3 + component];
                curve[(i - 1) * 2 + 1] = force[i, sectionIndex * 3 + component];
            }
            return curve;
        }
    }
}
