/*
 * Draws five black-on-white figures into one 4-bit indexed bitmap and saves each as a BMP and a
 * TIFF. All the work runs in the form's Load handler, which turns millimetre sizes into pixels and
 * builds a 16-entry grey palette. For each figure it fills a fresh zero byte buffer through
 * rettangolo and then copies that buffer over the locked bitmap memory. Every figure replaces the
 * whole image, so no figure carries over pixels from the one before, but y2 does carry over
 * between passes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BMP_4_Bpp_2
{
	public partial class Form1
	{
		public Form1()
		{
			// The handler is attached before InitializeComponent, so the image files are written
			// when the form first loads rather than during construction.
			Load += new System.EventHandler(Form1_Load);
			InitializeComponent();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			int larghezza_tetto_mm = 1000;
			int altezza_base_mm = 2000;
			int larghezza_ripiegata_mm = 65;
			int spessore_lati_mm = 5;
			// Each size in millimetres is multiplied by this factor, truncated and reduced by 1;
			// for example 2000 mm gives 28340 - 1 = 28339 pixels, and 5 mm gives trunc(70.85) - 1
			// = 69.
			double fattore_scala = 14.17d;
			// fattore di scala
			int g = 1;
			// verticle tra due elle di fronte

			double larghezza_tetto = System.Math.Truncate(larghezza_tetto_mm * fattore_scala) - 1 ;
			// larghezza del tetto rettangolare in pixel
			double altezza_base = System.Math.Truncate(altezza_base_mm * fattore_scala) - 1;
			// altezza della base rettangolare in pixel
			double larghezza_ripiegata = System.Math.Truncate(larghezza_ripiegata_mm * fattore_scala) - 1;
			// larghezza parte ripiegata tetto rettangolare a "L" in
			// pixel
			double spessore_lati = System.Math.Truncate(spessore_lati_mm* fattore_scala) - 1;
			// spessore dei lati in pixel dello strato nero
			int larghezza_strato = 1000 * g - 1;
			// larghezza dello strato nero

			double y1 = default, x1 = default, y2 = default, x2;
			string nomefile = "";
			// x2 stays at 999 for every figure, so it is both the bitmap width and the right edge
			// of each rectangle.
			x2 = larghezza_strato;

			// lato in comune o bianco degli oggetti
			Bitmap immagine = new System.Drawing.Bitmap((int)(System.Math.Round(x2)), (int)(System.Math.Round(altezza_base - larghezza_strato)), System.Drawing.Imaging.PixelFormat.Format4bppIndexed);
            // The bitmap is 999 by 28339 - 999 = 27340 pixels. At 4 bits per pixel its stride is
            // 500 bytes, because rows are padded to 4-byte multiples.
            immagine.SetResolution(360, 360);
            // file bmp compatibile con il bmp del LAP
            ColorPalette _pallete = immagine.Palette;

            int id;

            // creazione pallette di colori per le figure
            for (id = 0; id <= (_pallete.Entries.Length - 1); id++)
			{
				// Indices 8 to 15 are white. Indices 0 to 7 run from white to black in steps of
				// 36.4: index 0 gives 255 and index 7 gives round(0.2) = 0.
				if (id > 7)
				{
					// rendo bianchi gli ultimi 8 colori dei
					// sedici della pallette colori
					_pallete.Entries[id] = System.Drawing.Color.White;
				}
				else
				{
					_pallete.Entries[id] = Color.FromArgb((int)(System.Math.Round(255 - id * 36.4d)), (int)(System.Math.Round(255 - id * 36.4d)), (int)(System.Math.Round(255 - id * 36.4d)));
				}
			}

			// Palette returns a copy, so the edited entries take effect only after the palette is
			// assigned back here.
			immagine.Palette = _pallete;
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, immagine.Width, immagine.Height);

			// cinque iterazioni, una per ogni figura
			
			for (int _i = 0; _i <= 4; _i++)
			{
                // These are reset on every pass; the switch fills them, and the copy and unlock
                // after the switch rely on them.
                System.Drawing.Imaging.BitmapData _matricedati = null;
                IntPtr prima_riga = default;
                int grandezzaarray = default;
                byte[] _vettorebyte = null;

                switch (_i)
                {
					case 0:

						// blocca la zona di memoria di r
						_matricedati = immagine.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, immagine.PixelFormat);

						// stabilisce il punto di partenza per il
						// quale passare i dati dell'array _vettorebyte
						// alle locazioni di memoria di _matricedati
						prima_riga = _matricedati.Scan0;

						// alloca un array grande quanto la zona di
						// memoria di _matricedati
						grandezzaarray = immagine.Height * System.Math.Abs(_matricedati.Stride);

						// alloca l'array _vettorebyte
						_vettorebyte = new byte[grandezzaarray];

						// indico l'origine del rettangolo
						y1 = 0;
						// Each case allocates a new zeroed buffer, so any area no rectangle
						// touches stays at index 0, which is white.
						x1 = 0;

						// calcolo la grandezza di y per disegnare un
						// rettangolo y1 e y2 sono i valori (in pixel)
						// degli angoli alto sinistra e basso destra
						y2 = (altezza_base - larghezza_strato);
						nomefile = "latosx";
						// First the whole area is filled with index 0, then a black (index 7)
						// rectangle is drawn inset by spessore_lati on the top and left. This
						// leaves a 69-pixel white border on those two sides only.
						rettangolo((uint)System.Math.Round(x1), (uint)System.Math.Round(y1), (uint)System.Math.Round(x2), (uint)System.Math.Round(y2), (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 0);
						rettangolo((uint)System.Math.Round(spessore_lati), (uint)System.Math.Round(spessore_lati), (uint)System.Math.Round(x2), (uint)System.Math.Round(y2), (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 7);
						break;
					case 1:

						// blocca la zona di memoria di r
						_matricedati = immagine.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, immagine.PixelFormat);

						// stabilisce il punto di partenza per il
						// quale passare i dati dell'array _vettorebyte
						// alle locazioni di memoria di _matricedati
						prima_riga = _matricedati.Scan0;

						// alloca un array grande quanto la zona di
						// memoria di _matricedati
						grandezzaarray = immagine.Height * System.Math.Abs(_matricedati.Stride);

						// alloca l'array _vettorebyte
						_vettorebyte = new byte[grandezzaarray];

						y1 = 0;
						x1 = 0;
						// 14169 - 999 = 13170, so the black area stops at row 13170 and the rows
						// below it keep index 0, which is white.
						y2 = (larghezza_tetto - larghezza_strato);
						nomefile = "superiore";
						rettangolo((uint)System.Math.Round(x1), (uint)System.Math.Round(y1), (uint)System.Math.Round(x2), (uint)System.Math.Round(y2), (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 0);
						rettangolo((uint)System.Math.Round(spessore_lati), (uint)System.Math.Round(spessore_lati), (uint)System.Math.Round(x2), (uint)System.Math.Round(y2), (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 7);
						break;
					case 2:

						// blocca la zona di memoria di r
						_matricedati = immagine.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, immagine.PixelFormat);

						// stabilisce il punto di partenza per il
						// quale passare i dati dell'array _vettorebyte
						// alle locazioni di memoria di _matricedati
						prima_riga = _matricedati.Scan0;

						// alloca un array grande quanto la zona di
						// memoria di _matricedati
						grandezzaarray = immagine.Height * System.Math.Abs(_matricedati.Stride);

						// alloca l'array _vettorebyte
						_vettorebyte = new byte[grandezzaarray];

						y1 = 0;
						x1 = 0;
						y2 = (altezza_base - larghezza_strato);
						nomefile = "latodx";
						rettangolo((uint)System.Math.Round(x1), (uint)System.Math.Round(y1), (uint)System.Math.Round(x2), (uint)System.Math.Round(y2), (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 0);
						rettangolo((uint)System.Math.Round(spessore_lati), (uint)System.Math.Round(spessore_lati), (uint)System.Math.Round(x2), (uint)System.Math.Round(y2), (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 7);
						break;

					case 3: // base

						// y2 is not set in this case, so it keeps the 27340 set by case 2.
						// Reordering the cases would change this figure's height.
						_matricedati = immagine.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, immagine.PixelFormat);
						prima_riga = _matricedati.Scan0;
						grandezzaarray = immagine.Height * System.Math.Abs(_matricedati.Stride);
						_vettorebyte = new byte[grandezzaarray];
						y1 = 0;
						x1 = 0;
						nomefile = "base";
						rettangolo((uint)System.Math.Round(x1), (uint)System.Math.Round(y1), (uint)System.Math.Round(x2), (uint)System.Math.Round(y2), (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 0);
						rettangolo((uint)System.Math.Round(spessore_lati), (uint)System.Math.Round(spessore_lati), (uint)System.Math.Round(x2), (uint)System.Math.Round(y2), (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 7);
						break;

					case 4: // figura elle rovesciata

						_matricedati = immagine.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, immagine.PixelFormat);
						prima_riga = _matricedati.Scan0;
						grandezzaarray = immagine.Height * System.Math.Abs(_matricedati.Stride);
						_vettorebyte = new byte[grandezzaarray];
						y1 = 0;
						x1 = 0;
						nomefile = "elle rovesciata";
						// These are hard-coded pixel coordinates. The bar covers rows 500 to 700
						// across to the right edge, and the stem covers pixels 200 to 400 from row
						// 700 down to the clamped last row, which together form the inverted L.
						rettangolo(200, 500, (uint)System.Math.Round(x2), 700, (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 7);
						rettangolo(200, 700, 400, (uint)System.Math.Round(y2), (uint)_matricedati.Stride, (uint)immagine.Height, _vettorebyte, 7);

						break;
				}

                // passa i dati nell'array _vettorebyte alle posizioni
                // di memoria di _matricedati
                Marshal.Copy(_vettorebyte, 0, prima_riga, grandezzaarray);
				// sblocca la zona di memoria di r
				immagine.UnlockBits(_matricedati);
				// salva sul disco il file bmp e il file tiff

				immagine.Save(nomefile + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
				// Both files are written to the current working directory, and each pass
				// overwrites any earlier files with the same name.
				immagine.Save(nomefile + ".tiff", System.Drawing.Imaging.ImageFormat.Tiff);
			}
			// libera la memoria della bitmap
			immagine.Dispose();
		}

		/// <summary>
		/// Fills an inclusive rectangle in a 4bpp buffer. x1 and x2 are pixel columns, larghezza is
		/// the stride in bytes, and altezza is the row count.
		/// </summary>
		public void rettangolo(uint x1, uint y1, uint x2, uint y2, uint larghezza, uint altezza, byte[] vettore, byte colore)
		{

			// in orizzontale i pixel sono divisi per due perché
			// ogni byte contiene due pixel
			x1 = x1 / 2;
			// Halving turns pixel columns into byte columns, so edges snap to pixel pairs. For
			// example, x1 = 69 becomes byte 34, which also paints pixel 68.
			x2 = x2 / 2;

			// verifica di non sforare la grandezza di memoria della
			// matrice per disegnare l'immagine
			if (!(x1 < larghezza))
			{
				// Every coordinate is clamped to the last valid byte or row rather than rejected.
				// A y2 of 27340 therefore becomes 27339 for a 27340-row image.
				x1 = larghezza - 1;
			}
			if (!(x2 < larghezza))
			{
				x2 = larghezza - 1;
			}
			if (!(y1 < altezza))
			{
				y1 = altezza - 1;
			}
			if (!(y2 < altezza))
			{
				// Each byte holds two pixels, so the index is copied into both nibbles; index 7
				// becomes 7 + 112 = 0x77.
				y2 = altezza - 1;
			}

            // creo parola di due pixel uguali

            colore = (byte)(colore + colore * 16);

			for (uint i = x1; i <= x2; i++)
			{
				// Both bounds are inclusive, and the buffer index is the byte column plus the row
				// times the stride.
				for (uint j = y1; j <= y2; j++)
				{
					// il doppio pixel in ordine di memoria inverso
					vettore[i + j * larghezza] = colore;
				}
			}

		}
	}
}
