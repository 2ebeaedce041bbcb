/*
 * List and search module for country records. RegistraCliente chooses the business component
 * before each use: a remoting proxy, or a local clsPaisNav. GetData and GetDataFromModule fill the
 * search grid. DoAction reads the selected row's Codigo, reloads the record through the PaisGET
 * procedure, checks whether it may be chosen, and opens the country input form owned by the
 * calling window. ChoosePais offers the same search as a lookup dialog that returns the picked
 * row.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using Cyretra.Comun.Uil.TablasGen.Sch;
using System.Xml;

namespace Cyretra.Comun.Uil.TablasGen {
	public sealed class clsPaisList : LibUic, ILibDbSearchModule {
		/// <summary>
		/// CanBeChoosen checks this record's origin, not the list it receives. The constructor sets
		/// it to a new Pais, and only the setter can replace it.
		/// </summary>
		Pais _Record;
		public Pais Record {
			get { return _Record; }
			set { _Record = value; }
		}
		ILibBusinessComponentWithSearch<IList<Pais>, IList<Pais>> _Reglas;
		#region Constructores
		public clsPaisList() {
			_Record = new Pais();
		}
		#endregion //Constructores
		/// <summary>
		/// Called before every use of _Reglas. A new component is created each time instead of
		/// being cached.
		/// </summary>
		private void RegistraCliente() {
			if (WorkWithRemoting) {
				_Reglas = (ILibBusinessComponentWithSearch<IList<Pais>, IList<Pais>>)RegisterType();
			} else {
				_Reglas = new clsPaisNav();
			}
		}
		/// <summary>
		/// A record with Setup origin cannot be deleted or modified: the user gets a notice and the
		/// result is false. All other cases go on to the business component's own check.
		/// </summary>
		public bool CanBeChoosen(IList<Pais> valRecord, eAccionSR valAction) {
			bool result = true;
			switch (valAction) {
				case eAccionSR.Eliminar:
					if (Record.fldOrigenAsEnum == eInsertSource.Setup) {
						LibNotifier.Information(null, "No se puede eliminar pues fue generado durante la instalación.", "País");
						result = false;
					}
					break;
				case eAccionSR.Modificar:
					if (Record.fldOrigenAsEnum == eInsertSource.Setup) {
						LibNotifier.Information(null, "No se puede modificar pues fue generado durante la instalación.", "País");
						result = false;
					}
					break;
				default:
					break;
			}
			if (result) {
				RegistraCliente();
				// Reached only when the origin check passed, so the business component decides
				// last.
				result = ((ILibBusinessComponentWithSearch<IList<Pais>, IList<Pais>>)_Reglas).CanBeChoosen(valRecord, valAction);
			}
			return result;
		}
		private StringBuilder GetPkParams(XmlDocument valXmlRowDocument) {
			LibXmlDataParse refParser = new LibXmlDataParse(valXmlRowDocument);
			LibGpParams Pars = new LibGpParams();
			string Codigo  = refParser.GetString(0, "Codigo", "");
			// The key travels as a string input parameter named Codigo, declared with length 4.
			Pars.AddInString("Codigo", Codigo, 4);
			refParser = null;
			return Pars.Get();
		}
		void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow) {
			// Buscar needs no action here, so nothing is loaded or opened.
			if (valAction == eAccionSR.Buscar) {
				return;
			}
			RegistraCliente();
			IList<Pais> refList = ((ILibBusinessComponentWithSearch<IList<Pais>, IList<Pais>>)_Reglas).GetData(eProcessMessageType.SpName, "PaisGET", GetPkParams(valXmlRow));
			// A null or empty result means the row no longer matches the database, so the user is
			// told to rerun the query.
			if (refList != null && refList.Count > 0) {
				if (((ILibBusinessComponentWithSearch<IList<Pais>, IList<Pais>>)_Reglas).CanBeChoosen(refList, valAction))  {
					clsPaisIpl refUIModel = new clsPaisIpl();
					refUIModel.ListPais = refList;
					frmPaisInput refInputForm = new frmPaisInput("País", valAction, valExtendedAction);
					// The form is shown, without blocking, only if it initializes. Otherwise it is
					// closed at once.
					if (refInputForm.InitLookAndFeelAndSetValues(refUIModel.ListPais, refUIModel)) {
						LibApiAwp.SetOwnerToWindow(refInputForm, refCallingForm);
						refInputForm.Show();
					} else {
						refInputForm.Close();
					}
				} else {
					throw new CyretraAlertException("No se puede escoger el registro.");
				}
			} else {
				throw new CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos." + "\r\n" + "Por favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
			}
		}
		bool ILibDbSearch.GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression) {
			bool result = false;
			RegistraCliente();
			// valQuery is not passed on. The data always comes from the module named "Pais".
			result = ((ILibBusinessSearch)_Reglas).GetDataFromModule("Pais", ref refResulset, valXmlParamsExpression);
			return result;
		}
		ILibReportInfo ILibDbSearch.GetDataRetrievesInstance() {
			return new clsPaisRpt();
		}
		#region IDbSearchModule Members
		bool ILibDbSearchModule.GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
			bool result = false;
			RegistraCliente();
			result = ((ILibBusinessSearch)_Reglas).GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
			return result;
		}
		#endregion //IDbSearchModule Members
		/// <summary>
		/// Opens the search defined by GSPaisSch, with a new clsPaisList as the data source. The
		/// chosen record comes back through refXmlDocument, and the result reports whether the
		/// lookup succeeded.
		/// </summary>
		public static bool ChoosePais(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
			bool result = false;
			result = LibFkRetrieval.ChooseRecord(refOwner, new GSPaisSch(), ref refXmlDocument, valSearchCriteria, valFixedCriteria, "País", new clsPaisList());
			return result;
		}
	}
}
