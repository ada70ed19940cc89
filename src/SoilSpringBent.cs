using System.Collections.ObjectModel;

namespace DormeRex
{
    // The soil springs of one bent or abutment (SoilSprings, CheckDisplacementTimeHistoryInput): one item per depth.
    public class SoilSpringBent
    {
        public ObservableCollection<SoilSpringDepth> soilSpringDepths = new ObservableCollection<SoilSpringDepth>();
    }

    // A soil spring depth with its multilinear displacement-force data (lateral and vertical).
    public class SoilSpringDepth
    {
        public double Depth { get; set; }
        public string DispForce { get; set; }
        public string VerticalDispForce { get; set; }
    }
}
