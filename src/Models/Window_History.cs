/*
 * Captures one navigation step: the tile buttons, the selected tiles, a layer number, the recent
 * and parent items, and the element on display.
 */
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class Window_History
    {
        public List<System.Windows.Controls.Button> Tile_Buttons { get; set; }
        public Tile Selected_Tile { get; set; }
        public Tile Selected_Combo_course_Tile { get; set; }
        public int Current_Layer { get; set; }
        public Course_Data Recent_Book { get; set; }
        public Course_Data Parent_Book { get; set; }
        public FolderResult Parent_folder1 { get; set; }
        public FolderResult Recent_folder1 { get; set; }
        /// <summary>
        /// Holds a live WPF element, which can only be used on the thread that created it.
        /// </summary>
        public System.Windows.UIElement Display_Window { get; set; }
    }
}
