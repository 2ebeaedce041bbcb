// Sustituto de la ventana principal de la suite (un menú de cinta que carga las partes con MEF),
// como programa de consola: carga los ensamblados de las partes que están a su lado, compone sus
// exportaciones MEF por los atributos de metadatos que llevan y ejecuta los comandos que recibe
// como argumentos o, si no hay, por la entrada estándar:
//   install  instala cada tabla (ILibMefDalComponent.InstallTable) y luego los valores iniciales
//            (ILibMefInstallValues.InstallFromFile)
//   list     muestra los componentes, con su grupo y su nombre
// Cada corrida empieza con la base de datos en memoria vacía.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Shell {
    public class Program {
        #region Variables
        [ImportMany]
        private IEnumerable<Lazy<ILibMefDalComponent, ILibMefDalComponentMetadata>> _ComponentesDal = null;

        [ImportMany]
        private IEnumerable<Lazy<ILibMefInstallValues, ILibMefInstallValuesMetadata>> _ComponentesInstalacion = null;
        #endregion

        public static int Main(string[] args) {
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity(ConfigurationManager.AppSettings["Usuario"] ?? "ADMIN"),
                (ConfigurationManager.AppSettings["Roles"] ?? "").Split(',').Select(vRol => vRol.Trim()).ToArray());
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

        /// <summary>Carga los ensamblados Cyretra.*.dll del directorio del programa y compone sus exportaciones.</summary>
        private void Componer() {
            AggregateCatalog vCatalogo = new AggregateCatalog();
            foreach (string vArchivo in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Cyretra.*.dll").OrderBy(vA => vA)) {
                vCatalogo.Catalogs.Add(new AssemblyCatalog(vArchivo));
            }
            new CompositionContainer(vCatalogo).ComposeParts(this);
        }

        private bool Ejecutar(string valComando) {
            switch (valComando.ToLowerInvariant()) {
                case "install":
                    return Instalar();
                case "list":
                    Listar();
                    return true;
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
        }
    }
}
