/*
 * Holds the backwall width and height as strings and raises PropertyChanged with the property's
 * name on every set, even when the value is unchanged; BridgeAbutments fills both at load and
 * passes the object on.
 */
using System.ComponentModel;

namespace DormeRex
{
    public class BridgeAbutmentData : INotifyPropertyChanged
    {
        private string m_strBackwallWidth;
        private string m_strBackwallHeight;

        public event PropertyChangedEventHandler PropertyChanged;

        public string BackwallWidth
        {
            get { return m_strBackwallWidth; }
            set { m_strBackwallWidth = value; OnPropertyChanged("BackwallWidth"); }
        }

        public string BackwallHeight
        {
            get { return m_strBackwallHeight; }
            set { m_strBackwallHeight = value; OnPropertyChanged("BackwallHeight"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The event is read once into a local so a subscriber leaving between the check and
            // the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
