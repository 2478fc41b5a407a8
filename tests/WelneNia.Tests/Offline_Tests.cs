using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using WelneNia;
using Xunit;

namespace WelneNia.Tests
{
    /// <summary>
    /// Offline downloads (O1-O4): the video container read back through VirtualFileStream, the
    /// offline PDF encryption, and the LocalDatabase rows of a download.
    /// </summary>
    public class Offline_Tests
    {
        /// <summary>
        /// Writes the container exactly as Download_Video_Page.Background_Converter_DoWork does
        /// (that method lives in a WPF control, so its steps are repeated here).
        /// </summary>
        static void Write_Container(string path, byte[] video)
        {
            using (FileStream outFile = new FileStream(path, FileMode.Create))
            using (BinaryWriter bw = new BinaryWriter(outFile))
            {
                byte[] buffer = new byte[1048576];
                int bytesRead;
                List<int> blocksSize = new List<int>();
                List<int> blocksSize_1 = new List<int>();
                using (MemoryStream inStream = new MemoryStream(video))
                {
                    while ((bytesRead = inStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        byte[] encrData = Crypto.Encrypt1(buffer);
                        bw.Write(encrData, 0, encrData.Length);
                        blocksSize.Add(bytesRead);
                        blocksSize_1.Add(encrData.Length);
                    }
                }
                foreach (int size in blocksSize) bw.Write(size);
                foreach (int size in blocksSize_1) bw.Write(size);
                bw.Write(blocksSize_1.Count);
                bw.Write(Crypto.encodeDigest1(Guid.NewGuid().ToString()));
            }
        }

        static byte[] Read(IStream stream, long offset, int origin, int count)
        {
            stream.Seek(offset, origin, IntPtr.Zero);
            byte[] buffer = new byte[count];
            IntPtr read = Marshal.AllocHGlobal(4);
            try
            {
                stream.Read(buffer, count, read);
                return buffer.Take(Marshal.ReadInt32(read)).ToArray();
            }
            finally
            {
                Marshal.FreeHGlobal(read);
            }
        }

        [Fact]
        public void Video_Container_Reads_Back_Through_VirtualFileStream()
        {
            // 2.5 MiB: two full blocks and a half tail block, whose encrypted buffer still holds
            // bytes of the block before it.
            byte[] video = new byte[1048576 * 5 / 2];
            new Random(6).NextBytes(video);
            string path = Path.GetTempFileName();
            try
            {
                Write_Container(path, video);
                // Stored only encrypted.
                Assert.NotEqual(video.Take(64), File.ReadAllBytes(path).Take(64));
                VirtualFileStream stream = new VirtualFileStream(path);

                stream.Stat(out STATSTG stat, 1);
                Assert.Equal(video.LongLength, stat.cbSize);
                // Across the first block boundary.
                Assert.Equal(video.Skip(1048576 - 100).Take(300), Read(stream, 1048576 - 100, 0, 300));
                // Seeking from the end: only the 10 real bytes of the tail block come back.
                Assert.Equal(video.Skip(video.Length - 10), Read(stream, -10, 2, 100));
                Assert.Empty(Read(stream, 0, 1, 100));
                // The whole video in one read, over all three blocks.
                Assert.Equal(video, Read(stream, 0, 0, video.Length + 5));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Offline_Pdf_Is_Stored_Encrypted_And_Reads_Back()
        {
            // Download_Pdf_Page stores Crypto.Encrypt1 of the file; PdfDownloaderControl opens it
            // with Crypto.Decrypt1, which keeps the zero padding up to a 16-byte block.
            byte[] pdf = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj << /Type /Catalog >> endobj\n%%EOF\n");
            byte[] stored = Crypto.Encrypt1(pdf);
            Assert.DoesNotContain("%PDF", System.Text.Encoding.ASCII.GetString(stored));

            byte[] read = Crypto.Decrypt1(stored);
            Assert.Equal(pdf, read.Take(pdf.Length));
            Assert.All(read.Skip(pdf.Length), b => Assert.Equal(0, b));
        }

        [Fact]
        public void Downloaded_Video_Is_Listed_Until_Deleted()
        {
            // The rows a download leaves (Shop_Resource_Viewer records it "Processing",
            // Dashboard_Window marks it "Completed") as Download_Video_Page lists them; the
            // temporary HOME comes from Test_Home.
            LocalDatabase db = new LocalDatabase();
            db.Insert_Offline_Video("u6", "12", "34", "56", "302", "12_34_56_.welnenia_content", "Lecture 1", "720p", "", "Processing");
            Assert.True(db.Update_Offline_Video("u6", "12", "34", "56", "302", "12_34_56_.welnenia_content", "Lecture 1", "720p", "", "Completed"));
            // Offline playback reads "File_Path|Remaining_Time|Process".
            Assert.Equal("12_34_56_.welnenia_content|302|Completed", db.Get_Offline_Video_File_Path_And_Remaining_Time("u6", "12", "34", "56"));

            var listed = Assert.Single(db.Get_Offline_Video_List_By_User_ID("u6"));
            Assert.Equal(("12", "34", "56", "Lecture 1", "720p", "Completed"), (listed.Course_Id, listed.Stream_Id, listed.Vdc_ID, listed.File_Name, listed.Quality, listed.Process));

            Assert.True(db.Delete_Offline_Video_File("u6", "12", "34", "56"));
            Assert.Empty(db.Get_Offline_Video_List_By_User_ID("u6"));
        }
    }
}
