// Sustituto del marco de trabajo: contrato MEF de un componente que instala los valores iniciales
// de su tabla desde un archivo, y su atributo de metadatos.
using System;
using System.ComponentModel.Composition;

namespace LibCyretra.Aos.Brl.Contracts {
    public interface ILibMefInstallValues {
        bool InstallFromFile();
    }

    public interface ILibMefInstallValuesMetadata {
        Type ComponentType { get; }
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class LibMefInstallValuesMetadataAttribute : ExportAttribute, ILibMefInstallValuesMetadata {
        public LibMefInstallValuesMetadataAttribute(Type valComponentType) : base(typeof(ILibMefInstallValues)) {
            ComponentType = valComponentType;
        }

        public Type ComponentType { get; private set; }
    }
}
