using System;
using System.Security.Cryptography;

namespace AlleRo
{
    /// <summary>
    /// Time-based one-time passwords as shown by authenticator apps (RFC 6238: HMAC-SHA1, 30 second
    /// steps, 6 digits) from a Base32 secret.
    /// </summary>
    public static class GoogleAuth
    {
        private const int TimeStepSeconds = 30;
        private const string Base32Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        /// <summary>
        /// Returns the code and the time step it belongs to, for the given UTC time or now.
        /// </summary>
        public static Tuple<string, long> GetOneTimePasswordWithSecretString(string secret, DateTime? utcTime = null)
        {
            long timeStep = (long)((utcTime ?? DateTime.UtcNow) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds / TimeStepSeconds;

            byte[] counter = BitConverter.GetBytes(timeStep);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(counter);

            byte[] hash;
            using (var hmac = new HMACSHA1(FromBase32(secret)))
                hash = hmac.ComputeHash(counter);

            int offset = hash[hash.Length - 1] & 0x0F;
            int binary = ((hash[offset] & 0x7F) << 24) | (hash[offset + 1] << 16) | (hash[offset + 2] << 8) | hash[offset + 3];

            return Tuple.Create((binary % 1000000).ToString("D6"), timeStep);
        }

        private static byte[] FromBase32(string secret)
        {
            string text = (secret ?? string.Empty).Replace(" ", string.Empty).TrimEnd('=').ToUpperInvariant();
            var bytes = new byte[text.Length * 5 / 8];
            int buffer = 0, bitsLeft = 0, index = 0;
            foreach (char c in text)
            {
                int value = Base32Alphabet.IndexOf(c);
                if (value < 0)
                    throw new FormatException("Invalid Base32 character: " + c);
                buffer = (buffer << 5) | value;
                bitsLeft += 5;
                if (bitsLeft >= 8)
                {
                    bytes[index++] = (byte)(buffer >> (bitsLeft - 8));
                    bitsLeft -= 8;
                }
            }
            return bytes;
        }
    }
}
