/*
 * Stand-in for the device maker's page parser, FileFormat.dll, as obnovikCreatImageT4 calls it:
 * a pull parser over a page's content that reports the start and end of the document, start
 * tags, attributes and end tags. Built as libFileFormat.so; ElroTo.exe.config maps
 * "FileFormat.dll" to it.
 *
 * Page content format (little-endian):
 *   "EPG1"                                   magic
 *   then records up to the end of the content:
 *   u8 type                                  3 start tag, 4 end tag, 5 attribute
 *   u8 name                                  an ELEMENT_ or ATTRIBUTE_ code of obnovikCreatImageT4
 *   attributes only:
 *   u8 kind, then its value
 *     1 int      i32                         getIntegerValue (ATTRIBUTE_STROKE_COLOR: ARGB)
 *     2 float    f32                         getFloatValue (ATTRIBUTE_STROKE_WIDTH)
 *     3 floats   u32 n, n x f32              getValueBuffer/getValueBufferSize, in bytes
 *                                            (ATTRIBUTE_SVG_RECT x,y,w,h; ATTRIBUTE_TRANSFORM 3x3;
 *                                            ATTRIBUTE_TEXT_RECT)
 *     4 path     u32 n, n x f32 (x,y pairs), u32 m, m x u8 verbs
 *                                            getIntegerValue gives the address of a PointPre
 *                                            {points, n, pressures, 0, verbs, m, own}; verbs are
 *                                            0 move, 1 line, 2 quadratic, 3 cubic, 4 close
 *     5 image    u32 offset, u32 length      getValueBuffer/getValueBufferSize: those bytes of
 *                                            the image buffer handed over with setImage
 * The C# side keeps that PointPre address in an int, so every PointPre lies below 2 GiB.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>

enum { START_DOCUMENT = 1, END_DOCUMENT = 2, START_TAG = 3, END_TAG = 4, ATTRIBUTE = 5 };
enum { KIND_INT = 1, KIND_FLOAT = 2, KIND_FLOATS = 3, KIND_PATH = 4, KIND_IMAGE = 5 };

typedef struct {
    void *points;
    int32_t point_count;
    void *pressures;
    int32_t pressure_count;
    void *verbs;
    int32_t verb_count;
    int32_t own;
} PointPre;

typedef struct {
    const uint8_t *in, *image;
    uint32_t in_size, image_size, pos, next_pos;
    int event, name, kind;
    int32_t int_value;
    float float_value;
    const uint8_t *buffer;
    int buffer_size;
    uint8_t *arena; /* low memory for the PointPre of the current path */
    size_t arena_size;
} Parser;

/* Maps size bytes of memory that lies wholly below 2 GiB. */
static void *low_alloc(size_t size)
{
#if defined(__x86_64__)
    void *p = mmap(NULL, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
    return p == MAP_FAILED ? NULL : p;
#else
    for (uintptr_t hint = 0x10000000; hint + size < 0x80000000u; hint += 0x1000000) {
        void *p = mmap((void *)hint, size, PROT_READ | PROT_WRITE,
                       MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        if (p == MAP_FAILED)
            continue;
        if ((uintptr_t)p + size < 0x80000000u)
            return p;
        munmap(p, size);
    }
    return NULL;
#endif
}

static int take(Parser *p, uint32_t n)
{
    if (p->next_pos + n > p->in_size)
        return 0;
    p->next_pos += n;
    return 1;
}

static uint32_t u32_at(Parser *p, uint32_t at)
{
    uint32_t v;
    memcpy(&v, p->in + at, 4);
    return v;
}

/* Reads the record at pos; a record cut short ends the document. */
static int read_record(Parser *p)
{
    uint32_t at = p->pos;
    p->next_pos = at;
    p->buffer = NULL;
    p->buffer_size = 0;
    if (!take(p, 2))
        return END_DOCUMENT;
    p->event = p->in[at];
    p->name = p->in[at + 1];
    if (p->event != ATTRIBUTE)
        return p->event == START_TAG || p->event == END_TAG ? p->event : END_DOCUMENT;
    at += 2;
    if (!take(p, 1))
        return END_DOCUMENT;
    p->kind = p->in[at++];
    switch (p->kind) {
    case KIND_INT:
        if (!take(p, 4))
            return END_DOCUMENT;
        memcpy(&p->int_value, p->in + at, 4);
        break;
    case KIND_FLOAT:
        if (!take(p, 4))
            return END_DOCUMENT;
        memcpy(&p->float_value, p->in + at, 4);
        break;
    case KIND_FLOATS:
        if (!take(p, 4) || !take(p, u32_at(p, at) * 4))
            return END_DOCUMENT;
        p->buffer = p->in + at + 4;
        p->buffer_size = (int)u32_at(p, at) * 4;
        break;
    case KIND_PATH: {
        uint32_t n, m, need;
        PointPre *pre;
        if (!take(p, 4) || !take(p, (n = u32_at(p, at)) * 4) || !take(p, 4))
            return END_DOCUMENT;
        m = u32_at(p, at + 4 + n * 4);
        if (!take(p, m))
            return END_DOCUMENT;
        need = sizeof(PointPre) + n * 4 + m;
        if (need > p->arena_size) {
            if (p->arena)
                munmap(p->arena, p->arena_size);
            p->arena_size = (need + 0xffff) & ~(size_t)0xffff;
            p->arena = low_alloc(p->arena_size);
            if (!p->arena) {
                p->arena_size = 0;
                return END_DOCUMENT;
            }
        }
        pre = (PointPre *)p->arena;
        memset(pre, 0, sizeof *pre);
        pre->points = p->arena + sizeof(PointPre);
        memcpy(pre->points, p->in + at + 4, n * 4);
        pre->point_count = (int32_t)n;
        pre->verbs = p->arena + sizeof(PointPre) + n * 4;
        memcpy(pre->verbs, p->in + at + 8 + n * 4, m);
        pre->verb_count = (int32_t)m;
        p->int_value = (int32_t)(uintptr_t)pre;
        break;
    }
    case KIND_IMAGE: {
        uint32_t offset, length;
        if (!take(p, 8))
            return END_DOCUMENT;
        offset = u32_at(p, at);
        length = u32_at(p, at + 4);
        if (p->image && offset <= p->image_size && length <= p->image_size - offset) {
            p->buffer = p->image + offset;
            p->buffer_size = (int)length;
        }
        break;
    }
    default:
        return END_DOCUMENT;
    }
    return ATTRIBUTE;
}

void *createParser(void)
{
    Parser *p = calloc(1, sizeof(Parser));
    p->event = START_DOCUMENT;
    p->name = -1;
    return p;
}

void destroyParser(Parser *p)
{
    if (p->arena)
        munmap(p->arena, p->arena_size);
    free(p);
}

void setInput(Parser *p, const uint8_t *buf, int size)
{
    p->in = buf;
    p->in_size = size > 0 ? (uint32_t)size : 0;
    p->pos = p->next_pos = p->in_size >= 4 && memcmp(buf, "EPG1", 4) == 0 ? 4 : p->in_size;
    p->event = START_DOCUMENT;
    p->name = -1;
}

void setImage(Parser *p, const uint8_t *buf, int size)
{
    p->image = buf;
    p->image_size = size > 0 ? (uint32_t)size : 0;
}

void setText(Parser *p, const uint8_t *buf, int size)
{
}

int getEventType(Parser *p)
{
    return p->event;
}

int next(Parser *p)
{
    if (p->event == END_DOCUMENT)
        return END_DOCUMENT;
    p->pos = p->next_pos;
    p->event = read_record(p);
    if (p->event == END_DOCUMENT)
        p->name = -1;
    return p->event;
}

int getName(Parser *p)
{
    return p->name;
}

int getIntegerValue(Parser *p)
{
    return p->int_value;
}

float getFloatValue(Parser *p)
{
    return p->float_value;
}

const uint8_t *getValueBuffer(Parser *p)
{
    return p->buffer;
}

int getValueBufferSize(Parser *p)
{
    return p->buffer_size;
}
