/*
 * Stand-in for the Windows libraries ole32.dll and shell32.dll under Mono, built as libole32.so and
 * libshell32.so:
 * - CoCreateInstance hands out the CAB stand-in, CabStub.dll in this library's own folder;
 * - ConnectionPointForwarder wraps a connection point in a plain C COM object, so that it reaches
 *   managed code as a real COM object (Mono would hand back its own managed object instead);
 * - SHGetFolderPath answers CSIDL_COMMON_APPDATA with the ProgramData environment variable.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>

#define S_OK 0
#define E_NOINTERFACE ((int) 0x80004002)
#define E_FAIL ((int) 0x80004005)
#define CSIDL_COMMON_APPDATA 35
#define MAX_PATH 260

typedef struct { unsigned int a; unsigned short b, c; unsigned char d[8]; } GUID;

static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IConnectionPoint = { 0xB196B286, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };

int CoCreateInstance(const GUID *clsid, void *outer, unsigned int context, const GUID *iid, void **unknown)
{
	Dl_info self;
	char path[4096];
	char *folderEnd;
	MonoAssembly *assembly;
	MonoClass *server;
	MonoMethod *create;
	MonoObject *result;

	*unknown = NULL;
	if (!dladdr((void *) CoCreateInstance, &self) || strlen(self.dli_fname) + 16 > sizeof(path))
		return E_FAIL;
	strcpy(path, self.dli_fname);
	folderEnd = strrchr(path, '/');
	strcpy(folderEnd ? folderEnd + 1 : path, "CabStub.dll");

	assembly = mono_domain_assembly_open(mono_domain_get(), path);
	server = assembly ? mono_class_from_name(mono_assembly_get_image(assembly), "CabStub", "CabServer") : NULL;
	create = server ? mono_class_get_method_from_name(server, "Create", 0) : NULL;
	result = create ? mono_runtime_invoke(create, NULL, NULL, NULL) : NULL;
	if (!result)
		return E_FAIL;
	*unknown = *(void **) mono_object_unbox(result);
	return S_OK;
}

/* The forwarder: its own IUnknown, the five IConnectionPoint slots passed on to the inner pointer. */
typedef struct Forwarder { void **vtable; void ***inner; int refs; } Forwarder;

#define INNER(self, slot, type) ((type) (*(self)->inner)[slot])

static int Forwarder_QueryInterface(Forwarder *self, const GUID *iid, void **result)
{
	if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) && memcmp(iid, &IID_IConnectionPoint, sizeof(GUID)))
	{
		*result = NULL;
		return E_NOINTERFACE;
	}
	__sync_add_and_fetch(&self->refs, 1);
	*result = self;
	return S_OK;
}

static unsigned int Forwarder_AddRef(Forwarder *self)
{
	return __sync_add_and_fetch(&self->refs, 1);
}

static unsigned int Forwarder_Release(Forwarder *self)
{
	int refs = __sync_sub_and_fetch(&self->refs, 1);
	if (refs == 0)
	{
		INNER(self, 2, unsigned int (*)(void *))(self->inner);
		free(self);
	}
	return refs;
}

static int Forwarder_GetConnectionInterface(Forwarder *self, GUID *iid)
{
	return INNER(self, 3, int (*)(void *, GUID *))(self->inner, iid);
}

static int Forwarder_GetConnectionPointContainer(Forwarder *self, void **container)
{
	return INNER(self, 4, int (*)(void *, void **))(self->inner, container);
}

static int Forwarder_Advise(Forwarder *self, void *sink, unsigned int *cookie)
{
	return INNER(self, 5, int (*)(void *, void *, unsigned int *))(self->inner, sink, cookie);
}

static int Forwarder_Unadvise(Forwarder *self, unsigned int cookie)
{
	return INNER(self, 6, int (*)(void *, unsigned int))(self->inner, cookie);
}

static int Forwarder_EnumConnections(Forwarder *self, void **connections)
{
	return INNER(self, 7, int (*)(void *, void **))(self->inner, connections);
}

static void *ForwarderVtable[] = {
	Forwarder_QueryInterface, Forwarder_AddRef, Forwarder_Release, Forwarder_GetConnectionInterface,
	Forwarder_GetConnectionPointContainer, Forwarder_Advise, Forwarder_Unadvise, Forwarder_EnumConnections
};

/* Takes over the reference held on inner; the forwarder starts with one reference of its own. */
void *ConnectionPointForwarder(void ***inner)
{
	Forwarder *forwarder = malloc(sizeof(Forwarder));
	forwarder->vtable = ForwarderVtable;
	forwarder->inner = inner;
	forwarder->refs = 1;
	return forwarder;
}

int SHGetFolderPath(int owner, int folder, int token, int flags, char *path)
{
	const char *programData = getenv("ProgramData");
	if (folder != CSIDL_COMMON_APPDATA || programData == NULL || strlen(programData) >= MAX_PATH)
		return E_FAIL;
	strcpy(path, programData);
	return S_OK;
}
