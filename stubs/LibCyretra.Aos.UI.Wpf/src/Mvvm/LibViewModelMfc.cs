// Sustituto del marco de trabajo: las bases de los ViewModels que leen la compañía y el período de
// la información MFC (LibInputViewModelMfc, LibMngViewModelMfc) y la de las pestañas de procesos
// sin lista (LibGenericMngViewModel). La lista busca con los criterios MFC: el último nombre de cada
// campo es un parámetro del procedimiento <Entidad>SCH.
using System.Collections.Generic;
using System.Text;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace LibCyretra.Aos.UI.Mvvm {
    public abstract class LibInputViewModelMfc<T> : LibInputViewModel<T> where T : class, new() {
        protected LibInputViewModelMfc(T initModel, eAccionSR initAction, LibXmlMemInfo initAppMemInfo, LibXmlMFC initMfc) : base(initModel, initAction) {
            AppMemoryInfo = initAppMemInfo;
            Mfc = initMfc;
        }

        public LibXmlMemInfo AppMemoryInfo { get; private set; }
        public LibXmlMFC Mfc { get; private set; }
    }

    public abstract class LibMngViewModelMfc<TVM, T> : LibMngViewModel<TVM, T> where TVM : LibInputViewModelBase<T> where T : class, new() {
        protected LibMngViewModelMfc(LibXmlMemInfo initAppMemInfo, LibXmlMFC initMfc) {
            AppMemoryInfo = initAppMemInfo;
            Mfc = initMfc;
        }

        public LibXmlMemInfo AppMemoryInfo { get; private set; }
        public LibXmlMFC Mfc { get; private set; }

        protected virtual LibSearchCriteria GetMFCCriteria() {
            return null;
        }

        protected virtual LibSearchCriteria GetCriteria() {
            return GetMFCCriteria();
        }

        protected override void SearchItems() {
            base.SearchItems();
            ExecuteCommandsRaiseCanExecuteChanged();
        }

        protected override IList<T> Search(StringBuilder valParameters) {
            LibGpParams vParams = new LibGpParams();
            LibSearchCriteria vCriteria = GetCriteria();
            if (vCriteria != null) {
                List<LibSearchCriteria> vTerms = new List<LibSearchCriteria> { vCriteria };
                vTerms.AddRange(vCriteria.Others);
                foreach (LibSearchCriteria vTerm in vTerms) {
                    string vName = vTerm.Field.Substring(vTerm.Field.LastIndexOf('.') + 1);
                    if (vTerm.Value is int) {
                        vParams.AddInInteger(vName, (int)vTerm.Value);
                    } else {
                        vParams.AddInString(vName, LibConexiones.Texto(vTerm.Value), 255);
                    }
                }
            }
            return base.Search(vParams.Get());
        }

        protected void RemoveColumnByHeader(string valHeader) {
            foreach (LibGridColumn vColumn in new List<LibGridColumn>(VisibleColumns)) {
                if (vColumn.Header == valHeader) {
                    VisibleColumns.Remove(vColumn);
                }
            }
        }

        protected virtual void ExecuteCommandsRaiseCanExecuteChanged() {
            CreateCommand.RaiseCanExecuteChanged();
            UpdateCommand.RaiseCanExecuteChanged();
            ReadCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            SearchCommand.RaiseCanExecuteChanged();
            PrintCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>Una pestaña de procesos sin lista: sus comandos y su cinta.</summary>
    public abstract class LibGenericMngViewModel : LibViewModelBase {
        protected LibGenericMngViewModel() {
            Title = ModuleName;
            InitializeCommands();
            InitializeRibbon();
        }

        protected virtual void InitializeCommands() {
        }

        protected virtual void InitializeRibbon() {
        }
    }
}
