// Sustituto del marco de trabajo: árbol genérico de elementos (GSTreeViewGeneric<T>), base del árbol
// de líneas de un esquema de balance, y los argumentos de sus eventos y de la caja de búsqueda.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LibCyretra.Aos.UI.Wpf {
    /// <summary>
    /// Árbol de los elementos de Items: cada elemento cuelga de su padre (GetParentItem) y los
    /// hermanos se ordenan con Comparer; SortedList es el recorrido en orden del árbol. Mover, sangrar
    /// y borrar cambian la lista y vuelven a armar el árbol (Refresh).
    /// </summary>
    public class GSTreeViewGeneric<T> : ContentControl where T : class {
        #region Variables
        private readonly TreeView _Tree = new TreeView();
        #endregion Variables

        #region Propiedades
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IList), typeof(GSTreeViewGeneric<T>),
            new PropertyMetadata(null, (d, e) => ((GSTreeViewGeneric<T>)d).Refresh()));

        public IList Items {
            get { return (IList)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public T SelectedItem { get; set; }

        public List<T> SortedList { get; private set; } = new List<T>();

        public TreeView Tree {
            get { return _Tree; }
        }

        public ToolTip NodeToolTip { get; set; }
        #endregion Propiedades

        #region Constructores
        public GSTreeViewGeneric() {
            Content = _Tree;
            _Tree.SelectedItemChanged += (sender, e) => SelectedItem = GetTreeViewItemValue(_Tree.SelectedItem as TreeViewItem);
        }
        #endregion Constructores

        #region Lo que da la derivada
        protected virtual string GetBoundItemPropertyName(T item) {
            return null;
        }

        protected virtual IEnumerable GetChildItems(T item) {
            return Lista().FindAll(valItem => ReferenceEquals(GetParentItem(valItem), item));
        }

        protected virtual string GetItemKey(T item) {
            return item == null ? string.Empty : item.ToString();
        }

        protected virtual T GetParentItem(T item) {
            return null;
        }

        protected virtual T GetGrandParentItem(T item) {
            return GetParentItem(GetParentItem(item));
        }

        protected virtual Style GetNodeStyle(T item) {
            return null;
        }

        protected virtual int Comparer(T a, T b) {
            return 0;
        }

        protected virtual void Move(T item, T target, bool movingUp) {
            List<T> valItems = Lista();
            valItems.Remove(item);
            int vIndex = valItems.IndexOf(target);
            valItems.Insert(movingUp ? Math.Max(vIndex, 0) : vIndex + 1, item);
        }

        protected virtual void SetItemParent(T item, T parent) {
        }

        protected virtual void UpdateParentChilds(T parent) {
        }

        protected virtual bool OnItemMoving(T item, ref T target, bool movingUp) {
            return item != null && target != null;
        }

        protected virtual bool OnItemParentChanging(T item, ref T parent) {
            return item != null;
        }

        protected virtual void OnItemParentChanged(T item, T parent) {
        }

        protected virtual bool ItemCanBeShown(T item) {
            return item != null;
        }

        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
        }

        public virtual bool ItemCanHasChilds(T item) {
            return true;
        }

        public virtual bool DeleteItem(T item) {
            bool vResult = item != null && Lista().Remove(item);
            if (vResult) {
                Refresh();
            }
            return vResult;
        }

        public virtual IEnumerable FindAll(string itemKey) {
            return SortedList.FindAll(valItem => GetItemKey(valItem) == itemKey);
        }
        #endregion Lo que da la derivada

        #region Metodos
        private List<T> Lista() {
            return Items == null ? new List<T>() : Items as List<T> ?? Items.Cast<T>().ToList();
        }

        public IEnumerable TrySortItems(IEnumerable valItems) {
            if (valItems == null) {
                return new List<T>();
            }
            List<T> vResult = valItems.Cast<T>().ToList();
            vResult.Sort((a, b) => Comparer(a, b));
            return vResult;
        }

        public List<T> GetFirstLevelItems(List<T> valItems) {
            return (valItems ?? new List<T>()).FindAll(valItem => GetParentItem(valItem) == null);
        }

        /// <summary>Arma otra vez el árbol y SortedList desde Items.</summary>
        public void Refresh() {
            SortedList = new List<T>();
            _Tree.Items.Clear();
            foreach (T valItem in (List<T>)TrySortItems(GetFirstLevelItems(Lista()))) {
                AgregarNodo(_Tree.Items, valItem);
            }
        }

        private void AgregarNodo(ItemCollection refNodos, T valItem) {
            SortedList.Add(valItem);
            TreeViewItem vNodo = new TreeViewItem { Header = valItem, Tag = valItem };
            Style vStyle = GetNodeStyle(valItem);
            if (vStyle != null) {
                vNodo.Style = vStyle;
            }
            if (ItemCanBeShown(valItem)) {
                refNodos.Add(vNodo);
            }
            INotifyPropertyChanged vNotifica = valItem as INotifyPropertyChanged;
            if (vNotifica != null) {
                vNotifica.PropertyChanged -= OnItemPropertyChanged;
                vNotifica.PropertyChanged += OnItemPropertyChanged;
            }
            foreach (T vHijo in (List<T>)TrySortItems(GetChildItems(valItem))) {
                AgregarNodo(vNodo.Items, vHijo);
            }
        }

        public T GetTreeViewItemValue(TreeViewItem valNode) {
            return valNode == null ? null : valNode.Tag as T;
        }

        public T GetNextItem(T valItem) {
            int vIndex = SortedList.IndexOf(valItem);
            return vIndex >= 0 && vIndex + 1 < SortedList.Count ? SortedList[vIndex + 1] : null;
        }

        public void ApplyItemStyle(T valItem, Style valStyle) {
            TreeViewItem vNodo = TryFindNode(valItem);
            if (vNodo != null) {
                vNodo.Style = valStyle;
            }
        }

        public TreeViewItem TryFindNode(T valItem) {
            return Nodos(_Tree.Items).FirstOrDefault(vNodo => ReferenceEquals(vNodo.Tag, valItem));
        }

        private static IEnumerable<TreeViewItem> Nodos(ItemCollection valNodos) {
            foreach (TreeViewItem vNodo in valNodos.OfType<TreeViewItem>()) {
                yield return vNodo;
                foreach (TreeViewItem vHijo in Nodos(vNodo.Items)) {
                    yield return vHijo;
                }
            }
        }

        public void SelectItemNode(T valItem) {
            SelectedItem = valItem;
            TreeViewItem vNodo = TryFindNode(valItem);
            if (vNodo != null) {
                vNodo.IsSelected = true;
            }
        }

        public void SelectFirstItem() {
            SelectItemNode(SortedList.FirstOrDefault());
        }

        /// <summary>Agrega valItem a Items bajo valParent.</summary>
        public void InsertItem(T valItem, T valParent) {
            if (OnItemParentChanging(valItem, ref valParent)) {
                SetItemParent(valItem, valParent);
                Items.Add(valItem);
                OnItemParentChanged(valItem, valParent);
                Refresh();
                SelectItemNode(valItem);
            }
        }

        public void MoveUp(T valItem) {
            Mover(valItem, true);
        }

        public void MoveDown(T valItem) {
            Mover(valItem, false);
        }

        private void Mover(T valItem, bool valMovingUp) {
            if (valItem == null) {
                return;
            }
            List<T> vHermanos = (List<T>)TrySortItems(Lista().FindAll(vOtro => ReferenceEquals(GetParentItem(vOtro), GetParentItem(valItem))));
            int vIndex = vHermanos.IndexOf(valItem) + (valMovingUp ? -1 : 1);
            T vTarget = vIndex >= 0 && vIndex < vHermanos.Count ? vHermanos[vIndex] : null;
            if (OnItemMoving(valItem, ref vTarget, valMovingUp)) {
                Move(valItem, vTarget, valMovingUp);
                Refresh();
                SelectItemNode(valItem);
            }
        }

        /// <summary>El elemento pasa a colgar del hermano que tiene encima.</summary>
        public void Indent(T valItem) {
            if (valItem == null) {
                return;
            }
            List<T> vHermanos = (List<T>)TrySortItems(Lista().FindAll(vOtro => ReferenceEquals(GetParentItem(vOtro), GetParentItem(valItem))));
            int vIndex = vHermanos.IndexOf(valItem);
            T vParent = vIndex > 0 ? vHermanos[vIndex - 1] : null;
            CambiarPadre(valItem, vParent);
        }

        /// <summary>El elemento pasa a colgar del padre de su padre.</summary>
        public void Outdent(T valItem) {
            if (valItem != null && GetParentItem(valItem) != null) {
                CambiarPadre(valItem, GetGrandParentItem(valItem));
            }
        }

        private void CambiarPadre(T valItem, T valParent) {
            if (valParent != null && !ItemCanHasChilds(valParent)) {
                return;
            }
            T vOldParent = GetParentItem(valItem);
            if (OnItemParentChanging(valItem, ref valParent)) {
                SetItemParent(valItem, valParent);
                UpdateParentChilds(vOldParent);
                UpdateParentChilds(valParent);
                OnItemParentChanged(valItem, valParent);
                Refresh();
                SelectItemNode(valItem);
            }
        }

        public void Expand(T valItem) {
            Expandir(valItem, true);
        }

        public void Collapse(T valItem) {
            Expandir(valItem, false);
        }

        private void Expandir(T valItem, bool valExpandir) {
            TreeViewItem vNodo = TryFindNode(valItem);
            if (vNodo != null) {
                vNodo.IsExpanded = valExpandir;
            }
        }

        public void ExpandAll() {
            foreach (TreeViewItem vNodo in Nodos(_Tree.Items)) {
                vNodo.IsExpanded = true;
            }
        }

        public void CollapseAll() {
            foreach (TreeViewItem vNodo in Nodos(_Tree.Items)) {
                vNodo.IsExpanded = false;
            }
        }
        #endregion Metodos
    }
}

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSRoutedTreeItemEventArgs<T> : RoutedEventArgs {
    }

    /// <summary>Los resultados de una búsqueda, recorridos uno a uno.</summary>
    public class RoutedSearchEventArgs : RoutedEventArgs {
        public GSSearchResultSet ResultSet { get; private set; }

        /// <summary>Los resultados; el primero queda como el actual.</summary>
        public void SetResult(IEnumerator valResults) {
            ResultSet = new GSSearchResultSet(valResults);
        }
    }

    public class GSSearchResultSet {
        private readonly IEnumerator _Results;

        public GSSearchResultSet(IEnumerator initResults) {
            _Results = initResults;
            MoveNext();
        }

        public bool IsValidCurrent { get; private set; }

        public object Current {
            get { return IsValidCurrent ? _Results.Current : null; }
        }

        public bool MoveNext() {
            IsValidCurrent = _Results != null && _Results.MoveNext();
            return IsValidCurrent;
        }
    }

    /// <summary>Caja de texto de búsqueda.</summary>
    public class GSSearchTextBoxWpf : TextBox {
    }
}
