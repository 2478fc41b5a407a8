// Stand-in for BoxedAppSDK.NativeMethods (BoxedApp SDK, a commercial native file-virtualisation
// library, not served by the registry). It keeps the calls the project makes and virtualises
// nothing: no file is created, in memory or on disk, and no content is ever written to disk.
using System;
using System.Runtime.InteropServices.ComTypes;

namespace BoxedAppSDK
{
    public static class NativeMethods
    {
        [Flags]
        public enum EFileAccess : uint
        {
            GenericRead = 0x80000000,
            GenericWrite = 0x40000000
        }

        [Flags]
        public enum EFileShare : uint
        {
            Read = 0x00000001
        }

        public enum ECreationDisposition : uint
        {
            New = 1
        }

        [Flags]
        public enum EFileAttributes : uint
        {
            Normal = 0x00000080
        }

        /// <summary>
        /// The SDK's licence context. Nothing to set here.
        /// </summary>
        public static void BoxedAppSDK_SetContext(string szContext)
        {
        }

        /// <summary>
        /// Starts the SDK. Nothing to start here; returns true like a successful start.
        /// </summary>
        public static bool BoxedAppSDK_Init()
        {
            return true;
        }

        /// <summary>
        /// The SDK would make a virtual file at szFileName that reads from pStream. This stand-in
        /// makes none and returns INVALID_HANDLE_VALUE (-1), which a SafeFileHandle treats as invalid
        /// and never closes; the stream is not read or kept, and nothing is written to disk.
        /// </summary>
        public static IntPtr BoxedAppSDK_CreateVirtualFileBasedOnIStream(string szFileName, EFileAccess DesiredAccess, EFileShare ShareMode, IntPtr lpSecurityAttributes, ECreationDisposition CreationDisposition, EFileAttributes FlagsAndAttributes, IntPtr hTemplateFile, IStream pStream)
        {
            return new IntPtr(-1);
        }
    }
}
