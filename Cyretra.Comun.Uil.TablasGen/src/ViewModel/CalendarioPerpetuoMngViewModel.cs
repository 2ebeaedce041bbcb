/*
 * Manages the list of calendar records. It creates record view models, supplies the business,
 * report and list components, checks the user's rights over Tablas for every command, and adds a
 * Reinstalar button to the ribbon. Installing and reinstalling both go through
 * InstallOrReInstallDataFromFile. That method loads DiasFeriadosFijos.txt and then
 * DiasFeriadosMovibles.txt from the country's common tables folder, using the PointAndComma
 * delimiter. The MEF install entry point, the ribbon command and the menu class all call it.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using System.IO;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
	[LibMefInstallValuesMetadata(typeof(CalendarioPerpetuoMngViewModel))]
	public class CalendarioPerpetuoMngViewModel : LibMngMasterViewModel<CalendarioPerpetuoViewModel, CalendarioPerpetuo>, ILibMefInstallValues {
		#region Propiedades
		public override string ModuleName{
			get {
				return "Calendario Perpetuo";
			}
		}
		#endregion //Propiedades

		#region Comandos
		public RelayCommand ReinstallCommand { get; private set; }
		#endregion //Comandos

		#region Constructores
		public CalendarioPerpetuoMngViewModel(): base() {
			Title = "Buscar " + ModuleName;
			// The list is ordered by Codigo.
			OrderByMember = "Codigo";
		}
		#endregion //Constructores

		#region Metodos Generados
		/// <summary>
		/// A null model is replaced by a blank record, so the view model is always built around a
		/// model.
		/// </summary>
		protected override CalendarioPerpetuoViewModel CreateNewElement(CalendarioPerpetuo valModel, eAccionSR valAction) {
			if (valModel == null) {
				valModel = new CalendarioPerpetuo();
			}
			return new CalendarioPerpetuoViewModel(valModel, valAction);
		}

		protected override ILibBusinessMasterComponentWithSearch<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>> GetBusinessComponent() {
			return new clsCalendarioPerpetuoNav();
		}

		protected override ILibReportInfo GetDataRetrievesInstance() {
			return new clsCalendarioPerpetuoRpt();
		}

		protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
			return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
		}

		protected override void InitializeRibbon() {
			base.InitializeRibbon();
			// The button is added only when the base ribbon has at least one tab. It goes into the
			// first group of the first tab, so that tab must have a group or the index throws.
			if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
				RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
			}
		}

		protected override void InitializeCommands() {
			base.InitializeCommands();
			// Reinstalling requires the same Insertar right as creating a record.
			ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
		}

		#endregion //Metodos Generados

		private LibRibbonButtonData CreateReinstallRibbonButtonData() {
			LibRibbonButtonData tempButtonData = new LibRibbonButtonData();
			tempButtonData.Label = "Reinstalar";
			tempButtonData.Command = ReinstallCommand;
			tempButtonData.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative);
			tempButtonData.ToolTipDescription = "Reinstalar datos";
			tempButtonData.ToolTipTitle = "Reinstalar";
			return tempButtonData;
		}

		private bool CanExecuteReinstallCommand() {
			return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
		}

		private void ExecuteReinstallCommand() {
			try {
				// After a reinstall, RefreshList is sent with the module name so lists of this
				// module reload.
				InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
				LibMessages.RefreshList.Send(ModuleName);
			} catch (AccessViolationException) {
				// AccessViolationException is rethrown; any other exception is shown as an error
				// and swallowed.
				throw;
			} catch (Exception tempException) {
				LibMessages.RaiseError.ShowError(tempException);
			} finally {
			}
		}

		#region ILibMefInstallValues
		/// <summary>
		/// An explicit interface member, reachable only through ILibMefInstallValues. It always
		/// installs in Insertar mode.
		/// </summary>
		bool ILibMefInstallValues.InstallFromFile() {
			bool result = InstallOrReInstallDataFromFile(eAccionSR.Insertar);
			return result;
		}
		#endregion //ILibInstall

		internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
			bool result = false;
            // Both file paths come from the common tables folder for the running program's
            // country.
            string tempDiasFeriadosFijosFilePath = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "DiasFeriadosFijos.txt");
            string tempDiasFeriadosMovilesFilePath = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "DiasFeriadosMovibles.txt");
			if (valAction == eAccionSR.Insertar) {
                // Each file has its own importer, clsCalendarioPerpetuoImpExp for the first and
                // clsCalendarioPerpetuoMovibleImpExp for the second. Because && short-circuits, a
                // false result from the first file skips the second, and the method returns false.
                result = LibImportExport.InstallData(tempDiasFeriadosFijosFilePath, "Calendario Perpetuo", new clsCalendarioPerpetuoImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.PointAndComma));
                result = result && LibImportExport.InstallData(tempDiasFeriadosMovilesFilePath, "Calendario Perpetuo", new clsCalendarioPerpetuoMovibleImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.PointAndComma));
			} else {
                // Any action other than Insertar reinstalls. The two trailing flags are false,
                // false for the first file and true, true for the second, so each file is
                // reinstalled with different settings.
                result = LibImportExport.ReInstallData(tempDiasFeriadosFijosFilePath, "Calendario Perpetuo", new clsCalendarioPerpetuoImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.PointAndComma), false, false);
                result = result && LibImportExport.ReInstallData(tempDiasFeriadosMovilesFilePath, "Calendario Perpetuo", new clsCalendarioPerpetuoMovibleImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.PointAndComma), true, true);
			}
			return result;
		}

		#region Metodos Comandos
		protected override bool CanExecuteCreateCommand(){
			return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
		}

		protected override bool CanExecuteUpdateCommand(){
			// Update, delete and read also need a selected record; create does not.
			return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") && CurrentItem != null;
		}

		protected override bool CanExecuteDeleteCommand(){
			return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") && CurrentItem != null;
		}

		protected override bool CanExecuteReadCommand(){
			return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
		}

		protected override bool HasAccessToModule() {
			bool result = false;
			// The module is available when the user holds any one of the four Tablas rights.
			result = LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar"); 
			return result;
		}
		#endregion //Metodos Comandos
	} //End of class CalendarioPerpetuoMngViewModel
} //End of namespace Cyretra.Comun.Uil.TablasGen
