/*
 * Formats whole numbers in short scale with one truncated decimal, and checks or pulls digits from
 * text using regular expressions.
 */
using System;
using System.Numerics;
using System.Text.RegularExpressions;
namespace PririTo
{
    public static class StringUtils
    {
        static string[] ShortScaleSymbol = { "K", "M", "B", "T", "q", "Q", "s", "S", "o", "n", "d", "U", "D", "Td", "qd", "Qd", "Sd", "St", "O", "N", "v", "c" };
        public static string GetNumStr(BigInteger num)
        {
            if (num == 0) return num.ToString();
            if (num < 1000) return num.ToString();
            int symbolIndex = -1;
            BigInteger mod = 0;
            // Example 1,234,567: the first pass keeps 567 and leaves 1234, the second keeps 234
            // and leaves 1. Index 1 gives "1.2M".
            while (num >= 1000)
            {
                mod = num % 1000;
                num /= 1000;
                symbolIndex++;
            }
            // Only the first digit of the last remainder is kept, so the value is truncated, not
            // rounded.
            return num + "." + mod.ToString("000").Substring(0, 1) + ShortScaleSymbol[symbolIndex];
        }
        public static string GetNumStr(long num)
        {
            return GetNumStr(new BigInteger(num));
        }
        public static string GetNumStr(float num)
        {
            // Math.Round rounds to the nearest integer, ties to even. NaN and infinity throw.
            return GetNumStr(new BigInteger(Math.Round((double)num)));
        }
        public static int GetIntNumber(string strInput)
        {
            // Every non-digit is removed first, so "a1-b2" gives 12 and signs are lost. Text with
            // no digits throws.
            return Int32.Parse(Regex.Replace(strInput, "[^0-9]+", ""));
        }
        public static bool IsNumber(string strInput)
        {
            // The * lets an empty string count as a number.
            Regex reg = new Regex("^[0-9]*$");
            if (reg.IsMatch(strInput))
                return true;
            else
                return false;
        }
        public static bool IsPhoneNumber(string strInput)
        {
            // Only strings of exactly 11 or exactly 8 digits match.
            Regex reg = new Regex(@"(^\d{11}$)|(^\d{8}$)");
            if (reg.IsMatch(strInput))
                return true;
            else
                return false;
        }
        public static bool IsEmail(string strInput)
        {
            // Surrounding whitespace is allowed. The domain must end in a label of 2 to 5 word
            // characters.
            Regex reg = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
            if (reg.IsMatch(strInput))
                return true;
            else
                return false;
        }
    }
}
