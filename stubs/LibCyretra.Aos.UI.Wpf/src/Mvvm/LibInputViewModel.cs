// Sustituto del marco de trabajo: bases de los ViewModels de entrada de un registro. Al iniciarse
// relee el registro (salvo al insertar); su acción (ActionCommand) revisa los campos LibRequired y
// los métodos LibCustomValidation y, si todo es válido, llama a DoAction del componente de negocio;
// después avisa a las listas del módulo. Las conexiones (registros de otras tablas) se buscan con
// GetDataFromModule del componente de negocio, y el registro lo escoge el servicio de LibMessages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Input;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Validation;

namespace LibCyretra.Aos.UI.Mvvm {
    /// <summary>Lo común a los ViewModels de entrada: el modelo, la acción, la validación y la cinta.</summary>
    public abstract class LibInputViewModelBase<T> : LibViewModelBase, ILibActionViewModel where T : class, new() {
        #region Variables
        private bool _IsDirty;
        #endregion

        protected LibInputViewModelBase(T initModel, eAccionSR initAction) {
            Model = initModel ?? new T();
            Action = initAction;
            Title = ModuleName;
        }

        #region Propiedades
        public T Model { get; protected set; }

        public eAccionSR Action { get; protected set; }

        public bool IsDirty {
            get { return _IsDirty; }
            set {
                if (_IsDirty != value) {
                    _IsDirty = value;
                    RaisePropertyChanged("IsDirty");
                }
            }
        }

        /// <summary>Los campos se editan al insertar y modificar.</summary>
        public virtual bool IsEnabled {
            get { return Action == eAccionSR.Insertar || Action == eAccionSR.Modificar; }
        }

        public bool IsValid {
            get { return Validar().Count == 0; }
        }

        /// <summary>Los mensajes de los campos no válidos, uno por línea.</summary>
        public string Error {
            get { return string.Join(Environment.NewLine, Validar()); }
        }

        public string DefaultFocusedPropertyName { get; set; }
        /// <summary>El nombre que la pantalla da a su acción ("Definir Cuentas de Informe").</summary>
        public string ActionLabel { get; set; }
        public bool IsVisibleLastModifiedRegion { get; set; } = true;
        public bool CloseOnActionComplete { get; set; } = true;
        /// <summary>La acción se hizo (grabó o eliminó).</summary>
        public bool ActionCompleted { get; private set; }

        public ICommand ActionCommand { get; private set; }
        /// <summary>La acción, tal como la pide otra pantalla que contiene este ViewModel.</summary>
        public ICommand ExecuteActionCommand {
            get { return ActionCommand; }
        }
        public RelayCommand CancelCommand { get; private set; }
        public RelayCommand UpdateCommand { get; private set; }

        /// <summary>El editor se suscribe para cerrarse o mover el foco.</summary>
        public event Action RequestClose;
        public event Action<string> MoveFocus;
        #endregion

        public T GetModel() {
            return Model;
        }

        /// <summary>La acción especial (cambiar código, unificar...) que ExecuteSpecialAction hace al aceptar.</summary>
        public string CustomAction { get; private set; }

        public virtual void InitializeViewModel(eAccionSR valAction, string valCustomAction) {
            CustomAction = valCustomAction;
            InitializeViewModel(valAction);
        }

        public virtual void InitializeViewModel(eAccionSR valAction) {
            Action = valAction;
            InitializeCommands();
            InitializeRibbon();
            if (Action != eAccionSR.Insertar) {
                T vRecord = FindCurrentRecord(Model);
                if (vRecord != null) {
                    Model = vRecord;
                }
            }
            InitializeLookAndFeel(Model);
            ReloadRelatedConnections();
            IsDirty = false;
        }

        #region Metodos para sobreescribir
        protected virtual T FindCurrentRecord(T valModel) {
            return valModel;
        }

        protected virtual void InitializeLookAndFeel(T valModel) {
        }

        protected virtual void InitializeCommands() {
            ActionCommand = new RelayCommand(ExecuteAction, CanExecuteAction);
            CancelCommand = new RelayCommand(ExecuteCancel, CanExecuteCancel);
            UpdateCommand = new RelayCommand(ExecuteUpdate, () => Action == eAccionSR.Consultar);
        }

        protected virtual void InitializeRibbon() {
            LibRibbonTabData vTab = new LibRibbonTabData(ModuleName);
            LibRibbonGroupData vGroup = new LibRibbonGroupData("Acciones");
            vGroup.AddRibbonControlData(CreateRibbonButtonData(LabelOfAction(), ActionCommand, null, LabelOfAction(), LabelOfAction()));
            vGroup.AddRibbonControlData(CreateRibbonButtonData("Modificar", UpdateCommand, null, "Modificar el registro", "Modificar"));
            vGroup.AddRibbonControlData(CreateRibbonButtonData("Cancelar", CancelCommand, null, "Salir sin grabar", "Cancelar"));
            vTab.AddTabGroupData(vGroup);
            RibbonData.TabDataCollection.Clear();
            RibbonData.TabDataCollection.Add(vTab);
        }

        protected virtual void ReloadRelatedConnections() {
        }

        protected virtual bool CanExecuteAction() {
            return Action != eAccionSR.Consultar;
        }

        protected virtual void ExecuteProcessBeforeAction() {
        }

        /// <summary>Valida, hace la acción y, si se hizo, avisa a las listas del módulo y pide cerrar el editor.</summary>
        protected virtual void ExecuteAction() {
            try {
                ExecuteProcessBeforeAction();
                bool vResult;
                switch (Action) {
                    case eAccionSR.Insertar: vResult = CreateRecord(); break;
                    case eAccionSR.Modificar: vResult = UpdateRecord(); break;
                    case eAccionSR.Eliminar: vResult = DeleteRecord(); break;
                    default: vResult = CustomAction != null && ExecuteSpecialAction(CustomAction); break;
                }
                if (vResult) {
                    ActionCompleted = true;
                    DialogResult = true;
                    IsDirty = false;
                    LibMessages.RefreshList.Send(ModuleName);
                    if (CloseOnActionComplete && !StopClosing) {
                        RaiseRequestClose();
                    }
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception vEx) {
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }

        protected virtual bool ExecuteSpecialAction(string valCustomAction) {
            return false;
        }

        protected virtual bool CreateRecord() {
            return ValidarYHacer(eAccionSR.Insertar);
        }

        protected virtual bool UpdateRecord() {
            return ValidarYHacer(eAccionSR.Modificar);
        }

        protected virtual bool DeleteRecord() {
            return DoAction(eAccionSR.Eliminar);
        }

        protected virtual bool CanExecuteCancel() {
            return true;
        }

        protected void ExecuteCancel() {
            RaiseRequestClose();
        }

        /// <summary>La llamada al componente de negocio con el registro.</summary>
        protected abstract bool DoAction(eAccionSR valAction);
        #endregion

        protected void RaiseMoveFocus(string valPropertyName) {
            Action<string> vHandler = MoveFocus;
            if (vHandler != null) {
                vHandler(valPropertyName);
            }
        }

        private void RaiseRequestClose() {
            Action vHandler = RequestClose;
            if (vHandler != null) {
                vHandler();
            }
        }

        private void ExecuteUpdate() {
            InitializeViewModel(eAccionSR.Modificar);
            RaisePropertyChanged(string.Empty);
        }

        private bool ValidarYHacer(eAccionSR valAction) {
            List<string> vErrores = Validar();
            if (vErrores.Count > 0) {
                LibMessages.MessageBox.ValidationError(this, string.Join(Environment.NewLine, vErrores), ModuleName);
                return false;
            }
            return DoAction(valAction);
        }

        private string LabelOfAction() {
            switch (Action) {
                case eAccionSR.Insertar: return "Insertar";
                case eAccionSR.Eliminar: return "Eliminar";
                case eAccionSR.Consultar: return "Consultar";
                default: return "Grabar";
            }
        }

        private List<string> Validar() {
            return LibValidador.Validar(this);
        }

        #region Conexiones
        /// <summary>El primer registro de la conexión que cumple el criterio, sin preguntar al usuario; null si no hay.</summary>
        public TFk FirstConnectionRecordOrDefault<TFk>(string valModuleName, LibSearchCriteria valCriteria) where TFk : class {
            return LibConexiones.Buscar<TFk>(GetBusinessSearch(), valModuleName, valCriteria, null).FirstOrDefault();
        }

        public TFk ChooseRecord<TFk>(string valModuleName, LibSearchCriteria valSearchCriteria, LibSearchCriteria valFixedCriteria) where TFk : class {
            return ChooseRecord<TFk>(valModuleName, valSearchCriteria, valFixedCriteria, string.Empty);
        }

        /// <summary>El registro de la conexión que escoge el usuario entre los que cumplen los criterios; null si no escoge.</summary>
        public TFk ChooseRecord<TFk>(string valModuleName, LibSearchCriteria valSearchCriteria, LibSearchCriteria valFixedCriteria, string valDefaultSearch) where TFk : class {
            List<TFk> vRecords = LibConexiones.Buscar<TFk>(GetBusinessSearch(), valModuleName, valSearchCriteria, valFixedCriteria);
            return (TFk)LibMessages.Service.ChooseRecord(valModuleName, vRecords);
        }

        protected abstract ILibBusinessSearch GetBusinessSearch();
        #endregion
    }

    public abstract class LibInputViewModel<T> : LibInputViewModelBase<T> where T : class, new() {
        #region Variables
        private ILibBusinessComponentWithSearch<IList<T>, IList<T>> _BusinessComponent;
        #endregion

        protected LibInputViewModel(T initModel, eAccionSR initAction) : base(initModel, initAction) {
        }

        public ILibBusinessComponentWithSearch<IList<T>, IList<T>> BusinessComponent {
            get {
                if (_BusinessComponent == null) {
                    _BusinessComponent = GetBusinessComponent();
                }
                return _BusinessComponent;
            }
        }

        protected abstract ILibBusinessComponentWithSearch<IList<T>, IList<T>> GetBusinessComponent();

        protected override ILibBusinessSearch GetBusinessSearch() {
            return BusinessComponent;
        }

        /// <summary>Antes de eliminar, el componente de negocio dice si el registro se puede escoger (no lo usa otra tabla).</summary>
        protected override bool DoAction(eAccionSR valAction) {
            if (valAction == eAccionSR.Eliminar && !BusinessComponent.CanBeChoosen(new List<T> { Model }, valAction)) {
                return false;
            }
            LibResponse vResponse = BusinessComponent.DoAction(new List<T> { Model }, valAction);
            return vResponse != null && vResponse.Success;
        }
    }

    /// <summary>Maestro con detalle: el componente de negocio graba el registro con sus detalles.</summary>
    public abstract class LibInputMasterViewModel<T> : LibInputViewModelBase<T> where T : class, new() {
        #region Variables
        private ILibBusinessMasterComponentWithSearch<IList<T>, IList<T>> _BusinessComponent;
        #endregion

        protected LibInputMasterViewModel(T initModel, eAccionSR initAction) : base(initModel, initAction) {
        }

        /// <summary>El componente de negocio lee y graba el registro con sus detalles.</summary>
        public bool UseDetail { get; set; } = true;

        public ILibBusinessMasterComponentWithSearch<IList<T>, IList<T>> BusinessComponent {
            get {
                if (_BusinessComponent == null) {
                    _BusinessComponent = GetBusinessComponent();
                }
                return _BusinessComponent;
            }
        }

        protected abstract ILibBusinessMasterComponentWithSearch<IList<T>, IList<T>> GetBusinessComponent();

        protected override ILibBusinessSearch GetBusinessSearch() {
            return BusinessComponent;
        }

        protected override bool DoAction(eAccionSR valAction) {
            if (valAction == eAccionSR.Eliminar && !BusinessComponent.CanBeChoosen(new List<T> { Model }, valAction)) {
                return false;
            }
            LibResponse vResponse = BusinessComponent.DoAction(new List<T> { Model }, valAction, null, UseDetail);
            return vResponse != null && vResponse.Success;
        }
    }

    /// <summary>Un detalle de un maestro: se edita en la lista del maestro y se graba con él.</summary>
    public abstract class LibInputDetailViewModel<T> : LibInputViewModelBase<T> where T : class, new() {
        protected LibInputDetailViewModel(T initModel, eAccionSR initAction) : base(initModel, initAction) {
        }

        protected abstract ILibBusinessDetailComponent<IList<T>, IList<T>> GetBusinessComponent();

        protected override ILibBusinessSearch GetBusinessSearch() {
            return null;
        }

        protected override bool DoAction(eAccionSR valAction) {
            return true;
        }
    }

    /// <summary>Lee los registros de una conexión y los convierte al tipo de la conexión.</summary>
    internal static class LibConexiones {
        internal static List<TFk> Buscar<TFk>(ILibBusinessSearch valBusiness, string valModuleName, LibSearchCriteria valSearchCriteria, LibSearchCriteria valFixedCriteria) where TFk : class {
            List<TFk> vResult = new List<TFk>();
            foreach (XmlElement vRow in Filas(valBusiness, valModuleName, valSearchCriteria, valFixedCriteria)) {
                vResult.Add(ToObject<TFk>(vRow));
            }
            return vResult;
        }

        /// <summary>
        /// Las filas de la búsqueda del módulo: cada criterio fijo (también los añadidos a otro) va como parámetro con el
        /// último nombre de su campo; el del texto escrito filtra por el inicio del campo.
        /// </summary>
        internal static List<XmlElement> Filas(ILibBusinessSearch valBusiness, string valModuleName, LibSearchCriteria valSearchCriteria, LibSearchCriteria valFixedCriteria) {
            LibSearchCriteria[] vTodos = new[] { valSearchCriteria, valFixedCriteria }.Where(vC => vC != null).SelectMany(vC => new[] { vC }.Concat(vC.Others)).ToArray();
            LibGpParams vParams = new LibGpParams();
            foreach (LibSearchCriteria vCriteria in vTodos.Where(vC => !vC.IsFromText)) {
                vParams.AddInString(vCriteria.Field.Substring(vCriteria.Field.LastIndexOf('.') + 1), Texto(vCriteria.Value), int.MaxValue);
            }
            XmlDocument vDocument = null;
            if (valBusiness == null || !valBusiness.GetDataFromModule(valModuleName, ref vDocument, vParams.Get()) || vDocument == null || vDocument.DocumentElement == null) {
                return new List<XmlElement>();
            }
            IEnumerable<XmlElement> vRows = vDocument.DocumentElement.ChildNodes.OfType<XmlElement>();
            foreach (LibSearchCriteria vCriteria in vTodos.Where(vC => vC.IsFromText)) {
                // Un campo puede venir calificado con la vista de la búsqueda (Comun.Gv_Xxx_B1.Codigo): la fila lo trae sin ella.
                string vCampo = vCriteria.Field.Substring(vCriteria.Field.LastIndexOf('.') + 1);
                // Un "*" al final es cualquier continuación.
                vRows = vRows.Where(vRow => vRow[vCampo] == null || vRow[vCampo].InnerText.StartsWith(Texto(vCriteria.Value).TrimEnd('*'), StringComparison.CurrentCultureIgnoreCase));
            }
            return vRows.ToList();
        }

        internal static string Texto(object valValue) {
            if (valValue is DateTime) {
                return ((DateTime)valValue).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (valValue is Enum) {
                return Convert.ToInt32(valValue).ToString(CultureInfo.InvariantCulture);
            }
            return Convert.ToString(valValue, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        /// <summary>Cada campo de la fila va a la propiedad escribible del mismo nombre, convertido a su tipo.</summary>
        internal static TFk ToObject<TFk>(XmlElement valRow) where TFk : class {
            TFk vResult = (TFk)Activator.CreateInstance(typeof(TFk));
            foreach (PropertyInfo vProperty in typeof(TFk).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(vP => vP.CanWrite)) {
                XmlElement vField = valRow[vProperty.Name];
                if (vField != null) {
                    vProperty.SetValue(vResult, Convertir(vField.InnerText, vProperty.PropertyType), null);
                }
            }
            return vResult;
        }

        private static object Convertir(string valText, Type valType) {
            if (valType == typeof(string)) {
                return valText;
            }
            if (valType.IsEnum) {
                int vValue;
                return int.TryParse(valText, out vValue) ? Enum.ToObject(valType, vValue) : Enum.Parse(valType, valText, true);
            }
            if (valType == typeof(bool)) {
                return valText == "1" || LibString.S1IsEqualToS2(valText, "S") || LibString.S1IsEqualToS2(valText, "true");
            }
            if (valType == typeof(DateTime)) {
                return DateTime.Parse(valText, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(valText, valType, CultureInfo.InvariantCulture);
        }
    }
}
