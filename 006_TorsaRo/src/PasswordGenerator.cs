/*
 * Creates passwords in two ways and rates them. GeneratePhoneticPassword builds pronounceable
 * strings by alternating consonants and vowels into words of equal length, with optional leet
 * substitutes and a separator or capitalisation between words. GeneratePolicyPassword draws
 * characters from the sets an IJalrotorPolicy enables, filtered by its rules, and retries until
 * the policy's own check accepts the result. Strength scores and suggestions come from
 * PasswordValidator.Default, and GetPasswordColor maps a 0–100 score to a red-to-green brush. All
 * random draws go through one Random, by default a CryptoRandom backed by
 * RNGCryptoServiceProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Media;
using AlleRo;
using JalrotorQualityLib;

namespace TorsaRo
{
    public class PasswordGenerator
    {
        private const string UpperChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string LowerChars = "abcdefghijklmnopqrstuvwxyz";
        private const string NumberChars = "01234567789";

        private readonly Random _rnd;
        /// <summary>
        /// Characters that are easily confused; removed from every policy charset unless the policy
        /// allows similar characters.
        /// </summary>
        private readonly char[] _similarChars = new[] { 'i', 'I', 'l', '1', 'O', '0' };
        private readonly string[] _phoneticVocals = new[]      { "a", "e", "i", "o", "u" };
        /// <summary>
        /// The leet lists extend the plain ones with digits, so with bUseLeet a digit can fill a
        /// vowel or consonant slot.
        /// </summary>
        private readonly string[] _phoneticVocalsLeet = new[]  { "a", "e", "i", "o", "u", "1", "3", "0", "4" };
        private readonly string[] _phoneticConsonants = new[]      { "b", "d", "f", "g", "h", "j", "k", "l", "m", "n", "p", "r", "s", "t", "w", "z" };
        private readonly string[] _phoneticConsonantsLeet = new[]  { "b", "d", "f", "g", "h", "j", "k", "l", "m", "n", "p", "r", "s", "t", "w", "z", "8", "6", "5" };

        /// <summary>
        /// Passing a seeded Random gives repeatable output; without one, CryptoRandom is used.
        /// </summary>
        public PasswordGenerator(Random usedRandom = null)
        {
            _rnd = usedRandom ?? new CryptoRandom();
        }

        /// <summary>
        /// Words are iLen / iSeq letters long, with even iChar picking a consonant and odd a vowel;
        /// iChar is not reset between words, so the alternation runs across word borders. Example:
        /// iLen 8, iSeq 2 and '-' give a word length of 4; the first word takes 4 letters, the
        /// second reserves one place for the separator and stops at 3, giving a result like
        /// 'baka-mol' of exactly 8 characters.
        /// </summary>
        public string GeneratePhoneticPassword(int iLen = 8, int iSeq = 1, char cSeparator = '~', bool bUseLeet = false)
        {
            var sPass = "";
            var separatorChars = new[] { ' ', '-', '_' };
            var lSeqNum = iLen / iSeq;
            var iRun = 0;
            var iChar = 0;

            while (sPass.Length < iLen)
            {
                var sWord = "";
                // Space for one separator is reserved before every word but the first, so the
                // separator never pushes the result past iLen; with room for one letter only, that
                // letter joins the last word without a separator.
                var iSeparator = iRun > 0 && sPass.Length + GetSeparatorExtraLength(cSeparator) < iLen ? GetSeparatorExtraLength(cSeparator) : 0;
                while (sWord.Length < lSeqNum && sPass.Length + sWord.Length + iSeparator < iLen)
                {
                    var next = GetNextPasswordChar(bUseLeet, iChar % 2 == 0);
                    sWord += next;
                    iChar++;
                }
               // '~' joins words directly and '|' capitalises each word's first letter; any other
               // separator not in the list joins words directly like '~'.
               if (cSeparator == '~')
                {
                    sPass += sWord;
                } else if (cSeparator == '|')
                {
                    // Only the first letter is uppercased; a leet digit in that place stays
                    // unchanged.
                    sPass = sPass + sWord[0].ToString().ToUpper() + sWord.Substring(1, sWord.Length - 1);
                } else if (separatorChars.Contains(cSeparator))
                {
                    sPass = sPass + (iSeparator == 0 ? "" : cSeparator.ToString()) + sWord;
                } else
                {
                    sPass += sWord;
                }
                iRun++;
            }
            return sPass;
        }

        /// <summary>
        /// Returns an empty string when the policy is null or its filters leave no characters.
        /// </summary>
        public string GeneratePolicyPassword(IJalrotorPolicy policy, List<string> userNames = null, bool plausiCheck = false)
        {
            if (policy == null)
            {
                return string.Empty;
            }
            var charsets = new List<HashSet<char>>();
            if (policy.Numbers)
            {
                var numberSet = new HashSet<char>();
                numberSet.UnionWith(NumberChars);
                charsets.Add(numberSet);
            }
            if (policy.UpperCase)
            {
                var upperSet = new HashSet<char>();
                upperSet.UnionWith(UpperChars);
                charsets.Add(upperSet);
            }
            if (policy.LowerCase)
            {
                var lowerSet = new HashSet<char>();
                lowerSet.UnionWith(LowerChars);
                charsets.Add(lowerSet);
            }
            if (policy.SpecialChars)
            {
                var specialSet = new HashSet<char>{};
                specialSet.UnionWith(policy.SpecialCharList);
                charsets.Add(specialSet);
            }
            // The filters run after the sets are built, so NotAllowedChars can empty a whole
            // class, which is then dropped below.
            foreach (var charset in charsets)
            {
                if (!string.IsNullOrEmpty(policy.NotAllowedChars))
                {
                    charset.ExceptWith(policy.NotAllowedChars);
                }
                if (!policy.SimilarChars)
                {
                    charset.ExceptWith(_similarChars);
                }
            }
            // EntfernenLeerer charsets
            charsets = charsets.Where(c => c.Count > 0).ToList();

            var password = string.Empty;
            if (charsets.Count == 0)
            {
                return password;
            }
            var length = charsets.Count;
            var index = 0;
            // Up to 100 attempts; a failed attempt is cleared, so after 100 rejected attempts the
            // result is empty.
            for (var iRetry = 0; iRetry < 100; iRetry++)
            {
                for (var i = 0; i < policy.PasswordLenght; i++)
                {
                    // With plausiCheck the classes are used round-robin through index, e.g.
                    // numbers, upper, lower gives N U L N U for length 5; otherwise each character
                    // picks a class uniformly, whatever its size.
                    var charset = plausiCheck ? charsets[index] : charsets[_rnd.Next(charsets.Count)];
                    var ch = GetRandomCharFromCharList(charset);
                    if (plausiCheck)
                    {
                        // Up to 10 redraws try to avoid a character already in the password; the
                        // last draw is kept even if it repeats.
                        for (var j = 0; j < 10; j++)
                        {
                            if (!password.Contains(ch))
                            {
                                break;
                            }
                            ch = GetRandomCharFromCharList(charset);
                        }
                    }

                    password += ch.ToString();
                    index = index < length - 1 ? index + 1 : 0;
                }
                // With plausiCheck the first attempt is accepted without IsValidPolicyPassword;
                // otherwise an empty list of violations ends the loop.
                if (plausiCheck || policy.IsValidPolicyPassword(password, userNames).Count == 0)
                {
                    break;
                }
                password = string.Empty;
            }
            return password;
        }

        private char GetRandomCharFromCharList(IEnumerable<char> charList)
        {
            // The set is joined into a string on each call so that a position can be drawn by
            // index.
            var charSource = string.Join("", charList);
            var length = charSource.Length;
            var ch = charSource[_rnd.Next(length)];

            return ch;
        }

        /// <summary>
        /// Space, '-' and '_' take one extra character; any other separator takes none.
        /// </summary>
        private int GetSeparatorExtraLength(char separator)
        {
            if (!new[] { ' ', '-', '_' }.Contains(separator))
                return 0;
            return 1;
        }
        private string GetNextPasswordChar(bool useLeet, bool useConsonants)
        {
            string nextChar;
            if (useConsonants)
            {
                nextChar = useLeet ? _phoneticConsonantsLeet[_rnd.Next(_phoneticConsonantsLeet.Length)] : _phoneticConsonants[_rnd.Next(_phoneticConsonants.Length)];
            }
            else
            {
                nextChar = useLeet ? _phoneticVocalsLeet[_rnd.Next(_phoneticVocalsLeet.Length)] : _phoneticVocals[_rnd.Next(_phoneticVocals.Length)];
            }
            return nextChar;
        }


        /// <summary>
        /// Expects a strength of 0–100. Below 50 red stays full and green grows; from 50 on green
        /// stays full and red shrinks. Both percentages are scaled by 2.55, so 25 gives R 255, G
        /// 127 and 75 gives R 127, G 255.
        /// </summary>
        public static SolidColorBrush GetPasswordColor(int strength, int alpha = 255)
        {
            int red, green;
            if (strength < 50)
            {
                red = 100;
                green = strength * 2;
            }
            else
            {
                red = (100-strength) * 2;
                green = 100;
            }
            return new SolidColorBrush(new Color { A = (byte)alpha, R = (byte)(2.55 * red), G = (byte)(2.55 * green), B = 0 });
        }
        /// <summary>
        /// Convert.ToInt32 rounds the 0–100 quality to the nearest int, with halves going to the
        /// even number.
        /// </summary>
        public int CheckPasswordStrength(string password) 
        {
            return Convert.ToInt32(PasswordValidator.Default.CalculatePasswordQuality(password));
        }

        public List<Suggestion> GetPasswordSuggestions(string password)
        {
            return PasswordValidator.Default.GetPasswordSuggestions(password);
        }

        /// <summary>
        /// Makes the Random API draw from RNGCryptoServiceProvider.
        /// </summary>
        private sealed class CryptoRandom : Random
        {
            private readonly RNGCryptoServiceProvider _provider = new RNGCryptoServiceProvider();

            /// <summary>
            /// Takes 64 random bits, keeps the top 53 by shifting right 11 and divides by 2^53,
            /// giving a double in [0, 1); Random's ranged Next calls draw from this Sample.
            /// </summary>
            protected override double Sample()
            {
                var bytes = new byte[8];
                _provider.GetBytes(bytes);
                return (BitConverter.ToUInt64(bytes, 0) >> 11) / (double)(1UL << 53);
            }

            /// <summary>
            /// Scales Sample to the range [0, int.MaxValue).
            /// </summary>
            public override int Next()
            {
                return (int)(Sample() * int.MaxValue);
            }

            public override void NextBytes(byte[] buffer)
            {
                _provider.GetBytes(buffer);
            }
        }

    }
}
