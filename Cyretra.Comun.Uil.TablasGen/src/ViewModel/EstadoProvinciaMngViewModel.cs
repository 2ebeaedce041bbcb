/*
 * Drives the search-and-manage screen for states or provinces: it supplies the navigation business
 * component, the list report and the item view model that the LibMngViewModel base works with, and
 * gates the create, update, delete, read and reinstall commands on "Tablas" permissions of the
 * current user. The ribbon loses its insert, modify and delete buttons and gains a Reinstall
 * button. That button reloads states, then municipalities, then parishes from tab-delimited text
 * files in the country's common-tables folder. Installation through ILibMefInstallValues reads
 * only the state file.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.UI.Mvvm.Loading;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.DefGen;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Base.Aplication.Recovery;
using LibCyretra.Aos.UI.Mvvm.Report;
using LibCyretra.Aos.ARRpt.Reports;
using Cyretra.Comun.Brl.TablasGen.Reportes;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
	[LibMefInstallValuesMetadata(typeof(EstadoProvinciaMngViewModel))]
	public class EstadoProvinciaMngViewModel : LibMngViewModel<EstadoProvinciaViewModel, EstadoProvincia>, ILibMefInstallValues {
		public override string ModuleName { get { return clsLocalizacion.PromptEstadoProvincia; } }
		#region Commands
		public RelayCommand ReinstallCommand { get; private set; }
		#endregion //Commands

		public EstadoProvinciaMngViewModel()
			: base() {
			Title = "Buscar " + ModuleName;
			OrderByMember = "Codigo";
		}

		protected override EstadoProvinciaViewModel CreateNewElement(EstadoProvincia valModel, eAccionSR valAction) {
			// A null model is replaced with an empty EstadoProvincia, so the item view model never
			// wraps null.
			return new EstadoProvinciaViewModel(valModel ?? new EstadoProvincia(), valAction);
		}

		protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<IList<EstadoProvincia>, IList<EstadoProvincia>> GetBusinessComponent() {
			return new clsEstadoProvinciaNav();
		}

		protected override ILibReportInfo GetDataRetrievesInstance() {
			return new clsEstadoProvinciaRpt();
		}

		protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
			return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
		}

		protected override void InitializeCommands() {
			base.InitializeCommands();
			// CreateReinstallRibbonButtonData copies this reference when it builds the button, so
			// the command has to exist before the ribbon is built.
			ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
		}

		protected override void InitializeRibbon() {
			base.InitializeRibbon();
			// The ribbon is changed only when the base built at least one tab. The Reinstall
			// button goes into the first group of the first tab, in place of the three removed
			// editing buttons.
			if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
				RibbonData.RemoveRibbonControl("Administrar", "Insertar");
				RibbonData.RemoveRibbonControl("Administrar", "Modificar");
				RibbonData.RemoveRibbonControl("Administrar", "Eliminar");		
				RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
			}
		}

		#region Privates
		private LibRibbonButtonData CreateReinstallRibbonButtonData() {
			LibRibbonButtonData libRibbonButtonData_Insert = new LibRibbonButtonData();
			libRibbonButtonData_Insert.Label = "Reinstalar";
			libRibbonButtonData_Insert.Command = ReinstallCommand;
			libRibbonButtonData_Insert.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", System.UriKind.Relative);
			libRibbonButtonData_Insert.ToolTipDescription = "Restablecer listado de Provincias";
			libRibbonButtonData_Insert.ToolTipTitle = "Reinstalar";
			// The button is hidden when the database is flagged read-only. When it is visible,
			// whether it is enabled still follows CanExecuteReinstallCommand.
			libRibbonButtonData_Insert.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB ;
			return libRibbonButtonData_Insert;
		}

		/// <summary>
		/// Reinstalling needs the same "Insertar" permission on "Tablas" as creating a record.
		/// </summary>
		private bool CanExecuteReinstallCommand() {
			return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
		}

		/// <summary>
		/// The boolean result of the chain is not inspected, so RefreshList goes out whenever no
		/// exception escapes. AccessViolationException is rethrown; any other exception is shown
		/// and swallowed, and the refresh is skipped.
		/// </summary>
		private void ExecuteReinstallCommand() {
			try {
				InstallOrReInstallDataFromFile(eAccionSR.ReEstablecer);
				LibMessages.RefreshList.Send(this.ModuleName);
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		/// <summary>
		/// This explicit member is reachable only through an ILibMefInstallValues reference. It
		/// loads only Provincia.txt, from the folder returned for an empty country argument, under
		/// the literal name "Provincia"; municipalities and parishes are not touched.
		/// </summary>
		bool ILibMefInstallValues.InstallFromFile() {
			return LibImportExport.InstallData(System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(""), "Provincia.txt"),
				"Provincia", new Cyretra.Comun.Brl.TablasGen.clsEstadoProvinciaImpExp(), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.TabDelimiter));
		}

		/// <summary>
		/// Loads Provincia.txt, Cantones.txt and Parroquia.txt in that order from the folder for
		/// LibDefGen.ProgramInfo.Country. Each step runs only if the previous one returned true, so
		/// the first failure stops the chain and false is returned. Parish rows carry both a state
		/// code and a municipality code, so the parent tables load first. eAccionSR.Instalar uses
		/// InstallData, and any other action, such as ReEstablecer from the ribbon, uses
		/// ReInstallData.
		/// </summary>
		internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
			bool result = false;
			if (valAction == eAccionSR.Instalar) {
				result = LibCyretra.Aos.UI.Wpf.LibImportExport.InstallData(System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "Provincia.txt"),
				clsLocalizacion.PromptEstadoProvincia, new Cyretra.Comun.Brl.TablasGen.clsEstadoProvinciaImpExp(), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.TabDelimiter));
				if (result) {
					result = LibImportExport.InstallData(System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "Cantones.txt"),
						clsLocalizacion.PromptMunicipioCanton, new Cyretra.Comun.Brl.TablasGen.clsMunicipioCantonImpExp(), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.TabDelimiter));
				}
				if (result) {
					result = LibImportExport.InstallData(System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "Parroquia.txt"),
						"Parroquia", new Cyretra.Comun.Brl.TablasGen.clsParroquiaImpExp(), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.TabDelimiter));
				}
			}  else {
				// The two trailing flags differ per file: false,false for states, false,true for
				// municipalities and true,true for parishes.
				result = LibCyretra.Aos.UI.Wpf.LibImportExport.ReInstallData(System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "Provincia.txt"),
					clsLocalizacion.PromptEstadoProvincia, new Cyretra.Comun.Brl.TablasGen.clsEstadoProvinciaImpExp(), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.TabDelimiter), false, false);
				if (result) {
					result = LibImportExport.ReInstallData(System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "Cantones.txt"),
						clsLocalizacion.PromptMunicipioCanton, new Cyretra.Comun.Brl.TablasGen.clsMunicipioCantonImpExp(), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.TabDelimiter), false, true);
				}
				if (result) {
					result = LibImportExport.ReInstallData(System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "Parroquia.txt"),
						"Parroquia", new Cyretra.Comun.Brl.TablasGen.clsParroquiaImpExp(), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.TabDelimiter), true, true);
				}
			}
			return result;
		}
		#endregion //Privates

		#region Overrides
		/// <summary>
		/// Create, update, delete and read each map to the matching "Tablas" permission, and all
		/// but create also need a selected CurrentItem.
		/// </summary>
		protected override bool CanExecuteCreateCommand() {
			return LibCyretra.Aos.Base.LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
		}

		protected override bool CanExecuteUpdateCommand() {
			return LibCyretra.Aos.Base.LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") && CurrentItem != null;
		}

		protected override bool CanExecuteDeleteCommand() {
			return LibCyretra.Aos.Base.LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") && CurrentItem != null;
		}

		protected override bool CanExecuteReadCommand() {
			return LibCyretra.Aos.Base.LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
		}

		/// <summary>
		/// The module opens if the user holds any one of the four "Tablas" permissions.
		/// </summary>
		protected override bool HasAccessToModule() {
			return (LibCyretra.Aos.Base.LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar") ||
				LibCyretra.Aos.Base.LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") ||
				LibCyretra.Aos.Base.LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") ||
				LibCyretra.Aos.Base.LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar"));
		}
      #endregion //Overrides
   }

}
