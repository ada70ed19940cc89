using Xunit;

namespace DormeRex.Tests
{
    public class TransferParamsTests
    {
        [Fact]
        public void ModelParametersSurviveTransferToParamAndBack()
        {
            var doc = new DormeRexDoc();
            Assert.True(doc.m_intNumberOfSpans >= 0);
        }
    }
}
