/*
 * Runs Form1 inside a fresh temporary folder and inspects the BMP and TIFF files it leaves there,
 * then calls rettangolo directly on a 12-byte buffer. The working directory is switched before the
 * form exists because the files are checked by relative name. Pixel decodes images to ARGB
 * integers so they can be compared.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace BMP_4_Bpp_2.Tests
{
	public class Form1Tests
	{
		// i pixel dell'immagine come colori ARGB
		static int[] Pixel(Bitmap b)
		{
			// Locking as 32bpp ARGB decodes indexed pixels to colours, and such rows carry no
			// padding, so one copy of Width*Height ints suffices.
			BitmapData dati = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int[] pixel = new int[b.Width * b.Height];
			Marshal.Copy(dati.Scan0, pixel, 0, pixel.Length);
			b.UnlockBits(dati);
			return pixel;
		}

		[Fact]
		public void AllAvvioSalvaLeCinqueFigureInBmpETiff()
		{
			// A random name keeps separate runs apart.
			string cartella = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(cartella);
			string prima = Environment.CurrentDirectory;
			Environment.CurrentDirectory = cartella;
			try
			{
				using (Form1 finestra = new Form1())
				{
					finestra.Show();
				}
				foreach (string nomefile in new[] { "latosx", "superiore", "latodx", "base", "elle rovesciata" })
				{
					Assert.True(File.Exists(nomefile + ".bmp"), nomefile + ".bmp");
					Assert.True(File.Exists(nomefile + ".tiff"), nomefile + ".tiff");
				}
				int bianco = Color.White.ToArgb(), nero = Color.Black.ToArgb();
				using (Bitmap latosx = new Bitmap("latosx.bmp"))
				{
					Assert.Equal(new Size(999, 27340), latosx.Size);
					Assert.Equal(PixelFormat.Format4bppIndexed, latosx.PixelFormat);
					Assert.Equal(bianco, latosx.Palette.Entries[0].ToArgb());
					Assert.Equal(nero, latosx.Palette.Entries[7].ToArgb());
					Assert.Equal(bianco, latosx.GetPixel(10, 10).ToArgb());
					Assert.Equal(nero, latosx.GetPixel(500, 1000).ToArgb());
				}
				// latodx è alto quanto latosx, non quanto superiore
				using (Bitmap latodx = new Bitmap("latodx.bmp"))
				{
					Assert.Equal(nero, latodx.GetPixel(500, 20000).ToArgb());
				}
				using (Bitmap elle = new Bitmap("elle rovesciata.bmp"))
				using (Bitmap tiff = new Bitmap("elle rovesciata.tiff"))
				{
					Assert.Equal(nero, elle.GetPixel(600, 600).ToArgb());
					Assert.Equal(nero, elle.GetPixel(300, 5000).ToArgb());
					Assert.Equal(bianco, elle.GetPixel(600, 5000).ToArgb());
					Assert.Equal(bianco, elle.GetPixel(100, 100).ToArgb());
					Assert.Equal(360f, tiff.HorizontalResolution);
					// Comparing decoded pixels shows the TIFF holds the same image as the BMP.
					Assert.Equal(Pixel(elle), Pixel(tiff));
				}
			}
			finally
			{
				// Restored before the delete, so the folder is no longer the working directory.
				Environment.CurrentDirectory = prima;
				Directory.Delete(cartella, true);
			}
		}

		[Fact]
		public void RettangoloRestaNeiLimitiERiempieEntrambiIPixel()
		{
			byte[] vettore = new byte[4 * 3];
			new Form1().rettangolo(2, 1, 100, 100, 4, 3, vettore, 5);
			// The expected buffer has 0x55 only in bytes 5–7 and 9–11, which is colour 5 in both
			// nibbles of each byte, and the 100×100 request stops at the buffer's edge with
			// nothing past byte 11.
			Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0x55, 0x55, 0x55, 0, 0x55, 0x55, 0x55 }, vettore);
		}
	}
}
