// Sustituto del marco de trabajo: contrato MEF de un componente de la capa de datos que instala
// su tabla, y el atributo de metadatos con que el programa anfitrión lo encuentra.
using System;
using System.ComponentModel.Composition;

namespace LibCyretra.Aos.Dal.Contracts {
    public interface ILibMefDalComponent {
        string DbSchema { get; }
        string Name { get; }
        string Table { get; }
        bool InstallTable();
    }

    /// <summary>Lo que el anfitrión lee de cada exportación antes de crearla.</summary>
    public interface ILibMefDalComponentMetadata {
        Type ComponentType { get; }
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class LibMefDalComponentMetadataAttribute : ExportAttribute, ILibMefDalComponentMetadata {
        public LibMefDalComponentMetadataAttribute(Type valComponentType) : base(typeof(ILibMefDalComponent)) {
            ComponentType = valComponentType;
        }

        public Type ComponentType { get; private set; }
    }
}
