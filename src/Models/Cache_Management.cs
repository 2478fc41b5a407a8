/*
 * Keeps cached app data in memory and persists it to a per-appid file under local application
 * data. Saving serializes the object's public properties to JSON, passes the UTF-8 bytes through
 * Crypto.Encrypt and writes them; loading reverses these steps. Every full reset or load goes
 * through Initialize_Data, which copies another instance's properties into this one.
 * Chack_And_Update_Changes fetches version data when a newer server change time arrives, clears
 * sections whose counters rose, then saves. Purchase and delete calls change memory only, so a
 * later Save_Data_To_Local is needed to keep them.
 */
using BoxedAppSDK;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace WelneNia.Models
{
    public class Cache_Management
    {
        /// <summary>
        /// The path is built when the field is initialized, so App.clientdetails must already be
        /// set before any instance is created, including the empty ones built with false.
        /// </summary>
        private String Local_Cache_Data_File_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheFile\\" + App.clientdetails.appid + "\\CacheData\\" + "Cache_File.che";
        /// <summary>
        /// Passing false leaves every property null, which Initialize_Data uses as an empty
        /// template.
        /// </summary>
        public Cache_Management(bool Load_From_File)
        {
            if (Load_From_File)
            {
                Load_Data_From_Local_File();
            }
        }

        //Save The Current Data of Cache Management To Device
        public void Save_Data_To_Local()
        {
            // Create The Finle From Local Cache File
            byte[] byte_data = Crypto.Encrypt(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
            // The folder is created on demand so that WriteAllBytes does not fail on the first
            // save; the private path field is not serialized because it is not a public property.
            if (!new FileInfo(Local_Cache_Data_File_URL).Directory.Exists)
            {
                new FileInfo(Local_Cache_Data_File_URL).Directory.Create();
            }
            File.WriteAllBytes(Local_Cache_Data_File_URL, byte_data);
        }

        //Clear All Cached Data
        public void Clear_Cache()
        {
            // Resetting from an empty instance also nulls Change_Decting_Data, so change checks
            // return early until a baseline is set again.
            Initialize_Data(new Cache_Management(false));
            Save_Data_To_Local();
            GC.Collect();
        }

        public void ClearCacheData()
        {
        }

        //Load The Cache Data From Local Cache File
        private void Load_Data_From_Local_File()
        {
            if (!new FileInfo(Local_Cache_Data_File_URL).Directory.Exists)
            {
                new FileInfo(Local_Cache_Data_File_URL).Directory.Create();
            }
            // A failure while reading, decrypting or parsing falls back to an empty state, so an
            // unreadable file acts like a missing one until the next save overwrites it.
            try
            {
                if (File.Exists(Local_Cache_Data_File_URL))
                {
                    byte[] byte_data = Crypto.Decrypt(File.ReadAllBytes(Local_Cache_Data_File_URL));
                    Cache_Management Data = JsonConvert.DeserializeObject<Cache_Management>(Encoding.UTF8.GetString(byte_data));
                    Initialize_Data(Data);
                }
                else
                {
                    Initialize_Data(new Cache_Management(false));
                }
            }
            catch
            {
                Initialize_Data(new Cache_Management(false));
            }
        }

        //Check Is Change In Server

        public async Task Chack_And_Update_Changes(long Change_Time)
        {
            // Without a stored baseline there is nothing to compare, so no fetch is made.
            if (Change_Decting_Data == null)
            {
                return;
            }
            // Only a strictly newer time triggers a fetch: if the stored time is 1700, an incoming
            // 1700 does nothing and an incoming 1701 fetches.
            if (Change_Time > Change_Decting_Data.Last_Change_Time)
            {
                try
                {
                    API_Response Version_Response = API_Manager.Get_API_Version();
                    if (Version_Response.status)
                    {
                        API_Version_Data Version_Data = Version_Response.data as API_Version_Data;
                        // The baseline and Last_Change_Time advance only after a successful
                        // response; exceptions are swallowed, so a later call with the same time
                        // retries. A baseline without master is only replaced, as there is
                        // nothing to compare against.
                        if (Version_Data.master != null && Change_Decting_Data.API_Version_Data?.master != null)
                        {
                            // This must run before the baseline is replaced below, because it
                            // reads the old counters from Change_Decting_Data.
                            Change_API_Version_Data_According_To_Change_Master(Version_Data);
                        }
                        Change_Decting_Data.API_Version_Data = Version_Data;
                        Change_Decting_Data.Last_Change_Time = Change_Time;
                        Save_Data_To_Local();
                        GC.Collect();
                    }
                }
                catch
                {

                }
            }
        }

        //Compare With Previous API Version And Remove Cached Data If Change

        private void Change_API_Version_Data_According_To_Change_Master(API_Version_Data Change_Data)
        {
            // Each counter is a string parsed as a double, and only a strictly larger value clears
            // its section: "3" to "4" clears, while "4" to "4" keeps it. A parse exception reaches
            // the caller's catch, so the baseline is not updated.
            if (double.Parse(Change_Data.master.ut_009) > double.Parse(Change_Decting_Data.API_Version_Data.master.ut_009))
            {
                // Null rather than empty marks master content as not cached.
                Master_Hit_Content_Data = null;
            }
            if (double.Parse(Change_Data.master.ut_010) > double.Parse(Change_Decting_Data.API_Version_Data.master.ut_010))
            {
                Clear_Shop_Data();
            }
            if (double.Parse(Change_Data.master.ut_012) > double.Parse(Change_Decting_Data.API_Version_Data.master.ut_012))
            {
                Clear_My_Librar_Data();
            }
        }

        //Clear Shop  Related Cach Data
        public void Clear_Shop_Data()
        {
            // The lists are replaced, not cleared, so code still holding an old list keeps its
            // items.
            Shop_Data = new List<Course_Data>();
            Shop_Course_Data_Filters_List = new List<Shop_Course_Data_Filter>();
            Course_Language_Subject_Type_Filters_List = new List<Course_Language_Subject_Type_Filters>();
        }

        //Clear My Librart Related Cach Data
        public void Clear_My_Librar_Data()
        {
            // My_Library_Data becomes null while the detail and layer lists become empty, matching
            // what Initialize_Data produces.
            My_Library_Data = null;
            Course_Details_Cache_List = new List<Course_Details_Cache>();
            Cache_Layer_Data_List = new List<Cache_Layer_Data>();
        }

        //Chage Cach On Course Purchase
        public void Course_Purchased(string course_id)
        {
            // ToList snapshots the matches before they are flagged, so every entry with that id
            // gets "1", including duplicates; the library is then dropped so it is loaded again.
            Shop_Data.Where(x => x.id == course_id).ToList().ForEach(x => { x.is_purchased = "1"; });
            Clear_My_Librar_Data();
        }
        //Chage Cach On Course Purchase
        public void Delete_Course(string course_id)
        {
            // An exception here, such as from a null Shop_Data, is ignored so that the library
            // clear below still runs.
            try
            {
                Shop_Data.Where(x => x.id == course_id).ToList().ForEach(x => { x.is_purchased = "0"; });
            }
            catch
            {

            }
            Clear_My_Librar_Data();
        }

        //Intialize Cache Data
        private void Initialize_Data(Cache_Management Cache_Data)
        {
            // These first three are copied as they are and may stay null, while every property
            // after them is replaced with a new empty object or list when the source value is
            // null.
            Master_Hit_Content_Data = Cache_Data.Master_Hit_Content_Data;
            Change_Decting_Data = Cache_Data.Change_Decting_Data;
            My_Library_Data = Cache_Data.My_Library_Data;
            User_Profile = Cache_Data.User_Profile == null ? new User_Data() : Cache_Data.User_Profile;
            Shop_Data = Cache_Data.Shop_Data == null ? new List<Course_Data>() : Cache_Data.Shop_Data;
            Shop_Course_Data_Filters_List = Cache_Data.Shop_Course_Data_Filters_List == null ? new List<Shop_Course_Data_Filter>() : Cache_Data.Shop_Course_Data_Filters_List;
            Course_Language_Subject_Type_Filters_List = Cache_Data.Course_Language_Subject_Type_Filters_List == null ? new List<Course_Language_Subject_Type_Filters>() : Cache_Data.Course_Language_Subject_Type_Filters_List;
            Course_Details_Cache_List = Cache_Data.Course_Details_Cache_List == null ? new List<Course_Details_Cache>() : Cache_Data.Course_Details_Cache_List;
            Cache_Layer_Data_List = Cache_Data.Cache_Layer_Data_List == null ? new List<Cache_Layer_Data>() : Cache_Data.Cache_Layer_Data_List;
        }
       
        //Cached Master Hit  Data
        public Master_Hit_Content_Data Master_Hit_Content_Data { get; set; }
        //Cached Change Detecting Data
        public Change_Decting_Data Change_Decting_Data { get; set; }
        //Cached User Profile Data
        public User_Data User_Profile { get; set; }
        //Cached My Library Data
        public List<Course_Data> My_Library_Data { get; set; }
        //Cached Shop Data
        public List<Course_Data> Shop_Data { get; set; }
        //Cache Data Of Shop Applied Filter
        public List<Shop_Course_Data_Filter> Shop_Course_Data_Filters_List { get; set; }
        //Course Cource Language And Sub-Cat Filter Data
        public List<Course_Language_Subject_Type_Filters> Course_Language_Subject_Type_Filters_List { get; set; }
        //Course Details Cache List
        public List<Course_Details_Cache> Course_Details_Cache_List { get; set; }
        //Cache Layer Data  List
        public List<Cache_Layer_Data> Cache_Layer_Data_List { get; set; }
    }
}
