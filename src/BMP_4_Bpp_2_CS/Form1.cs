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
			Load += new System.EventHandler(Form1_Load);
			InitializeComponent();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			int a = 1000;
			int b = 2000;
			int c = 65;
			int d = 5;
			double f = 14.17d;
			// fattore di scala
			int g = 1;
			// verticle tra due elle di fronte

			double h = System.Math.Truncate(a * f) - 1 ;
			// larghezza del tetto rettangolare in pixel
			double i = System.Math.Truncate(b * f) - 1;
			// altezza della base rettangolare in pixel
			double j = System.Math.Truncate(c * f) - 1;
			// larghezza parte ripiegata tetto rettangolare a "L" in
			// pixel
			double k = System.Math.Truncate(d* f) - 1;
			// spessore dei lati in pixel dello strato nero
			int l = checked((int)(1000 * g) - 1);
			// larghezza dello strato nero

			double m = default, n = default, o = default, p;
			string q = "";
			p = l;

			// lato in comune o bianco degli oggetti
			Bitmap r = new System.Drawing.Bitmap((int)(System.Math.Round(p)), (int)(System.Math.Round(i - l)), System.Drawing.Imaging.PixelFormat.Format4bppIndexed);
            r.SetResolution(360, 360);
            // file bmp compatibile con il bmp del LAP
            ColorPalette _pallete = r.Palette;

            int id;

            // creazione pallette di colori per le figure
            for (id = 0; id <= (_pallete.Entries.Length - 1); id++)
			{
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

			r.Palette = _pallete;
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, r.Width, r.Height);

			// cinque iterazioni, una per ogni figura
			
			for (int _i = 0; _i <= 4; _i++)
			{
                System.Drawing.Imaging.BitmapData _matricedati = null;
                IntPtr prima_riga = default;
                int grandezzaarray = default;
                byte[] _vettorebyte = null;

                switch (_i)
                {
					case 0:

						// blocca la zona di memoria di r
						_matricedati = r.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, r.PixelFormat);

						// stabilisce il punto di partenza per il
						// quale passare i dati dell'array _vettorebyte
						// alle locazioni di memoria di _matricedati
						prima_riga = _matricedati.Scan0;

						// alloca un array grande quanto la zona di
						// memoria di _matricedati
						grandezzaarray = r.Height * System.Math.Abs(_matricedati.Stride);

						// alloca l'array _vettorebyte
						_vettorebyte = new byte[(grandezzaarray - 1) + 1];

						// indico l'origine del rettangolo
						m = 0;
						n = 0;

						// calcolo la grandezza di y per disegnare un
						// rettangolo y1 e y2 sono i valori (in pixel)
						// degli angoli alto sinistra e basso destra
						o = (i - l);
						q = "latosx";
						rettangolo((uint)System.Math.Round(n), (uint)System.Math.Round(m), (uint)System.Math.Round(p), (uint)System.Math.Round(o), (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 0);
						rettangolo((uint)System.Math.Round(k), (uint)System.Math.Round(k), (uint)System.Math.Round(p), (uint)System.Math.Round(o), (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 7);
						break;
					case 1:

						// blocca la zona di memoria di r
						_matricedati = r.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, r.PixelFormat);

						// stabilisce il punto di partenza per il
						// quale passare i dati dell'array _vettorebyte
						// alle locazioni di memoria di _matricedati
						prima_riga = _matricedati.Scan0;

						// alloca un array grande quanto la zona di
						// memoria di _matricedati
						grandezzaarray = r.Height * System.Math.Abs(_matricedati.Stride);

						// alloca l'array _vettorebyte
						_vettorebyte = new byte[(grandezzaarray - 1) + 1];

						m = 0;
						n = 0;
						o = (h - l);
						q = "superiore";
						rettangolo((uint)System.Math.Round(n), (uint)System.Math.Round(m), (uint)System.Math.Round(p), (uint)System.Math.Round(o), (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 0);
						rettangolo((uint)System.Math.Round(k), (uint)System.Math.Round(k), (uint)System.Math.Round(p), (uint)System.Math.Round(o), (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 7);
						break;
					case 2:

						// blocca la zona di memoria di r
						_matricedati = r.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, r.PixelFormat);

						// stabilisce il punto di partenza per il
						// quale passare i dati dell'array _vettorebyte
						// alle locazioni di memoria di _matricedati
						prima_riga = _matricedati.Scan0;

						// alloca un array grande quanto la zona di
						// memoria di _matricedati
						grandezzaarray = r.Height * System.Math.Abs(_matricedati.Stride);

						// alloca l'array _vettorebyte
						_vettorebyte = new byte[(grandezzaarray - 1) + 1];

						m = 0;
						n = 0;
						o = (i - l);
						q = "latodx";
						rettangolo((uint)System.Math.Round(n), (uint)System.Math.Round(m), (uint)System.Math.Round(p), (uint)System.Math.Round(o), (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 0);
						rettangolo((uint)System.Math.Round(k), (uint)System.Math.Round(k), (uint)System.Math.Round(p), (uint)System.Math.Round(o), (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 7);
						break;

					case 3: // base

						_matricedati = r.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, r.PixelFormat);
						prima_riga = _matricedati.Scan0;
						grandezzaarray = r.Height * System.Math.Abs(_matricedati.Stride);
						_vettorebyte = new byte[(grandezzaarray - 1) + 1];
						m = 0;
						n = 0;
						q = "base";
						rettangolo((uint)System.Math.Round(n), (uint)System.Math.Round(m), (uint)System.Math.Round(p), (uint)System.Math.Round(o), (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 0);
						rettangolo((uint)System.Math.Round(k), (uint)System.Math.Round(k), (uint)System.Math.Round(p), (uint)System.Math.Round(o), (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 7);
						break;

					case 4: // figura elle rovesciata

						_matricedati = r.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, r.PixelFormat);
						prima_riga = _matricedati.Scan0;
						grandezzaarray = r.Height * System.Math.Abs(_matricedati.Stride);
						_vettorebyte = new byte[(grandezzaarray - 1) + 1];
						m = 0;
						n = 0;
						q = "elle rovesciata";
						rettangolo(200, (uint)(500), (uint)(System.Math.Round(p)), 700, (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 7);
						rettangolo(200, (uint)(700), 400, (uint)(System.Math.Round((double)o)), (uint)_matricedati.Stride, (uint)r.Height, _vettorebyte, 7);

						break;
				}

                // passa i dati nell'array _vettorebyte alle posizioni
                // di memoria di _matricedati
                Marshal.Copy(_vettorebyte, 0, prima_riga, grandezzaarray);
				// sblocca la zona di memoria di r
				r.UnlockBits(_matricedati);
				// salva sul disco il file bmp e il file tiff

				r.Save(q + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
				r.Save(q + ".tiff", System.Drawing.Imaging.ImageFormat.Tiff);
			}
			// libera la memoria della bitmap
			r.Dispose();
		}

		public void rettangolo(uint x1, uint y1, uint x2, uint y2, uint larghezza, uint altezza, byte[] vettore, byte colore)
		{

			// in orizzontale i pixel sono divisi per due perché
			// ogni byte contiene due pixel
			x1 = (uint)(x1 / 2);
			x2 = (uint)(x2 / 2);

			// verifica di non sforare la grandezza di memoria della
			// matrice per disegnare l'immagine
			if (!(x1 < larghezza))
			{
				x1 = (uint)((long)larghezza - 1);
			}
			if (!(x2 < larghezza))
			{
				x2 = (uint)((long)larghezza - 1);
			}
			if (!(y1 < altezza))
			{
				y1 = (uint)((long)altezza - 1);
			}
			if (!(y2 < altezza))
			{
				y2 = (uint)((long)altezza - 1);
			}

            // creo parola di due pixel uguali

            colore = (byte)(colore + colore * 16);

            uint j;
            uint numero = x1;
			uint largh = x2;
			for (uint i = numero; i <= largh; i++)
			{
				uint alt = y1;
				uint alt2 = y2;
				for (j = alt; j <= alt2; j++)
				{
					// il doppio pixel in ordine di memoria inverso
					uint indice = (i + j * larghezza);
					vettore[(int)indice] = colore;
				}
			}

		}
	}
}
