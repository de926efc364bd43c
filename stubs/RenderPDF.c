/* Stand-in for the Windows PDF renderer RenderPDF.dll, which is not rebuilt: it holds one PDF
   opened with poppler-glib and draws its pages into PNG files with cairo.
   src/MainFrame.Service.dll.config maps the decorated entry points to these functions. */
#include <glib.h>
#include <poppler.h>
#include <cairo.h>

static PopplerDocument *document;

int FreeRipPdf(void)
{
    g_clear_object(&document);
    return 1;
}

int LoadRipPdf(const gunichar2 *Pdfpath)
{
    char *path = g_utf16_to_utf8(Pdfpath, -1, NULL, NULL, NULL);

    FreeRipPdf();
    if (path)
    {
        GFile *file = g_file_new_for_path(path);
        document = poppler_document_new_from_gfile(file, NULL, NULL, NULL);
        g_object_unref(file);
    }

    g_free(path);
    return document != NULL;
}

int RenderPdfByPage(const gunichar2 *ImgPath, int Dpi, int nPageNum)
{
    char *path = g_utf16_to_utf8(ImgPath, -1, NULL, NULL, NULL);
    PopplerPage *page = NULL;
    int result = 0;

    if (document && nPageNum >= 1 && nPageNum <= poppler_document_get_n_pages(document))
        page = poppler_document_get_page(document, nPageNum - 1);

    if (page && path)
    {
        double width, height, scale = Dpi / 72.0;
        poppler_page_get_size(page, &width, &height);

        cairo_surface_t *surface = cairo_image_surface_create(CAIRO_FORMAT_RGB24,
            (int)(width * scale + 0.5), (int)(height * scale + 0.5));
        cairo_t *cr = cairo_create(surface);
        cairo_set_source_rgb(cr, 1, 1, 1);
        cairo_paint(cr);
        cairo_scale(cr, scale, scale);
        poppler_page_render(page, cr);
        cairo_destroy(cr);

        result = cairo_surface_write_to_png(surface, path) == CAIRO_STATUS_SUCCESS;
        cairo_surface_destroy(surface);
    }

    if (page)
        g_object_unref(page);
    g_free(path);
    return result;
}
