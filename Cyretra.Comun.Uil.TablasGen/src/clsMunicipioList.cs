/*
 * Connects the Municipio search list to the rest of the program: it answers list queries through a
 * rules component, supplies report information and opens a record chosen in the list. When a row
 * is picked, DoAction reads its Codigo and fetches the record again by that code. If the record
 * still exists and the rules allow the action, DoAction opens a frmMunicipioInput bound to a new
 * clsMunicipioIpl. ChooseMunicipio is the static entry point; it runs the generic foreign-key
 * search with the Municipio schema and a fresh instance of this class as handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Wpf;
using System.Windows;
using LibCyretra.Aos.Catching;
using Cyretra.Comun.Uil.TablasGen.Sch;

namespace Cyretra.Comun.Uil.TablasGen  {
	public sealed class clsMunicipioList : LibUic,ILibDbSearchModule, ILibDbSearch {
		#region Variables
		Municipio _Record;
        ILibBusinessComponentWithSearch<IList<Municipio>, IList<Municipio>> _Reglas = null;

		# endregion //Variables
		#region Propiedades
		public Municipio Record {
			get { return _Record;}
			set { _Record = value;}
		}
		#endregion

		#region Constructores y otros

		public clsMunicipioList() : base() {
			_Record = new Municipio();
		}
		#endregion //Constructores y otros
		#region Seleccion

        /// <summary>
        /// Picks a remoting proxy or a local clsMunicipioNav; called before every use of _Reglas.
        /// </summary>
        void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessComponentWithSearch<IList<Municipio>, IList<Municipio>>)RegisterType();
            } else {
                _Reglas = new clsMunicipioNav();
            }
        }

        /// <summary>
        /// Lets outside code ask the rules whether the given records may be used for the action,
        /// setting up the rules component first.
        /// </summary>
        public bool CanBeChoosen(IList<Municipio> valRecord, eAccionSR valAction) {
			bool result = false;
            this.RegistraCliente();
            result = this._Reglas.CanBeChoosen( valRecord,valAction);
			return result;
		}

        /// <summary>
        /// Builds the key parameters from row 0 of the XML row. A missing Codigo becomes an empty
        /// string, sent as a string parameter named Codigo with length 10.
        /// </summary>
        private StringBuilder GetPkParams(XmlDocument valXmlRowDocument) {
            LibXmlDataParse myXml = new LibXmlDataParse(valXmlRowDocument);
		    LibGpParams param= new LibGpParams();
		    string Codigo =myXml.GetString(0,"Codigo","");
			param.AddInString("Codigo",Codigo,10);
		    myXml=null;
            return param.Get();
        }

		void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow) {
			// HandShakingLeftCatalog returns before any rules call or data fetch.
			if ((valAction == eAccionSR.HandShakingLeftCatalog)) {
				return;
			}

            this.RegistraCliente();
            // The record is read again by key instead of taken from the list row, so changes made
            // by other users since the search are seen here.
            IList<Municipio> valRecord = this._Reglas.GetData(eProcessMessageType.SpName, "MunicipioGET",GetPkParams(valXmlRow) );
			// A null or empty result means the row no longer matches; that case throws the alert
			// asking the user to leave the list and rerun the query.
			if (valRecord != null && valRecord.Count > 0) {
				if (this._Reglas.CanBeChoosen(valRecord, valAction)) {
					clsMunicipioIpl refUic = new clsMunicipioIpl();
					refUic.ListMunicipio = valRecord;
                    frmMunicipioInput frmForm = new frmMunicipioInput("Municipio", valAction, valExtendedAction);
					// If the form cannot set up its values, it is closed without being shown;
					// otherwise it is owned by the calling form and opened modeless.
					if (frmForm.InitLookAndFeelAndSetValues(refUic.ListMunicipio, refUic)) {
                        LibApiAwp.SetOwnerToWindow(frmForm, refCallingForm);
						frmForm.Show();
					} else {
                        frmForm.Close();
					}
				} else {
					throw new CyretraAlertException("No se puede escoger el registro.");
				}
			} else {
				throw new CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos."
					+ "\r\n" + "Por favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
			}
		}

		/// <summary>
		/// valQuery is not used; the rules are asked for the Municipio module with the given
		/// parameter expression, and the XML comes back through refResulset.
		/// </summary>
		bool ILibDbSearch.GetData(string valQuery, ref System.Xml.XmlDocument refResulset, System.Text.StringBuilder valXmlParamsExpression) {
			bool result = false;
            this.RegistraCliente();
			result = this._Reglas.GetDataFromModule("Municipio",ref refResulset,valXmlParamsExpression );
			return result;
		}

        LibCyretra.Aos.Base.Report.ILibReportInfo ILibDbSearch.GetDataRetrievesInstance() {
            return new Cyretra.Comun.Brl.TablasGen.Reportes.clsMunicipioRpt();
        }

        bool ILibDbSearchModule.GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, System.Text.StringBuilder valXmlParamsExpression) {
            throw new NotImplementedException();
        }


		/// <summary>
		/// Returns whatever LibFkRetrieval.ChooseRecord returns; refXmlDocument is passed by ref,
		/// so ChooseRecord can replace it for the caller.
		/// </summary>
		static public bool ChooseMunicipio(System.Windows.Window refOwner, ref XmlDocument refXmlDocument,List<LibSearchDefaultValues> valSearchCriteria,List<LibSearchDefaultValues> valFixedCriteria) {
			bool result = false;
			result = LibFkRetrieval.ChooseRecord(refOwner,new GSMunicipioSch(),ref refXmlDocument,valSearchCriteria,valFixedCriteria,"Municipio",new clsMunicipioList());
			return result;
		}
		#endregion //Seleccion
    }
}
