/*
 * Installs law tables from an XML file and removes them again. Import loads every GpResult
 * element, turns each one into a record with the subclass's Leer, and inserts it on its own
 * through the Nav from CrearNav, so the Nav's validation applies. A primary-key violation or a
 * validation exception becomes a warning for that record, and any other exception ends the import.
 * DeleteInstalledRecords reads every row through the table's search procedure and deletes the rows
 * one by one. Subclasses supply the field list, the Nav and the mapping from elements to fields.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasLey;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;

namespace Cyretra.Comun.Brl.TablasLey {
    /// <summary>
    /// Instalación de una tabla de ley desde su archivo: los campos de cada registro, en orden. Cada registro pasa
    /// por las reglas de su clase Nav; el que ya existe o no es válido queda como aviso del resultado.
    /// </summary>
    public abstract class clsTablasLeyImpExp<T> : ILibImpExp where T : new() {
        #region Variables
        /// <summary>
        /// Field names exposed through ILibImpExp.Fields; Leer reads elements by their own names
        /// and does not use this list.
        /// </summary>
        private readonly string[] _Campos;
        #endregion //Variables

        protected clsTablasLeyImpExp(params string[] initCampos) {
            _Campos = initCampos;
        }

        protected abstract clsTablaNav<T> CrearNav();

        protected abstract T Leer(XElement valRegistro);

        #region ILibImpExp
        string[] ILibImpExp.Fields {
            get { return _Campos; }
        }

        LibXmlResult ILibImpExp.Import(XmlReader valRecords, LibProgressManager valManager, bool valShowMessage) {
            clsTablaNav<T> vNav = CrearNav();
            LibXmlResult vResult = new LibXmlResult();
            vResult.AddTitle("Importación " + vNav.Tabla);
            // The whole file is loaded into memory before any insert, so the total count shown in
            // progress is known from the start.
            List<XElement> vRegistros = XElement.Load(valRecords).Descendants("GpResult").ToList();
            int vCantidad = 0;
            foreach (XElement vRegistro in vRegistros) {
                try {
                    // Each record is inserted in its own call, so a warned record does not stop
                    // the ones after it.
                    vNav.DoAction(new List<T> { Leer(vRegistro) }, eAccionSR.Insertar);
                } catch (SqlException vEx) {
                    if (!vEx.IsPrimaryKeyViolation()) {
                        throw;
                    }
                    // The warning is keyed by the value of the first child element, so element
                    // order in the file matters; for example, a TablaRetencion row whose first
                    // element is Codigo is reported by its code.
                    vResult.AddDetailWithAttribute(vRegistro.Elements().First().Value, "Ya existe", eXmlResultType.Warning);
                } catch (CyretraValidationException vEx) {
                    vResult.AddDetailWithAttribute(vRegistro.Elements().First().Value, vEx.Message, eXmlResultType.Warning);
                }
                // Cancellation is checked after the current record has been handled, so that
                // record is still written but is not counted in the progress.
                if (valManager.CancellationPending) {
                    break;
                }
                vCantidad++;
                // The last argument is valShowMessage only on the final record; with 3 records,
                // calls 1 and 2 pass false and call 3 passes valShowMessage.
                valManager.ReportProgress(vCantidad, "Ejecutando por favor espere...", string.Format("Insertando {0:n0} de {1:n0}", vCantidad, vRegistros.Count), vCantidad < vRegistros.Count ? false : valShowMessage);
            }
            return vResult;
        }

        /// <summary>Las tablas de ley no guardan el origen del registro: se eliminan todos.</summary>
        bool ILibImpExp.DeleteInstalledRecords() {
            clsTablaNav<T> vNav = CrearNav();
            // Runs the table's search procedure (table name plus SCH) with no parameters and
            // deletes each row it returns.
            foreach (T vRecord in vNav.GetData(eProcessMessageType.SpName, vNav.Tabla + "SCH", null)) {
                vNav.DoAction(new List<T> { vRecord }, eAccionSR.Eliminar);
            }
            return true;
        }
        #endregion //ILibImpExp
    }

    public class clsValorUTImpExp : clsTablasLeyImpExp<ValorUT> {
        /// <summary>
        /// Lists only four fields, so NombreOperador and FechaUltimaModificacion are not read from
        /// the file.
        /// </summary>
        public clsValorUTImpExp() : base("FechaEnGacetaOficial", "FechaDeInicioDeVigencia", "MontoUnidadTributaria", "CodigoMoneda") {
        }

        protected override clsTablaNav<ValorUT> CrearNav() {
            return new clsValorUTNav();
        }

        /// <summary>
        /// Dates go through ToDate and amounts through LibConvert.ToDec; a missing text element
        /// casts to a null string before conversion.
        /// </summary>
        protected override ValorUT Leer(XElement valRegistro) {
            return new ValorUT {
                FechaEnGacetaOficial = valRegistro.Element("FechaEnGacetaOficial").ToDate(),
                FechaDeInicioDeVigencia = valRegistro.Element("FechaDeInicioDeVigencia").ToDate(),
                MontoUnidadTributaria = LibConvert.ToDec((string)valRegistro.Element("MontoUnidadTributaria")),
                CodigoMoneda = (string)valRegistro.Element("CodigoMoneda")
            };
        }
    }

    /// <summary>Los tramos en el orden del archivo; cada uno toma el consecutivo siguiente.</summary>
    public class clsTarifaN2ImpExp : clsTablasLeyImpExp<TarifaN2> {
        public clsTarifaN2ImpExp() : base("UTDesde", "UTHasta", "Porcentaje", "Sustraendo") {
        }

        protected override clsTablaNav<TarifaN2> CrearNav() {
            return new clsTarifaN2Nav();
        }

        protected override TarifaN2 Leer(XElement valRegistro) {
            return new TarifaN2 {
                UTDesde = LibConvert.ToDec((string)valRegistro.Element("UTDesde")),
                UTHasta = LibConvert.ToDec((string)valRegistro.Element("UTHasta")),
                Porcentaje = LibConvert.ToDec((string)valRegistro.Element("Porcentaje")),
                Sustraendo = LibConvert.ToDec((string)valRegistro.Element("Sustraendo"))
            };
        }
    }

    public class clsTablaRetencionImpExp : clsTablasLeyImpExp<TablaRetencion> {
        public clsTablaRetencionImpExp() : base("Codigo", "Concepto", "TipoDePersona", "PorcentajeBaseImponible", "PorcentajeRetencion", "UsaTarifaN2") {
        }

        protected override clsTablaNav<TablaRetencion> CrearNav() {
            return new clsTablaRetencionNav();
        }

        /// <summary>
        /// UsaTarifaN2 arrives as text and is turned into a boolean with LibConvert.SNToBool, in
        /// line with its one-character column.
        /// </summary>
        protected override TablaRetencion Leer(XElement valRegistro) {
            return new TablaRetencion {
                Codigo = (string)valRegistro.Element("Codigo"),
                Concepto = (string)valRegistro.Element("Concepto"),
                TipoDePersona = (string)valRegistro.Element("TipoDePersona"),
                PorcentajeBaseImponible = LibConvert.ToDec((string)valRegistro.Element("PorcentajeBaseImponible")),
                PorcentajeRetencion = LibConvert.ToDec((string)valRegistro.Element("PorcentajeRetencion")),
                UsaTarifaN2 = LibConvert.SNToBool((string)valRegistro.Element("UsaTarifaN2"))
            };
        }
    }
}
