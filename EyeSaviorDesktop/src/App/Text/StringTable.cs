/*
 * Holds 113 strings as one byte array, which the static constructor restores in place by XOR, and
 * hands each string out through its own accessor. Every accessor passes a fixed slot index, byte
 * offset and byte length to Decode. Decode turns that slice into a string with UTF-8 and stores it
 * in DecodedCache, so later calls for the same slot skip decoding. The slices sit end to end in
 * accessor order: each offset is the previous offset plus the previous length. Because the
 * accessors are static members, the runtime runs the static constructor before the first of them
 * reads the array.
 */
using System; using System.Runtime.InteropServices; using System.Text; using System.IO.Compression;
namespace App.Text
{
    /// <summary>
    /// Auto layout lets the runtime order instance fields freely. This class declares only static
    /// fields, so no instance layout depends on the attribute.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Starts as the literal table. Once the static constructor's loop has run, it holds the
        /// restored bytes that every accessor slices, and all offsets below are byte positions into
        /// it.
        /// </summary>
        internal static byte[] EncodedData;

        /// <summary>
        /// Has one slot per accessor, indices 0 to 112. A null slot means that string has not been
        /// decoded yet, which is what the ?? in each accessor relies on.
        /// </summary>
        internal static string[] DecodedCache;

        /// <summary>
        /// Only the accessors call this, and only on a cache miss. Index, offset and length are
        /// constants fixed per accessor, so offset plus length must stay within EncodedData or
        /// GetString throws ArgumentOutOfRangeException.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            // Length counts bytes, not characters. A slice holding multi-byte UTF-8 sequences
            // yields fewer chars than its length, and a slice that splits a sequence decodes the
            // broken part to replacement characters.
            string text = System.Text.Encoding.UTF8.GetString(EncodedData, offset, length);
            // Storing before returning makes the next call for this index return the cached string
            // directly. If two threads miss the same slot together, each decodes the same bytes
            // and writes an equal string, so either write may stand.
            DecodedCache[index] = text;
            return text;
        }

        /// <summary>
        /// Runs once, before any accessor touches the fields, so the array is already restored by
        /// the time Decode reads it. Running the loop a second time would undo it, since XOR with
        /// the same values is its own inverse.
        /// </summary>
        static StringTable()
        {
            // 113 matches the number of accessors, Text0 through Text112. An accessor added with
            // index 113 would throw IndexOutOfRangeException unless this size grows with it.
            DecodedCache = new string[113];
            // The loop after this literal XORs each byte with its own position and with 170. The
            // int result is cast to byte, so only the low eight bits of the position count: at
            // position 300 the mask is 44 ^ 170 = 134, the same as at position 44. Inserting or
            // removing a byte shifts the mask for every later byte, so all later strings change
            // unless the literal is rebuilt as a whole.
            EncodedData = new byte[]{ 
233, 195, 205, 202, 197, 202, 200, 228, 214, 198, 205, 210, 210, 200, 212, 213, 211, 213, 223, 
153, 223, 207, 204, 209, 219, 208, 209, 197, 223, 216, 218, 154, 207, 242, 237, 218, 239, 249, 
229, 226, 240, 199, 229, 242, 237, 243, 235, 245, 161, 248, 247, 244, 238, 240, 242, 248, 252, 
231, 191, 240, 230, 231, 186, 237, 139, 134, 132, 132, 135, 129, 133, 128, 139, 153, 133, 133, 
163, 158, 129, 182, 155, 141, 145, 150, 140, 168, 159, 155, 177, 159, 153, 148, 152, 131, 167, 
144, 184, 189, 161, 170, 171, 138, 181, 168, 145, 162, 182, 168, 169, 181, 161, 188, 191, 191, 
189, 170, 181, 171, 179, 173, 252, 167, 168, 165, 153, 167, 177, 187, 67, 69, 79, 9, 67, 78, 69, 
67, 2, 66, 80, 81, 74, 78, 71, 68, 78, 82, 87, 87, 30, 72, 85, 83, 86, 92, 71, 114, 89, 89, 64, 
80, 100, 127, 90, 108, 105, 102, 99, 99, 84, 106, 101, 118, 79, 105, 109, 113, 91, 127, 124, 
107, 123, 108, 111, 94, 125, 99, 121, 116, 114, 86, 112, 127, 31, 24, 28, 54, 58, 10, 20, 25, 
35, 7, 10, 20, 21, 19, 1, 1, 59, 11, 8, 11, 17, 7, 21, 16, 19, 7, 21, 21, 53, 2, 6, 3, 47, 10, 
44, 35, 59, 60, 56, 32, 39, 45, 52, 13, 39, 37, 33, 41, 5, 15, 61, 33, 42, 30, 44, 45, 62, 42, 
17, 33, 38, 25, 53, 56, 207, 234, 216, 217, 220, 192, 212, 196, 207, 194, 212, 196, 194, 228, 
209, 215, 204, 222, 249, 204, 202, 208, 254, 207, 219, 212, 216, 197, 216, 210, 199, 198, 213, 
223, 237, 241, 250, 205, 237, 238, 233, 193, 242, 232, 225, 239, 240, 235, 255, 232, 235, 218, 
255, 241, 242, 242, 230, 208, 255, 255, 248, 242, 247, 225, 185, 142, 154, 159, 135, 140, 137, 
174, 138, 134, 131, 138, 165, 136, 138, 139, 159, 152, 140, 144, 145, 145, 191, 146, 156, 157, 
149, 146, 130, 164, 145, 135, 188, 162, 171, 172, 145, 155, 169, 181, 182, 128, 175, 177, 191, 
132, 177, 183, 172, 190, 157, 189, 183, 171, 159, 168, 160, 165, 181, 148, 178, 190, 160, 153, 
75, 73, 77, 69, 106, 64, 66, 76, 86, 70, 100, 78, 72, 70, 80, 76, 85, 85, 123, 75, 71, 79, 72, 
82, 115, 87, 84, 67, 83, 68, 71, 121, 99, 108, 96, 125, 93, 106, 98, 126, 109, 113, 76, 96, 100, 
98, 104, 90, 78, 126, 96, 109, 82, 106, 100, 80, 119, 125, 101, 82, 122, 120, 103, 112, 43, 27, 
24, 36, 1, 1, 5, 25, 13, 17, 19, 45, 7, 5, 1, 9, 37, 47, 29, 1, 10, 50, 19, 19, 27, 7, 31, 3, 5, 
57, 27, 1, 11, 61, 41, 32, 34, 46, 46, 33, 39, 19, 50, 36, 53, 34, 48, 4, 52, 63, 42, 54, 55, 
59, 12, 47, 55, 32, 53, 37, 20, 54, 39, 60, 201, 251, 218, 204, 221, 202, 216, 250, 203, 205, 
196, 206, 209, 212, 244, 215, 213, 216, 221, 202, 205, 214, 210, 218, 225, 198, 195, 193, 211, 
217, 208, 208, 238, 218, 250, 202, 225, 235, 233, 223, 231, 240, 245, 236, 227, 215, 246, 234, 
249, 254, 235, 234, 247, 241, 251, 207, 247, 231, 226, 232, 196, 242, 224, 231, 147, 168, 135, 
156, 128, 155, 168, 130, 149, 141, 178, 132, 144, 130, 150, 145, 169, 152, 153, 151, 179, 144, 
146, 148, 134, 156, 130, 130, 165, 146, 154, 134, 165, 185, 140, 160, 189, 172, 163, 163, 172, 
166, 163, 181, 163, 163, 151, 160, 180, 168, 183, 171, 145, 185, 186, 177, 187, 189, 181, 130, 
179, 163, 160, 188, 68, 76, 91, 101, 79, 77, 73, 65, 125, 119, 69, 89, 82, 116, 81, 86, 74, 94, 
86, 93, 110, 77, 83, 94, 87, 64, 67, 88, 88, 80, 96, 80, 103, 123, 75, 124, 124, 121, 105, 72, 
102, 106, 116, 77, 103, 101, 97, 105, 78, 126, 117, 105, 123, 109, 125, 105, 103, 97, 117, 80, 
110, 126, 103, 89, 11, 9, 13, 5, 58, 10, 1, 29, 7, 17, 1, 21, 19, 21, 1, 38, 15, 9, 14, 28, 59, 
27, 21, 9, 39, 3, 20, 16, 2, 18, 53, 3, 43, 34, 36, 40, 44, 35, 41, 27, 39, 49, 51, 40, 41, 41, 
7, 45, 63, 56, 51, 28, 44, 45, 51, 47, 4, 54, 34, 34, 63, 56, 58, 22, 194, 206, 203, 194, 251, 
221, 192, 130, 231, 218, 197, 242, 199, 209, 205, 202, 200, 255, 221, 202, 213, 203, 211, 205, 
137, 208, 223, 220, 198, 216, 218, 208, 228, 255, 167, 255, 231, 234, 251, 254, 173, 224, 245, 
243, 244, 226, 234, 241, 236, 250, 244, 236, 251, 239, 243, 244, 252, 231, 190, 233, 247, 250, 
248, 186, 175, 146, 141, 186, 143, 153, 133, 130, 144, 167, 133, 146, 141, 147, 139, 149, 193, 
152, 151, 148, 142, 144, 146, 152, 156, 135, 223, 135, 159, 146, 131, 134, 229, 186, 186, 170, 
161, 171, 169, 227, 186, 162, 173, 173, 189, 247, 185, 229, 161, 234, 165, 152, 166, 182, 175, 
158, 179, 163, 164, 184, 185, 185, 128, 176, 82, 95, 106, 69, 65, 76, 71, 86, 18, 25, 16, 92, 
103, 95, 77, 86, 118, 82, 86, 92, 109, 75, 69, 81, 87, 107, 10, 17, 6, 27, 20, 108, 48, 43, 56, 
44, 77, 103, 109, 127, 118, 79, 97, 99, 99, 107, 80, 96, 98, 111, 90, 117, 113, 124, 119, 47, 
81, 102, 98, 103, 115, 91, 125, 123, 15, 56, 28, 16, 2, 10, 93, 44, 6, 9, 21, 18, 18, 2, 0, 38, 
15, 9, 14, 28, 50, 22, 18, 24, 33, 7, 9, 29, 19, 66, 55, 29, 43, 57, 60, 29, 43, 55, 56, 8, 46, 
38, 45, 36, 40, 51, 107, 0, 35, 62, 11, 56, 40, 54, 51, 47, 22, 54, 35, 58, 34, 56, 36, 110, 201, 
196, 197, 217, 193, 193, 201, 195, 214, 140, 214, 200, 195, 208, 215, 138, 217, 206, 202, 207, 
219, 218, 216, 212, 198, 220, 194, 196, 197, 210, 198, 214, 229, 229, 252, 251, 225, 227, 162, 
245, 227, 238, 236, 174, 195, 254, 225, 214, 251, 237, 241, 246, 236, 219, 249, 238, 249, 231, 
255, 225, 173, 244, 251, 248, 154, 132, 134, 140, 128, 155, 195, 155, 139, 134, 151, 146, 201, 
132, 145, 151, 140, 158, 136, 150, 151, 145, 136, 136, 129, 150, 130, 146, 153, 153, 128, 135, 
165, 167, 230, 177, 175, 162, 160, 226, 135, 186, 165, 146, 167, 177, 173, 170, 168, 159, 189, 
170, 181, 171, 179, 173, 233, 176, 191, 188, 166, 184, 186, 176, 68, 95, 7, 95, 71, 74, 91, 94, 
13, 68, 65, 84, 65, 66, 81, 86, 95, 73, 91, 86, 80, 75, 78, 82, 94, 29, 72, 80, 91, 91, 97, 91, 
99, 127, 69, 96, 96, 92, 120, 127, 109, 104, 101, 76, 103, 127, 82, 100, 118, 110, 125, 94, 127, 
106, 123, 120, 83, 125, 119, 125, 115, 56, 81, 108, 15, 56, 9, 31, 7, 0, 30, 41, 7, 16, 11, 21, 
9, 23, 95, 6, 21, 22, 8, 22, 16, 26, 18, 9, 93, 5, 25, 20, 1, 4, 91, 6, 47, 57, 62, 32, 45, 42, 
34, 34, 54, 32, 47, 47, 40, 34, 39, 49, 63, 63, 118, 33, 63, 50, 48, 114, 23, 42, 53, 2, 55, 33, 
61, 58, 216, 239, 205, 218, 197, 219, 195, 221, 153, 192, 207, 204, 214, 200, 202, 192, 212, 207, 
151, 207, 215, 218, 203, 206, 157, 192, 213, 197, 194, 222, 218, 210, 249, 165, 240, 232, 227, 
227, 163, 200, 251, 230, 211, 224, 240, 238, 235, 247, 222, 254, 235, 242, 234, 240, 236, 166, 
241, 252, 253, 225, 249, 249, 241, 251, 158, 196, 158, 128, 139, 152, 159, 194, 148, 138, 133, 
150, 143, 137, 130, 138, 212, 131, 153, 148, 146, 208, 185, 132, 151, 160, 145, 135, 159, 152, 
134, 177, 175, 184, 163, 189, 161, 191, 247, 174, 173, 174, 176, 174, 168, 162, 170, 177, 245, 
173, 177, 188, 169, 172, 243, 171, 187, 182, 167, 184, 184, 190, 160, 251, 82, 74, 69, 69, 0, 
115, 127, 72, 80, 85, 73, 66, 67, 123, 97, 92, 95, 104, 89, 79, 87, 80, 78, 110, 87, 65, 70, 88, 
85, 82, 26, 80, 114, 110, 42, 122, 75, 118, 105, 94, 99, 117, 105, 110, 116, 67, 97, 118, 113, 
111, 119, 105, 91, 102, 121, 78, 115, 101, 121, 126, 100, 68, 113, 103, 28, 2, 11, 12, 29, 27, 
3, 29, 18, 10, 14, 6, 70, 20, 1, 23, 12, 18, 27, 28, 13, 26, 14, 11, 27, 16, 21, 81, 24, 24, 0, 
85, 56, 46, 59, 57, 33, 33, 40, 36, 44, 36, 96, 53, 41, 103, 53, 48, 51, 47, 43, 60, 44, 41, 53, 
62, 55, 115, 62, 62, 34, 119, 38, 48, 217, 219, 199, 199, 202, 198, 194, 202, 142, 131, 203, 200, 
202, 203, 205, 203, 221, 89, 37, 32, 92, 34, 37, 95, 36, 4, 192, 208, 213, 220, 142, 154, 165, 
234, 248, 249, 226, 230, 239, 236, 246, 234, 239, 239, 188, 171, 168, 170, 211, 246, 249, 254, 
251, 236, 179, 254, 253, 253, 228, 227, 249, 251, 203, 229, 139, 158, 155, 140, 192, 134, 143, 
130, 146, 130, 131, 138, 220, 200, 203, 132, 138, 139, 148, 144, 157, 158, 136, 148, 157, 157, 
202, 221, 218, 216, 189, 152, 171, 172, 173, 186, 225, 172, 163, 163, 182, 177, 175, 173, 153, 
183, 168, 164, 163, 245, 177, 186, 177, 242, 181, 179, 182, 182, 168, 151, 185, 185, 160, 147, 
75, 70, 65, 69, 87, 105, 67, 67, 86, 112, 84, 88, 74, 66, 98, 74, 84, 79, 111, 92, 87, 88, 84, 
73, 116, 92, 94, 69, 101, 67, 70, 80, 126, 104, 96, 79, 97, 97, 120, 94, 107, 121, 101, 71, 105, 
117, 97, 98, 104, 116, 109, 119, 122, 75, 121, 101, 102, 67, 113, 101, 126, 81, 125, 114, 31, 
25, 13, 42, 1, 1, 24, 8, 12, 23, 33, 13, 15, 0, 10, 8, 31, 21, 12, 86, 59, 6, 25, 46, 19, 5, 25, 
30, 4, 51, 17, 6, 33, 63, 39, 57, 117, 44, 35, 32, 50, 44, 46, 36, 40, 51, 107, 51, 51, 62, 47, 
42, 113, 43, 57, 48, 34, 54, 34, 48, 34, 34, 38, 48, 201, 196, 198, 207, 199, 200, 217, 223, 
195, 215, 201, 206, 200, 137, 220, 196, 215, 215, 244, 216, 205, 203, 240, 200, 202, 240, 197, 
195, 196, 210, 218, 193, 199, 228, 230, 224, 250, 224, 254, 207, 240, 234, 231, 233, 242, 233, 
225, 246, 233, 180, 221, 224, 251, 204, 253, 235, 251, 252, 226, 213, 243, 228, 255, 225, 133, 
155, 211, 138, 129, 130, 156, 130, 140, 134, 142, 149, 201, 145, 141, 128, 141, 136, 215, 154, 
139, 141, 138, 152, 145, 156, 158, 151, 159, 144, 129, 135, 171, 191, 161, 166, 160, 225, 180, 
172, 175, 175, 224, 238, 131, 190, 161, 150, 187, 173, 177, 182, 172, 155, 185, 174, 185, 167, 
191, 161, 237, 180, 187, 184, 90, 68, 70, 76, 64, 91, 3, 91, 75, 70, 87, 82, 9, 74, 69, 76, 84, 
76, 81, 87, 90, 80, 75, 19, 74, 82, 93, 93, 117, 66, 70, 67, 111, 78, 108, 96, 122, 76, 99, 99, 
118, 102, 120, 117, 75, 98, 106, 112, 121, 116, 109, 117, 122, 63, 114, 114, 102, 51, 115, 121, 
115, 116, 127, 53, 11, 27, 24, 5, 7, 12, 13, 25, 11, 12, 14, 65, 19, 23, 0, 4, 14, 30, 11
};        for (int index = 0; index < EncodedData.Length; index++)        {            EncodedData[index] = (byte)(EncodedData[index] ^ index ^ 170);        }    }

        /// <summary>
        /// Reads bytes 0 to 6. The next accessor starts at 7 = 0 + 7, and every following offset
        /// keeps this pattern.
        /// </summary>
        public static string Text0() { return (DecodedCache[0] ?? Decode(0, 0, 7)); }

        public static string Text1() { return (DecodedCache[1] ?? Decode(1, 7, 4)); }

        /// <summary>
        /// Covers bytes 11 through 30, so Text3 begins at 31. Changing a length here without moving
        /// every later offset would make neighbouring slices overlap or leave gaps.
        /// </summary>
        public static string Text2() { return (DecodedCache[2] ?? Decode(2, 11, 20)); }

        public static string Text3() { return (DecodedCache[3] ?? Decode(3, 31, 36)); }

        public static string Text4() { return (DecodedCache[4] ?? Decode(4, 67, 9)); }

        public static string Text5() { return (DecodedCache[5] ?? Decode(5, 76, 25)); }

        public static string Text6() { return (DecodedCache[6] ?? Decode(6, 101, 9)); }

        public static string Text7() { return (DecodedCache[7] ?? Decode(7, 110, 14)); }

        public static string Text8() { return (DecodedCache[8] ?? Decode(8, 124, 31)); }

        public static string Text9() { return (DecodedCache[9] ?? Decode(9, 155, 13)); }

        /// <summary>
        /// Each accessor is independent. Calling Text10 decodes only bytes 168 to 175 and leaves
        /// every other slot null until its own accessor runs.
        /// </summary>
        public static string Text10() { return (DecodedCache[10] ?? Decode(10, 168, 8)); }

        public static string Text11() { return (DecodedCache[11] ?? Decode(11, 176, 13)); }

        public static string Text12() { return (DecodedCache[12] ?? Decode(12, 189, 11)); }

        public static string Text13() { return (DecodedCache[13] ?? Decode(13, 200, 25)); }

        public static string Text14() { return (DecodedCache[14] ?? Decode(14, 225, 20)); }

        public static string Text15() { return (DecodedCache[15] ?? Decode(15, 245, 5)); }

        public static string Text16() { return (DecodedCache[16] ?? Decode(16, 250, 7)); }

        public static string Text17() { return (DecodedCache[17] ?? Decode(17, 257, 17)); }

        public static string Text18() { return (DecodedCache[18] ?? Decode(18, 274, 19)); }

        public static string Text19() { return (DecodedCache[19] ?? Decode(19, 293, 4)); }

        /// <summary>
        /// Offsets and lengths are byte positions in the restored array. A string changed to a
        /// different UTF-8 byte count needs this length and every later offset changed together;
        /// here 297 + 10 = 307 gives the start of Text21.
        /// </summary>
        public static string Text20() { return (DecodedCache[20] ?? Decode(20, 297, 10)); }

        public static string Text21() { return (DecodedCache[21] ?? Decode(21, 307, 20)); }

        public static string Text22() { return (DecodedCache[22] ?? Decode(22, 327, 15)); }

        public static string Text23() { return (DecodedCache[23] ?? Decode(23, 342, 19)); }

        public static string Text24() { return (DecodedCache[24] ?? Decode(24, 361, 4)); }

        public static string Text25() { return (DecodedCache[25] ?? Decode(25, 365, 9)); }

        public static string Text26() { return (DecodedCache[26] ?? Decode(26, 374, 14)); }

        public static string Text27() { return (DecodedCache[27] ?? Decode(27, 388, 6)); }

        public static string Text28() { return (DecodedCache[28] ?? Decode(28, 394, 21)); }

        public static string Text29() { return (DecodedCache[29] ?? Decode(29, 415, 21)); }

        /// <summary>
        /// A three-byte slice can hold one to three characters, depending on how the restored bytes
        /// form UTF-8 sequences. The slot keeps whatever count results.
        /// </summary>
        public static string Text30() { return (DecodedCache[30] ?? Decode(30, 436, 3)); }

        public static string Text31() { return (DecodedCache[31] ?? Decode(31, 439, 12)); }

        public static string Text32() { return (DecodedCache[32] ?? Decode(32, 451, 18)); }

        public static string Text33() { return (DecodedCache[33] ?? Decode(33, 469, 20)); }

        public static string Text34() { return (DecodedCache[34] ?? Decode(34, 489, 13)); }

        public static string Text35() { return (DecodedCache[35] ?? Decode(35, 502, 11)); }

        public static string Text36() { return (DecodedCache[36] ?? Decode(36, 513, 13)); }

        public static string Text37() { return (DecodedCache[37] ?? Decode(37, 526, 19)); }

        public static string Text38() { return (DecodedCache[38] ?? Decode(38, 545, 6)); }

        public static string Text39() { return (DecodedCache[39] ?? Decode(39, 551, 16)); }

        /// <summary>
        /// The slot index and the method number must agree. If Text40 pointed at another slot, it
        /// would return whichever string that slot had cached first.
        /// </summary>
        public static string Text40() { return (DecodedCache[40] ?? Decode(40, 567, 5)); }

        public static string Text41() { return (DecodedCache[41] ?? Decode(41, 572, 14)); }

        public static string Text42() { return (DecodedCache[42] ?? Decode(42, 586, 6)); }

        public static string Text43() { return (DecodedCache[43] ?? Decode(43, 592, 12)); }

        public static string Text44() { return (DecodedCache[44] ?? Decode(44, 604, 18)); }

        public static string Text45() { return (DecodedCache[45] ?? Decode(45, 622, 13)); }

        public static string Text46() { return (DecodedCache[46] ?? Decode(46, 635, 18)); }

        public static string Text47() { return (DecodedCache[47] ?? Decode(47, 653, 17)); }

        public static string Text48() { return (DecodedCache[48] ?? Decode(48, 670, 18)); }

        public static string Text49() { return (DecodedCache[49] ?? Decode(49, 688, 20)); }

        /// <summary>
        /// Text49 and Text50 are both 20 bytes long, but each reads its own range, starting at 688
        /// and 708. Equal lengths say nothing about equal content.
        /// </summary>
        public static string Text50() { return (DecodedCache[50] ?? Decode(50, 708, 20)); }

        public static string Text51() { return (DecodedCache[51] ?? Decode(51, 728, 15)); }

        public static string Text52() { return (DecodedCache[52] ?? Decode(52, 743, 17)); }

        public static string Text53() { return (DecodedCache[53] ?? Decode(53, 760, 15)); }

        /// <summary>
        /// Even a long slice like this 56-byte one costs one GetString call the first time and none
        /// after, because the result stays in slot 54.
        /// </summary>
        public static string Text54() { return (DecodedCache[54] ?? Decode(54, 775, 56)); }

        public static string Text55() { return (DecodedCache[55] ?? Decode(55, 831, 45)); }

        public static string Text56() { return (DecodedCache[56] ?? Decode(56, 876, 7)); }

        public static string Text57() { return (DecodedCache[57] ?? Decode(57, 883, 20)); }

        public static string Text58() { return (DecodedCache[58] ?? Decode(58, 903, 5)); }

        public static string Text59() { return (DecodedCache[59] ?? Decode(59, 908, 13)); }

        public static string Text60() { return (DecodedCache[60] ?? Decode(60, 921, 11)); }

        public static string Text61() { return (DecodedCache[61] ?? Decode(61, 932, 19)); }

        /// <summary>
        /// A one-byte slice always decodes to exactly one character.
        /// </summary>
        public static string Text62() { return (DecodedCache[62] ?? Decode(62, 951, 1)); }

        public static string Text63() { return (DecodedCache[63] ?? Decode(63, 952, 14)); }

        public static string Text64() { return (DecodedCache[64] ?? Decode(64, 966, 1)); }

        public static string Text65() { return (DecodedCache[65] ?? Decode(65, 967, 22)); }

        public static string Text66() { return (DecodedCache[66] ?? Decode(66, 989, 1)); }

        public static string Text67() { return (DecodedCache[67] ?? Decode(67, 990, 16)); }

        /// <summary>
        /// Slices 68 to 70 are among the longest, at 61, 60 and 55 bytes, and run end to end from
        /// 1006 to 1181.
        /// </summary>
        public static string Text68() { return (DecodedCache[68] ?? Decode(68, 1006, 61)); }

        public static string Text69() { return (DecodedCache[69] ?? Decode(69, 1067, 60)); }

        public static string Text70() { return (DecodedCache[70] ?? Decode(70, 1127, 55)); }

        public static string Text71() { return (DecodedCache[71] ?? Decode(71, 1182, 4)); }

        public static string Text72() { return (DecodedCache[72] ?? Decode(72, 1186, 3)); }

        public static string Text73() { return (DecodedCache[73] ?? Decode(73, 1189, 6)); }

        public static string Text74() { return (DecodedCache[74] ?? Decode(74, 1195, 3)); }

        public static string Text75() { return (DecodedCache[75] ?? Decode(75, 1198, 5)); }

        public static string Text76() { return (DecodedCache[76] ?? Decode(76, 1203, 10)); }

        /// <summary>
        /// Text77 to Text80 take 58, 47, 47 and 47 bytes. They start at 1213 and end just before
        /// 1412, where Text81 begins.
        /// </summary>
        public static string Text77() { return (DecodedCache[77] ?? Decode(77, 1213, 58)); }

        public static string Text78() { return (DecodedCache[78] ?? Decode(78, 1271, 47)); }

        public static string Text79() { return (DecodedCache[79] ?? Decode(79, 1318, 47)); }

        public static string Text80() { return (DecodedCache[80] ?? Decode(80, 1365, 47)); }

        public static string Text81() { return (DecodedCache[81] ?? Decode(81, 1412, 30)); }

        /// <summary>
        /// Text82 and Text83 each read one byte, at 1442 and 1443, so Text84 starts at 1444.
        /// </summary>
        public static string Text82() { return (DecodedCache[82] ?? Decode(82, 1442, 1)); }

        public static string Text83() { return (DecodedCache[83] ?? Decode(83, 1443, 1)); }

        public static string Text84() { return (DecodedCache[84] ?? Decode(84, 1444, 16)); }

        public static string Text85() { return (DecodedCache[85] ?? Decode(85, 1460, 16)); }

        public static string Text86() { return (DecodedCache[86] ?? Decode(86, 1476, 16)); }

        public static string Text87() { return (DecodedCache[87] ?? Decode(87, 1492, 30)); }

        public static string Text88() { return (DecodedCache[88] ?? Decode(88, 1522, 31)); }

        public static string Text89() { return (DecodedCache[89] ?? Decode(89, 1553, 6)); }

        /// <summary>
        /// Every accessor returns through the same ?? pattern, so after the first call the cost is
        /// one array read and a null check.
        /// </summary>
        public static string Text90() { return (DecodedCache[90] ?? Decode(90, 1559, 3)); }

        public static string Text91() { return (DecodedCache[91] ?? Decode(91, 1562, 46)); }

        public static string Text92() { return (DecodedCache[92] ?? Decode(92, 1608, 45)); }

        public static string Text93() { return (DecodedCache[93] ?? Decode(93, 1653, 1)); }

        public static string Text94() { return (DecodedCache[94] ?? Decode(94, 1654, 5)); }

        public static string Text95() { return (DecodedCache[95] ?? Decode(95, 1659, 10)); }

        public static string Text96() { return (DecodedCache[96] ?? Decode(96, 1669, 9)); }

        public static string Text97() { return (DecodedCache[97] ?? Decode(97, 1678, 10)); }

        public static string Text98() { return (DecodedCache[98] ?? Decode(98, 1688, 11)); }

        public static string Text99() { return (DecodedCache[99] ?? Decode(99, 1699, 8)); }

        public static string Text100() { return (DecodedCache[100] ?? Decode(100, 1707, 10)); }

        public static string Text101() { return (DecodedCache[101] ?? Decode(101, 1717, 4)); }

        public static string Text102() { return (DecodedCache[102] ?? Decode(102, 1721, 10)); }

        public static string Text103() { return (DecodedCache[103] ?? Decode(103, 1731, 16)); }

        public static string Text104() { return (DecodedCache[104] ?? Decode(104, 1747, 63)); }

        public static string Text105() { return (DecodedCache[105] ?? Decode(105, 1810, 7)); }

        public static string Text106() { return (DecodedCache[106] ?? Decode(106, 1817, 24)); }

        public static string Text107() { return (DecodedCache[107] ?? Decode(107, 1841, 57)); }

        public static string Text108() { return (DecodedCache[108] ?? Decode(108, 1898, 1)); }

        /// <summary>
        /// Length 0 reads nothing and yields an empty string. That string is non-null, so slot 109
        /// counts as cached after the first call. Text110 therefore starts at the same offset,
        /// 1899.
        /// </summary>
        public static string Text109() { return (DecodedCache[109] ?? Decode(109, 1899, 0)); }

        /// <summary>
        /// Starts at 1899, the same offset as the zero-length slice before it, and ends at 1947,
        /// leaving Text111 to begin at 1948.
        /// </summary>
        public static string Text110() { return (DecodedCache[110] ?? Decode(110, 1899, 49)); }

        public static string Text111() { return (DecodedCache[111] ?? Decode(111, 1948, 20)); }

        /// <summary>
        /// The last slice ends at byte 2002 (1968 + 35 - 1). Its index, 112, is the highest slot
        /// DecodedCache holds.
        /// </summary>
        public static string Text112() { return (DecodedCache[112] ?? Decode(112, 1968, 35)); }
    }
}
