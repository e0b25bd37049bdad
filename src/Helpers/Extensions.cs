/*
 * String extension checks used by the form controls before sending mail: a Turkish identity number
 * checksum, a loose phone pattern and an email pattern. Each returns a bool and throws on null
 * input rather than returning false.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace DaldaTia.Helpers
{
    public static class Extensions
    {
        [Description("TC Kimlik numrasını doğrular")]
        public static bool TcDogrula(this string tcKimlikNo)
        {
            if (tcKimlikNo.Length != 11)
                return false;

            long tckno;
            // Eleven digits with no leading zero; a sign or a space leaves fewer digits and fails.
            if (!Int64.TryParse(tcKimlikNo, out tckno) || tckno < 10000000000)
                return false;
            // Dividing by 100 drops the two check digits. The steps below peel the remaining nine
            // digits from right to left, so d1 ends up as the leading digit.
            long digits = tckno / 100;
            long firstNineDigits = tckno / 100;

            long d9 = digits % 10;
            digits = digits / 10;      //9
            long d8 = digits % 10;
            digits = digits / 10;      //8
            long d7 = digits % 10;
            digits = digits / 10;      //7
            long d6 = digits % 10;
            digits = digits / 10;      //6
            long d5 = digits % 10;
            digits = digits / 10;      //5
            long d4 = digits % 10;
            digits = digits / 10;      //4
            long d3 = digits % 10;
            digits = digits / 10;      //3
            long d2 = digits % 10;
            digits = digits / 10;      //2
            long d1 = digits % 10;

            // Worked example 12345678950: the odd-place sum is 1+3+5+7+9=25 and the even-place sum
            // is 2+4+6+8=20. So c10 = (10 - (75+20) % 10) % 10 = 5 and c11 = (10 - ((20+5)*3 + 25)
            // % 10) % 10 = 0, matching the last two digits.
            long c10 = (10 - (((d1 + d3 + d5 + d7 + d9) * 3 + (d2 + d4 + d6 + d8)) % 10)) % 10;

            long c11 = (10 - ((((d2 + d4 + d6 + d8 + c10) * 3 + (d1 + d3 + d5 + d7 + d9))) % 10)) % 10;

            return (firstNineDigits * 100) + (c10 * 10) + c11 == tckno;
        }

        [Description("Telefon numrasını doğrular")]
        public static bool TelDogrula(this string text)
        {
            // Accepts an optional +90, +9 or 0 prefix, then groups of 3, 3, 2 and 2 digits with
            // optional spaces or dashes between them, as in 0532 123 45 67.
            string pattern =
                      @"(([+]90?)|([0]?))([ ]?)" +
                      @"((([0-9]{3}))|([0-9]{3}))([ ]?)" +
                      @"([0-9]{3})" +
                      @"(\s*[-]?)" +
                      @"([0-9]{2})" +
                      @"(\s*[-]?)" +
                      @"([0-9]{2})";

            Regex regex = new Regex(pattern);
            // The pattern is not anchored, so any ten consecutive digits inside longer text also
            // match.
            return regex.Match(text).Success;

        }


        [Description("E-Mail adresinin doğru formatta olup olmadığını bildirir")]
        public static bool IsValidEmailAddress(this string email)
        {
            Regex checkEmail = new Regex("^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$");
            return checkEmail.IsMatch(email);
        }
    }
}
