/*
 * Drives a fiscal printer over a serial port for COM clients by wrapping a native library that
 * builds, sends and parses framed messages. Most printer commands follow the same sequence.
 * NewMessage starts a frame and AddMessageField appends fields of given lengths. SendSerialMessage
 * transmits with a timeout and WaitWhileBusy polls until the port is idle. GetLastCommError then
 * gives the printer's status, and GetResponseField or GetResponseBytes read the reply. Query
 * methods store what they parse in private structs that the Retorno* properties hand out, so a
 * caller checks a method's status before reading the matching property. Sale documents are built
 * from an opening call, item, adjustment, subtotal and payment calls and a closing call, with long
 * texts printed as non-fiscal lines sized by a width parameter. Methods return the native status,
 * or UNKNOWN_ERROR when a managed exception is caught, and several narrow that status to ushort.
 */
#pragma warning disable 109

using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace VmaxComVe
{
    /// <summary>
    /// The Guid attribute repeats ClassId. ClassInterfaceType.None leaves the explicit
    /// _VmaxComClass interface as what COM clients see, so a new public member reaches them only if
    /// it is also declared there with a DispId.
    /// </summary>
    [Microsoft.VisualBasic.ComClass("80c0eec6-538f-4da1-870a-9943ef4de65c", "50794679-686e-46c0-9d1a-64172e3da0de", "43d7daab-a587-439f-b9f0-460733fb705a"), System.Runtime.InteropServices.Guid("80c0eec6-538f-4da1-870a-9943ef4de65c"), System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class VmaxComClass: VmaxComClass._VmaxComClass
    {

        

        /// <summary>
        /// The class, interface and events GUIDs are also written out literally in the attributes
        /// on the class and on _VmaxComClass, so changing one here without the matching attribute
        /// leaves the two out of step.
        /// </summary>
        public const string ClassId = "80c0eec6-538f-4da1-870a-9943ef4de65c";
        public const string InterfaceId = "50794679-686e-46c0-9d1a-64172e3da0de";
        public const string EventsId = "43d7daab-a587-439f-b9f0-460733fb705a";

        #region "DLL versions"

        // DLL version tag constants:
        private const string CLASS_VERSION_H = "1";
        /// <summary>
        /// These version, name and country constants are read only by GetVersion, which joins them
        /// into the version text it returns.
        /// </summary>
        private const string CLASS_VERSION_L = "14";
        private const string CLASS_NAME = "VMAXCOM.DLL";
        private const string CLASS_COUNTRY_CODE = "058"; // Venezuela

        #endregion

        #region "API constant s"

        /// <summary>
        /// STX, ETX and ACK are stripped from the raw frame in ObtenerListaRedes. FS separates the
        /// optional fields of the AbrirCF and Cerrar2 frames, and ESC starts the attribute prefix
        /// in TextoNoFiscalEnriquecido.
        /// </summary>
        private const char STX = (char)2;
        private const char ETX = (char)3;

        private const char ACK = (char)6;
        private const char NAK = (char)21;
        private const char ESC = (char)27;
        private const char FS = (char)28;

        // ERROR codes:
        private const uint SUCCESS = 0x0;
        /// <summary>
        /// INVALID_PARAM comes from AbrirPuerto for an empty or unparsable port name, and
        /// INVALID_FUNCTION from the methods that only return a status. UNKNOWN_ERROR is what most
        /// catch blocks return. Its value 0xFFFF still fits a ushort, so methods that narrow their
        /// result keep it intact.
        /// </summary>
        private const uint INVALID_RESP_LENGTH = 0x1001;
        private const uint INVALID_PARAM = 0x1002;
        private const uint INVALID_FUNCTION = 0xFFFE;
        private const uint UNKNOWN_ERROR = 0xFFFF;

        // Port constants:
        private const uint PORT_IDLE = 0x2;

        // Modelos que reciben los datos del cliente dentro del comando de apertura
        private static readonly string[] MODELOS_DATOS_CLIENTE = new string[]
        {
            "ISC-880", "ISC-1120FP", "CT-S310IIFP", "CT-S651FP", "GSX-190FP", "CMP-30BFP", "DFM-542",
            "VMAX-280", "VMAX-300FP", "VMAX-580", "STAR-650FP", "APT-260FP", "6145-1TNFP"
        };

        /// <summary>
        /// Callers send this line of dashes with the width they were given as its field length, so
        /// the iCw passed to the opening methods decides the declared size of the separator field.
        /// </summary>
        private const string LINEA_SEPARADORA = "----------------------------------------------------------------------";

        #endregion

        #region "Structs s"

        /// <summary>
        /// Obtener el status general de la impresora (Impresora Fiscal y Factura Electrónica)
        /// </summary>
        /// <remarks name="ObtenerEstado()"></remarks>
        public struct stRetornoStatus
        {
            /// <summary>
            /// ObtenerEstado fills this struct from eight raw reply bytes. The seven b* fields keep
            /// the bytes as received, while sStatusFiscal holds the seventh byte turned from an
            /// ASCII digit into the text of its number.
            /// </summary>
            public string sStatusFiscal;
            public byte bCK_STI;
            public byte bCK_STV;
            public byte bCK_IMP;
            public byte bCK_PRT;
            public byte bCK_INT;
            public byte bCK_SI2;
            public byte bCK_VAL;
        }

        /// <summary>
        /// Obtener el status de la impresora
        /// </summary>
        /// <remarks name="ObtenerEstadoImpresora()"></remarks>
        public struct stRetornoStatusImpresora
        {
            /// <summary>
            /// Holds the trimmed first reply field of ObtenerEstadoImpresora, read into a 9-byte
            /// buffer.
            /// </summary>
            public string sStatus;
        }

        /// <summary>
        /// Obtener la version del firmware 
        /// </summary>
        /// <remarks name="ObtenerVersionFirmware()"></remarks>
        public struct stRetornoObtenerVersionFirmware
        {
            /// <summary>
            /// Holds the trimmed first reply field of ObtenerVersionFirmware, read into an 11-byte
            /// buffer.
            /// </summary>
            public string sVersionFw;
        }

        /// <summary>
        /// Obtener las características del firmware de la impresora
        /// </summary>
        /// <remarks name="ObtenerCaracteristicasFirmware()"></remarks>
        public struct stRetornoObtenerCaracteristicasFirmware
        {
            /// <summary>
            /// ObtenerCaracteristicasFirmware fills these members from reply fields 1 to 10 in
            /// declaration order. A field the reply leaves empty keeps the member's previous value,
            /// and a numeric field that fails to parse is stored as 0.
            /// </summary>
            public string sIdPais;
            public ushort usVersionFwH;
            public ushort usVersionFwL;
            public string sMarca;
            public string sModelo;
            public ushort usIdMecanismo;
            public uint uiCapacidadMf;
            public uint uiCapacidadMa;
            public uint usCapacidadRestanteMf;
            public string sCapacidadRestanteMa;
        }

        /// <summary>
        /// Obtener datos de serialización
        /// </summary>
        /// <remarks name="ObtenerDatosSerializacion()"></remarks>
        public struct stRetornoObtenerDatosSerializacion
        {
            /// <summary>
            /// ObtenerDatosSerializacion fills these from reply fields 1 to 5 in declaration order,
            /// each trimmed.
            /// </summary>
            public string sSerialFiscal;
            public string sSerialPrinter;
            public string sSerialKit;
            public string sSerialMf;
            public string sSerialMa;
        }

        /// <summary>
        /// Obtener fecha y hora del fiscal
        /// </summary>
        /// <remarks name="ObtenerFechaHora()"></remarks>
        public struct stRetornoObtenerFechaHora
        {
            /// <summary>
            /// ObtenerFechaHora splits one reply field between these two members: its first 8
            /// characters go to sFecha and its last 4 to sHora.
            /// </summary>
            public string sFecha;
            public string sHora;
        }

        /// <summary>
        /// Obtener ancho del rollo de papel
        /// </summary>
        /// <remarks name="ObtenerAnchoCarro()"></remarks>
        public struct stRetornoObtenerAnchoCarro
        {
            /// <summary>
            /// Parsed by ObtenerAnchoCarro. It becomes 0 when the reply is not an unsigned number,
            /// because uint.TryParse writes 0 to its out argument on failure.
            /// </summary>
            public uint uiCW;
        }

        /// <summary>
        /// Obtener datos para fiscalizacion permitidos
        /// </summary>
        /// <remarks name="ObtenerDatosFiscalizacion()"></remarks>
        public struct stRetornoObtenerDatosFiscalizacion
        {
            /// <summary>
            /// ObtenerDatosFiscalizacion fills these from reply fields 1 to 6. The three rates are
            /// parsed as ushort and become 0 when their text does not parse.
            /// </summary>
            public string sRazonSocialContribuyente;
            public string sDireccionFiscalContribuyente;
            public string sRifContribuyente;
            public ushort usTasa1;
            public ushort usTasa2;
            public ushort usTasa3;
        }

        /// <summary>
        /// Obtener líneas de encabezado y cola configuradas
        /// </summary>
        /// <remarks name="ObtenerLineasEncabezado(usNumLinea)"></remarks>
        /// <remarks name="ObtenerLineasCola(usNumLinea)"></remarks>
        public struct stRetornoObtenerLineas
        {
            /// <summary>
            /// One struct type serves both header and trailer queries. ObtenerLinea writes into a
            /// separate private instance for each, so reading one kind of line does not overwrite
            /// the other.
            /// </summary>
            public string sLinea;
        }

        /// <summary>
        /// Obtener información de la SD
        /// </summary>
        /// <remarks name="ObtenerInfoSD()"></remarks>
        public struct stRetornoObtenerInfoSD
        {
            /// <summary>10 chars</summary>
            public string sSerial;
            /// <summary>
            /// sRif is characters 10 to 25 of the trimmed reply, uiID characters 26 to 29,
            /// uiEspacio characters 30 to 32, and sTamaño the trimmed rest from position 33. The ID
            /// and space fields become 0 when their slice is not numeric.
            /// </summary>
            public string sRif;
            public uint uiID;
            public uint uiEspacio;
            public string sTamaño;
        }

        /// <summary>
        /// Abrir la factura, se obtendrán los correlativos de factura actual y el de la última cancelada
        /// </summary>
        /// <remarks name="AbrirCF(...)"></remarks>
        public struct stRetornoAbrirFactura
        {
            /// <summary>
            /// Both numbers come from the open reply in the form number*number, split at the '*' by
            /// LeerNumerosFactura.
            /// </summary>
            public uint uiNumeroFactura;
            public uint uiUltNumeroCancelado;
        }

        /// <summary>
        /// Obtener información de la última Z
        /// </summary>
        /// <remarks name="ObtenerReporteMf(...)"></remarks>
        public struct stRetornoMF
        {
            /// <summary>
            /// ObtenerReporteMf fills this struct from one '*'-separated reply in declaration
            /// order, taking the date-time stamps and short trailing parts by fixed width. The
            /// members after sFechaHoraActual are set only when the reply carries the optional
            /// tail.
            /// </summary>
            public uint uiUltNumZ;
            public string sFechaHoraUltNumZ;

            /// <summary>
            /// The ui* totals hold the integers exactly as the printer sends them, with no division
            /// for decimals.
            /// </summary>
            public uint uiTotVenta_E;
            public uint uiTotVenta_G;
            public uint uiTotVenta_R;
            public uint uiTotVenta_A;

            public uint uiTotDev_E;
            public uint uiTotDev_G;
            public uint uiTotDev_R;
            public uint uiTotDev_A;

            public uint uiTotDes_E;
            public uint uiTotDes_G;
            public uint uiTotDes_R;
            public uint uiTotDes_A;

            public double llTotVenta_E;
            public double llTotVenta_G;
            public double llTotVenta_R;
            public double llTotVenta_A;

            public double llTotDev_E;
            public double llTotDev_G;
            public double llTotDev_R;
            public double llTotDev_A;

            public double llTotDes_E;
            public double llTotDes_G;
            public double llTotDes_R;
            public double llTotDes_A;

            /// <summary>
            /// These rates are parsed as unsigned numbers and then cast to int in a checked
            /// context, so a value above int.MaxValue throws and the query returns UNKNOWN_ERROR.
            /// </summary>
            public int uiAlicuota_G;
            public int uiAlicuota_R;
            public int uiAlicuota_A;

            /// <summary>Número de Facturas Emitidas desde última Z  + Número de NC Emitidas desde última Z</summary>
            public uint uiTotalFacturasEmitidas;
            /// <summary>Fecha y Hora última Facturas Emitidas desde última Z</summary>
            public string sFechaHoraUltFactura;
            /// <summary>Número de Facturas Emitidas desde última Z</summary>
            public uint uiTotalFacturasDiarias;
            /// <summary>Número de NC Emitidas desde última Z</summary>
            public uint uiTotalNCDiarias;
            /// <summary>Número de decimales para el manejo de los montos que usa la aplicación cliente.
            /// <para>Este monto está referido al registrado en Mf.</para></summary>
            public uint uiNumDecimales;
            /// <summary>
            /// Taken as exactly three characters right after the one-digit decimals count.
            /// </summary>
            public string sAbreviacionMoneda;
            public string sSerial;  // serial del cada impresora
            public string sFechaHoraActual;

            /// <summary>
            /// The optional tail is read in this order: uiTotPercibidoFc, uiTotPercibidoNc and
            /// uiPagoDivisas. One field is then skipped, and the five IGTF values follow as
            /// doubles, the last taken from whatever text remains.
            /// </summary>
            public uint uiTotPercibidoFc;            
            public uint uiTotPercibidoNc;            
            public uint uiPagoDivisas;
            public double llTasaIGTF;
            public double llBaseIGTFFactura;
            public double llImpuestoIGTFFactura;
            public double llBaseIGTFNC;
            public double llImpuestoIGTFNC;
        }

        /// <summary>
        /// Obtener reporte de última Z 2
        /// </summary>
        /// <remarks name="ObtenerReporteMf2(...)"></remarks>
        public struct stRetornoMF2
        {
            /// <summary>
            /// Holds the raw reply text of ObtenerReporteMf2. It is stored before the split, so it
            /// is kept even when parsing the values afterwards fails.
            /// </summary>
            public string sData;            
            public uint uiUltNumZ;
            public string sFechaHoraUltNumZ;

            /// <summary>
            /// Amount members hold the reply value divided by 100 through Centesimas, so a sent
            /// 12345 becomes 123.45.
            /// </summary>
            public double llBiVenta_E;
            public double llBiVenta_G;
            public double llBiVenta_R;
            public double llBiVenta_A;
            public double llIvaVenta_G;
            public double llIvaVenta_R;
            public double llIvaVenta_A;

            public double llBiDev_E;
            public double llBiDev_G;
            public double llBiDev_R;
            public double llBiDev_A;
            public double llIvaDev_G;
            public double llIvaDev_R;
            public double llIvaDev_A;

            public double llBiDes_E;
            public double llBiDes_G;
            public double llBiDes_R;
            public double llBiDes_A;
            public double llIvaDes_G;
            public double llIvaDes_R;
            public double llIvaDes_A;

            /// <summary>
            /// Rates also pass through Centesimas and are divided by 100 like the amounts.
            /// </summary>
            public double llAlicuota_G;
            public double llAlicuota_R;
            public double llAlicuota_A;

            public uint uiTotalFacturasEmitidas;
            public string sFechaHoraUltFactura;
            public uint uiTotalFacturasDiarias;
            public uint uiUltimoNf;
            public uint uiTotalNfDiarias;
            /// <summary>Fecha y Hora última FNF</summary>
            public string sFechaHoraUltNf;
            public uint uiTotalFacturasAnulDiarias;
            public uint uiUltimaFacturaAnulada;
            public uint uiTotalNcDiarias;
            public uint uiTotalNcEmitidas;
            /// <summary>Fecha y Hora última Nota de Crédito</summary>
            public string sFechaHoraUltNc;
            public uint uiTotalNcAnulDiarias;
            public uint uiUltimaNcAnulada;
            public uint uiTotalRmf;
            public uint uiUltimoRmf;
            /// <summary>Fecha y Hora última RMF</summary>
            public string sFechaHoraUltRmf; 

            /// <summary>
            /// ObtenerReporteMf2 sets uiNumDecimales to 2 and sAbreviacionMoneda to a fixed text
            /// instead of reading them from the reply.
            /// </summary>
            public uint uiNumDecimales;
            public string sAbreviacionMoneda;
            public string sSerial; // serial del cada impresora
            public string sFechaHoraActual;

            public double llTotPercibidoFc;
            public double llTotPercibidoNc;
            public double llPagoDivisas;
            /// <summary>
            /// Copied as text from index 47 of the split reply. It is the one value in the tail
            /// that is not converted to a number.
            /// </summary>
            public string sEstadoEnvio;
            public double llTasaIGTF;
            public double llBaseIGTFFactura;
            public double llImpuestoIGTFFactura;
            public double llBaseIGTFNC;
            public double llImpuestoIGTFNC;
        }

        /// <summary>
        /// Obtener reporte Informativo
        /// </summary>
        /// <remarks name="ObtenerReporteInformativo()"></remarks>
        public struct stRetornoMI
        {
            /// <summary>
            /// ObtenerReporteInformativo fills this struct from a reply that mixes fixed-width
            /// parts with '*'-terminated rates. Despite their s prefix, the three rates and the
            /// decimals count are unsigned numbers.
            /// </summary>
            public string sDescriptorOrganismoHacienda;
            public string sRif;
            public uint sTasa_1;
            public uint sTasa_2;
            public uint sTasa_3;
            public uint sNumDecimales;
            public string sDescMoneda;
            public string sAbreviacionMoneda;
            public string sMetodoImpuesto;
            public string sSerial; // serial del cada impresora
            public string sFecha;
            public string sHora;
            /// <summary>
            /// Set only when text remains after the time. The first character of that remainder is
            /// dropped, and the rest is parsed as an unsigned number and stored back as text.
            /// </summary>
            public string sTasaIGTF;
        }

        /// <summary>
        /// Obtener los Contadores de Factura y de Notas de Crédito en el archivo “STS”
        /// </summary>
        /// <remarks name="ObtenerContadores()"></remarks>
        public struct stRetornoContadores
        { 
            /// <summary>
            /// Parsed by ObtenerContadores from a reply of four '*'-separated numbers. The last one
            /// is taken from the remainder with trailing spaces removed.
            /// </summary>
            public uint uiUltFacturaAbierta;
            public uint uiUltFacturaAnulada;
            public uint uiUltNCAbierta;
            public uint uiUltNCAnulada;
        }

        /// <summary>
        /// Obtener el monto subtotal
        /// </summary>
        /// <remarks name="Subtotal()"></remarks>
        public struct stRetornoSubtotal
        {
            /// <summary>
            /// ConsultarSubtotal always sets llSubtotal on success. It sets uiSubtotal only when
            /// the value fits in a uint, so a larger subtotal leaves uiSubtotal at the 0 written
            /// before sending.
            /// </summary>
            public uint uiSubtotal;
            public double llSubtotal;
        }

        /// <summary>
        /// Obtener el monto subtotal con información de impuestos
        /// </summary>
        /// <remarks name="SubtotalT(sMontoPago)"></remarks>
        public struct stRetornoSubtotalIT
        {
            /// <summary>
            /// SubtotalT resets every member to 0 before sending, so after a failure they read 0
            /// rather than an earlier subtotal. On success it fills them from reply fields 1 to 11
            /// in declaration order.
            /// </summary>
            public double llSubtotal;
            public double llTotVenta_E;
            public double llTotVenta_G;
            public double llTotAlicuotaG;
            public double llTotVenta_R;
            public double llTotAlicuotaR;
            public double llTotVenta_A;
            public double llTotAlicuotaA;
            public double llTotVenta_P;
            public uint uiCantidadItems;
            public double llTotIGTF;
        }

        /// <summary>
        /// Obtener información del Vcom
        /// </summary>
        /// <remarks name="ObtenerInfoVcom()"></remarks>
        public struct stRetornoObtenerInfoVcom
        {
            /// <summary>Modelo (VCOM-IW, ISC-DT/I, VCOM-E o ISC-DT/E)</summary>
            public string sModelo;
            /// <summary>Formato: vx.y</summary>
            public string sVersion;
            /// <summary>
            /// Reply field 3 of ObtenerInfoVcom, read only when the version field before it had
            /// text.
            /// </summary>
            public string sTerminalId;
            /// <summary>
            /// Reply field 4. Only when it has text is field 5 read and appended to sVersion after
            /// a dot.
            /// </summary>
            public string sMacAddr;
        }

        /// <summary>
        /// Obtener información de Red
        /// </summary>
        /// <remarks name="ObtenerInfoRed()"></remarks>
        public struct stRetornoObtenerInfoRed
        {
            /// <summary>
            /// Each of these is read only when the field before it had text, so a short reply
            /// leaves the later members at their earlier values.
            /// </summary>
            public string sIpAddress;
            public string sSsid;
            /// <summary>Excelent, Very Good, Good, Not Good o Bad</summary>
            public string sSignalQty;
        }

        /// <summary>
        /// Obtener el estado actual de conexión
        /// </summary>
        /// <remarks name="ObtenerEstadoConexion()"></remarks>
        public struct stRetornoObtenerEstadoConexion
        {
            /// <summary>
            /// Set from the status of the connection query alone: CONNECTED when the exchange
            /// returns SUCCESS and DISCONNECTED for any other printer status. No reply field is
            /// read.
            /// </summary>
            public string sEstado;
        }

        /// <summary>
        /// Returns a copy of the struct. Changing the returned value does not affect what the next
        /// read of this property gives.
        /// </summary>
        public stRetornoObtenerEstadoConexion RetornoObtenerEstadoConexion
        {
            get { return this.pRetornoObtenerEstadoConexion; }
        }

        /// <summary>
        /// Obtener url actual de configuración del Vcom
        /// </summary>
        /// <remarks name="ObtenerUrl()"></remarks>
        public struct stRetornoObtenerUrl
        {
            /// <summary>
            /// Holds the URL assembled by ObtenerUrl. It is left unchanged when the needed reply
            /// fields are empty.
            /// </summary>
            public string sUrl;
        }

        public stRetornoObtenerUrl RetornoObtenerUrl
        {
            get { return this.pRetornoObtenerUrl; }
        }

        /// <summary>
        /// Obtener lista de redes de alrededor del Vcom
        /// </summary>
        /// <remarks name="ObtenerListaRedes()"></remarks>
        public struct stRetornoObtenerListaRedes
        {
            /// <summary>
            /// Holds the raw received frame of ObtenerListaRedes, decoded as UTF-8 with STX, ETX,
            /// ACK and NUL characters removed. It is an empty string when the frame length is 0.
            /// </summary>
            public string sListaRedes;
        }

        public stRetornoObtenerListaRedes RetornoObtenerListaRedes
        {
            get { return this.pRetornoObtenerListaRedes; }
        }

        #endregion

        #region "Objects s"

        /// <summary>
        /// Each pRetorno* struct holds the last values parsed by its query method. In most queries,
        /// members the reply does not supply keep earlier values, so the method's status tells
        /// whether the data are fresh.
        /// </summary>
        private stRetornoStatus pRetornoStatus = new stRetornoStatus();
        private stRetornoStatusImpresora pRetornoStatusImpresora = new stRetornoStatusImpresora();
        private stRetornoObtenerVersionFirmware pRetornoObtenerVersionFirmware = new stRetornoObtenerVersionFirmware();
        private stRetornoObtenerCaracteristicasFirmware pRetornoObtenerCaracteristicasFirmware = new stRetornoObtenerCaracteristicasFirmware();
        private stRetornoObtenerDatosSerializacion pRetornoObtenerDatosSerializacion = new stRetornoObtenerDatosSerializacion();
        private stRetornoObtenerFechaHora pRetornoObtenerFechaHora = new stRetornoObtenerFechaHora();
        private stRetornoObtenerAnchoCarro pRetornoObtenerAnchoCarro = new stRetornoObtenerAnchoCarro();
        private stRetornoObtenerDatosFiscalizacion pRetornoObtenerDatosFiscalizacion = new stRetornoObtenerDatosFiscalizacion();
        /// <summary>
        /// Header and trailer lines are stored in separate instances of the same struct type.
        /// </summary>
        private stRetornoObtenerLineas pRetornoObtenerLineasEncabezado = new stRetornoObtenerLineas();
        private stRetornoObtenerLineas pRetornoObtenerLineasCola = new stRetornoObtenerLineas();
        private stRetornoObtenerInfoSD pRetornoObtenerInfoSD = new stRetornoObtenerInfoSD();
        /// <summary>
        /// Updated by LeerNumerosFactura only when the open reply has a '*' after its first
        /// character; otherwise the previous numbers remain.
        /// </summary>
        private stRetornoAbrirFactura pRetornoAbrirFactura = new stRetornoAbrirFactura();
        private stRetornoMF pRetornoMF = new stRetornoMF();
        private stRetornoMF2 pRetornoMF2 = new stRetornoMF2();
        private stRetornoMI pRetornoMI = new stRetornoMI();
        private stRetornoContadores pRetornoContadores = new stRetornoContadores();
        private stRetornoSubtotal pRetornoSubtotal = new stRetornoSubtotal();
        /// <summary>
        /// Also read by EsModeloWifi. ObtenerUrl and EstablecerUrl refresh it through
        /// ObtenerInfoVcom before choosing a message layout.
        /// </summary>
        private stRetornoObtenerInfoVcom pRetornoObtenerInfoVcom = new stRetornoObtenerInfoVcom();
        private stRetornoObtenerInfoRed pRetornoObtenerInfoRed = new stRetornoObtenerInfoRed();
        private stRetornoObtenerEstadoConexion pRetornoObtenerEstadoConexion = new stRetornoObtenerEstadoConexion();
        private stRetornoObtenerUrl pRetornoObtenerUrl = new stRetornoObtenerUrl();
        private stRetornoObtenerListaRedes pRetornoObtenerListaRedes = new stRetornoObtenerListaRedes();
        private stRetornoSubtotalIT pRetornoSubtotalIT = new stRetornoSubtotalIT();


        /// <summary>
        /// Each public getter returns a copy of one private struct. Getter names do not always
        /// mirror field names, for example RetornoObtenerEstado returns pRetornoStatus.
        /// </summary>
        public stRetornoStatus RetornoObtenerEstado
        {
            get { return this.pRetornoStatus; }
        }

        public stRetornoStatusImpresora RetornoStatusImpresora
        {
            get { return this.pRetornoStatusImpresora; }
        }

        public stRetornoObtenerVersionFirmware RetornoVersionFirmware
        {
            get { return this.pRetornoObtenerVersionFirmware; }
        }

        public stRetornoObtenerCaracteristicasFirmware RetornoObtenerCaracteristicasFirmware
        {
            get { return this.pRetornoObtenerCaracteristicasFirmware; }
        }

        public stRetornoObtenerDatosSerializacion RetornoObtenerDatosSerializacion
        {
            get { return this.pRetornoObtenerDatosSerializacion; }
        }

        public stRetornoObtenerFechaHora RetornoObtenerFechaHora
        {
            get { return this.pRetornoObtenerFechaHora; }
        }

        public stRetornoObtenerDatosFiscalizacion RetornoObtenerDatosFiscalizacion
        {
            get { return this.pRetornoObtenerDatosFiscalizacion; }
        }

        public stRetornoAbrirFactura RetornoAbrirFactura
        {
            get { return this.pRetornoAbrirFactura; }
        }

        public stRetornoMF RetornoMF
        {
            get { return this.pRetornoMF; }
        }

        public stRetornoMF2 RetornoMF2
        {
            get { return this.pRetornoMF2; }
        }

        public stRetornoMI RetornoMI
        {
            get { return this.pRetornoMI; }
        }

        public stRetornoContadores RetornoContadores
        {
            get { return this.pRetornoContadores; }
        }

        public stRetornoSubtotal RetornoSubtotal
        {
            get { return this.pRetornoSubtotal; }
        }

        public stRetornoObtenerInfoVcom RetornoObtenerInfoVcom
        {
            get { return this.pRetornoObtenerInfoVcom; }
        }

        public stRetornoObtenerInfoRed RetornoObtenerInfoRed
        {
            get { return this.pRetornoObtenerInfoRed; }
        }

        public stRetornoSubtotalIT RetornoSubtotalIT
        {
            get { return this.pRetornoSubtotalIT; }
        }

        #endregion

        #region "External Declaration s"

        /// <summary>
        /// VBByRefStr passes the string by reference so the native side can write into it.
        /// GetVersion pre-fills 100 spaces as room for the text.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "GetApiVersion", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern void GetApiVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string szVersion);

        /// <summary>
        /// Habilita el puerto serial para comunicarse con la impresora fiscal.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "OpenSerialPort", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint OpenSerialPort(ushort wSerialPort, uint dwBaudRate);

        /// <summary>
        /// Cierra el puerto serial cuando se ha terminado de usar éste.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "CloseSerialPort", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint CloseSerialPort();

        /// <summary>
        /// Limpia el buffer previo y prepara la nueva trama a enviar al fiscal.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "NewMessage", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern void NewMessage();

        /// <summary>
        /// Agrega un campo a la trama del mensaje que se va a enviar a la impresora.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "AddMessageField", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint AddMessageField([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string szField, uint lFieldLength);

        /// <summary>
        /// Agrega el separador de campos a la trama del mensaje que se va a enviar.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "AddFieldSeparator", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint AddFieldSeparator();

        /// <summary>
        /// Envía por el puerto serial la trama del mensaje construido.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "SendSerialMessage", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint SendSerialMessage(int timeout = 500);

        /// <summary>
        /// Consulta el estado en el que se encuentra la comunicación serial.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "GetCommunicationState", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint GetCommunicationState();

        /// <summary>
        /// Consulta el último error de comunicación.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "GetLastCommError", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint GetLastCommError();

        /// <summary>
        /// Obtiene el campo enviado por la impresora en un determinado índice.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "GetResponseField", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint GetResponseField(byte[] szField, ref uint lFieldLength, uint lAnswerField);

        /// <summary>
        /// Obtiene los bytes enviados por la impresora desde su respuesta.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "GetResponseBytes", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint GetResponseBytes(byte[] szField, uint lIndex, uint lLength);

        /// <summary>
        /// Obtiene el contenido de la última trama de MUESTRA que envío la aplicación.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "GetSentFrame", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint GetSentFrame(byte[] szFrame, ref uint lFrameLength);

        /// <summary>
        /// Obtiene el contenido de la última respuesta que envió la impresora a la aplicación.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "GetReceivedFrame", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern uint GetReceivedFrame(byte[] szFrame, ref uint lFrameLength);

        /// <summary>
        /// Called only by VersionNetFrameWork, which returns its result, with sVersion passed by
        /// reference to the native side.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "CheckRegistryKeyExistance", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern bool CheckRegistryKeyExistance([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string szVersion);

        /// <summary>
        /// Used by ConfigurarLinea, which supplies an output string of spaces as long as the input
        /// for the native call to write into.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "CharSubstitution", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern void CharSubstitution([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string szInString, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string szOutString);

        [System.Runtime.InteropServices.DllImport("vmax3fpi.dll", EntryPoint = "Fletcher16", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern ushort Fletcher16([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string szField, uint lFieldLength, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string parm);

        #endregion

        #region "Constructor s"

        /// <summary>
        /// The constructor does no work. Result structs are created at declaration, and the port
        /// and message state live on the native side.
        /// </summary>
        public VmaxComClass()
        {
        }

        #endregion

        #region "Helpers s"

        // Espera mientras la comunicación serial sigue ocupada
        private static void WaitWhileBusy()
        {
            // This polls GetCommunicationState with no delay and no iteration limit, and returns
            // as soon as the state is PORT_IDLE.
            uint state;
            // Called after every successful SendSerialMessage and before GetLastCommError or any
            // reply read, so those calls see the finished exchange.
            do
            {
                state = GetCommunicationState();
            } while (state != PORT_IDLE);
        }

        /// <summary>
        /// Decodes as ASCII, which turns bytes above 127 into '?', and trims NUL padding from both
        /// ends. Spaces sent by the printer remain, which is why many callers also apply
        /// Strings.Trim.
        /// </summary>
        private static string ReadResponseText(byte[] buffer)
        {
            return Encoding.ASCII.GetString(buffer).Trim('\0');
        }

        // Limpia el buffer y lee el campo indicado de la respuesta
        private static string LeerCampo(byte[] buffer, ref uint length, uint index)
        {
            // Clears the shared buffer before each read so a shorter field does not carry bytes
            // left from the previous, longer one.
            Array.Clear(buffer, 0, buffer.Length - 1);
            // length is passed by reference so callers can test afterwards whether the field came
            // back empty.
            GetResponseField(buffer, ref length, index);
            return ReadResponseText(buffer);
        }

        private static string LeerCampoNuevo(ref uint length, uint index)
        {
            // Allocates a new 513-byte buffer for every call instead of clearing a shared one, so
            // no earlier field can leak into the result.
            byte[] buffer = new byte[513];
            GetResponseField(buffer, ref length, index);
            return ReadResponseText(buffer);
        }

        private static bool TieneTexto(string text)
        {
            // True when the text has at least one non-space character. Strings.Trim and
            // Strings.Len treat null as an empty string, so null counts as having no text.
            return Strings.Len(Strings.Trim(text)) > 0;
        }

        private static ushort ToUInt16OrZero(string text)
        {
            try
            {
                // Any failure to parse, whether the text is empty, non-numeric or above 65535,
                // yields 0, so callers cannot tell a real 0 from a bad field.
                return Convert.ToUInt16(text);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private static uint ToUInt32OrZero(string text)
        {
            try
            {
                // Same rule as ToUInt16OrZero over the uint range: bad or out-of-range text
                // becomes 0.
                return Convert.ToUInt32(text);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Toma el texto hasta el siguiente '*' y lo quita de los datos
        private static string TomarHastaSeparador(ref string data)
        {
            // For example, with data abc*def the value is abc and data becomes def. If there is no
            // '*', IndexOf gives -1 and Mid throws on the negative length, so the calling query
            // ends in UNKNOWN_ERROR.
            int position = data.IndexOf("*");
            string value = Strings.Mid(data, 1, position);
            data = data.Remove(0, position + 1);
            return value;
        }

        private static string TomarFijo(ref string data, int length)
        {
            // Takes exactly length characters from the front, for example 3 of abc123 gives abc
            // and leaves 123. Data shorter than length makes Remove throw.
            string value = Strings.Mid(data, 1, length);
            data = data.Remove(0, length);
            return value;
        }

        private static double Centesimas(string text)
        {
            // Parses with the current culture and divides by 100, for example 12345 becomes
            // 123.45. Non-numeric text throws.
            return Convert.ToDouble(text) / 100d;
        }

        /// <summary>
        /// Sends a one-field command. It returns the send status if the send fails, and otherwise
        /// the printer status once the port is idle. No reply fields are read, and any exception
        /// becomes UNKNOWN_ERROR.
        /// </summary>
        private static uint SendSimpleCommand(string command, int timeout)
        {
            uint result;
            try
            {
                NewMessage();
                // The field length is taken from the command text itself, so the helper does not
                // depend on the command being one character.
                AddMessageField(ref command, (uint)command.Length);
                result = SendSerialMessage(timeout);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        // Envía una línea de texto no fiscal; devuelve false si el envío falló
        private static bool SendTextLine(string text, uint length, int timeout, out uint result)
        {
            // Builds a frame of 'V' followed by the text at the given length. Returning false
            // means the send failed and result holds the send status. Returning true means the
            // exchange completed and result holds the printer status, which can still be an error.
            NewMessage();
            string command = "V";
            AddMessageField(ref command, 1);
            AddMessageField(ref text, length);
            result = SendSerialMessage(timeout);
            if (result != SUCCESS) return false;
            WaitWhileBusy();
            result = GetLastCommError();
            return true;
        }

        /// <summary>
        /// Only builds the open frame, 'L', '&amp;' and the first character of sTipo, without
        /// sending it. AbrirCF appends client fields before calling SendSerialMessage itself.
        /// </summary>
        private static void IniciarFactura(string sTipo)
        {
            NewMessage();
            string field = "L";
            AddMessageField(ref field, 1);
            field = "&";
            AddMessageField(ref field, 1);
            field = Strings.Left(sTipo, 1);
            AddMessageField(ref field, 1);
        }

        /// <summary>
        /// Reads reply field 1 as two numbers joined by '*'. For example, 123*45 gives separador 3,
        /// invoice 123 and last canceled 45, taken from the characters to the right of the '*'.
        /// With no '*', or one in the first position, nothing is stored.
        /// </summary>
        private void LeerNumerosFactura(byte[] buffer, ref uint length)
        {
            GetResponseField(buffer, ref length, 1);
            string numeros = ReadResponseText(buffer);
            int separador = numeros.IndexOf("*");
            if (separador > 0)
            {
                pRetornoAbrirFactura.uiNumeroFactura = Convert.ToUInt32(Strings.Left(numeros, separador));
                pRetornoAbrirFactura.uiUltNumeroCancelado = Convert.ToUInt32(Strings.Right(numeros, checked(numeros.Length - separador - 1)));
            }
        }

        /// <summary>
        /// Prints sRazonSocial as non-fiscal lines of width iCw, the first prefixed with the
        /// 14-character label. A 30-character name with iCw 40 gives 14 + 30 = 44, so 44 / 40 + 1 =
        /// 2 lines: the label plus 26 characters, then the remaining 4. When label plus name is
        /// exactly iCw, one line is used.
        /// </summary>
        private static uint PrintRazonSocial(string sRazonSocial, int iCw, uint result)
        {
            int lineCount = checked(14 + sRazonSocial.Length);
            if (lineCount == iCw)
                lineCount = 1;
            else
                lineCount = checked(lineCount / iCw + 1);

            // The incoming result is returned unchanged if it is an error or if lineCount is below
            // 1. The loop stops at the first line that fails and returns that error.
            if (result != SUCCESS) return result;
            for (int line = 1; line <= lineCount; line++)
            {
                string text;
                if (line == 1)
                {
                    // The first line has room for iCw - 14 name characters. The name is shortened
                    // only when it is longer than that, so the next lines start where this one
                    // stopped.
                    text = "Razon Social: " + Strings.Left(sRazonSocial, checked(iCw - 14));
                    if (sRazonSocial.Length > checked(iCw - 14)) sRazonSocial = sRazonSocial.Remove(0, checked(iCw - 14));
                }
                else
                {
                    // Later lines take up to iCw characters each. The name is shortened only while
                    // at least iCw characters remain.
                    text = Strings.Left(sRazonSocial, iCw);
                    if (sRazonSocial.Length >= iCw) sRazonSocial = sRazonSocial.Remove(0, iCw);
                }
                if (!SendTextLine(text, (uint)text.Length, 4000, out result) || result != SUCCESS) break;
            }
            return result;
        }

        /// <summary>
        /// Prints the original-document block that the opening methods use when sTipo is 2: a
        /// title, the number, the date and the fiscal serial, then the separator at width iCw. Each
        /// label's length is added to its value's, so 'Numero: ' (8 characters) with number 123 is
        /// sent with length 11. The first failure is returned and later lines are skipped.
        /// </summary>
        private static uint PrintOriginalDocument(string sNCD, string SMaquina, string sFecha, int iCw)
        {
            uint result;
            if (!SendTextLine("Datos del Documento Original:", 29, 4000, out result) || result != SUCCESS) return result;
            if (!SendTextLine("Numero: " + sNCD, checked((uint)(sNCD.Length + 8)), 4000, out result) || result != SUCCESS) return result;
            if (!SendTextLine("Fecha: " + sFecha, checked((uint)(sFecha.Length + 7)), 4000, out result) || result != SUCCESS) return result;
            if (!SendTextLine("Serial Fiscal: " + SMaquina, checked((uint)(SMaquina.Length + 15)), 4000, out result) || result != SUCCESS) return result;
            // The separator's status is returned as it is, since it is the last step of the block.
            SendTextLine(LINEA_SEPARADORA, checked((uint)iCw), 4000, out result);
            return result;
        }

        /// <summary>
        /// Sends one item frame: 'H' with a 12-character amount when montoGrande is set, otherwise
        /// 'N' with 10 characters. The amount is left-padded with zeros, so 4997 becomes
        /// 0000004997. The type and tax code are cut to their first character, and the description
        /// is sent as a 20-character field.
        /// </summary>
        private static uint EnviarItem(string descripcion, string monto, bool montoGrande, string sTipo, string sImpuesto)
        {
            string command = montoGrande ? "H" : "N";
            uint montoLength = montoGrande ? 12u : 10u;
            string precio = monto.PadLeft((int)montoLength, '0');
            NewMessage();
            AddMessageField(ref command, 1);
            string tipo = Strings.Left(sTipo, 1);
            AddMessageField(ref tipo, 1);
            AddMessageField(ref descripcion, 20);
            AddMessageField(ref precio, montoLength);
            string impuesto = Strings.Left(sImpuesto, 1);
            AddMessageField(ref impuesto, 1);
            uint result = SendSerialMessage(4000);
            if (result != SUCCESS) return result;
            WaitWhileBusy();
            return GetLastCommError();
        }

        /// <summary>
        /// Shared by Item and Item2. sCantidad is in thousandths and sPrecio in hundredths, and
        /// empty values count as 0. All description lines but the last are printed as non-fiscal
        /// text, and the last one is handled according to the quantity.
        /// </summary>
        private uint RegistrarItem(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, bool conUnidad, string sUnidad, int iCW)
        {
            uint result = 0;
            if (string.IsNullOrEmpty(sPrecio)) sPrecio = "0";
            if (string.IsNullOrEmpty(sCantidad)) sCantidad = "0";
            try
            {
                // Computes the line total in hundredths. sCantidad 2500 and sPrecio 1999 give 2.5
                // * 1999 = 4997.5, which truncates to 4997. Adding 1e-10 before Fix keeps a
                // product computed just below a whole number from losing a unit.
                double total = Convert.ToDouble(sCantidad) / 1000d * Convert.ToDouble(sPrecio);
                total = Conversion.Fix(total + 1e-10);
                double cantidad = Convert.ToDouble(sCantidad) / 1000d;
                double precio = Convert.ToDouble(sPrecio) / 100d;
                // Totals above 9,999,999,999 do not fit a 10-digit field, so EnviarItem switches
                // to the 12-digit command.
                bool montoGrande = total > 9.999999999e+09;
                // An empty description produces no lines, so the loop never runs and 0 is returned
                // without sending an item.
                List<string> lines = SplitStringByLength(sDescripcion, iCW);
                int remaining = lines.Count - 1;
                foreach (string line in lines)
                {
                    if (remaining == 0)
                    {
                        // With a quantity of exactly 1, the item line itself carries the
                        // description. The last line is cut into 20-character parts; all but the
                        // last are printed as text, and the last is sent as the item with the unit
                        // price sPrecio as its amount.
                        if (cantidad == 1d)
                        {
                            List<string> parts = SplitStringByLength(line, 20);
                            int partsRemaining = parts.Count - 1;
                            foreach (string part in parts)
                            {
                                if (partsRemaining == 0)
                                    return EnviarItem(part.PadRight(20), sPrecio, montoGrande, sTipo, sImpuesto);
                                result = TextoNoFiscal(part);
                                if (result != SUCCESS) return result;
                                partsRemaining--;
                            }
                        }
                        else
                        {
                            // For other quantities, the last description line is printed as text
                            // and the item line shows quantity times price, for example
                            // 2.500x19.99, or 2.500 KG x19.99 with a unit. The numbers are
                            // formatted with the current culture, and the computed total is sent
                            // as the amount.
                            result = TextoNoFiscal(line);
                            if (result != SUCCESS) return result;
                            string descripcion = conUnidad
                                ? cantidad.ToString("F3") + " " + sUnidad + " x" + precio.ToString("F2")
                                : cantidad.ToString("F3") + "x" + precio.ToString("F2");
                            return EnviarItem(descripcion.PadRight(20), total.ToString(), montoGrande, sTipo, sImpuesto);
                        }
                    }
                    // Runs for every line but the last. The counter sends the last iteration into
                    // the branch above, which returns in every case.
                    result = TextoNoFiscal(line);
                    if (result != SUCCESS) return result;
                    remaining--;
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Shared by ItemDesc and ItemDev, which differ only in the two command characters. Unlike
        /// RegistrarItem, the whole description is printed as non-fiscal text. An item frame then
        /// follows, with a 20-character text built from quantity and price and the total as its
        /// amount.
        /// </summary>
        private uint RegistrarItemAjuste(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW, string comandoGrande, string comandoNormal)
        {
            uint result = 0;
            if (string.IsNullOrEmpty(sPrecio)) sPrecio = "0";
            if (string.IsNullOrEmpty(sCantidad)) sCantidad = "0";
            try
            {
                // The line count is length / iCW + 1, so 50 characters with iCW 40 give 2 lines,
                // of 40 and 10 characters.
                int lineCount = checked(sDescripcion.Length / iCW + 1);
                for (int line = 1; line <= lineCount; line++)
                {
                    string text = Strings.Left(sDescripcion, iCW);
                    if (sDescripcion.Length >= iCW) sDescripcion = sDescripcion.Remove(0, iCW);
                    if (!SendTextLine(text, (uint)text.Length, 3000, out result) || result != SUCCESS) break;
                }

                if (result == SUCCESS)
                {
                    // Converting through double drops leading zeros, so 0500 becomes 500, before
                    // the text is padded again below.
                    sCantidad = Convert.ToString(Convert.ToDouble(sCantidad));
                    sPrecio = Convert.ToString(Convert.ToDouble(sPrecio));
                    // Computes the total in hundredths and rounds it. 1500 and 250 give 1.5 * 250
                    // = 375, which is sent as 0000000375.
                    long total = checked((long)Math.Round(Convert.ToDouble(sCantidad) / 1000d * Convert.ToDouble(sPrecio)));
                    total = checked((long)Math.Round(Conversion.Fix(total + 1e-10)));
                    bool montoGrande = total > 9999999999L;
                    uint montoLength = montoGrande ? 12u : 10u;
                    string monto = Convert.ToString(total).PadLeft((int)montoLength, '0');
                    // Prices are padded to at least 3 digits and quantities to 4, so the comma
                    // inserted below always has digits on both sides. A price of 5 becomes 005 and
                    // shows as 0,05.
                    if (sPrecio.Length < 3) sPrecio = Strings.Mid("000", 1, 3 - sPrecio.Length) + sPrecio;
                    if (Strings.Len(sCantidad) < 4) sCantidad = Strings.Mid("0000", 1, 4 - sCantidad.Length) + sCantidad;
                    // Builds quantity, comma, thousandths, 'xBs', price, comma, cents. With 1500
                    // and 250 this gives 1,500xBs2,50, which is then padded or cut to exactly 20
                    // characters.
                    string descripcion = Strings.Left(sCantidad, Strings.Len(sCantidad) - 3) + "," + Strings.Right(sCantidad, 3)
                        + "xBs" + Strings.Left(sPrecio, Strings.Len(sPrecio) - 2) + "," + Strings.Right(sPrecio, 2);
                    if (descripcion.Length <= 20)
                        descripcion = descripcion.PadRight(20, ' ');
                    else
                        descripcion = Strings.Left(descripcion, 20);

                    NewMessage();
                    // The caller's large-amount command is used for totals above 9,999,999,999,
                    // matching the 12-character amount width chosen above.
                    string field = montoGrande ? comandoGrande : comandoNormal;
                    AddMessageField(ref field, 1);
                    field = Strings.Left(sTipo, 1);
                    AddMessageField(ref field, 1);
                    AddMessageField(ref descripcion, 20);
                    AddMessageField(ref monto, montoLength);
                    field = Strings.Left(sImpuesto, 1);
                    AddMessageField(ref field, 1);
                    result = SendSerialMessage(3000);
                    if (result != SUCCESS) return result;
                    WaitWhileBusy();
                    result = GetLastCommError();
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Shared by Subtotal (command 'O1' with no amount) and SubtotalT_sinRetorno ('OT' plus a
        /// 14-character amount field). The struct is zeroed first, so a failed call leaves zeros.
        /// Reply field 1 is read into a 20-byte buffer.
        /// </summary>
        private uint ConsultarSubtotal(string comando, bool conMonto, string sMontoPago)
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[20];
            pRetornoSubtotal.llSubtotal = 0d;
            pRetornoSubtotal.uiSubtotal = 0u;
            try
            {
                NewMessage();
                AddMessageField(ref comando, 2);
                if (conMonto) AddMessageField(ref sMontoPago, 14);
                result = SendSerialMessage(5000);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    string text = ReadResponseText(buffer);
                    pRetornoSubtotal.llSubtotal = Convert.ToDouble(text);
                    // 4.294967295e+09 is uint.MaxValue, so uiSubtotal is set only when the value
                    // fits. Larger subtotals are available only through llSubtotal.
                    if (pRetornoSubtotal.llSubtotal <= 4.294967295e+09)
                        pRetornoSubtotal.uiSubtotal = Convert.ToUInt32(text);
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Shared by DescuentoCF ('\') and RecargoCF ('~'). The description is forced to exactly 20
        /// characters, and each of the four amounts is left-padded to 12, so 150 becomes
        /// 000000000150. The fifth amount is added only when it is non-empty, so the default gives
        /// a frame with four amounts.
        /// </summary>
        private static uint EnviarAjusteCF(string comando, string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP)
        {
            uint result;
            if (sDescripcion.Length > 20)
                sDescripcion = Strings.Left(sDescripcion, 20);
            else if (sDescripcion.Length < 20)
                sDescripcion = sDescripcion.PadRight(20);
            sMontoE = sMontoE.PadLeft(12, '0');
            sMontoG = sMontoG.PadLeft(12, '0');
            sMontoR = sMontoR.PadLeft(12, '0');
            sMontoA = sMontoA.PadLeft(12, '0');
            if (!string.IsNullOrEmpty(sMontoP)) sMontoP = sMontoP.PadLeft(12, '0');
            try
            {
                NewMessage();
                AddMessageField(ref comando, 1);
                AddMessageField(ref sDescripcion, 20);
                AddMessageField(ref sMontoE, 12);
                AddMessageField(ref sMontoG, 12);
                AddMessageField(ref sMontoR, 12);
                AddMessageField(ref sMontoA, 12);
                if (!string.IsNullOrEmpty(sMontoP)) AddMessageField(ref sMontoP, 12);
                result = SendSerialMessage(4000);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Writes header line usNumLinea (tipoLinea '1') or trailer line ('0'). It first sends '!'
        /// to read the line width from reply field 6. It then sends 'F', the line number, the type,
        /// and either the substituted text or, for empty sTexto, a blank-line pattern of that
        /// width.
        /// </summary>
        private static uint ConfigurarLinea(ushort usNumLinea, string sTexto, string tipoLinea)
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[17];
            string substituted = Strings.Space(Strings.Len(sTexto));
            // Substitution runs before the try block. The substituted text is what gets sent, and
            // sTexto is used only to test for empty. The output gets one character of room for each
            // character of sTexto.
            CharSubstitution(ref sTexto, ref substituted);
            try
            {
                // lineWidth is used only for the empty-text pattern. The status of this first
                // exchange is replaced by the status of the second send, so it does not decide
                // what the method returns.
                int lineWidth = 0;
                NewMessage();
                string field = "!";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 6);
                    if (length > 0)
                        lineWidth = Convert.ToUInt16(Strings.Trim(ReadResponseText(buffer)));
                    else
                        result = UNKNOWN_ERROR;
                }
                else
                {
                    result = UNKNOWN_ERROR;
                }

                NewMessage();
                field = "F";
                AddMessageField(ref field, 1);
                field = usNumLinea.ToString();
                AddMessageField(ref field, 1);
                field = tipoLinea;
                AddMessageField(ref field, 1);
                // The emptiness test is on the caller's sTexto, so text made only of spaces goes
                // through the substituted path.
                if (string.IsNullOrEmpty(sTexto))
                {
                    // Empty text is sent as ';;;' followed by spaces up to the width. A width of
                    // 40 gives ';;;' plus 37 spaces, 40 characters in all.
                    field = ";;;" + Strings.Space(lineWidth - 3);
                    AddMessageField(ref field, (uint)lineWidth);
                }
                else
                {
                    AddMessageField(ref substituted, (uint)substituted.Length);
                }
                result = SendSerialMessage(5000);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                // This catch returns 1 rather than UNKNOWN_ERROR, so callers see a different code
                // for managed failures in line setup.
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Reads header or trailer line usNumLinea. It sends '(', the number with its full digit
        /// count as field length, and the type, then stores trimmed reply field 1 into the struct
        /// passed by ref, which is the caller's private field.
        /// </summary>
        private static uint ObtenerLinea(ushort usNumLinea, string tipoLinea, ref stRetornoObtenerLineas destino)
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[129];
            try
            {
                NewMessage();
                string field = "(";
                AddMessageField(ref field, 1);
                field = usNumLinea.ToString();
                AddMessageField(ref field, (uint)Strings.Len(usNumLinea.ToString()));
                field = tipoLinea;
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    destino.sLinea = Strings.Trim(ReadResponseText(buffer));
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Compares the model stored by the last ObtenerInfoVcom with two of the four names that
        /// method can set. An unknown code or a failed query leaves the earlier value in place, and
        /// a null model matches neither name.
        /// </summary>
        private bool EsModeloWifi()
        {
            string modelo = pRetornoObtenerInfoVcom.sModelo;
            return modelo == "VCOM-IW" | modelo == "ISC-DT/I";
        }

        /// <summary>
        /// Cuts input into consecutive pieces of lineLength, the last possibly shorter: abcdefgh
        /// with 3 gives abc, def and gh. Empty input gives an empty list.
        /// </summary>
        private List<string> SplitStringByLength(string input, int lineLength)
        {
            List<string> lines = new List<string>();
            for (int position = 0; position < input.Length; position = checked(position + lineLength))
            {
                if (checked(position + lineLength) <= input.Length)
                    lines.Add(input.Substring(position, lineLength));
                else
                    lines.Add(input.Substring(position));
            }
            return lines;
        }

        #endregion

        #region "Public methods s"

        /// <summary>
        /// Pre-fills 100 spaces for the native call to write into, trims trailing spaces, and
        /// prefixes the class tag. The result has the form 'VMAXCOM.DLL v1.14.058 ' followed by the
        /// native version text.
        /// </summary>
        public void GetVersion(ref string sVersion)
        {
            string apiVersion = Strings.Space(100);
            GetApiVersion(ref apiVersion);
            apiVersion = Strings.RTrim(apiVersion);
            sVersion = CLASS_NAME + " v" + CLASS_VERSION_H + "." + CLASS_VERSION_L + "." + CLASS_COUNTRY_CODE + " " + apiVersion;
        }

        /// <summary>
        /// Returns the native registry check as it is. sVersion is passed by reference to that
        /// call.
        /// </summary>
        public bool VersionNetFrameWork(ref string sVersion)
        {
            return CheckRegistryKeyExistance(ref sVersion);
        }

        /// <summary>
        /// Accepts 'COMn' in any letter case or a bare number, so com3 and 3 both open port 3,
        /// always at 9600 baud. Empty text, or text that is neither form, returns INVALID_PARAM.
        /// 'COM' followed by non-digits, or a number above 65535, throws in Convert and returns
        /// UNKNOWN_ERROR.
        /// </summary>
        public uint AbrirPuerto(string sPort)
        {
            uint result;
            ushort port;
            if (string.IsNullOrEmpty(sPort)) return INVALID_PARAM;
            try
            {
                if (Strings.Left(sPort, 3).ToUpper() == "COM")
                    port = Convert.ToUInt16(sPort.Remove(0, 3));
                else if (Versioned.IsNumeric(sPort))
                    port = Convert.ToUInt16(sPort);
                else
                    return INVALID_PARAM;
                result = OpenSerialPort(port, 9600);
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Returns the native close status. An exception from the call becomes UNKNOWN_ERROR.
        /// </summary>
        public uint CerrarPuerto()
        {
            uint result;
            try
            {
                result = CloseSerialPort();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends '_' and requests 8 reply bytes starting at index 1 into a 10-byte buffer. The
        /// struct is updated only when the exchange succeeds.
        /// </summary>
        public uint ObtenerEstado()
        {
            uint result;
            byte[] buffer = new byte[10];
            try
            {
                NewMessage();
                string field = "_";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseBytes(buffer, 1, 8);
                    pRetornoStatus.bCK_STI = buffer[0];
                    pRetornoStatus.bCK_STV = buffer[1];
                    pRetornoStatus.bCK_IMP = buffer[2];
                    pRetornoStatus.bCK_PRT = buffer[3];
                    pRetornoStatus.bCK_INT = buffer[4];
                    pRetornoStatus.bCK_SI2 = buffer[5];
                    // Subtracting 48, the ASCII code of '0', turns the digit byte '3' into the
                    // text 3. A non-digit byte gives some other number, possibly negative.
                    pRetornoStatus.sStatusFiscal = (buffer[6] - 48).ToString();
                    pRetornoStatus.bCK_VAL = buffer[7];
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends 'e' and stores trimmed reply field 1. The struct keeps its old value when the
        /// exchange fails.
        /// </summary>
        public uint ObtenerEstadoImpresora()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[9];
            try
            {
                NewMessage();
                string field = "e";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    pRetornoStatusImpresora.sStatus = Strings.Trim(ReadResponseText(buffer));
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends 'c' and stores trimmed reply field 1. The struct keeps its old value when the
        /// exchange fails.
        /// </summary>
        public uint ObtenerVersionFirmware()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[11];
            try
            {
                NewMessage();
                string field = "c";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    pRetornoObtenerVersionFirmware.sVersionFw = Strings.Trim(ReadResponseText(buffer));
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends '!' and reads reply fields 1 to 10 through LeerCampo with one shared buffer,
        /// testing length after each read. ConfigurarLinea sends the same command to read field 6,
        /// and AbrirCF sends it to read field 5.
        /// </summary>
        public uint ObtenerCaracteristicasFirmware()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[257];
            try
            {
                NewMessage();
                string field = "!";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    string text = LeerCampo(buffer, ref length, 1);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.sIdPais = Strings.Trim(text);
                    text = LeerCampo(buffer, ref length, 2);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.usVersionFwH = ToUInt16OrZero(Strings.Trim(text));
                    text = LeerCampo(buffer, ref length, 3);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.usVersionFwL = ToUInt16OrZero(Strings.Trim(text));
                    text = LeerCampo(buffer, ref length, 4);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.sMarca = Strings.Trim(text);
                    text = LeerCampo(buffer, ref length, 5);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.sModelo = Strings.Trim(text);
                    text = LeerCampo(buffer, ref length, 6);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.usIdMecanismo = ToUInt16OrZero(Strings.Trim(text));
                    text = LeerCampo(buffer, ref length, 7);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.uiCapacidadMf = ToUInt32OrZero(Strings.Trim(text));
                    text = LeerCampo(buffer, ref length, 8);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.uiCapacidadMa = ToUInt32OrZero(Strings.Trim(text));
                    text = LeerCampo(buffer, ref length, 9);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.usCapacidadRestanteMf = ToUInt16OrZero(Strings.Trim(text));
                    text = LeerCampo(buffer, ref length, 10);
                    if (length > 0) pRetornoObtenerCaracteristicasFirmware.sCapacidadRestanteMa = Strings.Trim(text);
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends a double-quote command and stores reply fields 1 to 5 trimmed, without checking
        /// length, so an empty field replaces the old value with an empty string.
        /// </summary>
        public uint ObtenerDatosSerializacion()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[257];
            try
            {
                NewMessage();
                string field = "\"";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    // Fields 4 and 5 are stored into sSerialMf and sSerialMa, in that order.
                    pRetornoObtenerDatosSerializacion.sSerialFiscal = Strings.Trim(LeerCampo(buffer, ref length, 1));
                    pRetornoObtenerDatosSerializacion.sSerialPrinter = Strings.Trim(LeerCampo(buffer, ref length, 2));
                    pRetornoObtenerDatosSerializacion.sSerialKit = Strings.Trim(LeerCampo(buffer, ref length, 3));
                    pRetornoObtenerDatosSerializacion.sSerialMf = Strings.Trim(LeerCampo(buffer, ref length, 4));
                    pRetornoObtenerDatosSerializacion.sSerialMa = Strings.Trim(LeerCampo(buffer, ref length, 5));
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends 'C' with sFecha as an 8-character field and sHora as a 4-character field. The
        /// values are passed as given, with no format check in this method.
        /// </summary>
        public uint ConfigurarFechaHora(string sFecha, string sHora)
        {
            uint result;
            try
            {
                NewMessage();
                string field = "C";
                AddMessageField(ref field, 1);
                AddMessageField(ref sFecha, 8);
                AddMessageField(ref sHora, 4);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Reads one field that holds date then time. The split happens only when the field is
        /// longer than 8 characters; otherwise the old values remain.
        /// </summary>
        public uint ObtenerFechaHora()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[17];
            try
            {
                NewMessage();
                string field = "f";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    if (length > 8)
                    {
                        string text = Strings.Trim(ReadResponseText(buffer));
                        // A 12-character reply splits cleanly into its first 8 and last 4
                        // characters. For other lengths the two parts are still taken from the two
                        // ends of the trimmed text.
                        pRetornoObtenerFechaHora.sFecha = Strings.Left(text, 8);
                        pRetornoObtenerFechaHora.sHora = Strings.Right(text, 4);
                    }
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends 'J' and parses trimmed reply field 1 as the carriage width. The opening and item
        /// methods take their width as a parameter and do not read this value.
        /// </summary>
        public uint ObtenerAnchoCarro()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[17];
            try
            {
                NewMessage();
                string field = "J";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    uint.TryParse(Strings.Trim(ReadResponseText(buffer)), out pRetornoObtenerAnchoCarro.uiCW);
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        public uint ConfigurarDatosFiscalizacion(string sRazonSocialContribuyente, string sDireccionFiscalContribuyente, string sRifContribuyente, ushort usTasa1, ushort usTasa2, ushort usTasa3, uint uiKey = 0u)
        {
            return INVALID_FUNCTION;
        }

        public uint ConfigurarRif(string sRifContribuyente, uint uiKey = 0u)
        {
            return INVALID_FUNCTION;
        }

        /// <summary>
        /// Sends '&amp;' and reads fields 1 to 6 into one 513-byte buffer, clearing its first 256
        /// bytes between reads. A field with zero length leaves its member unchanged.
        /// </summary>
        public uint ObtenerDatosFiscalizacion()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[513];
            try
            {
                NewMessage();
                string field = "&";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    if (length > 0) pRetornoObtenerDatosFiscalizacion.sRazonSocialContribuyente = Strings.Trim(ReadResponseText(buffer));
                    Array.Clear(buffer, 0, 256);
                    GetResponseField(buffer, ref length, 2);
                    if (length > 0) pRetornoObtenerDatosFiscalizacion.sDireccionFiscalContribuyente = Strings.Trim(ReadResponseText(buffer));
                    Array.Clear(buffer, 0, 256);
                    GetResponseField(buffer, ref length, 3);
                    if (length > 0) pRetornoObtenerDatosFiscalizacion.sRifContribuyente = Strings.Trim(ReadResponseText(buffer));
                    Array.Clear(buffer, 0, 256);
                    GetResponseField(buffer, ref length, 4);
                    if (length > 0) pRetornoObtenerDatosFiscalizacion.usTasa1 = ToUInt16OrZero(Strings.Trim(ReadResponseText(buffer)));
                    Array.Clear(buffer, 0, 256);
                    GetResponseField(buffer, ref length, 5);
                    if (length > 0) pRetornoObtenerDatosFiscalizacion.usTasa2 = ToUInt16OrZero(Strings.Trim(ReadResponseText(buffer)));
                    Array.Clear(buffer, 0, 256);
                    GetResponseField(buffer, ref length, 6);
                    if (length > 0) pRetornoObtenerDatosFiscalizacion.usTasa3 = ToUInt16OrZero(Strings.Trim(ReadResponseText(buffer)));
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Header lines use type '1' both when written and when read, and trailer lines use '0'.
        /// </summary>
        public uint ConfigurarLineasEncabezado(ushort usNumLinea, string sTexto)
        {
            return ConfigurarLinea(usNumLinea, sTexto, "1");
        }

        public uint ObtenerLineasEncabezado(ushort usNumLinea)
        {
            return ObtenerLinea(usNumLinea, "1", ref pRetornoObtenerLineasEncabezado);
        }

        public uint ConfigurarLineasCola(ushort usNumLinea, string sTexto)
        {
            return ConfigurarLinea(usNumLinea, sTexto, "0");
        }

        public uint ObtenerLineasCola(ushort usNumLinea)
        {
            return ObtenerLinea(usNumLinea, "0", ref pRetornoObtenerLineasCola);
        }

        /// <summary>
        /// Sends ':' followed by the three byte values as decimal text, each field exactly as long
        /// as its digits, so 12 becomes the two-character field 12. Width and paper size default to
        /// 0.
        /// </summary>
        public uint ConfigurarFuente(byte bFuente, byte bAnchoCarro = 0, byte bTamPapel = 0)
        {
            uint result;
            try
            {
                NewMessage();
                string field = ":";
                AddMessageField(ref field, 1);
                field = bFuente.ToString();
                AddMessageField(ref field, (uint)Strings.Len(bFuente.ToString()));
                field = bAnchoCarro.ToString();
                AddMessageField(ref field, (uint)Strings.Len(bAnchoCarro.ToString()));
                field = bTamPapel.ToString();
                AddMessageField(ref field, (uint)Strings.Len(bTamPapel.ToString()));
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        public uint ObtenerFuente()
        {
            return INVALID_FUNCTION;
        }

        /// <summary>
        /// Sends 'g' and splits reply field 1 at fixed positions, but only when the field is longer
        /// than 33 characters. The layout is given on the members of stRetornoObtenerInfoSD.
        /// </summary>
        public uint ObtenerInfoSD()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[129];
            try
            {
                NewMessage();
                string field = "g";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    if (length > 33)
                    {
                        string text = Strings.Trim(ReadResponseText(buffer));
                        pRetornoObtenerInfoSD.sSerial = text.Substring(0, 10);
                        pRetornoObtenerInfoSD.sRif = text.Substring(10, 16);
                        uint.TryParse(text.Substring(26, 4), out pRetornoObtenerInfoSD.uiID);
                        uint.TryParse(text.Substring(30, 3), out pRetornoObtenerInfoSD.uiEspacio);
                        pRetornoObtenerInfoSD.sTamaño = text.Substring(33).Trim();
                    }
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends 'b' with timeout 500 through SendSimpleCommand and reads no reply data.
        /// </summary>
        public uint Reset()
        {
            return SendSimpleCommand("b", 500);
        }

        /// <summary>
        /// Sends 'U' with timeout 500 through SendSimpleCommand and reads no reply data.
        /// </summary>
        public uint AvanzarLinea()
        {
            return SendSimpleCommand("U", 500);
        }

        /// <summary>
        /// Sends ']' followed by bCajon as decimal text, declared as a one-character field.
        /// </summary>
        public uint AbrirCajonDinero(byte bCajon)
        {
            uint result;
            try
            {
                NewMessage();
                string field = "]";
                AddMessageField(ref field, 1);
                field = bCajon.ToString();
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Opens a fiscal document in one of two ways, chosen by the printer model. It first sends
        /// '!' and reads reply field 5 as the model name. For a model in MODELOS_DATOS_CLIENTE, the
        /// client data go inside the open frame; otherwise the document opens bare and the client
        /// data are printed as non-fiscal lines. On success, both paths read the invoice numbers
        /// into pRetornoAbrirFactura.
        /// </summary>
        public uint AbrirCF(string sRazonSocial, string sRif, string sTipo, string sNCD, string SMaquina, string sFecha, string sHora, int iCw = 40)
        {
            uint length = 0;
            uint result;
            byte[] modelBuffer = new byte[257];
            byte[] numberBuffer = new byte[20];
            string modelo = "";
            try
            {
                NewMessage();
                string field = "!";
                AddMessageField(ref field, 1);
                result = SendSerialMessage(500);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    // Fields 1 to 4 are read only to be discarded, with the buffer cleared after
                    // each, so field 5 lands in zeroed bytes.
                    for (uint index = 1; index <= 4; index++)
                    {
                        GetResponseField(modelBuffer, ref length, index);
                        Array.Clear(modelBuffer, 0, 256);
                    }
                    GetResponseField(modelBuffer, ref length, 5);
                    if (length > 0) modelo = Strings.Trim(ReadResponseText(modelBuffer));
                }

                // This is an exact, case-sensitive match against the list. If the '!' exchange
                // failed, modelo stays empty and the printed-lines path below is taken.
                if (Array.IndexOf(MODELOS_DATOS_CLIENTE, modelo) >= 0)
                {
                    // Client data are appended to the open frame as FS-separated fields. Name and
                    // RIF are always sent; for sTipo 2, the date, original number and machine
                    // serial follow in that order.
                    IniciarFactura(sTipo);
                    field = FS.ToString();
                    AddMessageField(ref field, 1);
                    AddMessageField(ref sRazonSocial, (uint)sRazonSocial.Length);
                    field = FS.ToString();
                    AddMessageField(ref field, 1);
                    AddMessageField(ref sRif, (uint)sRif.Length);
                    // A non-numeric sTipo throws here, after the frame was started but before it
                    // is sent, and the method returns UNKNOWN_ERROR.
                    if (Conversions.ToDouble(sTipo) == 2d)
                    {
                        field = FS.ToString();
                        AddMessageField(ref field, 1);
                        AddMessageField(ref sFecha, (uint)sFecha.Length);
                        field = FS.ToString();
                        AddMessageField(ref field, 1);
                        AddMessageField(ref sNCD, (uint)sNCD.Length);
                        field = FS.ToString();
                        AddMessageField(ref field, 1);
                        AddMessageField(ref SMaquina, (uint)SMaquina.Length);
                    }
                    result = SendSerialMessage(6000);
                    if (result != SUCCESS) return result;
                    WaitWhileBusy();
                    result = GetLastCommError();
                    if (result == SUCCESS) LeerNumerosFactura(numberBuffer, ref length);
                }
                else
                {
                    // Opens with the bare frame, then prints the name, the RIF line, and either
                    // the original-document block (sTipo 2) or the separator line.
                    IniciarFactura(sTipo);
                    result = SendSerialMessage(6000);
                    if (result != SUCCESS) return result;
                    WaitWhileBusy();
                    result = GetLastCommError();
                    if (result == SUCCESS) LeerNumerosFactura(numberBuffer, ref length);

                    // Given a failed open, PrintRazonSocial prints nothing, so none of the client
                    // lines are printed and the open status reaches the caller.
                    result = PrintRazonSocial(sRazonSocial, iCw, result);
                    if (result == SUCCESS)
                    {
                        // 'CI/Rif: ' is 8 characters, so the field length is sRif.Length + 8. A
                        // failed send returns at once. For sTipo 2, a printer error status on this
                        // line also skips the original-document block.
                        if (!SendTextLine("CI/Rif: " + sRif, checked((uint)(sRif.Length + 8)), 4000, out result)) return result;
                        if (Conversions.ToDouble(sTipo) == 2d)
                        {
                            if (result == SUCCESS) result = PrintOriginalDocument(sNCD, SMaquina, sFecha, iCw);
                        }
                        else
                        {
                            SendTextLine(LINEA_SEPARADORA, checked((uint)iCw), 4000, out result);
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Always takes the printed-lines path, with no model query. It opens bare, then prints the
        /// name, the RIF and, for sTipo 2, the original-document block. Unlike AbrirCF, no
        /// separator line follows the RIF for other types.
        /// </summary>
        public uint AbrirCF2(string sRazonSocial, string sRif, string sTipo, string sNCD, string SMaquina, string sFecha, string sHora, int iCw = 40)
        {
            uint length = 0;
            uint result;
            byte[] numberBuffer = new byte[20];
            try
            {
                IniciarFactura(sTipo);
                result = SendSerialMessage(6000);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS) LeerNumerosFactura(numberBuffer, ref length);

                result = PrintRazonSocial(sRazonSocial, iCw, result);
                if (result == SUCCESS)
                {
                    if (!SendTextLine("CI/Rif: " + sRif, checked((uint)(sRif.Length + 8)), 4000, out result)) return result;
                    if (Conversions.ToDouble(sTipo) == 2d && result == SUCCESS)
                        result = PrintOriginalDocument(sNCD, SMaquina, sFecha, iCw);
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Registers an item without a unit. Item2 adds sUnidad to the quantity line, which is
        /// printed when the quantity is not exactly 1.
        /// </summary>
        public uint Item(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40)
        {
            return RegistrarItem(sDescripcion, sCantidad, sPrecio, sImpuesto, sTipo, false, null, iCW);
        }

        public uint Item2(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, string sUnidad, int iCW = 40)
        {
            return RegistrarItem(sDescripcion, sCantidad, sPrecio, sImpuesto, sTipo, true, sUnidad, iCW);
        }

        /// <summary>
        /// ItemDesc and ItemDev both go through RegistrarItemAjuste and differ only in the command
        /// characters passed for large and normal totals.
        /// </summary>
        public uint ItemDesc(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40)
        {
            return RegistrarItemAjuste(sDescripcion, sCantidad, sPrecio, sImpuesto, sTipo, iCW, "`", "[");
        }

        public uint ItemDev(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40)
        {
            return RegistrarItemAjuste(sDescripcion, sCantidad, sPrecio, sImpuesto, sTipo, iCW, "I", "R");
        }

        /// <summary>
        /// Sends 'O1' with no amount. The value is then available through RetornoSubtotal.
        /// </summary>
        public uint Subtotal()
        {
            return ConsultarSubtotal("O1", false, null);
        }

        /// <summary>
        /// Sends 'OT' with sMontoPago as a 14-character field, without padding it. It fills
        /// RetornoSubtotal like Subtotal does, not RetornoSubtotalIT.
        /// </summary>
        public uint SubtotalT_sinRetorno(string sMontoPago)
        {
            return ConsultarSubtotal("OT", true, sMontoPago);
        }

        /// <summary>
        /// Sends a prefix character built with Strings.Chr(196), then 'T' and the payment amount,
        /// and reads eleven reply fields into pRetornoSubtotalIT after zeroing them all.
        /// </summary>
        public uint SubtotalT(string sMontoPago)
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[1025];
            pRetornoSubtotalIT.llSubtotal = 0d;
            pRetornoSubtotalIT.llTotAlicuotaA = 0d;
            pRetornoSubtotalIT.llTotAlicuotaG = 0d;
            pRetornoSubtotalIT.llTotAlicuotaR = 0d;
            pRetornoSubtotalIT.llTotIGTF = 0d;
            pRetornoSubtotalIT.llTotVenta_A = 0d;
            pRetornoSubtotalIT.llTotVenta_E = 0d;
            pRetornoSubtotalIT.llTotVenta_G = 0d;
            pRetornoSubtotalIT.llTotVenta_P = 0d;
            pRetornoSubtotalIT.llTotVenta_R = 0d;
            pRetornoSubtotalIT.uiCantidadItems = 0u;
            // Amounts up to 12 characters are padded to 12, longer ones to 14, so 1500 becomes
            // 000000001500. The declared field length follows the padded length.
            if (sMontoPago.Length > 12)
                sMontoPago = sMontoPago.PadLeft(14, '0');
            else
                sMontoPago = sMontoPago.PadLeft(12, '0');
            try
            {
                NewMessage();
                string field = Strings.Chr(196).ToString();
                AddMessageField(ref field, 1);
                field = "T";
                AddMessageField(ref field, 1);
                if (sMontoPago.Length == 14)
                    AddMessageField(ref sMontoPago, 14);
                else
                    AddMessageField(ref sMontoPago, 12);
                result = SendSerialMessage(5000);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    // Fields are parsed with the current culture. A non-numeric field throws and
                    // the method returns UNKNOWN_ERROR, with the values read before it already
                    // stored.
                    pRetornoSubtotalIT.llSubtotal = Convert.ToDouble(LeerCampo(buffer, ref length, 1));
                    pRetornoSubtotalIT.llTotVenta_E = Convert.ToDouble(LeerCampo(buffer, ref length, 2));
                    pRetornoSubtotalIT.llTotVenta_G = Convert.ToDouble(LeerCampo(buffer, ref length, 3));
                    pRetornoSubtotalIT.llTotAlicuotaG = Convert.ToDouble(LeerCampo(buffer, ref length, 4));
                    pRetornoSubtotalIT.llTotVenta_R = Convert.ToDouble(LeerCampo(buffer, ref length, 5));
                    pRetornoSubtotalIT.llTotAlicuotaR = Convert.ToDouble(LeerCampo(buffer, ref length, 6));
                    pRetornoSubtotalIT.llTotVenta_A = Convert.ToDouble(LeerCampo(buffer, ref length, 7));
                    pRetornoSubtotalIT.llTotAlicuotaA = Convert.ToDouble(LeerCampo(buffer, ref length, 8));
                    pRetornoSubtotalIT.llTotVenta_P = Convert.ToDouble(LeerCampo(buffer, ref length, 9));
                    pRetornoSubtotalIT.uiCantidadItems = Convert.ToUInt32(LeerCampo(buffer, ref length, 10));
                    pRetornoSubtotalIT.llTotIGTF = Convert.ToDouble(LeerCampo(buffer, ref length, 11));
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Discount and surcharge differ only in the command character passed to EnviarAjusteCF.
        /// </summary>
        public uint DescuentoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP = "")
        {
            return EnviarAjusteCF("\\", sDescripcion, sMontoE, sMontoG, sMontoR, sMontoA, sMontoP);
        }

        public uint RecargoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP = "")
        {
            return EnviarAjusteCF("~", sDescripcion, sMontoE, sMontoG, sMontoR, sMontoA, sMontoP);
        }

        /// <summary>
        /// Pads the description to exactly 20 characters and the amount to 12, or 14 when it is
        /// longer than 12. The 14-character form switches the command from 'P' to 'a'. Only the
        /// first character of sTipo's text is sent, so 12 sends 1, and the status is narrowed to
        /// ushort.
        /// </summary>
        public ushort PagoCF(string sMontoPago, string sDescripcionPago, int sTipo)
        {
            uint result;
            if (sDescripcionPago.Length > 20)
                sDescripcionPago = Strings.Left(sDescripcionPago, 20);
            else if (sDescripcionPago.Length < 20)
                sDescripcionPago = sDescripcionPago.PadRight(20);
            if (sMontoPago.Length > 12)
                sMontoPago = sMontoPago.PadLeft(14, '0');
            else
                sMontoPago = sMontoPago.PadLeft(12, '0');
            try
            {
                NewMessage();
                bool montoLargo = sMontoPago.Length == 14;
                string field = montoLargo ? "a" : "P";
                AddMessageField(ref field, 1);
                field = Strings.Left(Conversions.ToString(sTipo), 1);
                AddMessageField(ref field, 1);
                AddMessageField(ref sDescripcionPago, 20);
                AddMessageField(ref sMontoPago, montoLargo ? 14u : 12u);
                result = SendSerialMessage(3000);
                // A send status above 65535 makes this checked cast throw inside the try block, so
                // it ends as UNKNOWN_ERROR.
                if (result != SUCCESS) return checked((ushort)result);
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// Sends 'Q' with timeout 6000 and reads no reply data.
        /// </summary>
        public uint Cancelar()
        {
            return SendSimpleCommand("Q", 6000);
        }

        /// <summary>
        /// Sends 'M' alone with timeout 45000. Cerrar2 sends the same command followed by four
        /// trailer slots.
        /// </summary>
        public uint Cerrar()
        {
            return SendSimpleCommand("M", 45000);
        }

        /// <summary>
        /// Each of the four trailer texts is preceded by an FS even when it is empty, so the frame
        /// always carries four slots in fixed order. A null text throws on Length and the method
        /// returns UNKNOWN_ERROR.
        /// </summary>
        public uint Cerrar2(string sExtraTrailer1, string sExtraTrailer2, string sExtraTrailer3, string sExtraTrailer4, int iCw = 48)
        {
            uint result;
            try
            {
                NewMessage();
                string field = "M";
                AddMessageField(ref field, 1);
                field = FS.ToString();
                AddMessageField(ref field, 1);
                if (sExtraTrailer1.Length > 0) AddMessageField(ref sExtraTrailer1, (uint)sExtraTrailer1.Length);
                field = FS.ToString();
                AddMessageField(ref field, 1);
                if (sExtraTrailer2.Length > 0) AddMessageField(ref sExtraTrailer2, (uint)sExtraTrailer2.Length);
                field = FS.ToString();
                AddMessageField(ref field, 1);
                if (sExtraTrailer3.Length > 0) AddMessageField(ref sExtraTrailer3, (uint)sExtraTrailer3.Length);
                field = FS.ToString();
                AddMessageField(ref field, 1);
                if (sExtraTrailer4.Length > 0) AddMessageField(ref sExtraTrailer4, (uint)sExtraTrailer4.Length);
                result = SendSerialMessage(45000);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends 'h', sTipo as one character, '0', and the number left-padded to 8 digits, so 123
        /// becomes 00000123. Its timeout of 150000 is the longest passed by any method here.
        /// </summary>
        public uint ReimprimirDocumento(string sTipo, string sNumero)
        {
            uint result;
            try
            {
                NewMessage();
                string field = "h";
                AddMessageField(ref field, 1);
                AddMessageField(ref sTipo, 1);
                field = "0";
                AddMessageField(ref field, 1);
                field = sNumero.PadLeft(8, '0');
                AddMessageField(ref field, 8);
                result = SendSerialMessage(150000);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// AbrirDNF and CerrarDNF send 'S' and 'T' through SendSimpleCommand, with timeouts 3000
        /// and 5000.
        /// </summary>
        public uint AbrirDNF()
        {
            return SendSimpleCommand("S", 3000);
        }

        public uint CerrarDNF()
        {
            return SendSimpleCommand("T", 5000);
        }

        /// <summary>
        /// Sends one text line with its own length as field length. RegistrarItem uses this for
        /// description lines. The failed-send path and the completed path both return the same
        /// result value.
        /// </summary>
        public uint TextoNoFiscal(string sLinea)
        {
            uint result;
            try
            {
                if (!SendTextLine(sLinea, (uint)sLinea.Length, 3000, out result)) return result;
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Builds an attribute byte from the style flags by summing bold 4, double height 8, double
        /// width 16, underline 32 and reduced 64, so bold plus underline gives 36. A barcode sets
        /// that byte to 128 instead, replacing any style sum, and fills the following type, print,
        /// width, height and end bytes.
        /// </summary>
        public uint TextoNoFiscalEnriquecido(string lineaComen, bool m_bNegrita, bool m_bDobleAlto, bool m_bDobleAncho, bool m_bSubrayado, bool m_bReducido, bool m_bCodigoBarra, ushort nTipoCodigoBarra, string m_strAlto, string m_nAncho, ushort m_nImprime)
        {
            byte[] attributes = new byte[513];
            attributes[0] = (byte)'V';
            attributes[1] = (byte)ESC;
            uint result;
            string text = "V";
            if (m_bNegrita) attributes[2] = 4;
            if (m_bDobleAlto) attributes[2] += 8;
            if (m_bDobleAncho) attributes[2] += 16;
            if (m_bSubrayado) attributes[2] += 32;
            if (m_bReducido) attributes[2] += 64;
            // Adding 48 to m_nImprime turns 0 to 9 into ASCII digits, and the width is sent one
            // higher than given. The checked casts throw for values above 255. With no try block
            // in this method, such exceptions reach the caller.
            if (m_bCodigoBarra)
            {
                attributes[2] = 128;
                attributes[3] = checked((byte)nTipoCodigoBarra);
                attributes[4] = checked((byte)(m_nImprime + 48));
                attributes[5] = checked((byte)(Conversions.ToInteger(m_nAncho) + 1));
                attributes[6] = checked((byte)Conversions.ToInteger(m_strAlto));
                attributes[7] = 48;
            }
            NewMessage();
            // When any style is set, the prefix is 3 bytes ('V', ESC, attribute). With only a
            // barcode, it is the 8 barcode bytes. With neither, the line follows a plain 'V'.
            if (m_bNegrita | m_bDobleAlto | m_bDobleAncho | m_bSubrayado | m_bReducido)
            {
                text = Strings.Chr(attributes[0]).ToString() + Strings.Chr(attributes[1]).ToString() + Strings.Chr(attributes[2]).ToString();
            }
            else if (m_bCodigoBarra)
            {
                StringBuilder builder = new StringBuilder();
                for (int index = 0; index < 8; index++)
                    builder.Append(Strings.Chr(attributes[index]));
                text = builder.ToString();
            }
            text += lineaComen;
            // The field length is Strings.Len of the whole text, prefix included.
            AddMessageField(ref text, (uint)Strings.Len(text));
            result = SendSerialMessage(5000);
            if (result != SUCCESS) return result;
            WaitWhileBusy();
            return GetLastCommError();
        }

        /// <summary>
        /// Sends 'V' followed by sOption as a one-character field, the same leading character
        /// SendTextLine puts before text lines.
        /// </summary>
        public uint AbrirGavetaDinero(string sOption = "0")
        {
            uint result;
            try
            {
                NewMessage();
                string field = "V";
                AddMessageField(ref field, 1);
                AddMessageField(ref sOption, 1);
                result = SendSerialMessage(2000);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// ReporteX and ReporteZ send 'X' and 'Z' with timeouts 15000 and 18000 and read nothing
        /// back.
        /// </summary>
        public uint ReporteX()
        {
            return SendSimpleCommand("X", 15000);
        }

        public uint ReporteZ()
        {
            return SendSimpleCommand("Z", 18000);
        }

        /// <summary>
        /// Sends 'W0' with the start and end numbers each left-padded to 8 characters, so 15
        /// becomes 00000015. The timeout passed is 0.
        /// </summary>
        public uint ReporteMfNumZ(string sNumZini, string sNumZfin)
        {
            uint result;
            try
            {
                NewMessage();
                string field = "W0";
                AddMessageField(ref field, 2);
                field = sNumZini.PadLeft(8, '0');
                AddMessageField(ref field, 8);
                field = sNumZfin.PadLeft(8, '0');
                AddMessageField(ref field, 8);
                result = SendSerialMessage(0);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Removes '/' and '-' so a separated date becomes 8 digits. Other text is passed
        /// unchanged, still declared as 8 characters long.
        /// </summary>
        public uint ReporteMfFecha(string sFechaZini, string sFechaZfin)
        {
            uint result;
            try
            {
                NewMessage();
                string field = "W1";
                AddMessageField(ref field, 2);
                field = sFechaZini.Replace("/", "").Replace("-", "");
                AddMessageField(ref field, 8);
                field = sFechaZfin.Replace("/", "").Replace("-", "");
                AddMessageField(ref field, 8);
                result = SendSerialMessage(0);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends 'Y1' for the latest report, or 'Y4' with sNumZ padded to 4 digits. It then parses
        /// reply field 1 front to back with TomarHastaSeparador and TomarFijo, so the statement
        /// order must match the reply layout exactly. An empty reply leaves the struct unchanged. A
        /// malformed part throws and returns UNKNOWN_ERROR, with the earlier members already
        /// stored.
        /// </summary>
        public ushort ObtenerReporteMf(string sNumZ)
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[1025];
            try
            {
                NewMessage();
                string field;
                if (sNumZ.Length == 0)
                {
                    field = "Y1";
                    AddMessageField(ref field, 2);
                }
                else
                {
                    field = "Y4";
                    AddMessageField(ref field, 2);
                    field = sNumZ.PadLeft(4, '0');
                    AddMessageField(ref field, 4);
                }
                result = SendSerialMessage(2000);
                if (result != SUCCESS) return checked((ushort)result);
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    string data = ReadResponseText(buffer);
                    if (TieneTexto(data))
                    {
                        pRetornoMF.uiUltNumZ = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.sFechaHoraUltNumZ = TomarFijo(ref data, 12);
                        pRetornoMF.uiTotVenta_E = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotVenta_G = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotVenta_R = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotVenta_A = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotDev_E = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotDev_G = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotDev_R = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotDev_A = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotDes_E = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotDes_G = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotDes_R = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotDes_A = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiAlicuota_G = checked((int)Convert.ToUInt32(TomarHastaSeparador(ref data)));
                        pRetornoMF.uiAlicuota_R = checked((int)Convert.ToUInt32(TomarHastaSeparador(ref data)));
                        pRetornoMF.uiAlicuota_A = checked((int)Convert.ToUInt32(TomarHastaSeparador(ref data)));
                        pRetornoMF.uiTotalFacturasEmitidas = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.sFechaHoraUltFactura = TomarFijo(ref data, 12);
                        pRetornoMF.uiTotalFacturasDiarias = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiTotalNCDiarias = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMF.uiNumDecimales = Convert.ToUInt32(TomarFijo(ref data, 1));
                        pRetornoMF.sAbreviacionMoneda = TomarFijo(ref data, 3);
                        pRetornoMF.sSerial = TomarFijo(ref data, 10);
                        pRetornoMF.sFechaHoraActual = TomarFijo(ref data, 12);
                        // The tail is optional. When the reply ends after the fixed-width current
                        // date-time, the members after it keep their previous values.
                        if (data != "")
                        {
                            pRetornoMF.uiTotPercibidoFc = Convert.ToUInt32(TomarHastaSeparador(ref data));
                            pRetornoMF.uiTotPercibidoNc = Convert.ToUInt32(TomarHastaSeparador(ref data));
                            pRetornoMF.uiPagoDivisas = Convert.ToUInt32(TomarHastaSeparador(ref data));
                            // Discards the one '*'-terminated field between uiPagoDivisas and the
                            // IGTF rate without storing it.
                            data = data.Remove(0, data.IndexOf("*") + 1);
                            pRetornoMF.llTasaIGTF = Convert.ToDouble(TomarHastaSeparador(ref data));
                            pRetornoMF.llBaseIGTFFactura = Convert.ToDouble(TomarHastaSeparador(ref data));
                            pRetornoMF.llImpuestoIGTFFactura = Convert.ToDouble(TomarHastaSeparador(ref data));
                            pRetornoMF.llBaseIGTFNC = Convert.ToDouble(TomarHastaSeparador(ref data));
                            // The last value has no trailing '*', so the whole remaining text is
                            // parsed.
                            pRetornoMF.llImpuestoIGTFNC = Convert.ToDouble(data);
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// Works like ObtenerReporteMf but sends 'Y6' or 'Y8', uses a 2049-byte buffer and splits
        /// the reply on '*'. The reply must hold at least 53 values, indices 0 to 52, or indexing
        /// throws and the method returns UNKNOWN_ERROR.
        /// </summary>
        public ushort ObtenerReporteMf2(string sNumZ)
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[2049];
            try
            {
                NewMessage();
                string field;
                if (sNumZ.Length == 0)
                {
                    field = "Y6";
                    AddMessageField(ref field, 2);
                }
                else
                {
                    field = "Y8";
                    AddMessageField(ref field, 2);
                    field = sNumZ.PadLeft(4, '0');
                    AddMessageField(ref field, 4);
                }
                result = SendSerialMessage(2000);
                if (result != SUCCESS) return checked((ushort)result);
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    pRetornoMF2.sData = ReadResponseText(buffer);
                    if (TieneTexto(pRetornoMF2.sData))
                    {
                        string[] values = pRetornoMF2.sData.Split('*');
                        pRetornoMF2.uiUltNumZ = Convert.ToUInt16(values[0]);
                        pRetornoMF2.sFechaHoraUltNumZ = values[1];
                        // Amounts, rates and the tail totals are divided by 100 through
                        // Centesimas. Counts, document numbers and date strings are copied or
                        // parsed as sent.
                        pRetornoMF2.llBiVenta_E = Centesimas(values[2]);
                        pRetornoMF2.llBiVenta_G = Centesimas(values[3]);
                        pRetornoMF2.llBiVenta_R = Centesimas(values[4]);
                        pRetornoMF2.llBiVenta_A = Centesimas(values[5]);
                        pRetornoMF2.llIvaVenta_G = Centesimas(values[6]);
                        pRetornoMF2.llIvaVenta_R = Centesimas(values[7]);
                        pRetornoMF2.llIvaVenta_A = Centesimas(values[8]);
                        pRetornoMF2.llBiDev_E = Centesimas(values[9]);
                        pRetornoMF2.llBiDev_G = Centesimas(values[10]);
                        pRetornoMF2.llBiDev_R = Centesimas(values[11]);
                        pRetornoMF2.llBiDev_A = Centesimas(values[12]);
                        pRetornoMF2.llIvaDev_G = Centesimas(values[13]);
                        pRetornoMF2.llIvaDev_R = Centesimas(values[14]);
                        pRetornoMF2.llIvaDev_A = Centesimas(values[15]);
                        pRetornoMF2.llBiDes_E = Centesimas(values[16]);
                        pRetornoMF2.llBiDes_G = Centesimas(values[17]);
                        pRetornoMF2.llBiDes_R = Centesimas(values[18]);
                        pRetornoMF2.llBiDes_A = Centesimas(values[19]);
                        pRetornoMF2.llIvaDes_G = Centesimas(values[20]);
                        pRetornoMF2.llIvaDes_R = Centesimas(values[21]);
                        pRetornoMF2.llIvaDes_A = Centesimas(values[22]);
                        pRetornoMF2.llAlicuota_G = Centesimas(values[23]);
                        pRetornoMF2.llAlicuota_R = Centesimas(values[24]);
                        pRetornoMF2.llAlicuota_A = Centesimas(values[25]);
                        pRetornoMF2.uiTotalFacturasEmitidas = Convert.ToUInt32(values[26]);
                        pRetornoMF2.sFechaHoraUltFactura = values[27];
                        pRetornoMF2.uiTotalFacturasDiarias = Convert.ToUInt32(values[28]);
                        pRetornoMF2.uiTotalNfDiarias = Convert.ToUInt32(values[29]);
                        pRetornoMF2.uiUltimoNf = Convert.ToUInt32(values[30]);
                        pRetornoMF2.sFechaHoraUltNf = values[31];
                        pRetornoMF2.uiTotalFacturasAnulDiarias = Convert.ToUInt32(values[32]);
                        pRetornoMF2.uiUltimaFacturaAnulada = Convert.ToUInt32(values[33]);
                        pRetornoMF2.uiTotalNcDiarias = Convert.ToUInt32(values[34]);
                        pRetornoMF2.uiTotalNcEmitidas = Convert.ToUInt32(values[35]);
                        pRetornoMF2.sFechaHoraUltNc = values[36];
                        pRetornoMF2.uiTotalNcAnulDiarias = Convert.ToUInt32(values[37]);
                        pRetornoMF2.uiUltimaNcAnulada = Convert.ToUInt32(values[38]);
                        pRetornoMF2.uiTotalRmf = Convert.ToUInt32(values[39]);
                        pRetornoMF2.uiUltimoRmf = Convert.ToUInt32(values[40]);
                        pRetornoMF2.sFechaHoraUltRmf = values[41];
                        // The decimals count and currency abbreviation are fixed values rather
                        // than reply data. The serial and current date-time follow at indices 42
                        // and 43.
                        pRetornoMF2.uiNumDecimales = 2u;
                        pRetornoMF2.sAbreviacionMoneda = "Bs.";
                        pRetornoMF2.sSerial = values[42];
                        pRetornoMF2.sFechaHoraActual = values[43];
                        pRetornoMF2.llTotPercibidoFc = Centesimas(values[44]);
                        pRetornoMF2.llTotPercibidoNc = Centesimas(values[45]);
                        pRetornoMF2.llPagoDivisas = Centesimas(values[46]);
                        pRetornoMF2.sEstadoEnvio = values[47];
                        pRetornoMF2.llTasaIGTF = Centesimas(values[48]);
                        pRetornoMF2.llBaseIGTFFactura = Centesimas(values[49]);
                        pRetornoMF2.llImpuestoIGTFFactura = Centesimas(values[50]);
                        pRetornoMF2.llBaseIGTFNC = Centesimas(values[51]);
                        pRetornoMF2.llImpuestoIGTFNC = Centesimas(values[52]);
                    }
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// Sends 'Y0' and parses reply field 1 in order: 10 and 15 fixed characters, three
        /// '*'-terminated rates, then 1, 10, 3, 1, 10, 8 and 4 fixed characters. The descriptor,
        /// RIF, currency name and abbreviation are trimmed; the serial, date and time are not.
        /// </summary>
        public uint ObtenerReporteInformativo()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[513];
            try
            {
                NewMessage();
                string field = "Y0";
                AddMessageField(ref field, 2);
                result = SendSerialMessage(3000);
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    string data = ReadResponseText(buffer);
                    if (TieneTexto(data))
                    {
                        pRetornoMI.sDescriptorOrganismoHacienda = Strings.Trim(TomarFijo(ref data, 10));
                        pRetornoMI.sRif = Strings.Trim(TomarFijo(ref data, 15));
                        pRetornoMI.sTasa_1 = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMI.sTasa_2 = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMI.sTasa_3 = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoMI.sNumDecimales = Convert.ToUInt32(TomarFijo(ref data, 1));
                        pRetornoMI.sDescMoneda = Strings.Trim(TomarFijo(ref data, 10));
                        pRetornoMI.sAbreviacionMoneda = Strings.Trim(TomarFijo(ref data, 3));
                        pRetornoMI.sMetodoImpuesto = TomarFijo(ref data, 1);
                        pRetornoMI.sSerial = TomarFijo(ref data, 10);
                        pRetornoMI.sFecha = TomarFijo(ref data, 8);
                        pRetornoMI.sHora = TomarFijo(ref data, 4);
                        if (data != "")
                        {
                            // Drops the one character in front of the IGTF rate before parsing the
                            // rest as a number.
                            data = data.Remove(0, 1);
                            pRetornoMI.sTasaIGTF = Conversions.ToString(Convert.ToUInt32(data));
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends 'Y3' and parses four '*'-separated numbers into the counters. Trailing spaces
        /// after the last value are trimmed so that value still parses.
        /// </summary>
        public ushort ObtenerContadores()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[513];
            try
            {
                NewMessage();
                string field = "Y3";
                AddMessageField(ref field, 2);
                result = SendSerialMessage(3000);
                if (result != SUCCESS) return checked((ushort)result);
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    GetResponseField(buffer, ref length, 1);
                    string data = ReadResponseText(buffer);
                    if (TieneTexto(data))
                    {
                        pRetornoContadores.uiUltFacturaAbierta = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoContadores.uiUltFacturaAnulada = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        pRetornoContadores.uiUltNCAbierta = Convert.ToUInt32(TomarHastaSeparador(ref data));
                        data = Strings.RTrim(data);
                        pRetornoContadores.uiUltNCAnulada = Convert.ToUInt32(data);
                    }
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// Sends a code character built with Strings.Chr(176) and reads up to five fields, each
        /// with a fresh buffer and only when the previous one had text. Field 1 is a code from 1 to
        /// 4 mapped to a model name; any other code leaves the old name. Field 5, when present, is
        /// appended to the version after a dot, so v1.2 and 3 give v1.2.3.
        /// </summary>
        public ushort ObtenerInfoVcom()
        {
            uint length = 0;
            uint result;
            try
            {
                NewMessage();
                string field = Strings.Chr(176).ToString();
                AddMessageField(ref field, 1);
                result = SendSerialMessage(3000);
                if (result != SUCCESS) return checked((ushort)result);
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    string text = LeerCampoNuevo(ref length, 1);
                    if (TieneTexto(text))
                    {
                        switch (text)
                        {
                            case "1":
                                pRetornoObtenerInfoVcom.sModelo = "VCOM-IW";
                                break;
                            case "2":
                                pRetornoObtenerInfoVcom.sModelo = "ISC-DT/I";
                                break;
                            case "3":
                                pRetornoObtenerInfoVcom.sModelo = "VCOM-E";
                                break;
                            case "4":
                                pRetornoObtenerInfoVcom.sModelo = "ISC-DT/E";
                                break;
                        }
                        text = LeerCampoNuevo(ref length, 2);
                        if (TieneTexto(text))
                        {
                            pRetornoObtenerInfoVcom.sVersion = text;
                            text = LeerCampoNuevo(ref length, 3);
                            if (TieneTexto(text))
                            {
                                pRetornoObtenerInfoVcom.sTerminalId = text;
                                text = LeerCampoNuevo(ref length, 4);
                                if (TieneTexto(text))
                                {
                                    pRetornoObtenerInfoVcom.sMacAddr = text;
                                    text = LeerCampoNuevo(ref length, 5);
                                    if (TieneTexto(text))
                                        pRetornoObtenerInfoVcom.sVersion = pRetornoObtenerInfoVcom.sVersion + "." + text;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// Reads the IP address, SSID and a signal number. Each field is read only when the one
        /// before it had text.
        /// </summary>
        public ushort ObtenerInfoRed()
        {
            uint length = 0;
            uint result;
            try
            {
                NewMessage();
                string field = Strings.Chr(177).ToString();
                AddMessageField(ref field, 1);
                result = SendSerialMessage(3000);
                if (result != SUCCESS) return checked((ushort)result);
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                {
                    string text = LeerCampoNuevo(ref length, 1);
                    if (TieneTexto(text))
                    {
                        pRetornoObtenerInfoRed.sIpAddress = text;
                        text = LeerCampoNuevo(ref length, 2);
                        if (TieneTexto(text))
                        {
                            pRetornoObtenerInfoRed.sSsid = text;
                            text = LeerCampoNuevo(ref length, 3);
                            if (TieneTexto(text))
                            {
                                // Signal bands: above 95 is Excelent, 55 to 95 Very Good, 49 to 54
                                // Good, 30 to 48 Not Good, and 29 or below Bad, so 50 gives Good.
                                // A value outside the Int16 range throws and returns
                                // UNKNOWN_ERROR.
                                int signal = Convert.ToInt16(text);
                                if (signal > 95)
                                    pRetornoObtenerInfoRed.sSignalQty = "Excelent";
                                else if (signal > 54)
                                    pRetornoObtenerInfoRed.sSignalQty = "Very Good";
                                else if (signal > 48)
                                    pRetornoObtenerInfoRed.sSignalQty = "Good";
                                else if (signal > 29)
                                    pRetornoObtenerInfoRed.sSignalQty = "Not Good";
                                else
                                    pRetornoObtenerInfoRed.sSignalQty = "Bad";
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// A failed send returns its status and leaves sEstado unchanged. Only a completed exchange
        /// sets CONNECTED or DISCONNECTED.
        /// </summary>
        public ushort ObtenerEstadoConexion()
        {
            uint result;
            try
            {
                NewMessage();
                string field = Strings.Chr(180).ToString();
                AddMessageField(ref field, 1);
                result = SendSerialMessage(3000);
                if (result != SUCCESS) return checked((ushort)result);
                WaitWhileBusy();
                result = GetLastCommError();
                if (result == SUCCESS)
                    pRetornoObtenerEstadoConexion.sEstado = "CONNECTED";
                else
                    pRetornoObtenerEstadoConexion.sEstado = "DISCONNECTED";
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// Fields here are split with AddFieldSeparator: code, separator, SSID, separator,
        /// password. Each text is sent at its own length, with timeout 60000.
        /// </summary>
        public ushort EstablecerRedInalambrica(string sSsid, string sPassw)
        {
            uint result;
            try
            {
                NewMessage();
                string field = Strings.Chr(181).ToString();
                AddMessageField(ref field, 1);
                AddFieldSeparator();
                AddMessageField(ref sSsid, (uint)sSsid.Length);
                AddFieldSeparator();
                AddMessageField(ref sPassw, (uint)sPassw.Length);
                result = SendSerialMessage(60000);
                if (result != SUCCESS) return checked((ushort)result);
                WaitWhileBusy();
                result = GetLastCommError();
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// Calls ObtenerInfoVcom first and ignores its status, so EsModeloWifi sees the model as of
        /// that call. For the two matching models the URL is reply field 1 as it stands. Other
        /// models send host, path and an optional port, so host H, path /P and port N give H:N/P,
        /// and without a port H/P.
        /// </summary>
        public ushort ObtenerUrl()
        {
            uint length = 0;
            ushort result;
            byte[] buffer = new byte[513];
            ObtenerInfoVcom();
            try
            {
                NewMessage();
                string field = Strings.Chr(179).ToString();
                AddMessageField(ref field, 1);
                // result is a ushort here, so a send status above 65535 throws in the checked cast
                // and becomes UNKNOWN_ERROR through the catch.
                result = checked((ushort)SendSerialMessage(3000));
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = checked((ushort)GetLastCommError());
                if (result == SUCCESS)
                {
                    if (EsModeloWifi())
                    {
                        GetResponseField(buffer, ref length, 1);
                        string text = ReadResponseText(buffer);
                        if (TieneTexto(text)) pRetornoObtenerUrl.sUrl = text;
                    }
                    else
                    {
                        GetResponseField(buffer, ref length, 1);
                        string text = ReadResponseText(buffer);
                        if (TieneTexto(text))
                        {
                            string host = text;
                            text = LeerCampo(buffer, ref length, 2);
                            if (TieneTexto(text))
                            {
                                string path = text;
                                text = LeerCampo(buffer, ref length, 3);
                                if (TieneTexto(text))
                                    pRetornoObtenerUrl.sUrl = host + ":" + text + path;
                                else
                                    pRetornoObtenerUrl.sUrl = host + path;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = (ushort)UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Reads the whole received frame rather than separate fields, decodes it as UTF-8, and
        /// removes STX, ETX, ACK and NUL characters. The status returned is GetReceivedFrame's
        /// rather than GetLastCommError's, and the timeout is 90000.
        /// </summary>
        public ushort ObtenerListaRedes()
        {
            uint length = 0;
            uint result;
            byte[] buffer = new byte[4001];
            try
            {
                NewMessage();
                string field = Strings.Chr(191).ToString();
                AddMessageField(ref field, 1);
                result = SendSerialMessage(90000);
                if (result != SUCCESS) return checked((ushort)result);
                WaitWhileBusy();
                result = GetReceivedFrame(buffer, ref length);
                if (length > 0)
                    pRetornoObtenerListaRedes.sListaRedes = Encoding.UTF8.GetString(buffer).Replace(STX.ToString(), "").Replace(ETX.ToString(), "").Replace(ACK.ToString(), "").Replace("\0", "");
                else
                    pRetornoObtenerListaRedes.sListaRedes = "";
            }
            catch (Exception)
            {
                result = UNKNOWN_ERROR;
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// The counterpart of ObtenerUrl. The two matching models receive the URL as one field;
        /// other models receive host, path and port as three separated fields.
        /// </summary>
        public ushort EstablecerUrl(string sUrl)
        {
            ushort result;
            ObtenerInfoVcom();
            try
            {
                NewMessage();
                string field = Strings.Chr(183).ToString();
                AddMessageField(ref field, 1);
                AddFieldSeparator();
                if (EsModeloWifi())
                {
                    AddMessageField(ref sUrl, (uint)sUrl.Length);
                }
                else
                {
                    string port = "";
                    string host;
                    sUrl = sUrl.Remove(0, 7);
                    int position = sUrl.IndexOf(":");
                    if (position > 0)
                    {
                        host = "http://" + Strings.Left(sUrl, position);
                        sUrl = sUrl.Remove(0, position + 1);
                        position = sUrl.IndexOf("/");
                        port = Strings.Left(sUrl, position);
                        sUrl = sUrl.Remove(0, position);
                    }
                    else
                    {
                        // Without a ':' the port is sent empty. If there is no '/', Left receives
                        // -1 and throws, which returns UNKNOWN_ERROR.
                        position = sUrl.IndexOf("/");
                        host = "http://" + Strings.Left(sUrl, position);
                        sUrl = sUrl.Remove(0, position);
                    }
                    // The fields go out in the order host, path, port, which differs from their
                    // order in the URL text.
                    AddMessageField(ref host, (uint)host.Length);
                    AddFieldSeparator();
                    AddMessageField(ref sUrl, (uint)sUrl.Length);
                    AddFieldSeparator();
                    AddMessageField(ref port, (uint)port.Length);
                }
                result = checked((ushort)SendSerialMessage(3000));
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = checked((ushort)GetLastCommError());
            }
            catch (Exception)
            {
                result = (ushort)UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Sends a code character, a separator and sKey at its own length. No reply data are read.
        /// </summary>
        public ushort EstablecerClave(string sKey)
        {
            ushort result;
            try
            {
                NewMessage();
                string field = Strings.Chr(184).ToString();
                AddMessageField(ref field, 1);
                AddFieldSeparator();
                AddMessageField(ref sKey, (uint)sKey.Length);
                result = checked((ushort)SendSerialMessage(3000));
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = checked((ushort)GetLastCommError());
            }
            catch (Exception)
            {
                result = (ushort)UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Accepts any object. Its text comes from Conversions.ToString and its length from a
        /// late-bound Length property, so a string works, while an object without Length throws and
        /// the method returns UNKNOWN_ERROR. The timeout is 90000.
        /// </summary>
        public ushort ActualizarFw(object sFwName)
        {
            ushort result;
            try
            {
                NewMessage();
                string field = Strings.Chr(190).ToString();
                AddMessageField(ref field, 1);
                AddFieldSeparator();
                field = Conversions.ToString(sFwName);
                AddMessageField(ref field, Conversions.ToUInteger(NewLateBinding.LateGet(sFwName, null, "Length", new object[0], null, null, null)));
                result = checked((ushort)SendSerialMessage(90000));
                if (result != SUCCESS) return result;
                WaitWhileBusy();
                result = checked((ushort)GetLastCommError());
            }
            catch (Exception)
            {
                result = (ushort)UNKNOWN_ERROR;
            }
            return result;
        }

        #endregion

        #region "COM interface s"

        /// <summary>
        /// The DispIds fix each member's dispatch number for late-bound COM clients, so renumbering
        /// or reusing an id breaks clients bound to the old numbers. A new member needs an unused
        /// id here and a matching public implementation in the class.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        [System.Runtime.InteropServices.Guid("50794679-686e-46c0-9d1a-64172e3da0de")]
        public interface _VmaxComClass
        {
            /// <summary>
            /// Ids 1 to 19 are the read-only result properties, which return copies of the stored
            /// structs; the methods start at 20.
            /// </summary>
            [System.Runtime.InteropServices.DispId(1)]
            stRetornoStatus RetornoObtenerEstado { [System.Runtime.InteropServices.DispId(1)] get; }
            [System.Runtime.InteropServices.DispId(2)]
            stRetornoStatusImpresora RetornoStatusImpresora { [System.Runtime.InteropServices.DispId(2)] get; }
            [System.Runtime.InteropServices.DispId(3)]
            stRetornoObtenerVersionFirmware RetornoVersionFirmware { [System.Runtime.InteropServices.DispId(3)] get; }
            [System.Runtime.InteropServices.DispId(4)]
            stRetornoObtenerCaracteristicasFirmware RetornoObtenerCaracteristicasFirmware { [System.Runtime.InteropServices.DispId(4)] get; }
            [System.Runtime.InteropServices.DispId(5)]
            stRetornoObtenerDatosSerializacion RetornoObtenerDatosSerializacion { [System.Runtime.InteropServices.DispId(5)] get; }
            [System.Runtime.InteropServices.DispId(6)]
            stRetornoObtenerFechaHora RetornoObtenerFechaHora { [System.Runtime.InteropServices.DispId(6)] get; }
            [System.Runtime.InteropServices.DispId(7)]
            stRetornoObtenerDatosFiscalizacion RetornoObtenerDatosFiscalizacion { [System.Runtime.InteropServices.DispId(7)] get; }
            [System.Runtime.InteropServices.DispId(8)]
            stRetornoAbrirFactura RetornoAbrirFactura { [System.Runtime.InteropServices.DispId(8)] get; }
            [System.Runtime.InteropServices.DispId(9)]
            stRetornoMF RetornoMF { [System.Runtime.InteropServices.DispId(9)] get; }
            [System.Runtime.InteropServices.DispId(10)]
            stRetornoMF2 RetornoMF2 { [System.Runtime.InteropServices.DispId(10)] get; }
            [System.Runtime.InteropServices.DispId(11)]
            stRetornoMI RetornoMI { [System.Runtime.InteropServices.DispId(11)] get; }
            [System.Runtime.InteropServices.DispId(12)]
            stRetornoContadores RetornoContadores { [System.Runtime.InteropServices.DispId(12)] get; }
            [System.Runtime.InteropServices.DispId(13)]
            stRetornoSubtotal RetornoSubtotal { [System.Runtime.InteropServices.DispId(13)] get; }
            [System.Runtime.InteropServices.DispId(14)]
            stRetornoObtenerInfoVcom RetornoObtenerInfoVcom { [System.Runtime.InteropServices.DispId(14)] get; }
            [System.Runtime.InteropServices.DispId(15)]
            stRetornoObtenerInfoRed RetornoObtenerInfoRed { [System.Runtime.InteropServices.DispId(15)] get; }
            [System.Runtime.InteropServices.DispId(16)]
            stRetornoObtenerEstadoConexion RetornoObtenerEstadoConexion { [System.Runtime.InteropServices.DispId(16)] get; }
            [System.Runtime.InteropServices.DispId(17)]
            stRetornoObtenerUrl RetornoObtenerUrl { [System.Runtime.InteropServices.DispId(17)] get; }
            [System.Runtime.InteropServices.DispId(18)]
            stRetornoObtenerListaRedes RetornoObtenerListaRedes { [System.Runtime.InteropServices.DispId(18)] get; }
            [System.Runtime.InteropServices.DispId(19)]
            stRetornoSubtotalIT RetornoSubtotalIT { [System.Runtime.InteropServices.DispId(19)] get; }
            [System.Runtime.InteropServices.DispId(20)]
            void GetVersion(ref string sVersion);
            [System.Runtime.InteropServices.DispId(21)]
            bool VersionNetFrameWork(ref string sVersion);
            [System.Runtime.InteropServices.DispId(22)]
            uint AbrirPuerto(string sPort);
            [System.Runtime.InteropServices.DispId(23)]
            uint CerrarPuerto();
            [System.Runtime.InteropServices.DispId(24)]
            uint ObtenerEstado();
            [System.Runtime.InteropServices.DispId(25)]
            uint ObtenerEstadoImpresora();
            [System.Runtime.InteropServices.DispId(26)]
            uint ObtenerVersionFirmware();
            [System.Runtime.InteropServices.DispId(27)]
            uint ObtenerCaracteristicasFirmware();
            [System.Runtime.InteropServices.DispId(28)]
            uint ObtenerDatosSerializacion();
            [System.Runtime.InteropServices.DispId(29)]
            uint ConfigurarFechaHora(string sFecha, string sHora);
            [System.Runtime.InteropServices.DispId(30)]
            uint ObtenerFechaHora();
            [System.Runtime.InteropServices.DispId(31)]
            uint ObtenerAnchoCarro();
            [System.Runtime.InteropServices.DispId(32)]
            uint ConfigurarDatosFiscalizacion(string sRazonSocialContribuyente, string sDireccionFiscalContribuyente, string sRifContribuyente, ushort usTasa1, ushort usTasa2, ushort usTasa3, uint uiKey = 0u);
            [System.Runtime.InteropServices.DispId(33)]
            uint ConfigurarRif(string sRifContribuyente, uint uiKey = 0u);
            [System.Runtime.InteropServices.DispId(34)]
            uint ObtenerDatosFiscalizacion();
            [System.Runtime.InteropServices.DispId(35)]
            uint ConfigurarLineasEncabezado(ushort usNumLinea, string sTexto);
            [System.Runtime.InteropServices.DispId(36)]
            uint ObtenerLineasEncabezado(ushort usNumLinea);
            [System.Runtime.InteropServices.DispId(37)]
            uint ConfigurarLineasCola(ushort usNumLinea, string sTexto);
            [System.Runtime.InteropServices.DispId(38)]
            uint ObtenerLineasCola(ushort usNumLinea);
            [System.Runtime.InteropServices.DispId(39)]
            uint ConfigurarFuente(byte bFuente, byte bAnchoCarro = 0, byte bTamPapel = 0);
            [System.Runtime.InteropServices.DispId(40)]
            uint ObtenerFuente();
            [System.Runtime.InteropServices.DispId(41)]
            uint ObtenerInfoSD();
            [System.Runtime.InteropServices.DispId(42)]
            uint Reset();
            [System.Runtime.InteropServices.DispId(43)]
            uint AvanzarLinea();
            [System.Runtime.InteropServices.DispId(44)]
            uint AbrirCajonDinero(byte bCajon);
            [System.Runtime.InteropServices.DispId(45)]
            uint AbrirCF(string sRazonSocial, string sRif, string sTipo, string sNCD, string SMaquina, string sFecha, string sHora, int iCw = 40);
            [System.Runtime.InteropServices.DispId(46)]
            uint AbrirCF2(string sRazonSocial, string sRif, string sTipo, string sNCD, string SMaquina, string sFecha, string sHora, int iCw = 40);
            [System.Runtime.InteropServices.DispId(47)]
            uint Item(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40);
            [System.Runtime.InteropServices.DispId(48)]
            uint Item2(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, string sUnidad, int iCW = 40);
            [System.Runtime.InteropServices.DispId(49)]
            uint ItemDesc(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40);
            [System.Runtime.InteropServices.DispId(50)]
            uint ItemDev(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40);
            [System.Runtime.InteropServices.DispId(51)]
            uint Subtotal();
            [System.Runtime.InteropServices.DispId(52)]
            uint SubtotalT_sinRetorno(string sMontoPago);
            [System.Runtime.InteropServices.DispId(53)]
            uint SubtotalT(string sMontoPago);
            [System.Runtime.InteropServices.DispId(54)]
            uint DescuentoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP = "");
            [System.Runtime.InteropServices.DispId(55)]
            uint RecargoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP = "");
            [System.Runtime.InteropServices.DispId(56)]
            ushort PagoCF(string sMontoPago, string sDescripcionPago, int sTipo);
            [System.Runtime.InteropServices.DispId(57)]
            uint Cancelar();
            [System.Runtime.InteropServices.DispId(58)]
            uint Cerrar();
            [System.Runtime.InteropServices.DispId(59)]
            uint Cerrar2(string sExtraTrailer1, string sExtraTrailer2, string sExtraTrailer3, string sExtraTrailer4, int iCw = 48);
            [System.Runtime.InteropServices.DispId(60)]
            uint ReimprimirDocumento(string sTipo, string sNumero);
            [System.Runtime.InteropServices.DispId(61)]
            uint AbrirDNF();
            [System.Runtime.InteropServices.DispId(62)]
            uint CerrarDNF();
            [System.Runtime.InteropServices.DispId(63)]
            uint TextoNoFiscal(string sLinea);
            [System.Runtime.InteropServices.DispId(64)]
            uint TextoNoFiscalEnriquecido(string lineaComen, bool m_bNegrita, bool m_bDobleAlto, bool m_bDobleAncho, bool m_bSubrayado, bool m_bReducido, bool m_bCodigoBarra, ushort nTipoCodigoBarra, string m_strAlto, string m_nAncho, ushort m_nImprime);
            [System.Runtime.InteropServices.DispId(65)]
            uint AbrirGavetaDinero(string sOption = "0");
            [System.Runtime.InteropServices.DispId(66)]
            uint ReporteX();
            [System.Runtime.InteropServices.DispId(67)]
            uint ReporteZ();
            [System.Runtime.InteropServices.DispId(68)]
            uint ReporteMfNumZ(string sNumZini, string sNumZfin);
            [System.Runtime.InteropServices.DispId(69)]
            uint ReporteMfFecha(string sFechaZini, string sFechaZfin);
            [System.Runtime.InteropServices.DispId(70)]
            ushort ObtenerReporteMf(string sNumZ);
            [System.Runtime.InteropServices.DispId(71)]
            ushort ObtenerReporteMf2(string sNumZ);
            [System.Runtime.InteropServices.DispId(72)]
            uint ObtenerReporteInformativo();
            [System.Runtime.InteropServices.DispId(73)]
            ushort ObtenerContadores();
            [System.Runtime.InteropServices.DispId(74)]
            ushort ObtenerInfoVcom();
            [System.Runtime.InteropServices.DispId(75)]
            ushort ObtenerInfoRed();
            [System.Runtime.InteropServices.DispId(76)]
            ushort ObtenerEstadoConexion();
            [System.Runtime.InteropServices.DispId(77)]
            ushort EstablecerRedInalambrica(string sSsid, string sPassw);
            [System.Runtime.InteropServices.DispId(78)]
            ushort ObtenerUrl();
            [System.Runtime.InteropServices.DispId(79)]
            ushort ObtenerListaRedes();
            [System.Runtime.InteropServices.DispId(80)]
            ushort EstablecerUrl(string sUrl);
            [System.Runtime.InteropServices.DispId(81)]
            ushort EstablecerClave(string sKey);
            [System.Runtime.InteropServices.DispId(82)]
            ushort ActualizarFw(object sFwName);
        }

        #endregion
    }
}
