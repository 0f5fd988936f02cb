/*
 * Scores password strength and lists hints for improvement using the Zxcvbn evaluator, through one
 * shared instance reached by Default. The score is the base-10 logarithm of the estimated crack
 * time, scaled and clamped to 0–100. The suggestions are Zxcvbn's own with the shorten-password
 * hint removed. Entropy computes the Shannon entropy of a sequence of integer symbols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using JalrotorQualityLib;

namespace TorsaRo
{
    public class PasswordValidator
    {
        private static PasswordValidator InternalDefault;
        /// <summary>
        /// Created on first access and returned on every later one.
        /// </summary>
        public static PasswordValidator Default
        {
            get
            {
                if (InternalDefault != null)
                {
                    return InternalDefault;
                }
                InternalDefault = new PasswordValidator();
                return InternalDefault;
            }
        }

        public const double GoodLength = 16d;

        public double CalculatePasswordQuality(string password)
        {
            var result = Zxcvbn.Instance.EvaluatePassword(password, null);
            // Each factor of ten in crack time adds 7.5 points: a crack time of 1e6 gives 45, and
            // 100 is reached from about 2.2e13; crack times below 1 give a negative log and a
            // score of 0.
            var StrenghtZxcvbn = Math.Log10(result.CrackTime) * 7.5;
            if (StrenghtZxcvbn < 0)
            {
                StrenghtZxcvbn = 0;
            }
            if (StrenghtZxcvbn > 100)
            {
                StrenghtZxcvbn = 100;
            }
            return StrenghtZxcvbn;
        }

        /// <summary>
        /// Returns null when there is no Zxcvbn instance or no result, so callers have to handle
        /// null as well as an empty list.
        /// </summary>
        public List<Suggestion> GetPasswordSuggestions(string password)
        {
            var zxcvbn = Zxcvbn.Instance;
            if (zxcvbn == null)
            {
                return null;
            }
            var result = zxcvbn.EvaluatePassword(password, null);
            if (result == null)
            {
                return null;
            }
            return result.Suggestions.Where(r => r != Suggestion.ShortenPassword).ToList();
        }


        #region Not used

        private double KeyDiff(string password)
        {
            var length = password.Length;
            if (length <= 1)
            {
                return 0;
            }

            var diff = new int[length];
            const string sChars = @"^1234567890ß´qwertzuiopü+asdfghjklöä#<yxcvbnm,.-°!""§$%&/()=?`QWERTZUIOPÜ*ASDFGHJKLÖÄ''>YXCVBNM;:_";
            for (var i = 0; i < length; i++)
            {
                diff[i] = password[i];
                var keyPosition = sChars.IndexOf(password[i]);
                if (keyPosition > 0)
                {
                    diff[i] = keyPosition;
                }
            } // of reading
            for (var i = 1; i < length; i++)
            {
                diff[i - 1] = diff[i - 1] - diff[i];
            }
            return Entropy(diff, length - 1);
        } // of KeyDiff

        private double Differency(string password)
        {
            var length = password.Length;
            if (length <= 1)
            {
                return 0;
            }
            var diff = new int[password.Length - 1];
            for (var i = 1; i < length; i++)
            {
                diff[i - 1] = password[i - 1] - password[i];
            }
            return Entropy(diff, length - 1);
        } // of Differency

        /// <summary>
        /// Gives the Shannon entropy in bits of the first length values by counting each symbol,
        /// then summing -p·log2 p. Negative values are folded to 65535 + value so that differences
        /// fit the table. Example: 3, 3, 5, 7 gives 0.5 + 0.5 + 0.5 = 1.5 bits.
        /// </summary>
        public double Entropy(int[] passwordBytes, int length)
        {
            var arSeen = new int[65535];
            double dReturn = 0;
            if (length <= 0)
            {
                return dReturn;
            }
            for (var i = 0; i < length; i++)
            {
                var symbol = passwordBytes[i];
                if (symbol < 0)
                {
                    symbol = arSeen.Length + symbol;
                }
                arSeen[symbol] = arSeen[symbol] + 1;
            }
            var max = 65535;
            for (var i = 0; i < max; i++)
            {
                if (arSeen[i] == 0)
                {
                    continue;
                }
                var pxi = Convert.ToDouble(arSeen[i]) / Convert.ToDouble(length);
                dReturn -= pxi * (Math.Log(pxi) / Math.Log(2));
            }
            return dReturn;
        }

        /// <summary>
        /// Encodes with the system's default code page and widens each byte to int; a null input
        /// returns null.
        /// </summary>
        public int[] GetPasswordBytes(string password)
        {
            if (password == null)
            {
                return null;
            }
            return System.Text.Encoding.Default.GetBytes(password).ToList().Select(x => (int)x).ToArray();
        }
        #endregion
    }
}
