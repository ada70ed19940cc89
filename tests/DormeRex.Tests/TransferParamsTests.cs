using System;
using Xunit;

namespace DormeRex.Tests
{
    public class TransferParamsTests
    {
        private static DormeRexDoc ReadBack(string[] written)
        {
            var doc = new DormeRexDoc();
            // It copies into the document's own m_strParam, so the written array must not be
            // longer.
            Array.Copy(written, doc.m_strParam, written.Length);
            new TransferParams { msbDoc = doc }.TransferFromParam();
            return doc;
        }

        private static string[] Write(DormeRexDoc doc)
        {
            new TransferParams { msbDoc = doc }.TransferToParam();
            // A copy, so later transfers into the document leave this snapshot unchanged.
            return (string[])doc.m_strParam.Clone();
        }

        // The .msb model file holds the m_strParam strings that TransferToParam fills and TransferFromParam reads back.
        [Fact]
        public void ModelParametersSurviveTransferToParamAndBack()
        {
            var source = new DormeRexDoc();
            source.m_intUnit = 1;
            source.m_intNumberOfSpans = 4;
            source.m_intEqualSpanLengths = 1;
            // Only one length is set. The array comparison below covers every index.
            source.m_dbMultiSpanLengths[2] = 123.5;
            source.m_intNumberOfColumns = 3;

            var target = ReadBack(Write(source));
            Assert.Equal(1, target.m_intUnit);
            Assert.Equal(4, target.m_intNumberOfSpans);
            Assert.Equal(source.m_dbMultiSpanLengths, target.m_dbMultiSpanLengths);
            Assert.Equal(3, target.m_intNumberOfColumns);

            // Every parameter of the model as it was before its first save survives (a section's area, which reading derives
            // from its diameter, derived first as reading does).
            for (int j = 0; j < source.m_lstSections.Count; j++)
                source.CalculateSectionListSectionProperties(j);
            string[] once = Write(source);
            // Write, read back, write again. Every string must come out the same.
            string[] twice = Write(ReadBack(once));
            for (int i = 0; i < once.Length; i++)
                Assert.True(once[i] == twice[i], $"parameter {i}: wrote '{once[i]}', read back '{twice[i]}'");
        }
    }
}
