/*
 * Code-behind for a poll display control whose constructor takes a count, an expiry time and three
 * flags, then loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for PollDisplayer_WithQuestion.xaml
    /// </summary>
    public partial class PollDisplayer_WithQuestion : UserControl
    {
        public PollDisplayer_WithQuestion(int count, long Expiring_Time, bool submitted,bool disable_result ,bool is_survey)
        {
            InitializeComponent();
        }
    }
}
