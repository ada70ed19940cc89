using System.Windows;

namespace DormeRex
{
    public partial class App : Application
    {
    }
}
