// Sustituto del marco de trabajo: mensajes, errores, editores, selección de registros e informes de
// los ViewModels (LibMessages). Todo pasa por un servicio reemplazable (LibMessages.Service): el
// programa anfitrión con ventanas pondría el suyo; aquí el que hay por defecto es de consola: escribe
// cada mensaje, responde las preguntas con la respuesta fijada, escoge el primer registro ofrecido y,
// en un editor, ejecuta la acción del ViewModel; los informes los escribe el renderizador sustituto. No usa ningún tipo de WPF.
using System;
using System.Collections;
using System.Windows.Input;
using LibCyretra.Aos.Base;

namespace LibCyretra.Aos.UI.Mvvm.Messaging {
    public enum eTipoDeMensaje {
        Warning, Alert, Information, ValidationError, Error
    }

    /// <summary>Lo que los ViewModels piden a la interfaz del usuario.</summary>
    public interface ILibMessagesService {
        void ShowError(Exception valException, string valModuleName);
        void ShowMessage(eTipoDeMensaje valTipo, string valMessage, string valTitle);
        bool YesNo(string valMessage, string valTitle);
        string RequestOption(string valMessage, string valTitle, string[] valOptions, out bool outCancel);
        void ShowEditor(object valViewModel, bool valIsModal);
        /// <summary>El registro escogido entre valRecords, o null si no se escogió ninguno.</summary>
        object ChooseRecord(string valTitle, IList valRecords);
        void ShowReport(ILibRpt valReport);
    }

    /// <summary>Un ViewModel con una acción que acepta su editor (grabar, eliminar, ejecutar).</summary>
    public interface ILibActionViewModel {
        ICommand ActionCommand { get; }
    }

    /// <summary>El servicio de consola: escribe en la salida estándar y no espera al usuario.</summary>
    public class LibConsoleMessagesService : ILibMessagesService {
        #region Propiedades
        /// <summary>Respuesta a las preguntas de sí o no.</summary>
        public bool RespuestaSiNo { get; set; } = true;

        /// <summary>Posición de la opción escogida en RequestOption; fuera de la lista, se cancela.</summary>
        public int OpcionEscogida { get; set; }

        /// <summary>Si está, hace de usuario en el editor en lugar de aceptar la acción del ViewModel.</summary>
        public Action<object> AlEditar { get; set; }
        #endregion

        public void ShowError(Exception valException, string valModuleName) {
            Console.WriteLine("Error" + (string.IsNullOrEmpty(valModuleName) ? "" : " en " + valModuleName) + ": " + valException.Message);
        }

        public void ShowMessage(eTipoDeMensaje valTipo, string valMessage, string valTitle) {
            Console.WriteLine(valTipo + (string.IsNullOrEmpty(valTitle) ? "" : " (" + valTitle + ")") + ": " + valMessage);
        }

        public bool YesNo(string valMessage, string valTitle) {
            Console.WriteLine("Pregunta: " + valMessage + " -> " + (RespuestaSiNo ? "Sí" : "No"));
            return RespuestaSiNo;
        }

        public string RequestOption(string valMessage, string valTitle, string[] valOptions, out bool outCancel) {
            outCancel = valOptions == null || OpcionEscogida < 0 || OpcionEscogida >= valOptions.Length;
            string vResult = outCancel ? string.Empty : valOptions[OpcionEscogida];
            Console.WriteLine("Pregunta: " + valMessage + " -> " + (outCancel ? "(cancelada)" : vResult));
            return vResult;
        }

        public void ShowEditor(object valViewModel, bool valIsModal) {
            Console.WriteLine("Editor: " + valViewModel.GetType().Name);
            if (AlEditar != null) {
                AlEditar(valViewModel);
                return;
            }
            if (valViewModel is LibGenericViewModel) {
                EscribirValores(valViewModel);
                return;
            }
            ILibActionViewModel vViewModel = valViewModel as ILibActionViewModel;
            if (vViewModel != null && vViewModel.ActionCommand != null && vViewModel.ActionCommand.CanExecute(null)) {
                vViewModel.ActionCommand.Execute(null);
            }
        }

        /// <summary>Lo que muestra una pantalla de proceso, que no tiene acción que aceptar: sus textos y sus marcas.</summary>
        private static void EscribirValores(object valViewModel) {
            foreach (System.Reflection.PropertyInfo vP in valViewModel.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly)) {
                object vValor = (vP.PropertyType == typeof(string) || vP.PropertyType == typeof(bool)) && vP.GetIndexParameters().Length == 0 ? vP.GetValue(valViewModel, null) : null;
                if (vValor != null && !string.IsNullOrEmpty(vValor.ToString()) && !false.Equals(vValor)) {
                    Console.WriteLine("  " + vP.Name + ": " + vValor);
                }
            }
        }

        public object ChooseRecord(string valTitle, IList valRecords) {
            return valRecords == null || valRecords.Count == 0 ? null : valRecords[0];
        }

        /// <summary>El informe va al renderizador sustituto, que lo escribe en un archivo.</summary>
        public void ShowReport(ILibRpt valReport) {
            Console.WriteLine("Informe: " + valReport.Title + " -> " + LibCyretra.Reportes.LibRenderer.Escribir(valReport));
        }
    }

    /// <summary>Las ventanas abiertas del programa: aquí, los editores de un registro que LibMessages está mostrando.</summary>
    public static class LibWindowsManager {
        internal static int EntradasAbiertas;

        public static bool IsThereAnyOpenInput() {
            return EntradasAbiertas > 0;
        }
    }

    public static class LibMessages {
        #region Variables
        private static ILibMessagesService _Service = new LibConsoleMessagesService();
        #endregion

        /// <summary>El servicio que atiende los pedidos; el programa anfitrión lo fija al iniciar.</summary>
        public static ILibMessagesService Service {
            get { return _Service; }
            set { _Service = value ?? new LibConsoleMessagesService(); }
        }

        public static readonly LibRaiseError RaiseError = new LibRaiseError();
        public static readonly LibMessageBox MessageBox = new LibMessageBox();
        public static readonly LibEditViewModel EditViewModel = new LibEditViewModel();
        public static readonly LibRefreshList RefreshList = new LibRefreshList();
        public static readonly LibFolderBrowser FolderBrowser = new LibFolderBrowser();
        public static readonly LibReportsView ReportsView = new LibReportsView();

        /// <summary>La ventana de una pantalla de informes: el servicio la atiende como a un editor.</summary>
        public class LibReportsView {
            public void ShowReportsView(object valViewModel, bool valIsModal) {
                Service.ShowEditor(valViewModel, valIsModal);
            }
        }

        /// <summary>Escoger una carpeta. Sin ventana en este sustituto: se acepta la carpeta propuesta.</summary>
        public class LibFolderBrowser {
            public string Send(object valOwner, string valTitle, string valInitialDirectory) {
                return valInitialDirectory;
            }
        }

        public class LibRaiseError {
            public void ShowError(Exception valException) {
                ShowError(valException, string.Empty);
            }

            public void ShowError(Exception valException, string valModuleName) {
                Service.ShowError(valException, valModuleName);
            }

            public void ShowError(Exception valException, string valTitle, string valModuleName) {
                Service.ShowError(valException, valModuleName);
            }

            public void ShowError(Exception valException, string valTitle, string valModuleName, string valDetail) {
                Service.ShowError(valException, valModuleName);
            }
        }

        public class LibMessageBox {
            public void Warning(object valOwner, string valMessage, string valTitle) {
                Service.ShowMessage(eTipoDeMensaje.Warning, valMessage, valTitle);
            }

            /// <summary>True cuando el usuario cerró el aviso (con su único botón, Aceptar).</summary>
            public bool Alert(object valOwner, string valMessage, string valTitle) {
                Service.ShowMessage(eTipoDeMensaje.Alert, valMessage, valTitle);
                return true;
            }

            public void Error(object valOwner, string valMessage, string valTitle) {
                Service.ShowMessage(eTipoDeMensaje.Error, valMessage, valTitle);
            }

            public void Information(object valOwner, string valMessage, string valTitle) {
                Service.ShowMessage(eTipoDeMensaje.Information, valMessage, valTitle);
            }

            public void ValidationError(object valOwner, string valMessage, string valTitle) {
                Service.ShowMessage(eTipoDeMensaje.ValidationError, valMessage, valTitle);
            }

            public bool YesNo(object valOwner, string valMessage, string valTitle) {
                return Service.YesNo(valMessage, valTitle);
            }

            public string RequestOption(object valOwner, string valMessage, string valTitle, string[] valOptions, out bool outCancel) {
                return Service.RequestOption(valMessage, valTitle, valOptions, out outCancel);
            }
        }

        public class LibEditViewModel {
            public bool ShowEditor(object valViewModel) {
                return ShowEditor(valViewModel, true);
            }

            /// <summary>Lo que la pantalla dejó en DialogResult al cerrarse el editor.</summary>
            public bool ShowEditor(object valViewModel, bool valIsModal) {
                bool vEsEntrada = valViewModel is ILibActionViewModel;
                LibWindowsManager.EntradasAbiertas += vEsEntrada ? 1 : 0;
                try {
                    Service.ShowEditor(valViewModel, valIsModal);
                } finally {
                    LibWindowsManager.EntradasAbiertas -= vEsEntrada ? 1 : 0;
                }
                LibViewModelBase vViewModel = valViewModel as LibViewModelBase;
                return vViewModel != null && vViewModel.DialogResult;
            }
        }

        /// <summary>Avisa a las listas abiertas del módulo que sus datos cambiaron.</summary>
        public class LibRefreshList {
            public event Action<string> Received;

            public void Send(string valModuleName) {
                Action<string> vReceived = Received;
                if (vReceived != null) {
                    vReceived(valModuleName);
                }
            }
        }
    }
}
