/*
 * Holds the main window's bound state: the number-of-modes text and the modified and file-name
 * flags. Each setter stores its value and then raises PropertyChanged with the property's name, so
 * bound controls refresh.
 */
using System;
using System.ComponentModel;

namespace DormeRex
{
    // Data behind the main window (its DataContext): number of modes, and whether the model is modified and has a file name.
    public class MainWindowData : INotifyPropertyChanged
    {
        private string m_strNumModes;
        private bool m_blIsModified;
        private bool m_blIsGoodFileName;

        public event PropertyChangedEventHandler PropertyChanged;

        public MainWindowData()
        {

        }

        public string NumModes
        {
            get { return m_strNumModes; }
            set { m_strNumModes = value; OnPropertyChanged("NumModes"); }
        }

        public bool IsModified
        {
            get { return m_blIsModified; }
            set { m_blIsModified = value; OnPropertyChanged("IsModified"); }
        }

        public bool IsGoodFileName
        {
            get { return m_blIsGoodFileName; }
            set { m_blIsGoodFileName = value; OnPropertyChanged("IsGoodFileName"); }
        }

        /// <summary>
        /// Valid is true once NumModes holds any value, even an empty string. It raises no change
        /// notice of its own, so bindings on Valid do not refresh when NumModes changes.
        /// </summary>
        public bool Valid
        {
            get { return (m_strNumModes != null); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
