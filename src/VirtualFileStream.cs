using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace WelneNia
{
    /// <summary>
    /// Read-only COM stream over an offline video file: it serves the decrypted video at any
    /// offset, decrypting 1 MiB chunks in memory through Cache and DecryptedChunk. BoxedAppSDK
    /// backs a virtual file with it, so the player reads the video while nothing decrypted is
    /// written to disk.
    /// </summary>
    public class VirtualFileStream : IStream
    {
        const int STREAM_SEEK_SET = 0;
        const int STREAM_SEEK_CUR = 1;
        const int STREAM_SEEK_END = 2;
        const int STATFLAG_NONAME = 1;
        const int STGTY_STREAM = 2;

        Cache _Cache;
        long _Position;
        object _Lock = new object();

        public VirtualFileStream(string path)
        {
            _Cache = new Cache(path);
        }

        VirtualFileStream(Cache cache, long position)
        {
            _Cache = cache;
            _Position = position;
        }

        /// <summary>
        /// Copies up to cb bytes from the current position; fewer at the end of the video.
        /// </summary>
        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int done = 0;
            lock (_Lock)
            {
                while (done < cb && _Position < _Cache.Plain_Length)
                {
                    long index = _Cache.Get_Chunk_Index(_Position);
                    byte[] data = _Cache.Get_Decrypted_Data(index);
                    if (data == null)
                    {
                        throw new IOException("Unable to decrypt " + _Cache.EncryptedVideoFilePath);
                    }
                    int offset = (int)(_Position - _Cache.Get_Plain_Chunk_Position(index));
                    int count = Math.Min(cb - done, _Cache.Get_Plain_Chunk_Length(index) - offset);
                    Buffer.BlockCopy(data, offset, pv, done, count);
                    done += count;
                    _Position += count;
                }
            }
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, done);
            }
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            lock (_Lock)
            {
                long origin = dwOrigin == STREAM_SEEK_SET ? 0 : dwOrigin == STREAM_SEEK_CUR ? _Position : dwOrigin == STREAM_SEEK_END ? _Cache.Plain_Length : -1;
                if (origin < 0 || origin + dlibMove < 0)
                {
                    throw new ArgumentOutOfRangeException("dlibMove");
                }
                _Position = origin + dlibMove;
                if (plibNewPosition != IntPtr.Zero)
                {
                    Marshal.WriteInt64(plibNewPosition, _Position);
                }
            }
        }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new STATSTG
            {
                type = STGTY_STREAM,
                cbSize = _Cache.Plain_Length,
                grfMode = 0,
                pwcsName = (grfStatFlag & STATFLAG_NONAME) != 0 ? null : Path.GetFileName(_Cache.EncryptedVideoFilePath)
            };
        }

        public void Clone(out IStream ppstm)
        {
            lock (_Lock)
            {
                ppstm = new VirtualFileStream(_Cache, _Position);
            }
        }

        /// <summary>
        /// Read-only: nothing is ever changed, so there is nothing to commit or revert.
        /// </summary>
        public void Commit(int grfCommitFlags)
        {
        }

        public void Revert()
        {
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            throw new NotImplementedException();
        }

        public void SetSize(long libNewSize)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            throw new NotImplementedException();
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotImplementedException();
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotImplementedException();
        }
    }
}
