// Sustituto del marco de trabajo: las bases de los ViewModels que leen la compañía y el período de
// la información MFC (LibInputViewModelMfc, LibMngViewModelMfc y sus variantes de maestro
// LibInputMasterViewModelMfc, LibMngMasterViewModelMfc) y la de las pestañas de procesos sin lista
// (LibGenericMngViewModel). La lista busca con los criterios MFC: el último nombre de cada campo es un
// parámetro del procedimiento <Entidad>SCH.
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

        protected override IList<T> Search(StringBuilder valParameters) {
            return base.Search(LibCriteriosMfc.Parametros(GetCriteria()));
        }

        protected void RemoveColumnByHeader(string valHeader) {
            foreach (LibGridColumn vColumn in new List<LibGridColumn>(VisibleColumns)) {
                if (vColumn.Header == valHeader) {
                    VisibleColumns.Remove(vColumn);
                }
            }
        }
    }

    public abstract class LibInputMasterViewModelMfc<T> : LibInputMasterViewModel<T> where T : class, new() {
        protected LibInputMasterViewModelMfc(T initModel, eAccionSR initAction, LibXmlMemInfo initAppMemInfo, LibXmlMFC initMfc) : base(initModel, initAction) {
            AppMemoryInfo = initAppMemInfo;
            Mfc = initMfc;
        }

        public LibXmlMemInfo AppMemoryInfo { get; private set; }
        public LibXmlMFC Mfc { get; private set; }

        /// <summary>Arma los ViewModels de los detalles del maestro.</summary>
        protected abstract void InitializeDetails();
    }

    public abstract class LibMngMasterViewModelMfc<TVM, T> : LibMngMasterViewModel<TVM, T> where TVM : LibInputViewModelBase<T> where T : class, new() {
        protected LibMngMasterViewModelMfc(LibXmlMemInfo initAppMemInfo, LibXmlMFC initMfc) {
            AppMemoryInfo = initAppMemInfo;
            Mfc = initMfc;
        }

        public LibXmlMemInfo AppMemoryInfo { get; private set; }
        public LibXmlMFC Mfc { get; private set; }

        protected virtual LibSearchCriteria GetMFCCriteria() {
            return null;
        }

        protected override IList<T> Search(StringBuilder valParameters) {
            return base.Search(LibCriteriosMfc.Parametros(GetMFCCriteria()));
        }
    }

    internal static class LibCriteriosMfc {
        /// <summary>Un parámetro por criterio (y por cada uno de los añadidos), con el último nombre de su campo.</summary>
        internal static StringBuilder Parametros(LibSearchCriteria valCriteria) {
            LibGpParams vParams = new LibGpParams();
            if (valCriteria != null) {
                List<LibSearchCriteria> vTerms = new List<LibSearchCriteria> { valCriteria };
                vTerms.AddRange(valCriteria.Others);
                foreach (LibSearchCriteria vTerm in vTerms) {
                    string vName = vTerm.Field.Substring(vTerm.Field.LastIndexOf('.') + 1);
                    if (vTerm.Value is int) {
                        vParams.AddInInteger(vName, (int)vTerm.Value);
                    } else {
                        vParams.AddInString(vName, LibConexiones.Texto(vTerm.Value), 255);
                    }
                }
            }
            return vParams.Get();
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
