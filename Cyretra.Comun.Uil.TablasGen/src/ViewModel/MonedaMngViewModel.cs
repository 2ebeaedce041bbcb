/*
 * Drives the searchable list of currency records. It builds a MonedaViewModel for each row,
 * supplies clsMonedaNav as the business component, and uses clsMonedaRpt for the generic printed
 * list. It also adds a "Reinstalar" ribbon button. That button, like the ILibMefInstallValues
 * install hook, loads the tab-delimited Monedas.txt from the country's common tables folder
 * through LibImportExport. Every command checks the current user's rights on "Tablas", and editing
 * is further limited to currencies of type CanjeIGTF.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Comun.Brl.TablasGen;
using System.Collections.Generic;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Brl.TablasGen.Reportes;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
	[LibMefInstallValuesMetadataAttribute(typeof(MonedaMngViewModel))]
	public class MonedaMngViewModel : LibMngViewModel<MonedaViewModel, Moneda>, ILibMefInstallValues   {
		#region Propiedades

		public override string ModuleName {
			get {
				return "Moneda";
			}
		}

		public RelayCommand ReinstallCommand {
			get;
			private set;
		}

		#endregion //Propiedades

		#region Constructores

		public MonedaMngViewModel() : base() {
			// With ModuleName fixed at "Moneda", the title becomes "Buscar Moneda", and the list
			// is sorted by the Codigo column.
			Title = "Buscar " + ModuleName;
			OrderByMember = MonedaViewModel.CodigoPropertyName;
		}

		#endregion //Constructores

		#region Metodos Generados

		/// <summary>
		/// A null model is replaced by a blank Moneda, so the returned view model always wraps an
		/// instance.
		/// </summary>
		protected override MonedaViewModel CreateNewElement(Moneda valModel, eAccionSR valAction) {
			if (valModel == null) {
				valModel = new Moneda();
			}
			return new MonedaViewModel(valModel,valAction);
		}

		protected override ILibBusinessComponentWithSearch<IList<Moneda>, IList<Moneda>> GetBusinessComponent() {
			return new clsMonedaNav();
		}

		protected override ILibReportInfo GetDataRetrievesInstance() {
			return new clsMonedaRpt();
		}

		protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
			return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
		}

		#endregion //Metodos Generados

		#region Comandos

		protected override void InitializeCommands() {
			base.InitializeCommands();
            // CreateReinstallRibbonButtonData copies this property into the button, so the command
            // must exist before the ribbon is built or the button would carry null.
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // The button is added only when at least one tab exists, and it goes into the first
            // group of the first tab.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
            }
        }


        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData tmpData = new LibRibbonButtonData();
            tmpData.Label = "Reinstalar";
            tmpData.Command = ReinstallCommand;
            tmpData.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative);
            tmpData.ToolTipDescription = "Reinstalar datos";
            tmpData.ToolTipTitle = "Reinstalar";
            // The button is hidden when the database is read-only.
            tmpData.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return tmpData;
        }

        /// <summary>
        /// Reinstalling needs the Insertar right on Tablas.
        /// </summary>
        private bool CanExecuteReinstallCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        private void ExecuteReinstallCommand() {
            try {                
				// The default valVieneDeReestructurar of false takes the ReInstallData path;
				// afterwards a RefreshList message keyed by "Moneda" is sent.
				InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
                LibMessages.RefreshList.Send(ModuleName);
            }catch(System.AccessViolationException) {
                throw;
            }
            catch(Exception exception) {
                LibMessages.RaiseError.ShowError(exception);
            }
        }

		/// <summary>
		/// This is the install entry point reached through the interface. It reads the same file
		/// with the same tab delimiter as InstallOrReInstallDataFromFile does with Instalar.
		/// </summary>
		bool ILibMefInstallValues.InstallFromFile() {
			return LibImportExport.InstallData(System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(),"Monedas.txt"), this.ModuleName, new clsMonedaImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tabulador));
		}

		/// <summary>
		/// Only Instalar does a plain install; any other action reinstalls. For reinstall the flag
		/// is passed both negated and as given: the default false sends (true, false), and true
		/// sends (false, true).
		/// </summary>
		internal bool InstallOrReInstallDataFromFile(eAccionSR valAction, bool valVieneDeReestructurar = false) {
			bool tmpResult = false;
			string installFullFileName = System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(),"Monedas.txt");

			if(valAction == eAccionSR.Instalar) {
				tmpResult = LibImportExport.InstallData(installFullFileName, this.ModuleName, new clsMonedaImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tabulador));
			} else {
				tmpResult = LibImportExport.ReInstallData(installFullFileName, this.ModuleName, new clsMonedaImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tabulador), !valVieneDeReestructurar, valVieneDeReestructurar);
			}
			return tmpResult;
		}

		protected override bool CanExecuteUpdateCommand() {
			// Modification needs the Modificar right and a selected row, and the row's type must
			// be CanjeIGTF, because every other type makes EsTipoDeMonedaConNombreFijo return
			// true.
			return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar")
					&& CurrentItem != null && !EsTipoDeMonedaConNombreFijo(CurrentItem.TipoDeMoneda);
		}

        protected override bool CanExecuteReadCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
        }

        protected override bool HasAccessToModule() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }

        /// <summary>
        /// Search and print share the same Consultar check as module access.
        /// </summary>
        protected override bool CanExecuteSearchCommand() {
			return HasAccessToModule();
		}

		protected override bool CanExecutePrintCommand() {
			return HasAccessToModule();
		}
       
		/// <summary>
		/// Returns true for every currency type except CanjeIGTF.
		/// </summary>
		private bool EsTipoDeMonedaConNombreFijo(eTipoDeMoneda valTipoDeMoneda) {
			bool result = false;
			if (valTipoDeMoneda != eTipoDeMoneda.CanjeIGTF) {
				result = true;
			}
			return result;
		}

		#endregion //Comandos

	} //End of class MonedaMngViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
