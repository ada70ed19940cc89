/*
 * Adds one public field to this part of the partial mesh class.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;

namespace DormeRex
{
    public partial class FiniteElementMesh
    {
        /// <summary>
        /// Starts as null until some caller assigns it.
        /// </summary>
        public DormeRexDoc msbDoc;
    }
}
