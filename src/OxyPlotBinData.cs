using OxyPlot;

namespace DormeRex
{
    // Data behind the bin (bar line) plots of BridgeEDP and EquivalentStaticAnalysis: the plot model the window fills.
    public class OxyPlotBinData : ViewModelBase
    {
        private PlotModel m_plotModel;

        public PlotModel MyPlotModel
        {
            get { return m_plotModel; }
            set { m_plotModel = value; OnPropertyChanged("MyPlotModel"); }
        }
    }
}
