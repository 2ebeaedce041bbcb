/*
 * SUSTITUTO de vmax3fpi.dll, la biblioteca nativa de la impresora fiscal que usa
 * VmaxComVe/VmaxComClass (DllImport "vmax3fpi.dll"). La impresora es un dispositivo que
 * estas maquinas no tienen: este archivo la modela en memoria, y cada respuesta se calcula con
 * lo que se le envio.
 *
 * - Puertos: en COM1 hay una impresora modelo VMAX-280 (recibe los datos del cliente dentro del
 *   comando de apertura, adaptador de red Wi-Fi) y en COM2 una VMAX-220F (no los recibe,
 *   adaptador Ethernet). Otro puerto no existe. Todo comando exige el puerto abierto.
 * - Cada envio deja la comunicacion ocupada (1) durante tres consultas de GetCommunicationState y
 *   luego libre (PORT_IDLE = 2); mientras esta ocupada no hay respuesta ni codigo de error.
 * - Documentos: factura (L&1), nota de credito (L&2) y documento no fiscal (S ... T). Los items,
 *   descuentos, recargos y pagos suman al subtotal que se informa; el cierre exige el pago total.
 * - Contadores de documentos, reporte Z (numero y memoria fiscal), lineas de encabezado y cola,
 *   fecha y hora, fuente y ancho de carro, y el adaptador de red (Vcom).
 * - Bajo Mono las cadenas ANSI llegan como UTF-8: AddMessageField las decodifica y guarda cada
 *   caracter con su byte de la pagina de codigos 1252, que es la que usa Strings.Chr.
 *
 * Codigos de error propios (todos <= 0xFFFF): ver ERR_* abajo.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#ifdef _WIN32
#define API __declspec(dllexport)
#else
#define API __attribute__((visibility("default")))
#endif

#define OK 0x0000u
#define ERR_PUERTO_CERRADO 0x0101u
#define ERR_PUERTO_INEXISTENTE 0x0102u
#define ERR_COMUNICACION_EN_CURSO 0x0103u
#define ERR_COMANDO_DESCONOCIDO 0x0201u
#define ERR_ESTADO_INVALIDO 0x0202u
#define ERR_SIN_CONEXION 0x0301u
#define ERR_RED_NO_ENCONTRADA 0x0302u
#define ERR_PARAMETRO_INVALIDO 0x1002u

#define PORT_CLOSED 0u
#define PORT_BUSY 1u
#define PORT_IDLE 2u

#define STX 0x02
#define ETX 0x03
#define ACK 0x06
#define NAK 0x15
#define FS 0x1C
#define ESC 0x1B

#define MAX_MSG 4096
#define MAX_RESP 4096
#define MAX_Z 64
#define NUM_LINEAS 8
#define NUM_TASAS 5 /* E, G, R, A, P */

static const char LETRAS_TASA[NUM_TASAS] = { 'E', 'G', 'R', 'A', 'P' };
static const int64_t ALICUOTAS[NUM_TASAS] = { 0, 1600, 800, 3100, 0 }; /* centesimas de % */
static const int64_t TASA_IGTF = 300;

enum { DOC_NINGUNO = 0, DOC_FACTURA = 1, DOC_NOTA_CREDITO = 2, DOC_NO_FISCAL = 3 };

/* Acumulados de un periodo entre reportes Z; el registro de memoria fiscal guarda una copia. */
typedef struct {
    uint32_t numZ;
    char fechaZ[13];
    int64_t ventas[NUM_TASAS], dev[NUM_TASAS], des[NUM_TASAS];
    int64_t ivaVentas[NUM_TASAS], ivaDev[NUM_TASAS], ivaDes[NUM_TASAS];
    uint32_t facturasDiarias, ncDiarias, nfDiarias, facturasAnuladas, ncAnuladas, rmfDiarios;
    uint32_t ultFactura, ultNc, ultNf, ultFacturaAnulada, ultNcAnulada, ultRmf;
    char fechaUltFactura[13], fechaUltNc[13], fechaUltNf[13], fechaUltRmf[13];
} Periodo;

typedef struct {
    int tipo;
    uint32_t numero;
    int64_t base[NUM_TASAS], des[NUM_TASAS];
    uint32_t items;
    int64_t pagado;
    int pagoIniciado;
} Documento;

typedef struct {
    const char *modelo, *serialFiscal, *serialImpresora, *serialKit, *serialMf, *serialMa;
    int anchoCarro, fuente;
    long desfaseReloj; /* segundos entre el reloj de la impresora y el de la maquina */
    char encabezado[NUM_LINEAS][81], cola[NUM_LINEAS][81];
    Documento doc;
    Periodo periodo;
    Periodo memoriaFiscal[MAX_Z];
    uint32_t numZ, reportesX;
    /* adaptador de red */
    char modeloVcom; /* '1' VCOM-IW (Wi-Fi), '3' VCOM-E (Ethernet) */
    uint32_t parcheFw;
    int conectado;
    char ssid[33], clave[65], url[257];
} Impresora;

typedef struct { const char *ssid; int senal; } Red;
static const Red REDES_VISIBLES[] = { { "Oficina", 97 }, { "Almacen", 52 }, { "Invitados", 31 } };

static Impresora impresoras[2];
static int inicializado = 0;
static Impresora *actual = NULL; /* la del puerto abierto */
static unsigned char mensaje[MAX_MSG];
static size_t largoMensaje = 0;
static unsigned char respuesta[MAX_RESP];
static size_t largoRespuesta = 0;
static int camposRespuesta = 0;
static unsigned char tramaRecibida[MAX_RESP + 4];
static size_t largoTrama = 0;
static uint32_t ultimoError = OK;
static int consultasOcupado = 0;

/* ---- Inicializacion ---- */

static void Inicializar(void) {
    if (inicializado) return;
    memset(impresoras, 0, sizeof(impresoras));
    impresoras[0].modelo = "VMAX-280";
    impresoras[0].serialFiscal = "ZPA1000001"; impresoras[0].serialImpresora = "PR10000001";
    impresoras[0].serialKit = "KT10000001"; impresoras[0].serialMf = "MF10000001"; impresoras[0].serialMa = "MA10000001";
    impresoras[0].anchoCarro = 48; impresoras[0].modeloVcom = '1';
    impresoras[1].modelo = "VMAX-220F";
    impresoras[1].serialFiscal = "ZPB2000002"; impresoras[1].serialImpresora = "PR20000002";
    impresoras[1].serialKit = "KT20000002"; impresoras[1].serialMf = "MF20000002"; impresoras[1].serialMa = "MA20000002";
    impresoras[1].anchoCarro = 40; impresoras[1].modeloVcom = '3';
    impresoras[1].conectado = 1; /* por cable */
    for (int i = 0; i < 2; i++) {
        impresoras[i].fuente = 1; impresoras[i].parcheFw = 1;
        strcpy(impresoras[i].url, "http://localhost:8080/api/documentos");
        snprintf(impresoras[i].encabezado[0], 81, "CONTRIBUYENTE DE PRUEBA %d", i + 1);
        strcpy(impresoras[i].encabezado[1], "RIF J-31234567-8");
        strcpy(impresoras[i].cola[0], "GRACIAS POR SU COMPRA");
    }
    inicializado = 1;
}


/* ---- Utilidades ---- */

/* Reverso de la pagina 1252 para los caracteres U+0080..U+009F que no son de Latin-1. */
static int ByteDe1252(uint32_t cp) {
    static const uint32_t especiales[32] = {
        0x20AC, 0, 0x201A, 0x0192, 0x201E, 0x2026, 0x2020, 0x2021, 0x02C6, 0x2030, 0x0160, 0x2039, 0x0152, 0, 0x017D, 0,
        0, 0x2018, 0x2019, 0x201C, 0x201D, 0x2022, 0x2013, 0x2014, 0x02DC, 0x2122, 0x0161, 0x203A, 0x0153, 0, 0x017E, 0x0178 };
    if (cp < 0x80 || (cp >= 0xA0 && cp <= 0xFF)) return (int)cp;
    for (int i = 0; i < 32; i++) if (especiales[i] == cp) return 0x80 + i;
    return '?';
}

/* Decodifica un caracter UTF-8; devuelve los bytes que ocupa (0 al final de la cadena). */
static int LeerUtf8(const unsigned char *s, uint32_t *cp) {
    if (s[0] == 0) return 0;
    if (s[0] < 0x80) { *cp = s[0]; return 1; }
    if ((s[0] & 0xE0) == 0xC0 && s[1]) { *cp = ((s[0] & 0x1Fu) << 6) | (s[1] & 0x3Fu); return 2; }
    if ((s[0] & 0xF0) == 0xE0 && s[1] && s[2]) { *cp = ((s[0] & 0x0Fu) << 12) | ((s[1] & 0x3Fu) << 6) | (s[2] & 0x3Fu); return 3; }
    if ((s[0] & 0xF8) == 0xF0 && s[1] && s[2] && s[3]) { *cp = '?'; return 4; }
    *cp = '?';
    return 1;
}

static time_t Ahora(void) { return time(NULL) + (actual ? actual->desfaseReloj : 0); }

static void FormatearFechaHora(time_t t, char *destino) { /* DDMMYYYYhhmm */
    struct tm tm;
    localtime_r(&t, &tm);
    strftime(destino, 13, "%d%m%Y%H%M", &tm);
}

static int SonDigitos(const unsigned char *s, size_t n) {
    if (n == 0) return 0;
    for (size_t i = 0; i < n; i++) if (s[i] < '0' || s[i] > '9') return 0;
    return 1;
}

static int64_t Numero(const unsigned char *s, size_t n) {
    int64_t valor = 0;
    for (size_t i = 0; i < n; i++) valor = valor * 10 + (s[i] - '0');
    return valor;
}

/* Valida una fecha DDMMYYYY (y hora hhmm si se da) y la devuelve como time_t. */
static int LeerFecha(const unsigned char *fecha, const unsigned char *hora, time_t *salida) {
    if (!SonDigitos(fecha, 8) || (hora && !SonDigitos(hora, 4))) return 0;
    struct tm tm;
    memset(&tm, 0, sizeof(tm));
    tm.tm_mday = (int)Numero(fecha, 2); tm.tm_mon = (int)Numero(fecha + 2, 2) - 1; tm.tm_year = (int)Numero(fecha + 4, 4) - 1900;
    if (hora) { tm.tm_hour = (int)Numero(hora, 2); tm.tm_min = (int)Numero(hora + 2, 2); }
    tm.tm_isdst = -1;
    int dia = tm.tm_mday, mes = tm.tm_mon, anio = tm.tm_year, hh = tm.tm_hour, mm = tm.tm_min;
    time_t t = mktime(&tm);
    if (t == (time_t)-1 || tm.tm_mday != dia || tm.tm_mon != mes || tm.tm_year != anio || tm.tm_hour != hh || tm.tm_min != mm) return 0;
    *salida = t;
    return 1;
}

static int IndiceTasa(unsigned char letra) {
    for (int i = 0; i < NUM_TASAS; i++) if (LETRAS_TASA[i] == letra) return i;
    return -1;
}

static int64_t Impuesto(int64_t base, int tasa) { return (base * ALICUOTAS[tasa] + 5000) / 10000; }

static int64_t TotalDocumento(const Documento *d) {
    int64_t total = 0;
    for (int i = 0; i < NUM_TASAS; i++) total += d->base[i] + Impuesto(d->base[i], i);
    return total;
}

/* La respuesta se arma como campos separados por FS. */
static void RespuestaNueva(void) { largoRespuesta = 0; camposRespuesta = 0; }

static void AgregarCampo(const char *texto) {
    if (camposRespuesta++ > 0 && largoRespuesta < MAX_RESP) respuesta[largoRespuesta++] = FS;
    size_t n = strlen(texto);
    if (largoRespuesta + n > MAX_RESP) n = MAX_RESP - largoRespuesta;
    memcpy(respuesta + largoRespuesta, texto, n);
    largoRespuesta += n;
}

static void AgregarCampoFmt(const char *formato, long long valor) {
    char texto[32];
    snprintf(texto, sizeof(texto), formato, valor);
    AgregarCampo(texto);
}

/* Divide los bytes del mensaje desde 'desde' por FS; el primer byte debe ser FS. */
static int CamposSeparados(size_t desde, char campos[][257], int maximo) {
    int cuenta = 0;
    size_t i = desde;
    while (i < largoMensaje && cuenta < maximo) {
        if (mensaje[i] != FS) return -1;
        i++;
        size_t n = 0;
        while (i < largoMensaje && mensaje[i] != FS) { if (n < 256) campos[cuenta][n++] = (char)mensaje[i]; i++; }
        campos[cuenta][n] = 0;
        cuenta++;
    }
    return i < largoMensaje ? -1 : cuenta;
}


/* ---- Documentos ---- */

static uint32_t AbrirDocumentoFiscal(void) {
    Impresora *p = actual;
    if (largoMensaje < 3 || mensaje[1] != '&' || (mensaje[2] != '1' && mensaje[2] != '2')) return ERR_PARAMETRO_INVALIDO;
    if (p->doc.tipo != DOC_NINGUNO) return ERR_ESTADO_INVALIDO;
    int tipo = mensaje[2] - '0';
    char campos[5][257];
    int cuenta = CamposSeparados(3, campos, 5);
    int datosEnTrama = strcmp(p->modelo, "VMAX-280") == 0;
    if (cuenta < 0 || (cuenta > 0 && !datosEnTrama)) return ERR_PARAMETRO_INVALIDO;
    if (cuenta > 0 && (cuenta != (tipo == DOC_NOTA_CREDITO ? 5 : 2) || !campos[0][0] || !campos[1][0])) return ERR_PARAMETRO_INVALIDO;
    memset(&p->doc, 0, sizeof(p->doc));
    p->doc.tipo = tipo;
    p->doc.numero = tipo == DOC_FACTURA ? ++p->periodo.ultFactura : ++p->periodo.ultNc;
    char texto[32];
    snprintf(texto, sizeof(texto), "%08u*%08u", p->doc.numero, tipo == DOC_FACTURA ? p->periodo.ultFacturaAnulada : p->periodo.ultNcAnulada);
    AgregarCampo(texto);
    return OK;
}

static int DocumentoFiscalAbierto(void) { return actual->doc.tipo == DOC_FACTURA || actual->doc.tipo == DOC_NOTA_CREDITO; }

/* N/H item, [/` descuento de item, R/I devolucion de item: tipo(1) descripcion(20) monto(10|12) tasa(1). */
static uint32_t RegistrarItem(int largoMonto, int signo, int esDescuento) {
    Documento *d = &actual->doc;
    if (!DocumentoFiscalAbierto() || d->pagoIniciado) return ERR_ESTADO_INVALIDO;
    if (largoMensaje != (size_t)(23 + largoMonto) || !SonDigitos(mensaje + 22, (size_t)largoMonto)) return ERR_PARAMETRO_INVALIDO;
    int tasa = IndiceTasa(mensaje[22 + largoMonto]);
    if (tasa < 0) return ERR_PARAMETRO_INVALIDO;
    int64_t monto = Numero(mensaje + 22, (size_t)largoMonto);
    if (signo < 0 && monto > d->base[tasa]) return ERR_PARAMETRO_INVALIDO;
    d->base[tasa] += signo * monto;
    if (esDescuento) d->des[tasa] += monto;
    if (signo > 0) d->items++;
    return OK;
}

/* \ descuento o ~ recargo sobre el subtotal: descripcion(20) y montos E G R A [P] de 12 digitos. */
static uint32_t AjusteSubtotal(int signo) {
    Documento *d = &actual->doc;
    if (!DocumentoFiscalAbierto() || d->pagoIniciado || d->items == 0) return ERR_ESTADO_INVALIDO;
    int tasas = largoMensaje == 69 ? 4 : largoMensaje == 81 ? 5 : 0;
    if (tasas == 0 || !SonDigitos(mensaje + 21, (size_t)(12 * tasas))) return ERR_PARAMETRO_INVALIDO;
    int64_t montos[NUM_TASAS] = { 0 };
    for (int i = 0; i < tasas; i++) {
        montos[i] = Numero(mensaje + 21 + 12 * i, 12);
        if (signo < 0 && montos[i] > d->base[i]) return ERR_PARAMETRO_INVALIDO;
    }
    for (int i = 0; i < tasas; i++) {
        d->base[i] += signo * montos[i];
        if (signo < 0) d->des[i] += montos[i];
    }
    return OK;
}

/* O1 subtotal; OT + monto(14): subtotal con el IGTF de ese pago; 0xC4 T + monto(12|14): detalle. */
static uint32_t Subtotal(void) {
    Documento *d = &actual->doc;
    if (!DocumentoFiscalAbierto()) return ERR_ESTADO_INVALIDO;
    int64_t total = TotalDocumento(d);
    if (mensaje[0] == 'O' && mensaje[1] == '1' && largoMensaje == 2) {
        AgregarCampoFmt("%lld", total);
        return OK;
    }
    size_t largoMonto = largoMensaje - 2;
    if ((mensaje[0] == 'O' && largoMonto != 14) || (mensaje[0] != 'O' && largoMonto != 12 && largoMonto != 14) || !SonDigitos(mensaje + 2, largoMonto))
        return ERR_PARAMETRO_INVALIDO;
    int64_t igtf = (Numero(mensaje + 2, largoMonto) * TASA_IGTF + 5000) / 10000;
    if (mensaje[0] == 'O') {
        AgregarCampoFmt("%lld", total + igtf);
        return OK;
    }
    AgregarCampoFmt("%lld", total);
    AgregarCampoFmt("%lld", d->base[0]);
    for (int i = 1; i <= 3; i++) { AgregarCampoFmt("%lld", d->base[i]); AgregarCampoFmt("%lld", Impuesto(d->base[i], i)); }
    AgregarCampoFmt("%lld", d->base[4]);
    AgregarCampoFmt("%lld", d->items);
    AgregarCampoFmt("%lld", igtf);
    return OK;
}

/* P/a pago: tipo(1) descripcion(20) monto(12|14). Responde lo que falta y el vuelto. */
static uint32_t Pago(int largoMonto) {
    Documento *d = &actual->doc;
    if (!DocumentoFiscalAbierto() || d->items == 0) return ERR_ESTADO_INVALIDO;
    int64_t total = TotalDocumento(d);
    if (d->pagoIniciado && d->pagado >= total) return ERR_ESTADO_INVALIDO;
    if (largoMensaje != (size_t)(22 + largoMonto) || mensaje[1] < '0' || mensaje[1] > '9' || !SonDigitos(mensaje + 22, (size_t)largoMonto))
        return ERR_PARAMETRO_INVALIDO;
    d->pagado += Numero(mensaje + 22, (size_t)largoMonto);
    d->pagoIniciado = 1;
    AgregarCampoFmt("%lld", d->pagado >= total ? 0 : total - d->pagado);
    AgregarCampoFmt("%lld", d->pagado > total ? d->pagado - total : 0);
    return OK;
}

/* M cierra el documento fiscal pagado; con Cerrar2 lleva cuatro lineas de cola separadas por FS. */
static uint32_t CerrarDocumentoFiscal(void) {
    Impresora *p = actual;
    Documento *d = &p->doc;
    Periodo *per = &p->periodo;
    if (!DocumentoFiscalAbierto() || d->items == 0 || d->pagado < TotalDocumento(d)) return ERR_ESTADO_INVALIDO;
    char campos[4][257];
    int cuenta = CamposSeparados(1, campos, 4);
    if (cuenta != 0 && cuenta != 4) return ERR_PARAMETRO_INVALIDO;
    for (int i = 0; i < cuenta; i++) if ((int)strlen(campos[i]) > p->anchoCarro) return ERR_PARAMETRO_INVALIDO;
    char fecha[13];
    FormatearFechaHora(Ahora(), fecha);
    for (int i = 0; i < NUM_TASAS; i++) {
        if (d->tipo == DOC_FACTURA) { per->ventas[i] += d->base[i]; per->ivaVentas[i] += Impuesto(d->base[i], i); }
        else { per->dev[i] += d->base[i]; per->ivaDev[i] += Impuesto(d->base[i], i); }
        per->des[i] += d->des[i];
        per->ivaDes[i] += Impuesto(d->des[i], i);
    }
    if (d->tipo == DOC_FACTURA) { per->facturasDiarias++; strcpy(per->fechaUltFactura, fecha); }
    else { per->ncDiarias++; strcpy(per->fechaUltNc, fecha); }
    memset(d, 0, sizeof(*d));
    return OK;
}

static void AnularDocumentoFiscal(void) {
    Periodo *per = &actual->periodo;
    if (actual->doc.tipo == DOC_FACTURA) { per->facturasAnuladas++; per->ultFacturaAnulada = actual->doc.numero; }
    else { per->ncAnuladas++; per->ultNcAnulada = actual->doc.numero; }
    memset(&actual->doc, 0, sizeof(actual->doc));
}

/* V: linea de texto dentro de un documento, con ESC y atributo para estilos o codigo de barras.
   Sin documento abierto, V seguido de una opcion 0/1 abre la gaveta. */
static uint32_t Texto(void) {
    Documento *d = &actual->doc;
    if (d->tipo == DOC_NINGUNO) {
        return largoMensaje == 2 && (mensaje[1] == '0' || mensaje[1] == '1') ? OK : ERR_ESTADO_INVALIDO;
    }
    if (largoMensaje >= 2 && mensaje[1] == ESC) {
        if (largoMensaje < 3) return ERR_PARAMETRO_INVALIDO;
        unsigned char atributo = mensaje[2];
        if (atributo == 128) {
            /* tipo, opcion de impresion ('0'/'1'), ancho + 1, alto, '0' y luego los datos */
            if (largoMensaje < 9 || (mensaje[4] != '0' && mensaje[4] != '1') || mensaje[5] < 2 || mensaje[6] == 0 || mensaje[7] != '0')
                return ERR_PARAMETRO_INVALIDO;
            return OK;
        }
        if ((atributo & ~0x7Cu) != 0 || atributo == 0) return ERR_PARAMETRO_INVALIDO;
    }
    return OK;
}


/* ---- Reportes ---- */

static void CerrarPeriodoZ(void) {
    Impresora *p = actual;
    if (p->numZ >= MAX_Z) memmove(p->memoriaFiscal, p->memoriaFiscal + 1, sizeof(Periodo) * (MAX_Z - 1));
    Periodo *registro = &p->memoriaFiscal[p->numZ < MAX_Z ? p->numZ : MAX_Z - 1];
    *registro = p->periodo;
    registro->numZ = ++p->numZ;
    FormatearFechaHora(Ahora(), registro->fechaZ);
    Periodo siguiente;
    memset(&siguiente, 0, sizeof(siguiente));
    siguiente.ultFactura = p->periodo.ultFactura; siguiente.ultNc = p->periodo.ultNc; siguiente.ultNf = p->periodo.ultNf;
    siguiente.ultFacturaAnulada = p->periodo.ultFacturaAnulada; siguiente.ultNcAnulada = p->periodo.ultNcAnulada;
    siguiente.ultRmf = p->periodo.ultRmf;
    strcpy(siguiente.fechaUltFactura, p->periodo.fechaUltFactura);
    strcpy(siguiente.fechaUltNc, p->periodo.fechaUltNc);
    strcpy(siguiente.fechaUltNf, p->periodo.fechaUltNf);
    strcpy(siguiente.fechaUltRmf, p->periodo.fechaUltRmf);
    p->periodo = siguiente;
}

static const Periodo *BuscarZ(const unsigned char *numero, size_t largo) {
    if (largo == 0) return actual->numZ ? &actual->memoriaFiscal[(actual->numZ < MAX_Z ? actual->numZ : MAX_Z) - 1] : NULL;
    if (!SonDigitos(numero, largo)) return NULL;
    int64_t z = Numero(numero, largo);
    for (uint32_t i = 0; i < MAX_Z && i < actual->numZ; i++) if (actual->memoriaFiscal[i].numZ == z) return &actual->memoriaFiscal[i];
    return NULL;
}

static const char *Fecha(const char *fecha) { return fecha[0] ? fecha : "000000000000"; }

/* Y1 / Y4: ultima Z o la Z pedida, en el formato mixto de la memoria fiscal. */
static void RespuestaMf(const Periodo *z) {
    char texto[1024], fechaActual[13];
    size_t n = 0;
    FormatearFechaHora(Ahora(), fechaActual);
    n += (size_t)snprintf(texto + n, sizeof(texto) - n, "%u*%s", z->numZ, z->fechaZ);
    for (int i = 0; i < 4; i++) n += (size_t)snprintf(texto + n, sizeof(texto) - n, "%lld*", (long long)z->ventas[i]);
    for (int i = 0; i < 4; i++) n += (size_t)snprintf(texto + n, sizeof(texto) - n, "%lld*", (long long)z->dev[i]);
    for (int i = 0; i < 4; i++) n += (size_t)snprintf(texto + n, sizeof(texto) - n, "%lld*", (long long)z->des[i]);
    for (int i = 1; i <= 3; i++) n += (size_t)snprintf(texto + n, sizeof(texto) - n, "%lld*", (long long)ALICUOTAS[i]);
    n += (size_t)snprintf(texto + n, sizeof(texto) - n, "%u*%s%u*%u*2Bs.%s%s", z->facturasDiarias + z->ncDiarias, Fecha(z->fechaUltFactura),
                          z->facturasDiarias, z->ncDiarias, actual->serialFiscal, fechaActual);
    /* IGTF: percibido en facturas y notas, pagos en divisas y su cantidad, tasa, bases e impuestos */
    snprintf(texto + n, sizeof(texto) - n, "0*0*0*0*%lld*0*0*0*0", (long long)TASA_IGTF);
    AgregarCampo(texto);
}

/* Y6 / Y8: la misma Z con bases e impuestos, en 53 valores separados por '*'. */
static void RespuestaMf2(const Periodo *z) {
    char texto[2048], fechaActual[13];
    size_t n = 0;
    FormatearFechaHora(Ahora(), fechaActual);
    n += (size_t)snprintf(texto + n, sizeof(texto) - n, "%u*%s", z->numZ, z->fechaZ);
    const int64_t *bases[3] = { z->ventas, z->dev, z->des }, *ivas[3] = { z->ivaVentas, z->ivaDev, z->ivaDes };
    for (int grupo = 0; grupo < 3; grupo++) {
        for (int i = 0; i < 4; i++) n += (size_t)snprintf(texto + n, sizeof(texto) - n, "*%lld", (long long)bases[grupo][i]);
        for (int i = 1; i <= 3; i++) n += (size_t)snprintf(texto + n, sizeof(texto) - n, "*%lld", (long long)ivas[grupo][i]);
    }
    for (int i = 1; i <= 3; i++) n += (size_t)snprintf(texto + n, sizeof(texto) - n, "*%lld", (long long)ALICUOTAS[i]);
    n += (size_t)snprintf(texto + n, sizeof(texto) - n, "*%u*%s*%u*%u*%u*%s*%u*%u*%u*%u*%s*%u*%u*%u*%u*%s*%s*%s",
                          z->ultFactura, Fecha(z->fechaUltFactura), z->facturasDiarias, z->nfDiarias, z->ultNf, Fecha(z->fechaUltNf),
                          z->facturasAnuladas, z->ultFacturaAnulada, z->ncDiarias, z->ultNc, Fecha(z->fechaUltNc), z->ncAnuladas,
                          z->ultNcAnulada, z->rmfDiarios, z->ultRmf, Fecha(z->fechaUltRmf), actual->serialFiscal, fechaActual);
    /* percibido en facturas y notas, pagos en divisas, estado de envio, tasa IGTF, bases e impuestos IGTF */
    snprintf(texto + n, sizeof(texto) - n, "*0*0*0*0*%lld*0*0*0*0", (long long)TASA_IGTF);
    AgregarCampo(texto);
}

static uint32_t ReporteMemoriaFiscal(void) {
    Impresora *p = actual;
    if (largoMensaje != 18 || !SonDigitos(mensaje + 2, 16)) return ERR_PARAMETRO_INVALIDO;
    if (mensaje[1] == '0') {
        int64_t inicio = Numero(mensaje + 2, 8), fin = Numero(mensaje + 10, 8);
        if (inicio < 1 || inicio > fin || fin > p->numZ) return ERR_PARAMETRO_INVALIDO;
    } else {
        time_t inicio, fin;
        if (!LeerFecha(mensaje + 2, NULL, &inicio) || !LeerFecha(mensaje + 10, NULL, &fin) || inicio > fin) return ERR_PARAMETRO_INVALIDO;
    }
    p->periodo.rmfDiarios++;
    p->periodo.ultRmf++;
    FormatearFechaHora(Ahora(), p->periodo.fechaUltRmf);
    return OK;
}

static uint32_t Informacion(void) {
    Impresora *p = actual;
    if (largoMensaje != 2) return ERR_PARAMETRO_INVALIDO;
    char texto[512], fecha[13];
    FormatearFechaHora(Ahora(), fecha);
    switch (mensaje[1]) {
    case '0':
        snprintf(texto, sizeof(texto), "%-10s%-15s%lld*%lld*%lld*2%-10s%-3s1%s%.8s%.4s*%04lld", "SENIAT", "J-31234567-8",
                 (long long)ALICUOTAS[1], (long long)ALICUOTAS[2], (long long)ALICUOTAS[3], "BOLIVARES", "Bs.", p->serialFiscal,
                 fecha, fecha + 8, (long long)TASA_IGTF);
        break;
    case '3':
        snprintf(texto, sizeof(texto), "%u*%u*%u*%u", p->periodo.ultFactura, p->periodo.ultFacturaAnulada, p->periodo.ultNc, p->periodo.ultNcAnulada);
        break;
    default:
        return ERR_COMANDO_DESCONOCIDO;
    }
    AgregarCampo(texto);
    return OK;
}


/* ---- Configuracion y adaptador de red ---- */

static uint32_t ConfigurarLinea(void) {
    Impresora *p = actual;
    if (p->doc.tipo != DOC_NINGUNO) return ERR_ESTADO_INVALIDO;
    if (largoMensaje < 4 || mensaje[1] < '1' || mensaje[1] > '0' + NUM_LINEAS || (mensaje[2] != '0' && mensaje[2] != '1')) return ERR_PARAMETRO_INVALIDO;
    size_t largo = largoMensaje - 3;
    if ((int)largo > p->anchoCarro) return ERR_PARAMETRO_INVALIDO;
    char *linea = mensaje[2] == '1' ? p->encabezado[mensaje[1] - '1'] : p->cola[mensaje[1] - '1'];
    memcpy(linea, mensaje + 3, largo);
    linea[largo] = 0;
    if (strncmp(linea, ";;;", 3) == 0 && strspn(linea + 3, " ") == largo - 3) linea[0] = 0; /* borrar la linea */
    return OK;
}

static uint32_t ObtenerLinea(void) {
    if (largoMensaje < 3 || !SonDigitos(mensaje + 1, largoMensaje - 2)) return ERR_PARAMETRO_INVALIDO;
    int64_t numero = Numero(mensaje + 1, largoMensaje - 2);
    unsigned char tipo = mensaje[largoMensaje - 1];
    if (numero < 1 || numero > NUM_LINEAS || (tipo != '0' && tipo != '1')) return ERR_PARAMETRO_INVALIDO;
    AgregarCampo(tipo == '1' ? actual->encabezado[numero - 1] : actual->cola[numero - 1]);
    return OK;
}

/* : fuente(1 digito) ancho de carro(0 = igual, 32..80) tamano de papel(1 digito) */
static uint32_t ConfigurarFuente(void) {
    if (actual->doc.tipo != DOC_NINGUNO) return ERR_ESTADO_INVALIDO;
    if (largoMensaje < 4 || largoMensaje > 5 || !SonDigitos(mensaje + 1, largoMensaje - 1)) return ERR_PARAMETRO_INVALIDO;
    int64_t ancho = Numero(mensaje + 2, largoMensaje - 3);
    if (ancho != 0 && (ancho < 32 || ancho > 80)) return ERR_PARAMETRO_INVALIDO;
    actual->fuente = mensaje[1] - '0';
    if (ancho) actual->anchoCarro = (int)ancho;
    return OK;
}

static uint32_t ConfigurarFechaHora(void) {
    if (actual->doc.tipo != DOC_NINGUNO) return ERR_ESTADO_INVALIDO;
    time_t t;
    if (largoMensaje != 13 || !LeerFecha(mensaje + 1, mensaje + 9, &t)) return ERR_PARAMETRO_INVALIDO;
    actual->desfaseReloj = (long)(t - time(NULL));
    return OK;
}

static int EsWifi(void) { return actual->modeloVcom == '1'; }

static int SenalDe(const char *ssid) {
    for (size_t i = 0; i < sizeof(REDES_VISIBLES) / sizeof(REDES_VISIBLES[0]); i++)
        if (strcmp(REDES_VISIBLES[i].ssid, ssid) == 0) return REDES_VISIBLES[i].senal;
    return -1;
}

static uint32_t AdaptadorRed(void) {
    Impresora *p = actual;
    char campos[3][257], texto[600];
    int cuenta = CamposSeparados(1, campos, 3);
    switch (mensaje[0]) {
    case 0xB0: /* modelo, version, terminal, MAC y parche */
        snprintf(texto, sizeof(texto), "%c", p->modeloVcom);
        AgregarCampo(texto);
        AgregarCampo("v1.2");
        AgregarCampo(p == &impresoras[0] ? "T0000001" : "T0000002");
        AgregarCampo(p == &impresoras[0] ? "02:00:00:00:00:01" : "02:00:00:00:00:02");
        AgregarCampoFmt("%lld", p->parcheFw);
        return OK;
    case 0xB1: /* IP, red y senal */
        if (!p->conectado) return ERR_SIN_CONEXION;
        AgregarCampo(p == &impresoras[0] ? "169.254.0.15" : "169.254.0.16");
        AgregarCampo(EsWifi() ? p->ssid : "");
        if (EsWifi()) AgregarCampoFmt("%lld", SenalDe(p->ssid));
        return OK;
    case 0xB3:
        if (EsWifi()) { AgregarCampo(p->url); return OK; }
        {   /* anfitrion, ruta y puerto por separado */
            const char *resto = p->url + 7, *ruta = strchr(resto, '/'), *dosPuntos = strchr(resto, ':');
            if (!ruta) ruta = resto + strlen(resto);
            if (dosPuntos && dosPuntos > ruta) dosPuntos = NULL;
            snprintf(texto, sizeof(texto), "http://%.*s", (int)((dosPuntos ? dosPuntos : ruta) - resto), resto);
            AgregarCampo(texto);
            AgregarCampo(ruta);
            snprintf(texto, sizeof(texto), "%.*s", dosPuntos ? (int)(ruta - dosPuntos - 1) : 0, dosPuntos ? dosPuntos + 1 : "");
            AgregarCampo(texto);
        }
        return OK;
    case 0xB4:
        return p->conectado ? OK : ERR_SIN_CONEXION;
    case 0xB5: /* FS red FS clave */
        if (!EsWifi()) return ERR_COMANDO_DESCONOCIDO;
        if (cuenta != 2 || !campos[0][0] || strlen(campos[1]) < 8) return ERR_PARAMETRO_INVALIDO;
        if (SenalDe(campos[0]) < 0) { p->conectado = 0; return ERR_RED_NO_ENCONTRADA; }
        strcpy(p->ssid, campos[0]);
        p->conectado = 1;
        return OK;
    case 0xB7: /* FS url (Wi-Fi) o FS anfitrion FS ruta FS puerto */
        if (EsWifi()) {
            if (cuenta != 1 || (strncmp(campos[0], "http://", 7) != 0 && strncmp(campos[0], "https://", 8) != 0)) return ERR_PARAMETRO_INVALIDO;
            strcpy(p->url, campos[0]);
            return OK;
        }
        if (cuenta != 3 || strncmp(campos[0], "http://", 7) != 0 || campos[0][7] == 0 || campos[1][0] != '/' ||
            (campos[2][0] && !SonDigitos((const unsigned char *)campos[2], strlen(campos[2]))))
            return ERR_PARAMETRO_INVALIDO;
        snprintf(p->url, sizeof(p->url), "%s%s%s%s", campos[0], campos[2][0] ? ":" : "", campos[2], campos[1]);
        return OK;
    case 0xB8: /* FS clave */
        if (cuenta != 1 || !campos[0][0] || strlen(campos[0]) > 64) return ERR_PARAMETRO_INVALIDO;
        strcpy(p->clave, campos[0]);
        return OK;
    case 0xBE: /* FS nombre del firmware */
        if (cuenta != 1 || !campos[0][0]) return ERR_PARAMETRO_INVALIDO;
        p->parcheFw++;
        return OK;
    case 0xBF: /* lista de redes al alcance: nombre,senal; ... */
        if (!EsWifi()) return ERR_COMANDO_DESCONOCIDO;
        texto[0] = 0;
        for (size_t i = 0; i < sizeof(REDES_VISIBLES) / sizeof(REDES_VISIBLES[0]); i++)
            snprintf(texto + strlen(texto), sizeof(texto) - strlen(texto), "%s,%d;", REDES_VISIBLES[i].ssid, REDES_VISIBLES[i].senal);
        AgregarCampo(texto);
        return OK;
    }
    return ERR_COMANDO_DESCONOCIDO;
}


/* ---- Consultas ---- */

static uint32_t Estado(void) {
    Impresora *p = actual;
    unsigned char estado[8];
    int pago = DocumentoFiscalAbierto() && p->doc.pagoIniciado;
    estado[0] = (unsigned char)(0x40 | (p->doc.tipo == DOC_FACTURA) | (p->doc.tipo == DOC_NOTA_CREDITO) << 1 | (p->doc.tipo == DOC_NO_FISCAL) << 2 | pago << 3);
    estado[1] = (unsigned char)(0x40 | (ultimoError != OK));
    estado[2] = 0x40;
    estado[3] = 0x40;
    estado[4] = (unsigned char)(0x40 | p->conectado);
    estado[5] = (unsigned char)(0x40 | (p->periodo.facturasDiarias + p->periodo.ncDiarias > 0));
    estado[6] = (unsigned char)('0' + (pago ? 4 : p->doc.tipo));
    estado[7] = 0;
    for (int i = 0; i < 7; i++) estado[7] ^= estado[i];
    memcpy(respuesta, estado, 8);
    largoRespuesta = 8;
    camposRespuesta = 1;
    return OK;
}

static uint32_t Caracteristicas(void) {
    Impresora *p = actual;
    AgregarCampo("VE");
    AgregarCampo("2");
    AgregarCampo("14");
    AgregarCampo("VMAX");
    AgregarCampo(p->modelo);
    AgregarCampoFmt("%lld", p->anchoCarro);
    AgregarCampo("2048");
    AgregarCampo("8192");
    AgregarCampoFmt("%lld", 2048 - p->numZ);
    AgregarCampoFmt("%lld", 8192 - (long long)(p->periodo.ultFactura + p->periodo.ultNc + p->periodo.ultNf));
    return OK;
}

static uint32_t Procesar(void) {
    Impresora *p = actual;
    char texto[128];
    switch (mensaje[0]) {
    case '_': return largoMensaje == 1 ? Estado() : ERR_PARAMETRO_INVALIDO;
    case 'e': {
        static const char *estados[] = { "LISTO", "FACTURA", "NOTACRED", "NOFISCAL" };
        AgregarCampo(DocumentoFiscalAbierto() && p->doc.pagoIniciado ? "PAGO" : estados[p->doc.tipo]);
        return OK;
    }
    case 'c': AgregarCampo("2.14"); return OK;
    case '!': return Caracteristicas();
    case '"':
        AgregarCampo(p->serialFiscal); AgregarCampo(p->serialImpresora); AgregarCampo(p->serialKit);
        AgregarCampo(p->serialMf); AgregarCampo(p->serialMa);
        return OK;
    case 'f': FormatearFechaHora(Ahora(), texto); AgregarCampo(texto); return OK;
    case 'J': AgregarCampoFmt("%lld", p->anchoCarro); return OK;
    case '&':
        AgregarCampo("CONTRIBUYENTE DE PRUEBA C.A."); AgregarCampo("AV. PRINCIPAL, CARACAS"); AgregarCampo("J-31234567-8");
        for (int i = 1; i <= 3; i++) AgregarCampoFmt("%lld", ALICUOTAS[i]);
        return OK;
    case '(': return ObtenerLinea();
    case 'F': return ConfigurarLinea();
    case 'g':
        snprintf(texto, sizeof(texto), "%-10s%-16s%04d%03d%s", p->serialFiscal, "J-31234567-8", p == &impresoras[0] ? 1 : 2, 87, "8GB");
        AgregarCampo(texto);
        return OK;
    case 'L': return AbrirDocumentoFiscal();
    case 'N': return RegistrarItem(10, 1, 0);
    case 'H': return RegistrarItem(12, 1, 0);
    case '[': return RegistrarItem(10, -1, 1);
    case '`': return RegistrarItem(12, -1, 1);
    case 'R': return RegistrarItem(10, -1, 0);
    case 'I': return RegistrarItem(12, -1, 0);
    case 'O': case 0xC4:
        if (largoMensaje < 2 || (mensaje[0] == 'O' && mensaje[1] != '1' && mensaje[1] != 'T') || (mensaje[0] == 0xC4 && mensaje[1] != 'T'))
            return ERR_PARAMETRO_INVALIDO;
        return Subtotal();
    case '\\': return AjusteSubtotal(-1);
    case '~': return AjusteSubtotal(1);
    case 'P': return Pago(12);
    case 'a': return Pago(14);
    case 'M': return CerrarDocumentoFiscal();
    case 'Q':
        if (largoMensaje != 1) return ERR_PARAMETRO_INVALIDO;
        if (!DocumentoFiscalAbierto()) return ERR_ESTADO_INVALIDO;
        AnularDocumentoFiscal();
        return OK;
    case 'h': {
        if (p->doc.tipo != DOC_NINGUNO) return ERR_ESTADO_INVALIDO;
        if (largoMensaje != 11 || mensaje[2] != '0' || !SonDigitos(mensaje + 3, 8)) return ERR_PARAMETRO_INVALIDO;
        uint32_t ultimo = mensaje[1] == '1' ? p->periodo.ultFactura : mensaje[1] == '2' ? p->periodo.ultNc : mensaje[1] == '3' ? p->periodo.ultNf : 0;
        int64_t numero = Numero(mensaje + 3, 8);
        return numero >= 1 && numero <= ultimo ? OK : ERR_PARAMETRO_INVALIDO;
    }
    case 'S':
        if (p->doc.tipo != DOC_NINGUNO) return ERR_ESTADO_INVALIDO;
        memset(&p->doc, 0, sizeof(p->doc));
        p->doc.tipo = DOC_NO_FISCAL;
        p->doc.numero = ++p->periodo.ultNf;
        return OK;
    case 'T':
        if (p->doc.tipo != DOC_NO_FISCAL) return ERR_ESTADO_INVALIDO;
        p->periodo.nfDiarias++;
        FormatearFechaHora(Ahora(), p->periodo.fechaUltNf);
        memset(&p->doc, 0, sizeof(p->doc));
        return OK;
    case 'V': return Texto();
    case ']': return largoMensaje == 2 && (mensaje[1] == '1' || mensaje[1] == '2') ? OK : ERR_PARAMETRO_INVALIDO;
    case 'b':
        if (DocumentoFiscalAbierto()) AnularDocumentoFiscal();
        memset(&p->doc, 0, sizeof(p->doc));
        return OK;
    case 'U': return OK;
    case 'C': return ConfigurarFechaHora();
    case ':': return ConfigurarFuente();
    case 'X':
        if (p->doc.tipo != DOC_NINGUNO) return ERR_ESTADO_INVALIDO;
        p->reportesX++;
        return OK;
    case 'Z':
        if (p->doc.tipo != DOC_NINGUNO) return ERR_ESTADO_INVALIDO;
        CerrarPeriodoZ();
        return OK;
    case 'W':
        if (p->doc.tipo != DOC_NINGUNO) return ERR_ESTADO_INVALIDO;
        if (largoMensaje < 2 || (mensaje[1] != '0' && mensaje[1] != '1')) return ERR_PARAMETRO_INVALIDO;
        return ReporteMemoriaFiscal();
    case 'Y': {
        if (largoMensaje < 2) return ERR_PARAMETRO_INVALIDO;
        if (mensaje[1] == '0' || mensaje[1] == '3') return Informacion();
        if (mensaje[1] != '1' && mensaje[1] != '4' && mensaje[1] != '6' && mensaje[1] != '8') return ERR_COMANDO_DESCONOCIDO;
        int conNumero = mensaje[1] == '4' || mensaje[1] == '8';
        if ((conNumero && largoMensaje != 6) || (!conNumero && largoMensaje != 2)) return ERR_PARAMETRO_INVALIDO;
        const Periodo *z = BuscarZ(mensaje + 2, largoMensaje - 2);
        if (!z) {
            if (conNumero) return ERR_PARAMETRO_INVALIDO;
            AgregarCampo(""); /* todavia no hay ninguna Z */
            return OK;
        }
        if (mensaje[1] == '1' || mensaje[1] == '4') RespuestaMf(z); else RespuestaMf2(z);
        return OK;
    }
    }
    if (mensaje[0] >= 0xB0 && mensaje[0] <= 0xBF) return AdaptadorRed();
    return ERR_COMANDO_DESCONOCIDO;
}


/* ---- API ---- */

/* Escribe la version al comienzo del bufer que le dan (espacios), sin terminarla en NUL. */
API void GetApiVersion(char *szVersion) {
    static const char version[] = "vmax3fpi (sustituto) 1.0";
    if (szVersion && strlen(szVersion) >= sizeof(version) - 1) memcpy(szVersion, version, sizeof(version) - 1);
}

API uint32_t OpenSerialPort(uint16_t wSerialPort, uint32_t dwBaudRate) {
    Inicializar();
    if (wSerialPort < 1 || wSerialPort > 2 || dwBaudRate == 0) return ERR_PUERTO_INEXISTENTE;
    actual = &impresoras[wSerialPort - 1];
    consultasOcupado = 0;
    ultimoError = OK;
    largoRespuesta = 0;
    return OK;
}

API uint32_t CloseSerialPort(void) {
    if (!actual) return ERR_PUERTO_CERRADO;
    actual = NULL;
    consultasOcupado = 0;
    return OK;
}

API void NewMessage(void) { largoMensaje = 0; }

/* Mono devuelve una cadena VBByRefStr decodificando como UTF-8 tantos bytes como caracteres tenia;
   un caracter de varios bytes cortado ahi hace fallar la llamada. Ya leida la cadena, se deja en
   sus primeros bytes una copia ASCII de un byte por caracter ('?' en lugar de los demas). */
static void DejarLegibleParaMono(char *texto) {
    unsigned char *s = (unsigned char *)texto;
    size_t caracteres = 0;
    uint32_t cp;
    int n;
    while ((n = LeerUtf8(s, &cp)) > 0) { texto[caracteres++] = cp < 0x80 ? (char)cp : '?'; s += n; }
    if ((char *)s != texto + caracteres) texto[caracteres] = 0;
}

API uint32_t AddMessageField(char *szField, uint32_t lFieldLength) {
    if (!szField) return ERR_PARAMETRO_INVALIDO;
    const unsigned char *s = (const unsigned char *)szField;
    for (uint32_t i = 0; i < lFieldLength; i++) {
        uint32_t cp;
        int n = LeerUtf8(s, &cp);
        if (n == 0) break;
        if (largoMensaje >= MAX_MSG) return ERR_PARAMETRO_INVALIDO;
        mensaje[largoMensaje++] = (unsigned char)ByteDe1252(cp);
        s += n;
    }
    DejarLegibleParaMono(szField);
    return OK;
}

API uint32_t AddFieldSeparator(void) {
    if (largoMensaje >= MAX_MSG) return ERR_PARAMETRO_INVALIDO;
    mensaje[largoMensaje++] = FS;
    return OK;
}

API uint32_t SendSerialMessage(int32_t timeout) {
    (void)timeout;
    if (!actual) return ERR_PUERTO_CERRADO;
    if (consultasOcupado > 0) return ERR_COMUNICACION_EN_CURSO;
    if (largoMensaje == 0) return ERR_PARAMETRO_INVALIDO;
    RespuestaNueva();
    ultimoError = Procesar();
    if (ultimoError != OK) RespuestaNueva();
    largoTrama = 0;
    tramaRecibida[largoTrama++] = ultimoError == OK ? ACK : NAK;
    tramaRecibida[largoTrama++] = STX;
    memcpy(tramaRecibida + largoTrama, respuesta, largoRespuesta);
    largoTrama += largoRespuesta;
    tramaRecibida[largoTrama++] = ETX;
    consultasOcupado = 3;
    return OK;
}

API uint32_t GetCommunicationState(void) {
    if (!actual) return PORT_CLOSED;
    if (consultasOcupado > 0) { consultasOcupado--; return PORT_BUSY; }
    return PORT_IDLE;
}

API uint32_t GetLastCommError(void) {
    if (!actual) return ERR_PUERTO_CERRADO;
    return consultasOcupado > 0 ? ERR_COMUNICACION_EN_CURSO : ultimoError;
}

API uint32_t GetResponseField(unsigned char *szField, uint32_t *lFieldLength, uint32_t lAnswerField) {
    if (!szField || !lFieldLength) return ERR_PARAMETRO_INVALIDO;
    *lFieldLength = 0;
    szField[0] = 0;
    if (!actual) return ERR_PUERTO_CERRADO;
    if (consultasOcupado > 0) return ERR_COMUNICACION_EN_CURSO;
    if (lAnswerField == 0 || lAnswerField > (uint32_t)camposRespuesta) return ERR_PARAMETRO_INVALIDO;
    size_t inicio = 0;
    for (uint32_t campo = 1; campo < lAnswerField; campo++) {
        while (respuesta[inicio] != FS) inicio++;
        inicio++;
    }
    size_t fin = inicio;
    while (fin < largoRespuesta && respuesta[fin] != FS) fin++;
    memcpy(szField, respuesta + inicio, fin - inicio);
    szField[fin - inicio] = 0;
    *lFieldLength = (uint32_t)(fin - inicio);
    return OK;
}

API uint32_t GetResponseBytes(unsigned char *szField, uint32_t lIndex, uint32_t lLength) {
    if (!szField || lIndex == 0) return ERR_PARAMETRO_INVALIDO;
    if (!actual) return ERR_PUERTO_CERRADO;
    if (consultasOcupado > 0) return ERR_COMUNICACION_EN_CURSO;
    uint32_t copiados = 0;
    for (uint32_t i = lIndex - 1; i < largoRespuesta && copiados < lLength; i++) szField[copiados++] = respuesta[i];
    memset(szField + copiados, 0, lLength - copiados);
    return copiados == lLength ? OK : ERR_PARAMETRO_INVALIDO;
}

API uint32_t GetReceivedFrame(unsigned char *szFrame, uint32_t *lFrameLength) {
    if (!szFrame || !lFrameLength) return ERR_PARAMETRO_INVALIDO;
    if (consultasOcupado > 0) { *lFrameLength = 0; return ERR_COMUNICACION_EN_CURSO; }
    memcpy(szFrame, tramaRecibida, largoTrama);
    szFrame[largoTrama] = 0;
    *lFrameLength = (uint32_t)largoTrama;
    return OK;
}

/* No hay registro de Windows en esta maquina: ninguna clave existe. */
API int CheckRegistryKeyExistance(const char *szKey) {
    (void)szKey;
    return 0;
}

/* Sustituye cada caracter que la impresora no imprime por uno ASCII (vocal sin acento, n, ? ...).
   Escribe un byte por caracter, asi que la salida cabe en una cadena del largo de la entrada. */
API void CharSubstitution(char *szInString, char *szOutString) {
    static const char *const con = "\xe1\xe9\xed\xf3\xfa\xfc\xc1\xc9\xcd\xd3\xda\xdc\xf1\xd1\xbf\xa1\xba\xaa";
    static const char *const sin = "aeiouuAEIOUUnN?!oa";
    if (!szInString || !szOutString) return;
    const unsigned char *s = (const unsigned char *)szInString;
    size_t n = 0;
    uint32_t cp;
    int largo;
    while ((largo = LeerUtf8(s, &cp)) > 0) {
        char c = '?';
        if (cp < 0x80) c = (char)cp;
        else if (cp <= 0xFF) { const char *pos = strchr(con, (int)cp); if (pos) c = sin[pos - con]; }
        szOutString[n++] = c;
        s += largo;
    }
    szOutString[n] = 0;
    DejarLegibleParaMono(szInString);
}

