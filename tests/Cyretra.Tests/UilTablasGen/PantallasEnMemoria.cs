/*
 * Base for the screen tests. Its constructor installs the IVA rate table, gives the thread a
 * principal holding five Tablas rights, and routes LibMessages through a service that forwards to
 * the console service Usuario. It also sends console output into Salida. Subclasses drive screens
 * by setting Usuario's AlEditar callback, and they read or run ViewModel members by name through
 * Leer, Escribir, Ejecutar and Filas.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal.Contracts;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Messaging;

namespace Cyretra.Tests.UilTablasGen {
    /// <summary>Las pruebas de las pantallas: el servicio de consola de LibMessages, con su salida guardada para revisarla.</summary>
    public abstract class PantallasEnMemoria : BaseDeDatosEnMemoria {
        /// <summary>
        /// Subclasses set its AlEditar to play the user in each editor a screen opens; Servicio
        /// forwards every message call here.
        /// </summary>
        protected readonly LibConsoleMessagesService Usuario = new LibConsoleMessagesService();
        protected readonly StringWriter Salida = new StringWriter();
        /// <summary>El último informe que pidió una pantalla.</summary>
        protected ILibRpt Informe;

        protected PantallasEnMemoria() {
            ((ILibMefDalComponent)new clsAlicuotaIVAED()).InstallTable();
            // One right per action, each being "Tablas." followed by the action name.
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"),
                new[] { "Tablas.Insertar", "Tablas.Modificar", "Tablas.Eliminar", "Tablas.Consultar", "Tablas.Importar" });
            // Prueba lets the service reach this instance's Usuario and Informe.
            LibMessages.Service = new Servicio { Prueba = this };
            Console.SetOut(Salida);
        }

        /// <summary>El servicio de consola, que además guarda el informe.</summary>
        private class Servicio : ILibMessagesService {
            internal PantallasEnMemoria Prueba;
            public void ShowError(Exception valException, string valModuleName) { Prueba.Usuario.ShowError(valException, valModuleName); }
            public void ShowMessage(eTipoDeMensaje valTipo, string valMessage, string valTitle) { Prueba.Usuario.ShowMessage(valTipo, valMessage, valTitle); }
            public bool YesNo(string valMessage, string valTitle) { return Prueba.Usuario.YesNo(valMessage, valTitle); }
            public string RequestOption(string valMessage, string valTitle, string[] valOptions, out bool outCancel) { return Prueba.Usuario.RequestOption(valMessage, valTitle, valOptions, out outCancel); }
            public void ShowEditor(object valViewModel, bool valIsModal) { Prueba.Usuario.ShowEditor(valViewModel, valIsModal); }
            public object ChooseRecord(string valTitle, System.Collections.IList valRecords) { return Prueba.Usuario.ChooseRecord(valTitle, valRecords); }
            /// <summary>
            /// The only member that does more than forward: it keeps the report in Informe before
            /// passing it on to the console service.
            /// </summary>
            public void ShowReport(ILibRpt valReport) { Prueba.Informe = valReport; Prueba.Usuario.ShowReport(valReport); }
        }

        /// <summary>La propiedad nombrada del objeto (p. ej. Items, CurrentItem, o un campo del ViewModel).</summary>
        protected static object Leer(object valObjeto, string valPropiedad) {
            // Only public instance properties are found; GetProperty returns null for an unknown
            // name, which ends in a NullReferenceException rather than an assertion failure.
            return valObjeto.GetType().GetProperty(valPropiedad, BindingFlags.Public | BindingFlags.Instance).GetValue(valObjeto, null);
        }

        protected static void Escribir(object valObjeto, string valPropiedad, object valValor) {
            valObjeto.GetType().GetProperty(valPropiedad, BindingFlags.Public | BindingFlags.Instance).SetValue(valObjeto, valValor, null);
        }

        /// <summary>
        /// The named property must hold an ICommand, and it runs with a null parameter.
        /// </summary>
        protected static void Ejecutar(object valObjeto, string valComando) {
            ((System.Windows.Input.ICommand)Leer(valObjeto, valComando)).Execute(null);
        }

        /// <summary>
        /// Items must implement ICollection; the count reflects what the last search loaded.
        /// </summary>
        protected static int Filas(object valMngViewModel) {
            return ((System.Collections.ICollection)Leer(valMngViewModel, "Items")).Count;
        }
    }
}
