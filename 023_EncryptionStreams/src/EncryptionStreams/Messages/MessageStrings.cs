/*
 * Holds the assembly's message texts as one byte table, which the static constructor transforms in
 * place. Each text is then handed out by a fixed offset and length. Each GetText method decodes
 * its slice as UTF-8 on first use and keeps the result in CachedStrings, so later calls return the
 * stored string without decoding again. The static constructor runs before any GetText call, so no
 * slice is read from the untransformed table.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace EncryptionStreams.Messages
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class MessageStrings
	{
		/// <summary>
		/// Transformed table shared by every accessor; the slices lie end to end with no gaps.
		/// </summary>
		internal static byte[] EncodedData;
		/// <summary>
		/// One slot per accessor. A null slot means that text has not been decoded yet.
		/// </summary>
		internal static string[] CachedStrings;

		/// <summary>
		/// Decodes length bytes starting at offset as UTF-8, and stores the text at index before
		/// returning it. Two threads may both decode the same slot; each one writes an equal
		/// string.
		/// </summary>
		private static string DecodeAndCache(int index, int offset, int length)
		{
			var text = Encoding.UTF8.GetString(EncodedData, offset, length);
			CachedStrings[index] = text;
			return text;
		}

		/// <summary>
		/// Each offset follows on from the one before: GetText1 starts at 23, where GetText0's 23
		/// bytes end, and GetText2 starts at 23 + 24 = 47.
		/// </summary>
		public static string GetText0() => CachedStrings[0] ?? DecodeAndCache(0, 0, 23);
		public static string GetText1() => CachedStrings[1] ?? DecodeAndCache(1, 23, 24);
		public static string GetText2() => CachedStrings[2] ?? DecodeAndCache(2, 47, 24);
		public static string GetText3() => CachedStrings[3] ?? DecodeAndCache(3, 71, 25);
		public static string GetText4() => CachedStrings[4] ?? DecodeAndCache(4, 96, 18);
		public static string GetText5() => CachedStrings[5] ?? DecodeAndCache(5, 114, 48);
		public static string GetText6() => CachedStrings[6] ?? DecodeAndCache(6, 162, 24);
		public static string GetText7() => CachedStrings[7] ?? DecodeAndCache(7, 186, 43);
		public static string GetText8() => CachedStrings[8] ?? DecodeAndCache(8, 229, 21);
		public static string GetText9() => CachedStrings[9] ?? DecodeAndCache(9, 250, 10);
		public static string GetText10() => CachedStrings[10] ?? DecodeAndCache(10, 260, 21);
		public static string GetText11() => CachedStrings[11] ?? DecodeAndCache(11, 281, 24);
		public static string GetText12() => CachedStrings[12] ?? DecodeAndCache(12, 305, 9);
		public static string GetText13() => CachedStrings[13] ?? DecodeAndCache(13, 314, 15);
		public static string GetText14() => CachedStrings[14] ?? DecodeAndCache(14, 329, 17);
		public static string GetText15() => CachedStrings[15] ?? DecodeAndCache(15, 346, 18);
		/// <summary>
		/// This slice has length zero at offset 364, so GetText17 starts at the same offset.
		/// </summary>
		public static string GetText16() => CachedStrings[16] ?? DecodeAndCache(16, 364, 0);
		public static string GetText17() => CachedStrings[17] ?? DecodeAndCache(17, 364, 45);
		public static string GetText18() => CachedStrings[18] ?? DecodeAndCache(18, 409, 45);
		public static string GetText19() => CachedStrings[19] ?? DecodeAndCache(19, 454, 11);
		public static string GetText20() => CachedStrings[20] ?? DecodeAndCache(20, 465, 38);
		public static string GetText21() => CachedStrings[21] ?? DecodeAndCache(21, 503, 20);
		public static string GetText22() => CachedStrings[22] ?? DecodeAndCache(22, 523, 6);
		public static string GetText23() => CachedStrings[23] ?? DecodeAndCache(23, 529, 10);
		public static string GetText24() => CachedStrings[24] ?? DecodeAndCache(24, 539, 22);
		public static string GetText25() => CachedStrings[25] ?? DecodeAndCache(25, 561, 15);
		public static string GetText26() => CachedStrings[26] ?? DecodeAndCache(26, 576, 13);
		public static string GetText27() => CachedStrings[27] ?? DecodeAndCache(27, 589, 29);
		public static string GetText28() => CachedStrings[28] ?? DecodeAndCache(28, 618, 21);
		/// <summary>
		/// The last slice starts at 639 and runs 16 bytes, ending at byte 655.
		/// </summary>
		public static string GetText29() => CachedStrings[29] ?? DecodeAndCache(29, 639, 16);

		static MessageStrings()
		{
			// Sized for the 30 accessors, indexes 0 to 29.
			CachedStrings = new string[30];
			EncodedData = new byte[]
			{
				233, 217, 205, 205, 203, 193, 216, 196, 195, 207, 211, 228, 200, 196, 214, 220, 202, 207, 209, 214, 208, 246, 234, 254, 192, 214, 212, 212, 216, 195, 221, 212,
				230, 248, 205, 231, 237, 253, 245, 253, 246, 234, 239, 239, 205, 226, 253, 212, 239, 254, 237, 252, 212, 240, 233, 239, 252, 242, 252, 212, 248, 244, 230, 236,
				154, 159, 129, 134, 128, 166, 186, 188, 151, 134, 149, 132, 172, 136, 145, 151, 148, 154, 148, 188, 144, 156, 142, 132, 130, 135, 153, 158, 152, 188, 145, 140,
				169, 185, 177, 185, 186, 166, 162, 170, 146, 177, 175, 177, 163, 181, 176, 172, 191, 168, 157, 183, 189, 173, 165, 173, 166, 186, 191, 191, 246, 185, 187, 161,
				10, 74, 94, 72, 71, 67, 77, 79, 78, 70, 0, 86, 79, 83, 76, 5, 78, 83, 81, 74, 30, 94, 95, 94, 93, 70, 94, 69, 22, 67, 77, 69,
				111, 37, 77, 103, 109, 125, 117, 125, 118, 106, 111, 111, 38, 108, 97, 124, 58, 117, 119, 109, 62, 121, 115, 104, 124, 119, 99, 101, 100, 114, 117, 120,
				74, 15, 13, 10, 1, 29, 13, 25, 13, 17, 64, 7, 9, 21, 68, 30, 74, 6, 88, 16, 13, 95, 18, 18, 6, 83, 25, 28, 6, 27, 17, 24,
				47, 37, 60, 44, 42, 10, 34, 46, 48, 58, 48, 53, 47, 40, 42, 101, 60, 50, 52, 60, 126, 58, 46, 47, 61, 33, 32, 35, 57, 39, 49, 39,
				222, 194, 205, 218, 203, 221, 222, 224, 209, 196, 128, 207, 211, 203, 200, 133, 213, 201, 152, 220, 211, 207, 200, 196, 147, 246, 222, 210, 196, 206, 196, 193,
				227, 228, 230, 169, 197, 234, 245, 173, 204, 236, 244, 161, 192, 232, 241, 235, 254, 224, 245, 252, 237, 236, 253, 250, 247, 238, 192, 216, 216, 183, 227, 244,
				153, 203, 154, 140, 131, 128, 154, 136, 134, 152, 141, 132, 149, 148, 133, 130, 159, 134, 131, 140, 141, 154, 142, 180, 150, 142, 179, 158, 132, 133, 129, 133,
				190, 174, 172, 233, 190, 166, 162, 237, 164, 175, 161, 166, 135, 162, 183, 129, 191, 184, 170, 160, 174, 171, 181, 179, 181, 128, 164, 163, 179, 182, 185, 245,
				78, 68, 77, 90, 14, 65, 67, 89, 2, 80, 85, 81, 86, 72, 86, 81, 26, 76, 74, 80, 74, 86, 82, 90, 28, 114, 85, 66, 115, 89, 87, 71,
				115, 123, 124, 96, 96, 104, 95, 121, 112, 102, 97, 108, 38, 99, 107, 96, 105, 59, 118, 118, 106, 63, 111, 104, 98, 99, 127, 99, 98, 55, 99, 103,
				3, 31, 1, 7, 9, 65, 25, 30, 7, 17, 35, 14, 8, 19, 1, 29, 14, 24, 10, 0, 14, 11, 21, 19, 21, 32, 4, 30, 4, 18, 63, 16,
				51, 13, 33, 37, 43, 33, 45, 32, 39, 99, 46, 52, 42, 43, 100, 42, 40, 123, 61, 52, 46, 43, 37, 45, 32, 60, 54, 56, 58, 50, 23, 58,
				196, 205, 193, 206, 219, 221, 205, 217, 203, 204, 206, 205, 201, 192, 195, 192, 200, 192, 213, 220, 205, 204, 221, 218, 215, 206, 144, 244, 216, 212, 198, 204,
				250, 255, 225, 230, 224, 175, 231, 232, 251, 163, 238, 238, 242, 167, 247, 224, 238, 224, 245, 252, 237, 236, 253, 250, 247, 238, 235, 225, 247, 227, 252, 232,
				161, 142, 145, 201, 128, 128, 152, 205, 132, 140, 149, 143, 130, 156, 137, 128, 137, 136, 153, 158, 155, 130, 220, 134, 151, 139, 147, 148, 134, 131, 157, 154,
				164, 134, 173, 186, 189, 174, 171, 168, 191, 227, 133, 179, 180, 168, 182, 229, 190, 174, 170, 176, 176, 184, 252, 174, 179, 165, 181, 241, 189, 178, 173, 145,
				79, 72, 90, 80, 94, 91, 69, 67, 69, 3, 69, 83, 84, 72, 86
			};
			// Each byte is combined by exclusive-or with its own index and with 170, so equal
			// stored bytes at different positions give different results. This runs once, in
			// place, when the class is first used.
			for (var i = 0; i < EncodedData.Length; i++) EncodedData[i] = (byte)(EncodedData[i] ^ i ^ 170);
		}
	}
}
