/*
 * Connects the search list for business sectors (Sector de Negocio) to its business rules, its
 * input form and its report. Each entry point first calls RegistraCliente, which sets _Reglas to
 * either a remote component or a local clsSectorDeNegocioNav. DoAction rebuilds the selected row's
 * key from its XML, loads the matching records again, checks that they may be chosen and then
 * opens frmSectorDeNegocioInput. The search queries pass through to the same rule component, and
 * ChooseSectorDeNegocio lets other screens pick a sector through LibFkRetrieval with a new
 * instance of this class.
 */
using System.Xml;
using System.Text;
using System.Collections.Generic;

using System.Windows; 

using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Catching;

using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;

namespace Cyretra.Comun.Uil.TablasGen {
	public sealed class clsSectorDeNegocioList : LibUic, ILibDbSearchModule, ILibDbSearch {
		#region Variables

		private SectorDeNegocio _Record;
		/// <summary>
		/// Rule component behind every query. It is assigned again on each call to RegistraCliente,
		/// so no instance is kept between calls.
		/// </summary>
		private ILibBusinessComponentWithSearch<IList<SectorDeNegocio>, IList<SectorDeNegocio>> _Reglas;
		#endregion //Variables
		#region Propiedades
		public SectorDeNegocio Record {
			get {
				return _Record;
			}
			set {
				_Record = value;
			}
		}
		#endregion //Propiedades
		public clsSectorDeNegocioList():base() {
			_Record = new SectorDeNegocio();
		}

		#region Funciones Auxiliares
		/// <summary>
		/// Picks the rules according to WorkWithRemoting: the type returned by RegisterType, cast
		/// to the search interface, or else a local clsSectorDeNegocioNav. Call it before each use
		/// of _Reglas.
		/// </summary>
		private void RegistraCliente() {
			if (WorkWithRemoting) {
				_Reglas = RegisterType() as ILibBusinessComponentWithSearch<IList<SectorDeNegocio>, IList<SectorDeNegocio>>;
			} else {
				_Reglas = new clsSectorDeNegocioNav();
			}
		}
		public bool CanBeChoosen(IList<SectorDeNegocio> valRecord, eAccionSR valAction) {
			bool result = false;
			RegistraCliente();
			result = _Reglas.CanBeChoosen(valRecord, valAction);
			return result;
		}
         /// <summary>
         /// Builds the key parameters for the GET query from the first row of the chosen XML. It
         /// reads "Descripcion", which becomes an empty string if the field is absent, and adds it
         /// as a string parameter of length 20.
         /// </summary>
         private StringBuilder GetPkParams(XmlDocument valXmlRowDocument) { 
            LibXmlDataParse xmlRowParse = new LibXmlDataParse(valXmlRowDocument); 
            LibGpParams gpParams = new LibGpParams();
            string abrStatus = xmlRowParse.GetString(0, "Descripcion", "");
            gpParams.AddInString("Descripcion", abrStatus,20);
            xmlRowParse = null;
            return gpParams.Get();
        }

		#endregion //Funciones Auxiliares

         #region ILibDbSearch Members

         /// <summary>
         /// ImprimirMaestro is skipped entirely. Every other action reloads the row from the data
         /// source, so a record that other users changed or deleted is found before the form opens.
         /// </summary>
         void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow){
            if (valAction != eAccionSR.ImprimirMaestro) {
               RegistraCliente();
               //Esto rellena la clase con los datos del registro
               IList<SectorDeNegocio> ListadoDeSectorDeNegocio;
               ListadoDeSectorDeNegocio = _Reglas.GetData(eProcessMessageType.Query, "SectorDeNegocioGET", this.GetPkParams(
valXmlRow));
               // A null or empty result means the row no longer matches what the search showed.
               // The user is told to leave the list and run the query again.
               if (ListadoDeSectorDeNegocio != null && ListadoDeSectorDeNegocio.Count > 0) {
                  // The form opens only when CanBeChoosen returns true. A false result raises the
                  // alert.
                  if (_Reglas.CanBeChoosen(ListadoDeSectorDeNegocio, valAction)) {
                     clsSectorDeNegocioIpl dataSectorDeNegocio = new clsSectorDeNegocioIpl();
                     dataSectorDeNegocio.ListSectorDeNegocio = ListadoDeSectorDeNegocio;
                     frmSectorDeNegocioInput frmSectorDeNegocio = new frmSectorDeNegocioInput("Sector de Negocio", valAction, valExtendedAction);
                     // The form is shown, owned by the calling window, only when it accepts the
                     // data. Otherwise it is closed without ever being shown.
                     if (frmSectorDeNegocio.InitLookAndFeelAndSetValues(dataSectorDeNegocio.ListSectorDeNegocio, dataSectorDeNegocio)){
                        LibApiAwp.SetOwnerToWindow(frmSectorDeNegocio, refCallingForm);
                        frmSectorDeNegocio.Show();
                     } else {
                        frmSectorDeNegocio.Close();
                     }
                  } else {
                     throw new LibCyretra.Aos.Catching.CyretraAlertException("No se puede escoger el registro.");
                  }
               } else {
                  throw new LibCyretra.Aos.Catching.CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos.\r\nPor favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
               }
            }
         }
         /// <summary>
         /// valQuery is not used here. The data always comes from the module named "Sector de
         /// Negocio", with the caller's XML parameters.
         /// </summary>
         bool ILibDbSearch.GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression) {
            bool bResult = false;
            RegistraCliente();
            bResult = _Reglas.GetDataFromModule("Sector de Negocio", ref refResulset, valXmlParamsExpression);
            return bResult;
         }
         /// <summary>
         /// Returns a new report description each time, for printing from the search list.
         /// </summary>
         ILibReportInfo ILibDbSearch.GetDataRetrievesInstance() {
            ILibReportInfo result = new clsSectorDeNegocioRpt();
            return result;
         }

         #endregion //ILibDbSearch Members

         #region ILibDbSearchModule Members

         /// <summary>
         /// Same as GetData, except that the caller chooses the module name.
         /// </summary>
         bool ILibDbSearchModule.GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            bool bResult = false;
            RegistraCliente();
            bResult = _Reglas.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            return bResult;
         }

         #endregion //ILibDbSearchModule Members

		#region Funciones Públicas
		/// <summary>
		/// Opens the generic record chooser with the sector search schema and fills refXmlDocument
		/// with the chosen row. It returns the chooser's result, so false usually means nothing was
		/// chosen.
		/// </summary>
		public static bool ChooseSectorDeNegocio(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
			bool bResult = false;
			bResult = LibFkRetrieval.ChooseRecord(refOwner,
				new Cyretra.Comun.Uil.TablasGen.Sch.GSSectorDeNegocioSch(),
				ref refXmlDocument,
				valSearchCriteria,
				valFixedCriteria,
				"Sector de Negocio",
				new clsSectorDeNegocioList());
			return bResult;
		}
		#endregion //Funciones Públicas
    } //End of class clsSectorDeNegocioList

} //End of namespace Cyretra.Comun.Uil.TablasGen
