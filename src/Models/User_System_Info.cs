/*
 * Declares the device details sent as request parameters, a DRM description nested in them, and a
 * wider System_Information record that adds OS, RAM, processor and GPU.
 */
namespace WelneNia.Models
{
    /// <summary>
    /// Internal, unlike the other two classes, so only code in the same assembly can use it.
    /// </summary>
    class System_Info_Request_Params
    {
        public string lat { get; set; }
        public string lng { get; set; }
        public string ip { get; set; }
        public string manufacturer { get; set; }
        public string device_model { get; set; }
        public string os_version { get; set; }
        /// <summary>
        /// Null unless a DRM object is assigned.
        /// </summary>
        public DRM drm_info { get; set; }
    }
    public class DRM
    {
        public string drm { get; set; }
        public string meta { get; set; }
        public string system { get; set; }
    }

    public class System_Information
    {
        public string lat { get; set; }
        public string lng { get; set; }
        public string ip { get; set; }
        public string manufacturer { get; set; }
        public string device_model { get; set; }
        public string os_version { get; set; }
        public string os { get; set; }
        public string ram { get; set; }
        public string processor { get; set; }
        public string gpu { get; set; }
    }
}
