// Stand-in for the S3 bucket and the CloudFront distribution in front of it (part of the servers'
// stand-in, see Program.cs): S3's PUT /{bucket}/{key} on the API's port, which the program's S3
// client reaches through the SDK's setting AWS_ENDPOINT_URL_S3, and CloudFront's GET /{key} on
// https://localhost:8443. The uploaded files are kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
    public static class Object_Store
    {
        /// <summary>
        /// The uploaded files by key: their bytes and content type. The bucket is not kept apart:
        /// one bucket stands behind the distribution.
        /// </summary>
        private static readonly Dictionary<string, (byte[] Bytes, string Content_Type)> Objects = new Dictionary<string, (byte[] Bytes, string Content_Type)>();

        /// <summary>
        /// Serves S3's upload of one file on the API's port. Only PUT is routed, so the API's
        /// other routes are not shadowed.
        /// </summary>
        public static void Map(WebApplication app)
        {
            app.MapPut("/{bucket}/{**key}", Put_Object);
        }

        /// <summary>
        /// Serves the uploaded files as the distribution does, at /{key}.
        /// </summary>
        public static void Map_Cdn(WebApplication app)
        {
            app.MapGet("/{**key}", Get_Object);
        }

        /// <summary>
        /// Keeps the body (which the SDK sends aws-chunked) and its content type under
        /// the key, and answers 200 with the ETag S3 gives: the MD5 of the bytes.
        /// </summary>
        private static async Task Put_Object(HttpContext context, string key)
        {
            MemoryStream body = new MemoryStream();
            await context.Request.Body.CopyToAsync(body);
            byte[] bytes = Decode_Chunks(body.ToArray());
            if (bytes == null)
            {
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                return;
            }
            string content_type = string.IsNullOrEmpty(context.Request.ContentType) ? "application/octet-stream" : context.Request.ContentType;
            lock (Store.Lock)
            {
                Objects[key ?? ""] = (bytes, content_type);
            }
            context.Response.Headers.ETag = "\"" + Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant() + "\"";
        }

        /// <summary>
        /// The data of an aws-chunked body: chunks of "hex size[;chunk-signature=...]\r\n", the
        /// bytes and "\r\n", up to a chunk of size 0; the trailer lines after it (checksums) are
        /// not read. Null when the body is not in that form.
        /// </summary>
        private static byte[] Decode_Chunks(byte[] body)
        {
            MemoryStream data = new MemoryStream();
            int at = 0;
            while (true)
            {
                int end = Array.IndexOf(body, (byte)'\n', Math.Min(at, body.Length));
                if (end < 0)
                {
                    return null;
                }
                string size_text = Encoding.ASCII.GetString(body, at, end - at).TrimEnd('\r').Split(';')[0];
                if (!int.TryParse(size_text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int size) || size < 0 || end + 1 + size > body.Length)
                {
                    return null;
                }
                if (size == 0)
                {
                    return data.ToArray();
                }
                data.Write(body, end + 1, size);
                at = end + 1 + size + 2;
            }
        }

        /// <summary>
        /// The uploaded file with its content type, or 404 for a key that was never uploaded.
        /// </summary>
        private static IResult Get_Object(string key)
        {
            lock (Store.Lock)
            {
                return Objects.TryGetValue(key ?? "", out (byte[] Bytes, string Content_Type) stored) ? Results.Bytes(stored.Bytes, stored.Content_Type) : Results.NotFound();
            }
        }
    }
}
