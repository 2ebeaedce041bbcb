/*
 * Serves as the search-list module for C.I.I.U. entries. It answers list queries through the rules
 * component and opens the input form for the row a user picks. Each request first resolves the
 * rules component, either remote or local. When a row is acted on, its key is read from the row
 * XML and the record is fetched again with CIIUGET, then checked with the rules' CanBeChoosen
 * before frmCIIUInput is shown with a clsCIIUIpl holding the fetched list. ChooseCIIU offers the
 * same module as a foreign-key picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Catching;
using System.Windows;
using System.Xml;

namespace Cyretra.Comun.Uil.TablasGen {
    public sealed class clsCIIUList : LibUic, ILibDbSearchModule, ILibDbSearch {
        private CIIU _Record;
        /// <summary>
        /// Null until RegistraCliente assigns it; each method that uses it calls RegistraCliente
        /// first.
        /// </summary>
        private ILibBusinessComponentWithSearch<IList<CIIU>, IList<CIIU>> _Reglas;

        public CIIU Record {
            get { return _Record; }
            set { _Record = value; }
        }

        public clsCIIUList()
            : base() {
            _Record = new CIIU();
        }

        private void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessComponentWithSearch<IList<CIIU>, IList<CIIU>>)RegisterType();
            } else {
                _Reglas = new Cyretra.Comun.Brl.TablasGen.clsCIIUNav();
            }
        }

        /// <summary>
        /// Entries whose origin is Config cannot be deleted or changed. In that case the
        /// notice is shown and the business rules are never asked. Other actions go straight to the
        /// rules.
        /// </summary>
        public bool CanBeChoosen(IList<CIIU> valRecord, eAccionSR valAction) {
            bool valResult = true;
            if (valAction == eAccionSR.Eliminar) {
                // Only the first record's origin is inspected, and a null or empty list skips the
                // Config check and goes to the rules.
                if (valRecord != null && valRecord.Count > 0 && valRecord[0].fldOrigenAsEnum == eInsertSource.Config) {
                    LibNotifier.Information(null, "No se puede eliminar pues fue generado durante la instalación.", "C.I.I.U");
                    valResult = false;
                }
            } else {
                if (valAction == eAccionSR.Modificar) {
                    if (valRecord != null && valRecord.Count > 0 && valRecord[0].fldOrigenAsEnum == eInsertSource.Config) {
                        LibNotifier.Information(null, "No se puede modificar pues fue generado durante la instalación.", "C.I.I.U");
                        valResult = false;
                    }
                }
            }
            if (valResult) {
                RegistraCliente();
                valResult = _Reglas.CanBeChoosen(valRecord, valAction);
            }
            return valResult;
        }

        /// <summary>
        /// Builds the key parameters from row 0 of the selected XML: TipoTabla with a default of 0
        /// and Codigo with a default of "", capped at length 6. A row with TipoTabla 2 and Codigo
        /// "A01" yields TipoTabla as EnumToDbValue(2) plus the string "A01".
        /// </summary>
        private StringBuilder GetPkParams(XmlDocument valXmlRowDocument) {
            LibXmlDataParse insXmlMon = new LibXmlDataParse(valXmlRowDocument);
            LibGpParams insParams = new LibGpParams();
            int valTipoTabla = insXmlMon.GetEnum<int>(0, "TipoTabla", 0);
			insParams.AddInEnum("TipoTabla", LibConvert.EnumToDbValue(valTipoTabla));
			string valCodigo = insXmlMon.GetString(0, "Codigo", "");
			insParams.AddInString("Codigo", valCodigo, 6);
			insXmlMon = null;
            return insParams.Get();
        }

        void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, System.Xml.XmlDocument valXmlRow) {
            // Asociar needs no form, so it ends here before any data is fetched.
            if (valAction == eAccionSR.Asociar) {
                return;
            }
            RegistraCliente();
            // Fetches the record again by key instead of trusting the row in the list, so changes
            // by other users since the search are seen.
            IList<CIIU> LocList = _Reglas.GetData(eProcessMessageType.SpName, "CIIUGET", GetPkParams(valXmlRow));
            if (LocList == null || LocList.Count <= 0) {
                throw new CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos.\r\nPor favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
            }
            // This calls the rules directly, not this class's CanBeChoosen, so the Config-origin
            // notice is not part of this path.
            if (!_Reglas.CanBeChoosen(LocList, valAction)) {
                throw new CyretraAlertException("No se puede escoger el registro.");
            }
            clsCIIUIpl inslist = new clsCIIUIpl();
            inslist.ListCIIU = LocList;
            frmCIIUInput frm = new frmCIIUInput("C.I.I.U.", valAction, valExtendedAction);
            // The form is shown without a modal wait only when its initialisation succeeds.
            // Otherwise it is closed without being displayed.
            if (frm.InitLookAndFeelAndSetValues(inslist.ListCIIU, inslist)) {
                LibApiAwp.SetOwnerToWindow(frm, refCallingForm);
                frm.Show();
            } else {
                frm.Close();
            }
        }

        /// <summary>
        /// valQuery is not used; the search always queries the fixed "C.I.I.U." module.
        /// </summary>
        bool ILibDbSearch.GetData(string valQuery, ref System.Xml.XmlDocument refResulset, StringBuilder valXmlParamsExpression) {
            bool valResult = false;
            RegistraCliente();
            valResult = _Reglas.GetDataFromModule("C.I.I.U.", ref refResulset, valXmlParamsExpression);
            return valResult;
        }

        LibCyretra.Aos.Base.Report.ILibReportInfo ILibDbSearch.GetDataRetrievesInstance() {
            return new Cyretra.Comun.Brl.TablasGen.Reportes.clsCIIURpt();
        }

        bool ILibDbSearchModule.GetDataFromModule(string valModule, ref System.Xml.XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            bool valResult = false;
            RegistraCliente();
            valResult = _Reglas.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            return valResult;
        }

        /// <summary>
        /// Opens the generic record chooser with the C.I.I.U. search schema and a new instance of
        /// this class as the data module. The chosen row comes back through refXmlDocument.
        /// </summary>
        public static bool ChooseCIIU(System.Windows.Window refOwner, ref System.Xml.XmlDocument refXmlDocument,List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valSearchCriteria, List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valFixedCriteria) {
            bool valResult=false;
            valResult = LibCyretra.Aos.Uil.LibFkRetrieval.ChooseRecord(refOwner, new Cyretra.Comun.Uil.TablasGen.Sch.GSCIIUSch(), ref refXmlDocument, valSearchCriteria, valFixedCriteria, "C.I.I.U.", new clsCIIUList()); 
            return valResult;
        }

    }
}
