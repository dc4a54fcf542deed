/*
 * Static helpers for converting hex strings to and from byte arrays, reading a four-byte
 * little-endian number, dropping leading zero bytes from hex input, and loading an image file
 * without keeping it locked. They sit beside two property-only classes for a request (user id,
 * photo, code) and a response (status code, match), fixed relative image paths, and one shared
 * static flag.
 */
using System;
using System.Text;
using System.Net.Security;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Microsoft.VisualBasic.CompilerServices;
using TimbroDigitale.My;

namespace TimbroDigitale
{
	static class Funzioni
	{
		private const string hexDigits = "0123456789ABCDEF";

		public const string fotoWebCamFile = @"\Data\ImgExtracted\webcam.jpg";
		public const string fotoResized = @"\Data\ImgExtracted\faceResized.bmp";

		public static bool hasWebCamFoto = false;

		public class JsonResp
		{
			private int _statusCode;
			public int statusCode {
				get { return _statusCode; }
				set { _statusCode = value; }
			}

			private string _match;
			public string match {
				get { return _match; }
				set { _match = value; }
			}
		}

		public class JsonReq
		{
			private string _userId;
			public string userId {
				get { return _userId; }
				set { _userId = value; }
			}

			private string _foto;
			public string foto {
				get { return _foto; }
				set { _foto = value; }
			}

			private string _codeFace;
			public string codeFace {
				get { return _codeFace; }
				set { _codeFace = value; }
			}
		}

		public static string App_Path()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}

		public static void StringaTObytearray(string Stringa, ref byte[] vector, ref int lvector)
		{
			int i;
			string appoggio;

			i = 0;
			// Mid is 1-based and takes two hex digits per byte, so "0AFF" fills vector with 0x0A,
			// 0xFF and sets lvector to 2; vector must already hold at least Len/2 bytes.
			for (int position = 1; position <= Strings.Len(Stringa); position += 2) {
				appoggio = Conversions.ToString(Strings.ChrW(Conversions.ToInteger("&H" + Strings.Mid(Stringa, position, 2))));
				vector[i] = checked((byte)Strings.AscW(appoggio));
				i++;
			}
			lvector = i;
		}

		public static string BytesToHexString(byte[] bytes)
		{
			var hex = new StringBuilder(bytes.Length * 2);

			foreach (byte b in bytes)
				hex.AppendFormat("{0:X2}", b);

			return hex.ToString();
		}

		public static byte[] HexStringToBytes(string str)
		{
			// Each character pair becomes one byte, case-insensitively: "1f" gives hi 1, lo 15, so
			// 0x1F. An odd-length string fails when reading str[i + 1].
			byte[] bytes = new byte[str.Length >> 1];

			int i = 0;
			while (i < str.Length) {
				int hi = hexDigits.IndexOf(char.ToUpperInvariant(str[i]));
				int lo = hexDigits.IndexOf(char.ToUpperInvariant(str[i + 1]));
				if (hi == -1 || lo == -1)
					throw new ArgumentException("The string contains an invalid digit.", "str");
				bytes[i >> 1] = (byte)((hi << 4) | lo);
				i += 2;
			}
			return bytes;
		}

		public static long Bytes_To_Address(byte[] bytes_Input)
		{
			int j;

			var sb = new StringBuilder(bytes_Input.Length * 2);

			// Reads bytes 3 down to 0, each as two hex digits, so the input must have at least
			// four bytes: {01,02,03,04} becomes "04030201", which is 0x04030201.
			for (j = 3; j >= 0; j--) {
				if (bytes_Input[j] <= 15) {
					sb.Append(0);
					sb.Append(Conversion.Hex(bytes_Input[j]));
				} else {
					sb.Append(Conversion.Hex(bytes_Input[j]));
				}
			}

			return Convert.ToInt64(sb.ToString(), 16);
		}

		public static byte[] RemovePaddingRSA(string str)
		{
			byte[] bytes = HexStringToBytes(str);

			int i = 0;
			// Skips leading zero bytes, so "00005A" yields the single byte 0x5A.
			while (bytes[i] == 0)
				i++;

			var unpadded = new byte[bytes.Length - i];
			Array.Copy(bytes, i, unpadded, 0, unpadded.Length);

			return unpadded;
		}

		public static Image SafeImageFromFile(string path)
		{
			byte[] bytes = System.IO.File.ReadAllBytes(path);
			// Loading from a memory copy leaves the file unlocked; the stream stays open for the
			// image's lifetime, as GDI+ may read it again when the image is saved or drawn.
			MemoryStream ms = new MemoryStream(bytes);
			return Image.FromStream(ms);
		}

	}
}
