using System.ComponentModel;

namespace DormeRex
{
    /// <summary>
    /// Holds the number of spans and the span length as strings plus an EnableApply flag, raising
    /// PropertyChanged with the property's name on every set.
    /// </summary>
    public class BridgeSpanData : INotifyPropertyChanged
    {
        private string m_strNumberOfSpans;
        private string m_strSpanLength;
        private bool m_blEnableApply;

        public event PropertyChangedEventHandler PropertyChanged;

        public string NumberOfSpans
        {
            get { return m_strNumberOfSpans; }
            set { m_strNumberOfSpans = value; OnPropertyChanged("NumberOfSpans"); }
        }

        public string SpanLength
        {
            get { return m_strSpanLength; }
            set { m_strSpanLength = value; OnPropertyChanged("SpanLength"); }
        }

        public bool EnableApply
        {
            get { return m_blEnableApply; }
            set { m_blEnableApply = value; OnPropertyChanged("EnableApply"); }
        }

        public bool Valid
        {
            // Both strings must be non-null; text such as 0 or an empty string still passes, since
            // nothing is parsed.
            get { return ((m_strNumberOfSpans != null) && (m_strSpanLength != null)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
