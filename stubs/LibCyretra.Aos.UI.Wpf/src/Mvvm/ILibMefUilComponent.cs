// Sustituto del marco de trabajo: contrato MEF de una pantalla que el programa anfitrión pone en su
// cinta (ILibMefUilComponent) y el atributo de metadatos con que la encuentra. View es el único
// miembro con un tipo de WPF: el anfitrión de consola no lo lee.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace LibCyretra.Aos.UI.Contracts {
    public interface ILibMefUilComponent {
        string Name { get; }
        Uri Image { get; }
        ObservableCollection<LibRibbonTabData> RibbonTabData { get; }
        ContentControl View { get; }
        bool IsInitialized { get; }
        LibXmlMemInfo AppMemoryInfo { get; set; }
        LibXmlMFC Mfc { get; set; }
        void InitializeIfNecessary();
        void Reload();
    }

    public interface ILibMefUilComponentMetadata {
        Type ComponentType { get; }
        string GroupName { get; }
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class LibMefUilComponentMetadataAttribute : ExportAttribute, ILibMefUilComponentMetadata {
        public LibMefUilComponentMetadataAttribute(Type valComponentType, string valGroupName) : base(typeof(ILibMefUilComponent)) {
            ComponentType = valComponentType;
            GroupName = valGroupName;
        }

        public Type ComponentType { get; private set; }

        public string GroupName { get; private set; }
    }
}
