/*
 * Links a city list screen to a business component, which comes from RegisterType when
 * WorkWithRemoting is set and is a local clsCiudadNav otherwise. Each call that reaches that
 * component first re-resolves it through RegistraCliente and then delegates to it. For a picked
 * row, DoAction reads NombreCiudad from the row XML and fetches the record again through the
 * CiudadGET procedure. It then checks that the record may be chosen and opens frmCiudadInput owned
 * by the calling window. ChooseCiudad reuses the same search as a lookup picker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.Base.Report;

namespace Cyretra.Comun.Uil.TablasGen
{
    public sealed class clsCiudadList : LibUic, ILibDbSearchModule, ILibDbSearch
    {
        private Ciudad _Record;
        /// <summary>
        /// Stays null until RegistraCliente runs; because of the "as" cast, a registered type that
        /// does not implement this interface also leaves it null.
        /// </summary>
        private ILibBusinessComponentWithSearch<IList<Ciudad>,IList<Ciudad>> _Reglas;

        public Ciudad Record
        {
            get { return _Record; }
            set { _Record = value; }
        }

        public clsCiudadList()
        {
            _Record = new Ciudad();
        }

        private void RegistraCliente()
        {
            if (WorkWithRemoting)
            {
                _Reglas = RegisterType() as ILibBusinessComponentWithSearch<IList<Ciudad>,IList<Ciudad>>;
            }
            else
            {
                _Reglas = new Brl.TablasGen.clsCiudadNav(); 
            }
        }

        /// <summary>
        /// Checks the origin of this instance's Record, not of valRecord. For Eliminar or Modificar
        /// on an installation-generated record, it shows a notice and returns false without
        /// consulting the component. Every other case returns the component's own answer.
        /// </summary>
        public bool CanBeChoosen(IList<Ciudad> valRecord, eAccionSR valAction)
        {
            bool throwErrorIfIsFalse = true;

            switch (valAction)
            {
                case eAccionSR.Eliminar:
                    if (Record.fldOrigenAsEnum == eInsertSource.bdOfflineInsert) 
                    {
                        LibCyretra.Aos.UI.Wpf.LibNotifier.Information(null, "No se puede eliminar pues fue generado durante la instalación.", "Ciudad");
                        throwErrorIfIsFalse = false;
                    }
                    break;
                case eAccionSR.Modificar:
                    if (Record.fldOrigenAsEnum == eInsertSource.bdOfflineInsert)
                    {
                        LibCyretra.Aos.UI.Wpf.LibNotifier.Information(null, "No se puede modificar pues fue generado durante la instalación.", "Ciudad");
                        throwErrorIfIsFalse = false;
                    }
                    break;
                default:
                    break;
            }
            if (throwErrorIfIsFalse)
            {
                RegistraCliente();
                throwErrorIfIsFalse = _Reglas.CanBeChoosen(valRecord, valAction);
            }
            return throwErrorIfIsFalse;
        }

        /// <summary>
        /// Builds the key parameters from the first row of the XML (index 0). A missing
        /// NombreCiudad becomes an empty string, and the value is sent as an input string of length
        /// 100.
        /// </summary>
        private StringBuilder GetPkParams(XmlDocument valXmlRowDocument)
        {
            LibXmlDataParse libXmlDataParse = new LibXmlDataParse(valXmlRowDocument);
            LibGpParams gpParams = new LibGpParams();

            string _NombreCiudad=libXmlDataParse.GetString(0,"NombreCiudad","");
            gpParams.AddInString("NombreCiudad",_NombreCiudad,100);
            libXmlDataParse = null;
            return gpParams.Get();
        }

        void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow)
        {
            // Buscar needs no record, so nothing happens for that action.
            if(valAction != eAccionSR.Buscar)
            { 
                RegistraCliente();
                // Fetches the record again by its key, so the form works on current database data
                // rather than on the search snapshot.
                IList<Ciudad> ListCiudad = _Reglas.GetData(eProcessMessageType.SpName, "CiudadGET", GetPkParams(valXmlRow));
                // A null or empty result means the row no longer matches the original search,
                // which raises the alert below.
                if (ListCiudad != null && ListCiudad.Count>0)
                { 
                    if(_Reglas.CanBeChoosen(ListCiudad,valAction))
                    {
                        clsCiudadIpl clsIpl = new clsCiudadIpl();
                        clsIpl.ListCiudad = ListCiudad;
                        frmCiudadInput frmInput = new frmCiudadInput("Ciudad", valAction, valExtendedAction);
                        // The form is shown only if it initialises with the fetched list;
                        // otherwise it is closed before it is displayed.
                        if(frmInput.InitLookAndFeelAndSetValues(clsIpl.ListCiudad,clsIpl))
                        {
                            LibCyretra.Aos.UI.Wpf.LibApiAwp.SetOwnerToWindow(frmInput, refCallingForm);
                             frmInput.Show();
                        }
                        else
                        {
                            frmInput.Close();
                        }
                    }
                    else
                    {
                        throw new LibCyretra.Aos.Catching.CyretraAlertException("No se puede escoger el registro.");
                    }
                }
                else
                {
                    throw new LibCyretra.Aos.Catching.CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos." + Environment.NewLine + "Por favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
                }
            }
        }

        bool ILibDbSearch.GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression)
        {
            bool result = false;
            RegistraCliente();
            // valQuery is not used here; the data always comes from the "Ciudad" module.
            result = _Reglas.GetDataFromModule("Ciudad", ref refResulset, valXmlParamsExpression);
           return result;
        }

        /// <summary>
        /// Returns a new report instance on each call without resolving the business component.
        /// </summary>
        LibCyretra.Aos.Base.Report.ILibReportInfo ILibDbSearch.GetDataRetrievesInstance()
        {
            return new Brl.TablasGen.Reportes.clsCiudadRpt();
        }

        bool ILibDbSearchModule.GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression)
        {
            bool result = false;
            RegistraCliente();
            result = _Reglas.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            return result;
        }

        public static bool ChooseCiudad(System.Windows.Window refOwner, ref XmlDocument refXmlDocument, List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valSearchCriteria, List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valFixedCriteria)
        {
            bool result = false;

            // Uses the city search definition and a fresh clsCiudadList as the search module, so
            // lookups behave like the list screen. refXmlDocument carries the chosen record back
            // to the caller.
            result = LibFkRetrieval.ChooseRecord(refOwner, new Cyretra.Comun.Uil.TablasGen.Sch.GSCiudadSch(), ref refXmlDocument, valSearchCriteria, valFixedCriteria, "Ciudad", new clsCiudadList());

            return result;
        }

    } //End of class clsCiudadList

} //End of namespace Cyretra.Comun.Uil.TablasGen
