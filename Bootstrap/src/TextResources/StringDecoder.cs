/*
 * Holds the program's text messages in one byte table that the static constructor transforms in
 * place. Each message is handed out lazily by a fixed index, offset and length, and cached on
 * first use.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace TextResources
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringDecoder
	{
		/// <summary>
		/// After the static constructor runs, this holds the UTF-8 bytes of all seven strings back
		/// to back.
		/// </summary>
		internal static byte[] encodedBytes;

		/// <summary>
		/// Seven slots, one per getter, each null until its getter first runs.
		/// </summary>
		internal static string[] decodedStrings;

		/// <summary>
		/// Stores the slice in its slot so later calls skip UTF-8 decoding. Concurrent first calls
		/// may both decode and write the same text.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string text = Encoding.UTF8.GetString(encodedBytes, offset, length);
			decodedStrings[index] = text;
			return text;
		}

		/// <summary>
		/// Each offset is the previous offset plus its length: 0+9=9, 9+14=23, and so on up to
		/// 114+15=129, which is the table's length.
		/// </summary>
		public static string GetDataFolderName() => decodedStrings[0] ?? Decode(0, 0, 9);

		public static string GetLogFileName() => decodedStrings[1] ?? Decode(1, 9, 14);

		public static string GetStartingMessage() => decodedStrings[2] ?? Decode(2, 23, 26);

		public static string GetServiceName() => decodedStrings[3] ?? Decode(3, 49, 19);

		public static string GetStartedMessage() => decodedStrings[4] ?? Decode(4, 68, 23);

		public static string GetStartFailedMessage() => decodedStrings[5] ?? Decode(5, 91, 23);

		public static string GetStoppingMessage() => decodedStrings[6] ?? Decode(6, 114, 15);

		/// <summary>
		/// Runs before any getter, so Decode always reads the transformed table.
		/// </summary>
		static StringDecoder()
		{
			decodedStrings = new string[7];
			encodedBytes = new byte[]
			{
				239, 210, 205, 250, 207, 217, 197, 194, 208, 198,
				217, 196, 213, 194, 214, 211, 211, 216, 221, 151,
				202, 199, 200, 238, 198, 210, 194, 197, 223, 217,
				211, 149, 207, 242, 237, 218, 239, 249, 229, 226,
				240, 163, 211, 228, 244, 241, 237, 230, 255, 222,
				225, 252, 205, 254, 234, 244, 253, 225, 199, 242,
				240, 196, 241, 231, 156, 130, 139, 140, 167, 129,
				133, 153, 139, 130, 140, 136, 156, 134, 144, 140,
				149, 149, 216, 154, 145, 146, 140, 145, 151, 135,
				149, 146, 153, 130, 152, 145, 234, 165, 167, 189,
				238, 188, 184, 172, 176, 183, 224, 178, 163, 181,
				178, 172, 185, 190, 189, 161, 183, 171, 181, 179,
				181, 243, 163, 180, 164, 161, 189, 182, 79
			};
			// Each byte is XORed with its own index and with 0xAA, so byte 1 uses 1 ^ 0xAA = 0xAB.
			// The byte cast keeps only the low 8 bits.
			for (int i = 0; i < encodedBytes.Length; i++)
				encodedBytes[i] = (byte)(encodedBytes[i] ^ (uint)i ^ 0xAAu);
		}
	}
}
