/*
 * Parses a dot-separated version string into an int array and compares two versions component by
 * component. Missing trailing components count as zero, so "1.2" equals "1.2.0", and the hash
 * skips trailing zeros so it agrees with Equals. Null operands make the operators and Equals throw
 * ArgumentNullException instead of returning false.
 */
using System;

namespace telvaro.update.version
{
    class ProgramVersion
    {
        private string version;
        private int[] numbers;
        public int[] Version
        {
            get { return numbers; }
        }

        private static readonly char[] separator = { '.' };

        /// <summary>
        /// int.Parse throws on an empty or non-numeric segment, so "1..2" or "1.a" fails here.
        /// </summary>
        public ProgramVersion(string version)
        {
            int i = 0;
            String[] numList = version.Split(separator);
            this.version = version;
            numbers = new int[numList.Length];
            foreach (String num in numList)
            {
                numbers[i] = int.Parse(num);
                i++;
            }
        }

        #region Comparison

        public static bool operator <(ProgramVersion a, ProgramVersion b)
        {
            int i;

            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                throw new ArgumentNullException();
            }

            int maxLen = Math.Max(a.numbers.Length, b.numbers.Length);

            for (i = 0; i < maxLen; i++)
            {
                var aNum = i < a.numbers.Length ? a.numbers[i] : 0;
                var bNum = i < b.numbers.Length ? b.numbers[i] : 0;

                if (aNum < bNum)
                {
                    return true;
                }

                if (aNum > bNum)
                {
                    return false;
                }
            }

            // Every component is equal, so neither version is less.
            return false;
        }

        public static bool operator >(ProgramVersion a, ProgramVersion b)
        {
            return b < a;
        }

        public static bool operator ==(ProgramVersion a, ProgramVersion b)
        {
            // A null on either side throws, so even `v == null` throws rather than returning
            // false.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                throw new ArgumentNullException();
            }

            return a.Equals(b);
        }

        public static bool operator !=(ProgramVersion a, ProgramVersion b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Equals と同じく末尾の 0 の部分は数えない
            int hash = 0, len = numbers.Length;
            while (len > 0 && numbers[len - 1] == 0) len--;
            // [1,2,0] and [1,2] both hash to 1*31+2 = 33.
            for (int i = 0; i < len; i++) hash = hash * 31 + numbers[i];
            return hash;
        }

        public override bool Equals(Object obj)
        {
            int i;

            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            // A non-ProgramVersion argument throws InvalidCastException here.
            ProgramVersion version = (ProgramVersion)obj;

            var maxLen = Math.Max(numbers.Length, version.numbers.Length);

            for (i = 0; i < maxLen; i++)
            {
                var num1 = i < numbers.Length ? numbers[i] : 0;
                var num2 = i < version.numbers.Length ? version.numbers[i] : 0;

                if (num1 != num2)
                {
                    return false;
                }

            }

            return true;
        }

        #endregion
    }
}
