/*
 * Builds one leaderboard card from a TopRanker entry, showing name, marks, the rank passed in as
 * count, and a background brush parsed from a colour string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for RankUserControl.xaml
    /// </summary>
    public partial class RankUserControl : UserControl
    {
        public RankUserControl(Models.TopRanker item,int count,string color)
        {
            InitializeComponent();
            Student_Name.Text = item.name;
            Student_Marks.Text = "Marks :" + item.marks;
            Student_Ranks.Text = "Rank :" + count;
            // BrushConverter accepts colour strings such as "#RRGGBB" or named colours. An
            // unparseable value throws here, during construction.
            BrushConverter brushConverter = new BrushConverter();
            Brush brush = (Brush)brushConverter.ConvertFrom(color);
            brush.Freeze();
            Main_Body_Shadow_Effect.Background = brush;
            // Without a picture, the first letter of the name is shown instead, which requires a
            // non-empty name. Otherwise profile_picture must be an absolute URI that new Uri can
            // parse.
            if (string.IsNullOrEmpty(item.profile_picture))
            {
                Student_firstnameborder.Visibility = Visibility.Visible;
                Student_FirstLetter.Content = item.name.Substring(0, 1);
            }
            else {
                Student_profileborder.Visibility = Visibility.Visible;
                BitmapImage bitmap = new BitmapImage(new Uri(item.profile_picture));
                Student_profile.Source = bitmap;
            }
        }
    }
}
