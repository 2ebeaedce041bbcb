// Sustituto del marco de trabajo: bases de los ViewModels (LibCyretra.Aos.UI.Mvvm): avisos de cambio,
// nombre del módulo, título y cinta; LibGenericViewModel es la de las pantallas de proceso.
// Ningún miembro de estas bases usa tipos de WPF: la consola y las pruebas las usan tal cual.
using System.ComponentModel;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace LibCyretra.Aos.UI.Mvvm {
    public abstract class LibViewModelBase : INotifyPropertyChanged {
        #region Variables
        private string _Title;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region Propiedades
        public abstract string ModuleName { get; }

        public string Title {
            get { return _Title; }
            set {
                if (_Title != value) {
                    _Title = value;
                    RaisePropertyChanged("Title");
                }
            }
        }

        public LibRibbonData RibbonData { get; private set; } = new LibRibbonData();

        /// <summary>Lo que la pantalla devuelve a quien la abrió (el editor lo da como resultado).</summary>
        public bool DialogResult { get; set; }
        #endregion

        public void RaisePropertyChanged(string valPropertyName) {
            PropertyChangedEventHandler vHandler = PropertyChanged;
            if (vHandler != null) {
                vHandler(this, new PropertyChangedEventArgs(valPropertyName));
            }
        }

        /// <summary>El aviso de la propiedad que nombra la expresión (() => Propiedad).</summary>
        public void RaisePropertyChanged<TProperty>(System.Linq.Expressions.Expression<System.Func<TProperty>> valProperty) {
            RaisePropertyChanged(((System.Linq.Expressions.MemberExpression)valProperty.Body).Member.Name);
        }

        /// <summary>La pantalla sigue abierta al pedir cerrarla.</summary>
        public bool StopClosing { get; set; }

        /// <summary>Al cerrar: true mantiene la pantalla abierta.</summary>
        public virtual bool OnClosing() {
            return StopClosing;
        }

        protected static LibRibbonButtonData CreateRibbonButtonData(string valLabel, System.Windows.Input.ICommand valCommand, System.Uri valImage, string valToolTipDescription, string valToolTipTitle) {
            return new LibRibbonButtonData { Label = valLabel, Command = valCommand, LargeImage = valImage, ToolTipDescription = valToolTipDescription, ToolTipTitle = valToolTipTitle };
        }
    }

    /// <summary>Una pantalla que se valida por sus atributos (LibRequired, LibCustomValidation, LibDateValidation).</summary>
    public abstract class ViewModelBase : LibViewModelBase {
        public bool IsValid {
            get { return string.IsNullOrEmpty(Error); }
        }

        /// <summary>Los mensajes de las validaciones que no se cumplen, uno por línea.</summary>
        public virtual string Error {
            get { return string.Join(System.Environment.NewLine, BuildValidationErrors()); }
        }

        protected System.Collections.Generic.IEnumerable<string> BuildValidationErrors() {
            return Validation.LibValidador.Validar(this);
        }

        /// <summary>Sin ventana en este sustituto: no hay foco que mover.</summary>
        protected void MoveFocusIfNecessary() {
        }
    }

    /// <summary>Pantalla de un proceso: sus comandos y su cinta, con el grupo "Acciones" donde van sus botones.</summary>
    public abstract class LibGenericViewModel : ViewModelBase {
        protected LibGenericViewModel() {
            Title = ModuleName;
            InitializeCancelCommand();
            InitializeCommands();
            InitializeRibbon();
            InitializeLookAndFeel();
        }

        /// <summary>La pantalla pide cerrarse (su ventana la cierra).</summary>
        public event System.Action RequestClose;

        protected virtual void InitializeCommands() {
        }

        protected virtual void InitializeRibbon() {
            LibRibbonTabData vTab = new LibRibbonTabData(ModuleName);
            LibRibbonGroupData vGroup = new LibRibbonGroupData("Acciones");
            vTab.AddTabGroupData(vGroup);
            RibbonData.TabDataCollection.Add(vTab);
        }

        protected virtual void InitializeLookAndFeel() {
            RaisePropertyChanged(string.Empty);
        }

        protected void RaiseRequestCloseEvent() {
            System.Action vHandler = RequestClose;
            if (vHandler != null) {
                vHandler();
            }
        }

        #region Cierre y validación
        public Command.RelayCommand CancelCommand { get; private set; } = null;
        public bool IsDirty { get; set; }
        public bool IsClosing { get; set; }

        protected void InitializeCancelCommand() {
            CancelCommand = new Command.RelayCommand(RaiseRequestCloseEvent);
        }
        #endregion
    }
}
