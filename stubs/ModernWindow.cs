// Stand-in for ModernWindow of the ModernUI.WPF library (namespace FirstFloor.ModernUI), which is
// not served here: a plain WPF window and nothing more.
using System.Windows;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernWindow : Window
    {
    }
}
