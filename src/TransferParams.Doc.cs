/*
 * Adds a public DormeRexDoc reference field to the partial TransferParams class.
 */
using System.Windows;

namespace DormeRex
{
    public partial class TransferParams
    {
        /// <summary>
        /// With no initializer, this reference stays null until some code assigns it.
        /// </summary>
        public DormeRexDoc msbDoc;
    }
}
