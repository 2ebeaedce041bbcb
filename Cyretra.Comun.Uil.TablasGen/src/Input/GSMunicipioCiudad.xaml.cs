/*
 * Edits the two text fields of a MunicipioCiudad record, a city name and a municipality code, and
 * moves their values between the screen and the entity held in _CurrentInstance. A host calls
 * InitializeControl first, which stores the entity, its ILibView model and the action, and then
 * fills the form. Later, SetNavigatorValuesFromForm copies the texts back into that same entity
 * before the host saves it. Each text box's Validating handler runs a lookup through
 * clsMunicipioCiudadList and replaces the typed text with the chosen row's value, or cancels the
 * event when nothing is chosen; CancelValidations turns both lookups off.
 */
using System;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Uil;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;

namespace Cyretra.Comun.Uil.TablasGen.Input {   
    /// <summary>
    /// Interaction logic for GSMunicipioCiudad.xaml
    /// </summary>
    internal partial class GSMunicipioCiudad : System.Windows.Controls.UserControl {

        #region Variables y propiedades

        /// <summary>
        /// When true, both Validating handlers return at once, so no lookup runs and the typed text
        /// is kept as it is.
        /// </summary>
        private bool _CancelValidations;
        internal bool CancelValidations {
			get { return _CancelValidations; }
			set { _CancelValidations = value; }
		}
		
		/// <summary>
		/// Decides how InitializeControl prepares the form: Insert clears the entity first, and the
		/// action is compared with ReadingForShow and Delete when fields are disabled.
		/// </summary>
		internal LibCyretra.Aos.Base.eAccionSR _Action;

		internal LibCyretra.Aos.Base.eAccionSR Action {
			get { return _Action; }
			set { _Action = value; }
		}
		
		internal string _ExtendedAction;
		
		internal string ExtendedAction {
			get { return _ExtendedAction; }
			set { _ExtendedAction = value; }
		}
		
		/// <summary>
		/// Set from the model's MessageName in InitializeControl and used as the caption when a
		/// CyretraException is shown.
		/// </summary>
		internal string _Title;
		
		internal string Title {
			get { return _Title; }
			private set { _Title = value; }
		}

		private Cyretra.Comun.Ccl.TablasGen.MunicipioCiudad _CurrentInstance;

		internal MunicipioCiudad CurrentInstance {
			get { return _CurrentInstance; }
			set { _CurrentInstance = value; }
		}
		
		private LibCyretra.Aos.Base.ILibView _CurrentModel;

		internal LibCyretra.Aos.Base.ILibView CurrentModel {
			get { return _CurrentModel; }
			set { _CurrentModel = value; }
		}

		#endregion Variables y propiedades

		/// <summary>
		/// InitializeEvents subscribes to controls that InitializeComponent creates, so the two
		/// calls must stay in this order.
		/// </summary>
		public GSMunicipioCiudad() { 
				InitializeComponent();	
                InitializeEvents();	
		} //GSMunicipioCiudad

		#region Funciones

		#region Campos requeridos

		private string RequiredFields() {
			return "Nombre Ciudad, Codigo Municipio";
		}
		#endregion Campos requeridos

		/// <summary>
		/// Clears every input control inside gwMain, not only the two text boxes filled below.
		/// </summary>
		internal void ClearControl() {			
			LibApiAwp.ClearInputControls(gwMain.Children);
		}

		internal void DisableControl() {			
			LibApiAwp.DisableInputControls(gwMain.Children);
		}

		/// <summary>
		///  Inicializa el control. 
		/// </summary>
		/// <param name="initInstance"> </param>
		/// <param name="initModel"> </param>
		/// <param name="initAction"> </param>
		internal bool InitializeControl(object initInstance,LibCyretra.Aos.Base.ILibView initModel, LibCyretra.Aos.Base.eAccionSR initAction, string initExtendedAction) {
			// The cast throws unless initInstance is a MunicipioCiudad, and initModel must not be
			// null because MessageName is read from it; result is never set to false.
			bool result = true;
			_CurrentInstance =(MunicipioCiudad) initInstance;
			_CurrentModel = initModel;
            Title = initModel.MessageName;
            Action = initAction;
			ExtendedAction = initExtendedAction;
			// ReadingForShow and Delete are the actions handed to DisableAllFieldsIfActionIn
			// together with the current one, which ties field disabling to viewing or deleting.
			LibApiAwp.DisableAllFieldsIfActionIn(gwMain.Children, (int)Action, (int)eAccionSR.ReadingForShow, (int)eAccionSR.Delete);
			// An insert starts from a cleared entity, so passing true makes the model reset it
			// before the fields are filled; other actions show the entity as it was passed in.
			if (Action == eAccionSR.Insert) {
				SetFormValuesFromNavigator(true);
			} else {
                SetFormValuesFromNavigator(false);
            }				
			SetLookAndFeelForCurrentRecord();
			return result;
		}

		private void SetLookAndFeelForCurrentRecord() {
            if (Action == eAccionSR.Insert) {
            }
		}

		/// <summary>
		/// Recupera la información que esta en la pantalla y la asigna al navegador
		/// </summary>
		internal void SetNavigatorValuesFromForm() {
			// Writes straight into the shared entity object, so a host that reads CurrentInstance
			// sees the new texts without anything being returned.
			_CurrentInstance.NombreCiudad= txtNombreCiudad.Text;

			_CurrentInstance.CodigoMunicipio= txtCodigoMunicipio.Text;

		} //SetNavigatorValuesFromForm

		/// <summary>
		/// Lee la entidad actual del navegador y la muestra en la pantalla
		/// </summary>
		internal void SetFormValuesFromNavigator(bool valClearRecord) {
			// The model's Clear works on the entity itself, so the values shown afterwards are the
			// cleared ones.
			if(valClearRecord) {
				_CurrentModel.Clear(_CurrentInstance);
			}
			// Controls are cleared before the two texts are set, so any other input in gwMain is
			// left empty.
			ClearControl();

			txtNombreCiudad.Text = _CurrentInstance.NombreCiudad;

			txtCodigoMunicipio.Text = _CurrentInstance.CodigoMunicipio;

			RealizaLosCalculos();
		} //SetFormValuesFromNavigator

		#endregion Funciones

        #region Eventos
        private void InitializeEvents() {
#pragma warning disable 612, 618
            txtNombreCiudad.Validating += new System.ComponentModel.CancelEventHandler(txtNombreCiudad_Validating);
#pragma warning restore 612, 618
#pragma warning disable 612, 618
            txtCodigoMunicipio.Validating += new System.ComponentModel.CancelEventHandler(txtCodigoMunicipio_Validating);
#pragma warning restore 612, 618
        }
        #region Eventos de los controles.
        private void txtNombreCiudad_Validating(object sender, CancelEventArgs e) {
            string tagsNotVisibles, tagsVisibles;
            LibSearch Search;
            List<LibSearchDefaultValues> parameterList, tagsNotVisiblesList;
            XmlDocument xDocReturn;
            try {
                if (CancelValidations ) {
                    return;
                }
		        // An empty field is replaced with "*" before the search, so the search always
		        // receives some text; the "*" stays in the box if the lookup is cancelled or
		        // throws.
		        if(LibString.Len(txtNombreCiudad.Text) == 0) {
			        txtNombreCiudad.Text = "*";
                }
                tagsNotVisibles = "";
                Search = new LibSearch();
                parameterList = new List<LibSearchDefaultValues>();
                tagsNotVisiblesList = new List<LibSearchDefaultValues>();
                // The only visible search parameter is built as column=value followed by LibText's
                // column separator; the hidden-parameter list is built from an empty string.
                tagsVisibles = "Gv_Ciudad_B1.NombreCiudad=" + txtNombreCiudad.Text + LibText.ColumnSeparator();
                parameterList = Search.CreateListOfParameter(tagsVisibles);
                tagsNotVisiblesList = Search.CreateListOfParameter(tagsNotVisibles);
                xDocReturn = new System.Xml.XmlDocument();
                // A true result means a row was chosen, and that row's NombreCiudad, read from row
                // 0 of the returned XML with "" as the fallback, replaces the text. A false result
                // sets e.Cancel to reject the edit.
                if (clsMunicipioCiudadList.ChooseCiudad(null, ref xDocReturn, parameterList, tagsNotVisiblesList)) {
                    LibXmlDataParse Xml = new LibCyretra.Aos.Base.LibXmlDataParse(xDocReturn);
                    txtNombreCiudad.Text = Xml.GetString(0, "NombreCiudad", "");
                } else {
                    e.Cancel = true;
                }
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, Title);
            } catch(Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }
        private void txtCodigoMunicipio_Validating(object sender, CancelEventArgs e) {
            string tagsNotVisibles, tagsVisibles;
            LibSearch Search;
            List<LibSearchDefaultValues> parameterList, tagsNotVisiblesList;
            XmlDocument xDocReturn;
            try {
                if (CancelValidations ) {
                    return;
                }
		        // Works like the city handler, but searches by Gv_Municipio_B1.Codigo through
		        // ChooseMunicipio and takes the chosen row's Codigo column.
		        if(LibString.Len(txtCodigoMunicipio.Text) == 0) {
			        txtCodigoMunicipio.Text = "*";
                }
                tagsNotVisibles = "";
                Search = new LibSearch();
                parameterList = new List<LibSearchDefaultValues>();
                tagsNotVisiblesList = new List<LibSearchDefaultValues>();
                tagsVisibles = "Gv_Municipio_B1.Codigo=" + txtCodigoMunicipio.Text + LibText.ColumnSeparator();
                parameterList = Search.CreateListOfParameter(tagsVisibles);
                tagsNotVisiblesList = Search.CreateListOfParameter(tagsNotVisibles);
                xDocReturn = new System.Xml.XmlDocument();
                if (clsMunicipioCiudadList.ChooseMunicipio(null, ref xDocReturn, parameterList, tagsNotVisiblesList)) {
                    LibXmlDataParse Xml = new LibCyretra.Aos.Base.LibXmlDataParse(xDocReturn);
                    txtCodigoMunicipio.Text = Xml.GetString(0, "Codigo", "");
                } else {
                    e.Cancel = true;
                }
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, Title);
            } catch(Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }

        #endregion Eventos de los controles.
        private void RealizaLosCalculos() {
            // Called at the end of SetFormValuesFromNavigator; it returns early when the record is
            // only being viewed or deleted.
            if ((Action == eAccionSR.ReadingForShow) || (Action == eAccionSR.Delete)) {
                return;
            }
        }
        #endregion Eventos
    }
}
