/*
 * Stand-in of the Windows common file dialog (Comdlg32.dll: GetOpenFileName and
 * GetSaveFileName, which LocalDialog imports). There is no window here: either dialog takes
 * the next line of standard input as the chosen path. An empty line or the end of input is
 * Cancel (returns 0). Otherwise the path goes into the caller's file buffer (and its name
 * alone into fileTitle, when given) and the dialog returns 1, as the Windows dialog does when
 * a file is chosen.
 *
 * Build (Linux), and put the library beside the program's assembly, where the runtime's
 * DllImport("Comdlg32.dll") looks for "Comdlg32.dll.so":
 *     gcc -shared -fPIC -O2 -o Comdlg32.dll.so comdlg32.c
 *
 * Strings: .NET on Linux marshals the string fields of OpenFileName (CharSet.Auto or Ansi) as
 * UTF-8 char*, and with CharSet.Auto it binds the plain entry point names below. The class is
 * passed [In, Out]: the runtime hands over native copies of its strings and reads them back
 * after the call, so the path is written into the native copy of the file buffer.
 *
 * Standard input: the program reads its commands from standard input line by line without
 * reading ahead, so reading file descriptor 0 here byte by byte up to '\n' takes exactly the
 * next line and leaves the rest to the program.
 */
#include <string.h>
#include <unistd.h>

/* The Win32 OPENFILENAME layout (64-bit), field for field as OpenFileName declares it. */
typedef struct
{
    int structSize;
    void *dlgOwner;
    void *instance;
    const char *filter;
    char *customFilter;
    int maxCustFilter;
    int filterIndex;
    char *file;
    int maxFile;
    char *fileTitle;
    int maxFileTitle;
    const char *initialDir;
    const char *title;
    int flags;
    short fileOffset;
    short fileExtension;
    const char *defExt;
    void *custData;
    void *hook;
    const char *templateName;
    void *reservedPtr;
    int reservedInt;
    int flagsEx;
} OpenFileName;

/* Reads one line of fd 0 into line (at most size - 1 bytes kept). Returns its length, -1 at
   the end of input with nothing read. */
static int ReadLine(char *line, int size)
{
    int len = 0;
    int got = 0;
    char c;
    while (read(0, &c, 1) == 1)
    {
        got = 1;
        if (c == '\n')
        {
            break;
        }
        if (len < size - 1)
        {
            line[len++] = c;
        }
    }
    if (len > 0 && line[len - 1] == '\r')
    {
        len--;
    }
    line[len] = '\0';
    return got ? len : -1;
}

int GetSaveFileName(OpenFileName *ofn)
{
    char path[4096];
    const char *name;
    int len;

    if (ofn->title != NULL)
    {
        write(1, ofn->title, strlen(ofn->title));
        write(1, "\n", 1);
    }
    len = ReadLine(path, sizeof(path));
    if (len <= 0)
    {
        return 0;
    }
    /* A path longer than the caller's buffer fails, as in Windows (buffer too small). */
    if (ofn->file == NULL || len >= ofn->maxFile)
    {
        return 0;
    }
    memcpy(ofn->file, path, len + 1);

    if (ofn->fileTitle != NULL && ofn->maxFileTitle > 0)
    {
        name = path;
        for (const char *p = path; *p != '\0'; p++)
        {
            if (*p == '/' || *p == '\\')
            {
                name = p + 1;
            }
        }
        strncpy(ofn->fileTitle, name, ofn->maxFileTitle - 1);
        ofn->fileTitle[ofn->maxFileTitle - 1] = '\0';
    }
    return 1;
}

int GetOpenFileName(OpenFileName *ofn)
{
    return GetSaveFileName(ofn);
}
