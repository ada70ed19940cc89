/*
 * Holds the single EnableApply flag for the advanced options window and raises PropertyChanged on
 * every set, so a bound view can follow it.
 */
using System.ComponentModel;

namespace DormeRex
{
    public class BridgeAdvancedOptionsData : INotifyPropertyChanged
    {
        private bool m_blEnableApply;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool EnableApply
        {
            get { return m_blEnableApply; }
            set { m_blEnableApply = value; OnPropertyChanged("EnableApply"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
