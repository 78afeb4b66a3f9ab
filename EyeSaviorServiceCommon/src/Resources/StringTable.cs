/*
 * Holds a fixed set of 23 UTF-8 strings packed into one byte array, and returns each one by index.
 * The static constructor fills a null cache and unmasks the byte array in place. Each GetTextN
 * accessor then reads its own slice of the bytes and decodes it on first use. The accessor stores
 * the decoded string in the cache so later calls skip decoding.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Resources;

namespace Resources
{
    /// <summary>
    /// Used only through static members; the accessors depend on the static constructor having run
    /// first, which the runtime ensures before any static member is touched.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    class StringTable
    {
        /// <summary>
        /// After the static constructor this holds unmasked UTF-8 bytes, and every string's slice
        /// is read from it by offset and length.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// One slot per accessor, indexed 0 to 22; a null slot means that string has not been
        /// decoded yet.
        /// </summary>
        internal static string[] CachedStrings;

        /// <summary>
        /// Decodes the byte range [offset, offset + length) and stores the result in the cache
        /// slot, so each accessor decodes at most once per successful call.
        /// </summary>
        private static string DecodeAndCache(int index, int offset, int length)
        {
            // GetString throws if offset or length fall outside EncodedBytes, so the hard-coded
            // slices must stay within the array.
            string text = Encoding.UTF8.GetString(EncodedBytes, offset, length);
            CachedStrings[index] = text;
            return text;
        }

        /// <summary>
        /// The null-coalescing operator returns the cached string when present and otherwise
        /// decodes it; the slices are laid end to end, each offset being the previous offset plus
        /// length, so slice 1 starts at 0 + 23 = 23.
        /// </summary>
        public static string GetText0() { return CachedStrings[0] ?? DecodeAndCache(0, 0, 23); }
        /// <summary>
        /// Reads bytes 23 through 79, since 23 + 57 = 80 is where GetText2 begins.
        /// </summary>
        public static string GetText1() { return CachedStrings[1] ?? DecodeAndCache(1, 23, 57); }
        public static string GetText2() { return CachedStrings[2] ?? DecodeAndCache(2, 80, 31); }
        public static string GetText3() { return CachedStrings[3] ?? DecodeAndCache(3, 111, 30); }
        public static string GetText4() { return CachedStrings[4] ?? DecodeAndCache(4, 141, 17); }
        public static string GetText5() { return CachedStrings[5] ?? DecodeAndCache(5, 158, 13); }
        public static string GetText6() { return CachedStrings[6] ?? DecodeAndCache(6, 171, 17); }
        public static string GetText7() { return CachedStrings[7] ?? DecodeAndCache(7, 188, 41); }
        /// <summary>
        /// Slice 9 starts at the same offset, 229, because this slice has length 0.
        /// </summary>
        public static string GetText8() { return CachedStrings[8] ?? DecodeAndCache(8, 229, 0); }
        public static string GetText9() { return CachedStrings[9] ?? DecodeAndCache(9, 229, 11); }
        public static string GetText10() { return CachedStrings[10] ?? DecodeAndCache(10, 240, 40); }
        public static string GetText11() { return CachedStrings[11] ?? DecodeAndCache(11, 280, 9); }
        public static string GetText12() { return CachedStrings[12] ?? DecodeAndCache(12, 289, 12); }
        public static string GetText13() { return CachedStrings[13] ?? DecodeAndCache(13, 301, 8); }
        public static string GetText14() { return CachedStrings[14] ?? DecodeAndCache(14, 309, 34); }
        public static string GetText15() { return CachedStrings[15] ?? DecodeAndCache(15, 343, 16); }
        public static string GetText16() { return CachedStrings[16] ?? DecodeAndCache(16, 359, 23); }
        public static string GetText17() { return CachedStrings[17] ?? DecodeAndCache(17, 382, 8); }
        public static string GetText18() { return CachedStrings[18] ?? DecodeAndCache(18, 390, 17); }
        public static string GetText19() { return CachedStrings[19] ?? DecodeAndCache(19, 407, 30); }
        public static string GetText20() { return CachedStrings[20] ?? DecodeAndCache(20, 437, 20); }
        public static string GetText21() { return CachedStrings[21] ?? DecodeAndCache(21, 457, 16); }
        /// <summary>
        /// The last slice ends at 473 + 7 = 480.
        /// </summary>
        public static string GetText22() { return CachedStrings[22] ?? DecodeAndCache(22, 473, 7); }

        static StringTable()
        {
            // Sized to match the 23 accessors; each slot starts as null.
            CachedStrings = new string[23];
            EncodedBytes = new byte[] { 221, 200, 206, 137, 221, 202, 222, 219, 203, 192, 197, 129, 207, 201, 205, 209, 211, 218, 212, 208, 196, 218, 216, 238, 247, 255, 245, 242, 226, 151, 158, 149, 204, 217, 199, 196, 174, 216, 229, 227, 177, 177, 223, 209, 232, 215, 193, 235, 238, 242, 236, 224, 190, 200, 212, 216, 192, 214, 176, 210, 247, 231, 224, 252, 133, 133, 200, 133, 135, 132, 137, 205, 197, 198, 200, 162, 169, 170, 193, 194, 169, 158, 138, 143, 151, 156, 153, 221, 155, 128, 208, 134, 153, 133, 159, 156, 164, 172, 228, 233, 186, 166, 161, 168, 226, 170, 179, 225, 189, 247, 185, 150, 185, 169, 189, 188, 176, 158, 169, 169, 189, 145, 162, 184, 177, 191, 160, 187, 79, 88, 91, 104, 74, 69, 89, 94, 86, 78, 69, 79, 82, 114, 87, 64, 123, 78, 76, 86, 124, 77, 85, 90, 90, 71, 94, 84, 69, 68, 119, 71, 115, 123, 124, 102, 79, 107, 104, 127, 103, 112, 115, 66, 116, 126, 116, 113, 117, 90, 124, 125, 108, 122, 111, 110, 70, 122, 125, 116, 120, 114, 96, 59, 26, 2, 24, 12, 84, 64, 67, 1, 13, 0, 1, 13, 14, 8, 23, 17, 85, 62, 1, 28, 45, 30, 10, 20, 29, 1, 35, 20, 4, 1, 29, 22, 47, 100, 51, 121, 51, 38, 34, 36, 54, 42, 33, 45, 47, 61, 33, 33, 63, 35, 59, 60, 46, 43, 53, 50, 60, 115, 39, 57, 63, 59, 49, 117, 196, 196, 220, 192, 200, 214, 197, 195, 197, 131, 193, 205, 202, 195, 197, 209, 219, 155, 219, 209, 223, 209, 219, 216, 247, 202, 213, 226, 215, 193, 221, 218, 248, 248, 237, 253, 250, 230, 226, 234, 241, 173, 248, 236, 234, 226, 242, 224, 232, 226, 247, 247, 251, 252, 243, 232, 254, 247, 176, 255, 249, 227, 180, 246, 133, 134, 152, 133, 139, 155, 137, 205, 145, 130, 150, 136, 136, 128, 196, 150, 159, 143, 140, 144, 144, 152, 143, 145, 157, 146, 148, 152, 152, 144, 212, 134, 175, 191, 188, 160, 160, 168, 191, 174, 173, 182, 172, 165, 230, 169, 171, 177, 250, 183, 183, 184, 186, 255, 175, 184, 166, 167, 185, 191, 177, 164, 176, 188, 89, 91, 71, 90, 75, 75, 97, 66, 76, 74, 84, 78, 84, 116, 71, 68, 84, 125, 89, 80, 82, 90, 88, 120, 75, 86, 99, 80, 64, 94, 91, 71, 42, 74, 122, 109, 123, 102, 98, 98, 34, 79, 105, 102, 110, 115, 36, 86, 127, 117, 107, 118, 108, 92, 115, 115, 116, 122, 119, 100, 100, 114, 112, 70, 15, 25, 1, 8, 2, 63, 3, 31, 22, 46, 1, 15, 19, 6, 8, 39, 8, 18, 31, 17, 10, 17, 25, 14, 1, 48, 17, 1, 2, 30, 27, 27 };
            // Unmasks each byte in place once, so the accessors see the decoded bytes and never
            // repeat this step.
            for (int index = 0; index < EncodedBytes.Length; index++)
            {
                // The mask combines the byte's position with the constant 170; the cast to byte
                // keeps only the low 8 bits, so from position 256 on, the position's contribution
                // repeats.
                EncodedBytes[index] = (byte)(EncodedBytes[index] ^ index ^ 170);
            }
        }
    }
}
