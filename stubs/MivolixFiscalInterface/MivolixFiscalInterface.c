/*
 * STAND-IN for the fiscal printer's native library MivolixFiscalInterface (the printer's driver
 * and the printer itself, a device that can't be had here). Built into
 * libMivolixFiscalInterface.so, it exports the functions VelsaRex's MivolixFiscalInterface class
 * declares and answers as a printer would: it connects only on its own port, keeps its memory
 * (last period downloaded, Z counter) in a file, prints X and Z reports on a journal file (its
 * paper), and writes the fiscal reports as PEM CMS signed messages made with openssl and signed
 * with the stand-in's own key.
 *
 * Settings (environment):
 *   MIVOLIX_STUB_DIR   folder of the printer's memory (estado.txt), paper (journal.txt),
 *                      communication log (log.txt) and signing key; default $HOME/.mivolix-stub
 *   MIVOLIX_STUB_PORT  port the printer is on; default "0" (USB)
 *   MIVOLIX_STUB_CUIT  the printer's CUIT (11 digits); default 30000000007
 */
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define ERROR_NONE              0x00000000
#define ERROR_PORT              0x01000001
#define ERROR_NOT_CONNECTED     0x01000002
#define ERROR_RANGE             0x02000001
#define ERROR_WRITE             0x02000002
#define ERROR_UNKNOWN_CODE      0x02000003
#define ERROR_NOTHING_PENDING   0x05000051

static const struct { int code; const char *text; } errors[] = {
    { ERROR_NONE, "Sin errores." },
    { ERROR_PORT, "No se pudo conectar: la impresora no se encuentra en el puerto indicado." },
    { ERROR_NOT_CONNECTED, "La impresora no está conectada." },
    { ERROR_RANGE, "Rango de descarga inválido: use números de cierre Z o fechas ddmmaa, desde menor o igual que hasta." },
    { ERROR_WRITE, "No se pudieron escribir los reportes en la carpeta de descarga." },
    { ERROR_NOTHING_PENDING, "No hay períodos pendientes de descarga: la memoria de la impresora está al día." },
};

static char port[256] = "";
static int baudrate = 0;
static int connected = 0;
static FILE *log_file = NULL;

static int last_downloaded = 0; /* yyyymmdd of the last day downloaded, 0 before the first */
static int last_z = 0;

static const char *setting(const char *name, const char *fallback)
{
    const char *value = getenv(name);
    return (value && *value) ? value : fallback;
}

static void file_path(char *out, size_t size, const char *name)
{
    char fallback[1024];
    snprintf(fallback, sizeof fallback, "%s/.mivolix-stub", setting("HOME", "."));
    const char *dir = setting("MIVOLIX_STUB_DIR", fallback);
    mkdir(dir, 0755);
    snprintf(out, size, "%s/%s", dir, name);
}

static void log_call(const char *format, ...)
{
    if (!log_file) { return; }
    time_t now = time(NULL);
    char stamp[32];
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(log_file, "%s ", stamp);
    va_list args;
    va_start(args, format);
    vfprintf(log_file, format, args);
    va_end(args);
    fputc('\n', log_file);
    fflush(log_file);
}

static void load_state(void)
{
    char path[1200];
    file_path(path, sizeof path, "estado.txt");
    FILE *f = fopen(path, "r");
    last_downloaded = 0;
    last_z = 0;
    if (!f) { return; }
    if (fscanf(f, "ultimo_dia_descargado=%d\nultimo_z=%d", &last_downloaded, &last_z) != 2) {
        last_downloaded = 0;
    }
    fclose(f);
}

static void save_state(void)
{
    char path[1200];
    file_path(path, sizeof path, "estado.txt");
    FILE *f = fopen(path, "w");
    if (!f) { return; }
    fprintf(f, "ultimo_dia_descargado=%d\nultimo_z=%d\n", last_downloaded, last_z);
    fclose(f);
}

static void print_on_journal(const char *text)
{
    char path[1200];
    file_path(path, sizeof path, "journal.txt");
    FILE *f = fopen(path, "a");
    if (!f) { return; }
    time_t now = time(NULL);
    char stamp[32];
    strftime(stamp, sizeof stamp, "%d/%m/%Y %H:%M:%S", localtime(&now));
    fprintf(f, "----------------------------------------\n%s\n%s\n", stamp, text);
    fclose(f);
}

/* Days are handled as struct tm at noon, so mktime normalises any day offset. */
static struct tm day_of(int yyyymmdd, int offset)
{
    struct tm t;
    memset(&t, 0, sizeof t);
    t.tm_year = yyyymmdd / 10000 - 1900;
    t.tm_mon = yyyymmdd / 100 % 100 - 1;
    t.tm_mday = yyyymmdd % 100 + offset;
    t.tm_hour = 12;
    t.tm_isdst = -1;
    mktime(&t);
    return t;
}

static int ymd(struct tm t) { return (t.tm_year + 1900) * 10000 + (t.tm_mon + 1) * 100 + t.tm_mday; }

static int today(void)
{
    time_t now = time(NULL);
    return ymd(*localtime(&now));
}

static void quoted(char *out, size_t size, const char *path)
{
    snprintf(out, size, "'%s'", path);
}

static int ensure_key(char *key, char *cert, size_t size)
{
    file_path(key, size, "firma.key");
    file_path(cert, size, "firma.crt");
    FILE *f = fopen(key, "r");
    if (f) { fclose(f); return 0; }
    char qkey[1300], qcert[1300], command[3000];
    quoted(qkey, sizeof qkey, key);
    quoted(qcert, sizeof qcert, cert);
    snprintf(command, sizeof command,
             "/usr/bin/openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj '/CN=Impresora fiscal (stand-in)' -keyout %s -out %s >/dev/null 2>&1",
             qkey, qcert);
    return system(command);
}

/* Writes one .pem and its .pem.txt for each report type. The name holds the download date at
 * characters 35 to 42: type(5) _ CUIT(11) _ from(8) _ to(8) yyyymmdd _ hhmmss .pem */
static int write_reports(const char *folder, const char *from, const char *to, const char *from8, const char *to8)
{
    static const char *types[] = { "F8010", "F8011", "F8012" };
    const char *cuit = setting("MIVOLIX_STUB_CUIT", "30000000007");
    char key[1200], cert[1200];
    if (ensure_key(key, cert, sizeof key) != 0) { return ERROR_WRITE; }

    time_t now = time(NULL);
    char stamp[32];
    strftime(stamp, sizeof stamp, "%Y%m%d_%H%M%S", localtime(&now));

    for (int i = 0; i < 3; i++) {
        char name[2048], xml[2100], txt[2100];
        snprintf(name, sizeof name, "%s/%s_%s_%s_%s%s.pem", folder, types[i], cuit, from8, to8, stamp);
        snprintf(xml, sizeof xml, "%s.xml.tmp", name);
        snprintf(txt, sizeof txt, "%s.txt", name);

        FILE *f = fopen(xml, "w");
        if (!f) { return ERROR_WRITE; }
        fprintf(f, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<reporte>\n  <tipo>%s</tipo>\n  <cuit>%s</cuit>\n"
                   "  <desde>%s</desde>\n  <hasta>%s</hasta>\n  <fecha_descarga>%s</fecha_descarga>\n</reporte>\n",
                types[i], cuit, from, to, stamp);
        fclose(f);

        char qxml[2200], qname[2200], qkey[1300], qcert[1300], command[8000];
        quoted(qxml, sizeof qxml, xml);
        quoted(qname, sizeof qname, name);
        quoted(qkey, sizeof qkey, key);
        quoted(qcert, sizeof qcert, cert);
        snprintf(command, sizeof command,
                 "/usr/bin/openssl cms -sign -nodetach -outform PEM -in %s -signer %s -inkey %s -out %s >/dev/null 2>&1",
                 qxml, qcert, qkey, qname);
        int signed_ok = system(command) == 0;
        remove(xml);
        if (!signed_ok) { return ERROR_WRITE; }

        f = fopen(txt, "w");
        if (!f) { return ERROR_WRITE; }
        fprintf(f, "Reporte %s - CUIT %s\nDesde: %s\nHasta: %s\n", types[i], cuit, from, to);
        fclose(f);
    }
    return ERROR_NONE;
}

static int all_digits(const char *text)
{
    if (!*text) { return 0; }
    for (; *text; text++) { if (!isdigit((unsigned char)*text)) { return 0; } }
    return 1;
}

/* ddmmyy to yyyymmdd, or 0 when it is not a real date. */
static int date_of(const char *ddmmyy)
{
    if (strlen(ddmmyy) != 6 || !all_digits(ddmmyy)) { return 0; }
    int day = (ddmmyy[0] - '0') * 10 + ddmmyy[1] - '0';
    int month = (ddmmyy[2] - '0') * 10 + ddmmyy[3] - '0';
    int year = 2000 + (ddmmyy[4] - '0') * 10 + ddmmyy[5] - '0';
    int value = year * 10000 + month * 100 + day;
    if (month < 1 || month > 12 || day < 1 || ymd(day_of(value, 0)) != value) { return 0; }
    return value;
}

int ConsultarVersionDll(char *description, int size, int *major, int *minor)
{
    log_call("ConsultarVersionDll()");
    snprintf(description, size, "MivolixFiscalInterface stand-in (stubs/) 1.0 - impresora simulada");
    *major = 1;
    *minor = 0;
    return ERROR_NONE;
}

int ConfigurarVelocidad(int value)
{
    log_call("ConfigurarVelocidad(%d)", value);
    baudrate = value;
    return ERROR_NONE;
}

int ConfigurarPuerto(const char *value)
{
    log_call("ConfigurarPuerto(\"%s\")", value);
    snprintf(port, sizeof port, "%s", value ? value : "");
    return ERROR_NONE;
}

int Conectar(void)
{
    log_call("Conectar() puerto \"%s\" a %d baudios", port, baudrate);
    connected = strcmp(port, setting("MIVOLIX_STUB_PORT", "0")) == 0;
    return connected ? ERROR_NONE : ERROR_PORT;
}

int Desconectar(void)
{
    log_call("Desconectar()");
    connected = 0;
    return ERROR_NONE;
}

int ImprimirCierreX(void)
{
    log_call("ImprimirCierreX()");
    if (!connected) { return ERROR_NOT_CONNECTED; }
    print_on_journal("INFORME X (cierre parcial)");
    return ERROR_NONE;
}

int ImprimirCierreZ(void)
{
    log_call("ImprimirCierreZ()");
    if (!connected) { return ERROR_NOT_CONNECTED; }
    load_state();
    last_z++;
    save_state();
    char text[64];
    snprintf(text, sizeof text, "CIERRE Z Nro. %04d", last_z);
    print_on_journal(text);
    return ERROR_NONE;
}

int ConsultarDescripcionDeError(int code, char *description, int size)
{
    log_call("ConsultarDescripcionDeError(0x%08X)", code);
    for (size_t i = 0; i < sizeof errors / sizeof errors[0]; i++) {
        if (errors[i].code == code) {
            snprintf(description, size, "%s", errors[i].text);
            return ERROR_NONE;
        }
    }
    return ERROR_UNKNOWN_CODE;
}

int ComenzarLog(int append)
{
    if (log_file) { fclose(log_file); }
    char path[1200];
    file_path(path, sizeof path, "log.txt");
    log_file = fopen(path, append ? "a" : "w");
    log_call("ComenzarLog(%d)", append);
    return log_file ? ERROR_NONE : ERROR_WRITE;
}

int DetenerLog(void)
{
    log_call("DetenerLog()");
    if (log_file) { fclose(log_file); }
    log_file = NULL;
    return ERROR_NONE;
}

int Descargar(const char *from, const char *to, const char *folder)
{
    log_call("Descargar(\"%s\", \"%s\", \"%s\")", from, to, folder);
    if (!connected) { return ERROR_NOT_CONNECTED; }
    char from8[16], to8[16];
    if (strlen(from) < 6 && strlen(to) < 6) {
        if (!all_digits(from) || !all_digits(to) || atoi(from) > atoi(to)) { return ERROR_RANGE; }
        snprintf(from8, sizeof from8, "%08d", atoi(from));
        snprintf(to8, sizeof to8, "%08d", atoi(to));
    } else {
        int first = date_of(from), last = date_of(to);
        if (!first || !last || first > last) { return ERROR_RANGE; }
        snprintf(from8, sizeof from8, "%08d", first);
        snprintf(to8, sizeof to8, "%08d", last);
    }
    return write_reports(folder, from, to, from8, to8);
}

int DescargarPeriodoPendiente(const char *folder)
{
    log_call("DescargarPeriodoPendiente(\"%s\")", folder);
    if (!connected) { return ERROR_NOT_CONNECTED; }
    load_state();
    int yesterday = ymd(day_of(today(), -1));
    int first = last_downloaded ? ymd(day_of(last_downloaded, 1)) : ymd(day_of(today(), -7));
    if (first > yesterday) { return ERROR_NOTHING_PENDING; }

    char from[16], to[16], from8[16], to8[16];
    snprintf(from, sizeof from, "%02d%02d%02d", first % 100, first / 100 % 100, first / 10000 % 100);
    snprintf(to, sizeof to, "%02d%02d%02d", yesterday % 100, yesterday / 100 % 100, yesterday / 10000 % 100);
    snprintf(from8, sizeof from8, "%08d", first);
    snprintf(to8, sizeof to8, "%08d", yesterday);
    int result = write_reports(folder, from, to, from8, to8);
    if (result == ERROR_NONE) {
        last_downloaded = yesterday;
        save_state();
    }
    return result;
}
