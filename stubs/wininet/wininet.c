/*
 * SUSTITUTO de wininet.dll, la biblioteca de Internet de Windows que estas maquinas no tienen. Solo
 * lleva la funcion que llama Cyretra.Comun.Uil.Dashboard/clsDashboardMenu (DllImport "wininet.dll"):
 *
 *   BOOL InternetGetConnectedState(LPDWORD lpdwFlags, DWORD dwReserved)
 *
 * Responde con el estado real de la red de esta maquina, sin llamar a ninguna direccion: hay conexion
 * si la tabla de rutas del nucleo (/proc/net/route y /proc/net/ipv6_route) tiene una ruta por defecto
 * activa por una interfaz que no es la de bucle local. Entonces las marcas son LAN | CONFIGURED; sin
 * ella, OFFLINE, y la funcion devuelve FALSO.
 */
#include <stdio.h>
#include <string.h>

#define API __attribute__((visibility("default")))

#define INTERNET_CONNECTION_LAN 0x02u
#define INTERNET_CONNECTION_OFFLINE 0x20u
#define INTERNET_CONNECTION_CONFIGURED 0x40u
#define RTF_UP 0x0001u

/* Ruta IPv4 por defecto: destino 00000000 y mascara 00000000, activa, por una interfaz distinta de "lo". */
static int hay_ruta_ipv4(void) {
    char linea[512], interfaz[64];
    unsigned int destino, puerta, marcas, mascara;
    int hay = 0;
    FILE *archivo = fopen("/proc/net/route", "r");
    if (archivo == NULL) {
        return 0;
    }
    if (fgets(linea, sizeof linea, archivo) != NULL) {
        while (!hay && fgets(linea, sizeof linea, archivo) != NULL) {
            if (sscanf(linea, "%63s %x %x %x %*d %*d %*d %x", interfaz, &destino, &puerta, &marcas, &mascara) == 5) {
                hay = destino == 0 && mascara == 0 && (marcas & RTF_UP) && strcmp(interfaz, "lo") != 0;
            }
        }
    }
    fclose(archivo);
    return hay;
}

/* Ruta IPv6 por defecto: destino ::/0, activa, por una interfaz distinta de "lo". */
static int hay_ruta_ipv6(void) {
    char linea[512], destino[33], interfaz[64];
    unsigned int largo, marcas;
    int hay = 0;
    FILE *archivo = fopen("/proc/net/ipv6_route", "r");
    if (archivo == NULL) {
        return 0;
    }
    while (!hay && fgets(linea, sizeof linea, archivo) != NULL) {
        if (sscanf(linea, "%32s %x %*s %*s %*s %*s %*s %*s %x %63s", destino, &largo, &marcas, interfaz) == 4) {
            hay = largo == 0 && strcmp(destino, "00000000000000000000000000000000") == 0 && (marcas & RTF_UP) && strcmp(interfaz, "lo") != 0;
        }
    }
    fclose(archivo);
    return hay;
}

API int InternetGetConnectedState(unsigned int *lpdwFlags, unsigned int dwReserved) {
    int conectado = hay_ruta_ipv4() || hay_ruta_ipv6();
    (void)dwReserved;
    if (lpdwFlags != NULL) {
        *lpdwFlags = conectado ? (INTERNET_CONNECTION_LAN | INTERNET_CONNECTION_CONFIGURED) : INTERNET_CONNECTION_OFFLINE;
    }
    return conectado;
}
