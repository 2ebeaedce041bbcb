/*
 * Code-behind for the city input form. It follows the same cycle as the other input forms:
 * InitializeControl sets the record, model, action and title and loads the controls, and
 * SetNavigatorValuesFromForm copies the single city-name field back into the record. The name's
 * Validating handler builds its validator from CurrentModel's AppMemoryInfo and Mfc, so
 * CurrentModel must be a clsCiudadIpl. Exceptions in the handler are shown to the user and none is
 * rethrown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.Input {
	internal partial class GSCiudad {
		#region Variables

		/// <summary>
		/// When true, the name's Validating handler returns without checking anything.
		/// </summary>
		bool _CancelValidations = false;
		internal bool CancelValidations {
			get { return _CancelValidations; }
			set { _CancelValidations = value; }
		}
		internal eAccionSR _Action;
		internal eAccionSR Action {
			get { return _Action; }
			set { _Action = value; }
		}
		internal string _ExtendedAction;
		internal string ExtendedAction {
			get { return _ExtendedAction; }
			set { _ExtendedAction = value; }
		}
		internal string _Title;
		internal string Title {
			get { return _Title;}
			private set { _Title = value; }
		}
		Ciudad _CurrentInstance;
		internal Ciudad CurrentInstance {
			get { return _CurrentInstance; }
			set { _CurrentInstance = value; }
		}
		ILibView _CurrentModel;
		internal ILibView CurrentModel {
			get { return _CurrentModel; }
			set { _CurrentModel = value; }
		}
		#endregion Variables
		#region Constructores
		public GSCiudad()	{
			this.InitializeComponent();
			InitializeEvents();
		}
		#endregion Constructores
		#region Funciones Privadas
		string RequiredFields() {
			return "Nombre Ciudad";
		}
		internal void ClearControl() {
			LibApiAwp.ClearInputControls(this.gwMain.Children);
		}
		internal void DisableControl() {
			LibApiAwp.DisableInputControls(this.gwMain.Children);
		}
		internal bool InitializeControl(object initInstance, ILibView initModel, eAccionSR initAction, string initExtendedAction) {
			bool result = true;
			CurrentInstance = (Ciudad)initInstance;
			CurrentModel = initModel;
			Title = initModel.MessageName;
			Action = initAction;
			ExtendedAction = initExtendedAction;
			// Consultar and Eliminar disable every field. The EnableControl call below reopens the
			// name only for Insertar or Modificar.
			LibApiAwp.DisableAllFieldsIfActionIn(this.gwMain.Children, (int)Action, (int)eAccionSR.Consultar, (int)eAccionSR.Eliminar);
			if (Action == eAccionSR.Insertar) {
				SetFormValuesFromNavigator(true);
			} else {
				SetFormValuesFromNavigator(false);
			}
			// Unlike the CIIU form, the name stays editable in Modificar as well as Insertar.
			LibApiAwp.EnableControl(this.txtNombreCiudad, Action == eAccionSR.Insertar || Action == eAccionSR.Modificar);
			SetLookAndFeelForCurrentRecord();
			return result;
		}
		void SetLookAndFeelForCurrentRecord() {
		}
		internal void SetNavigatorValuesFromForm() {
			CurrentInstance.NombreCiudad = this.txtNombreCiudad.Text;
			CurrentInstance.fldOrigen = LibConvert.EnumToDbValue(eInsertSource.User);
			
		}
		internal void SetFormValuesFromNavigator(bool valClearRecord) {
			if (valClearRecord) {
				// In insert mode the model clears the shared record, so the caller's instance is
				// reset before it is shown.
				this._CurrentModel.Clear(_CurrentInstance);
			}
			ClearControl();
			this.txtNombreCiudad.Text = CurrentInstance.NombreCiudad;
			RealizaLosCalculos();
		}
		void InitializeEvents() {
			this.txtNombreCiudad.Validating += new System.ComponentModel.CancelEventHandler(this.txtNombreCiudad_Validating);
		}
		void txtNombreCiudad_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				// If CurrentModel is not a clsCiudadIpl, this cast throws. The general catch below
				// then shows that error, and the validation passes.
				clsCiudadIpl RefUIModel = new clsCiudadIpl(((clsCiudadIpl)this.CurrentModel).AppMemoryInfo, ((clsCiudadIpl)this.CurrentModel).Mfc);
				if( ! RefUIModel.IsValidNombreCiudad(this.Action, this.txtNombreCiudad.Text, true) ) {
					LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), RefUIModel.Information.ToString(), CurrentModel.MessageName);
					// Cancelling the event marks the entered name as invalid.
					e.Cancel = true;
				}
			} catch (CyretraException LibEx) {
				LibExceptionDisplay.Show(LibEx, null, this.Title);
			} catch (Exception Ex) {
				// Every exception, including AccessViolationException, is shown and swallowed.
				LibExceptionDisplay.Show(Ex);
			}
		}
		void RealizaLosCalculos() {
		}
		#endregion Funciones Privadas
	}
}
