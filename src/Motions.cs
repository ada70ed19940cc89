/*
 * Describes one row of the input motion list. Selected and RecordNo notify bound controls through
 * ViewModelBase when they are set. The other columns are plain strings that raise no notice, so
 * changing them after binding leaves the view as it was.
 */
namespace DormeRex
{
    // A row of the input motion list of GroundInputMotions (GroundInputMotionsData.motionsData).
    public class Motions : ViewModelBase
    {
        private bool m_blSelected;
        private string m_strRecordNo;

        public bool Selected
        {
            get { return m_blSelected; }
            set { m_blSelected = value; OnPropertyChanged("Selected"); }
        }

        public string RecordNo
        {
            get { return m_strRecordNo; }
            set { m_strRecordNo = value; OnPropertyChanged("RecordNo"); }
        }

        public string BinName { get; set; }
        public string EarthquakeName { get; set; }
        public string MotionName { get; set; }
        public string NumberOfPoints { get; set; }
        public string TimeStep { get; set; }
        public string Duration { get; set; }
    }
}
