using Xunit;

namespace DormeRex.Tests
{
    public class FiniteElementMeshTests
    {
        // A three-span bridge, two bents of two columns each: the counts follow from the spans, bents and columns.
        [Fact]
        public void CreateFiniteElementMeshBuildsTheNodesAndElementsOfASmallBridge()
        {
            // Three spans give two bents. Two columns each give four columns and one bentcap
            // segment per bent.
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
            // Each column has two nodes more than its above-grade elements.
            Assert.Equal(4 * (doc.m_intNumColumnElesAboveGrade + 2), doc.m_intNumMultiSpanColumnNodes);
        }

        // piles under the bents, the middle one of three on no shaft: the bent after it links its pile cap to its own column's base
        [Fact]
        public void PilecapOfTheBentAfterABentWithoutShaftIsLinkedToItsOwnColumnBase()
        {
            // Four spans give three bents, all on piles (foundation type 1).
            var doc = new DormeRexDoc { m_intNumberOfSpans = 4, m_intNumberOfColumns = 1, m_intFoundationType = 1 };
            doc.m_intMultiSpanNoShaftFoundation[2] = 1;

            // With one column per bent, rows 0 to 3 of the link array belong to the first bent and
            // rows 4 to 7 to the third.
            Assert.True(new FiniteElementMesh { msbDoc = doc }.CreateFiniteElementMesh());

            // four links a column; the middle bent has none
            for (int k = 4; k < 8; k++)
                Assert.Equal(doc.m_intMultiSpanBaseNodes[2] - 1, doc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[k, 1]);
        }

        // the deck's gravity mass placed at the left end (location 1) goes to the left abutment; with one spring the abutment is its one node
        [Fact]
        public void DeckMassAtTheLeftEndOfAOneSpringAbutmentIsOnTheAbutmentNode()
        {
            // Two spans, one column and one spring per abutment. Location 1 is the deck's left
            // end.
            var doc = new DormeRexDoc { m_intNumberOfSpans = 2, m_intNumberOfColumns = 1, m_intNumMultiSpanSprings = 1, m_intGravityNodalMassLocation = 1 };

            Assert.True(new FiniteElementMesh { msbDoc = doc }.CreateFiniteElementMesh());

            Assert.Equal(doc.m_intMultiSpanLeftAbutNodeNo, doc.m_intDeckGravityNodalMassNode);
        }
    }
}
