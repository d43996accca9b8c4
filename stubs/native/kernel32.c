/* Stands in for kernel32.dll GetPrivateProfileString (Utils/Common.cs GetIniInfo): reads a
   Windows INI file. Section and key match without case; backslashes in the path are taken as
   slashes. */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *trim(char *s)
{
	char *e;
	while (isspace((unsigned char)*s)) s++;
	e = s + strlen(s);
	while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
	return s;
}

static int copy_out(const char *v, char *buf, int size)
{
	int n = (int)strlen(v);
	if (size <= 0) return 0;
	if (n > size - 1) n = size - 1;
	memcpy(buf, v, n);
	buf[n] = 0;
	return n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
	char *buf, int size, const char *file)
{
	char path[4096], line[4096], *p, *eq;
	int in = 0;
	FILE *f;
	snprintf(path, sizeof path, "%s", file ? file : "");
	for (p = path; *p; p++) if (*p == '\\') *p = '/';
	f = fopen(path, "r");
	if (f) {
		while (fgets(line, sizeof line, f)) {
			p = trim(line);
			if (*p == '[') {
				char *e = strchr(p, ']');
				if (e) *e = 0;
				in = strcasecmp(trim(p + 1), section) == 0;
			} else if (in && *p != ';' && (eq = strchr(p, '=')) != NULL) {
				*eq = 0;
				if (strcasecmp(trim(p), key) == 0) {
					char *v = trim(eq + 1);
					size_t n = strlen(v);
					if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) { v[n - 1] = 0; v++; }
					fclose(f);
					return copy_out(v, buf, size);
				}
			}
		}
		fclose(f);
	}
	return copy_out(def ? def : "", buf, size);
}
