// Stand-in for MaterialDesignThemes.Wpf.PackIcon (MaterialDesignThemes, not served by the registry).
// Draws the two icon kinds the project's XAML uses, in its Foreground colour.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        Paperclip,
        Send
    }

    public class PackIcon : ContentControl
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
            new PropertyMetadata(PackIconKind.Paperclip, (d, e) => ((PackIcon)d).Draw()));

        public PackIcon()
        {
            Background = Brushes.Transparent;
            Draw();
        }

        public PackIconKind Kind
        {
            get { return (PackIconKind)GetValue(KindProperty); }
            set { SetValue(KindProperty, value); }
        }

        /// <summary>
        /// Draws the icon's path in a 24x24 box that scales to the control's size.
        /// </summary>
        private void Draw()
        {
            string data = Kind == PackIconKind.Send
                ? "M2,21L23,12L2,3V10L17,12L2,14V21Z"
                : "M16.5,6V17.5A4,4 0 0,1 12.5,21.5A4,4 0 0,1 8.5,17.5V5A2.5,2.5 0 0,1 11,2.5A2.5,2.5 0 0,1 13.5,5V15.5A1,1 0 0,1 12.5,16.5A1,1 0 0,1 11.5,15.5V6H10V15.5A2.5,2.5 0 0,0 12.5,18A2.5,2.5 0 0,0 15,15.5V5A4,4 0 0,0 11,1A4,4 0 0,0 7,5V17.5A5.5,5.5 0 0,0 12.5,23A5.5,5.5 0 0,0 18,17.5V6H16.5Z";
            var path = new Path { Data = Geometry.Parse(data), Stretch = Stretch.Uniform };
            path.SetBinding(Shape.FillProperty, new System.Windows.Data.Binding(nameof(Foreground)) { Source = this });
            Content = new Viewbox { Child = new Canvas { Width = 24, Height = 24, Children = { path } } };
        }
    }
}
