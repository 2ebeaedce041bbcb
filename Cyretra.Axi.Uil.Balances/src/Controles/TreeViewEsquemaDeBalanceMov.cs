/*
 * Shows a balance-sheet scheme as a WPF tree and keeps its rows consistent while the user edits
 * it. Rows hang under their parent because a row's CodigoCuentaPadre equals the parent's
 * CodigoCuenta, and siblings are sorted by Orden. Each detail row may have a paired total line,
 * reached through Owner or a shared CodigoCuenta. Moving, reparenting, deleting or renaming a
 * detail row carries its total line along and renumbers Orden so that the total stays right after
 * it. Cortar and Pegar share the PortaPapeles field, so a cut must come before its paste.
 */
namespace Cyretra.Axi.Uil.Balances.Controles {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using LibCyretra.Base;
    using LibCyretra.Aos.Base;
    using LibCyretra.Aos.Catching;
    using LibCyretra.Aos.UI.Wpf;
    using Cyretra.Axi.Ccl.Balances;

    /// <summary>
    /// Tree control for the scheme rows. It supplies the parent/child lookup, styling, ordering and
    /// move rules that the generic tree base calls into.
    /// </summary>
    public class TreeViewEsquemaDeBalanceMov : GSTreeViewGeneric<clsEsquemaDeBalanceMovNav> {

        /// <summary>
        /// Holds the row taken by Cortar until Pegar gives it a new parent; Pegar then clears it,
        /// so each cut can be pasted once.
        /// </summary>
        private clsEsquemaDeBalanceMovNav mPortaPapeles;
        /// <summary>
        /// Must be set before the template is applied, because OnApplyTemplate only builds the node
        /// tooltip when this is non-null.
        /// </summary>
        private Style mNodeToolTipStyle;

        #region Propiedades.

        public clsEsquemaDeBalanceMovNav PortaPapeles {
            get { return mPortaPapeles; }
            private set { mPortaPapeles = value; }
        }

        public Style NodeToolTipStyle {
            get { return mNodeToolTipStyle; }
            set { mNodeToolTipStyle = value; }
        }

        #endregion //Propiedades.

        #region Constructores.

        public TreeViewEsquemaDeBalanceMov()
            : base() {

        }

        #endregion //Constructor

        /// <summary>
        /// Marks a cut row as gray, normal-weight italic text until it is pasted.
        /// </summary>
        private void ApplicarEstiloItemCortado(clsEsquemaDeBalanceMovNav item) {
            if (item == null) {
                return;
            }
            Style treeViewItemStyle = new Style(typeof(TreeViewItem));
            treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.ForegroundProperty, Brushes.Gray));
            treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.FontWeightProperty, FontWeights.Normal));
            treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.FontStyleProperty, FontStyles.Italic));
            ApplyItemStyle(item, treeViewItemStyle);
        }

        /// <summary>
        /// Renumbers a sibling list so each detail row's total line follows it; empty or null lists
        /// are left alone.
        /// </summary>
        private void ActualizarPosicionDeLineasDeTotales(List<clsEsquemaDeBalanceMovNav> items) {
            if (items != null && items.Count > 0) {
                UpdateOrden(items);
            }
        }

        /// <summary>
        /// Walks the siblings in list order and gives consecutive Orden values from 1. Total lines
        /// are skipped during the walk and are numbered right after the row they total instead.
        /// Example: for [A, S, B] where S is A's total line, A gets 1, S gets 2 and B gets 3.
        /// </summary>
        private void UpdateOrden(List<clsEsquemaDeBalanceMovNav> items) {
            if (items != null && items.Count > 0) {
                int newNumOrden = 1;
                foreach (clsEsquemaDeBalanceMovNav item in items) {
                    if (item.TipoMovimiento != eTipoEsquemaDeBalanceMov.TotalSinDobleRaya && item.TipoMovimiento != eTipoEsquemaDeBalanceMov.TotalConDobleRaya) {
                        item.Orden = newNumOrden++;
                        var linea = ObtenerLineadeSubtotal(item);
                        if (linea != null) {
                            linea.Orden = newNumOrden++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Steps forward past total lines and non-subtotalizable titles to the next ordinary row,
        /// then returns that row's total line. It returns null when no such row exists or that row
        /// has no total.
        /// </summary>
        private clsEsquemaDeBalanceMovNav ObtenerSubtotalDelItemSiguiente(clsEsquemaDeBalanceMovNav item) {
            var next = item;
            do {
                next = GetNextItem(next);
            } while (next != null && (next.TipoMovimiento == eTipoEsquemaDeBalanceMov.TotalSinDobleRaya || next.TipoMovimiento == eTipoEsquemaDeBalanceMov.TotalConDobleRaya || next.TipoMovimiento == eTipoEsquemaDeBalanceMov.TitulosNoSubtotalizables));
            next = ObtenerLineadeSubtotal(next);
            return next;
        }

        /// <summary>
        /// Finds the total line of a detail row; any other detail level gives null. A row with an
        /// Owner uses that Owner, but only if it is a total or subtotal type. A row without one
        /// gets the first item in SortedList with the same CodigoCuenta that is of a total type.
        /// </summary>
        private clsEsquemaDeBalanceMovNav ObtenerLineadeSubtotal(clsEsquemaDeBalanceMovNav item) {
            clsEsquemaDeBalanceMovNav retval = null;
            if (item != null && item.NivelDetalle == eNivelDeDetalle.Detalle) {
                if (item.Owner == null) {
                    retval = this.SortedList.Find((node) => {
                        return node.CodigoCuenta == item.CodigoCuenta && clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(node);
                    });
                } else {
                    if (clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(item.Owner)) {
                        retval = item.Owner;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Culture-sensitive comparison of account codes; returns 0 when either side is null.
        /// </summary>
        private int OrdenPorCodigo(clsEsquemaDeBalanceMovNav a, clsEsquemaDeBalanceMovNav b) {
            if (a != null && b != null) {
                return a.CodigoCuenta.CompareTo(b.CodigoCuenta);
            }
            return 0;
        }

        /// <summary>
        /// Binds the shared tooltip to the row under the mouse and shows it only for rows of type
        /// Detalle; other rows get an opened but hidden tooltip.
        /// </summary>
        private void NodeToolTip_Opened(object sender, RoutedEventArgs e) {
            ToolTip toolTip = e.Source as ToolTip;
            if (toolTip == null) {
                return;
            }
            TreeViewItem tviFocus = toolTip.PlacementTarget as TreeViewItem;
            if (tviFocus == null) {
                return;
            }
            clsEsquemaDeBalanceMovNav operacion = GetTreeViewItemValue(tviFocus);
            if (operacion != null) {
                toolTip.DataContext = operacion;
                if (operacion.TipoMovimiento != eTipoEsquemaDeBalanceMov.Detalle) {
                    toolTip.Visibility = Visibility.Hidden;
                } else {
                    toolTip.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Lazy pre-order walk: each row is yielded before its children, and the children are
        /// sorted by TrySortItems before recursion. Null entries are skipped.
        /// </summary>
        private IEnumerable<clsEsquemaDeBalanceMovNav> BrowseItems(List<clsEsquemaDeBalanceMovNav> items) {
            foreach (clsEsquemaDeBalanceMovNav item in items) {
                if (item == null) {
                    continue;
                }
                yield return item;

                var children = GetChildItems(item) as List<clsEsquemaDeBalanceMovNav>;
                children = TrySortItems(children) as List<clsEsquemaDeBalanceMovNav>;
                foreach (var childItem in BrowseItems(children)) {
                    yield return childItem;
                }
            }
        }

        /// <summary>
        /// Sets the row's level to its parent's level plus one, copies that level to its Owner, and
        /// repeats down the subtree. Example: under a parent at level 2, the row becomes 3 and its
        /// children become 4.
        /// </summary>
        private void IncrementarNivelCuenta(clsEsquemaDeBalanceMovNav item, int valNivelCuentaPadre) {
            if (item == null) {
                return;
            }
            item.NivelCuenta = valNivelCuentaPadre + 1;
            if (item.Owner != null) {
                item.Owner.NivelCuenta = item.NivelCuenta;
            }
            List<clsEsquemaDeBalanceMovNav> children = GetChildItems(item) as List<clsEsquemaDeBalanceMovNav>;
            if (children != null) {               
                foreach (clsEsquemaDeBalanceMovNav child in children) {
                    IncrementarNivelCuenta(child, item.NivelCuenta);
                }
            }
        }

        #region Overrides

        /// <summary>
        /// Every node shows the DescripcionArreglada property, whatever its type.
        /// </summary>
        protected override string GetBoundItemPropertyName(clsEsquemaDeBalanceMovNav item) {
            return "DescripcionArreglada";
        }

        /// <summary>
        /// Builds a new list on each call, so editing the result does not change Items. For a real
        /// row, it scans every item for a matching CodigoCuentaPadre; rows that cannot have
        /// children or have an empty code get an empty list. With a null row or null Items, it
        /// returns the values behind the root TreeViewItems instead.
        /// </summary>
        protected override IEnumerable GetChildItems(clsEsquemaDeBalanceMovNav item) {
            List<clsEsquemaDeBalanceMovNav> returnValue = new List<clsEsquemaDeBalanceMovNav>();
            if (this.Items != null && item != null) {
                if (ItemCanHasChilds(item) && !LibString.IsNullOrEmpty(item.CodigoCuenta)) {
                    foreach (clsEsquemaDeBalanceMovNav nodo in this.Items) {
                        if (nodo.CodigoCuentaPadre == item.CodigoCuenta) {
                            returnValue.Add(nodo);
                        }
                    }
                }
            } else {
                if (Tree.Items.Count > 0) {
                    foreach (object node in Tree.Items) {
                        clsEsquemaDeBalanceMovNav value = GetTreeViewItemValue((TreeViewItem)node);
                        returnValue.Add(value);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// The account code is the node key; a null row maps to an empty string.
        /// </summary>
        protected override string GetItemKey(clsEsquemaDeBalanceMovNav item) {
            if (item == null) {
                return string.Empty;
            }
            return item.CodigoCuenta;
        }

        /// <summary>
        /// Linear scan for the first item whose CodigoCuenta equals this row's CodigoCuentaPadre. A
        /// blank parent code, by LibString's check, means a root row and gives null.
        /// </summary>
        protected override clsEsquemaDeBalanceMovNav GetParentItem(clsEsquemaDeBalanceMovNav item) {
            clsEsquemaDeBalanceMovNav retval = null;
            if (item != null) {
                String parentKey = item.CodigoCuentaPadre;
                if (!LibString.IsNullOrEmpty(parentKey, true)) {
                    foreach (clsEsquemaDeBalanceMovNav current in Items) {
                        if (current.CodigoCuenta == parentKey) {
                            retval = current;
                            break;
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Two parent lookups in a row; null if either level is missing.
        /// </summary>
        protected override clsEsquemaDeBalanceMovNav GetGrandParentItem(clsEsquemaDeBalanceMovNav item) {
            clsEsquemaDeBalanceMovNav retval = GetParentItem(item);
            if (retval != null) {
                retval = GetParentItem(retval);
            }
            return retval;
        }

        /// <summary>
        /// Every row gets the same font family, size and stretch alignment, plus color and weight
        /// by detail level. Types from ActivoCorriente through Resultados, compared by their
        /// numeric enum values, get extra black bold setters added after the level ones and start
        /// expanded.
        /// </summary>
        protected override Style GetNodeStyle(clsEsquemaDeBalanceMovNav item) {
            if (item == null) {
                return base.GetNodeStyle(item);
            }
            Style treeViewItemStyle = new Style(typeof(TreeViewItem));
            treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.FontFamilyProperty, new System.Windows.Media.FontFamily("Segoe Black")));
            treeViewItemStyle.Setters.Add(new Setter(System.Windows.FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.FontSizeProperty, 12.0));
            switch (item.NivelDetalle) {
                case eNivelDeDetalle.Detalle:
                    treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.ForegroundProperty, Brushes.DarkBlue));
                    treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.FontWeightProperty, FontWeights.Bold));
                    break;
                case eNivelDeDetalle.TituloNoSubtotalizable:
                    treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.ForegroundProperty, Brushes.Black));
                    treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.FontWeightProperty, FontWeights.Normal));
                    break;
                case eNivelDeDetalle.TituloSubtotalizable:
                    treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.ForegroundProperty, Brushes.DarkGoldenrod));
                    treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.FontWeightProperty, FontWeights.Normal));
                    break;
            }
            if (item.TipoMovimiento >= eTipoEsquemaDeBalanceMov.ActivoCorriente && item.TipoMovimiento <= eTipoEsquemaDeBalanceMov.Resultados) {
                treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.ForegroundProperty, Brushes.Black));
                treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.Control.FontWeightProperty, FontWeights.Bold));
                treeViewItemStyle.Setters.Add(new Setter(System.Windows.Controls.TreeViewItem.IsExpandedProperty, true));
            }
            return treeViewItemStyle;
        }

        /// <summary>
        /// Reparents the row under the target's parent, then reorders that parent's fresh child
        /// list and writes the positions back to Orden. Moving up removes the row and inserts it
        /// before the target. Moving down reads the target index before removing, so the row lands
        /// after it. Example: in [A, B, C], moving A down onto B finds index 1, leaves [B, C] and
        /// inserts to give [B, A, C].
        /// </summary>
        protected override void Move(clsEsquemaDeBalanceMovNav item, clsEsquemaDeBalanceMovNav target, bool movingUp) {
            if (item != null && target != null) {
                clsEsquemaDeBalanceMovNav parent = GetParentItem(target);
                SetItemParent(item, parent);
                List<clsEsquemaDeBalanceMovNav> lista = GetChildItems(parent) as List<clsEsquemaDeBalanceMovNav>;
                if (lista != null) {
                    if (movingUp) {
                        lista.Remove(item);
                        int index = lista.IndexOf(target);
                        if (index > -1) {
                            lista.Insert(index, item);
                        }
                    } else {
                        int index = lista.IndexOf(target);
                        if (index > -1) {
                            lista.Remove(item);
                            lista.Insert(index, item);
                        }
                    }
                    ActualizarPosicionDeLineasDeTotales(lista);
                }
                Refresh();
                SelectItemNode(item);
            }
        }

        /// <summary>
        /// Sibling order is ascending Orden; a null on either side compares as equal.
        /// </summary>
        protected override int Comparer(clsEsquemaDeBalanceMovNav a, clsEsquemaDeBalanceMovNav b) {
            if(a != null && b != null) {
                return a.Orden.CompareTo(b.Orden);
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Copies the parent's code and DescripcionDefCuenta to the row and its Owner, resets
        /// levels, then pushes the same values down through every descendant. With a null parent,
        /// the row's parent code is cleared, which makes it a root.
        /// </summary>
        protected override void SetItemParent(clsEsquemaDeBalanceMovNav item, clsEsquemaDeBalanceMovNav parent) {
            if (item != null && parent != null) {
                item.CodigoCuentaPadre = parent.CodigoCuenta;
                item.DescripcionDefCuenta = parent.DescripcionDefCuenta;
                if (item.Owner != null) {
                    item.Owner.CodigoCuentaPadre = parent.CodigoCuenta;
                    item.Owner.DescripcionDefCuenta = parent.DescripcionDefCuenta;
                }
                IncrementarNivelCuenta(item, parent.NivelCuenta);
                List<clsEsquemaDeBalanceMovNav> children = GetChildItems(item) as List<clsEsquemaDeBalanceMovNav>;
                if (children != null) {
                    foreach (clsEsquemaDeBalanceMovNav child in children) {
                        SetItemParent(child, item);
                    }
                }
            } else if (item != null) {
                item.CodigoCuentaPadre = string.Empty;
            }
        }

        /// <summary>
        /// Called by the base after children change; it renumbers them so each total line still
        /// follows its row.
        /// </summary>
        protected override void UpdateParentChilds(clsEsquemaDeBalanceMovNav parent) {
            if (parent != null && ItemCanHasChilds(parent)) {
                List<clsEsquemaDeBalanceMovNav> children = GetChildItems(parent) as List<clsEsquemaDeBalanceMovNav>;
                UpdateOrden(children);
            }
        }

        /// <summary>
        /// A total line cannot act as a drop anchor. Moving up onto one targets its Owner. Moving
        /// down targets the total of the next ordinary row after the moved row, or else the row
        /// after the total line. The result may be null and is handed to the base either way.
        /// </summary>
        protected override bool OnItemMoving(clsEsquemaDeBalanceMovNav item, ref clsEsquemaDeBalanceMovNav target, bool movingUp) {
            if (target != null) {
                if (target.TipoMovimiento == eTipoEsquemaDeBalanceMov.TotalSinDobleRaya || target.TipoMovimiento == eTipoEsquemaDeBalanceMov.TotalConDobleRaya) {
                    if (movingUp) {
                        target = target.Owner;
                    } else {
                        var nextItem = ObtenerSubtotalDelItemSiguiente(item);
                        if (nextItem == null) {
                            if (target.TipoMovimiento == eTipoEsquemaDeBalanceMov.TotalSinDobleRaya || target.TipoMovimiento == eTipoEsquemaDeBalanceMov.TotalConDobleRaya) {
                                nextItem = GetNextItem(target);
                            }
                        }
                        target = nextItem;
                    }
                }
            }
            return base.OnItemMoving(item, ref target, movingUp);
        }

        /// <summary>
        /// Dropping onto a total line reparents under its Owner. A null parent after this redirect,
        /// including a total without an Owner, cancels the change.
        /// </summary>
        protected override bool OnItemParentChanging(clsEsquemaDeBalanceMovNav item, ref clsEsquemaDeBalanceMovNav parent) {
            if (parent != null) {
                if (parent.TipoMovimiento == eTipoEsquemaDeBalanceMov.TotalSinDobleRaya || parent.TipoMovimiento == eTipoEsquemaDeBalanceMov.TotalConDobleRaya) {
                    parent = parent.Owner;
                }
            }
            if (parent == null) {
                return false;
            }
            return base.OnItemParentChanging(item, ref parent);
        }

        /// <summary>
        /// After a detail row changes parent, its total line is moved under the same parent and the
        /// siblings are renumbered, so the total stays right after the row. The tree is refreshed
        /// before the renumbering, because GetChildItems for the root level reads the current
        /// TreeViewItems.
        /// </summary>
        protected override void OnItemParentChanged(clsEsquemaDeBalanceMovNav item, clsEsquemaDeBalanceMovNav parent) {
            var item2 = ObtenerLineadeSubtotal(item);
            if (item2 != null) {
                SetItemParent(item2, parent);
                Refresh();
                var children = GetChildItems(parent) as List<clsEsquemaDeBalanceMovNav>;
                if (children != null) {
                    ActualizarPosicionDeLineasDeTotales(children);
                }
            }
            Refresh();
            SelectItemNode(item);
        }

        /// <summary>
        /// Hidden rows are never shown. Total and subtotal rows are shown only for the listed
        /// types, and a null row counts as showable.
        /// </summary>
        protected override bool ItemCanBeShown(clsEsquemaDeBalanceMovNav item) {
            bool returnValue = true;
            if (item != null) {
                returnValue = item.Visible && (!clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(item)
                    || item.TipoMovimiento == eTipoEsquemaDeBalanceMov.Cuentas
                    || item.TipoMovimiento == eTipoEsquemaDeBalanceMov.Ingresos
                    || item.TipoMovimiento == eTipoEsquemaDeBalanceMov.Pasivo
                    || item.TipoMovimiento == eTipoEsquemaDeBalanceMov.Patrimonio
                    || item.TipoMovimiento == eTipoEsquemaDeBalanceMov.Resultados);
            }
            return returnValue;
        }

        /// <summary>
        /// Mirrors edits on a detail row onto its total line: the description becomes "TOTAL " plus
        /// the row's text, so "Caja" gives "TOTAL Caja". MostrarLineaDeTotal and TotalUsaDobleRaya
        /// are copied as they are. Edits made on total rows themselves are not propagated.
        /// </summary>
        protected override void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            var op = sender as clsEsquemaDeBalanceMovNav;
            if (op != null) {
                switch (e.PropertyName) {
                    case "DescripcionCuenta":
                        if (!clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(op)) {
                            var itemSubTotal = ObtenerLineadeSubtotal(op);
                            if (itemSubTotal != null) {
                                itemSubTotal.DescripcionCuenta = "TOTAL " + op.DescripcionCuenta;
                            }
                        }
                        break;
                    case "MostrarLineaDeTotal":
                        if (!clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(op)) {
                            var itemSubTotal = ObtenerLineadeSubtotal(op);
                            if (itemSubTotal != null) {
                                itemSubTotal.MostrarLineaDeTotal = op.MostrarLineaDeTotal;
                            }
                        }
                        break;
                    case "TotalUsaDobleRaya":
                        if (!clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(op)) {
                            var itemSubTotal = ObtenerLineadeSubtotal(op);
                            if (itemSubTotal != null) {
                                itemSubTotal.TotalUsaDobleRaya = op.TotalUsaDobleRaya;
                            }
                        }
                        break;
                }
            }
        }

        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            if (this.NodeToolTipStyle != null) {
                NodeToolTip = new ToolTip();
                NodeToolTip.Style = NodeToolTipStyle;
                NodeToolTip.Opened += new RoutedEventHandler(NodeToolTip_Opened);
            }
        }

        /// <summary>
        /// Before deleting, the row's children are re-attached to the row's own parent so they are
        /// not left without a parent. After the base delete, a detail row's total line is deleted
        /// through this same method.
        /// </summary>
        public override bool DeleteItem(clsEsquemaDeBalanceMovNav item) {
            var children = GetChildItems(item) as List<clsEsquemaDeBalanceMovNav>;
            var itemPadre = GetParentItem(item);
            if (children != null && children.Count > 0) {
                foreach (clsEsquemaDeBalanceMovNav child in children) {
                    SetItemParent(child, itemPadre);
                }
            }
            var retval = base.DeleteItem(item);
            if (item != null) {
                if (item.NivelDetalle == eNivelDeDetalle.Detalle) {                    
                    var itemSubTotal = ObtenerLineadeSubtotal(item);
                    if (itemSubTotal != null) {
                        DeleteItem(itemSubTotal);
                    }
                } 
            }
            return retval;
        }

        public override bool ItemCanHasChilds(clsEsquemaDeBalanceMovNav item) {
            return clsEsquemaDeBalanceMovNav.ItemCanHasChilds(item);
        }

        /// <summary>
        /// Keeps the row in PortaPapeles and removes it from the child list returned for its
        /// parent, then refreshes and greys it so the pending cut is visible. Its parent code is
        /// not changed until Pegar.
        /// </summary>
        public void Cortar(clsEsquemaDeBalanceMovNav item) {
            if (item != null) {
                PortaPapeles = item;
                clsEsquemaDeBalanceMovNav parent = GetParentItem(item);
                if (parent != null) {
                    List<clsEsquemaDeBalanceMovNav> lista = GetChildItems(parent) as List<clsEsquemaDeBalanceMovNav>;
                    if (lista.IndexOf(item) > -1) {
                        lista.Remove(item);
                    }
                }
                Refresh();
                ApplicarEstiloItemCortado(item);
                SelectItemNode(item);
            }
        }

        /// <summary>
        /// Pasting onto the cut row itself, or with nothing cut, does nothing. Otherwise the row
        /// and its subtree take the new parent and the clipboard is emptied.
        /// </summary>
        public void Pegar(clsEsquemaDeBalanceMovNav parent) {
            if (PortaPapeles != null && parent != null && PortaPapeles != parent) {
                SetItemParent(PortaPapeles, parent);
                Refresh();
                SelectItemNode(PortaPapeles);
                PortaPapeles = null;
            }
        }

        /// <summary>
        /// Assigns Orden from Count-1 down to 0 in the order GetChildItems returns the children, so
        /// 3 children get 2, 1 and 0. Lists of two or fewer are left unchanged. The parent is then
        /// selected and expanded.
        /// </summary>
        public void InvertirItems(clsEsquemaDeBalanceMovNav parent) {
            if (parent != null && ItemCanHasChilds(parent)) {
                List<clsEsquemaDeBalanceMovNav> lista = GetChildItems(parent) as List<clsEsquemaDeBalanceMovNav>;
                if (lista != null) {
                    if (lista.Count > 2) {
                        int nuevoOrden = lista.Count - 1;
                        for (int i = 0; i < lista.Count; i++) {
                            lista[i].Orden = nuevoOrden;
                            nuevoOrden--;
                        }
                        Refresh();
                        SelectItemNode(parent);
                        TreeViewItem nodo = TryFindNode(parent);
                        if (nodo != null) {
                            nodo.IsExpanded = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Numbers rows with Consecutivo in the order of the pre-order walk from the first-level
        /// rows, then sorts the Items list in place by that number and returns the same list. Rows
        /// the walk does not reach keep their old Consecutivo.
        /// </summary>
        public List<clsEsquemaDeBalanceMovNav> ObtenerListaOrdenada() {
            List<clsEsquemaDeBalanceMovNav> returnValue = this.Items as List<clsEsquemaDeBalanceMovNav>;
            List<clsEsquemaDeBalanceMovNav> items = GetFirstLevelItems(this.Items as List<clsEsquemaDeBalanceMovNav>);
            if (items != null) {
                int correlativo = 1;
                foreach (clsEsquemaDeBalanceMovNav item in BrowseItems(items)) {
                    item.Consecutivo = correlativo++;
                }
                if (returnValue != null && returnValue.Count > 0) {
                    returnValue.Sort(delegate (clsEsquemaDeBalanceMovNav a, clsEsquemaDeBalanceMovNav b) {
                        if (a != null && b != null) {
                            return a.Consecutivo.CompareTo(b.Consecutivo);
                        } else {
                            return 0;
                        }
                    });
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Case-insensitive substring match on each showable row's ToString text. Null comes back
        /// for an empty key or an empty SortedList.
        /// </summary>
        public override IEnumerable FindAll(string itemKey) {
            IEnumerable retList = null;
            if (!String.IsNullOrEmpty(itemKey)) {
                if (this.SortedList != null && this.SortedList.Count > 0) {
                    retList = this.SortedList.FindAll((item) => ItemCanBeShown(item) && (item.ToString().ToLowerInvariant().Contains(itemKey.ToLowerInvariant())));
                    return retList;
                }
            }

            return retList;
        }
        #endregion //Overrides

        /// <summary>
        /// Counts the direct children of type TitulosNoSubtotalizables; a null parent gives 0.
        /// </summary>
        public int CantidadHijosTipoTitulo(clsEsquemaDeBalanceMovNav parent) {
            if (parent == null) {
                return 0;
            }
            return (GetChildItems(parent) as List<clsEsquemaDeBalanceMovNav>).FindAll((item) => item.TipoMovimiento == eTipoEsquemaDeBalanceMov.TitulosNoSubtotalizables).Count;
        }

        /// <summary>
        /// Returns a new list of direct children each call, so changes to it do not affect the
        /// tree.
        /// </summary>
        public List<clsEsquemaDeBalanceMovNav> ObtenerHijos(clsEsquemaDeBalanceMovNav parent) {
            if (parent == null) {
                return null;
            }
            return GetChildItems(parent) as List<clsEsquemaDeBalanceMovNav>;
        }

    }

}
