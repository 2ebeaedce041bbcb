/*
 * Code-behind for the CIIU record input form. InitializeControl stores the record, view model,
 * action and title, decides which fields can be edited, and loads the record into the controls
 * through SetFormValuesFromNavigator. SetNavigatorValuesFromForm copies the controls back into the
 * same record. Validating handlers on the table type combo, the code and the description check
 * their input unless CancelValidations is set, and cancel the event when the value is invalid.
 * Every other method reads CurrentInstance and CurrentModel, so InitializeControl must run first.
 */
using System;
using System.ComponentModel;
using System.Windows;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.Input {
	internal partial class GSCIIU {
		#region Variables

		/// <summary>
		/// When true, each Validating handler returns at once without checking its control.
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
		CIIU _CurrentInstance;
		internal CIIU CurrentInstance {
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
		public GSCIIU()	{
			this.InitializeComponent();
			InitializeEvents();
			// The combo is filled with the eTablaCiiu values here, before any record is loaded, so
			// SelectItem in SetFormValuesFromNavigator has items to match against.
			cmbTipoTabla.Fill(LibEnumHelper.GetValuesInEnumeration(typeof(eTablaCiiu)));
		}
		#endregion Constructores
		#region Funciones Privadas
		string RequiredFields() {
			return "Tipo de Tabla, Código, Descripción";
		}
		internal void ClearControl() {
			LibApiAwp.ClearInputControls(this.gwMain.Children);
		}
		internal void DisableControl() {
			LibApiAwp.DisableInputControls(this.gwMain.Children);
		}
		internal bool InitializeControl(object initInstance, ILibView initModel, eAccionSR initAction, string initExtendedAction) {
			bool result = true;
			CurrentInstance = (CIIU)initInstance;
			CurrentModel = initModel;
			Title = initModel.MessageName;
			Action = initAction;
			ExtendedAction = initExtendedAction;
			// In Consultar or Eliminar mode every input field is disabled, which makes the form
			// read-only.
			LibApiAwp.DisableAllFieldsIfActionIn(this.gwMain.Children, (int)Action, (int)eAccionSR.Consultar, (int)eAccionSR.Eliminar);
			// In insert mode the model clears the record first, so the form starts from the
			// record's cleared values. Other modes show the record as it was passed in.
			if (Action == eAccionSR.Insertar) {
				SetFormValuesFromNavigator(true);
			} else {
				SetFormValuesFromNavigator(false);
			}
			// Table type and code can be edited only when inserting. In Modificar they stay
			// locked, and in Consultar or Eliminar this leaves them disabled as set above.
			LibApiAwp.EnableControl(this.cmbTipoTabla, Action == eAccionSR.Insertar);
			LibApiAwp.EnableControl(this.txtCodigo, Action == eAccionSR.Insertar);
			SetLookAndFeelForCurrentRecord();
			return result;
		}
		void SetLookAndFeelForCurrentRecord() {
		}
		internal void SetNavigatorValuesFromForm() {
			CurrentInstance.TipoTablaAsEnum = (eTablaCiiu)this.cmbTipoTabla.SelectedItemToInt();
			CurrentInstance.Codigo = this.txtCodigo.Text;
			CurrentInstance.Descripcion = this.txtDescripcion.Text;
			// IsChecked is a nullable bool, so reading Value throws if the checkbox is in its
			// indeterminate (null) state.
			CurrentInstance.EsTituloAsBool = this.chkEsTitulo.IsChecked.Value;
			// Marks the record as entered by a user and not as generated by setup.
			CurrentInstance.fldOrigen = LibConvert.EnumToDbValue(eInsertSource.User);
			
		}
		internal void SetFormValuesFromNavigator(bool valClearRecord) {
			if (valClearRecord) {
				// Clear acts on the shared record object, so the caller's instance is reset too.
				this._CurrentModel.Clear(_CurrentInstance);
			}
			// The controls are emptied before they are filled, so no value from an earlier record
			// can stay on the form.
			ClearControl();
			this.cmbTipoTabla.SelectItem(CurrentInstance.TipoTablaAsEnum);
			this.txtCodigo.Text = CurrentInstance.Codigo;
			this.txtDescripcion.Text = CurrentInstance.Descripcion;
			this.chkEsTitulo.IsChecked = CurrentInstance.EsTituloAsBool;
			RealizaLosCalculos();
		}
		void InitializeEvents() {
			this.cmbTipoTabla.Validating += new System.ComponentModel.CancelEventHandler(this.cmbTipoTabla_Validating);
			this.txtCodigo.Validating += new System.ComponentModel.CancelEventHandler(this.txtCodigo_Validating);
			this.txtDescripcion.Validating += new System.ComponentModel.CancelEventHandler(this.txtDescripcion_Validating);
		}
		void cmbTipoTabla_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				// The combo checks its own text. Any problem reaches the user through the catch
				// blocks below, and this handler never sets e.Cancel.
				this.cmbTipoTabla.ValidateTextInCombo();
			} catch (CyretraException LibEx) {
				LibExceptionDisplay.Show(LibEx, this.Title);
			} catch (Exception Ex) {
				// AccessViolationException is rethrown. Every other exception is shown and
				// swallowed, and the validation passes.
				if (Ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(Ex);
			}
		}
		void txtCodigo_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				// A new validator is built for each check. After a failed check, its Information
				// holds the message shown to the user.
				clsCIIUIpl RefUIModel = new clsCIIUIpl();
				if( ! RefUIModel.IsValidCodigo(this.Action, this.txtCodigo.Text, true) ) {
					LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), RefUIModel.Information.ToString(), CurrentModel.MessageName);
					// Setting Cancel marks the input as invalid for the Validating event.
					e.Cancel = true;
				}
			} catch (CyretraException LibEx) {
				LibExceptionDisplay.Show(LibEx, this.Title);
			} catch (Exception Ex) {
				if (Ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(Ex);
			}
		}
		void txtDescripcion_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				clsCIIUIpl RefUIModel = new clsCIIUIpl();
				if( ! RefUIModel.IsValidDescripcion(this.Action, this.txtDescripcion.Text, true) ) {
					LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), RefUIModel.Information.ToString(), CurrentModel.MessageName);
					e.Cancel = true;
				}
			} catch (CyretraException LibEx) {
				LibExceptionDisplay.Show(LibEx, this.Title);
			} catch (Exception Ex) {
				if (Ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(Ex);
			}
		}
		void RealizaLosCalculos() {
		}
		#endregion Funciones Privadas
	}
}
