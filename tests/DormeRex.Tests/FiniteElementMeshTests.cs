using Xunit;

namespace DormeRex.Tests
{
    public class FiniteElementMeshTests
    {
        // A three-span bridge, two bents of two columns each: the counts follow from the spans, bents and columns.
        [Fact]
        public void CreateFiniteElementMeshBuildsTheNodesAndElementsOfASmallBridge()
        {
            var doc = new DormeRexDoc();
            doc.m_intNumberOfSpans = 3;
            doc.m_intUniformColumnLayout = 0;
            doc.m_intNumberOfColumns = 2;
            var mesh = new FiniteElementMesh { msbDoc = doc };

            Assert.True(mesh.CreateFiniteElementMesh());

            Assert.Equal(2, doc.m_lstBentMeshData.Count);
            Assert.Equal(4, doc.m_intTotalNumberOfColumns);
            Assert.Equal(2, doc.m_intTotalNumberOfBentcapSegments);
            Assert.Equal(4 * doc.m_intNumColumnElesAboveGrade, doc.m_intNumMultiSpanColumnElements);
            Assert.Equal(3 * doc.m_intNumOfDeckBeamElements, doc.m_intNumMultiSpanDeckElements);
            Assert.Equal(4 * (doc.m_intNumColumnElesAboveGrade + 2), doc.m_intNumMultiSpanColumnNodes);
        }
    }
}
