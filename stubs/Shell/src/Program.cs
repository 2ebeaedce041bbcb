// Sustituto de la ventana principal de la suite (un menú de cinta que carga las partes con MEF),
// como programa de consola: carga los ensamblados de las partes que están a su lado, compone sus
// exportaciones MEF por los atributos de metadatos que llevan y ejecuta los comandos que recibe
// como argumentos o, si no hay, por la entrada estándar:
//   install  instala cada tabla (ILibMefDalComponent.InstallTable) y luego los valores iniciales
//            (ILibMefInstallValues.InstallFromFile)
//   list     muestra los componentes, con su grupo y su nombre
//   open NOMBRE         abre la pantalla (ILibMefUilComponent) de ese nombre: InitializeIfNecessary y
//                       Reload, y muestra las filas que cargó su lista
//   menu CLASE ACCION   ejecuta la opción de menú (ILibMenu o ILibMenuMultiFile) de esa clase con la
//                       acción eAccionSR de ese nombre, como desde un programa de interop (1)
//   balance ACCION [XML]  pide a los balances (clsWrpBalance.Execute) la acción de ese nombre para la
//                       compañía del archivo de configuración, con los parámetros XML, como el
//                       programa de contabilidad
// WPF no corre aquí: una ventana que una opción abriría sólo lo dice (sustituto stubs/WpfMono); el
// programa muestra las filas de la lista que le dieron (su DataContext) y la cierra.
// Cada corrida empieza con la base de datos en memoria vacía.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm;

namespace Cyretra.Shell {
    public class Program {
        #region Variables
        [ImportMany]
        private IEnumerable<Lazy<ILibMefDalComponent, ILibMefDalComponentMetadata>> _ComponentesDal = null;

        [ImportMany]
        private IEnumerable<Lazy<ILibMefInstallValues, ILibMefInstallValuesMetadata>> _ComponentesInstalacion = null;

        [ImportMany]
        private IEnumerable<Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>> _Pantallas = null;

        private readonly List<Assembly> _Partes = new List<Assembly>();
        #endregion

        public static int Main(string[] args) {
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity(ConfigurationManager.AppSettings["Usuario"] ?? "ADMIN"),
                (ConfigurationManager.AppSettings["Roles"] ?? "").Split(',').Select(vRol => vRol.Trim()).ToArray());
            PrepararAplicacion();
            Program vShell = new Program();
            vShell.Componer();
            IEnumerable<string> vComandos = args.Length > 0 ? args : LeerEntrada();
            int vResult = 0;
            foreach (string vComando in vComandos.Where(vC => vC.Trim().Length > 0)) {
                if (!vShell.Ejecutar(vComando.Trim())) {
                    vResult = 1;
                }
            }
            return vResult;
        }

        private static IEnumerable<string> LeerEntrada() {
            string vLinea;
            while ((vLinea = Console.In.ReadLine()) != null) {
                yield return vLinea;
            }
        }

        /// <summary>La aplicación WPF y su ventana principal, la de este programa, como las tendría el anfitrión real.</summary>
        private static void PrepararAplicacion() {
            if (Application.Current == null) {
                new Application().MainWindow = new Window() { Title = "Shell" };
            }
        }

        /// <summary>
        /// Carga los ensamblados Cyretra.*.dll del directorio del programa y compone sus exportaciones. Todas
        /// las de las partes son clases con un atributo de exportación; el catálogo lleva sólo esas clases,
        /// porque las vistas de las partes no cargan bajo Mono (sus campos son controles de WPF que el
        /// sustituto no trae).
        /// </summary>
        private void Componer() {
            AggregateCatalog vCatalogo = new AggregateCatalog();
            foreach (string vArchivo in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Cyretra.*.dll").OrderBy(vA => vA)) {
                Assembly vParte = Assembly.LoadFrom(vArchivo);
                _Partes.Add(vParte);
                vCatalogo.Catalogs.Add(new TypeCatalog(Tipos(vParte).Where(vT => vT.IsDefined(typeof(ExportAttribute), false))));
            }
            new CompositionContainer(vCatalogo).ComposeParts(this);
        }

        /// <summary>Las clases de una parte que cargan: una ventana WPF cuya carga ya falló (sus controles no existen aquí) queda fuera.</summary>
        private static IEnumerable<Type> Tipos(Assembly valParte) {
            try {
                return valParte.GetTypes();
            } catch (ReflectionTypeLoadException vEx) {
                return vEx.Types.Where(vT => vT != null);
            }
        }

        private bool Ejecutar(string valComando) {
            string[] vPalabras = valComando.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            string vArgumentos = vPalabras.Length > 1 ? vPalabras[1].Trim() : string.Empty;
            switch (vPalabras[0].ToLowerInvariant()) {
                case "install":
                    return Instalar();
                case "list":
                    Listar();
                    return true;
                case "open":
                    return Abrir(vArgumentos);
                case "menu":
                    string[] vClaseYAccion = vArgumentos.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (vClaseYAccion.Length == 2) {
                        return EjecutarMenu(vClaseYAccion[0], vClaseYAccion[1]);
                    }
                    Console.Error.WriteLine("Uso: menu CLASE ACCION");
                    return false;
                case "balance":
                    string[] vAccionYXml = vArgumentos.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (vAccionYXml.Length > 0) {
                        return EjecutarBalance(vAccionYXml[0], vAccionYXml.Length > 1 ? vAccionYXml[1] : string.Empty);
                    }
                    Console.Error.WriteLine("Uso: balance ACCION [XML]");
                    return false;
                default:
                    Console.Error.WriteLine("Comando desconocido: " + valComando);
                    return false;
            }
        }

        private bool Instalar() {
            bool vResult = true;
            foreach (Lazy<ILibMefDalComponent, ILibMefDalComponentMetadata> vItem in _ComponentesDal.OrderBy(vC => vC.Value.Table)) {
                ILibMefDalComponent vComponente = vItem.Value;
                string vTabla = vComponente.DbSchema + "." + vComponente.Table;
                try {
                    Console.WriteLine((vComponente.InstallTable() ? "Tabla instalada: " : "Tabla no instalada (ya existía): ") + vTabla + " (" + vComponente.Name + ")");
                } catch (Exception vEx) {
                    Console.WriteLine("Error al instalar " + vTabla + ": " + vEx.Message);
                    vResult = false;
                }
            }
            foreach (Lazy<ILibMefInstallValues, ILibMefInstallValuesMetadata> vItem in _ComponentesInstalacion.OrderBy(vC => vC.Metadata.ComponentType.Name)) {
                try {
                    Console.WriteLine((vItem.Value.InstallFromFile() ? "Valores instalados: " : "Valores no instalados: ") + vItem.Metadata.ComponentType.Name);
                } catch (Exception vEx) {
                    Console.WriteLine("Error al instalar los valores de " + vItem.Metadata.ComponentType.Name + ": " + vEx.Message);
                    vResult = false;
                }
            }
            return vResult;
        }

        private void Listar() {
            foreach (Lazy<ILibMefDalComponent, ILibMefDalComponentMetadata> vItem in _ComponentesDal.OrderBy(vC => vC.Metadata.ComponentType.Name)) {
                Console.WriteLine("Datos\t" + vItem.Metadata.ComponentType.Name + "\t" + vItem.Value.DbSchema + "." + vItem.Value.Table);
            }
            foreach (Lazy<ILibMefInstallValues, ILibMefInstallValuesMetadata> vItem in _ComponentesInstalacion.OrderBy(vC => vC.Metadata.ComponentType.Name)) {
                Console.WriteLine("Valores\t" + vItem.Metadata.ComponentType.Name);
            }
            foreach (Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata> vItem in _Pantallas.OrderBy(vC => vC.Metadata.GroupName).ThenBy(vC => vC.Value.Name)) {
                Console.WriteLine("Pantalla\t" + vItem.Metadata.GroupName + "\t" + vItem.Value.Name);
            }
        }

        private bool Abrir(string valNombre) {
            Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata> vItem = _Pantallas.FirstOrDefault(vP => string.Equals(vP.Value.Name, valNombre, StringComparison.OrdinalIgnoreCase));
            if (vItem == null) {
                Console.Error.WriteLine("Pantalla desconocida: " + valNombre);
                return false;
            }
            ILibMefUilComponent vPantalla = vItem.Value;
            try {
                vPantalla.InitializeIfNecessary();
                vPantalla.Reload();
                Console.WriteLine("Pantalla abierta: " + vItem.Metadata.GroupName + " / " + vPantalla.Name);
                // Una pantalla de solo cinta (como los parámetros de contabilidad) no tiene vista.
                EscribirFilas(vPantalla.View == null ? null : vPantalla.View.DataContext);
                return true;
            } catch (Exception vEx) {
                Console.WriteLine("Error al abrir " + valNombre + ": " + vEx.Message);
                return false;
            }
        }

        private bool EjecutarMenu(string valClase, string valAccion) {
            Type vTipo = _Partes.SelectMany(Tipos)
                .FirstOrDefault(vT => vT.Name == valClase && (typeof(ILibMenu).IsAssignableFrom(vT) || typeof(ILibMenuMultiFile).IsAssignableFrom(vT)));
            eAccionSR vAccion;
            if (vTipo == null || !Enum.TryParse(valAccion, true, out vAccion)) {
                Console.Error.WriteLine("Opción de menú desconocida: " + valClase + " " + valAccion);
                return false;
            }
            Console.WriteLine("Menú: " + vTipo.Name + " " + valAccion);
            try {
                object vMenu = Activator.CreateInstance(vTipo);
                if (vMenu is ILibMenu) {
                    ((ILibMenu)vMenu).Ejecuta(vAccion, 1);
                } else {
                    ((ILibMenuMultiFile)vMenu).Ejecuta(vAccion, 1, LibGlobalValues.Instance.GetAppMemInfo().GlobalValues);
                }
            } catch (Exception vEx) {
                Console.WriteLine("Error en " + valClase + " " + valAccion + ": " + vEx.Message);
                return false;
            }
            CerrarVentanas();
            return true;
        }

        /// <summary>
        /// La acción de los balances, como la pide el programa de contabilidad. Un trabajo que abre una
        /// ventana WPF se detiene en ella: su clase no carga bajo Mono (sus controles no existen aquí), y
        /// se dice cuál es.
        /// </summary>
        private bool EjecutarBalance(string valAccion, string valXml) {
            Console.WriteLine("Balance: " + valAccion);
            try {
                Console.WriteLine("Resultado: " + new Cyretra.Axi.Uil.Balances.clsWrpBalance().Execute(valAccion, ConfigurationManager.AppSettings["Compania"] ?? "1", valXml));
            } catch (TypeLoadException vEx) {
                Console.WriteLine("El trabajo se detiene en la ventana WPF " + vEx.TypeName.Split('.').Last() + ": WPF no corre aquí.");
            } catch (Exception vEx) {
                Console.WriteLine("Error en balance " + valAccion + ": " + vEx.Message);
                return false;
            }
            return true;
        }

        /// <summary>Muestra las filas de cada ventana que una opción dejó abierta, y la cierra.</summary>
        private static void CerrarVentanas() {
            foreach (Window vVentana in Application.Current.Windows.Cast<Window>().ToList()) {
                if (vVentana != Application.Current.MainWindow) {
                    EscribirFilas(vVentana.DataContext);
                    vVentana.Close();
                }
            }
        }

        /// <summary>Las filas de la lista de un ViewModel (Items), con sus columnas visibles, como las muestra la cuadrícula.</summary>
        private static void EscribirFilas(object valViewModel) {
            PropertyInfo vPropiedad = valViewModel == null ? null : valViewModel.GetType().GetProperties().FirstOrDefault(vP => vP.Name == "Items");
            IEnumerable vFilas = vPropiedad == null ? null : vPropiedad.GetValue(valViewModel, null) as IEnumerable;
            if (vFilas == null) {
                return;
            }
            PropertyInfo vPropColumnas = valViewModel.GetType().GetProperty("VisibleColumns");
            List<LibGridColumn> vColumnas = vPropColumnas == null ? new List<LibGridColumn>() : ((IEnumerable<LibGridColumn>)vPropColumnas.GetValue(valViewModel, null)).ToList();
            Console.WriteLine(string.Join("\t", vColumnas.Select(vC => vC.Header)));
            int vCantidad = 0;
            foreach (object vFila in vFilas) {
                Console.WriteLine(string.Join("\t", vColumnas.Select(vC => Valor(vFila, vC.DisplayMemberPath))));
                vCantidad++;
            }
            Console.WriteLine(vCantidad + " filas");
        }

        /// <summary>El valor de una ruta de propiedades ("Model.Nombre"), o vacío si algún paso no está.</summary>
        private static string Valor(object valObjeto, string valRuta) {
            object vValor = valObjeto;
            foreach (string vNombre in (valRuta ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries)) {
                PropertyInfo vPropiedad = vValor == null ? null : vValor.GetType().GetProperties().FirstOrDefault(vP => vP.Name == vNombre);
                vValor = vPropiedad == null ? null : vPropiedad.GetValue(vValor, null);
            }
            return Convert.ToString(vValor);
        }
    }
}
