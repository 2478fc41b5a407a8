using System;
using System.Text;
using Xunit;

namespace WelneNia.Tests
{
    public class Crypto_Tests
    {
        [Fact]
        public void Encrypt_And_Decrypt_Round_Trip()
        {
            byte[] plain = Encoding.UTF8.GetBytes("offline pdf page");
            byte[] cipher = Crypto.Encrypt(plain);

            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, Crypto.Decrypt(cipher));
        }

        [Fact]
        public void Master_Encryption_Depends_On_The_User()
        {
            string cipher = Crypto.AES_ENCRYPT_MASTER("{\"course_id\":\"12\"}", "4521");

            Assert.Equal("{\"course_id\":\"12\"}", Crypto.AES_DECRYPT_MASTER(cipher, "4521"));
            Assert.NotEqual(cipher, Crypto.AES_ENCRYPT_MASTER("{\"course_id\":\"12\"}", "4522"));
        }

        [Fact]
        public void Payment_Payload_Is_Base64_Of_The_Json()
        {
            string payload = Crypto.AES_ENCRYPT_FOR_PAYMENT("{\"course_id\":\"7\",\"user_id\":\"3\"}");

            Assert.Equal("{\"course_id\":\"7\",\"user_id\":\"3\"}", Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
        }
    }
}
