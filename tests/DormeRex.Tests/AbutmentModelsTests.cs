using System;
using System.IO;
using Xunit;

namespace DormeRex.Tests
{
    /// <summary>
    /// Reads AbutmentModel.tcl by a bare name, so the writer must put it in the current folder.
    /// </summary>
    public class AbutmentModelsTests : InTemporaryFolder
    {
        // AbutmentModel.tcl carries the chosen model's own parameters: the SHFD model the user's Fult, K50 and ymax.
        [Fact]
        public void WritesTheAbutmentModelFileOfTheChosenModelType()
        {
            var doc = new DormeRexDoc { m_intUnit = 0, m_intSHFDModelType = 2, m_dbUserFult = 321.5, m_dbUserK50 = 4567.25, m_dbUserymax = 0.0375 };
            new AbutmentModels { msbDoc = doc }.CreateAbutmentModelFilewithBearing(7);

            string tcl = File.ReadAllText("AbutmentModel.tcl");
            Assert.Contains("set Fult [expr 321.5*$Rsita]", tcl);
            Assert.Contains("set K50 [expr 4567.25*$Rsita]", tcl);
            Assert.Contains("set ymax [expr 0.0375]", tcl);
            // Rsita scales Fult and K50 by skew. A skew of 0 gives 1, and 45 gives exp(-1), about
            // 0.368.
            Assert.Contains("set Rsita [expr exp(-$AbutInfo($name-skew)/45.0)]", tcl);
            Assert.Contains("uniaxialMaterial MultiLinear", tcl);
            // a command goes on to the next line by a backslash that ends its line, never by a "\n" escape inside it
            Assert.DoesNotContain("\\n", tcl);
        }

        // US units convert the SHFD parameters to kN and m in the file.
        [Fact]
        public void ConvertsTheSHFDParametersOfUSUnits()
        {
            var doc = new DormeRexDoc { m_intUnit = 1, m_intSHFDModelType = 2, m_dbUserFult = 10, m_dbUserK50 = 20, m_dbUserymax = 3 };
            new AbutmentModels { msbDoc = doc }.CreateAbutmentModelFilewithBearing(7);

            string tcl = File.ReadAllText("AbutmentModel.tcl");
            // US input stays as typed, and the file multiplies it by the factor, so Fult 10 is
            // written as 10*14.5939.
            Assert.Contains("set Fult [expr 10*14.5939*$Rsita]", tcl);
            Assert.Contains("set ymax [expr 3*$in_m]", tcl);
        }
    }
}
