// Sustituto del marco de trabajo: los datos de la cinta de opciones de cada pantalla (pestañas,
// grupos y botones) que los ViewModels arman, y que el programa anfitrión dibujaría.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LibCyretra.Aos.UI.Mvvm.Ribbon {
    /// <summary>Un control de la cinta; los botones son el único que estas pantallas usan.</summary>
    public class LibRibbonControlData {
        /// <summary>Nombre del comando del botón (Create, Update...), para quitarlo por nombre además de por su etiqueta.</summary>
        public string Name { get; set; }
        public string Label { get; set; }
        public ICommand Command { get; set; }
        public Uri LargeImage { get; set; }
        public string ToolTipDescription { get; set; }
        public string ToolTipTitle { get; set; }
        public bool IsVisible { get; set; } = true;
        public object CommandParameter { get; set; }
        public string KeyTip { get; set; }
    }

    public class LibRibbonButtonData : LibRibbonControlData {
    }

    /// <summary>El menú de aplicación de la cinta.</summary>
    public class LibRibbonMenuButtonData : LibRibbonControlData {
    }

    public class LibRibbonGroupData {
        public LibRibbonGroupData(string initCaption) {
            Caption = initCaption;
            ControlDataCollection = new ObservableCollection<LibRibbonControlData>();
        }

        public string Caption { get; private set; }

        public ObservableCollection<LibRibbonControlData> ControlDataCollection { get; set; }

        public void AddRibbonControlData(LibRibbonButtonData valButton) {
            ControlDataCollection.Add(valButton);
        }
    }

    public class LibRibbonTabData {
        public LibRibbonTabData(string initCaption) {
            Caption = initCaption;
            GroupDataCollection = new ObservableCollection<LibRibbonGroupData>();
        }

        public string Caption { get; private set; }

        public ObservableCollection<LibRibbonGroupData> GroupDataCollection { get; private set; }

        public void AddTabGroupData(LibRibbonGroupData valGroup) {
            GroupDataCollection.Add(valGroup);
        }
    }

    /// <summary>La cinta de una pantalla: sus pestañas, y cómo quitar o hallar un grupo o un botón por su nombre.</summary>
    public class LibRibbonData {
        public LibRibbonData() {
            TabDataCollection = new ObservableCollection<LibRibbonTabData>();
        }

        public ObservableCollection<LibRibbonTabData> TabDataCollection { get; private set; }

        public LibRibbonMenuButtonData ApplicationMenuData { get; set; }

        public void AddTabData(LibRibbonTabData valTab) {
            TabDataCollection.Add(valTab);
        }

        public LibRibbonGroupData GetRibbonGroupData(string valGroup) {
            return TabDataCollection.SelectMany(vTab => vTab.GroupDataCollection).FirstOrDefault(vGroup => vGroup.Caption == valGroup);
        }

        public void RemoveRibbonGroup(string valGroup) {
            foreach (LibRibbonTabData vTab in TabDataCollection) {
                foreach (LibRibbonGroupData vGroup in vTab.GroupDataCollection.Where(vG => vG.Caption == valGroup).ToList()) {
                    vTab.GroupDataCollection.Remove(vGroup);
                }
            }
        }

        public void RemoveRibbonControl(string valGroup, string valControl) {
            LibRibbonGroupData vGroup = GetRibbonGroupData(valGroup);
            if (vGroup != null) {
                foreach (LibRibbonButtonData vButton in vGroup.ControlDataCollection.Where(vB => vB.Label == valControl || vB.Name == valControl).ToList()) {
                    vGroup.ControlDataCollection.Remove(vButton);
                }
            }
        }
    }
}
