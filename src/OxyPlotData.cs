using System.Collections.Generic;
using OxyPlot;

namespace DormeRex
{
    // Data behind the line plots of the output windows: the points of up to two lines and the axis titles.
    public class OxyPlotData : ViewModelBase
    {
        private IList<DataPoint> m_lstPoints;
        private IList<DataPoint> m_lstPoints2;
        private string m_strXTitle;
        private string m_strYTitle;

        public IList<DataPoint> Points
        {
            get { return m_lstPoints; }
            set { m_lstPoints = value; OnPropertyChanged("Points"); }
        }

        public IList<DataPoint> Points2
        {
            get { return m_lstPoints2; }
            set { m_lstPoints2 = value; OnPropertyChanged("Points2"); }
        }

        public string XTitle
        {
            get { return m_strXTitle; }
            set { m_strXTitle = value; OnPropertyChanged("XTitle"); }
        }

        public string YTitle
        {
            get { return m_strYTitle; }
            set { m_strYTitle = value; OnPropertyChanged("YTitle"); }
        }
    }
}
