using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DormeRex
{
    public class GroundInputMotionsData : INotifyPropertyChanged
    {
        private string m_strScaleFactorX;
        private string m_strScaleFactorY;
        private string m_strScaleFactorZ;
        private string m_strFreeVibrationDuration;
        private string m_strStartTime;
        private string m_strEndTime;
        private string m_strTimeStep;
        private string m_strOutputInterval;
        private ObservableCollection<Motions> m_lstMotionsData;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ScaleFactorX
        {
            get { return m_strScaleFactorX; }
            set { m_strScaleFactorX = value; OnPropertyChanged("ScaleFactorX"); }
        }

        public string ScaleFactorY
        {
            get { return m_strScaleFactorY; }
            set { m_strScaleFactorY = value; OnPropertyChanged("ScaleFactorY"); }
        }

        public string ScaleFactorZ
        {
            get { return m_strScaleFactorZ; }
            set { m_strScaleFactorZ = value; OnPropertyChanged("ScaleFactorZ"); }
        }

        public string FreeVibrationDuration
        {
            get { return m_strFreeVibrationDuration; }
            set { m_strFreeVibrationDuration = value; OnPropertyChanged("FreeVibrationDuration"); }
        }

        public string StartTime
        {
            get { return m_strStartTime; }
            set { m_strStartTime = value; OnPropertyChanged("StartTime"); }
        }

        public string EndTime
        {
            get { return m_strEndTime; }
            set { m_strEndTime = value; OnPropertyChanged("EndTime"); }
        }

        public string TimeStep
        {
            get { return m_strTimeStep; }
            set { m_strTimeStep = value; OnPropertyChanged("TimeStep"); }
        }

        public string OutputInterval
        {
            get { return m_strOutputInterval; }
            set { m_strOutputInterval = value; OnPropertyChanged("OutputInterval"); }
        }

        public ObservableCollection<Motions> motionsData
        {
            get { return m_lstMotionsData; }
            set { m_lstMotionsData = value; OnPropertyChanged("motionsData"); }
        }

        public bool Valid
        {
            get
            {
                double d;
                return double.TryParse(m_strScaleFactorX, out d)
                    && double.TryParse(m_strScaleFactorY, out d)
                    && double.TryParse(m_strScaleFactorZ, out d)
                    && double.TryParse(m_strFreeVibrationDuration, out d) && d >= 0
                    && double.TryParse(m_strStartTime, out d) && d >= 0
                    && double.TryParse(m_strEndTime, out d) && d > 0
                    && double.TryParse(m_strTimeStep, out d) && d > 0
                    && double.TryParse(m_strOutputInterval, out d) && d > 0;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
