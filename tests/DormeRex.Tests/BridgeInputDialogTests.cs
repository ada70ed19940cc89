using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace DormeRex.Tests
{
    // The bridge-input dialogs' data rules and the DormeRexDoc computations they call, run without the windows.
    public class BridgeInputDialogTests
    {
        // BridgeColumnProperties renames sections through UpdateColumnSectionNames; BridgeConfigurations then marks the used ones.
        [Fact]
        public void RenamedColumnSectionStaysInUseByItsColumns()
        {
            var doc = new DormeRexDoc();
            doc.m_lstSections = new List<SECTION> { new SECTION { m_strName = "A" }, new SECTION { m_strName = "B" }, new SECTION { m_strName = "C" } };
            var bent = new BENTSECTIONS();
            bent.lstColumnSections.Add(new COLUMNSECTIONS { ColumnSection = "A", ShaftSection = "C" });
            doc.m_lstBentSections = new List<BENTSECTIONS> { bent };
            doc.m_strUniformColumnSectionName = "A";
            doc.m_strUniformShaftSectionName = doc.m_strLeftAbutmentShaftSectionName = doc.m_strRightAbutmentShaftSectionName = "";
            doc.m_strLeftAbutmentStemwallSectionName = doc.m_strRightAbutmentStemwallSectionName = "";

            // The assertions follow the rename into the bent's column and the uniform column name.
            // The list entry itself is renamed on the next line, so the using check can match
            // "A2".
            doc.UpdateColumnSectionNames(new List<NAME> { new NAME { OldName = "A", NewName = "A2" } });
            doc.m_lstSections[0].m_strName = "A2";
            // B starts out marked used. The expected false below shows that
            // ColumnSectionUsingCheck clears flags as well as setting them.
            doc.m_lstSections[1].m_blBeingUsed = true;
            doc.ColumnSectionUsingCheck();

            Assert.Equal("A2", doc.m_strUniformColumnSectionName);
            Assert.Equal("A2", bent.lstColumnSections[0].ColumnSection);
            // A2 is used as the column section, B by nothing, and C as the bent's shaft section.
            Assert.Equal(new[] { true, false, true }, doc.m_lstSections.ConvertAll(s => s.m_blBeingUsed).ToArray());
        }

        // Section properties: a circular column's diameter is given in inches in US units (properties in ft); a rectangle's in m in SI.
        [Fact]
        public void ColumnSectionPropertiesFollowTheCrossSectionType()
        {
            // US units: 12 in is 1 ft, so A = pi/4, Iy = pi d^4 / 64 = pi/64 and Jx = pi/32, all
            // in ft.
            var doc = new DormeRexDoc { m_intUnit = 1, m_intColumnCrossSectionType = 0, m_dbColumnDiameter = 12 };
            doc.RecalcuateSectionProperties();
            Assert.Equal(Math.PI / 4, doc.m_dbColumnA, 7);
            Assert.Equal(Math.PI / 64, doc.m_dbColumnIy, 7);
            Assert.Equal(Math.PI / 32, doc.m_dbColumnJx, 7);

            // SI rectangle, 2 m by 1 m: Iy = 1 * 2^3 / 12 = 8/12 and Iz = 2 * 1^3 / 12 = 2/12.
            doc = new DormeRexDoc { m_intUnit = 0, m_intColumnCrossSectionType = 3, m_dbRecColumnLongitudinalWidth = 2, m_dbRecColumnTransverseWidth = 1 };
            doc.RecalcuateSectionProperties();
            Assert.Equal(2.0, doc.m_dbColumnA, 7);
            Assert.Equal(8.0 / 12, doc.m_dbColumnIy, 7);
            Assert.Equal(2.0 / 12, doc.m_dbColumnIz, 7);
            // Rectangle torsion constant a b^3 (1/3 - 0.21 (b/a)(1 - b^4 / (12 a^4))) with a = 2
            // and b = 1, where 12 * 2^4 = 192.
            Assert.Equal(2 * (1.0 / 3 - 0.21 * 0.5 * (1 - 1.0 / 192)), doc.m_dbColumnJx, 7);
        }

        // SHFD abutment model: Fult = beta H^2.5 / (1 + xee H), K50 = psi H + mu, ymax = kappa H in kip and ft, then converted to the user's units.
        [Fact]
        public void SHFDModelIsComputedInKipFeetAndConverted()
        {
            double fult = 0, k50 = 0, ymax = 0;
            var doc = new DormeRexDoc { m_intUnit = 1 };
            // H = 4 ft gives Fult = 2 * 4^2.5 / (1 + 0.25 * 4) = 32 and K50 = 3 * 4 + 1 = 13. ymax
            // = 0.01 * 4 = 0.04 ft, which comes back as 0.48 in.
            doc.CalculateSHFDModel(4, 2, 0.25, 3, 1, 0.01, ref fult, ref k50, ref ymax);
            Assert.Equal(2 * 32 / 2.0, fult, 9);
            Assert.Equal(13, k50, 9);
            Assert.Equal(0.48, ymax, 9);

            doc.m_intUnit = 0;
            // The same wall with H given in m (4 ft). Fult is expected as 32 kip/ft times
            // 14.593904 kN/m per kip/ft, and ymax as 0.04 ft in m. K50 is not checked here.
            doc.CalculateSHFDModel(4 * 0.3048, 2, 0.25, 3, 1, 0.01, ref fult, ref k50, ref ymax);
            Assert.Equal(32 * 14.593904, fult, 6);
            Assert.Equal(0.04 * 0.3048, ymax, 9);
        }

        // EmbankmentLateralStiffness: SDC abutment stiffness and capacity scale with the backwall (longitudinal) or wingwall (transverse) and h / 5.5 ft.
        [Fact]
        public void SDCAbutmentStiffnessUsesFiveAndAHalfFeet()
        {
            double kl = 0, pl = 0, kt = 0, pt = 0;
            var doc = new DormeRexDoc();
            // 1.6764 m is 5.5 ft, so the h / 5.5 ft factor is 1 with SI input as well.
            doc.CalculateSDCAbutmentStiffness(0, 1.6764, 1.6764, 2, 3, 4, 0.5, ref kl, ref pl, ref kt, ref pt);
            Assert.Equal(new[] { 6.0, 18.0, 6.0, 18.0 }, new[] { Math.Round(kl, 9), Math.Round(pl, 9), Math.Round(kt, 9), Math.Round(pt, 9) });

            doc.CalculateSDCAbutmentStiffness(1, 5.5, 1, 2, 11, 4, 1, ref kl, ref pl, ref kt, ref pt);
            Assert.Equal(new[] { 22.0, 44.0, 44.0, 88.0 }, new[] { Math.Round(kl, 9), Math.Round(pl, 9), Math.Round(kt, 9), Math.Round(pt, 9) });
        }

        // BoxGirder: a single cell without fillets, overhang or web offset is a rectangular tube; more than 18 interior webs are refused.
        [Fact]
        public void BoxGirderSectionOfASingleCell()
        {
            var data = new BoxGirderData { m_intUnit = 0, m_dbDeckRho = 25 };
            data.ExteriorWebOffset = data.OverhangWidth = data.OutsideThickness = data.InsideThickness = "0";
            data.TopFilletWidth = data.TopFilletDepth = data.BottomFilletWidth = data.BottomFilletDepth = "0";
            data.TopSlabThickness = data.BottomSlabThickness = "0.2";
            data.InteriorWebThickness = "0.3";
            data.ExteriorWebThickness = "0.5";
            data.NumberOfInteriorWebs = "0";
            data.BoxDepth = "2";
            data.BoxWidth = "10";

            // Area = 2 * 10 * 0.2 + 2 * 0.5 * (2 - 0.4) = 5.6. I = 10 * 2^3 / 12 - 9 * 1.6^3 / 12
            // = 3.5947, the outer box less the 9 by 1.6 void. Weight = 5.6 * 25 = 140.
            Assert.Equal("5.6", data.CrossSectionArea);
            Assert.Equal("3.5947", data.HoriMomentOfInertia);
            Assert.Equal("140", data.WeightPerUnitLength);
            Assert.True(data.Valid);

            data.NumberOfInteriorWebs = "19";
            Assert.False(data.Valid);
        }

        // Column Cross Sections' OK: a section given a larger diameter and f'c gets at once the area and confined concrete
        // that reopening the model gives (TransferParams recomputes them after reading).
        [Fact]
        public void ColumnSectionsOKRecomputesSectionAndConcrete()
        {
            var doc = new DormeRexDoc();
            // The edits go to a copy placed in the window's list. The doc's section is read only
            // after StoreSections has run.
            SECTION section = doc.m_lstSections[1].Copy();
            // Values from before the edits, for the ratio and inequality checked at the end.
            double area = section.m_dbColumnA, core = section.m_dbCoreConcreteCompressiveStrength;
            section.m_dbColumnDiameter *= 1.5;
            section.m_dbConcreteUnconfinedStrength *= 1.25;
            // GetUninitializedObject runs no constructor, so no window is built and every field
            // starts null or zero. The fields needed are set by hand.
            var window = (BridgeColumnProperties)RuntimeHelpers.GetUninitializedObject(typeof(BridgeColumnProperties));
            window.msbDoc = doc;
            window.m_lstSections = new List<SECTION> { doc.m_lstSections[0], section, doc.m_lstSections[2] };
            // No renames to pass on. With the constructor skipped, this field would otherwise be
            // null.
            typeof(BridgeColumnProperties).GetField("lstNames", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, new List<NAME>());
            typeof(BridgeColumnProperties).GetMethod("StoreSections", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);

            // Saving to m_strParam and reading it into a fresh doc gives the values a reopened
            // model has. The stored section must already equal them.
            new TransferParams { msbDoc = doc }.TransferToParam();
            var reopened = new DormeRexDoc();
            Array.Copy(doc.m_strParam, reopened.m_strParam, doc.m_strParam.Length);
            new TransferParams { msbDoc = reopened }.TransferFromParam();
            Assert.Equal(reopened.m_lstSections[1].m_dbColumnA, doc.m_lstSections[1].m_dbColumnA);
            Assert.Equal(reopened.m_lstSections[1].m_dbCoreConcreteCompressiveStrength, doc.m_lstSections[1].m_dbCoreConcreteCompressiveStrength);
            // 1.5 times the diameter gives 1.5^2 = 2.25 times the area.
            Assert.Equal(2.25, doc.m_lstSections[1].m_dbColumnA / area, 5);
            Assert.NotEqual(core, doc.m_lstSections[1].m_dbCoreConcreteCompressiveStrength);
        }

        // Mesh Parameters' element types written as ESA.cs writes a bent: column type 0 force-based with plastic hinges
        // (HingeRadau at the column's ends, its end points 1 and 6 recorded), 1 force-based (Lobatto), 2 displacement-based;
        // piles by the pile element type (0 force-based, 1 displacement-based).
        [Fact]
        public void ColumnAndPileElementTypesAreWrittenAsChosen()
        {
            // CreateOpenSeesInputFiles writes Push.tcl to the current directory, which is
            // process-wide. It is pointed at a temporary folder here and restored in finally.
            string previous = Directory.GetCurrentDirectory(), folder = Directory.CreateTempSubdirectory("eletype").FullName;
            Directory.SetCurrentDirectory(folder);
            try
            {
                // One column over two spans gives a single bent. With three elements above grade,
                // the first three element lines are the column's.
                var doc = new DormeRexDoc { m_intNumberOfSpans = 2, m_intNumberOfColumns = 1, m_intNumColumnElesAboveGrade = 3 };
                Assert.True(new FiniteElementMesh { msbDoc = doc }.CreateFiniteElementMesh());
                var engine = new AnalysisEngine { msbDoc = doc, abutmentModels = new AbutmentModels { msbDoc = doc } };
                // Each tuple is (column type, pile type, text in column elements, text in pile
                // elements). The HingeRadau case comes last, so the file checked and run after the
                // loop is of that type.
                foreach (var (column, pile, columnElement, pileElement) in new[] { (1, 1, "Lobatto", "dispBeamColumn"),
                    (2, 0, "dispBeamColumn", "Lobatto"), (0, 1, "HingeRadau", "dispBeamColumn") })
                {
                    doc.m_intNonlinearColumnElementType = column;
                    doc.m_intPileElementType = pile;
                    Assert.True(engine.CreateOpenSeesInputFiles(doc.QuickCheckLongitudinalPushoverFlag, "Push"));
                    string[] elements = File.ReadAllLines("Push.tcl").Where(l => l.StartsWith("element forceBeamColumn") || l.StartsWith("element dispBeamColumn")).ToArray();
                    Assert.All(elements.Take(3), l => Assert.Contains(columnElement, l));
                    Assert.All(elements.Skip(3), l => Assert.Contains(pileElement, l));
                    // Assert.All passes on an empty sequence, so this makes sure pile elements
                    // were written.
                    Assert.True(elements.Length > 3);
                }
                Assert.Contains("\"HingeRadau  $Sec1Tag3D [lindex $phL 0] $Sec1Tag3D 0 $sec1TagInterior\"", File.ReadAllText("Push.tcl"));
                // Runs OpenSees from the test output folder on the last Push.tcl. Its recorder
                // file must then end in a row holding more than one value.
                using (var solver = Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "openSees.exe"), "Push.tcl") { UseShellExecute = false }))
                    solver.WaitForExit();
                // Last throws if the recorder wrote no rows.
                Assert.True(RecorderOutput.ReadRows("Push.cfor2").Last().Length > 1);
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(folder, true);
            }
        }

        // Mesh parameters: an unparsable mesh count is refused and the old count kept.
        [Fact]
        public void MeshParametersRefuseAnUnparsableCount()
        {
            // A new MeshParameterData holds 5 elements per column.
            var mesh = new MeshParameterData();
            mesh.NumElesPerColumn = "x";
            Assert.False(mesh.Valid);
            Assert.Equal("5", mesh.NumElesPerColumn);
        }
    }
}
