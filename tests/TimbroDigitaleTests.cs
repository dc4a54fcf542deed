/*
 * Drives TimbroDigitale and its Funzioni helpers. It starts Main on its own thread and waits for
 * Form1, and checks that typing into the bound text box reaches the scan setting and survives a
 * shutdown and reload. It also pins the hex, byte-order, padding, image and path helpers with
 * small inputs.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TimbroDigitale;
using TimbroDigitale.My;
using Xunit;

namespace Security.Tests
{
	// Needs a display: .ci/run runs the tests under xvfb-run
	public class TimbroDigitaleTests
	{
		static void CallProtected(object Target, string Name)
		{
			Target.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Target, null);
		}

		[Fact]
		public void MainOpensForm1AndEndsWhenItCloses()
		{
			// WinForms needs a single-threaded apartment, and Main blocks until the main form
			// closes, so it runs apart from the test thread.
			var Program = new Thread(() => MyApplication.Main(new string[0]));
			Program.SetApartmentState(ApartmentState.STA);
			Program.Start();

			Form MainForm = null;
			// Polls every 50 ms, for about 10 seconds at most, until the application lists a
			// visible open form.
			for (int i = 0; i < 200 && (MainForm == null || !MainForm.Visible); i++) {
				Thread.Sleep(50);
				if (MyProject.Application.OpenForms.Count > 0)
					MainForm = MyProject.Application.OpenForms[0];
			}

			Assert.IsType<Form1>(MainForm);
			Assert.Equal("TimbroDigitale", MainForm.Text);
			// Close must run on the form's own thread; the application ends once the main form
			// closes, which lets the thread finish.
			MainForm.Invoke(new Action(MainForm.Close));
			Assert.True(Program.Join(10000));
		}

		[Fact]
		public void TypedScanIsSavedOnShutdown()
		{
			string Typed = "scan " + Guid.NewGuid();
			using (var Form = new Form1()) {
				Form.Show();
				Form.TextBox1.Text = Typed;
			}
			Assert.Equal(Typed, MySettings.Default.scan);

			CallProtected(MyProject.Application, "OnShutdown");
			// Reload rereads the stored settings, so the value survives only if OnShutdown saved
			// it.
			MySettings.Default.Reload();
			Assert.Equal(Typed, MySettings.Default.scan);
		}

		[Fact]
		public void HexTextAndBytes()
		{
			Assert.Equal(new byte[] { 0x0A, 0xFF }, Funzioni.HexStringToBytes("0aFF"));
			Assert.Throws<ArgumentException>(() => Funzioni.HexStringToBytes("0G"));
			Assert.Equal("0AFF", Funzioni.BytesToHexString(new byte[] { 0x0A, 0xFF }));

			byte[] Vector = new byte[4];
			int Count = 0;
			Funzioni.StringaTObytearray("0AFF", ref Vector, ref Count);
			Assert.Equal(2, Count);
			Assert.Equal(new byte[] { 0x0A, 0xFF, 0, 0 }, Vector);
		}

		[Fact]
		public void BytesToAddressIsLittleEndian()
		{
			Assert.Equal(0x04030201L, Funzioni.Bytes_To_Address(new byte[] { 1, 2, 3, 4 }));
			// Only the first four bytes are read, lowest first: FF, 00, AB, 10 give 0x10AB00FF,
			// and the fifth byte is ignored.
			Assert.Equal(0x10AB00FFL, Funzioni.Bytes_To_Address(new byte[] { 0xFF, 0, 0xAB, 0x10, 0x99 }));
		}

		[Fact]
		public void RemovePaddingRSAStartsAtTheFirstNonzeroByte()
		{
			Assert.Equal(new byte[] { 0xAB, 0x00, 0x01 }, Funzioni.RemovePaddingRSA("0000AB0001"));
			Assert.Throws<IndexOutOfRangeException>(() => Funzioni.RemovePaddingRSA("0000"));
		}

		[Fact]
		public void SafeImageFromFileLeavesTheFileFree()
		{
			string Path = System.IO.Path.GetTempFileName();
			using (var Bitmap = new Bitmap(3, 2))
				Bitmap.Save(Path, ImageFormat.Png);

			using (Image Loaded = Funzioni.SafeImageFromFile(Path)) {
				Assert.Equal(new Size(3, 2), Loaded.Size);
				// Opening with FileShare.None succeeds only if the loaded image holds no handle on
				// the file.
				using (File.Open(Path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
			}
			File.Delete(Path);
		}

		[Fact]
		public void AppPathIsTheProgramFolder()
		{
			Assert.True(File.Exists(System.IO.Path.Combine(Funzioni.App_Path(), "TimbroDigitale.exe")));
		}
	}
}
