using System.Windows;

namespace Auswertung2019
{
    /// <summary>
    /// Application class for this namespace; startup and the main window are wired in XAML.
    /// </summary>
    public partial class App : Application
    {
    }
}
