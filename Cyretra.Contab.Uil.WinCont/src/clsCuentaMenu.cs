/*
 * The menu action opens one of two report views, and static pickers let callers choose a Cuenta
 * record; the two owner-aware pickers also reject accounts the caller may not use. Each picker
 * hands selection to LibFKRetrievalHelper.ChooseRecord, which fills refXmlDocument. The
 * owner-aware pickers then read fields of the first record with LibXmlDataParse and apply rules
 * driven by "Parametros" global values. Each rejection shows an information notice owned by
 * refOwner and turns the result to false.
 */
using System.Xml;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Uil.WinCont.ViewModel;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Wpf;


namespace Cyretra.Contab.Uil.WinCont {
    public class clsCuentaMenu : ILibMenuMultiFile {
        void ILibMenuMultiFile.Ejecuta(eAccionSR valAction, int valUseInterop, System.Collections.Generic.IDictionary<string, XmlDocument> refGlobalValues) {
            // When the "InformeMonedaExtranjera" parameter is false, clsInformesVariosViewModel
            // opens with true as the second argument. When it is true,
            // clsInformesMonedaExtranjeraViewModel opens with false.
            if (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "InformeMonedaExtranjera")) {
                LibMessages.ReportsView.ShowReportsView(new clsInformesVariosViewModel(), true);
            }
            else {
                LibMessages.ReportsView.ShowReportsView(new clsInformesMonedaExtranjeraViewModel(), false);
            }
        }
        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, System.Collections.Generic.List<LibSearchDefaultValues> valSearchCriteria, System.Collections.Generic.List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<FkCuentaViewModel>("Cuenta", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsCuentaNav());
        }
        public static bool ChooseCuenta(System.Windows.Window refOwner, ref XmlDocument refXmlDocument, System.Collections.Generic.List<LibSearchDefaultValues> valSearchCriteria, System.Collections.Generic.List<LibSearchDefaultValues> valFixedCriteria) {
            bool gSalida= false;
            bool boolValidarCuentaTitulo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "valValidarCuentaTitulo");
            gSalida = LibFKRetrievalHelper.ChooseRecord<FkCuentaViewModel>("Cuenta", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsCuentaNav(),"Codigo");
            LibXmlDataParse vXmlParse= new LibXmlDataParse(refXmlDocument);
            // gSalida is tested first, so the parsed fields matter only when a record was picked.
            // TieneSubCuentas defaults to true, so a record without that field counts as a title
            // account. Example: the user picks an account that has subaccounts while
            // valValidarCuentaTitulo is on. The notice is shown and false is returned, even though
            // a record was chosen.
            if (gSalida && (bool)vXmlParse.GetBool(0, "TieneSubCuentas", true) && boolValidarCuentaTitulo) {
                LibNotifier.Information(refOwner, "La Cuenta Seleccionada es de Título.", "Información");
                gSalida = false;
            }
            return gSalida;
        }
        public static bool ChooseCuentaReglas(System.Windows.Window refOwner, ref XmlDocument refXmlDocument, System.Collections.Generic.List<LibSearchDefaultValues> valSearchCriteria, System.Collections.Generic.List<LibSearchDefaultValues> valFixedCriteria) {
            bool gSalida = false;
            bool boolUsaAuxiliares = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "GetUsaAuxiliares");
            bool boolUsoActivo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "GetUsaModuloDeActivoFijo");
            bool boolValidarCuentaTitulo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "valValidarCuentaTitulo");

            gSalida = LibFKRetrievalHelper.ChooseRecord<FkCuentaViewModel>("Cuenta Reglas", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsCuentaNav(),"Codigo");
            LibXmlDataParse vXmlParse = new LibXmlDataParse(refXmlDocument);
            // The checks run only after a successful pick, and none of them returns early. One
            // record can therefore raise several notices in a row, and the result stays false once
            // any check fails.
            if (gSalida) {
            if ((bool)vXmlParse.GetBool(0, "TieneSubCuentas", true) && boolValidarCuentaTitulo) {
                LibNotifier.Information(refOwner, "La Cuenta Seleccionada es de Título.", "Información");
                gSalida = false;
            }
            // EsActivoFijo defaults to false, so a record without that field is not rejected here.
            if ((bool)vXmlParse.GetBool(0, "EsActivoFijo", false)) {
                LibNotifier.Information(refOwner, "Esta es una Cuenta de Activo Fijo, por lo tanto no puede ser utilizada en esta Definición.", "Información");
                gSalida = false;
            }
            // An account flagged TieneAuxiliar is rejected only while the "valEscogerAuxiliares"
            // parameter is off. A missing flag counts as false.
            if ((bool)vXmlParse.GetBool(0, "TieneAuxiliar", false) && !LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "valEscogerAuxiliares")) {
                LibNotifier.Information(refOwner, "Esta Cuenta Usa Manejo de Auxiliar, por lo tanto no puede ser asignada en esta Definición.", "Información");
                gSalida = false;
            }
            // TipoCuenta defaults to 0 when absent. Only the two listed types are rejected, with
            // the cuenta de orden notice.
            eTipoCuenta eTipoCue = (eTipoCuenta)(int)vXmlParse.GetEnum(0, "TipoCuenta", 0);
            if (eTipoCue == eTipoCuenta.ContileRegulaCompras7 || eTipoCue == eTipoCuenta.ContileRegulaVentas8) {
                LibNotifier.Information(refOwner, "Esta es una Cuenta de Orden, por lo tanto no puede ser asignada en esta Definición.", "Información");
                gSalida = false;
            }
            // Codigo is compared with the account codes held in the "GetCierreDelEjercicio" and
            // "GetCuentaSuperavitDeRevaluaciones" parameters. A match with either one blocks its
            // use here, each with its own notice.
            if (LibString.S1IsEqualToS2((string)vXmlParse.GetString(0, "Codigo", ""), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Parametros", "GetCierreDelEjercicio"))) {
                LibNotifier.Information(refOwner, "Esta es la Cuenta de Resultado del Ejercicio, por lo tanto no puede ser utilizada en esta Definición.", "Información");
                gSalida = false;
            }
            if (LibString.S1IsEqualToS2((string)vXmlParse.GetString(0, "Codigo", ""), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Parametros", "GetCuentaSuperavitDeRevaluaciones"))) {
                LibNotifier.Information(refOwner, "Esta es la Cuenta de Superavit De Revaluaciones, por lo tanto no puede ser utilizada en esta Definición.", "Información");
                gSalida = false;
            }
          }
            return gSalida;
        }
    } //class clsCuentaMenu : LibCyretra.Aos.Base.ILibMenuMultiFile {
} //namespace Cyretra.Contab.Uil.WinCont
