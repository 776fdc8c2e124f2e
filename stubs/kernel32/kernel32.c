/* Stands in for the Win32 profile (INI) functions of kernel32 that melveRio.IniFile imports. */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { char **l; int n; } Ini; /* the file's lines, trimmed, without line ends */

static char *trim(char *s)
{
	char *e = s + strlen(s);
	while (*s == ' ' || *s == '\t') s++;
	while (e > s && strchr(" \t\r\n", e[-1])) *--e = 0;
	return s;
}

/* inserts the line a b c at index at */
static void add(Ini *f, int at, const char *a, const char *b, const char *c)
{
	char *s = malloc(strlen(a) + strlen(b) + strlen(c) + 1);
	sprintf(s, "%s%s%s", a, b, c);
	f->l = realloc(f->l, (f->n + 1) * sizeof *f->l);
	memmove(f->l + at + 1, f->l + at, (f->n++ - at) * sizeof *f->l);
	f->l[at] = s;
}

/* removes the lines from..to-1 */
static void drop(Ini *f, int from, int to)
{
	for (int i = from; i < to; i++) free(f->l[i]);
	memmove(f->l + from, f->l + to, (f->n - to) * sizeof *f->l);
	f->n -= to - from;
}

/* opens a Windows path: '\' separates folders */
static FILE *open_path(const char *path, const char *mode)
{
	char *p, *c;
	FILE *r;
	if (!path) return NULL;
	p = strdup(path);
	for (c = p; *c; c++) if (*c == '\\') *c = '/';
	r = fopen(p, mode);
	free(p);
	return r;
}

static Ini load(const char *path)
{
	Ini f = { NULL, 0 };
	char *line = NULL;
	size_t cap = 0;
	FILE *in = open_path(path, "r");
	while (in && getline(&line, &cap, in) >= 0) add(&f, f.n, trim(line), "", "");
	if (in) fclose(in);
	free(line);
	return f;
}

/* writes the lines (when path is given) and frees them; 1 on success */
static int save(Ini *f, const char *path)
{
	FILE *out = open_path(path, "w");
	for (int i = 0; i < f->n; i++) {
		if (out) fprintf(out, "%s\n", f->l[i]);
		free(f->l[i]);
	}
	free(f->l);
	return out && fclose(out) == 0;
}

/* the length of the name in a "[name]" line, or -1 when the line is no section header */
static int sec_len(const char *line)
{
	const char *e = strchr(line, ']');
	return line[0] == '[' && e ? (int)(e - line - 1) : -1;
}

/* the length of the key of a "key=value" line (0 for blank lines and comments) */
static int key_len(const char *line)
{
	int n = strcspn(line, "=");
	if (line[0] == ';') return 0;
	while (n && (line[n - 1] == ' ' || line[n - 1] == '\t')) n--;
	return n;
}

static int same(const char *a, int n, const char *b)
{
	return n == (int)strlen(b) && strncasecmp(a, b, n) == 0;
}

/* the index of the section's header, or -1 */
static int find(Ini *f, const char *sec)
{
	for (int i = 0; i < f->n; i++)
		if (same(f->l[i] + 1, sec_len(f->l[i]), sec)) return i;
	return -1;
}

/* the index after the last line of the section whose header is at h */
static int end_of(Ini *f, int h)
{
	int i = h + 1;
	while (i < f->n && sec_len(f->l[i]) < 0) i++;
	return i;
}

/* the index of the key's line in the section at h, or -1 */
static int find_key(Ini *f, int h, const char *key)
{
	for (int i = h + 1, e = h < 0 ? 0 : end_of(f, h); i < e; i++)
		if (same(f->l[i], key_len(f->l[i]), key)) return i;
	return -1;
}

/* appends s (n bytes) and a NUL to a at offset at; gives the new offset */
static int push(char *a, int at, const char *s, int n)
{
	memcpy(a + at, s, n);
	a[at + n] = 0;
	return at + n + 1;
}

/* room for any answer drawn from f's lines plus extra bytes */
static char *room(Ini *f, size_t extra)
{
	for (int i = 0; i < f->n; i++) extra += strlen(f->l[i]) + 1;
	return malloc(extra + 2);
}

/* copies an answer of n units (w bytes each) into a buffer of size units, cut as Windows cuts it:
   a value ends with a NUL, a list (names each ended by a NUL) with one more NUL; gives the count without the last NUL */
static int cut(void *out, int size, const void *a, int n, int w, int list)
{
	int keep = n < size ? n : size - 1 - list;
	if (keep < 0) return 0;
	memcpy(out, a, (size_t)keep * w);
	memset((char *)out + (size_t)keep * w, 0, (size_t)(n < size ? 1 : 1 + list) * w);
	return keep;
}

/* UTF-16 to UTF-8; NULL stays NULL */
static char *u8(const uint16_t *w)
{
	size_t n = 0;
	char *s, *o;
	if (!w) return NULL;
	while (w[n]) n++;
	s = o = malloc(n * 3 + 1);
	for (size_t i = 0; i < n; i++) {
		uint32_t c = w[i];
		if (c >= 0xD800 && c < 0xDC00 && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
		if (c < 0x80) *o++ = c;
		else if (c < 0x800) *o++ = 0xC0 | c >> 6;
		else if (c < 0x10000) *o++ = 0xE0 | c >> 12;
		else *o++ = 0xF0 | c >> 18, *o++ = 0x80 | (c >> 12 & 63);
		if (c >= 0x800) *o++ = 0x80 | (c >> 6 & 63);
		if (c >= 0x80) *o++ = 0x80 | (c & 63);
	}
	*o = 0;
	return s;
}

/* n bytes of UTF-8 to UTF-16 (NULs kept); gives the count of units */
static int u16(const char *s, int n, uint16_t *w)
{
	const unsigned char *p = (const unsigned char *)s, *e = p + n;
	int k = 0;
	while (p < e) {
		uint32_t c = *p++;
		int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
		c &= 0xFF >> (more ? more + 2 : 0);
		while (more-- > 0 && p < e) c = c << 6 | (*p++ & 63);
		if (c >= 0x10000) c -= 0x10000, w[k++] = 0xD800 | c >> 10, c = 0xDC00 | (c & 0x3FF);
		w[k++] = c;
	}
	return k;
}

int GetPrivateProfileStringW(const uint16_t *sec16, const uint16_t *key16, const uint16_t *def16,
	uint16_t *out, int size, const uint16_t *path16)
{
	char *sec = u8(sec16), *key = u8(key16), *def = u8(def16), *path = u8(path16), *a, *v;
	Ini f = load(path);
	int h = sec ? find(&f, sec) : -1, i, n = 0;
	uint16_t *w;
	a = room(&f, def ? strlen(def) : 0);
	if (!sec) { /* the names of all sections */
		for (i = 0; i < f.n; i++)
			if (sec_len(f.l[i]) >= 0) n = push(a, n, f.l[i] + 1, sec_len(f.l[i]));
	} else if (!key) { /* the keys of the section */
		for (i = h + 1; h >= 0 && i < end_of(&f, h); i++)
			if (key_len(f.l[i])) n = push(a, n, f.l[i], key_len(f.l[i]));
	} else { /* the value, or the default */
		i = find_key(&f, h, key);
		v = i < 0 ? (def ? def : "") : strchr(f.l[i], '=') ? trim(strchr(f.l[i], '=') + 1) : "";
		n = push(a, 0, v, strlen(v)) - 1;
	}
	w = malloc((n + 1) * sizeof *w);
	n = cut(out, size, w, u16(a, n, w), 2, !key);
	save(&f, NULL);
	free(sec), free(key), free(def), free(path), free(a), free(w);
	return n;
}

int WritePrivateProfileStringW(const uint16_t *sec16, const uint16_t *key16, const uint16_t *val16,
	const uint16_t *path16)
{
	char *sec = u8(sec16), *key = u8(key16), *val = u8(val16), *path = u8(path16);
	Ini f = load(path);
	int h = sec ? find(&f, sec) : -1, i, e, ok;
	if (sec && h < 0 && key && val) add(&f, f.n, "[", sec, "]"), h = f.n - 1;
	if (h >= 0 && !key) drop(&f, h, end_of(&f, h)); /* no key: the section goes */
	else if (h >= 0 && (i = find_key(&f, h, key)) >= 0) {
		drop(&f, i, i + 1);
		if (val) add(&f, i, key, "=", val); /* no value: the key goes */
	} else if (h >= 0 && val) {
		for (e = end_of(&f, h); e > h + 1 && !f.l[e - 1][0]; e--) ;
		add(&f, e, key, "=", val);
	}
	ok = save(&f, sec ? path : NULL);
	free(sec), free(key), free(val), free(path);
	return ok;
}

/* the section's body becomes text's lines, each ended by a NUL, the list by one more NUL; NULL text deletes the section */
long WritePrivateProfileSection(const char *sec, const char *text, const char *path)
{
	Ini f = load(path);
	int h = sec ? find(&f, sec) : -1, at;
	if (sec && h < 0 && text) add(&f, f.n, "[", sec, "]"), h = f.n - 1;
	if (h >= 0) drop(&f, text ? h + 1 : h, end_of(&f, h));
	for (at = h + 1; h >= 0 && text && *text; text += strlen(text) + 1) {
		char *line = strdup(text), *t = trim(line);
		if (*t) add(&f, at++, t, "", "");
		free(line);
	}
	return save(&f, sec ? path : NULL);
}

/* the section's lines, each ended by a NUL, and one more NUL; gives the count without the last NUL */
int GetPrivateProfileSection(const char *sec, char *out, int size, const char *path)
{
	Ini f = load(path);
	int h = sec ? find(&f, sec) : -1, n = 0;
	char *a = room(&f, 0);
	for (int i = h + 1; h >= 0 && i < end_of(&f, h); i++)
		if (key_len(f.l[i])) n = push(a, n, f.l[i], strlen(f.l[i]));
	n = cut(out, size, a, n, 1, 1);
	save(&f, NULL);
	free(a);
	return n;
}
