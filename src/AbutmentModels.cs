/*
 * Gives the partial class a public constructor that takes no arguments and runs no code.
 */
namespace DormeRex
{
    public partial class AbutmentModels
    {
        public AbutmentModels() { }
    }
}
