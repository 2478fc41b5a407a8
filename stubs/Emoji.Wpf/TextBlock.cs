// Stand-in for Emoji.Wpf.TextBlock (Emoji.Wpf, not served by the registry). The project only sets
// Text, size and alignment, so WPF's own TextBlock does the work; emoji are drawn by the system font.
namespace Emoji.Wpf
{
    public class TextBlock : System.Windows.Controls.TextBlock
    {
    }
}
