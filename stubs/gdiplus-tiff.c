/*
 * Sostituto (stand-in) di una parte di libgdiplus, la GDI+ di Mono.
 * libgdiplus non salva in TIFF le immagini a colori indicizzati (NotImplemented):
 * questo GdipSaveImageToFile le scrive con libtiff, con la palette e la
 * risoluzione dell'immagine; ogni altro salvataggio passa a libgdiplus.
 * Collegata a libgdiplus.so.0, che fornisce a Mono tutte le altre funzioni.
 */
#include <dlfcn.h>
#include <iconv.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <tiffio.h>

typedef struct { uint32_t Flags, Count, Entries[]; } ColorPalette;
// libgdiplus scrive in LockBits anche i suoi campi oltre Reserved (ActiveBitmapData)
typedef struct { uint32_t Width, Height; int32_t Stride, PixelFormat; uint8_t *Scan0; uintptr_t Reserved; uint8_t Privato[128]; } BitmapData;
typedef struct { int32_t X, Y, Width, Height; } GpRect;

int GdipGetImagePixelFormat(void *image, int32_t *format);
int GdipGetImageWidth(void *image, uint32_t *width);
int GdipGetImageHeight(void *image, uint32_t *height);
int GdipGetImageHorizontalResolution(void *image, float *resolution);
int GdipGetImageVerticalResolution(void *image, float *resolution);
int GdipGetImagePaletteSize(void *image, int32_t *size);
int GdipGetImagePalette(void *image, ColorPalette *palette, int32_t size);
int GdipBitmapLockBits(void *bitmap, const GpRect *rect, uint32_t flags, int32_t format, BitmapData *data);
int GdipBitmapUnlockBits(void *bitmap, BitmapData *data);

// codificatore TIFF di GDI+: 557cf405-1a04-11d3-9a73-0000f81ef32e
static const uint8_t tiff_clsid[16] = { 0x05, 0xf4, 0x7c, 0x55, 0x04, 0x1a, 0xd3, 0x11, 0x9a, 0x73, 0x00, 0x00, 0xf8, 0x1e, 0xf3, 0x2e };

static int salva_tiff(void *image, const uint16_t *file, int32_t format)
{
	uint32_t larghezza, altezza, y;
	float xres, yres;
	int32_t size;
	int bps = (format >> 8) & 0xff, stato;
	uint16_t mappa[3][256] = { { 0 } };
	char nome[4096], *in = (char *)file, *out = nome;
	size_t n = 0, inl, outl = sizeof nome - 1;

	// il nome arriva in UTF-16, TIFFOpen lo vuole in UTF-8
	while (file[n])
		n++;
	inl = n * 2;
	iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
	iconv(cd, &in, &inl, &out, &outl);
	iconv_close(cd);
	*out = 0;

	GdipGetImageWidth(image, &larghezza);
	GdipGetImageHeight(image, &altezza);
	GdipGetImageHorizontalResolution(image, &xres);
	GdipGetImageVerticalResolution(image, &yres);
	GdipGetImagePaletteSize(image, &size);
	ColorPalette *palette = malloc(size);
	GdipGetImagePalette(image, palette, size);
	for (uint32_t id = 0; id < palette->Count && id < (1u << bps); id++)
	{
		uint32_t argb = palette->Entries[id];
		mappa[0][id] = ((argb >> 16) & 0xff) * 257;
		mappa[1][id] = ((argb >> 8) & 0xff) * 257;
		mappa[2][id] = (argb & 0xff) * 257;
	}
	free(palette);

	GpRect rect = { 0, 0, (int32_t)larghezza, (int32_t)altezza };
	BitmapData dati;
	stato = GdipBitmapLockBits(image, &rect, 1, format, &dati);
	if (stato != 0)
		return stato;
	TIFF *tif = TIFFOpen(nome, "w");
	if (tif == NULL)
	{
		GdipBitmapUnlockBits(image, &dati);
		return 7; // Win32Error
	}
	TIFFSetField(tif, TIFFTAG_IMAGEWIDTH, larghezza);
	TIFFSetField(tif, TIFFTAG_IMAGELENGTH, altezza);
	TIFFSetField(tif, TIFFTAG_BITSPERSAMPLE, bps);
	TIFFSetField(tif, TIFFTAG_SAMPLESPERPIXEL, 1);
	TIFFSetField(tif, TIFFTAG_PHOTOMETRIC, PHOTOMETRIC_PALETTE);
	TIFFSetField(tif, TIFFTAG_PLANARCONFIG, PLANARCONFIG_CONTIG);
	TIFFSetField(tif, TIFFTAG_COLORMAP, mappa[0], mappa[1], mappa[2]);
	TIFFSetField(tif, TIFFTAG_RESOLUTIONUNIT, RESUNIT_INCH);
	TIFFSetField(tif, TIFFTAG_XRESOLUTION, xres);
	TIFFSetField(tif, TIFFTAG_YRESOLUTION, yres);
	for (y = 0; y < altezza && stato == 0; y++)
		if (TIFFWriteScanline(tif, dati.Scan0 + (int64_t)y * dati.Stride, y, 0) < 0)
			stato = 1; // GenericError
	TIFFClose(tif);
	GdipBitmapUnlockBits(image, &dati);
	return stato;
}

int GdipSaveImageToFile(void *image, const uint16_t *file, const uint8_t *encoder, const void *params)
{
	static int (*originale)(void *, const uint16_t *, const uint8_t *, const void *);
	int32_t format = 0;

	GdipGetImagePixelFormat(image, &format);
	if (encoder != NULL && memcmp(encoder, tiff_clsid, 16) == 0 && (format & 0x00010000))
		return salva_tiff(image, file, format);
	if (originale == NULL)
		originale = dlsym(dlopen("libgdiplus.so.0", RTLD_LAZY), "GdipSaveImageToFile");
	return originale(image, file, encoder, params);
}
