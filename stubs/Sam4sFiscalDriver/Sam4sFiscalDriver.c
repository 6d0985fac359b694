/*
 * STAND-IN for the Sam4s fiscal printer's native driver Sam4sFiscalDriver.dll and the printer
 * itself (a device that can't be had here). Built into libSam4sFiscalDriver.so, which is what
 * DllImport("Sam4sFiscalDriver.dll") loads under Mono. It exports each function Ellix40F's public
 * IFOp* and serial port methods call and keeps a small simulated fiscal printer:
 *   - IFOpBegin names a command and clears its parameters, the IFOpParam*Set calls keep them and
 *     the IFOpParam*Get calls read them back, IFOpSend runs it at once (non-zero on success, 0 on
 *     failure, then IFOpErrorGet/IFOpErrorDescGet tell why; IFOpCmdOkIs repeats it, IFOpWaitingIs
 *     is always 0), IFOpAbort drops it, and the IFOpRet*Get calls read the reply's fields ("" or 0
 *     for a missing one). IFOpListGet, IFOpParamListGet and IFOpRetListGet name the known commands,
 *     the parameters set and the reply's fields; IFOpStateGet/IFOpStateListGet the printer's states
 *     (port open, document open, download in course).
 *   - One open document at a time with its lines and totals; documents are counted by type and
 *     printed on the journal (the printer's paper); CierreZ closes the day with the totals of the
 *     fiscal documents since the last closing and prepares that closing's reports (a generation).
 *   - Report downloads by generation (GenerarReportesPorZ / GenerarReportesPorFecha, the pending
 *     closings when no dates are given), read in blocks; the event log likewise.
 *   - Dates go both ways as yymmdd and times as hhmmss.
 *
 * Settings (environment):
 *   SAM4S_STUB_DIR   folder of the printer's memory (estado.txt) and paper (journal.txt);
 *                    default $HOME/.sam4s-stub
 *   SAM4S_STUB_PORT  the serial port number the printer is on; default 1
 */
#include <math.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define MAX_FIELDS 64
#define MAX_CLOSINGS 2000
#define MAX_GENERATIONS 2000
#define MAX_COUNTERS 64
#define BLOCK 200

typedef struct { char name[64]; char value[512]; } field;
typedef struct { long sale, sale_vat, sale_other, credit, credit_vat, credit_other; int docs; } totals; /* cents */
typedef struct { int number; char open_date[8], open_time[8], date[8], time[8]; totals sums; } closing;
typedef struct { int number, z_from, z_to, read; } generation;
typedef struct { int code, last; } counter;

static field params[MAX_FIELDS], reply[MAX_FIELDS];
static int param_count, reply_count;
static char command[64];
static int port_open, last_ok, last_error;
static char last_error_text[600];

/* the printer's memory, kept in estado.txt */
static closing closings[MAX_CLOSINGS];
static int closing_count;
static generation generations[MAX_GENERATIONS];
static int generation_count;
static counter counters[MAX_COUNTERS];
static int counter_count;
static char day_open_date[8], day_open_time[8];
static totals day;
static int z_downloaded;

/* the document in course and the download in course */
static int doc_code, doc_number, doc_fiscal, doc_credit;
static long doc_total, doc_vat, doc_other, doc_paid;
static char *download_text;
static size_t download_pos;
static int download_generation, download_type;

static const char *setting(const char *name, const char *fallback)
{
    const char *value = getenv(name);
    return (value && *value) ? value : fallback;
}

static void file_path(char *out, size_t size, const char *name)
{
    char fallback[1024];
    snprintf(fallback, sizeof fallback, "%s/.sam4s-stub", setting("HOME", "."));
    const char *dir = setting("SAM4S_STUB_DIR", fallback);
    mkdir(dir, 0755);
    snprintf(out, size, "%s/%s", dir, name);
}

static void now_text(char *date, char *hour)
{
    time_t now = time(NULL);
    strftime(date, 8, "%y%m%d", localtime(&now));
    strftime(hour, 8, "%H%M%S", localtime(&now));
}

static void print(const char *format, ...)
{
    char path[1200];
    file_path(path, sizeof path, "journal.txt");
    FILE *f = fopen(path, "a");
    if (!f) { return; }
    va_list args;
    va_start(args, format);
    vfprintf(f, format, args);
    va_end(args);
    fputc('\n', f);
    fclose(f);
}

static void load_state(void)
{
    char path[1200], line[512];
    file_path(path, sizeof path, "estado.txt");
    closing_count = generation_count = counter_count = z_downloaded = 0;
    day_open_date[0] = day_open_time[0] = 0;
    memset(&day, 0, sizeof day);
    FILE *f = fopen(path, "r");
    if (!f) { return; }
    while (fgets(line, sizeof line, f)) {
        totals t;
        int n = sscanf(line + 1, "%ld %ld %ld %ld %ld %ld %d", &t.sale, &t.sale_vat, &t.sale_other, &t.credit, &t.credit_vat, &t.credit_other, &t.docs);
        const char *rest = line + 1;
        for (int i = 0; i < 7 && rest; i++) { rest = strchr(rest + 1, ' '); }
        closing *z = &closings[closing_count];
        generation *g = &generations[generation_count];
        counter *c = &counters[counter_count];
        if (line[0] == 'z' && n == 7 && rest && closing_count < MAX_CLOSINGS &&
            sscanf(rest, "%d %7s %7s %7s %7s", &z->number, z->open_date, z->open_time, z->date, z->time) == 5) {
            z->sums = t;
            closing_count++;
        } else if (line[0] == 'j' && n == 7 && rest && sscanf(rest, "%7s %7s", day_open_date, day_open_time) == 2) {
            day = t;
            if (day_open_date[0] == '-') { day_open_date[0] = day_open_time[0] = 0; }
        } else if (line[0] == 'g' && generation_count < MAX_GENERATIONS &&
                   sscanf(line + 1, "%d %d %d %d", &g->number, &g->z_from, &g->z_to, &g->read) == 4) {
            generation_count++;
        } else if (line[0] == 'c' && counter_count < MAX_COUNTERS && sscanf(line + 1, "%d %d", &c->code, &c->last) == 2) {
            counter_count++;
        } else if (line[0] == 'd') {
            sscanf(line + 1, "%d", &z_downloaded);
        }
    }
    fclose(f);
}

static void write_totals(FILE *f, char kind, const totals *t)
{
    fprintf(f, "%c %ld %ld %ld %ld %ld %ld %d", kind, t->sale, t->sale_vat, t->sale_other, t->credit, t->credit_vat, t->credit_other, t->docs);
}

static void save_state(void)
{
    char path[1200];
    file_path(path, sizeof path, "estado.txt");
    FILE *f = fopen(path, "w");
    if (!f) { return; }
    for (int i = 0; i < closing_count; i++) {
        write_totals(f, 'z', &closings[i].sums);
        fprintf(f, " %d %s %s %s %s\n", closings[i].number, closings[i].open_date, closings[i].open_time, closings[i].date, closings[i].time);
    }
    write_totals(f, 'j', &day);
    fprintf(f, " %s %s\n", day_open_date[0] ? day_open_date : "-", day_open_date[0] ? day_open_time : "-");
    for (int i = 0; i < generation_count; i++) {
        fprintf(f, "g %d %d %d %d\n", generations[i].number, generations[i].z_from, generations[i].z_to, generations[i].read);
    }
    for (int i = 0; i < counter_count; i++) { fprintf(f, "c %d %d\n", counters[i].code, counters[i].last); }
    fprintf(f, "d %d\n", z_downloaded);
    fclose(f);
}

/* ---- fields ---- */

static field *find(field *fields, int count, const char *name)
{
    for (int i = 0; i < count; i++) { if (strcmp(fields[i].name, name) == 0) { return &fields[i]; } }
    return NULL;
}

static void set(field *fields, int *count, const char *name, const char *value)
{
    field *f = find(fields, *count, name);
    if (!f && *count < MAX_FIELDS) { f = &fields[(*count)++]; snprintf(f->name, sizeof f->name, "%s", name); }
    if (f) { snprintf(f->value, sizeof f->value, "%s", value ? value : ""); }
}

static const char *get(field *fields, int count, const char *name)
{
    field *f = name ? find(fields, count, name) : NULL;
    return f ? f->value : "";
}

static int as_bool(const char *value)
{
    return value[0] == 'S' || value[0] == 's' || value[0] == 'T' || value[0] == 't' || atoi(value) != 0;
}

static void ret(const char *name, const char *format, ...)
{
    char value[512];
    va_list args;
    va_start(args, format);
    vsnprintf(value, sizeof value, format, args);
    va_end(args);
    set(reply, &reply_count, name, value);
}

static const char *param(const char *name) { return get(params, param_count, name); }
static int has(const char *name) { return find(params, param_count, name) != NULL; }
static long cents(double amount) { return lround(amount * 100.0); }
static double money(long amount) { return amount / 100.0; }

static int fail(int number, const char *format, ...)
{
    last_error = number;
    va_list args;
    va_start(args, format);
    vsnprintf(last_error_text, sizeof last_error_text, format, args);
    va_end(args);
    return 0;
}

/* ---- the printer's memory ---- */

static counter *counter_of(int code)
{
    for (int i = 0; i < counter_count; i++) { if (counters[i].code == code) { return &counters[i]; } }
    if (counter_count == MAX_COUNTERS) { return &counters[MAX_COUNTERS - 1]; }
    counters[counter_count].code = code;
    counters[counter_count].last = 0;
    return &counters[counter_count++];
}

static closing *closing_of(int number)
{
    for (int i = 0; i < closing_count; i++) { if (closings[i].number == number) { return &closings[i]; } }
    return NULL;
}

static int last_z(void) { return closing_count ? closings[closing_count - 1].number : 0; }

static generation *pending_generation(void)
{
    for (int i = 0; i < generation_count; i++) { if (generations[i].read != 7) { return &generations[i]; } }
    return NULL;
}

static int pending_generations(void)
{
    int count = 0;
    for (int i = 0; i < generation_count; i++) { count += generations[i].read != 7; }
    return count;
}

/* A new generation for the closings z_from to z_to, each time it is asked for. */
static int generate(int z_from, int z_to)
{
    if (z_from < 1 || z_from > z_to || z_to > last_z()) {
        return fail(6, "El rango no contiene cierres Z (hay cierres del 1 al %d)", last_z());
    }
    if (generation_count == MAX_GENERATIONS) { return fail(12, "Memoria de generaciones llena"); }
    generation *g = &generations[generation_count];
    g->number = generation_count ? generations[generation_count - 1].number + 1 : 1;
    g->z_from = z_from;
    g->z_to = z_to;
    g->read = 0;
    generation_count++;
    ret("NumeroGeneracion", "%d", g->number);
    return 1;
}

static void append(char **text, const char *format, ...)
{
    char line[512];
    va_list args;
    va_start(args, format);
    vsnprintf(line, sizeof line, format, args);
    va_end(args);
    size_t used = *text ? strlen(*text) : 0;
    *text = realloc(*text, used + strlen(line) + 1);
    strcpy(*text + used, line);
}

static void closing_line(char **text, const closing *z)
{
    append(text, "Z %04d  apertura %s %s  cierre %s %s  documentos %d  venta %.2f  IVA %.2f  otros tributos %.2f  credito %.2f  IVA credito %.2f  otros tributos credito %.2f\r\n",
           z->number, z->open_date, z->open_time, z->date, z->time, z->sums.docs, money(z->sums.sale), money(z->sums.sale_vat),
           money(z->sums.sale_other), money(z->sums.credit), money(z->sums.credit_vat), money(z->sums.credit_other));
}

/* ---- commands ---- */

static int needs_document(void)
{
    return doc_code ? 1 : fail(3, "No hay un documento abierto");
}

static int no_document(void)
{
    return doc_code ? fail(11, "Hay un documento abierto (tipo %d): ciérrelo o cancélelo primero", doc_code) : 1;
}

static int cmd_fecha_hora(void)
{
    char date[8], hour[8];
    now_text(date, hour);
    ret("Fecha", "%s", date);
    ret("Hora", "%s", hour);
    return 1;
}

static int cmd_descargas_pendientes(void)
{
    generation *g = pending_generation();
    ret("CantidadGeneracionesNoDescargadas", "%d", pending_generations());
    ret("PrimerGeneracionNoDescargada", g ? "%d" : "", g ? g->number : 0);
    closing *first = closing_of(z_downloaded + 1), *last = closing_count ? &closings[closing_count - 1] : NULL;
    if (first && last) {
        ret("PrimerZPendiente", "%d", first->number);
        ret("HoraPrimerZPendiente", "%s", first->time);
        ret("UltimoZPendiente", "%d", last->number);
        ret("FechaUltimoZPendiente", "%s", last->date);
        ret("HoraUltimoZPendiente", "%s", last->time);
    }
    return 1;
}

static int cmd_generar_por_z(void)
{
    const char *from = param("ZInicial"), *to = param("ZFinal");
    char *end_from, *end_to;
    long z_from = strtol(from, &end_from, 10), z_to = strtol(to, &end_to, 10);
    if (!*from || !*to || *end_from || *end_to) { return fail(5, "ZInicial y ZFinal deben ser números de cierre Z"); }
    return generate((int)z_from, (int)z_to);
}

static int valid_date(const char *yymmdd)
{
    if (strlen(yymmdd) != 6 || strspn(yymmdd, "0123456789") != 6) { return 0; }
    int month = (yymmdd[2] - '0') * 10 + yymmdd[3] - '0', day_of_month = (yymmdd[4] - '0') * 10 + yymmdd[5] - '0';
    return month >= 1 && month <= 12 && day_of_month >= 1 && day_of_month <= 31;
}

static int cmd_generar_por_fecha(void)
{
    const char *from = param("FechaInicial"), *to = param("FechaFinal");
    if (!*from && !*to) { return generate(z_downloaded + 1, last_z()); }
    if (!valid_date(from) || !valid_date(to)) { return fail(5, "FechaInicial y FechaFinal deben ser fechas aammdd"); }
    int z_from = 0, z_to = 0;
    for (int i = 0; i < closing_count; i++) {
        if (strcmp(closings[i].date, from) >= 0 && strcmp(closings[i].date, to) <= 0) {
            if (!z_from) { z_from = closings[i].number; }
            z_to = closings[i].number;
        }
    }
    if (!z_from) { return fail(6, "No hay cierres Z entre %s y %s", from, to); }
    return generate(z_from, z_to);
}

static void start_download(char *text, int generation_number, int type)
{
    free(download_text);
    download_text = text;
    download_pos = 0;
    download_generation = generation_number;
    download_type = type;
}

static int cmd_comenzar_descarga_reporte(void)
{
    static const char *names[] = { "", "OPERACIONES CERRADAS", "EVENTOS", "AUDITORIA FISCAL" };
    int type = atoi(param("TipoReporte")), number = atoi(param("NumeroGeneracion"));
    if (type < 1 || type > 3) { return fail(5, "TipoReporte debe ser 1, 2 o 3"); }
    generation *g = NULL;
    for (int i = 0; i < generation_count; i++) { if (generations[i].number == number) { g = &generations[i]; } }
    if (!g) { return fail(9, "La generación %d no existe", number); }

    char *text = NULL;
    append(&text, "REPORTE DE %s - GENERACION %d\r\nIMPRESORA FISCAL SAM4S (STAND-IN) - REGISTRO %s\r\nCIERRES Z %04d A %04d\r\n",
           names[type], g->number, "SS4-STANDIN-0001", g->z_from, g->z_to);
    for (int z = g->z_from; z <= g->z_to; z++) {
        closing *c = closing_of(z);
        if (c) { closing_line(&text, c); }
    }
    append(&text, "FIN DEL REPORTE\r\n");
    start_download(text, g->number, type);
    ret("NombreArchivo", "REPORTE_G%04d_T%d_Z%04d-%04d.txt", g->number, type, g->z_from, g->z_to);
    return 1;
}

static int cmd_comenzar_descarga_event_log(void)
{
    char *text = NULL;
    append(&text, "EVENT LOG - IMPRESORA FISCAL SAM4S (STAND-IN)\r\n");
    for (int i = 0; i < closing_count; i++) {
        append(&text, "%s %s APERTURA DE JORNADA\r\n", closings[i].open_date, closings[i].open_time);
        append(&text, "%s %s CIERRE Z %04d (%d documentos fiscales)\r\n", closings[i].date, closings[i].time, closings[i].number, closings[i].sums.docs);
    }
    if (day_open_date[0]) { append(&text, "%s %s APERTURA DE JORNADA\r\n", day_open_date, day_open_time); }
    append(&text, "FIN DEL EVENT LOG\r\n");
    start_download(text, 0, 0);
    return 1;
}

static int cmd_descargar_bloque(void)
{
    if (!download_text) { return fail(8, "No hay una descarga en curso"); }
    /* A report comes in blocks of text; the event log a line at a time, without its line end. */
    char block[BLOCK + 1];
    snprintf(block, sizeof block, "%s", download_text + download_pos);
    char *line_end = download_type ? NULL : strstr(block, "\r\n");
    if (line_end) { *line_end = 0; }
    download_pos += strlen(block) + (line_end ? 2 : 0);
    int more = download_text[download_pos] != 0;
    ret("Datos", "%s", block);
    ret("Continuar", more ? "S" : "N");
    if (!more) {
        for (int i = 0; i < generation_count && download_type; i++) {
            generation *g = &generations[i];
            if (g->number != download_generation) { continue; }
            g->read |= 1 << (download_type - 1);
            if (g->read == 7 && g->z_to > z_downloaded) { z_downloaded = g->z_to; }
        }
        start_download(NULL, 0, 0);
    }
    return 1;
}

static int cmd_info_z(void)
{
    closing *z = closing_of(atoi(param("Numero")));
    if (!z) { return fail(7, "El cierre Z %s no existe", param("Numero")); }
    ret("FechaApertura", "%s", z->open_date);
    ret("HoraApertura", "%s", z->open_time);
    ret("Fecha", "%s", z->date);
    ret("Hora", "%s", z->time);
    ret("cantidadDocFiscal", "%d", z->sums.docs);
    return 1;
}

static void open_day(void)
{
    if (!day_open_date[0]) { now_text(day_open_date, day_open_time); }
}

static int cmd_cierre_z(void)
{
    if (!no_document()) { return 0; }
    if (closing_count == MAX_CLOSINGS) { return fail(12, "Memoria fiscal llena"); }
    open_day();
    closing *z = &closings[closing_count++];
    z->number = closing_count == 1 ? 1 : closings[closing_count - 2].number + 1;
    snprintf(z->open_date, sizeof z->open_date, "%s", day_open_date);
    snprintf(z->open_time, sizeof z->open_time, "%s", day_open_time);
    now_text(z->date, z->time);
    z->sums = day;
    memset(&day, 0, sizeof day);
    day_open_date[0] = day_open_time[0] = 0;
    generate(z->number, z->number);
    reply_count = 0;

    ret("Numero", "%d", z->number);
    ret("MontoVenta", "%.2f", money(z->sums.sale));
    ret("MontoIVAVenta", "%.2f", money(z->sums.sale_vat));
    ret("MontoOtrosTributosVenta", "%.2f", money(z->sums.sale_other));
    ret("MontoCredito", "%.2f", money(z->sums.credit));
    ret("MontoIVACredito", "%.2f", money(z->sums.credit_vat));
    ret("MontoOtrosTributosCredito", "%.2f", money(z->sums.credit_other));
    print("CIERRE Z Nro. %04d\n", z->number);
    char *text = NULL;
    closing_line(&text, z);
    print("%s", text);
    free(text);
    return 1;
}

static int cmd_informe_x(void)
{
    if (!no_document()) { return 0; }
    print("INFORME X DETALLADO\nDocumentos fiscales %d  venta %.2f  IVA %.2f  otros tributos %.2f  credito %.2f  IVA credito %.2f\n",
          day.docs, money(day.sale), money(day.sale_vat), money(day.sale_other), money(day.credit), money(day.credit_vat));
    return 1;
}

static int cmd_estado(void)
{
    ret("FechaAperturaJornada", "%s", day_open_date);
    ret("HoraAperturaJornada", "%s", day_open_time);
    ret("UltimoNumeroZ", "%d", last_z());
    ret("NumeroRegistro", "SS4-STANDIN-0001");
    ret("Version", "Sam4sFiscalDriver stand-in (stubs/) 1.0");
    return 1;
}

static int cmd_documento_en_curso(void)
{
    ret("CodigoTipo", "%d", doc_code);
    return 1;
}

static int cmd_contadores(void)
{
    ret("NumeroUltimoDocumento", "%d", counter_of(atoi(param("CodigoTipo")))->last);
    return 1;
}

static int cmd_accepted(void)
{
    return 1;
}

/* Openings: the document's type code by command and customer responsibility. */
static int cmd_abrir(void)
{
    static const struct { const char *name; int code_i, code_other, fiscal, credit; const char *title; } kinds[] = {
        { "AbrirTique", 83, 83, 1, 0, "TIQUE" },
        { "AbrirFactura", 81, 82, 1, 0, "TIQUE FACTURA" },
        { "AbrirNotaCredito", 112, 113, 1, 1, "TIQUE NOTA DE CREDITO" },
        { "AbrirNotaDebito", 115, 116, 1, 0, "TIQUE NOTA DE DEBITO" },
        { "AbrirTiqueNotaCredito", 110, 110, 1, 1, "TIQUE NOTA DE CREDITO" },
        { "AbrirRecibo", 4, 9, 1, 0, "RECIBO" },
        { "AbrirReciboX", 902, 902, 0, 0, "RECIBO X" },
        { "AbrirPresupuesto", 903, 903, 0, 0, "PRESUPUESTO" },
        { "AbrirDocGenerico", 910, 910, 0, 0, "DOCUMENTO NO FISCAL" },
        { "AbrirRemitoR", 91, 91, 0, 0, "REMITO R" },
        { "AbrirRemitoX", 901, 901, 0, 0, "REMITO X" },
    };
    if (!no_document()) { return 0; }
    for (size_t i = 0; i < sizeof kinds / sizeof kinds[0]; i++) {
        if (strcmp(command, kinds[i].name) != 0) { continue; }
        int responsible = strcmp(param("ClienteResponsabilidad"), "I") == 0;
        open_day();
        doc_code = responsible ? kinds[i].code_i : kinds[i].code_other;
        doc_fiscal = kinds[i].fiscal;
        doc_credit = kinds[i].credit;
        doc_number = counter_of(doc_code)->last + 1;
        doc_total = doc_vat = doc_other = doc_paid = 0;
        print("========================================\n%s (%d) Nro. %08d", kinds[i].title, doc_code, doc_number);
        if (*param("ClienteRazonSocial1")) {
            print("Cliente: %s - %s %s - %s", param("ClienteRazonSocial1"), param("ClienteTipoDocumento"), param("ClienteNumeroDocumento"), param("ClienteDomicilio1"));
        }
        return 1;
    }
    return fail(2, "Comando desconocido: %s", command);
}

static int cmd_item(void)
{
    static const struct { const char *name; int sign; } kinds[] = {
        { "ItemVenta", 1 }, { "ItemRetorno", -1 }, { "ItemBonificacion", -1 }, { "ItemRetornoBonificacion", 1 },
        { "ItemSena", -1 }, { "ItemRetornoSena", 1 },
    };
    if (!needs_document()) { return 0; }
    int sign = 0;
    for (size_t i = 0; i < sizeof kinds / sizeof kinds[0]; i++) { if (strcmp(command, kinds[i].name) == 0) { sign = kinds[i].sign; } }
    double quantity = has("Cantidad") ? atof(param("Cantidad")) : 1.0;
    long price = cents(atof(param("Precio")));
    long amount = sign * labs(lround(quantity * price));
    const char *vat_text = param("IVA");
    double rate = (vat_text[0] == 'E' || vat_text[0] == 'N') ? 0.0 : atof(vat_text);
    long vat = lround(amount * rate / (100.0 + rate));
    doc_total += amount;
    doc_vat += vat;
    print("%-28.28s %7.3f x %9.2f  IVA %-5s %10.2f", param("Descripcion"), quantity, money(price), *vat_text ? vat_text : "-", money(amount));
    return 1;
}

static int cmd_texto(void)
{
    if (!needs_document()) { return 0; }
    print("%s", param("Texto"));
    return 1;
}

static int cmd_ajuste(void)
{
    if (!needs_document()) { return 0; }
    long amount = cents(atof(param("Monto")));
    int sign = strcmp(command, "DescuentoGeneral") == 0 ? -1 : 1;
    if (strcmp(command, "OtroTributo") == 0) {
        doc_other += amount;
        print("Otro tributo (codigo %s) %28.2f", param("CodigoTipo"), money(amount));
    } else {
        print("%-40.40s %10.2f", param("Descripcion"), money(sign * amount));
    }
    doc_total += sign * amount;
    return 1;
}

static int cmd_pago(void)
{
    if (!needs_document()) { return 0; }
    long amount = cents(atof(param("Monto")));
    doc_paid += amount;
    print("PAGO %s (codigo %s) %s %22.2f", param("Descripcion"), *param("CodigoTipo") ? param("CodigoTipo") : "8", param("TextoLibre"), money(amount));
    return 1;
}

static int cmd_subtotal(void)
{
    if (!needs_document()) { return 0; }
    print("SUBTOTAL %32.2f", money(doc_total));
    return 1;
}

static int cmd_cerrar(void)
{
    if (!needs_document()) { return 0; }
    counter_of(doc_code)->last = doc_number;
    if (doc_fiscal) {
        day.docs++;
        if (doc_credit) { day.credit += doc_total; day.credit_vat += doc_vat; day.credit_other += doc_other; }
        else { day.sale += doc_total; day.sale_vat += doc_vat; day.sale_other += doc_other; }
        print("IVA %36.2f\nTOTAL %34.2f\nVUELTO %33.2f", money(doc_vat), money(doc_total), money(doc_paid > doc_total ? doc_paid - doc_total : 0));
    }
    print("Comprobante %d Nro. %08d cerrado", doc_code, doc_number);
    ret("Numero", "%d", doc_number);
    doc_code = 0;
    return 1;
}

static int cmd_cancelar(void)
{
    if (!needs_document()) { return 0; }
    print("*** COMPROBANTE %d Nro. %08d CANCELADO ***", doc_code, doc_number);
    doc_code = 0;
    return 1;
}

static int cmd_reimprimir(void)
{
    if (!no_document()) { return 0; }
    int code = atoi(param("CodigoTipo")), number = atoi(param("Numero"));
    if (number < 1 || number > counter_of(code)->last) { return fail(10, "No existe el comprobante %d Nro. %d", code, number); }
    print("REIMPRESION - comprobante %d Nro. %08d", code, number);
    return 1;
}

static int cmd_papel(void)
{
    if (strcmp(command, "AvanzarPapel") == 0) { print("\n\n"); }
    else if (strcmp(command, "AbrirCajon") == 0) { print("[cajon de dinero abierto]"); }
    else { print("- - - - - - - - corte de papel - - - - - - - -"); }
    return 1;
}

static const struct { const char *name; int (*run)(void); } commands[] = {
    { "FechaHora", cmd_fecha_hora }, { "DescargasPendientes", cmd_descargas_pendientes },
    { "GenerarReportesPorZ", cmd_generar_por_z }, { "GenerarReportesPorFecha", cmd_generar_por_fecha },
    { "ComenzarDescargaReporte", cmd_comenzar_descarga_reporte }, { "ComenzarDescargaEventLog", cmd_comenzar_descarga_event_log },
    { "DescargarBloque", cmd_descargar_bloque }, { "InfoZ", cmd_info_z }, { "CierreZ", cmd_cierre_z },
    { "InformeXDetallado", cmd_informe_x }, { "ESTADO", cmd_estado }, { "DocumentoEnCurso", cmd_documento_en_curso },
    { "Contadores", cmd_contadores }, { "DatosContribuyente", cmd_accepted },
    { "DatosTercero", cmd_accepted }, { "ComprobanteAsociado", cmd_accepted },
    { "ItemVenta", cmd_item }, { "ItemRetorno", cmd_item }, { "ItemBonificacion", cmd_item },
    { "ItemRetornoBonificacion", cmd_item }, { "ItemSena", cmd_item }, { "ItemRetornoSena", cmd_item },
    { "TextoFiscal", cmd_texto }, { "TextoNoFiscal", cmd_texto }, { "DescuentoGeneral", cmd_ajuste },
    { "RecargoGeneral", cmd_ajuste }, { "OtroTributo", cmd_ajuste }, { "Pago", cmd_pago },
    { "SubtotalImpreso", cmd_subtotal }, { "SubtotalInfo", cmd_accepted }, { "Cerrar", cmd_cerrar },
    { "Cancelar", cmd_cancelar }, { "Reimprimir", cmd_reimprimir }, { "AvanzarPapel", cmd_papel },
    { "AbrirCajon", cmd_papel }, { "CortarPapel", cmd_papel }, { "AbrirTique", cmd_abrir },
    { "AbrirFactura", cmd_abrir }, { "AbrirNotaCredito", cmd_abrir }, { "AbrirNotaDebito", cmd_abrir },
    { "AbrirTiqueNotaCredito", cmd_abrir }, { "AbrirRecibo", cmd_abrir }, { "AbrirReciboX", cmd_abrir },
    { "AbrirPresupuesto", cmd_abrir }, { "AbrirDocGenerico", cmd_abrir }, { "AbrirRemitoR", cmd_abrir },
    { "AbrirRemitoX", cmd_abrir },
};

#define COMMAND_COUNT (sizeof commands / sizeof commands[0])

static const char *states[] = { "PuertoAbierto", "DocumentoAbierto", "DescargaEnCurso" };

/* ---- exported driver functions ---- */

int SerialPortOpen(int number)
{
    if (number != atoi(setting("SAM4S_STUB_PORT", "1"))) { return 0; }
    port_open = 1;
    load_state();
    return 1;
}

int SerialPortClose(void)
{
    if (!port_open) { return 0; }
    port_open = 0;
    return 1;
}

int IFOpBegin(const char *name)
{
    snprintf(command, sizeof command, "%s", name ? name : "");
    param_count = 0;
    return 1;
}

int IFOpSend(int wait)
{
    (void)wait;
    reply_count = 0;
    last_error = 0;
    snprintf(last_error_text, sizeof last_error_text, "Sin error");
    if (!port_open) { return last_ok = fail(1, "El puerto serie no está abierto"); }
    size_t i = 0;
    while (i < COMMAND_COUNT && strcmp(command, commands[i].name) != 0) { i++; }
    last_ok = (i < COMMAND_COUNT) ? commands[i].run() : fail(2, "Comando desconocido: %s", command);
    if (!last_ok) { reply_count = 0; }
    save_state();
    return last_ok;
}

int IFOpWaitingIs(void) { return 0; }

int IFOpAbort(void)
{
    command[0] = 0;
    param_count = 0;
    return 1;
}

int IFOpParamSet(const char *name, const char *value) { set(params, &param_count, name, value); return 1; }
const char *IFOpParamGet(const char *name) { return get(params, param_count, name); }

int IFOpParamIntSet(const char *name, int value)
{
    char text[32];
    snprintf(text, sizeof text, "%d", value);
    return IFOpParamSet(name, text);
}

int IFOpParamIntGet(const char *name) { return atoi(IFOpParamGet(name)); }

int IFOpParamFloatSet(const char *name, double value)
{
    char text[64];
    snprintf(text, sizeof text, "%.10g", value);
    return IFOpParamSet(name, text);
}

double IFOpParamFloatGet(const char *name) { return atof(IFOpParamGet(name)); }
int IFOpParamBoolSet(const char *name, int value) { return IFOpParamSet(name, value ? "S" : "N"); }
int IFOpParamBoolGet(const char *name) { return as_bool(IFOpParamGet(name)); }

int IFOpCmdOkIs(void) { return last_ok; }
int IFOpErrorGet(void) { return last_error; }
const char *IFOpErrorDescGet(void) { return last_error_text; }

int IFOpStateGet(const char *name)
{
    if (name && strcmp(name, states[0]) == 0) { return port_open; }
    if (name && strcmp(name, states[1]) == 0) { return doc_code != 0; }
    if (name && strcmp(name, states[2]) == 0) { return download_text != NULL; }
    return 0;
}

const char *IFOpRetGet(const char *name) { return get(reply, reply_count, name); }
int IFOpRetIntGet(const char *name) { return atoi(IFOpRetGet(name)); }
double IFOpRetFloatGet(const char *name) { return atof(IFOpRetGet(name)); }
int IFOpRetBoolGet(const char *name) { return as_bool(IFOpRetGet(name)); }

const char *IFOpListGet(int index) { return index >= 0 && (size_t)index < COMMAND_COUNT ? commands[index].name : ""; }
const char *IFOpParamListGet(int index) { return index >= 0 && index < param_count ? params[index].name : ""; }
const char *IFOpRetListGet(int index) { return index >= 0 && index < reply_count ? reply[index].name : ""; }
const char *IFOpStateListGet(int index) { return index >= 0 && index < 3 ? states[index] : ""; }
