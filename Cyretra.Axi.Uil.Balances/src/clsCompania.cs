/*
 * Holds one company's settings for the balance reports and converts them to and from XML. The
 * constructor creates empty level, period and account-definition collections, so ParseToEntity can
 * fill them with Add straight away. ParseToXml builds a Compania element holding the scalar fields
 * plus nested Periodos and NivelesDeCuenta elements. ParseToEntity looks for Compania, Niveles,
 * Periodos and DefinicionCuentas as direct children of the parsed root. The period helpers search
 * Periodos by ConsecutivoPeriodo and fall back to a fixed 1900 date when no period matches.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using LibCyretra.Base;
using LibCyretra.Aos.Base;

namespace Cyretra.Axi.Uil.Balances {
    /// <summary>
    /// Derives from clsModelBase, which supplies the OnPropertyChanged method that the setters
    /// below call.
    /// </summary>
    public class clsCompania : clsModelBase {
        private int _consecutivoCompania;
        private string _codigo;
        private string _nombre;
        private string _numeroDeRIF;
        private string _nombreMoneda;
        private bool _usaCostoDeVentas;
        private bool _usaCeroALaDerecha;
        private bool _usaCuentasDeOrden;
        private bool _usaDatosParaLaFirmaEnInformes;
        private bool _usaValidacionFechasReconversion;
        private List<clsPeriodo> _periodos;
        private LibCollRelatedStrings _nivelesDeCuenta;

        /// <summary>
        /// Assigns through the properties, so each collection starts empty rather than null.
        /// ParseToEntity relies on this when it calls Add on NivelesDeCuenta, Periodos and
        /// DefinicionCuentas.
        /// </summary>
        public clsCompania() {
            NivelesDeCuenta = new LibCollRelatedStrings();
            Periodos = new List<clsPeriodo>();
            DefinicionCuentas = new Dictionary<string, string>();
        }

        /// <summary>
        /// Each setter below stores the value and then calls OnPropertyChanged with the property's
        /// name as a literal string. It does this on every assignment, without comparing to the old
        /// value, so renaming a property means changing its string too.
        /// </summary>
        public int ConsecutivoCompania {
            get { return _consecutivoCompania; }
            set {
                _consecutivoCompania = value;
                OnPropertyChanged("ConsecutivoCompania");
            }
        }

        public string Codigo {
            get { return _codigo; }
            set {
                _codigo = value;
                OnPropertyChanged("Codigo");
            }
        }

        public string Nombre {
            get { return _nombre; }
            set {
                _nombre = value;
                OnPropertyChanged("Nombre");
            }
        }

        public string NumeroDeRIF {
            get { return _numeroDeRIF; }
            set {
                _numeroDeRIF = value;
                OnPropertyChanged("NumeroDeRIF");
            }
        }

        public string NombreMoneda {
            get { return _nombreMoneda; }
            set {
                _nombreMoneda = value;
                OnPropertyChanged("NombreMoneda");
            }
        }

        public bool UsaCostoDeVentas {
            get { return _usaCostoDeVentas; }
            set {
                _usaCostoDeVentas = value;
                OnPropertyChanged("UsaCostoDeVentas");
            }
        }

        public bool UsaCeroALaDerecha {
            get { return _usaCeroALaDerecha; }
            set {
                _usaCeroALaDerecha = value;
                OnPropertyChanged("UsaCeroALaDerecha");
            }
        }

        public bool UsaCuentasDeOrden {
            get { return _usaCuentasDeOrden; }
            set {
                _usaCuentasDeOrden = value;
                OnPropertyChanged("UsaCuentasDeOrden");
            }
        }

        public bool UsaDatosParaLaFirmaEnInformes {
            get { return _usaDatosParaLaFirmaEnInformes; }
            set {
                _usaDatosParaLaFirmaEnInformes = value;
                OnPropertyChanged("UsaDatosParaLaFirmaEnInformes");
            }
        }

        public bool UsaValidacionFechasReconversion {
            get { return _usaValidacionFechasReconversion; }
            set {
                _usaValidacionFechasReconversion = value;
                OnPropertyChanged("UsaValidacionFechasReconversion");
            }
        }

        /// <summary>
        /// Internal, so only this assembly can read or replace the list. Assigning null here would
        /// make FindPeriodo and ParsePeriodosToXml throw when their foreach enumerates it.
        /// </summary>
        internal List<clsPeriodo> Periodos {
            get {
                return _periodos;
            }
            set {
                _periodos = value;
                OnPropertyChanged("Periodos");
            }
        }

        public LibCollRelatedStrings NivelesDeCuenta {
            get {
                return _nivelesDeCuenta;
            }
            set {
                _nivelesDeCuenta = value;
                OnPropertyChanged("NivelesDeCuenta");
            }
        }
        /// <summary>
        /// Auto-property with no change notification. In this class ParseToEntity fills it, keyed
        /// by each item's Nombre with its Codigo as the value.
        /// </summary>
        public Dictionary<string, string> DefinicionCuentas { get; set; }



        /// <summary>
        /// UsaCeroALaDerecha is written with the other flags, so it keeps its value after a save
        /// and reload.
        /// </summary>
        internal XElement ParseToXml() {
            // Flags are written with LibConvert.BoolToSN and read back in ParseToEntity with
            // SNToBool. The periods element comes before the levels element, and both sit inside
            // Compania.
            return new XElement("Compania",
                new XElement("ConsecutivoCompania", ConsecutivoCompania),
                new XElement("Codigo", Codigo),
                new XElement("Nombre", Nombre),
                new XElement("NumeroDeRIF", NumeroDeRIF),
                new XElement("NombreMoneda", NombreMoneda),
                new XElement("UsaCostoDeVentas", LibConvert.BoolToSN(UsaCostoDeVentas)),
                new XElement("UsaCeroALaDerecha", LibConvert.BoolToSN(UsaCeroALaDerecha)),
                new XElement("UsaCuentasDeOrden", LibConvert.BoolToSN(UsaCuentasDeOrden)),
                new XElement("UsaDatosParaLaFirmaEnInformes", LibConvert.BoolToSN(UsaDatosParaLaFirmaEnInformes)),
                new XElement("UsaValidacionFechasReconversion", LibConvert.BoolToSN(UsaValidacionFechasReconversion)),
                ParsePeriodosToXml(),
                ParseNivelesDeCuentaToXml()
            );
        }

        internal static clsCompania ParseToEntity(string valCurrentParameters) {
            clsCompania result = new clsCompania();
            // XElement.Parse throws on a null or malformed string, so bad input ends in an
            // exception rather than an empty company.
            XElement rootRecord = XElement.Parse(valCurrentParameters);
            // Compania must be a direct child of the parsed root. If it is missing, including when
            // the root element is itself Compania, the result keeps the constructor defaults: null
            // strings, zero, false flags and empty collections. The Niveles, Periodos and
            // DefinicionCuentas sections are read only inside this branch.
            if (rootRecord != null && !Equals(rootRecord.Element("Compania"), null)) {
                XElement element = rootRecord.Element("Compania");
                // Each element is optional: a missing one leaves the default in place. An empty
                // one is still assigned, which for the string fields gives an empty string.
                if (!Equals(element.Element("ConsecutivoCompania"), null)) {
                    result.ConsecutivoCompania = LibConvert.ToInt(element.Element("ConsecutivoCompania").Value);
                }
                if (!Equals(element.Element("Codigo"), null)) {
                    result.Codigo = element.Element("Codigo").Value;
                }
                if (!Equals(element.Element("Nombre"), null)) {
                    result.Nombre = element.Element("Nombre").Value;
                }
                if (!Equals(element.Element("NumeroDeRIF"), null)) {
                    result.NumeroDeRIF = element.Element("NumeroDeRIF").Value;
                }
                if (!Equals(element.Element("NombreMoneda"), null)) {
                    result.NombreMoneda = element.Element("NombreMoneda").Value;
                }
                if (!Equals(element.Element("UsaCostoDeVentas"), null)) {
                    result.UsaCostoDeVentas = LibConvert.SNToBool(element.Element("UsaCostoDeVentas").Value);
                }
                if (!Equals(element.Element("UsaCeroALaDerecha"), null)) {
                    result.UsaCeroALaDerecha = LibConvert.SNToBool(element.Element("UsaCeroALaDerecha").Value);
                }
                if (!Equals(element.Element("UsaCuentasDeOrden"), null)) {
                    result.UsaCuentasDeOrden = LibConvert.SNToBool(element.Element("UsaCuentasDeOrden").Value);
                }
                if (!Equals(element.Element("UsaDatosParaLaFirmaEnInformes"), null)) {
                    result.UsaDatosParaLaFirmaEnInformes = LibConvert.SNToBool(element.Element("UsaDatosParaLaFirmaEnInformes").Value);
                }
                if (!Equals(element.Element("UsaValidacionFechasReconversion"), null)) {
                    result.UsaValidacionFechasReconversion = LibConvert.SNToBool(element.Element("UsaValidacionFechasReconversion").Value);
                }
                // Levels are read from a Niveles element beside Compania, not inside it. Children
                // of any name are accepted, and a child lacking DisplayValue or DbValue is skipped
                // without error.
                if (!Equals(rootRecord.Element("Niveles"), null)) {
                    foreach (XElement item in rootRecord.Element("Niveles").Elements()) {
                        if (!Equals(item.Element("DisplayValue"), null) && !Equals(item.Element("DbValue"), null)) {
                            string displayValue = item.Element("DisplayValue").Value;
                            string dbValue = item.Element("DbValue").Value;
                            result.NivelesDeCuenta.Add(displayValue, dbValue);
                        }
                    }
                }
                // Every child of Periodos, whatever its name, is handed to
                // clsPeriodo.ParseToEntity and appended in document order.
                if (!Equals(rootRecord.Element("Periodos"), null)) {
                    foreach (XElement item in rootRecord.Element("Periodos").Elements()) {
                        clsPeriodo currentPeriodo = clsPeriodo.ParseToEntity(item);
                        result.Periodos.Add(currentPeriodo);
                    }
                }
                if (!Equals(rootRecord.Element("DefinicionCuentas"), null)) {
                    foreach (XElement item in rootRecord.Element("DefinicionCuentas").Elements()) {
                        // Pairs missing Nombre or Codigo are skipped. Dictionary.Add throws
                        // ArgumentException on a repeated Nombre, which ends the whole parse.
                        if (!Equals(item.Element("Nombre"), null) && !Equals(item.Element("Codigo"), null)) {
                            string displayValue = item.Element("Nombre").Value;
                            string dbValue = item.Element("Codigo").Value;
                            result.DefinicionCuentas.Add(displayValue, dbValue);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one GpResult per level in collection order, with DbValue before DisplayValue. An
        /// empty collection yields an empty NivelesDeCuenta element.
        /// </summary>
        private XElement ParseNivelesDeCuentaToXml() {
            XElement result = new XElement("NivelesDeCuenta");
            foreach (LibItemRelatedStrings item in NivelesDeCuenta) {
                result.Add(new XElement("GpResult",
                    new XElement("DbValue", item.DbValue),
                    new XElement("DisplayValue", item.DisplayValue)
                 ));
            }
            return result;
        }

        /// <summary>
        /// Each period serialises itself through clsPeriodo.ParseToXml, in list order.
        /// </summary>
        private XElement ParsePeriodosToXml() {
            XElement result = new XElement("Periodos");
            foreach (var periodo in this.Periodos) {
                result.Add(periodo.ParseToXml());
            }
            return result;
        }

        /// <summary>
        /// Returns the opening date of the period with that ConsecutivoPeriodo, or new
        /// DateTime(1900, 1, 1) when FindPeriodo finds none. A caller cannot tell a missing period
        /// from a stored date equal to that fallback.
        /// </summary>
        internal DateTime FechaAperturaDelPeriodo(int valConsecutivoPeriodo) {
            clsPeriodo currentPeriodo = FindPeriodo(valConsecutivoPeriodo);
            if (currentPeriodo != null) {
                return currentPeriodo.FechaApertura;
            }
            return new DateTime(1900, 1, 1);
        }

        internal DateTime FechaCierreDelPeriodo(int valConsecutivoPeriodo) {
            clsPeriodo currentPeriodo = FindPeriodo(valConsecutivoPeriodo);
            if (currentPeriodo != null) {
                return currentPeriodo.FechaCierre;
            }
            return new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// Looks up the period numbered one less, so for period 5 it returns the closing date of
        /// period 4. If the numbering has a gap, or for period 1 when no period 0 exists, it
        /// returns the 1900 fallback.
        /// </summary>
        internal DateTime FechaCierreDelPeriodoAnt(int valConsecutivoPeriodo) {
            clsPeriodo currentPeriodo = FindPeriodo(valConsecutivoPeriodo - 1);
            if (currentPeriodo != null) {
                return currentPeriodo.FechaCierre;
            }
            return new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// Linear search that stops at the first match, so with duplicate ConsecutivoPeriodo values
        /// the earliest one in the list wins. Returns null when nothing matches.
        /// </summary>
        internal clsPeriodo FindPeriodo(int valConsecutivoPeriodo) {
            clsPeriodo result = null;
            foreach (clsPeriodo item in this.Periodos) {
                if (item.ConsecutivoPeriodo == valConsecutivoPeriodo) {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// For Nombre "N" and NumeroDeRIF "R" the text is "N - RIF R". A null part concatenates as
        /// an empty string, so a null NumeroDeRIF gives "N - RIF ".
        /// </summary>
        internal string NombreCompaniaParaInformes() {
            return (Nombre + " - RIF " + NumeroDeRIF);
        }

        internal string ExpresadoEnMonedaLocal() {
            // Aún no se aborda como parametrizable, por ahora nos aseguraremos de que en la compañía siempre esté parametrizado la moneda local y los nombres
            // se usarán tal cual para construir los títulos de los informes (Balance General y Estado de Resultados).
            return "Expresado en : " + NombreMoneda;
        }

        /// <summary>
        /// Returns Nombre, which stays null when the company was parsed without a Nombre element.
        /// </summary>
        public override string ToString() {
            return Nombre;
        }
    } // class clsCompania
} // namespace Cyretra.Axi.Uil.Balances
