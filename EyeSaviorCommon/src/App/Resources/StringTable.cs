/*
 * Holds 127 text entries packed into one byte array and returns each as a string on demand. The
 * static constructor fills EncodedData and XORs every byte in place with a key built from its own
 * position. Each GetTextN getter then checks its slot in CachedStrings and, on the first call
 * only, has DecodeAndCache read a fixed byte range as UTF-8 and store the result there. The ranges
 * sit end to end in index order, from offset 0 up to byte 3397. Both arrays are shared static
 * state, and the runtime finishes the constructor before any getter can read them.
 */
namespace App.Resources
{
    using System.Runtime.InteropServices;
    using System.Text;

    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Starts as the literal table and is rewritten in place by the static constructor, so
        /// after construction it holds the bytes the getters read as UTF-8. It is not readonly, so
        /// any code in the assembly can still change it.
        /// </summary>
        internal static byte[] EncodedData;
        /// <summary>
        /// One slot per getter, GetText0 to GetText126, so 127 slots. A null slot means that entry
        /// has not been decoded yet. Each getter uses the index in its own name.
        /// </summary>
        internal static string[] CachedStrings;

        /// <summary>
        /// Because the class declares an explicit static constructor, the runtime runs it exactly
        /// once, just before the first access to any static member. No getter can reach EncodedData
        /// before the XOR pass below has finished.
        /// </summary>
        static StringTable()
        {
            // Sized to match the 127 getters. An index of 127 or more would throw
            // IndexOutOfRangeException.
            CachedStrings = new string[127];
            EncodedData = new byte[] {
                194, 223, 220, 217, 221, 204, 195, 216, 206, 199, 128, 207, 201, 211, 132, 198, 213, 213, 222, 208, 
                217, 202, 206, 216, 146, 195, 194, 222, 206, 206, 148, 225, 226, 238, 168, 234, 225, 225, 248, 255, 237, 239, 
                160, 241, 233, 238, 234, 241, 233, 187, 245, 236, 237, 235, 188, 252, 254, 255, 176, 249, 247, 225, 241, 181, 
                153, 159, 154, 128, 141, 155, 128, 148, 194, 138, 142, 130, 148, 130, 133, 150, 147, 149, 159, 217, 166, 223, 
                138, 156, 158, 134, 149, 130, 216, 163, 156, 144, 184, 174, 232, 164, 187, 188, 184, 237, 160, 166, 224, 160, 
                178, 231, 168, 160, 187, 168, 172, 249, 170, 168, 179, 253, 177, 188, 190, 165, 164, 184, 184, 245, 90, 68, 
                65, 71, 90, 92, 2, 8, 70, 66, 84, 68, 6, 124, 1, 81, 82, 73, 93, 88, 90, 98, 28, 24, 31, 6, 92, 84, 
                64, 82, 88, 21, 47, 103, 103, 110, 105, 106, 126, 45, 47, 35, 37, 108, 99, 116, 119, 100, 125, 126, 61, 119, 123, 104, 
                112, 116, 124, 118, 101, 127, 121, 117, 103, 112, 24, 29, 13, 13, 78, 27, 13, 30, 9, 67, 5, 25, 5, 2, 20, 17, 
                19, 20, 22, 12, 16, 23, 29, 19, 22, 31, 21, 21, 86, 18, 12, 22, 47, 59, 60, 32, 33, 33, 108, 34, 36, 99, 
                52, 56, 54, 34, 100, 62, 106, 38, 116, 121, 23, 44, 8, 56, 32, 62, 57, 63, 55, 35, 61, 59, 205, 139, 211, 152, 
                211, 234, 212, 206, 199, 211, 212, 200, 201, 201, 229, 203, 222, 201, 215, 208, 218, 236, 200, 207, 211, 199, 213, 214, 207, 244, 
                192, 218, 248, 206, 240, 234, 235, 255, 248, 228, 237, 237, 193, 244, 242, 232, 198, 247, 217, 244, 246, 237, 236, 240, 240, 241, 
                247, 225, 213, 255, 247, 245, 248, 240, 175, 147, 139, 140, 158, 155, 133, 130, 140, 160, 129, 143, 136, 136, 144, 164, 143, 143, 
                151, 187, 140, 150, 155, 149, 134, 157, 149, 130, 133, 178, 140, 150, 175, 187, 188, 160, 161, 161, 136, 168, 177, 183, 178, 174, 
                191, 151, 172, 188, 169, 178, 187, 184, 178, 146, 179, 179, 187, 167, 191, 163, 147, 175, 183, 176, 90, 95, 65, 70, 64, 105, 
                69, 67, 70, 106, 78, 85, 67, 85, 84, 74, 86, 90, 76, 86, 76, 122, 68, 94, 87, 67, 68, 88, 89, 89, 115, 80, 
                126, 72, 96, 104, 96, 97, 105, 97, 70, 113, 105, 119, 99, 66, 124, 102, 127, 107, 108, 112, 113, 113, 91, 120, 102, 80, 
                120, 112, 120, 121, 113, 121, 45, 10, 1, 7, 43, 23, 15, 8, 18, 23, 9, 14, 8, 32, 1, 17, 55, 20, 22, 16, 
                10, 16, 14, 63, 0, 26, 23, 25, 2, 25, 17, 6, 57, 14, 48, 42, 43, 63, 56, 36, 45, 45, 7, 36, 50, 10, 
                43, 43, 51, 47, 55, 43, 29, 62, 44, 60, 48, 58, 60, 56, 34, 62, 49, 38, 239, 211, 203, 204, 222, 219, 197, 194, 
                204, 228, 197, 213, 246, 207, 221, 214, 211, 216, 217, 213, 243, 208, 210, 212, 198, 220, 194, 194, 243, 207, 215, 208, 250, 255, 
                225, 230, 224, 198, 226, 249, 231, 241, 240, 238, 234, 230, 240, 234, 232, 213, 237, 245, 242, 218, 228, 254, 247, 227, 228, 248, 
                249, 249, 198, 240, 141, 130, 155, 157, 139, 157, 191, 136, 140, 144, 143, 147, 178, 158, 148, 128, 191, 131, 155, 156, 142, 139, 
                149, 146, 156, 160, 149, 159, 133, 152, 134, 184, 171, 165, 169, 174, 171, 189, 159, 168, 172, 176, 175, 179, 136, 178, 168, 169, 
                159, 163, 187, 188, 174, 171, 181, 178, 188, 128, 181, 165, 155, 184, 186, 188, 94, 68, 90, 107, 92, 70, 75, 69, 86, 77, 
                69, 82, 85, 98, 92, 70, 95, 75, 76, 80, 81, 81, 111, 72, 65, 67, 85, 95, 82, 82, 80, 112, 114, 104, 
                109, 121, 122, 102, 99, 99, 87, 109, 107, 111, 105, 112, 106, 86, 127, 117, 107, 118, 108, 63, 108, 114, 97, 103, 48, 101, 
                119, 100, 127, 102, 74, 8, 7, 28, 0, 27, 76, 4, 17, 67, 64, 21, 7, 20, 15, 22, 90, 24, 23, 12, 16, 11, 
                92, 27, 29, 1, 80, 81, 31, 4, 84, 6, 41, 42, 38, 39, 39, 33, 43, 109, 33, 44, 46, 47, 35, 36, 48, 32, 
                62, 123, 53, 54, 48, 54, 40, 50, 32, 32, 35, 50, 55, 57, 116, 39, 207, 216, 221, 197, 218, 149, 140, 195, 215, 206, 
                194, 196, 212, 135, 203, 195, 154, 214, 215, 215, 215, 203, 211, 207, 193, 147, 141, 145, 205, 135, 201, 153, 170, 248, 235, 232, 
                224, 175, 255, 249, 227, 247, 229, 161, 187, 167, 255, 180, 231, 210, 252, 164, 229, 175, 225, 177, 178, 192, 245, 255, 229, 248, 
                230, 222, 131, 133, 140, 212, 149, 222, 145, 193, 194, 167, 133, 146, 133, 149, 141, 149, 142, 146, 151, 151, 195, 132, 206, 128, 
                187, 151, 205, 138, 198, 138, 216, 213, 154, 164, 186, 189, 128, 174, 161, 168, 255, 184, 241, 188, 234, 231, 151, 160, 180, 168, 
                183, 171, 138, 166, 172, 184, 239, 136, 171, 227, 171, 138, 135, 176, 70, 78, 75, 93, 14, 5, 12, 107, 80, 76, 77, 1, 
                113, 78, 74, 22, 8, 100, 104, 75, 81, 92, 89, 78, 65, 19, 103, 89, 83, 69, 81, 21, 90, 121, 103, 106, 107, 124, 
                127, 68, 70, 35, 61, 33, 65, 98, 112, 74, 109, 117, 125, 107, 66, 81, 83, 61, 93, 68, 94, 84, 68, 55, 57, 53, 
                70, 75, 72, 70, 78, 2, 31, 14, 13, 13, 20, 19, 9, 11, 8, 0, 8, 91, 17, 23, 23, 11, 21, 28, 30, 26, 
                10, 20, 18, 87, 7, 22, 34, 46, 44, 60, 34, 38, 34, 42, 98, 45, 37, 57, 50, 103, 48, 55, 59, 53, 43, 48, 
                42, 54, 51, 51, 114, 50, 54, 37, 51, 37, 116, 117, 134, 139, 202, 220, 200, 201, 201, 223, 130, 208, 201, 219, 195, 135, 153, 133, 
                154, 200, 217, 213, 132, 159, 156, 219, 211, 223, 138, 145, 197, 212, 220, 208, 238, 254, 228, 224, 224, 232, 172, 254, 246, 236, 240, 241, 
                227, 227, 168, 165, 244, 244, 184, 247, 251, 232, 188, 233, 250, 250, 254, 246, 229, 183, 252, 244, 154, 155, 141, 135, 139, 139, 159, 136, 
                140, 144, 143, 147, 198, 130, 138, 132, 152, 151, 157, 157, 222, 132, 204, 128, 177, 156, 133, 157, 146, 215, 154, 154, 190, 235, 171, 187, 
                171, 174, 184, 168, 226, 162, 181, 181, 169, 234, 166, 183, 179, 188, 176, 173, 176, 186, 175, 174, 242, 160, 160, 189, 191, 185, 177, 251, 
                103, 66, 91, 68, 79, 91, 79, 69, 2, 65, 69, 85, 81, 66, 65, 75, 26, 83, 65, 74, 74, 90, 78, 88, 65, 90, 
                67, 17, 87, 69, 70, 84, 115, 43, 100, 108, 96, 104, 120, 101, 113, 45, 105, 111, 111, 115, 109, 100, 118, 114, 98, 124, 122, 63, 
                127, 104, 96, 97, 117, 127, 98, 55, 98, 116, 6, 30, 13, 73, 26, 0, 76, 22, 82, 30, 3, 14, 19, 11, 0, 69, 20, 20, 
                12, 89, 12, 26, 29, 25, 82, 30, 31, 31, 31, 3, 27, 7, 106, 41, 58, 32, 41, 39, 56, 35, 39, 48, 51, 97, 
                54, 40, 55, 49, 51, 53, 63, 121, 63, 49, 53, 48, 51, 39, 57, 62, 56, 119, 55, 52, 198, 199, 202, 200, 205, 196, 
                140, 195, 205, 215, 201, 199, 223, 232, 202, 228, 212, 210, 213, 216, 202, 214, 211, 211, 247, 221, 212, 210, 217, 194, 216, 209, 
                170, 229, 231, 253, 174, 238, 226, 228, 239, 226, 244, 228, 227, 233, 241, 241, 252, 182, 160, 239, 251, 237, 239, 244, 253, 253, 
                176, 245, 249, 242, 231, 181, 132, 132, 156, 201, 134, 142, 154, 136, 194, 151, 136, 132, 198, 148, 133, 136, 159, 219, 158, 150, 
                140, 146, 157, 137, 210, 155, 132, 133, 134, 132, 206, 218, 229, 188, 191, 190, 224, 187, 169, 174, 175, 167, 238, 164, 179, 232, 
                176, 160, 182, 190, 181, 188, 170, 173, 165, 242, 165, 160, 255, 161, 163, 181, 184, 188, 73, 4, 73, 77, 74, 93, 73, 94, 
                81, 12, 67, 78, 83, 75, 64, 5, 84, 84, 76, 25, 76, 90, 93, 89, 18, 82, 84, 85, 68, 82, 71, 70, 42, 95, 
                96, 108, 124, 106, 44, 96, 119, 112, 116, 33, 100, 98, 36, 100, 110, 59, 116, 124, 127, 108, 104, 61, 102, 100, 127, 49, 117, 120, 
                122, 97, 24, 4, 4, 73, 30, 0, 5, 3, 22, 16, 64, 0, 8, 3, 68, 17, 18, 30, 88, 24, 12, 13, 29, 4, 
                1, 83, 29, 4, 5, 3, 84, 23, 47, 107, 39, 47, 110, 42, 61, 56, 35, 47, 96, 45, 35, 41, 35, 49, 50, 117, 
                12, 49, 59, 127, 63, 50, 60, 39, 34, 62, 58, 119, 36, 58, 195, 197, 220, 218, 142, 194, 217, 222, 214, 131, 200, 192, 208, 194, 
                132, 200, 213, 213, 215, 205, 209, 209, 213, 222, 146, 234, 144, 199, 215, 219, 193, 208, 249, 165, 197, 230, 224, 224, 248, 226, 236, 230, 
                195, 244, 228, 238, 231, 214, 234, 247, 241, 247, 251, 228, 199, 181, 168, 179, 185, 204, 235, 219, 253, 251, 143, 138, 154, 186, 
                158, 131, 133, 131, 135, 152, 187, 146, 131, 148, 151, 140, 149, 149, 216, 138, 137, 150, 136, 158, 154, 150, 148, 209, 141, 199, 
                137, 150, 166, 162, 173, 167, 186, 239, 183, 253, 191, 227, 179, 164, 178, 231, 183, 176, 169, 171, 189, 183, 186, 186, 184, 253, 
                161, 167, 177, 165, 179, 247, 160, 186, 10, 80, 25, 84, 76, 93, 67, 76, 70, 64, 65, 82, 82, 78, 74, 66, 
                26, 104, 77, 74, 78, 90, 82, 89, 98, 65, 95, 82, 83, 68, 71, 92, 100, 108, 77, 127, 107, 97, 120, 45, 
                121, 51, 125, 98, 105, 114, 104, 97, 58, 117, 119, 109, 62, 108, 121, 105, 50, 90, 99, 66, 99, 100, 100, 112, 4, 15, 
                13, 13, 45, 0, 2, 11, 11, 4, 21, 19, 3, 3, 55, 0, 8, 18, 25, 21, 46, 16, 14, 9, 49, 18, 28, 24, 
                20, 5, 21, 1, 35, 36, 38, 10, 59, 61, 58, 40, 18, 44, 41, 47, 50, 52, 16, 32, 55, 43, 61, 43, 63, 43, 
                41, 47, 55, 16, 49, 61, 63, 53, 38, 52, 222, 194, 199, 199, 237, 218, 222, 219, 199, 243, 207, 200, 200, 211, 215, 240, 201, 222, 
                249, 204, 202, 208, 254, 207, 219, 212, 216, 197, 216, 210, 199, 198, 217, 232, 250, 236, 235, 225, 205, 248, 246, 236, 194, 243, 239, 224, 
                236, 241, 244, 254, 235, 234, 223, 251, 246, 232, 225, 231, 253, 244, 248, 227, 217, 244, 132, 158, 137, 133, 172, 157, 133, 138, 138, 151, 
                142, 132, 149, 148, 135, 138, 143, 151, 156, 217, 144, 144, 136, 221, 128, 150, 145, 149, 214, 148, 129, 135, 184, 174, 166, 189, 238, 173, 
                190, 164, 165, 171, 180, 175, 163, 180, 183, 150, 191, 183, 189, 186, 170, 186, 184, 144, 189, 189, 185, 165, 185, 165, 167, 188, 68, 66, 
                92, 64, 79, 67, 69, 87, 71, 71, 67, 78, 83, 75, 64, 5, 84, 84, 76, 25, 89, 90, 72, 29, 80, 65, 89, 86, 
                94, 67, 90, 80, 121, 120, 40, 109, 111, 123, 109, 45, 100, 108, 114, 33, 107, 104, 106, 108, 110, 116, 106, 57, 101, 47, 97, 121, 
                119, 96, 117, 125, 115, 116, 96, 124, 4, 12, 72, 4, 1, 1, 5, 25, 13, 17, 19, 91, 70, 28, 84, 24, 20, 20, 
                88, 24, 26, 21, 9, 14, 6, 18, 18, 29, 19, 87, 7, 16, 38, 46, 43, 61, 43, 43, 108, 32, 45, 45, 41, 53, 
                41, 53, 55, 101, 59, 41, 61, 121, 49, 49, 48, 52, 60, 54, 61, 62, 56, 62, 32, 58, 216, 216, 136, 200, 220, 202, 140, 194, 
                204, 207, 201, 207, 195, 135, 197, 194, 219, 210, 214, 244, 215, 209, 129, 198, 130, 206, 156, 145, 251, 214, 204, 136, 241, 186, 245, 167, 
                174, 204, 249, 255, 240, 230, 238, 245, 187, 252, 182, 248, 232, 254, 236, 235, 247, 250, 234, 248, 246, 179, 224, 249, 239, 228, 253, 246, 
                139, 135, 200, 132, 129, 129, 133, 153, 141, 145, 192, 154, 214, 154, 222, 197, 129, 202, 133, 191, 159, 150, 144, 152, 150, 211, 132, 158, 
                214, 133, 145, 129, 184, 162, 173, 191, 171, 239, 161, 162, 172, 170, 180, 174, 180, 231, 167, 164, 170, 186, 186, 176, 178, 182, 168, 180, 
                183, 160, 240, 183, 185, 165, 244, 184, 69, 69, 65, 93, 65, 93, 12, 86, 18, 94, 82, 68, 65, 78, 87, 81, 
                95, 73, 81, 87, 89, 31, 79, 88, 92, 64, 95, 67, 22, 76, 4, 72, 127, 101, 122, 108, 105, 102, 127, 121, 
                103, 113, 105, 111, 97, 39, 119, 96, 116, 104, 119, 107, 62, 100, 44, 96, 97, 118, 100, 101, 127, 121, 115, 53, 25, 14, 
                4, 12, 13, 27, 9, 9, 66, 16, 5, 15, 21, 8, 22, 69, 1, 75, 5, 28, 12, 13, 19, 15, 82, 4, 24, 24, 
                26, 18, 84, 26, 58, 46, 38, 32, 32, 40, 108, 62, 39, 49, 41, 32, 42, 103, 52, 42, 40, 47, 120, 121, 59, 45, 46, 50, 
                32, 115, 39, 57, 63, 59, 49, 117, 216, 206, 201, 205, 199, 193, 203, 141, 209, 198, 210, 200, 199, 203, 132, 213, 213, 201, 204, 153, 
                158, 217, 213, 211, 219, 192, 216, 212, 210, 151, 216, 218, 229, 251, 168, 169, 237, 224, 249, 225, 230, 163, 238, 238, 242, 167, 247, 241, 
                245, 235, 184, 234, 251, 237, 245, 252, 254, 179, 224, 254, 228, 227, 180, 230, 143, 153, 129, 136, 130, 207, 156, 130, 144, 151, 192, 141, 
                137, 136, 148, 197, 159, 149, 156, 156, 154, 223, 143, 152, 128, 154, 145, 157, 214, 135, 155, 135, 190, 235, 164, 166, 161, 191, 236, 190, 
                182, 172, 176, 177, 163, 163, 183, 160, 168, 178, 185, 181, 254, 175, 179, 175, 166, 243, 171, 225, 171, 247, 187, 165, 79, 69, 
                77, 77, 103, 97, 101, 121, 70, 70, 86, 72, 69, 66, 4, 74, 84, 27, 72, 86, 76, 75, 28, 70, 2, 78, 16, 88, 
                88, 94, 64, 92, 107, 103, 97, 115, 107, 107, 126, 104, 97, 102, 105, 119, 99, 99, 36, 126, 42, 102, 56, 110, 119, 107, 116, 61, 
                100, 114, 124, 100, 115, 55, 111, 36, 23, 24, 13, 27, 7, 14, 0, 77, 18, 12, 18, 21, 70, 3, 13, 22, 25, 20, 
                22, 23, 27, 28, 8, 24, 22, 83, 11, 65, 11, 4, 17, 1, 62, 34, 38, 46, 110, 63, 62, 34, 54, 44, 35, 46, 
                42, 103, 55, 49, 59, 47, 61, 121, 42, 48, 124, 20, 60, 58, 36, 34, 34, 54, 38, 33, 195, 197, 207, 137, 202, 221, 197, 219, 
                199, 209, 211, 213, 199, 213, 208, 204, 212, 220, 152, 208, 208, 209, 217, 207, 146, 192, 213, 195, 223, 214, 216, 149, 238, 249, 225, 255, 
                235, 253, 255, 232, 240, 234, 225, 237, 166, 247, 235, 247, 238, 187, 241, 247, 255, 252, 232, 244, 228, 246, 188, 177, 243, 229, 230, 250, 
                152, 203, 155, 157, 143, 155, 137, 205, 144, 130, 137, 146, 131, 131, 145, 139, 155, 153, 148, 156, 222, 139, 147, 221, 155, 157, 153, 133, 
                159, 150, 152, 156, 176, 174, 232, 173, 171, 185, 165, 174, 167, 227, 232, 182, 167, 174, 176, 172, 180, 188, 248, 191, 177, 173, 252, 148, 
                156, 154, 132, 241, 164, 178, 167, 165, 69, 69, 91, 76, 7, 70, 88, 13, 85, 66, 83, 1, 72, 72, 80, 5, 74, 84, 
                75, 74, 87, 93, 80, 88, 18, 71, 95, 17, 89, 71, 81, 91, 42, 111, 109, 127, 103, 108, 105, 120, 108, 102, 120, 113, 99, 100, 
                112, 96, 126, 59, 107, 109, 127, 107, 121, 61, 125, 117, 48, 117, 100, 126, 98, 112, 24, 75, 7, 10, 13, 26, 30, 8, 6, 67, 
                23, 0, 15, 19, 13, 11, 29, 91, 11, 13, 17, 15, 12, 20, 28, 20, 80, 24, 24, 25, 17, 7, 106, 47, 58, 32, 
                56, 42, 62, 97, 98, 52, 33, 40, 50, 46, 42, 34, 122, 61, 55, 43, 126, 36, 108, 32, 34, 33, 63, 50, 51, 36, 
                39, 60, 196, 204, 136, 197, 193, 192, 220, 141, 199, 205, 196, 196, 194, 213, 193, 201, 219, 194, 209, 215, 217, 159, 245, 243, 251, 231, 
                144, 210, 217, 218, 217, 212, 228, 239, 237, 251, 252, 224, 254, 173, 245, 235, 233, 237, 227, 167, 247, 224, 244, 255, 241, 247, 249, 191, 
                213, 211, 219, 199, 226, 244, 250, 246, 237, 252, 132, 140, 200, 187, 175, 187, 169, 205, 129, 140, 141, 140, 135, 137, 128, 201, 218, 140, 
                145, 141, 150, 223, 138, 156, 158, 134, 149, 209, 141, 199, 137, 167, 139, 159, 141, 244, 181, 255, 177, 168, 176, 177, 175, 179, 230, 176, 
                172, 172, 182, 190, 248, 170, 187, 177, 184, 180, 188, 180, 240, 131, 151, 131, 145, 166, 94, 68, 88, 89, 71, 65, 75, 13, 10, 74, 
                78, 79, 67, 85, 13, 5, 94, 73, 81, 79, 91, 77, 28, 92, 92, 87, 16, 65, 68, 88, 87, 80, 121, 120, 97, 103, 
                105, 47, 96, 98, 109, 115, 82, 64, 82, 66, 36, 74, 116, 72, 125, 119, 109, 112, 110, 94, 122, 114, 126, 118, 115, 115, 56, 53, 
                6, 30, 16, 73, 83, 79, 76, 24, 12, 6, 24, 17, 3, 4, 16, 0, 30, 91, 21, 28, 13, 12, 29, 26, 23, 83, 
                2, 20, 21, 18, 29, 3, 47, 47, 114, 105, 12, 27, 15, 46, 45, 54, 44, 37, 102, 41, 43, 49, 122, 63, 61, 53, 
                55, 41, 57, 47, 114, 62, 53, 34, 37, 54, 51, 48, 138, 223, 199, 137, 205, 195, 197, 200, 204, 215, 128, 218, 150, 218, 136, 133, 
                206, 201, 193, 208, 208, 216, 156, 201, 221, 147, 194, 212, 211, 196, 192, 212, 232, 231, 225, 250, 230, 175, 239, 226, 236, 237, 229, 226, 
                242, 238, 235, 235, 249, 244, 237, 245, 250, 191, 242, 242, 230, 179, 243, 254, 248, 249, 241, 246, 158, 203, 139, 133, 135, 138, 130, 153, 
                194, 151, 136, 132, 148, 130, 130, 138, 136, 158, 216, 139, 155, 146, 147, 139, 155, 157, 151, 209, 149, 155, 157, 144, 164, 191, 232, 178, 
                254, 178, 236, 171, 176, 172, 173, 225, 168, 168, 176, 172, 188, 178, 187, 184, 170, 182, 179, 179, 242, 191, 185, 162, 162, 247, 183, 180, 
                70, 72, 93, 69, 79, 91, 73, 73, 2, 65, 82, 72, 65, 79, 80, 75, 95, 72, 75, 25, 87, 76, 28, 29, 83, 93, 
                89, 92, 87, 67, 93, 91, 109, 43, 106, 123, 103, 104, 100, 121, 108, 102, 115, 114, 38, 115, 107, 37, 58, 122, 118, 112, 115, 126, 
                104, 116, 125, 125, 48, 127, 121, 99, 52, 102, 30, 10, 26, 29, 11, 11, 64, 77, 20, 2, 12, 20, 3, 71, 17, 11, 25, 19, 
                25, 23, 25, 26, 24, 93, 1, 7, 31, 1, 6, 18, 16, 85, 63, 59, 44, 40, 58, 38, 34, 42, 98, 33, 50, 40, 
                33, 47, 48, 43, 63, 40, 43, 121, 60, 58, 63, 60, 39, 32, 53, 113, 57, 49, 116, 60, 196, 221, 201, 197, 199, 203, 
                140, 194, 210, 198, 210, 192, 210, 206, 203, 203, 154, 222, 192, 218, 219, 207, 200, 212, 221, 221, 144, 194, 211, 195, 192, 220, 
                228, 236, 168, 224, 224, 251, 233, 255, 242, 236, 236, 224, 242, 232, 246, 165, 238, 244, 184, 226, 174, 226, 188, 252, 252, 250, 
                253, 240, 226, 254, 251, 251, 202, 142, 134, 141, 139, 139
             };
            // Runs once over the whole table. XOR undoes itself, so running this pass a second
            // time would turn the bytes back into the literal values.
            for (int i = 0; i < EncodedData.Length; i++)
            {
                // The key is the low byte of i ^ 170, because the cast to byte keeps only the low
                // 8 bits. At position 0 the key is 170. At position 300 it is 300 ^ 170 = 390,
                // whose low byte is 390 − 256 = 134. Keys therefore repeat only every 256
                // positions.
                EncodedData[i] = (byte) (EncodedData[i] ^ i ^ 170);
            }
        }

        /// <summary>
        /// Reads count bytes starting at offset as UTF-8 and records the string in
        /// CachedStrings[index], so later calls skip the decoding. The count is in bytes, not
        /// characters, so a range that holds multi-byte sequences gives a shorter string. GetString
        /// throws ArgumentOutOfRangeException if offset + count goes past the end of EncodedData.
        /// </summary>
        private static string DecodeAndCache(int index, int offset, int count)
        {
            string value = Encoding.UTF8.GetString(EncodedData, offset, count);
            // If two threads reach an empty slot at the same time, each decodes the same bytes and
            // stores an equal string. The later write replaces the earlier one, and both callers
            // get the same text.
            CachedStrings[index] = value;
            return value;
        }

        /// <summary>
        /// Uses bytes 0 to 4. The null-coalescing check means the decoding runs only while slot 0
        /// is still null.
        /// </summary>
        public static string GetText0()
        {
            return CachedStrings[0] ?? DecodeAndCache(0, 0, 5);
        }

        /// <summary>
        /// Starts at 5, right where GetText0's five bytes end (0 + 5), and covers bytes 5 to 30.
        /// </summary>
        public static string GetText1()
        {
            return CachedStrings[1] ?? DecodeAndCache(1, 5, 26);
        }

        /// <summary>
        /// 31 = 5 + 26. Its 62 bytes end at 92, the byte just before GetText3's offset.
        /// </summary>
        public static string GetText2()
        {
            return CachedStrings[2] ?? DecodeAndCache(2, 31, 62);
        }

        /// <summary>
        /// 93 = 31 + 62. It covers bytes 93 to 134.
        /// </summary>
        public static string GetText3()
        {
            return CachedStrings[3] ?? DecodeAndCache(3, 93, 42);
        }

        /// <summary>
        /// 135 = 93 + 42. It takes 51 bytes, up to byte 185.
        /// </summary>
        public static string GetText4()
        {
            return CachedStrings[4] ?? DecodeAndCache(4, 135, 51);
        }

        /// <summary>
        /// 186 = 135 + 51. It covers bytes 186 to 210.
        /// </summary>
        public static string GetText5()
        {
            return CachedStrings[5] ?? DecodeAndCache(5, 186, 25);
        }

        /// <summary>
        /// 211 = 186 + 25. Its 50 bytes reach byte 260.
        /// </summary>
        public static string GetText6()
        {
            return CachedStrings[6] ?? DecodeAndCache(6, 211, 50);
        }

        /// <summary>
        /// 261 = 211 + 50. It covers bytes 261 to 288.
        /// </summary>
        public static string GetText7()
        {
            return CachedStrings[7] ?? DecodeAndCache(7, 261, 28);
        }

        /// <summary>
        /// 289 = 261 + 28. Its 31 bytes end at 319.
        /// </summary>
        public static string GetText8()
        {
            return CachedStrings[8] ?? DecodeAndCache(8, 289, 31);
        }

        /// <summary>
        /// 320 = 289 + 31. It covers bytes 320 to 348.
        /// </summary>
        public static string GetText9()
        {
            return CachedStrings[9] ?? DecodeAndCache(9, 320, 29);
        }

        /// <summary>
        /// 349 = 320 + 29. It covers bytes 349 to 379.
        /// </summary>
        public static string GetText10()
        {
            return CachedStrings[10] ?? DecodeAndCache(10, 349, 31);
        }

        /// <summary>
        /// 380 = 349 + 31. It covers bytes 380 to 404.
        /// </summary>
        public static string GetText11()
        {
            return CachedStrings[11] ?? DecodeAndCache(11, 380, 25);
        }

        /// <summary>
        /// 405 = 380 + 25. Its 24 bytes end at 428.
        /// </summary>
        public static string GetText12()
        {
            return CachedStrings[12] ?? DecodeAndCache(12, 405, 24);
        }

        /// <summary>
        /// 429 = 405 + 24. It covers bytes 429 to 451.
        /// </summary>
        public static string GetText13()
        {
            return CachedStrings[13] ?? DecodeAndCache(13, 429, 23);
        }

        /// <summary>
        /// 452 = 429 + 23. It covers bytes 452 to 480.
        /// </summary>
        public static string GetText14()
        {
            return CachedStrings[14] ?? DecodeAndCache(14, 452, 29);
        }

        /// <summary>
        /// 481 = 452 + 29. Its 31 bytes end at 511.
        /// </summary>
        public static string GetText15()
        {
            return CachedStrings[15] ?? DecodeAndCache(15, 481, 31);
        }

        /// <summary>
        /// 512 = 481 + 31. Bytes from 512 on are keyed by i ^ 170 with the low byte only, so this
        /// range reuses the keys of positions 256 onward.
        /// </summary>
        public static string GetText16()
        {
            return CachedStrings[16] ?? DecodeAndCache(16, 512, 28);
        }

        /// <summary>
        /// 540 = 512 + 28. It covers bytes 540 to 564.
        /// </summary>
        public static string GetText17()
        {
            return CachedStrings[17] ?? DecodeAndCache(17, 540, 25);
        }

        /// <summary>
        /// 565 = 540 + 25. It covers bytes 565 to 591.
        /// </summary>
        public static string GetText18()
        {
            return CachedStrings[18] ?? DecodeAndCache(18, 565, 27);
        }

        /// <summary>
        /// 592 = 565 + 27. Its 32 bytes end at 623.
        /// </summary>
        public static string GetText19()
        {
            return CachedStrings[19] ?? DecodeAndCache(19, 592, 32);
        }

        /// <summary>
        /// 624 = 592 + 32. It covers bytes 624 to 652.
        /// </summary>
        public static string GetText20()
        {
            return CachedStrings[20] ?? DecodeAndCache(20, 624, 29);
        }

        /// <summary>
        /// 653 = 624 + 29. It is an 18-byte range, bytes 653 to 670.
        /// </summary>
        public static string GetText21()
        {
            return CachedStrings[21] ?? DecodeAndCache(21, 653, 18);
        }

        /// <summary>
        /// 671 = 653 + 18. It covers bytes 671 to 692.
        /// </summary>
        public static string GetText22()
        {
            return CachedStrings[22] ?? DecodeAndCache(22, 671, 22);
        }

        /// <summary>
        /// 693 = 671 + 22. It covers bytes 693 to 713.
        /// </summary>
        public static string GetText23()
        {
            return CachedStrings[23] ?? DecodeAndCache(23, 693, 21);
        }

        /// <summary>
        /// 714 = 693 + 21. It covers bytes 714 to 730.
        /// </summary>
        public static string GetText24()
        {
            return CachedStrings[24] ?? DecodeAndCache(24, 714, 17);
        }

        /// <summary>
        /// 731 = 714 + 17. It is only 4 bytes long, 731 to 734, so it gives at most four
        /// characters.
        /// </summary>
        public static string GetText25()
        {
            return CachedStrings[25] ?? DecodeAndCache(25, 731, 4);
        }

        /// <summary>
        /// 735 = 731 + 4. It covers bytes 735 to 761.
        /// </summary>
        public static string GetText26()
        {
            return CachedStrings[26] ?? DecodeAndCache(26, 735, 27);
        }

        /// <summary>
        /// 762 = 735 + 27. Its 55 bytes make it one of the longer entries, ending at 816.
        /// </summary>
        public static string GetText27()
        {
            return CachedStrings[27] ?? DecodeAndCache(27, 762, 55);
        }

        /// <summary>
        /// 817 = 762 + 55. It covers bytes 817 to 855.
        /// </summary>
        public static string GetText28()
        {
            return CachedStrings[28] ?? DecodeAndCache(28, 817, 39);
        }

        /// <summary>
        /// 856 = 817 + 39. It covers bytes 856 to 893.
        /// </summary>
        public static string GetText29()
        {
            return CachedStrings[29] ?? DecodeAndCache(29, 856, 38);
        }

        /// <summary>
        /// 894 = 856 + 38. Its 46 bytes end at 939.
        /// </summary>
        public static string GetText30()
        {
            return CachedStrings[30] ?? DecodeAndCache(30, 894, 46);
        }

        /// <summary>
        /// 940 = 894 + 46. It covers bytes 940 to 947.
        /// </summary>
        public static string GetText31()
        {
            return CachedStrings[31] ?? DecodeAndCache(31, 940, 8);
        }

        /// <summary>
        /// A single byte at 948 (940 + 8). A 1-byte range always decodes to exactly one character,
        /// because UTF-8 maps a lone byte either to itself or to one replacement character.
        /// </summary>
        public static string GetText32()
        {
            return CachedStrings[32] ?? DecodeAndCache(32, 948, 1);
        }

        /// <summary>
        /// 949 = 948 + 1. It covers bytes 949 to 956.
        /// </summary>
        public static string GetText33()
        {
            return CachedStrings[33] ?? DecodeAndCache(33, 949, 8);
        }

        /// <summary>
        /// 957 = 949 + 8. It is 3 bytes, 957 to 959.
        /// </summary>
        public static string GetText34()
        {
            return CachedStrings[34] ?? DecodeAndCache(34, 957, 3);
        }

        /// <summary>
        /// 960 = 957 + 3. It is 2 bytes, 960 and 961.
        /// </summary>
        public static string GetText35()
        {
            return CachedStrings[35] ?? DecodeAndCache(35, 960, 2);
        }

        /// <summary>
        /// 962 = 960 + 2. It is 3 bytes, 962 to 964.
        /// </summary>
        public static string GetText36()
        {
            return CachedStrings[36] ?? DecodeAndCache(36, 962, 3);
        }

        /// <summary>
        /// 965 = 962 + 3. It is 2 bytes, 965 and 966.
        /// </summary>
        public static string GetText37()
        {
            return CachedStrings[37] ?? DecodeAndCache(37, 965, 2);
        }

        /// <summary>
        /// 967 = 965 + 2. It covers bytes 967 to 988.
        /// </summary>
        public static string GetText38()
        {
            return CachedStrings[38] ?? DecodeAndCache(38, 967, 22);
        }

        /// <summary>
        /// 989 = 967 + 22. Its 35 bytes end at 1023.
        /// </summary>
        public static string GetText39()
        {
            return CachedStrings[39] ?? DecodeAndCache(39, 989, 35);
        }

        /// <summary>
        /// 1024 = 989 + 35. It covers bytes 1024 to 1039.
        /// </summary>
        public static string GetText40()
        {
            return CachedStrings[40] ?? DecodeAndCache(40, 1024, 16);
        }

        /// <summary>
        /// 1040 = 1024 + 16. It is 6 bytes long.
        /// </summary>
        public static string GetText41()
        {
            return CachedStrings[41] ?? DecodeAndCache(41, 1040, 6);
        }

        /// <summary>
        /// 1046 = 1040 + 6. It covers bytes 1046 to 1050.
        /// </summary>
        public static string GetText42()
        {
            return CachedStrings[42] ?? DecodeAndCache(42, 1046, 5);
        }

        /// <summary>
        /// 1051 = 1046 + 5. Its 43 bytes end at 1093.
        /// </summary>
        public static string GetText43()
        {
            return CachedStrings[43] ?? DecodeAndCache(43, 1051, 43);
        }

        /// <summary>
        /// 1094 = 1051 + 43. It covers bytes 1094 to 1111.
        /// </summary>
        public static string GetText44()
        {
            return CachedStrings[44] ?? DecodeAndCache(44, 1094, 18);
        }

        /// <summary>
        /// 1112 = 1094 + 18. It covers bytes 1112 to 1151.
        /// </summary>
        public static string GetText45()
        {
            return CachedStrings[45] ?? DecodeAndCache(45, 1112, 40);
        }

        /// <summary>
        /// 1152 = 1112 + 40. Its 42 bytes end at 1193.
        /// </summary>
        public static string GetText46()
        {
            return CachedStrings[46] ?? DecodeAndCache(46, 1152, 42);
        }

        /// <summary>
        /// 1194 = 1152 + 42. It covers bytes 1194 to 1225.
        /// </summary>
        public static string GetText47()
        {
            return CachedStrings[47] ?? DecodeAndCache(47, 1194, 32);
        }

        /// <summary>
        /// 1226 = 1194 + 32. It covers bytes 1226 to 1258.
        /// </summary>
        public static string GetText48()
        {
            return CachedStrings[48] ?? DecodeAndCache(48, 1226, 33);
        }

        /// <summary>
        /// 1259 = 1226 + 33. It covers bytes 1259 to 1285.
        /// </summary>
        public static string GetText49()
        {
            return CachedStrings[49] ?? DecodeAndCache(49, 1259, 27);
        }

        /// <summary>
        /// 1286 = 1259 + 27. It covers bytes 1286 to 1306.
        /// </summary>
        public static string GetText50()
        {
            return CachedStrings[50] ?? DecodeAndCache(50, 1286, 21);
        }

        /// <summary>
        /// 1307 = 1286 + 21. It covers bytes 1307 to 1323.
        /// </summary>
        public static string GetText51()
        {
            return CachedStrings[51] ?? DecodeAndCache(51, 1307, 17);
        }

        /// <summary>
        /// 1324 = 1307 + 17. It is 2 bytes, so it yields one or two characters.
        /// </summary>
        public static string GetText52()
        {
            return CachedStrings[52] ?? DecodeAndCache(52, 1324, 2);
        }

        /// <summary>
        /// 1326 = 1324 + 2. It covers bytes 1326 to 1330.
        /// </summary>
        public static string GetText53()
        {
            return CachedStrings[53] ?? DecodeAndCache(53, 1326, 5);
        }

        /// <summary>
        /// 1331 = 1326 + 5. It covers bytes 1331 to 1368.
        /// </summary>
        public static string GetText54()
        {
            return CachedStrings[54] ?? DecodeAndCache(54, 1331, 38);
        }

        /// <summary>
        /// 1369 = 1331 + 38. Its 49 bytes end at 1417.
        /// </summary>
        public static string GetText55()
        {
            return CachedStrings[55] ?? DecodeAndCache(55, 1369, 49);
        }

        /// <summary>
        /// 1418 = 1369 + 49. It covers bytes 1418 to 1440.
        /// </summary>
        public static string GetText56()
        {
            return CachedStrings[56] ?? DecodeAndCache(56, 1418, 23);
        }

        /// <summary>
        /// 1441 = 1418 + 23. At 81 bytes, ending at 1521, this is the longest range in the table.
        /// </summary>
        public static string GetText57()
        {
            return CachedStrings[57] ?? DecodeAndCache(57, 1441, 81);
        }

        /// <summary>
        /// 1522 = 1441 + 81. It covers bytes 1522 to 1569.
        /// </summary>
        public static string GetText58()
        {
            return CachedStrings[58] ?? DecodeAndCache(58, 1522, 48);
        }

        /// <summary>
        /// 1570 = 1522 + 48. It covers bytes 1570 to 1590.
        /// </summary>
        public static string GetText59()
        {
            return CachedStrings[59] ?? DecodeAndCache(59, 1570, 21);
        }

        /// <summary>
        /// A single byte at 1591 (1570 + 21).
        /// </summary>
        public static string GetText60()
        {
            return CachedStrings[60] ?? DecodeAndCache(60, 1591, 1);
        }

        /// <summary>
        /// 1592 = 1591 + 1. It is 2 bytes.
        /// </summary>
        public static string GetText61()
        {
            return CachedStrings[61] ?? DecodeAndCache(61, 1592, 2);
        }

        /// <summary>
        /// A single byte at 1594 (1592 + 2).
        /// </summary>
        public static string GetText62()
        {
            return CachedStrings[62] ?? DecodeAndCache(62, 1594, 1);
        }

        /// <summary>
        /// 1595 = 1594 + 1. It is 2 bytes, 1595 and 1596.
        /// </summary>
        public static string GetText63()
        {
            return CachedStrings[63] ?? DecodeAndCache(63, 1595, 2);
        }

        /// <summary>
        /// 1597 = 1595 + 2. It covers bytes 1597 to 1610.
        /// </summary>
        public static string GetText64()
        {
            return CachedStrings[64] ?? DecodeAndCache(64, 1597, 14);
        }

        /// <summary>
        /// 1611 = 1597 + 14. It covers bytes 1611 to 1630.
        /// </summary>
        public static string GetText65()
        {
            return CachedStrings[65] ?? DecodeAndCache(65, 1611, 20);
        }

        /// <summary>
        /// 1631 = 1611 + 20. It covers bytes 1631 to 1667.
        /// </summary>
        public static string GetText66()
        {
            return CachedStrings[66] ?? DecodeAndCache(66, 1631, 37);
        }

        /// <summary>
        /// 1668 = 1631 + 37. It covers bytes 1668 to 1706.
        /// </summary>
        public static string GetText67()
        {
            return CachedStrings[67] ?? DecodeAndCache(67, 1668, 39);
        }

        /// <summary>
        /// 1707 = 1668 + 39. It covers bytes 1707 to 1731.
        /// </summary>
        public static string GetText68()
        {
            return CachedStrings[68] ?? DecodeAndCache(68, 1707, 25);
        }

        /// <summary>
        /// 1732 = 1707 + 25. It covers bytes 1732 to 1751.
        /// </summary>
        public static string GetText69()
        {
            return CachedStrings[69] ?? DecodeAndCache(69, 1732, 20);
        }

        /// <summary>
        /// 1752 = 1732 + 20. It covers bytes 1752 to 1773.
        /// </summary>
        public static string GetText70()
        {
            return CachedStrings[70] ?? DecodeAndCache(70, 1752, 22);
        }

        /// <summary>
        /// 1774 = 1752 + 22. Its 33 bytes end at 1806.
        /// </summary>
        public static string GetText71()
        {
            return CachedStrings[71] ?? DecodeAndCache(71, 1774, 33);
        }

        /// <summary>
        /// 1807 = 1774 + 33. It covers bytes 1807 to 1823.
        /// </summary>
        public static string GetText72()
        {
            return CachedStrings[72] ?? DecodeAndCache(72, 1807, 17);
        }

        /// <summary>
        /// 1824 = 1807 + 17. It covers bytes 1824 to 1853.
        /// </summary>
        public static string GetText73()
        {
            return CachedStrings[73] ?? DecodeAndCache(73, 1824, 30);
        }

        /// <summary>
        /// 1854 = 1824 + 30. It covers bytes 1854 to 1869.
        /// </summary>
        public static string GetText74()
        {
            return CachedStrings[74] ?? DecodeAndCache(74, 1854, 16);
        }

        /// <summary>
        /// 1870 = 1854 + 16. It covers bytes 1870 to 1902.
        /// </summary>
        public static string GetText75()
        {
            return CachedStrings[75] ?? DecodeAndCache(75, 1870, 33);
        }

        /// <summary>
        /// 1903 = 1870 + 33. It covers bytes 1903 to 1918.
        /// </summary>
        public static string GetText76()
        {
            return CachedStrings[76] ?? DecodeAndCache(76, 1903, 16);
        }

        /// <summary>
        /// 1919 = 1903 + 16. It is 11 bytes, up to 1929.
        /// </summary>
        public static string GetText77()
        {
            return CachedStrings[77] ?? DecodeAndCache(77, 1919, 11);
        }

        /// <summary>
        /// 1930 = 1919 + 11. Its 45 bytes end at 1974.
        /// </summary>
        public static string GetText78()
        {
            return CachedStrings[78] ?? DecodeAndCache(78, 1930, 45);
        }

        /// <summary>
        /// 1975 = 1930 + 45. It covers bytes 1975 to 1999.
        /// </summary>
        public static string GetText79()
        {
            return CachedStrings[79] ?? DecodeAndCache(79, 1975, 25);
        }

        /// <summary>
        /// 2000 = 1975 + 25. It covers bytes 2000 to 2041.
        /// </summary>
        public static string GetText80()
        {
            return CachedStrings[80] ?? DecodeAndCache(80, 2000, 42);
        }

        /// <summary>
        /// 2042 = 2000 + 42. It covers bytes 2042 to 2066.
        /// </summary>
        public static string GetText81()
        {
            return CachedStrings[81] ?? DecodeAndCache(81, 2042, 25);
        }

        /// <summary>
        /// 2067 = 2042 + 25. It covers bytes 2067 to 2095.
        /// </summary>
        public static string GetText82()
        {
            return CachedStrings[82] ?? DecodeAndCache(82, 2067, 29);
        }

        /// <summary>
        /// 2096 = 2067 + 29. It covers bytes 2096 to 2130.
        /// </summary>
        public static string GetText83()
        {
            return CachedStrings[83] ?? DecodeAndCache(83, 2096, 35);
        }

        /// <summary>
        /// 2131 = 2096 + 35. Its 55 bytes end at 2185.
        /// </summary>
        public static string GetText84()
        {
            return CachedStrings[84] ?? DecodeAndCache(84, 2131, 55);
        }

        /// <summary>
        /// 2186 = 2131 + 55. It covers bytes 2186 to 2207.
        /// </summary>
        public static string GetText85()
        {
            return CachedStrings[85] ?? DecodeAndCache(85, 2186, 22);
        }

        /// <summary>
        /// 2208 = 2186 + 22. It covers bytes 2208 to 2231.
        /// </summary>
        public static string GetText86()
        {
            return CachedStrings[86] ?? DecodeAndCache(86, 2208, 24);
        }

        /// <summary>
        /// 2232 = 2208 + 24. It covers bytes 2232 to 2258.
        /// </summary>
        public static string GetText87()
        {
            return CachedStrings[87] ?? DecodeAndCache(87, 2232, 27);
        }

        /// <summary>
        /// 2259 = 2232 + 27. It covers bytes 2259 to 2290.
        /// </summary>
        public static string GetText88()
        {
            return CachedStrings[88] ?? DecodeAndCache(88, 2259, 32);
        }

        /// <summary>
        /// 2291 = 2259 + 32. It covers bytes 2291 to 2323.
        /// </summary>
        public static string GetText89()
        {
            return CachedStrings[89] ?? DecodeAndCache(89, 2291, 33);
        }

        /// <summary>
        /// 2324 = 2291 + 33. It is 15 bytes, up to 2338.
        /// </summary>
        public static string GetText90()
        {
            return CachedStrings[90] ?? DecodeAndCache(90, 2324, 15);
        }

        /// <summary>
        /// 2339 = 2324 + 15. It covers bytes 2339 to 2366.
        /// </summary>
        public static string GetText91()
        {
            return CachedStrings[91] ?? DecodeAndCache(91, 2339, 28);
        }

        /// <summary>
        /// 2367 = 2339 + 28. It covers bytes 2367 to 2389.
        /// </summary>
        public static string GetText92()
        {
            return CachedStrings[92] ?? DecodeAndCache(92, 2367, 23);
        }

        /// <summary>
        /// 2390 = 2367 + 23. It covers bytes 2390 to 2413.
        /// </summary>
        public static string GetText93()
        {
            return CachedStrings[93] ?? DecodeAndCache(93, 2390, 24);
        }

        /// <summary>
        /// 2414 = 2390 + 24. It covers bytes 2414 to 2435.
        /// </summary>
        public static string GetText94()
        {
            return CachedStrings[94] ?? DecodeAndCache(94, 2414, 22);
        }

        /// <summary>
        /// 2436 = 2414 + 22. It is 4 bytes, 2436 to 2439.
        /// </summary>
        public static string GetText95()
        {
            return CachedStrings[95] ?? DecodeAndCache(95, 2436, 4);
        }

        /// <summary>
        /// 2440 = 2436 + 4. It covers bytes 2440 to 2469.
        /// </summary>
        public static string GetText96()
        {
            return CachedStrings[96] ?? DecodeAndCache(96, 2440, 30);
        }

        /// <summary>
        /// 2470 = 2440 + 30. It covers bytes 2470 to 2496.
        /// </summary>
        public static string GetText97()
        {
            return CachedStrings[97] ?? DecodeAndCache(97, 2470, 27);
        }

        /// <summary>
        /// 2497 = 2470 + 27. It covers bytes 2497 to 2524.
        /// </summary>
        public static string GetText98()
        {
            return CachedStrings[98] ?? DecodeAndCache(98, 2497, 28);
        }

        /// <summary>
        /// 2525 = 2497 + 28. It covers bytes 2525 to 2554.
        /// </summary>
        public static string GetText99()
        {
            return CachedStrings[99] ?? DecodeAndCache(99, 2525, 30);
        }

        /// <summary>
        /// 2555 = 2525 + 30. It is 15 bytes, up to 2569.
        /// </summary>
        public static string GetText100()
        {
            return CachedStrings[100] ?? DecodeAndCache(100, 2555, 15);
        }

        /// <summary>
        /// 2570 = 2555 + 15. It covers bytes 2570 to 2597.
        /// </summary>
        public static string GetText101()
        {
            return CachedStrings[101] ?? DecodeAndCache(101, 2570, 28);
        }

        /// <summary>
        /// 2598 = 2570 + 28. Its 40 bytes end at 2637.
        /// </summary>
        public static string GetText102()
        {
            return CachedStrings[102] ?? DecodeAndCache(102, 2598, 40);
        }

        /// <summary>
        /// 2638 = 2598 + 40. It covers bytes 2638 to 2692.
        /// </summary>
        public static string GetText103()
        {
            return CachedStrings[103] ?? DecodeAndCache(103, 2638, 55);
        }

        /// <summary>
        /// 2693 = 2638 + 55. It covers bytes 2693 to 2726.
        /// </summary>
        public static string GetText104()
        {
            return CachedStrings[104] ?? DecodeAndCache(104, 2693, 34);
        }

        /// <summary>
        /// 2727 = 2693 + 34. It covers bytes 2727 to 2760.
        /// </summary>
        public static string GetText105()
        {
            return CachedStrings[105] ?? DecodeAndCache(105, 2727, 34);
        }

        /// <summary>
        /// 2761 = 2727 + 34. It is 9 bytes, up to 2769.
        /// </summary>
        public static string GetText106()
        {
            return CachedStrings[106] ?? DecodeAndCache(106, 2761, 9);
        }

        /// <summary>
        /// 2770 = 2761 + 9. It covers bytes 2770 to 2807.
        /// </summary>
        public static string GetText107()
        {
            return CachedStrings[107] ?? DecodeAndCache(107, 2770, 38);
        }

        /// <summary>
        /// 2808 = 2770 + 38. It covers bytes 2808 to 2828.
        /// </summary>
        public static string GetText108()
        {
            return CachedStrings[108] ?? DecodeAndCache(108, 2808, 21);
        }

        /// <summary>
        /// 2829 = 2808 + 21. It covers bytes 2829 to 2849.
        /// </summary>
        public static string GetText109()
        {
            return CachedStrings[109] ?? DecodeAndCache(109, 2829, 21);
        }

        /// <summary>
        /// 2850 = 2829 + 21. It covers bytes 2850 to 2873.
        /// </summary>
        public static string GetText110()
        {
            return CachedStrings[110] ?? DecodeAndCache(110, 2850, 24);
        }

        /// <summary>
        /// 2874 = 2850 + 24. It covers bytes 2874 to 2910.
        /// </summary>
        public static string GetText111()
        {
            return CachedStrings[111] ?? DecodeAndCache(111, 2874, 37);
        }

        /// <summary>
        /// 2911 = 2874 + 37. It is 8 bytes, up to 2918.
        /// </summary>
        public static string GetText112()
        {
            return CachedStrings[112] ?? DecodeAndCache(112, 2911, 8);
        }

        /// <summary>
        /// 2919 = 2911 + 8. It covers bytes 2919 to 2942.
        /// </summary>
        public static string GetText113()
        {
            return CachedStrings[113] ?? DecodeAndCache(113, 2919, 24);
        }

        /// <summary>
        /// 2943 = 2919 + 24. Its 43 bytes end at 2985.
        /// </summary>
        public static string GetText114()
        {
            return CachedStrings[114] ?? DecodeAndCache(114, 2943, 43);
        }

        /// <summary>
        /// 2986 = 2943 + 43. It is 4 bytes, 2986 to 2989.
        /// </summary>
        public static string GetText115()
        {
            return CachedStrings[115] ?? DecodeAndCache(115, 2986, 4);
        }

        /// <summary>
        /// 2990 = 2986 + 4. It covers bytes 2990 to 3014.
        /// </summary>
        public static string GetText116()
        {
            return CachedStrings[116] ?? DecodeAndCache(116, 2990, 25);
        }

        /// <summary>
        /// 3015 = 2990 + 25. It covers bytes 3015 to 3043.
        /// </summary>
        public static string GetText117()
        {
            return CachedStrings[117] ?? DecodeAndCache(117, 3015, 29);
        }

        /// <summary>
        /// 3044 = 3015 + 29. It is 3 bytes, 3044 to 3046.
        /// </summary>
        public static string GetText118()
        {
            return CachedStrings[118] ?? DecodeAndCache(118, 3044, 3);
        }

        /// <summary>
        /// 3047 = 3044 + 3. At 73 bytes, ending at 3119, it is one of the three longest ranges.
        /// </summary>
        public static string GetText119()
        {
            return CachedStrings[119] ?? DecodeAndCache(119, 3047, 73);
        }

        /// <summary>
        /// 3120 = 3047 + 73. Its 77 bytes end at 3196, second only to GetText57's 81.
        /// </summary>
        public static string GetText120()
        {
            return CachedStrings[120] ?? DecodeAndCache(120, 3120, 77);
        }

        /// <summary>
        /// 3197 = 3120 + 77. It covers bytes 3197 to 3222.
        /// </summary>
        public static string GetText121()
        {
            return CachedStrings[121] ?? DecodeAndCache(121, 3197, 26);
        }

        /// <summary>
        /// 3223 = 3197 + 26. It covers bytes 3223 to 3247.
        /// </summary>
        public static string GetText122()
        {
            return CachedStrings[122] ?? DecodeAndCache(122, 3223, 25);
        }

        /// <summary>
        /// 3248 = 3223 + 25. It covers bytes 3248 to 3287.
        /// </summary>
        public static string GetText123()
        {
            return CachedStrings[123] ?? DecodeAndCache(123, 3248, 40);
        }

        /// <summary>
        /// 3288 = 3248 + 40. Its 67 bytes end at 3354.
        /// </summary>
        public static string GetText124()
        {
            return CachedStrings[124] ?? DecodeAndCache(124, 3288, 67);
        }

        /// <summary>
        /// 3355 = 3288 + 67. It covers bytes 3355 to 3381.
        /// </summary>
        public static string GetText125()
        {
            return CachedStrings[125] ?? DecodeAndCache(125, 3355, 27);
        }

        /// <summary>
        /// 3382 = 3355 + 27. As the last entry it ends at byte 3397 (3382 + 16 − 1). EncodedData
        /// must hold at least 3398 bytes, or this call throws from GetString.
        /// </summary>
        public static string GetText126()
        {
            return CachedStrings[126] ?? DecodeAndCache(126, 3382, 16);
        }
    }
}
