/* Stand-in for the scanner's native service library ScanTrustServices.dll, built only where it
   is not at hand: it simulates two scanners (ids 1 and 2) and their service tests, and prints a
   line for each call whose effect a person could not otherwise see. It is not project code. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/stat.h>

typedef void (*ErrorOccurredHandler)(int galretiaResult);
typedef void (*ProgressHandler)(int secondsLeft);
typedef int (*ChangeSheetHandler)(int sheet);

enum { SHEET_CALIBRATION = 1 };
enum { ERROR_LAMP = 1001, ERROR_SHEET = 1002 };

static ErrorOccurredHandler errorOccurred;
static ProgressHandler progress;
static ChangeSheetHandler changeSheet;
static volatile int cancelled;

/* One simulated test: its scanner, id, name, tool tip, async flag, seconds it counts down, the
   sheet it asks for first (0 for none), the error it reports when it ends (0 for none) and its
   tab; the tests of a tab follow each other. */
struct Test { int scanner, id; const char *name, *toolTip; int async, seconds, sheet, error; const char *tab; };

static const struct Test tests[] = {
    { 1, 101, "Camera calibration", "Calibrates the cameras", 1, 8, SHEET_CALIBRATION, 0, "Calibration" },
    { 1, 102, "Motor check", "Moves the paper transport once", 0, 3, 0, 0, "Checks" },
    { 1, 103, "Lamp check", "Measures the lamp brightness", 0, 2, 0, ERROR_LAMP, "Checks" },
    { 2, 201, "Stitching check", "Checks the stitching of the cameras", 0, 2, 0, 0, "Checks" },
};
#define TEST_COUNT (int)(sizeof tests / sizeof tests[0])

#define SAY(...) (printf("ScanTrustServices: " __VA_ARGS__), printf("\n"), fflush(stdout))

void OpenLibrary(void) { SAY("OpenLibrary"); }

void CloseLibrary(void) { SAY("CloseLibrary"); }

void SetCallbackErrorOccurred(ErrorOccurredHandler handler) { errorOccurred = handler; }

void SetCallbackProgress(ProgressHandler handler) { progress = handler; }

void SetCallbackChangeSheet(ChangeSheetHandler handler) { changeSheet = handler; }

/* Strings are returned malloc'ed: the caller's marshaller frees them. */
char *GetScanners(void)
{
    return strdup("<Scanners>\n  <Scanner Id=\"1\" Name=\"Scanner 1\" />\n  <Scanner Id=\"2\" Name=\"Scanner 2\" />\n</Scanners>");
}

char *GetTabLayout(int scanner, int oem)
{
    char *xml = malloc(4096);
    const char *tab = NULL;
    int i;
    (void)oem;
    strcpy(xml, "<Layout>");
    for (i = 0; i < TEST_COUNT; i++)
    {
        if (tests[i].scanner != scanner)
            continue;
        if (tab == NULL || strcmp(tab, tests[i].tab) != 0)
        {
            if (tab != NULL)
                strcat(xml, "</Tab>");
            tab = tests[i].tab;
            sprintf(xml + strlen(xml), "<Tab Name=\"%s\">", tab);
        }
        sprintf(xml + strlen(xml), "<Test Id=\"%d\" Name=\"%s\" ToolTip=\"%s\" Async=\"%s\" />",
                tests[i].id, tests[i].name, tests[i].toolTip, tests[i].async ? "true" : "false");
    }
    strcat(xml, tab != NULL ? "</Tab></Layout>" : "</Layout>");
    return xml;
}

char *GetErrorMessage(int galretiaResult)
{
    char text[64];
    switch (galretiaResult)
    {
    case ERROR_LAMP:
        return strdup("Lamp brightness is out of range.");
    case ERROR_SHEET:
        return strdup("The calibration sheet was not inserted.");
    }
    sprintf(text, "Unknown error code %d.", galretiaResult);
    return strdup(text);
}

/* Creates the scanner's log folder under the temp folder and writes its path. */
static void logFolder(int scanner, char *path)
{
    const char *temp = getenv("TMPDIR");
    sprintf(path, "%s/ScanTrustServices", temp != NULL && *temp ? temp : "/tmp");
    mkdir(path, 0777);
    sprintf(path + strlen(path), "/Scanner%d", scanner);
    mkdir(path, 0777);
}

/* There is no file browser here, so the folder is only created and printed. */
void OpenLogFolder(int scanner)
{
    char path[1024];
    logFolder(scanner, path);
    SAY("OpenLogFolder %d %s", scanner, path);
}

/* The running test stops at its next tick. */
void CancelTest(void)
{
    cancelled = 1;
    SAY("CancelTest");
}

/* Blocks until the test ends: asks for its sheet, counts down once a second, reports its error,
   appends the outcome to the scanner's log and always ends with progress 0. */
void RunTest(int scanner, int oem, int id)
{
    const struct Test *test = NULL;
    char path[1024], outcome[64] = "passed";
    int i, error = 0;
    FILE *log;
    (void)oem;
    for (i = 0; i < TEST_COUNT; i++)
        if (tests[i].scanner == scanner && tests[i].id == id)
            test = &tests[i];
    SAY("RunTest %d %s", id, test != NULL ? test->name : "(unknown)");
    cancelled = 0;
    if (test == NULL)
        strcpy(outcome, "unknown test");
    else if (test->sheet != 0 && !changeSheet(test->sheet))
        error = ERROR_SHEET;
    else
    {
        for (i = test->seconds; i > 0 && !cancelled; i--)
        {
            progress(i);
            sleep(1);
        }
        if (cancelled)
            strcpy(outcome, "cancelled");
        else
            error = test->error;
    }
    if (error != 0)
    {
        sprintf(outcome, "error %d", error);
        errorOccurred(error);
    }
    logFolder(scanner, path);
    strcat(path, "/service.log");
    log = fopen(path, "a");
    if (log != NULL)
    {
        fprintf(log, "%s: %s\n", test != NULL ? test->name : "(unknown)", outcome);
        fclose(log);
    }
    progress(0);
}
