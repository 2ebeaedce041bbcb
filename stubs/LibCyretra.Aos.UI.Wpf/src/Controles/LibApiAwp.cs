// Sustituto del marco de trabajo: ayudas de la generación anterior de pantallas (formularios frm*Input,
// controles Input/GS*, paneles Sch/GS*Sch): los controles de un formulario (LibApiAwp), los errores
// (LibExceptionDisplay), la ventana de búsqueda (LibFrmSearch), la lista de criterios (LibSearch) y
// escoger un registro de un módulo de búsqueda (LibFkRetrieval). Mensajes, errores y la elección del
// registro pasan por el servicio de LibMessages, como en la generación MVVM: ninguna ventana se abre.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Uil;

namespace LibCyretra.Aos.UI.Wpf {
    public static class LibApiAwp {
        /// <summary>Deja vacíos los campos de texto y sin marcar las casillas.</summary>
        public static void ClearInputControls(this UIElementCollection refControls) {
            foreach (UIElement vControl in refControls) {
                if (vControl is TextBox) {
                    ((TextBox)vControl).Text = string.Empty;
                } else if (vControl is ToggleButton) {
                    ((ToggleButton)vControl).IsChecked = false;
                }
            }
        }

        /// <summary>Deshabilita los controles de entrada (no las etiquetas).</summary>
        public static void DisableInputControls(this UIElementCollection refControls) {
            foreach (UIElement vControl in refControls) {
                if (vControl is Control && !(vControl is Label)) {
                    vControl.IsEnabled = false;
                }
            }
        }

        /// <summary>Deshabilita los controles de entrada si valAction es una de valActions.</summary>
        public static void DisableAllFieldsIfActionIn(this UIElementCollection refControls, int valAction, params int[] valActions) {
            if (valActions.Contains(valAction)) {
                DisableInputControls(refControls);
            }
        }

        public static void DisableAllFieldsIfActionIn(this UIElementCollection refControls, int valAction, params eAccionSR[] valActions) {
            DisableAllFieldsIfActionIn(refControls, valAction, valActions.Select(vA => (int)vA).ToArray());
        }

        public static void EnableControl(Control refControl, bool valEnable) {
            refControl.IsEnabled = valEnable;
        }

        /// <summary>La ventana que contiene al control que envía el evento.</summary>
        public static Window GetWindow(object valSender) {
            return valSender is DependencyObject ? Window.GetWindow((DependencyObject)valSender) : null;
        }

        /// <summary>La ventana que llama queda como dueña de refWindow, si es una ventana.</summary>
        public static void SetOwnerToWindow(Window refWindow, object valOwner) {
            Window vOwner = valOwner as Window;
            if (vOwner != null && !ReferenceEquals(vOwner, refWindow)) {
                refWindow.Owner = vOwner;
            }
        }
    }

    public static class LibExceptionDisplay {
        public static void Show(Exception valException) {
            LibMessages.RaiseError.ShowError(valException);
        }

        public static void Show(Exception valException, string valTitle) {
            LibMessages.RaiseError.ShowError(valException, valTitle);
        }

        public static void Show(Exception valException, Window valOwner, string valTitle) {
            LibMessages.RaiseError.ShowError(valException, valTitle);
        }
    }
}

namespace LibCyretra.Aos.Uil {
    /// <summary>
    /// La ventana de búsqueda de un módulo. En este sustituto la búsqueda no abre ventana (LibFkRetrieval
    /// escoge por el servicio de LibMessages), así que no hay lista abierta que volver a leer.
    /// </summary>
    public class LibFrmSearch : Window {
        public void ResyncList() {
        }
    }

    /// <summary>Criterios de búsqueda escritos como texto: pares campo=valor separados por LibText.ColumnSeparator().</summary>
    public class LibSearch {
        public List<LibSearchDefaultValues> CreateListOfParameter(string valTags) {
            List<LibSearchDefaultValues> vResult = new List<LibSearchDefaultValues>();
            foreach (string vPar in (valTags ?? string.Empty).Split(new[] { LibText.ColumnSeparator() }, StringSplitOptions.RemoveEmptyEntries)) {
                int vIgual = vPar.IndexOf('=');
                if (vIgual > 0) {
                    vResult.Add(new LibSearchDefaultValues(vPar.Substring(0, vIgual), vPar.Substring(vIgual + 1)));
                }
            }
            return vResult;
        }
    }

    public static class LibFkRetrieval {
        /// <summary>
        /// Escoge un registro del módulo de búsqueda valModule (sin ventana ni panel: lo escoge el servicio de
        /// LibMessages); refXmlDocument recibe la fila escogida. Un campo puede venir calificado con la vista
        /// (Gv_Xxx_B1.Codigo) y un valor terminar en "*" (cualquier continuación). Falso si no se escogió.
        /// </summary>
        public static bool ChooseRecord(Window valOwner, UserControl valSchPanel, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria, string valTitle, ILibDbSearchModule valModule) {
            return LibFKRetrievalHelper.ChooseRecord<object>(valTitle, ref refXmlDocument, Criterios(valSearchCriteria), Criterios(valFixedCriteria), new clsBusquedaDelModulo(valModule));
        }

        private static List<LibSearchDefaultValues> Criterios(List<LibSearchDefaultValues> valCriteria) {
            return valCriteria == null ? null : valCriteria.Select(vC => new LibSearchDefaultValues(vC.FieldName.Substring(vC.FieldName.LastIndexOf('.') + 1), (vC.Value ?? string.Empty).TrimEnd('*'))).ToList();
        }

        /// <summary>El módulo de búsqueda visto como la búsqueda de un componente de negocio.</summary>
        private class clsBusquedaDelModulo : ILibBusinessSearch {
            private readonly ILibDbSearchModule _Module;

            internal clsBusquedaDelModulo(ILibDbSearchModule initModule) {
                _Module = initModule;
            }

            public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
                return _Module.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            }
        }
    }
}
