/*
 * Models one accounting period of a company for data binding: each setter stores its field and
 * calls OnPropertyChanged with the property's name. Two read-only display strings are derived from
 * the opening and closing dates, and ToString returns the year-range name so lists and combos can
 * show it. ParseToXml writes the stored properties under a GpResult element, and ParseToEntity
 * reads any subset of them back. clsWrpBalance builds the current period from the Periodo element
 * of the report parameters through ParseToEntity.
 */
using System;
using System.Xml.Linq;
using LibCyretra.Base;
using LibCyretra.Aos.Base;
using LibCyretra.Navigator;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Aos.Base.Dal;
using LibCyretra.Aos.UI.Abs;

namespace Cyretra.Axi.Uil.Balances {
    public class clsPeriodo : clsModelBase {
        private int _consecutivoCompania;
        private int _consecutivoPeriodo;
        private DateTime _fechaApertura;
        private DateTime _fechaCierre;
        private int _consecutivoBaseIPCFiscal;
        private int _consecutivoBaseIPCDpc10;
        private bool _permitirMetodoMixto;
        private bool _permitirOrigenAnualPromedio;
        private bool _esAnoBaseDpc10;
        private eMetodoCalculoCostoDeVenta _metodoCalculoCostoDeVenta;
        #region Propiedades

        /// <summary>
        /// Every setter calls OnPropertyChanged on each assignment, without comparing against the
        /// old value, so bindings are notified even when nothing changed.
        /// </summary>
        public int ConsecutivoCompania {
            get { return _consecutivoCompania; }
            set {
                _consecutivoCompania = value;
                OnPropertyChanged("ConsecutivoCompania");
            }
        }
        public int ConsecutivoPeriodo {
            get { return _consecutivoPeriodo; }
            set {
                _consecutivoPeriodo = value;
                OnPropertyChanged("ConsecutivoPeriodo");
            }
        }
        public DateTime FechaApertura {
            get { return _fechaApertura; }
            set {
                _fechaApertura = value;
                OnPropertyChanged("FechaApertura");
            }
        }
        public DateTime FechaCierre {
            get { return _fechaCierre; }
            set {
                _fechaCierre = value;
                OnPropertyChanged("FechaCierre");
            }
        }
        public int ConsecutivoBaseIPCFiscal {
            get { return _consecutivoBaseIPCFiscal; }
            set {
                _consecutivoBaseIPCFiscal = value;
                OnPropertyChanged("ConsecutivoBaseIPCFiscal");
            }
        }
        public int ConsecutivoBaseIPCDpc10 {
            get { return _consecutivoBaseIPCDpc10; }
            set {
                _consecutivoBaseIPCDpc10 = value;
                OnPropertyChanged("ConsecutivoBaseIPCDpc10");
            }
        }
        public bool PermitirMetodoMixto {
            get { return _permitirMetodoMixto; }
            set {
                _permitirMetodoMixto = value;
                OnPropertyChanged("PermitirMetodoMixto");
            }
        }
        public bool PermitirOrigenAnualPromedio {
            get { return _permitirOrigenAnualPromedio; }
            set {
                _permitirOrigenAnualPromedio = value;
                OnPropertyChanged("PermitirOrigenAnualPromedio");
            }
        }
        public bool EsAnoBaseDpc10 {
            get { return _esAnoBaseDpc10; }
            set {
                _esAnoBaseDpc10 = value;
                OnPropertyChanged("EsAnoBaseDpc10");
            }
        }
		public eMetodoCalculoCostoDeVenta MetodoCalculoCostoDeVenta {
			get { return _metodoCalculoCostoDeVenta; }
			set {
				_metodoCalculoCostoDeVenta = value;
				OnPropertyChanged("MetodoCalculoCostoDeVenta");
			}
		}
        #endregion //Propiedades

        #region Propiedades que no estan en la base de datos

        /// <summary>
        /// Uses only the years of the two dates. 2019-01-01 to 2019-12-31 gives "2019-2019", and
        /// 2019-10-01 to 2020-09-30 gives "2019-2020". It is computed on each read, and changing a
        /// date raises no notification under this name.
        /// </summary>
        public string NombreDePeriodo {
            get { 
                string result = FechaApertura.Year.ToString() + "-" + FechaCierre.Year.ToString();
                return result; 
            }
        }
        /// <summary>
        /// Joins the two dates as formatted by LibConvert.ToStr, with " - " between them. It is
        /// recomputed on each read and is neither stored nor written to XML.
        /// </summary>
        public string FechaAperturaCierre {
            get {
                string result = LibConvert.ToStr(FechaApertura) + " - " + LibConvert.ToStr(FechaCierre);
                return result;
            }
        }
        #endregion //Propiedades que no estan en la base de datos

        /// <summary>
        /// Lets a bound list or combo of periods show the year range, such as "2019-2020", with no
        /// template.
        /// </summary>
        public override string ToString() {
            return NombreDePeriodo;
        }

        /// <summary>
        /// Writes every stored property but neither computed one, so the XML holds exactly what
        /// ParseToEntity can read back.
        /// </summary>
        public XElement ParseToXml() {
            XElement xmlTmp;
            // Dates go out through ToShortDateString, so the time of day is lost and the text
            // follows the current culture's short date pattern. Booleans go through BoolToSN and
            // come back through SNToBool.
            xmlTmp = new XElement("GpResult",
                       new XElement("ConsecutivoCompania", this.ConsecutivoCompania),
                       new XElement("ConsecutivoPeriodo", this.ConsecutivoPeriodo),
                       new XElement("FechaApertura", this.FechaApertura.ToShortDateString()),
                       new XElement("FechaCierre", this.FechaCierre.ToShortDateString()),
                       new XElement("ConsecutivoBaseIPCFiscal", this.ConsecutivoBaseIPCFiscal),
                       new XElement("ConsecutivoBaseIPCDpc10", this.ConsecutivoBaseIPCDpc10),
                       new XElement("PermitirMetodoMixto", LibConvert.BoolToSN(this.PermitirMetodoMixto)),
                       new XElement("PermitirOrigenAnualPromedio", LibConvert.BoolToSN(this.PermitirOrigenAnualPromedio)),
                       new XElement("MetodoCalculoCostoDeVenta", this.MetodoCalculoCostoDeVenta),
                       new XElement("EsAnoBaseDpc10", LibConvert.BoolToSN(this.EsAnoBaseDpc10))
                  );

            return xmlTmp;
        }

        /// <summary>
        /// Always returns an instance. A null element gives a period with every property at its
        /// default, such as ConsecutivoPeriodo 0 and DateTime.MinValue dates.
        /// </summary>
        public static clsPeriodo ParseToEntity(XElement valElement) {
            clsPeriodo result = new clsPeriodo();
            if (valElement != null) {
                // Each element is read only when present. A missing element leaves its property at
                // the default instead of failing, so partial XML is accepted.
                if (!object.Equals(valElement.Element("ConsecutivoCompania"), null)) {
                    result.ConsecutivoCompania = LibConvert.ToInt(valElement.Element("ConsecutivoCompania").Value);
                }
                if (!object.Equals(valElement.Element("ConsecutivoPeriodo"), null)) {
                    result.ConsecutivoPeriodo = LibConvert.ToInt(valElement.Element("ConsecutivoPeriodo").Value);
                }
                if (!object.Equals(valElement.Element("FechaApertura"), null)) {
                    // The result depends on LibConvert.ToDate accepting the short date text that
                    // ParseToXml wrote.
                    result.FechaApertura = LibConvert.ToDate(valElement.Element("FechaApertura").Value);
                }
                if (!object.Equals(valElement.Element("FechaCierre"), null)) {
                    result.FechaCierre = LibConvert.ToDate(valElement.Element("FechaCierre").Value);
                }
                if (!object.Equals(valElement.Element("ConsecutivoBaseIPCFiscal"), null)) {
                    result.ConsecutivoBaseIPCFiscal = LibConvert.ToInt(valElement.Element("ConsecutivoBaseIPCFiscal").Value);
                }
                if (!object.Equals(valElement.Element("ConsecutivoBaseIPCDpc10"), null)) {
                    result.ConsecutivoBaseIPCDpc10 = LibConvert.ToInt(valElement.Element("ConsecutivoBaseIPCDpc10").Value);
                }
                if (!object.Equals(valElement.Element("PermitirMetodoMixto"), null)) {
                    result.PermitirMetodoMixto = LibConvert.SNToBool(valElement.Element("PermitirMetodoMixto").Value);
                }
                if (!object.Equals(valElement.Element("PermitirOrigenAnualPromedio"), null)) {
                    result.PermitirOrigenAnualPromedio = LibConvert.SNToBool(valElement.Element("PermitirOrigenAnualPromedio").Value);
                }
                // Enum.Parse accepts an enum name or a numeric string. Any other text throws,
                // which aborts the whole parse.
                if (!object.Equals(valElement.Element("MetodoCalculoCostoDeVenta"), null)) {
                    // The value is read by its enum name, in the same form that ParseToXml
                    // wrote it.
                    result.MetodoCalculoCostoDeVenta = (eMetodoCalculoCostoDeVenta)Enum.Parse(typeof(eMetodoCalculoCostoDeVenta), valElement.Element("MetodoCalculoCostoDeVenta").Value);
                }
                if (!object.Equals(valElement.Element("EsAnoBaseDpc10"), null)) {
                    result.EsAnoBaseDpc10 = LibConvert.SNToBool(valElement.Element("EsAnoBaseDpc10").Value);
                }
            }
            // Callers may overwrite fields afterwards. clsWrpBalance replaces ConsecutivoCompania
            // with the key of the parsed company.
            return result;
        }
    }
}
