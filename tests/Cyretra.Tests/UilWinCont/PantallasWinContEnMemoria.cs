using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Brl.LeyCosto;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;

namespace Cyretra.Tests.UilWinCont {
    /// <summary>
    /// Las tablas de Contabilidad y de costos instaladas en la base de datos en memoria, el usuario de las pantallas
    /// (el servicio de LibMessages) y la salida de la consola apartada; al terminar, sin valores globales.
    /// </summary>
    public abstract class PantallasWinContEnMemoria : BaseDeDatosEnMemoria, IDisposable {
        protected readonly LibConsoleMessagesService _Usuario = new LibConsoleMessagesService();
        protected readonly StringWriter _Salida = new StringWriter();
        private readonly TextWriter _SalidaAnterior = Console.Out;

        protected PantallasWinContEnMemoria() {
            foreach (Type vTipo in typeof(clsPeriodoED).Assembly.GetTypes().Concat(typeof(clsCriterioDeDistribucionED).Assembly.GetTypes()).Where(vT => !vT.IsAbstract && typeof(ILibMefDalComponent).IsAssignableFrom(vT))) {
                ((ILibMefDalComponent)Activator.CreateInstance(vTipo)).InstallTable();
            }
            LibMessages.Service = _Usuario;
            Console.SetOut(_Salida);
        }

        public void Dispose() {
            Console.SetOut(_SalidaAnterior);
            LibMessages.Service = new LibConsoleMessagesService();
            LibGlobalValues.Instance.GetAppMemInfo().GlobalValues.Clear();
            LibGlobalValues.Instance.GetMfcInfo().RemoveAll();
        }

        /// <summary>Un grupo de valores de memoria, como lo carga el programa anfitrión.</summary>
        protected static void Grupo(string valGrupo, params string[] valPares) {
            XmlDocument vDocumento = new XmlDocument();
            vDocumento.LoadXml(new XElement(valGrupo, Enumerable.Range(0, valPares.Length / 2).Select(vI => new XElement(valPares[2 * vI], valPares[2 * vI + 1]))).ToString());
            LibGlobalValues.Instance.GetAppMemInfo().GlobalValues[valGrupo] = vDocumento;
        }

        /// <summary>El usuario del editor: ajusta el ViewModel y acepta su acción.</summary>
        protected void AlEditar<TVM>(Action<TVM> valCambios) where TVM : class {
            _Usuario.AlEditar = vVm => {
                valCambios((TVM)vVm);
                ((ILibActionViewModel)vVm).ActionCommand.Execute(null);
            };
        }
    }
}
