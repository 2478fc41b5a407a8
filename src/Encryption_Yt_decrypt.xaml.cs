using System;
using System.IO;
using System.Threading;
using System.Linq;
namespace WelneNia
{
    /// <summary>
    /// Decrypts one chunk of an encrypted video on a background thread.
    /// </summary>
    class DecryptedChunk
    {
        // Encrypted chunk cache.
        Cache _cache;
        // Decryption thread.
        Thread _decryptionThread;
        // Index of the chunk DecryptedData is generated for.
        long _chunkIndex;
        // Decrypted chunk data.
        byte[] _decryptedData;
        /// <summary>
        /// Gets the DecryptedData field.
        /// </summary>
        public byte[] DecryptedData
        {
            get
            {
                // Blocks the caller until decryption ends. Once the thread has finished, Join
                // returns at once. If any step of decryption threw, the result is null.
                _decryptionThread.Join();
                return _decryptedData;
            }
        }
        /// <summary>
        /// Creates a new instance of DecryptedChunk class which will decrypt the chunk with index chunkIndex.
        /// </summary>
        /// <param name="cache">Encryption chunk cache that owns this chunk.</param>
        /// <param name="chunkIndex">Index of the chunk.</param>
        public DecryptedChunk(Cache cache, long chunkIndex)
        {
            _cache = cache;
            _chunkIndex = chunkIndex;
            // Decryption starts as soon as the chunk is created, on its own thread.
            _decryptionThread = new Thread(Decrypt);
            _decryptionThread.Start();
        }
        void Decrypt()
        {
            try
            {
                // FileShare.Read lets other chunks open the same file for reading at the same
                // time.
                using (Stream stream = File.Open(_cache.EncryptedVideoFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The offset and length of the chunk come from the owning cache.
                    stream.Position = _cache.GetEncryptedChunkPosition(_chunkIndex);
                    byte[] encryptedData = new byte[_cache.GetEncryptedChunkLength(_chunkIndex)];
                    stream.Read(encryptedData, 0, encryptedData.Length);
                    _decryptedData = Crypto.Decrypt1(encryptedData);
                }
            }
            catch
            {
            }
        }


    }
}
