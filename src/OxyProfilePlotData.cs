namespace DormeRex
{
    // Data behind the response profile windows: the profile line plus the plot of several profiles over time.
    public class OxyProfilePlotData : OxyPlotData
    {
        public OxyHistoryProfileLinePlotDynamicModelData oxyLinePlotDynamicModelData { get; set; }
    }
}
