using System.Windows;

namespace multi_daq
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application
    {
    }
}
