/*
 * Wraps a native library's encryption routines for managed callers. Each public method copies its
 * string arguments into unmanaged ANSI memory, passes the pointers to an imported function, reads
 * any returned pointer back as an ANSI string, and frees its own buffers in a finally block.
 * DecryptValue drives a stateful sequence in the library: start, send the ciphertext in chunks,
 * decrypt with a password, then pull decrypted text until the library reports an end and close.
 * GetDecryptedFieldValue re-encodes its input as hex, serializes the native call under a shared
 * lock and Base64-decodes the reply. The class holds no instance state, and every member is
 * static.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace WelraRia
{
    public class Version7Encryption
    {

        /// <summary>
        /// The library is located by file name when an import is first called, so a missing file
        /// shows up as a DllNotFoundException at that call rather than at startup.
        /// </summary>
        protected const string LibPath = "DelphiDecryptionLib.dll";

        #region Call to dll 
        /// <summary>
        /// All imports use stdcall with ANSI text. Pointers these functions return are only read
        /// with PtrToStringAnsi and never freed here, so that memory stays with the native side.
        /// </summary>
        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr JalrotorAesDecrypt(IntPtr ciphertext, IntPtr password, short nBits);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr JalrotorAesEncrypt(IntPtr plaintext, IntPtr password, short nBits);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr DecryptRsa(IntPtr publicKey, IntPtr privateKeyFile);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool CheckExportFileCrc(IntPtr filePath);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void OpenDocumentSendEncryptedStream();

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void SendEncryptedDocumentData(IntPtr addPart);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void CloseDocumentSendEncryptedStream();

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int OpenDocumentStream(IntPtr password, bool hashPwd);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetNextBytes([In, Out] StringBuilder readedBytes, int length);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CloseStream();

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr DecryptFieldValue(IntPtr encryptedValue);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetShortVersionFromString(IntPtr versionPtr);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr GetLastError();

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int StartDecryptValue();

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int SendCryptedValuePart(IntPtr valuePart);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DecryptAesString(IntPtr decryptPassword, bool hashPwd);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetNextDecryptedBytes([In, Out] StringBuilder readedBytes, int searchLength);

        [DllImport(LibPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CloseDecryptionStream();
        #endregion

        /// <summary>
        /// Only GetDecryptedFieldValue takes this lock. It covers both the native call and the read
        /// of its returned pointer, so each caller's string is copied before another thread can
        /// call DecryptFieldValue.
        /// </summary>
        private static readonly object FieldValueLocker = new object();

        /// <summary>
        /// Each char becomes its code point in lowercase hex without padding, and then pairs of
        /// digits are parsed back into bytes. Example: "AB" gives "4142", which gives { 0x41, 0x42
        /// }. When the total digit count is odd, digitCount / 2 drops the last digit.
        /// </summary>
        private static byte[] ToHex(string plain)
        {
            string hexBinary = "";
            foreach (Char c in plain)
            {
                int codePoint = Convert.ToInt32(c);
                hexBinary = hexBinary + codePoint.ToString("x");
            }
            int digitCount = hexBinary.Length;
            byte[] toReturn = new byte[digitCount / 2];

            for (int i = 0; i + 1 < digitCount; i += 2)
            {
                toReturn[i / 2] = Convert.ToByte(hexBinary.Substring(i, 2), 16);
            }
            return toReturn;
        }
        
        /// <summary>
        /// nBits defaults to 256 and is passed through unchanged. If the native call returns a null
        /// pointer, the result is null.
        /// </summary>
        public static string V7AesEncrypt(string plaintext, string password, short nBits = 256)
        {
            string toReturn;
            IntPtr valuePart = Marshal.StringToHGlobalAnsi(plaintext);
            IntPtr passPart = Marshal.StringToHGlobalAnsi(password);
            try
            {
                toReturn = Marshal.PtrToStringAnsi(JalrotorAesEncrypt(valuePart, passPart, nBits));
            }
            finally
            {
                Marshal.FreeHGlobal(valuePart);
                Marshal.FreeHGlobal(passPart);
            }
            return toReturn;
        }


        //! \brief Renders Aes encrypted string readable
        public static string V7AesDecrypt(string ciphertext, string password, short nBits = 256)
        {
            string toReturn;
            IntPtr valuePart = Marshal.StringToHGlobalAnsi(ciphertext);
            IntPtr passPart = Marshal.StringToHGlobalAnsi(password);

            try
            {
                toReturn = Marshal.PtrToStringAnsi(JalrotorAesDecrypt(valuePart, passPart, nBits));
            }
            finally
            {
                Marshal.FreeHGlobal(valuePart);
                Marshal.FreeHGlobal(passPart);
            }
            return toReturn;
        }

        /// <summary>
        /// Metoda slouží na decryptovaní znakového interface dat
        /// </summary>
        /// <param name="cryptValue">Šifrovaný string</param>
        /// <param name="key">password of production data</param>
        /// <param name="requirePasswordHash">should password require to be hashed first </param>
        public static string DecryptValue(string cryptValue, string key, bool requirePasswordHash = true)
        {
            // The order is fixed: StartDecryptValue must come before any part is sent, and
            // DecryptAesString must come after the last part and before reading. The codes
            // returned by StartDecryptValue and SendCryptedValuePart are not checked.
            string decryptedValue = "";
            //Start decrypting value
            StartDecryptValue();

            //Sends encrypted value to decrypting part of file
            using (StringReader reader = new StringReader(cryptValue))
            {
                // The ciphertext goes out in 2048-character chunks. For example, 5000 characters
                // are read as 2048, 2048 and 904. Each chunk is built from the whole array, so the
                // final 904 characters carry 1144 trailing characters with it.
                char[] valuePartArray = new char[2048];
                while (reader.Read(valuePartArray, 0, valuePartArray.Length) > 0)
                {
                    IntPtr valuePart = Marshal.StringToHGlobalAnsi(new string(valuePartArray));
                    try
                    {
                        SendCryptedValuePart(valuePart);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(valuePart);
                    }
                    //Quick clear value
                    Array.Clear(valuePartArray, 0, valuePartArray.Length);
                }
            }


            //decrypt value
            IntPtr decryptPassword = Marshal.StringToHGlobalAnsi(key);
            try
            {
                // The status is discarded here; only the read loop below turns native error codes
                // into exceptions.
                int result = DecryptAesString(decryptPassword, requirePasswordHash);
            }
            finally
            {
                Marshal.FreeHGlobal(decryptPassword);
            }

            // A fresh 2048-capacity builder is used on each pass. -1 and -2 throw, 0 closes the
            // decryption stream and ends the loop, and any positive count appends the builder's
            // whole text rather than a substring cut to that count.
            while (true)
            {
                StringBuilder readedBytes = new StringBuilder(2048);
                int readedSize = GetNextDecryptedBytes(readedBytes, readedBytes.Capacity);
                if (readedSize == -1) { throw new InvalidOperationException("Stream not open!"); }
                else if (readedSize == -2) { throw new InvalidOperationException("Exception occured!"); }
                else if (readedSize == 0)
                {
                    CloseDecryptionStream();
                    break;
                }
                else
                {
                    decryptedValue += readedBytes.ToString();
                }

            }
            return decryptedValue;
        }
        
        #region Field decryption
        /// <summary>
        /// The encrypted text is turned into bytes by ToHex and then back into hex, with each byte
        /// written unpadded. Example: "AB" gives {0x41, 0x42}, which gives "4142". A byte below
        /// 0x10 loses its leading zero, so 0x05 becomes "5". A null reply from the native side
        /// skips decoding and is returned as null.
        /// </summary>
        protected static string GetDecryptedFieldValue(string encryptedValue)
        {
            string toReturn = "";
            byte[] encryptedBytes = ToHex(encryptedValue);
            string hexString = "";
            foreach (byte b in encryptedBytes)
            {
                hexString = hexString + b.ToString("x");
            }
            IntPtr encryptedBytesPtr = Marshal.StringToHGlobalAnsi(hexString);

            try
            {
                lock (FieldValueLocker)
                {
                    toReturn = Marshal.PtrToStringAnsi(DecryptFieldValue(encryptedBytesPtr));
                    if (toReturn != null)
                    {
                        // The native reply is read as Base64. The decoded bytes become text
                        // through Encoding.Default, which is the system ANSI code page on .NET
                        // Framework and UTF-8 on .NET Core and later.
                        byte[] encodedBytes = Convert.FromBase64String(toReturn);
                        toReturn = Encoding.Default.GetString(encodedBytes);
                    }

                }
            }
            catch (Exception ex)
            {
                // A failed native call or decoding gives null, as a null pointer does, and never
                // the undecoded native text.
                Console.WriteLine(ex.Message);
                toReturn = null;
            }


            finally
            {
                // The buffer is freed after the lock has been released, on both the success path
                // and the catch path.
                Marshal.FreeHGlobal(encryptedBytesPtr);
            }

            return toReturn;
        }
        #endregion Field decryption



        /// <summary>
        /// The public method shares its name with the import. Passing IntPtr arguments selects the
        /// extern overload, so this is not a recursive call.
        /// </summary>
        public static string DecryptRsa(string publicKey, string privateKeyFile)
        {
            
            string toReturn = "";
            IntPtr keyPart = Marshal.StringToHGlobalAnsi(publicKey);
            IntPtr privateKeyPart = Marshal.StringToHGlobalAnsi(privateKeyFile);
            try
            {
                // A null pointer from the native function gives a null result, not the empty
                // string set above.
                toReturn = Marshal.PtrToStringAnsi(DecryptRsa(keyPart, privateKeyPart));
            }
            finally
            {
                Marshal.FreeHGlobal(keyPart);
                Marshal.FreeHGlobal(privateKeyPart);
            }
            return toReturn;
        }

        /// <summary>
        /// The IntPtr argument picks the extern overload, as in DecryptRsa. The returned int comes
        /// straight from the native function, and the initial 0 is always overwritten unless the
        /// call throws.
        /// </summary>
        public static int GetShortVersionFromString(string strVersion)
        {
            int result = 0;
            IntPtr verPtr = Marshal.StringToHGlobalAnsi(strVersion);
            try
            {
                result = GetShortVersionFromString(verPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(verPtr);
            }
            return result;
        }

        /// <summary>
        /// Method checks if file has correct crc
        /// </summary>
        /// <param name="filePath">Path to file</param>
        /// <returns>True if crc is correct</returns>
        public static bool CheckFileCrc(string filePath)
        {
            IntPtr filePathPtr = Marshal.StringToHGlobalAnsi(filePath);
            try
            {
                // Returning from inside try still runs the finally block, so the path buffer is
                // freed on every exit.
                return CheckExportFileCrc(filePathPtr);
            }
            catch (SEHException)
            {
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(filePathPtr);
            }
        }
    }
}
