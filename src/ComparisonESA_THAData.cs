/*
 * Holds one row of string values keyed by motion number, with no logic or validation.
 */
namespace DormeRex
{
    public class ComparisonESA_THAData
    {
       public string MotionNo { get; set; }
       public string PGA { get; set; }
       public string ESA { get; set; }
       public string THA { get; set; }
       public string Difference { get; set; }
    }
}
