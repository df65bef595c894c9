/*
 * A plain stand-in for the Direct3D 9 device and the native output window that the library in
 * D3DUT calls through P/Invoke (library "d3dut"), so that its own code runs where neither exists.
 * It keeps real state and answers from it, no canned answers: objects are records made by the
 * create calls and freed by their last Release; descriptions, bindings, states and constants are
 * stored and given back; arguments are checked as Direct3D 9 checks them (D3DERR_INVALIDCALL and
 * friends). No window is opened and no pixels are drawn. Output devices, adapters and display
 * modes come from a small table. What a user would do comes from the file named by the
 * environment variable D3DUT_INPUT, one event a line, "code param1 param2 param3" (codes as
 * Interop.CallbackCode; code 0 makes the device lost), delivered by Runtime_Run after the first
 * Paint. Strings cross as UTF-16.
 */
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int HR;
#define S_OK 0
#define INVALIDCALL ((HR)0x8876086C)
#define NOTAVAILABLE ((HR)0x8876086A)
#define NOTFOUND ((HR)0x88760866)
#define MOREDATA ((HR)0x887600A3)
#define DEVICELOST ((HR)0x88760868)
#define DEVICENOTRESET ((HR)0x88760869)
#define OUTOFVIDEOMEMORY ((HR)0x8876017C)
#define OUTOFMEMORY ((HR)0x8007000E)

enum { A8R8G8B8 = 21, X8R8G8B8 = 22, R5G6B5 = 23, D32 = 71, D24S8 = 75, D24X8 = 77, D16 = 80, VERTEXDATA = 100, INDEX16 = 101, INDEX32 = 102 };
enum { RENDERTARGET = 1, DEPTHSTENCIL = 2 };
enum { POOL_DEFAULT, POOL_MANAGED, POOL_SYSTEMMEM, POOL_SCRATCH };
enum { RT_SURFACE = 1, RT_TEXTURE = 3, RT_CUBETEXTURE = 5, RT_VERTEXBUFFER = 6, RT_INDEXBUFFER = 7 };
enum { HAL = 1, REF = 2 };
/* as Interop.CallbackCode; LOSE_DEVICE only appears in the input file */
enum { LOSE_DEVICE, RESIZED, PAINT, IDLE, MOUSEDOWN, MOUSEUP, MOUSEMOVE, MOUSEWHEEL, KEYDOWN, KEYUP, MENUITEMSELECTED };
enum { SEPARATOR = 3 };
/* the stand-in device's limits; GetDeviceCaps reports lights, textures, streams and render targets */
enum { MAXTEXTURESIZE = 4096, MAXLIGHTS = 8, MAXTEXTURES = 8, MAXSTREAMS = 16, MAXRTS = 4, MAXVSCONST = 256, MAXPSCONST = 224, MAXPRIMITIVES = 0xFFFFF };
#define VIDEOMEMORY (256 << 20)

enum { D3D = 1, DEVICE, SURFACE, TEXTURE, CUBETEXTURE, INDEXBUFFER, VERTEXBUFFER, STATEBLOCK, RUNTIME, MENU, MENUITEM };

typedef struct { int x, y, width, height; } Rect; /* System.Drawing.Rectangle */
typedef struct { int x, y; } Point;
typedef struct { int width, height, refresh, format; } Mode; /* DisplayMode, OutputDisplayModeDesc */
typedef struct { int format, type; unsigned usage; int pool, multisample; unsigned quality, width, height; } SurfaceDesc;
typedef struct { int format, type; unsigned usage; int pool; unsigned size, fvf; } VertexBufferDesc;
typedef struct { unsigned adapter, maxActiveLights, maxSimultaneousTextures, maxStreams, numSimultaneousRTs; } Caps;
typedef int (*Callback)(intptr_t sender, int code, int param1, int param2, int param3);

typedef struct {
	int adapter, fullscreen, lost, scene, recording;
	intptr_t backBuffer, autoDepth, rt[MAXRTS], depth, textures[MAXTEXTURES], streams[MAXSTREAMS], indices;
	unsigned offset[MAXSTREAMS], stride[MAXSTREAMS], freq[MAXSTREAMS], fvf;
	int rs[256], sampler[MAXTEXTURES][14], stage[MAXTEXTURES][33], lightOn[MAXLIGHTS];
	Rect scissor;
	char light[MAXLIGHTS][104];
	float transform[512][16], material[17], vsf[MAXVSCONST][4], psf[MAXPSCONST][4];
	int vsi[16][4], psi[16][4], vsb[16], psb[16];
	uint16_t gamma[3][256];
} Dev;

typedef struct { int width, height, running, stopped, mode, cursor, capture; intptr_t device, shown; Callback callback; } Rt;

typedef struct {
	int kind, refs;
	intptr_t owner; /* the device of a resource, the runtime of a device or menu, the menu of an item */
	int width, height, levels, format, usage, pool, size, fvf, multisample, bytes, evicted;
	int type, id; intptr_t param; /* menu items */
	Dev *dev;
	Rt *rt;
} Obj;

/* Handles are indices into this table, never reused, so a stale handle is simply unknown. */
static Obj **objs;
static intptr_t count, capacity;

#define OUTPUTS 2
/* The mode each adapter shows while a device of it is fullscreen, else -1 (the desktop's). */
static int fullscreenMode[OUTPUTS] = { -1, -1 };

static intptr_t create(int kind, intptr_t owner)
{
	Obj *o = calloc(1, sizeof *o);
	if (!o) return 0;
	if (count + 1 >= capacity) {
		Obj **grown = realloc(objs, (capacity ? capacity * 2 : 256) * sizeof *objs);
		if (!grown) { free(o); return 0; }
		objs = grown;
		capacity = capacity ? capacity * 2 : 256;
	}
	o->kind = kind; o->refs = 1; o->owner = owner;
	objs[++count] = o;
	return count;
}

static Obj *get(intptr_t h, int kind)
{
	if (h <= 0 || h > count || !objs[h] || (kind && objs[h]->kind != kind)) return NULL;
	return objs[h];
}

static int release(intptr_t h);

static void bind(intptr_t *slot, intptr_t h)
{
	if (h) objs[h]->refs++;
	if (*slot) release(*slot);
	*slot = h;
}

static void unbindAll(Dev *d)
{
	int i;
	for (i = 0; i < MAXRTS; i++) bind(&d->rt[i], 0);
	for (i = 0; i < MAXTEXTURES; i++) bind(&d->textures[i], 0);
	for (i = 0; i < MAXSTREAMS; i++) bind(&d->streams[i], 0);
	bind(&d->depth, 0); bind(&d->indices, 0); bind(&d->backBuffer, 0); bind(&d->autoDepth, 0);
}

static int release(intptr_t h)
{
	Obj *o = get(h, 0);
	if (!o) return INVALIDCALL;
	if (--o->refs > 0) return o->refs;
	if (o->dev) {
		unbindAll(o->dev);
		if (o->dev->fullscreen) fullscreenMode[o->dev->adapter] = -1;
	}
	free(o->dev); free(o->rt); free(o);
	objs[h] = NULL;
	return 0;
}

static int releaseKind(intptr_t h, int kind) { return get(h, kind) ? release(h) : INVALIDCALL; }

/* ---- formats and the output table ---- */
static int colour(int f) { return f == A8R8G8B8 || f == X8R8G8B8 || f == R5G6B5; }
static int depth(int f) { return f == D16 || f == D24X8 || f == D24S8 || f == D32; }
static int bytesPerPixel(int f) { return f == R5G6B5 || f == D16 || f == INDEX16 ? 2 : 4; }
static int compatible(int display, int back) { return display == back || (display == X8R8G8B8 && back == A8R8G8B8); }
static int depthMatch(int target, int d) { return colour(target) && depth(d) && (target != R5G6B5 || d == D16); }
static int multiSample(int type) { return type == 0 || type == 2 || type == 4; }
static unsigned mipLevels(unsigned size) { unsigned n = 1; while (size > 1) { size >>= 1; n++; } return n; }

static const struct { const char *id; int current, modeCount; Mode modes[6]; } outputs[] = {
	{ "OUTPUT0", 3, 6, { { 640, 480, 60, X8R8G8B8 }, { 800, 600, 60, X8R8G8B8 }, { 800, 600, 60, R5G6B5 },
		{ 1024, 768, 60, X8R8G8B8 }, { 1024, 768, 75, X8R8G8B8 }, { 1280, 1024, 60, X8R8G8B8 } } },
	{ "OUTPUT1", 2, 4, { { 800, 600, 60, X8R8G8B8 }, { 1280, 1024, 60, R5G6B5 }, { 1280, 1024, 60, X8R8G8B8 },
		{ 1600, 1200, 60, X8R8G8B8 } } },
};

static const Mode *desktop(int adapter) { return &outputs[adapter].modes[outputs[adapter].current]; }
static const Mode *shown(int adapter) { return fullscreenMode[adapter] < 0 ? desktop(adapter) : &outputs[adapter].modes[fullscreenMode[adapter]]; }

/* The index + 1 of a mode of the adapter that matches (width < 0: any size, refresh 0: any rate), else 0. */
static int hasMode(int adapter, int width, int height, int refresh, int format)
{
	int i;
	for (i = 0; i < outputs[adapter].modeCount; i++) {
		const Mode *m = &outputs[adapter].modes[i];
		if ((width < 0 || (m->width == width && m->height == height)) && (!refresh || m->refresh == refresh) && compatible(m->format, format)) return i + 1;
	}
	return 0;
}

/* The adapter named by an output device id; null or empty names the fallback. */
static int outputOf(const uint16_t *id, int fallback)
{
	int i, j;
	if (!id || !id[0]) return fallback;
	for (i = 0; i < OUTPUTS; i++) {
		for (j = 0; outputs[i].id[j] && id[j] == (uint16_t)outputs[i].id[j]; j++) {}
		if (!outputs[i].id[j] && !id[j]) return i;
	}
	return -1;
}

/* ---- the Direct3D object ---- */
intptr_t D3D_Create(void) { return create(D3D, 0); }
int D3D_Release(intptr_t d3d) { return releaseKind(d3d, D3D); }
unsigned D3D_GetAdapterCount(intptr_t d3d) { return get(d3d, D3D) ? OUTPUTS : 0; }
intptr_t D3D_GetAdapterMonitor(intptr_t d3d, unsigned adapter) { return get(d3d, D3D) && adapter < OUTPUTS ? adapter + 1 : 0; }

static HR adapterCheck(intptr_t d3d, unsigned adapter, int type)
{
	if (!get(d3d, D3D) || adapter >= OUTPUTS) return INVALIDCALL;
	return type == HAL || type == REF ? S_OK : NOTAVAILABLE;
}

HR D3D_GetAdapterDisplayMode(intptr_t d3d, unsigned adapter, Mode *mode)
{
	if (!get(d3d, D3D) || adapter >= OUTPUTS || !mode) return INVALIDCALL;
	*mode = *shown(adapter);
	return S_OK;
}

HR D3D_CheckDeviceType(intptr_t d3d, unsigned adapter, int type, int display, int back, int windowed)
{
	HR hr = adapterCheck(d3d, adapter, type);
	if (hr) return hr;
	/* windowed, any colour back buffer is converted to the desktop's format */
	if (windowed) return display == desktop(adapter)->format && colour(back) ? S_OK : NOTAVAILABLE;
	return hasMode(adapter, -1, 0, 0, display) && compatible(display, back) ? S_OK : NOTAVAILABLE;
}

HR D3D_CheckDeviceFormat(intptr_t d3d, unsigned adapter, int type, int adapterFormat, unsigned usage, int resource, int format)
{
	HR hr = adapterCheck(d3d, adapter, type);
	int ok;
	if (hr) return hr;
	if (!hasMode(adapter, -1, 0, 0, adapterFormat)) return NOTAVAILABLE;
	if (colour(format)) ok = (resource == RT_SURFACE || resource == RT_TEXTURE || resource == RT_CUBETEXTURE) && !(usage & DEPTHSTENCIL);
	else if (depth(format)) ok = (resource == RT_SURFACE || resource == RT_TEXTURE) && !(usage & RENDERTARGET);
	else ok = (format == INDEX16 || format == INDEX32) && resource == RT_INDEXBUFFER && !(usage & (RENDERTARGET | DEPTHSTENCIL));
	return ok ? S_OK : NOTAVAILABLE;
}

HR D3D_CheckDepthStencilMatch(intptr_t d3d, unsigned adapter, int type, int adapterFormat, int target, int depthFormat)
{
	HR hr = adapterCheck(d3d, adapter, type);
	if (hr) return hr;
	return hasMode(adapter, -1, 0, 0, adapterFormat) && depthMatch(target, depthFormat) ? S_OK : NOTAVAILABLE;
}

HR D3D_CheckDeviceFormatConversion(intptr_t d3d, unsigned adapter, int type, int source, int target)
{
	HR hr = adapterCheck(d3d, adapter, type);
	if (hr) return hr;
	return colour(source) && colour(target) ? S_OK : NOTAVAILABLE;
}

HR D3D_CheckDeviceMultiSampleType(intptr_t d3d, unsigned adapter, int type, int format, int windowed, int multiSampleType, unsigned *qualityLevels)
{
	HR hr = adapterCheck(d3d, adapter, type);
	if (qualityLevels) *qualityLevels = 0;
	if (hr) return hr;
	if (!(colour(format) || depth(format)) || !multiSample(multiSampleType)) return NOTAVAILABLE;
	if (qualityLevels) *qualityLevels = 1;
	return S_OK;
}

static void fillCaps(Caps *caps, unsigned adapter)
{
	caps->adapter = adapter;
	caps->maxActiveLights = MAXLIGHTS; caps->maxSimultaneousTextures = MAXTEXTURES; caps->maxStreams = MAXSTREAMS;
	caps->numSimultaneousRTs = MAXRTS;
}

HR D3D_GetDeviceCaps(intptr_t d3d, unsigned adapter, int type, Caps *caps)
{
	HR hr = adapterCheck(d3d, adapter, type);
	if (hr) return hr;
	if (!caps) return INVALIDCALL;
	fillCaps(caps, adapter);
	return S_OK;
}

/* ---- resources ---- */
static int usedMemory(intptr_t device)
{
	intptr_t i;
	int used = 0;
	for (i = 1; i <= count; i++)
		if (objs[i] && objs[i]->owner == device && (objs[i]->pool == POOL_DEFAULT || (objs[i]->pool == POOL_MANAGED && !objs[i]->evicted)))
			used += objs[i]->bytes;
	return used;
}

static HR make(intptr_t device, int kind, int width, int height, int levels, int format, unsigned usage, int pool, int size, int multisample, intptr_t *out)
{
	int bytes = size, i;
	intptr_t h;
	Obj *o;
	if (!out) return INVALIDCALL;
	for (i = 0; i < levels; i++)
		bytes += (width >> i ? width >> i : 1) * (height >> i ? height >> i : 1) * bytesPerPixel(format) * (multisample ? multisample : 1) * (kind == CUBETEXTURE ? 6 : 1);
	if (pool == POOL_DEFAULT && bytes > VIDEOMEMORY - usedMemory(device)) return OUTOFVIDEOMEMORY;
	if (!(h = create(kind, device))) return OUTOFMEMORY;
	o = objs[h];
	o->width = width; o->height = height; o->levels = levels; o->format = format; o->usage = usage;
	o->pool = pool; o->size = size; o->multisample = multisample; o->bytes = bytes;
	*out = h;
	return S_OK;
}

/* What Direct3D allows for a usage, pool and format together. */
static int usageFits(unsigned usage, int pool, int format)
{
	if (pool < POOL_DEFAULT || pool > POOL_SCRATCH || ((usage & (RENDERTARGET | DEPTHSTENCIL)) && pool != POOL_DEFAULT)) return 0;
	if (usage & RENDERTARGET) return colour(format) && !(usage & DEPTHSTENCIL);
	return depth(format) ? (usage & DEPTHSTENCIL) != 0 : colour(format) && !(usage & DEPTHSTENCIL);
}

HR D3DDevice_CreateTexture(intptr_t d, unsigned width, unsigned height, unsigned levels, unsigned usage, int format, int pool, intptr_t *texture, intptr_t shared)
{
	unsigned full = mipLevels(width > height ? width : height);
	if (!get(d, DEVICE) || !width || !height || width > MAXTEXTURESIZE || height > MAXTEXTURESIZE || levels > full || !usageFits(usage, pool, format) || shared) return INVALIDCALL;
	return make(d, TEXTURE, width, height, levels ? levels : full, format, usage, pool, 0, 0, texture);
}

HR D3DDevice_CreateCubeTexture(intptr_t d, unsigned edge, unsigned levels, unsigned usage, int format, int pool, intptr_t *texture, intptr_t shared)
{
	if (!get(d, DEVICE) || !edge || edge > MAXTEXTURESIZE || levels > mipLevels(edge) || !usageFits(usage, pool, format) || shared) return INVALIDCALL;
	return make(d, CUBETEXTURE, edge, edge, levels ? levels : mipLevels(edge), format, usage, pool, 0, 0, texture);
}

int BaseTexture_GetLevelCount(intptr_t t)
{
	Obj *o = get(t, 0);
	return o && (o->kind == TEXTURE || o->kind == CUBETEXTURE) ? o->levels : 0;
}

int Texture_Release(intptr_t t) { return releaseKind(t, TEXTURE); }
int CubeTexture_Release(intptr_t t) { return releaseKind(t, CUBETEXTURE); }

HR D3DDevice_CreateIndexBuffer(intptr_t d, unsigned length, unsigned usage, int format, int pool, intptr_t *buffer, intptr_t shared)
{
	if (!get(d, DEVICE) || !length || (format != INDEX16 && format != INDEX32) || (usage & (RENDERTARGET | DEPTHSTENCIL)) || pool < POOL_DEFAULT || pool > POOL_SCRATCH || shared) return INVALIDCALL;
	return make(d, INDEXBUFFER, 0, 0, 0, format, usage, pool, length, 0, buffer);
}

int IndexBuffer_Release(intptr_t b) { return releaseKind(b, INDEXBUFFER); }

HR D3DDevice_CreateVertexBuffer(intptr_t d, unsigned length, unsigned usage, unsigned fvf, int pool, intptr_t *buffer, intptr_t shared)
{
	HR hr;
	if (!get(d, DEVICE) || !length || (usage & (RENDERTARGET | DEPTHSTENCIL)) || pool < POOL_DEFAULT || pool > POOL_SCRATCH || shared) return INVALIDCALL;
	if ((hr = make(d, VERTEXBUFFER, 0, 0, 0, VERTEXDATA, usage, pool, length, 0, buffer)) == S_OK) objs[*buffer]->fvf = fvf;
	return hr;
}

HR VertexBuffer_GetDesc(intptr_t b, VertexBufferDesc *desc)
{
	Obj *o = get(b, VERTEXBUFFER);
	if (!o || !desc) return INVALIDCALL;
	desc->format = o->format; desc->type = RT_VERTEXBUFFER; desc->usage = o->usage; desc->pool = o->pool; desc->size = o->size; desc->fvf = o->fvf;
	return S_OK;
}

int VertexBuffer_Release(intptr_t b) { return releaseKind(b, VERTEXBUFFER); }

HR D3DDevice_CreateOffscreenPlainSurface(intptr_t d, unsigned width, unsigned height, int format, int pool, intptr_t *surface, intptr_t shared)
{
	if (!get(d, DEVICE) || !width || !height || !colour(format) || pool == POOL_MANAGED || !usageFits(0, pool, format) || shared) return INVALIDCALL;
	return make(d, SURFACE, width, height, 1, format, 0, pool, 0, 0, surface);
}

HR D3DDevice_CreateRenderTarget(intptr_t d, unsigned width, unsigned height, int format, int multisample, unsigned quality, int lockable, intptr_t *surface, intptr_t shared)
{
	if (!get(d, DEVICE) || !width || !height || !colour(format) || !multiSample(multisample) || quality || shared) return INVALIDCALL;
	return make(d, SURFACE, width, height, 1, format, RENDERTARGET, POOL_DEFAULT, 0, multisample, surface);
}

HR D3DDevice_CreateDepthStencilSurface(intptr_t d, unsigned width, unsigned height, int format, int multisample, unsigned quality, int discard, intptr_t *surface, intptr_t shared)
{
	if (!get(d, DEVICE) || !width || !height || !depth(format) || !multiSample(multisample) || quality || shared) return INVALIDCALL;
	return make(d, SURFACE, width, height, 1, format, DEPTHSTENCIL, POOL_DEFAULT, 0, multisample, surface);
}

HR Surface_GetDesc(intptr_t s, SurfaceDesc *desc)
{
	Obj *o = get(s, SURFACE);
	if (!o || !desc) return INVALIDCALL;
	desc->format = o->format; desc->type = RT_SURFACE; desc->usage = o->usage; desc->pool = o->pool;
	desc->multisample = o->multisample; desc->quality = 0; desc->width = o->width; desc->height = o->height;
	return S_OK;
}

int Surface_Release(intptr_t s) { return releaseKind(s, SURFACE); }
int StateBlock_Release(intptr_t s) { return releaseKind(s, STATEBLOCK); }

/* ---- the device ---- */
static Dev *device(intptr_t h) { Obj *o = get(h, DEVICE); return o ? o->dev : NULL; }

/* Gives the device its default state and own back buffer and depth-stencil surface, of the output's size. */
static HR setUp(intptr_t h, int width, int height, int format, int depthFormat, int multisample)
{
	Dev *d = objs[h]->dev;
	int adapter = d->adapter, i;
	HR hr;
	unbindAll(d);
	memset(d, 0, sizeof *d);
	d->adapter = adapter;
	if ((hr = make(h, SURFACE, width, height, 1, format, RENDERTARGET, POOL_DEFAULT, 0, multisample, &d->backBuffer))) return hr;
	if (depthFormat && (hr = make(h, SURFACE, width, height, 1, depthFormat, DEPTHSTENCIL, POOL_DEFAULT, 0, multisample, &d->autoDepth))) return hr;
	bind(&d->rt[0], d->backBuffer);
	bind(&d->depth, d->autoDepth);
	d->scissor.width = width; d->scissor.height = height;
	for (i = 0; i < MAXSTREAMS; i++) d->freq[i] = 1;
	for (i = 0; i < 512; i++) d->transform[i][0] = d->transform[i][5] = d->transform[i][10] = d->transform[i][15] = 1;
	for (i = 0; i < 256; i++) d->gamma[0][i] = d->gamma[1][i] = d->gamma[2][i] = (uint16_t)(i * 257);
	return S_OK;
}

int D3DDevice_Release(intptr_t h) { return releaseKind(h, DEVICE); }

HR D3DDevice_GetDeviceCaps(intptr_t h, Caps *caps)
{
	Dev *d = device(h);
	if (!d || !caps) return INVALIDCALL;
	fillCaps(caps, d->adapter);
	return S_OK;
}

HR D3DDevice_TestCooperativeLevel(intptr_t h)
{
	Dev *d = device(h);
	return !d ? INVALIDCALL : d->lost ? DEVICENOTRESET : S_OK;
}

int D3DDevice_GetAvailableTextureMem(intptr_t h) { return device(h) ? VIDEOMEMORY - usedMemory(h) : 0; }

HR D3DDevice_EvictManagedResources(intptr_t h)
{
	intptr_t i;
	if (!device(h)) return INVALIDCALL;
	for (i = 1; i <= count; i++)
		if (objs[i] && objs[i]->owner == h && objs[i]->pool == POOL_MANAGED) objs[i]->evicted = 1;
	return S_OK;
}

/* Begin/End pairs: the flag must not already be in the state asked for. */
static HR toggle(intptr_t h, size_t flag, int on)
{
	Dev *d = device(h);
	int *f = d ? (int *)((char *)d + flag) : NULL;
	if (!f || *f == on) return INVALIDCALL;
	*f = on;
	return S_OK;
}

HR D3DDevice_BeginScene(intptr_t h) { return toggle(h, offsetof(Dev, scene), 1); }
HR D3DDevice_EndScene(intptr_t h) { return toggle(h, offsetof(Dev, scene), 0); }
HR D3DDevice_BeginStateBlock(intptr_t h) { return toggle(h, offsetof(Dev, recording), 1); }

HR D3DDevice_EndStateBlock(intptr_t h, intptr_t *block)
{
	Dev *d = device(h);
	if (!d || !d->recording || !block) return INVALIDCALL;
	return (*block = create(STATEBLOCK, h)) ? toggle(h, offsetof(Dev, recording), 0) : OUTOFMEMORY;
}

HR D3DDevice_Clear(intptr_t h, unsigned rectCount, const Rect *rects, unsigned flags, unsigned color, float z, unsigned stencil)
{
	Dev *d = device(h);
	Obj *ds;
	if (!d || !flags || (flags & ~7u) || (rectCount && !rects) || z < 0 || z > 1) return INVALIDCALL;
	ds = get(d->depth, SURFACE);
	if ((flags & 6) && !ds) return INVALIDCALL;
	return (flags & 4) && ds->format != D24S8 ? INVALIDCALL : S_OK;
}

HR D3DDevice_Present(intptr_t h, const Rect *source, const Rect *dest, intptr_t window, const void *dirty)
{
	Dev *d = device(h);
	return !d ? INVALIDCALL : d->lost ? DEVICELOST : S_OK;
}

HR D3DDevice_GetBackBuffer(intptr_t h, unsigned swapChain, unsigned index, int type, intptr_t *surface)
{
	Dev *d = device(h);
	if (!d || swapChain || index || type || !surface || !d->backBuffer) return INVALIDCALL;
	objs[d->backBuffer]->refs++;
	*surface = d->backBuffer;
	return S_OK;
}

HR D3DDevice_GetRenderTarget(intptr_t h, int index, intptr_t *surface)
{
	Dev *d = device(h);
	if (!d || index < 0 || index >= MAXRTS || !surface) return INVALIDCALL;
	if (!(*surface = d->rt[index])) return NOTFOUND;
	objs[*surface]->refs++;
	return S_OK;
}

HR D3DDevice_SetRenderTarget(intptr_t h, int index, intptr_t surface)
{
	Dev *d = device(h);
	Obj *s = get(surface, SURFACE);
	if (!d || index < 0 || index >= MAXRTS || (!index && !surface) || (surface && (!s || !(s->usage & RENDERTARGET)))) return INVALIDCALL;
	bind(&d->rt[index], surface);
	if (!index) { d->scissor.x = d->scissor.y = 0; d->scissor.width = s->width; d->scissor.height = s->height; }
	return S_OK;
}

HR D3DDevice_GetDepthStencilSurface(intptr_t h, intptr_t *surface)
{
	Dev *d = device(h);
	if (!d || !surface) return INVALIDCALL;
	if (!(*surface = d->depth)) return NOTFOUND;
	objs[*surface]->refs++;
	return S_OK;
}

HR D3DDevice_SetDepthStencilSurface(intptr_t h, intptr_t surface)
{
	Dev *d = device(h);
	Obj *s = get(surface, SURFACE);
	if (!d || (surface && (!s || !(s->usage & DEPTHSTENCIL)))) return INVALIDCALL;
	bind(&d->depth, surface);
	return S_OK;
}

HR D3DDevice_SetTexture(intptr_t h, unsigned stage, intptr_t texture)
{
	Dev *d = device(h);
	Obj *t = get(texture, 0);
	if (!d || stage >= MAXTEXTURES || (texture && (!t || (t->kind != TEXTURE && t->kind != CUBETEXTURE) || t->pool >= POOL_SYSTEMMEM))) return INVALIDCALL;
	bind(&d->textures[stage], texture);
	if (t) t->evicted = 0;
	return S_OK;
}

HR D3DDevice_SetStreamSource(intptr_t h, unsigned stream, intptr_t buffer, unsigned offset, unsigned stride)
{
	Dev *d = device(h);
	Obj *b = get(buffer, VERTEXBUFFER);
	if (!d || stream >= MAXSTREAMS || (buffer && (!b || offset >= (unsigned)b->size))) return INVALIDCALL;
	bind(&d->streams[stream], buffer);
	d->offset[stream] = offset; d->stride[stream] = stride;
	if (b) b->evicted = 0;
	return S_OK;
}

HR D3DDevice_SetStreamSourceFreq(intptr_t h, unsigned stream, unsigned divider)
{
	Dev *d = device(h);
	if (!d || stream >= MAXSTREAMS || !(divider & 0x3FFFFFFF) || (divider & 0xC0000000) == 0xC0000000) return INVALIDCALL;
	d->freq[stream] = divider;
	return S_OK;
}

HR D3DDevice_GetStreamSourceFreq(intptr_t h, unsigned stream, unsigned *divider)
{
	Dev *d = device(h);
	if (!d || stream >= MAXSTREAMS || !divider) return INVALIDCALL;
	*divider = d->freq[stream];
	return S_OK;
}

HR D3DDevice_SetIndices(intptr_t h, intptr_t buffer)
{
	Dev *d = device(h);
	Obj *b = get(buffer, INDEXBUFFER);
	if (!d || (buffer && !b)) return INVALIDCALL;
	bind(&d->indices, buffer);
	if (b) b->evicted = 0;
	return S_OK;
}

HR D3DDevice_SetFVF(intptr_t h, unsigned fvf)
{
	Dev *d = device(h);
	if (!d) return INVALIDCALL;
	d->fvf = fvf;
	return S_OK;
}

/* ---- drawing: checks what Direct3D needs bound and in range ---- */
static unsigned vertices(int type, unsigned primitives)
{
	switch (type) {
	case 1: return primitives;
	case 2: return primitives * 2;
	case 3: return primitives + 1;
	case 4: return primitives * 3;
	case 5: case 6: return primitives + 2;
	}
	return 0;
}

static Dev *drawing(intptr_t h, int type, unsigned primitives)
{
	Dev *d = device(h);
	return d && d->scene && vertices(type, primitives) && primitives <= MAXPRIMITIVES ? d : NULL;
}

static int streamHolds(Dev *d, int64_t last)
{
	Obj *b = get(d->streams[0], VERTEXBUFFER);
	return d->fvf && b && d->stride[0] && last >= 0 && d->offset[0] + last * d->stride[0] <= b->size;
}

HR D3DDevice_DrawPrimitive(intptr_t h, int type, unsigned start, unsigned primitives)
{
	Dev *d = drawing(h, type, primitives);
	return d && streamHolds(d, (int64_t)start + vertices(type, primitives)) ? S_OK : INVALIDCALL;
}

HR D3DDevice_DrawIndexedPrimitive(intptr_t h, int type, int baseVertex, unsigned minIndex, unsigned vertexCount, unsigned startIndex, unsigned primitives)
{
	Dev *d = drawing(h, type, primitives);
	Obj *ib = d ? get(d->indices, INDEXBUFFER) : NULL;
	if (!ib || !vertexCount || (int64_t)baseVertex + minIndex < 0) return INVALIDCALL;
	if (((int64_t)startIndex + vertices(type, primitives)) * bytesPerPixel(ib->format) > ib->size) return INVALIDCALL;
	return streamHolds(d, (int64_t)baseVertex + minIndex + vertexCount) ? S_OK : INVALIDCALL;
}

HR D3DDevice_DrawPrimitiveUP(intptr_t h, int type, unsigned primitives, const void *data, unsigned stride)
{
	return drawing(h, type, primitives) && data && stride ? S_OK : INVALIDCALL;
}

HR D3DDevice_DrawIndexedPrimitiveUP(intptr_t h, int type, unsigned minIndex, unsigned vertexCount, unsigned primitives, const void *indices, int format, const void *data, unsigned stride)
{
	unsigned i, n = vertices(type, primitives), index;
	if (!drawing(h, type, primitives) || !indices || !data || !stride || !vertexCount || (format != INDEX16 && format != INDEX32)) return INVALIDCALL;
	for (i = 0; i < n; i++) {
		index = format == INDEX16 ? ((const uint16_t *)indices)[i] : ((const uint32_t *)indices)[i];
		if (index < minIndex || index - minIndex >= vertexCount) return INVALIDCALL;
	}
	return S_OK;
}

/* ---- states ---- */
HR D3DDevice_SetRenderState(intptr_t h, int state, int value)
{
	Dev *d = device(h);
	if (!d || state <= 0 || state >= 256) return INVALIDCALL;
	d->rs[state] = value;
	return S_OK;
}

HR D3DDevice_SetSamplerState(intptr_t h, unsigned sampler, unsigned type, int value)
{
	Dev *d = device(h);
	if (!d || sampler >= MAXTEXTURES || type < 1 || type > 13) return INVALIDCALL;
	d->sampler[sampler][type] = value;
	return S_OK;
}

HR D3DDevice_SetTextureStageState(intptr_t h, unsigned stage, unsigned type, int value)
{
	Dev *d = device(h);
	if (!d || stage >= MAXTEXTURES || type < 1 || type > 32 || (type > 11 && type < 22) || type == 25 || (type > 28 && type < 32)) return INVALIDCALL;
	d->stage[stage][type] = value;
	return S_OK;
}

HR D3DDevice_SetTransform(intptr_t h, int type, const float *matrix)
{
	Dev *d = device(h);
	if (!d || !matrix || !(type == 2 || type == 3 || (type >= 16 && type <= 23) || (type >= 256 && type <= 511))) return INVALIDCALL;
	memcpy(d->transform[type], matrix, sizeof d->transform[type]);
	return S_OK;
}

HR D3DDevice_SetLight(intptr_t h, unsigned index, const int *light)
{
	Dev *d = device(h);
	if (!d || index >= MAXLIGHTS || !light || light[0] < 1 || light[0] > 3) return INVALIDCALL;
	memcpy(d->light[index], light, sizeof d->light[index]);
	return S_OK;
}

HR D3DDevice_LightEnable(intptr_t h, unsigned index, int enable)
{
	Dev *d = device(h);
	if (!d || index >= MAXLIGHTS) return INVALIDCALL;
	d->lightOn[index] = enable != 0;
	return S_OK;
}

HR D3DDevice_SetMaterial(intptr_t h, const float *material)
{
	Dev *d = device(h);
	if (!d || !material) return INVALIDCALL;
	memcpy(d->material, material, sizeof d->material);
	return S_OK;
}

HR D3DDevice_SetScissorRect(intptr_t h, const Rect *rect)
{
	Dev *d = device(h);
	if (!d || !rect || rect->x < 0 || rect->y < 0 || rect->width < 0 || rect->height < 0) return INVALIDCALL;
	d->scissor = *rect;
	return S_OK;
}

void D3DDevice_GetGammaRamp(intptr_t h, unsigned swapChain, uint16_t *ramp)
{
	Dev *d = device(h);
	if (d && !swapChain && ramp) memcpy(ramp, d->gamma, sizeof d->gamma);
}

/* Shader constants: registers of 'width' 4-byte values from 'start', 'n' registers. */
static HR constants(intptr_t h, size_t offset, unsigned limit, unsigned width, unsigned start, void *data, unsigned n, int read)
{
	Dev *d = device(h);
	char *p;
	if (!d || !data || start > limit || n > limit - start) return INVALIDCALL;
	p = (char *)d + offset + (size_t)start * width * 4;
	if (read) memcpy(data, p, (size_t)n * width * 4);
	else memcpy(p, data, (size_t)n * width * 4);
	return S_OK;
}

HR D3DDevice_SetVertexShaderConstantF(intptr_t h, unsigned s, float *c, unsigned n) { return constants(h, offsetof(Dev, vsf), MAXVSCONST, 4, s, c, n, 0); }
HR D3DDevice_SetVertexShaderConstantI(intptr_t h, unsigned s, int *c, unsigned n) { return constants(h, offsetof(Dev, vsi), 16, 4, s, c, n, 0); }
HR D3DDevice_SetVertexShaderConstantB(intptr_t h, unsigned s, int *c, unsigned n) { return constants(h, offsetof(Dev, vsb), 16, 1, s, c, n, 0); }
HR D3DDevice_GetVertexShaderConstantF(intptr_t h, unsigned s, float *c, unsigned n) { return constants(h, offsetof(Dev, vsf), MAXVSCONST, 4, s, c, n, 1); }
HR D3DDevice_GetVertexShaderConstantI(intptr_t h, unsigned s, int *c, unsigned n) { return constants(h, offsetof(Dev, vsi), 16, 4, s, c, n, 1); }
HR D3DDevice_GetVertexShaderConstantB(intptr_t h, unsigned s, int *c, unsigned n) { return constants(h, offsetof(Dev, vsb), 16, 1, s, c, n, 1); }
HR D3DDevice_SetPixelShaderConstantF(intptr_t h, unsigned s, float *c, unsigned n) { return constants(h, offsetof(Dev, psf), MAXPSCONST, 4, s, c, n, 0); }
HR D3DDevice_SetPixelShaderConstantI(intptr_t h, unsigned s, int *c, unsigned n) { return constants(h, offsetof(Dev, psi), 16, 4, s, c, n, 0); }
HR D3DDevice_SetPixelShaderConstantB(intptr_t h, unsigned s, int *c, unsigned n) { return constants(h, offsetof(Dev, psb), 16, 1, s, c, n, 0); }

HR D3DDevice_DeletePatch(intptr_t h, unsigned patch)
{
	/* no call here creates patches, so no handle names one */
	return INVALIDCALL;
}

/* ---- surface copies: the pool, format and rectangle rules of Direct3D 9 ---- */
static int inside(const Rect *r, const Obj *s)
{
	return !r || (r->x >= 0 && r->y >= 0 && r->width > 0 && r->height > 0 && r->x + r->width <= s->width && r->y + r->height <= s->height);
}

HR D3DDevice_ColorFill(intptr_t h, intptr_t surface, const Rect *rect, unsigned color)
{
	Obj *s = get(surface, SURFACE);
	return device(h) && s && s->pool == POOL_DEFAULT && colour(s->format) && inside(rect, s) ? S_OK : INVALIDCALL;
}

HR D3DDevice_StretchRect(intptr_t h, intptr_t source, const Rect *sourceRect, intptr_t dest, const Rect *destRect, int filter)
{
	Obj *s = get(source, SURFACE), *t = get(dest, SURFACE);
	if (!device(h) || !s || !t || source == dest || s->pool != POOL_DEFAULT || t->pool != POOL_DEFAULT) return INVALIDCALL;
	return colour(s->format) && colour(t->format) && inside(sourceRect, s) && inside(destRect, t) && filter >= 0 && filter <= 2 ? S_OK : INVALIDCALL;
}

HR D3DDevice_UpdateSurface(intptr_t h, intptr_t source, const Rect *sourceRect, intptr_t dest, const Point *point)
{
	Obj *s = get(source, SURFACE), *t = get(dest, SURFACE);
	Rect r;
	if (!device(h) || !s || !t || s->pool != POOL_SYSTEMMEM || t->pool != POOL_DEFAULT || s->format != t->format || s->multisample || t->multisample || !inside(sourceRect, s)) return INVALIDCALL;
	r.x = point ? point->x : 0; r.y = point ? point->y : 0;
	r.width = sourceRect ? sourceRect->width : s->width; r.height = sourceRect ? sourceRect->height : s->height;
	return inside(&r, t) ? S_OK : INVALIDCALL;
}

HR D3DDevice_GetFrontBufferData(intptr_t h, unsigned swapChain, intptr_t dest)
{
	Dev *d = device(h);
	Obj *t = get(dest, SURFACE);
	const Mode *m;
	if (!d || swapChain || !t) return INVALIDCALL;
	if (d->lost) return DEVICELOST;
	m = shown(d->adapter);
	return t->pool == POOL_SYSTEMMEM && t->format == A8R8G8B8 && t->width == m->width && t->height == m->height ? S_OK : INVALIDCALL;
}

/* ---- the output window and its event loop ---- */
static Rt *runtime(intptr_t h) { Obj *o = get(h, RUNTIME); return o ? o->rt : NULL; }

intptr_t Runtime_Create(int width, int height, const uint16_t *title)
{
	intptr_t h;
	if (width <= 0 || height <= 0 || !(h = create(RUNTIME, 0))) return 0;
	if (!(objs[h]->rt = calloc(1, sizeof(Rt)))) { release(h); return 0; }
	objs[h]->rt->width = width; objs[h]->rt->height = height;
	return h;
}

int Runtime_Release(intptr_t h) { return releaseKind(h, RUNTIME); }

HR Runtime_SetCallback(intptr_t h, Callback callback)
{
	Rt *r = runtime(h);
	if (!r) return INVALIDCALL;
	r->callback = callback;
	return S_OK;
}

static void send(intptr_t h, int code, int param1, int param2, int param3)
{
	Rt *r = runtime(h);
	if (r && !r->stopped && r->callback) r->callback(h, code, param1, param2, param3);
}

/* The first call creates the device on the adapter named by id; later calls reset it. */
HR Runtime_CreateResetOutput(intptr_t h, const uint16_t *id, int mode, int width, int height, int format, int depthFormat, int refresh, int multisample, int vsync, intptr_t *deviceOut)
{
	Rt *r = runtime(h);
	Obj *old = r ? get(r->device, DEVICE) : NULL;
	int adapter = outputOf(id, old ? old->dev->adapter : 0), index = 0;
	intptr_t d;
	HR hr;
	if (deviceOut) *deviceOut = 0;
	if (!r || !deviceOut || adapter < 0 || mode < 0 || mode > 1 || width <= 0 || height <= 0 || width > MAXTEXTURESIZE || height > MAXTEXTURESIZE) return INVALIDCALL;
	if (!colour(format) || (depthFormat && !depthMatch(format, depthFormat)) || !multiSample(multisample)) return INVALIDCALL;
	if (mode && !(index = hasMode(adapter, width, height, refresh, format))) return INVALIDCALL;
	if (!old || old->dev->adapter != adapter) {
		if (!(d = create(DEVICE, h)) || !(objs[d]->dev = calloc(1, sizeof(Dev)))) { release(d); return OUTOFMEMORY; }
		objs[d]->dev->adapter = adapter;
		*deviceOut = r->device = d;
	} else
		d = r->device;
	if ((hr = setUp(d, width, height, format, depthFormat, multisample))) return hr;
	fullscreenMode[adapter] = index - 1;
	objs[d]->dev->fullscreen = mode;
	r->mode = mode; r->width = width; r->height = height;
	send(h, RESIZED, width, height, 0); /* the window reports its size after every output (re)set */
	return S_OK;
}

HR Runtime_SetCursor(intptr_t h, int cursor)
{
	Rt *r = runtime(h);
	if (!r || cursor < 0 || cursor > 3) return INVALIDCALL;
	r->cursor = cursor;
	return S_OK;
}

HR Runtime_CaptureInput(intptr_t h, int inputDevice, int mode)
{
	Rt *r = runtime(h);
	if (!r || inputDevice || mode < 0 || mode > 2) return INVALIDCALL;
	r->capture = mode;
	return S_OK;
}

HR Runtime_Stop(intptr_t h)
{
	Rt *r = runtime(h);
	if (!r) return INVALIDCALL;
	r->stopped = 1;
	return S_OK;
}

HR Runtime_GetOutputDeviceIDs(intptr_t h, uint16_t *buffer, int length, int *size)
{
	int i, j, n = 0;
	if (size) *size = 0;
	if (!runtime(h) || !buffer || !size) return INVALIDCALL;
	for (i = 0; i < OUTPUTS; i++) {
		for (j = 0; j <= (int)strlen(outputs[i].id); j++, n++)
			if (n < length) buffer[n] = (uint16_t)outputs[i].id[j];
	}
	if (n < length) buffer[n] = 0;
	*size = ++n > length ? length : n;
	return n > length ? MOREDATA : S_OK;
}

/* Flags: 1 the size, 2 the format, 4 the refresh rate of the request must match. */
HR Runtime_EnumOutputDisplayModeDescs(intptr_t h, const uint16_t *id, const Mode *request, int flags, Mode *buffer, int length, int *size)
{
	Rt *r = runtime(h);
	Obj *d = r ? get(r->device, DEVICE) : NULL;
	int adapter = outputOf(id, d ? d->dev->adapter : 0), i, n = 0;
	if (size) *size = 0;
	if (!r || adapter < 0 || !request || !buffer || !size) return INVALIDCALL;
	for (i = 0; i < outputs[adapter].modeCount; i++) {
		const Mode *m = &outputs[adapter].modes[i];
		if (((flags & 1) && (m->width != request->width || m->height != request->height)) || ((flags & 2) && m->format != request->format) || ((flags & 4) && m->refresh != request->refresh)) continue;
		if (n == length) { *size = length; return MOREDATA; }
		buffer[n++] = *m;
	}
	*size = n;
	return S_OK;
}

/* ---- menus ---- */
intptr_t Menu_Create(intptr_t runtimeHandle) { return runtime(runtimeHandle) ? create(MENU, runtimeHandle) : 0; }
int Menu_Release(intptr_t menu) { return releaseKind(menu, MENU); }
int MenuItem_Release(intptr_t item) { return releaseKind(item, MENUITEM); }

intptr_t Menu_AddItem(intptr_t menu, const uint16_t *label, int type, int id, intptr_t param)
{
	intptr_t h;
	if (!get(menu, MENU) || type < 0 || type > SEPARATOR || (type != SEPARATOR && !label) || !(h = create(MENUITEM, menu))) return 0;
	objs[h]->type = type; objs[h]->id = id; objs[h]->param = param;
	return h;
}

HR MenuItem_SetParam(intptr_t item, intptr_t param)
{
	Obj *o = get(item, MENUITEM);
	if (!o) return INVALIDCALL;
	o->param = param;
	return S_OK;
}

HR Menu_Show(intptr_t menu)
{
	Obj *m = get(menu, MENU);
	Rt *r = m ? runtime(m->owner) : NULL;
	if (!r) return INVALIDCALL;
	r->shown = menu;
	return S_OK;
}

/* Whether a user can pick the item with this id in the menu or its submenus (items whose param is a menu). */
static int selectable(intptr_t menu, int id, int depth)
{
	intptr_t i;
	for (i = 1; get(menu, MENU) && depth < 8 && i <= count; i++) {
		Obj *o = objs[i];
		if (!o || o->kind != MENUITEM || o->owner != menu) continue;
		if (get(o->param, MENU) ? selectable(o->param, id, depth + 1) : o->id == id && o->type != SEPARATOR) return 1;
	}
	return 0;
}

static HR readInput(int (**events)[4], int *n)
{
	const char *name = getenv("D3DUT_INPUT");
	char line[256];
	int e[4], k;
	FILE *f;
	if (!name || !*name) return S_OK;
	if (!(f = fopen(name, "r"))) return NOTFOUND;
	while (fgets(line, sizeof line, f)) {
		void *grown;
		if ((k = sscanf(line, "%d %d %d %d", &e[0], &e[1], &e[2], &e[3])) <= 0) continue; /* blank or comment */
		if (k != 4 || e[0] < LOSE_DEVICE || e[0] > MENUITEMSELECTED || !(grown = realloc(*events, (*n + 1) * sizeof **events))) {
			fclose(f);
			return INVALIDCALL;
		}
		*events = grown;
		memcpy((*events)[(*n)++], e, sizeof e);
	}
	fclose(f);
	return S_OK;
}

static void deliver(intptr_t h, const int *e)
{
	Rt *r = runtime(h);
	Dev *d;
	if (!r || r->stopped) return;
	if (e[0] == LOSE_DEVICE) {
		if ((d = device(r->device))) d->lost = 1;
		return;
	}
	if (e[0] == RESIZED) { r->width = e[1]; r->height = e[2]; }
	if (e[0] == MENUITEMSELECTED) {
		if (!selectable(r->shown, e[1], 0)) return; /* no open menu holds that item */
		r->shown = 0;
	}
	send(h, e[0], e[1], e[2], e[3]);
}

/* Sends Resized and Paint, then the input events in order, then Idle until Runtime_Stop. */
HR Runtime_Run(intptr_t h)
{
	Rt *r = runtime(h);
	int (*events)[4] = NULL, n = 0, i;
	HR hr;
	if (!r || r->running) return INVALIDCALL;
	if ((hr = readInput(&events, &n))) { free(events); return hr; }
	r->running = 1;
	send(h, RESIZED, r->width, r->height, 0);
	send(h, PAINT, 0, 0, 0);
	for (i = 0; i < n; i++) deliver(h, events[i]);
	while ((r = runtime(h)) && !r->stopped) send(h, IDLE, 0, 0, 0);
	free(events);
	if (r) r->running = r->stopped = 0;
	return S_OK;
}
