// Sustituto del marco de trabajo: bases de los ViewModels de lista de un módulo (LibMngViewModel y
// su variante de maestro), y de la lista de detalles de un maestro (LibMngDetailViewModel). La
// búsqueda carga los registros con GetData del componente de negocio (procedimiento <Entidad>SCH);
// insertar, modificar, consultar y eliminar arman el ViewModel de entrada con CreateNewElement y se
// lo dan al editor de LibMessages; imprimir entrega la lista al servicio de LibMessages.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Input;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace LibCyretra.Aos.UI.Mvvm {
    /// <summary>Una columna visible de la lista.</summary>
    public class LibGridColumn {
        public string Header { get; set; }
        public string DisplayMemberPath { get; set; }
    }

    public abstract class LibMngViewModelBase<TVM, T> : LibViewModelBase where TVM : LibInputViewModelBase<T> where T : class, new() {
        #region Constantes
        public const string cDataGroupTableWord = "Administrar";

        /// <summary>Los nombres de los botones de la cinta de la lista.</summary>
        public enum cRibbonCommandsName {
            Create, Update, Read, Delete, Search, Print
        }
        #endregion

        #region Variables
        private TVM _CurrentItem;
        #endregion

        protected LibMngViewModelBase() {
            Items = new ObservableCollection<TVM>();
            VisibleColumns = new ObservableCollection<LibGridColumn>(typeof(TVM).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(vP => new { Propiedad = vP, Columna = (LibGridColumAttribute)vP.GetCustomAttributes(typeof(LibGridColumAttribute), true).FirstOrDefault() })
                .Where(vC => vC.Columna != null)
                .Select(vC => new LibGridColumn { Header = vC.Columna.Header, DisplayMemberPath = vC.Columna.DisplayMemberPath ?? vC.Propiedad.Name }));
            InitializeCommands();
            InitializeRibbon();
            RemoveColumnsIfNecesary();
            LibMessages.RefreshList.Received += valModule => {
                if (valModule == ModuleName) {
                    ExecuteSearchCommand();
                }
            };
        }

        #region Propiedades
        public ObservableCollection<TVM> Items { get; private set; }

        public TVM CurrentItem {
            get { return _CurrentItem; }
            set {
                if (_CurrentItem != value) {
                    _CurrentItem = value;
                    RaisePropertyChanged("CurrentItem");
                }
            }
        }

        /// <summary>La propiedad por la que se ordena la lista.</summary>
        public string OrderByMember { get; set; }

        /// <summary>"ASC" o "DESC": el orden de las propiedades de OrderByMember que no dicen el suyo.</summary>
        public string OrderByDirection { get; set; }

        public ObservableCollection<LibGridColumn> VisibleColumns { get; private set; }

        /// <summary>Falso si el módulo no deja modificar, tenga el usuario los derechos que tenga.</summary>
        public bool CanUpdate { get; set; } = true;

        public bool CanRead {
            get { return CanExecuteReadCommand(); }
        }

        public RelayCommand CreateCommand { get; private set; }
        public RelayCommand UpdateCommand { get; private set; }
        public RelayCommand ReadCommand { get; private set; }
        public RelayCommand DeleteCommand { get; private set; }
        public RelayCommand SearchCommand { get; private set; }
        public RelayCommand PrintCommand { get; private set; }
        #endregion

        public void InitializeViewModel() {
            InitializeCommands();
            InitializeRibbon();
        }

        public virtual void ExecuteSearchAndInitLookAndFeel() {
            ExecuteSearchCommand();
        }

        #region Metodos para sobreescribir
        /// <summary>
        /// El ViewModel de entrada del registro (uno nuevo si no hay): por el constructor de TVM que
        /// empieza con (T, eAccionSR); los demás parámetros de ese constructor van con su valor por defecto.
        /// </summary>
        protected virtual TVM CreateNewElement(T valModel, eAccionSR valAction) {
            ConstructorInfo vConstructor = typeof(TVM).GetConstructors().First(vC => {
                ParameterInfo[] vP = vC.GetParameters();
                return vP.Length >= 2 && vP[0].ParameterType == typeof(T) && vP[1].ParameterType == typeof(eAccionSR);
            });
            object[] vArgs = vConstructor.GetParameters()
                .Select(vP => vP.ParameterType.IsValueType ? Activator.CreateInstance(vP.ParameterType) : null).ToArray();
            vArgs[0] = valModel ?? new T();
            vArgs[1] = valAction;
            return (TVM)vConstructor.Invoke(vArgs);
        }

        /// <summary>Los registros de la búsqueda.</summary>
        protected abstract IList<T> Search(StringBuilder valParameters);

        protected virtual ILibReportInfo GetDataRetrievesInstance() {
            return null;
        }

        protected virtual ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return null;
        }

        protected virtual void InitializeCommands() {
            CreateCommand = new RelayCommand(ExecuteCreateCommand, CanExecuteCreateCommand);
            UpdateCommand = new RelayCommand(ExecuteUpdateCommand, () => CanUpdate && CanExecuteUpdateCommand());
            ReadCommand = new RelayCommand(ExecuteReadCommand, CanExecuteReadCommand);
            DeleteCommand = new RelayCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            SearchCommand = new RelayCommand(ExecuteSearchCommand, CanExecuteSearchCommand);
            PrintCommand = new RelayCommand(ExecutePrintCommand, CanExecutePrintCommand);
        }

        /// <summary>Pestaña del módulo con los grupos "Administrar" (insertar, modificar, consultar, eliminar) y "Consultas" (buscar, imprimir).</summary>
        protected virtual void InitializeRibbon() {
            LibRibbonTabData vTab = new LibRibbonTabData(ModuleName);
            LibRibbonGroupData vAdministrar = new LibRibbonGroupData(cDataGroupTableWord);
            vAdministrar.AddRibbonControlData(Boton(cRibbonCommandsName.Create, "Insertar", CreateCommand, "add"));
            vAdministrar.AddRibbonControlData(Boton(cRibbonCommandsName.Update, "Modificar", UpdateCommand, "edit"));
            vAdministrar.AddRibbonControlData(Boton(cRibbonCommandsName.Read, "Consultar", ReadCommand, "read"));
            vAdministrar.AddRibbonControlData(Boton(cRibbonCommandsName.Delete, "Eliminar", DeleteCommand, "delete"));
            LibRibbonGroupData vConsultas = new LibRibbonGroupData("Consultas");
            vConsultas.AddRibbonControlData(Boton(cRibbonCommandsName.Search, "Buscar", SearchCommand, "refresh"));
            vConsultas.AddRibbonControlData(Boton(cRibbonCommandsName.Print, "Imprimir Lista", PrintCommand, "report"));
            vTab.AddTabGroupData(vAdministrar);
            vTab.AddTabGroupData(vConsultas);
            RibbonData.TabDataCollection.Clear();
            RibbonData.TabDataCollection.Add(vTab);
        }

        protected virtual void RemoveColumnsIfNecesary() {
        }

        protected virtual bool HasAccessToModule() {
            return true;
        }

        protected virtual bool CanExecuteCreateCommand() {
            return HasAccessToModule();
        }

        protected virtual bool CanExecuteUpdateCommand() {
            return HasAccessToModule() && CurrentItem != null;
        }

        protected virtual bool CanExecuteReadCommand() {
            return HasAccessToModule() && CurrentItem != null;
        }

        protected virtual bool CanExecuteDeleteCommand() {
            return HasAccessToModule() && CurrentItem != null;
        }

        protected virtual bool CanExecuteSearchCommand() {
            return HasAccessToModule();
        }

        protected virtual bool CanExecutePrintCommand() {
            return HasAccessToModule();
        }

        protected virtual void ExecuteCreateCommand() {
            ShowEditor(CreateAndInitialize(null, eAccionSR.Insertar));
        }

        protected virtual void ExecuteUpdateCommand() {
            ShowEditor(CreateAndInitialize(CurrentItem.GetModel(), eAccionSR.Modificar));
        }

        protected virtual void ExecuteReadCommand() {
            ShowEditor(CreateAndInitialize(CurrentItem.GetModel(), eAccionSR.Consultar));
        }

        protected virtual void ExecuteDeleteCommand() {
            ShowEditor(CreateAndInitialize(CurrentItem.GetModel(), eAccionSR.Eliminar));
        }

        /// <summary>Entrega la lista del módulo al servicio de LibMessages, que la muestra o imprime.</summary>
        protected virtual void ExecutePrintCommand() {
            try {
                LibCollFieldFormatForGrid vFields = new LibCollFieldFormatForGrid();
                vFields.AddRange(VisibleColumns.Select(vC => new KeyValuePair<string, string>(vC.Header, vC.DisplayMemberPath)));
                ILibRpt vReport = GetReportForList(ModuleName, GetDataRetrievesInstance(), vFields, new LibGpParams());
                if (vReport != null) {
                    LibMessages.Service.ShowReport(vReport);
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception vEx) {
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }

        /// <summary>Muestra el ViewModel de entrada; después, si hizo su acción, la lista se vuelve a buscar.</summary>
        protected virtual bool ShowEditor(TVM valViewModel) {
            LibMessages.EditViewModel.ShowEditor(valViewModel, true);
            return valViewModel.ActionCompleted;
        }
        #endregion

        /// <summary>Vuelve a buscar la lista.</summary>
        protected virtual void SearchItems() {
            ExecuteSearchCommand();
        }

        /// <summary>Carga la lista con los registros de la búsqueda, ordenados por OrderByMember.</summary>
        protected void ExecuteSearchCommand() {
            IEnumerable<T> vRecords = Search(new LibGpParams().Get()) ?? new List<T>();
            // OrderByMember es una lista de propiedades, cada una con DESC si va de mayor a menor ("FechaDeVigencia DESC, CodigoMoneda").
            IOrderedEnumerable<T> vOrdenados = null;
            foreach (string[] vMiembro in (OrderByMember ?? string.Empty).Split(',').Select(vM => vM.Trim().Split(' ')).Where(vM => vM[0].Length > 0)) {
                PropertyInfo vOrden = typeof(T).GetProperty(vMiembro[0]);
                if (vOrden != null) {
                    bool vDesc = LibString.S1IsEqualToS2(vMiembro.Length > 1 ? vMiembro[vMiembro.Length - 1] : OrderByDirection, "DESC");
                    Func<T, object> vClave = vR => vOrden.GetValue(vR, null);
                    vOrdenados = vOrdenados == null ? (vDesc ? vRecords.OrderByDescending(vClave) : vRecords.OrderBy(vClave)) : (vDesc ? vOrdenados.ThenByDescending(vClave) : vOrdenados.ThenBy(vClave));
                }
            }
            vRecords = vOrdenados ?? vRecords;
            Items.Clear();
            foreach (T vRecord in vRecords) {
                Items.Add(CreateNewElement(vRecord, eAccionSR.Consultar));
            }
            CurrentItem = Items.FirstOrDefault();
            ExecuteCommandsRaiseCanExecuteChanged();
        }

        /// <summary>Los botones de la cinta revisan si se pueden usar con la lista recién cargada.</summary>
        protected virtual void ExecuteCommandsRaiseCanExecuteChanged() {
            CreateCommand.RaiseCanExecuteChanged();
            UpdateCommand.RaiseCanExecuteChanged();
            ReadCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            SearchCommand.RaiseCanExecuteChanged();
            PrintCommand.RaiseCanExecuteChanged();
        }

        protected void RemoveColumnByIndex(int valIndex) {
            if (valIndex >= 0 && valIndex < VisibleColumns.Count) {
                VisibleColumns.RemoveAt(valIndex);
            }
        }

        protected void RemoveColumnByDisplayMemberPath(string valDisplayMemberPath) {
            foreach (LibGridColumn vColumn in VisibleColumns.Where(vC => vC.DisplayMemberPath == valDisplayMemberPath).ToList()) {
                VisibleColumns.Remove(vColumn);
            }
        }

        private TVM CreateAndInitialize(T valModel, eAccionSR valAction) {
            TVM vResult = CreateNewElement(valModel, valAction);
            vResult.InitializeViewModel(valAction);
            return vResult;
        }

        private static LibRibbonButtonData Boton(cRibbonCommandsName valName, string valLabel, ICommand valCommand, string valImage) {
            LibRibbonButtonData vResult = CreateRibbonButtonData(valLabel, valCommand, new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/" + valImage + ".png", UriKind.Relative), valLabel, valLabel);
            vResult.Name = valName.ToString();
            return vResult;
        }
    }

    public abstract class LibMngViewModel<TVM, T> : LibMngViewModelBase<TVM, T> where TVM : LibInputViewModelBase<T> where T : class, new() {
        #region Variables
        private ILibBusinessComponentWithSearch<IList<T>, IList<T>> _BusinessComponent;
        #endregion

        public ILibBusinessComponentWithSearch<IList<T>, IList<T>> BusinessComponent {
            get {
                if (_BusinessComponent == null) {
                    _BusinessComponent = GetBusinessComponent();
                }
                return _BusinessComponent;
            }
        }

        protected abstract ILibBusinessComponentWithSearch<IList<T>, IList<T>> GetBusinessComponent();

        protected override IList<T> Search(StringBuilder valParameters) {
            return BusinessComponent.GetData(eProcessMessageType.SpName, typeof(T).Name + "SCH", valParameters);
        }
    }

    public abstract class LibMngMasterViewModel<TVM, T> : LibMngViewModelBase<TVM, T> where TVM : LibInputViewModelBase<T> where T : class, new() {
        #region Variables
        private ILibBusinessMasterComponentWithSearch<IList<T>, IList<T>> _BusinessComponent;
        #endregion

        public ILibBusinessMasterComponentWithSearch<IList<T>, IList<T>> BusinessComponent {
            get {
                if (_BusinessComponent == null) {
                    _BusinessComponent = GetBusinessComponent();
                }
                return _BusinessComponent;
            }
        }

        protected abstract ILibBusinessMasterComponentWithSearch<IList<T>, IList<T>> GetBusinessComponent();

        protected override IList<T> Search(StringBuilder valParameters) {
            return BusinessComponent.GetData(eProcessMessageType.SpName, typeof(T).Name + "SCH", valParameters, false);
        }
    }

    /// <summary>La lista de los detalles de un maestro.</summary>
    public abstract class LibMngDetailViewModel<TVM, T> : LibViewModelBase where TVM : LibInputViewModelBase<T> where T : class, new() {
        protected LibMngDetailViewModel() {
            Items = new ObservableCollection<TVM>();
        }

        public ObservableCollection<TVM> Items { get; private set; }

        /// <summary>La colección de detalle del modelo del maestro, que el maestro graba y revisa.</summary>
        public ICollection<T> Detail { get; set; }

        /// <summary>La línea va a la lista, y su modelo al detalle del maestro si no está ya en él.</summary>
        public void Add(TVM valViewModel) {
            Items.Add(valViewModel);
            if (Detail != null && !Detail.Contains(valViewModel.Model)) {
                Detail.Add(valViewModel.Model);
            }
        }

        protected abstract TVM CreateNewElement(T valModel);
    }
}
