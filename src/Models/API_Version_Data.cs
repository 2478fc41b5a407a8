/*
 * Holds version data: a master block of three strings, an integer cache_expiry and a list of
 * UwMaster string records.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    public class API_Version_Data
    {
        public API_Version_Master_Data master { get; set; }
        public int cache_expiry { get; set; }
        public List<UwMaster> uw_master { get; set; }
    }
    public class API_Version_Master_Data
    {
        public string ut_009 { get; set; }
        public string ut_010 { get; set; }
        public string ut_012 { get; set; }
    }
    public class UwMaster
    {
        public string meta_id { get; set; }
        public string code { get; set; }
        public string version { get; set; }
        public string exp { get; set; }
    }
    /// <summary>
    /// Same shape as API_Version_Data, except that master is typed object, so it can hold a value
    /// of any shape and not only an API_Version_Master_Data.
    /// </summary>
    public class Data
    {
        public object master { get; set; }
        public int cache_expiry { get; set; }
        public List<UwMaster> uw_master { get; set; }
    }
}
