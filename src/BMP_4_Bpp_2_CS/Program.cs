/*
 * Starts the Windows Forms message loop with a single Form1 window.
 */
using System;
using System.Windows.Forms;

namespace BMP_4_Bpp_2
{
	static class Program
	{
		// avvio del programma: apre la finestra principale
		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}
	}
}
