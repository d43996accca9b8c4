/* Stands in for ijlwrap.dll (Intel JPEG Library wrapper): Decode over libjpeg62-turbo.
   The camera frame is a 64-byte header followed by the JPEG; the picture is written as
   24-bit BGR rows, top row first, width*3 bytes a row. Returns 0 on failure. */
#include <stdio.h>
#include <setjmp.h>
#include <jpeglib.h>

struct err { struct jpeg_error_mgr mgr; jmp_buf jb; };

static void on_error(j_common_ptr c) { longjmp(((struct err *)c->err)->jb, 1); }

int Decode(unsigned char *in, unsigned char *out, int size)
{
	struct jpeg_decompress_struct c;
	struct err e;
	JSAMPROW row;
	c.err = jpeg_std_error(&e.mgr);
	e.mgr.error_exit = on_error;
	if (setjmp(e.jb)) { jpeg_destroy_decompress(&c); return 0; }
	jpeg_create_decompress(&c);
	jpeg_mem_src(&c, in + 64, (unsigned long)(size - 64));
	jpeg_read_header(&c, TRUE);
	c.out_color_space = JCS_EXT_BGR;
	jpeg_start_decompress(&c);
	while (c.output_scanline < c.output_height) {
		row = out + (size_t)c.output_scanline * c.output_width * 3;
		jpeg_read_scanlines(&c, &row, 1);
	}
	jpeg_finish_decompress(&c);
	jpeg_destroy_decompress(&c);
	return 1;
}
