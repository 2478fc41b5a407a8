/*
 * Pairs one CourseDetail with a list of Tile objects; both stay null until assigned.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    public class Course_Details_Data
    {
        public CourseDetail course_detail { get; set; }
        public List<Tile> tiles { get; set; }
    }
}
