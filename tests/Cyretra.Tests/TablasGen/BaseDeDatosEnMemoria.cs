using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using Xunit;

namespace Cyretra.Tests.TablasGen {
    /// <summary>Las pruebas que usan el catálogo en memoria (uno por proceso) no corren en paralelo.</summary>
    [CollectionDefinition("BaseDeDatos", DisableParallelization = true)]
    public class BaseDeDatosCollection {
    }

    /// <summary>Cada prueba empieza con el catálogo vacío, las tablas de 006 instaladas y un usuario con todos los permisos.</summary>
    [Collection("BaseDeDatos")]
    public abstract class BaseDeDatosEnMemoria {
        protected BaseDeDatosEnMemoria() {
            LibCatalogo.Reiniciar();
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"),
                new[] { "Tablas.Insertar", "Tablas.Modificar", "Tablas.Eliminar", "Tablas.Importar", "Base de Datos.Creación" });
            foreach (Type vTipo in typeof(clsBancoED).Assembly.GetTypes()) {
                if (typeof(ILibMefDalComponent).IsAssignableFrom(vTipo)) {
                    ((ILibMefDalComponent)Activator.CreateInstance(vTipo)).InstallTable();
                }
            }
        }

        /// <summary>Parámetros con las propiedades nombradas del registro, como los arma la capa de datos.</summary>
        protected static StringBuilder Parametros(object valRecord, params string[] valPropiedades) {
            LibGpParams vParams = new LibGpParams();
            foreach (string vNombre in valPropiedades) {
                object vValor = valRecord.GetType().GetProperty(vNombre).GetValue(valRecord, null);
                if (vValor is int) {
                    vParams.AddInInteger(vNombre, (int)vValor);
                } else if (vValor is DateTime) {
                    vParams.AddInDateTime(vNombre, (DateTime)vValor);
                } else {
                    vParams.AddInString(vNombre, (string)vValor, 100);
                }
            }
            return vParams.Get();
        }

        protected static T Copia<T>(T valRecord) where T : new() {
            T vResult = new T();
            foreach (PropertyInfo vP in typeof(T).GetProperties()) {
                if (vP.CanRead && vP.CanWrite) {
                    vP.SetValue(vResult, vP.GetValue(valRecord, null), null);
                }
            }
            return vResult;
        }
    }
}
