using System;
using System.Collections.Generic;
using System.IO;

namespace WelneNia
{
    /// <summary>
    /// Layout of an offline video file as Download_Video_Page.Background_Converter_DoWork writes
    /// it: the Crypto.Encrypt1 blocks, then N plain sizes, N encrypted sizes, N (4-byte
    /// little-endian ints) and a 16-byte digest. Keeps the last few DecryptedChunk objects in
    /// memory only; nothing decrypted is written to disk.
    /// </summary>
    class Cache
    {
        const int Digest_Length = 16;
        const int Kept_Chunks = 3;

        long[] _Encrypted_Positions;
        int[] _Encrypted_Lengths;
        long[] _Plain_Positions;
        int[] _Plain_Lengths;
        Dictionary<long, DecryptedChunk> _Chunks = new Dictionary<long, DecryptedChunk>();
        List<long> _Chunk_Order = new List<long>();

        /// <summary>
        /// Path of the encrypted container the chunks are read from.
        /// </summary>
        public string EncryptedVideoFilePath { get; private set; }

        /// <summary>
        /// Length of the video once decrypted: the sum of the plain sizes.
        /// </summary>
        public long Plain_Length { get; private set; }

        /// <summary>
        /// Reads the trailer of the container. Throws InvalidDataException when the sizes do not
        /// add up to the file's length.
        /// </summary>
        public Cache(string encryptedVideoFilePath)
        {
            EncryptedVideoFilePath = encryptedVideoFilePath;
            using (Stream stream = File.Open(encryptedVideoFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (BinaryReader br = new BinaryReader(stream))
            {
                long length = stream.Length;
                long count = -1;
                if (length >= Digest_Length + 4)
                {
                    stream.Position = length - Digest_Length - 4;
                    count = br.ReadInt32();
                }
                long blocks_End = length - Digest_Length - 4 - count * 8;
                if (count < 0 || blocks_End < 0)
                {
                    throw new InvalidDataException("Not an offline video file: " + encryptedVideoFilePath);
                }
                _Encrypted_Positions = new long[count];
                _Encrypted_Lengths = new int[count];
                _Plain_Positions = new long[count];
                _Plain_Lengths = new int[count];
                stream.Position = blocks_End;
                for (int i = 0; i < count; i++)
                {
                    _Plain_Lengths[i] = br.ReadInt32();
                    _Plain_Positions[i] = Plain_Length;
                    Plain_Length += _Plain_Lengths[i];
                }
                long position = 0;
                for (int i = 0; i < count; i++)
                {
                    _Encrypted_Lengths[i] = br.ReadInt32();
                    _Encrypted_Positions[i] = position;
                    position += _Encrypted_Lengths[i];
                }
                if (position != blocks_End)
                {
                    throw new InvalidDataException("Not an offline video file: " + encryptedVideoFilePath);
                }
            }
        }

        public long GetEncryptedChunkPosition(long chunkIndex)
        {
            return _Encrypted_Positions[chunkIndex];
        }

        public int GetEncryptedChunkLength(long chunkIndex)
        {
            return _Encrypted_Lengths[chunkIndex];
        }

        /// <summary>
        /// Offset in the decrypted video where the chunk starts.
        /// </summary>
        public long Get_Plain_Chunk_Position(long chunkIndex)
        {
            return _Plain_Positions[chunkIndex];
        }

        /// <summary>
        /// Real bytes in the chunk; its decrypted block may be longer (the converter encrypts the
        /// whole buffer), so only this many are served.
        /// </summary>
        public int Get_Plain_Chunk_Length(long chunkIndex)
        {
            return _Plain_Lengths[chunkIndex];
        }

        /// <summary>
        /// Index of the chunk that holds the byte at offset, for 0 &lt;= offset &lt; Plain_Length.
        /// </summary>
        public long Get_Chunk_Index(long offset)
        {
            int index = Array.BinarySearch(_Plain_Positions, offset);
            return index >= 0 ? index : ~index - 1;
        }

        /// <summary>
        /// Decrypted block of the chunk, or null when it could not be decrypted. The next chunk is
        /// started at the same time, so a reader going forward rarely waits.
        /// </summary>
        public byte[] Get_Decrypted_Data(long chunkIndex)
        {
            DecryptedChunk chunk;
            lock (_Chunks)
            {
                chunk = Get_Chunk(chunkIndex);
                if (chunkIndex + 1 < _Plain_Lengths.Length)
                {
                    Get_Chunk(chunkIndex + 1);
                }
                // The chunk asked for is the most recent, so the read-ahead is not what is dropped.
                _Chunk_Order.Remove(chunkIndex);
                _Chunk_Order.Add(chunkIndex);
                while (_Chunk_Order.Count > Kept_Chunks)
                {
                    _Chunks.Remove(_Chunk_Order[0]);
                    _Chunk_Order.RemoveAt(0);
                }
            }
            byte[] data = chunk.DecryptedData;
            if (data == null)
            {
                lock (_Chunks)
                {
                    // A failed chunk is dropped, so the next read tries it again.
                    _Chunks.Remove(chunkIndex);
                    _Chunk_Order.Remove(chunkIndex);
                }
            }
            return data;
        }

        DecryptedChunk Get_Chunk(long chunkIndex)
        {
            DecryptedChunk chunk;
            if (!_Chunks.TryGetValue(chunkIndex, out chunk))
            {
                chunk = new DecryptedChunk(this, chunkIndex);
                _Chunks[chunkIndex] = chunk;
                _Chunk_Order.Add(chunkIndex);
            }
            return chunk;
        }
    }
}
