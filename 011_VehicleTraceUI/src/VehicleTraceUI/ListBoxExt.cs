/*
 * List box with two modes driven by IsTrace. In trace mode nothing is selected and the view is
 * kept at the top. Selecting an item anchors the list and turns IsTrace off; later additions then
 * move the view one line down instead of jumping home. Current is the selected item, or the first
 * item when nothing is selected, and Last is always the first item. After a collection Reset,
 * selection is restored by index, using the last index tracked in OnPropertyChanged. Changes to
 * Current, Last and the items are raised as events through CSU.Call.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using DRAREREX.Misc;
using VehicleTraceUI.Helpers;
using Microsoft.Win32;

namespace VehicleTraceUI {
    public class ListBoxExt: ListBox {
        private const int NO_SEL = -1;
        /// <summary>
        /// Read from HKLM on every access, so on each Add while anchored. A missing value is
        /// created as "0" where permissions allow. Only a value that parses to a non-zero int
        /// returns true.
        /// </summary>
        public static bool IsDisableAutoScrollLineUp {
            get {
                bool disAutoScrollLineUp = false;
                // Inserts WOW6432Node after SOFTWARE, so a 64-bit process reads the key that a
                // 32-bit process would see.
                string registryPath = ("SOFTWARE\\NorviVio\\PSIM").Replace("SOFTWARE\\", "SOFTWARE\\WOW6432Node\\") + "\\URMLPR";
                object val = Registry.GetValue("HKEY_LOCAL_MACHINE\\" + registryPath, "VehicleTracer.DisableAutoScrollLineUp", null);
                if(val == null) {
                    try {
                        Registry.SetValue("HKEY_LOCAL_MACHINE\\" + registryPath, "VehicleTracer.DisableAutoScrollLineUp", "0");
                    } catch(UnauthorizedAccessException) {
                    } catch(System.Security.SecurityException) {
                    }
                }else {
                    int i;
                    if(int.TryParse(Convert.ToString(val), out i)) {
                        disAutoScrollLineUp = (i != 0);
                    }
                }
                return disAutoScrollLineUp;
            }
        }

        private ScrollViewer _scroll;
        /// <summary>
        /// True while the user has a selection; updateCurrent then leaves the scroll position
        /// alone.
        /// </summary>
        private bool _anchored;
        /// <summary>
        /// Set during a Reset so that selection changes caused by the reset itself do not switch
        /// modes.
        /// </summary>
        private bool _freezeAnchored;
        /// <summary>
        /// Last known non-negative SelectedIndex, used to restore the selection after a Reset.
        /// </summary>
        private int _lastSelectedIndex = NO_SEL; 
        //
        private delegate void SelChangeDelegate(SelectionChangedEventArgs e);
        //
        private static readonly DependencyPropertyKey currentPropertyKey = DependencyProperty.RegisterReadOnly("Current", typeof(object), typeof(ListBoxExt), new PropertyMetadata(onCurrentChanged));
        public static readonly DependencyProperty CurrentProperty = currentPropertyKey.DependencyProperty;
        //
        private static readonly DependencyPropertyKey lastPropertyKey = DependencyProperty.RegisterReadOnly("Last", typeof(object), typeof(ListBoxExt), new PropertyMetadata(onLastChanged));
        public static readonly DependencyProperty LastProperty = lastPropertyKey.DependencyProperty;
        //
        public static readonly DependencyProperty IsTraceProperty = DependencyProperty.Register("IsTrace", typeof(bool), typeof(ListBoxExt), new PropertyMetadata(true, onTraceChanged));
        //
        public ListBoxExt() {
            Loaded += new RoutedEventHandler(onLoaded);
            // Items stretch horizontally with zero padding, so item templates fill the row.
            ItemContainerStyle = new System.Windows.Style(typeof(ListBoxItem));
            ItemContainerStyle.Setters.Add(new Setter(HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
            ItemContainerStyle.Setters.Add(new Setter(PaddingProperty, new Thickness(0)));
        }
        //
        public object Current { get { return GetValue(CurrentProperty); } }
        public object Last { get { return GetValue(LastProperty); } }
        //
        public void Trace() {
            SetValue(IsTraceProperty, true);
        }
        //
        protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
            base.OnSelectionChanged(e);
            if(!_freezeAnchored) {
                // A user selection anchors the list. Clearing the selection returns to trace mode,
                // which scrolls home.
                if(e.AddedItems.Count != 0) {
                    _anchored = true;
                    SetValue(IsTraceProperty, false);
                } else if(e.RemovedItems.Count != 0) {
                    _anchored = false;
                    SetValue(IsTraceProperty, true);
                }
            }
            updateCurrent();
        }
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
            int sel = -1;
            if(e.Action == NotifyCollectionChangedAction.Reset) {
                _freezeAnchored = true;
                // Saved before the base call, which may clear the selection when the items are
                // reset.
                sel = SelectedIndex;  // save sel 
            }
            base.OnItemsChanged(e);           
            if(e.Action == NotifyCollectionChangedAction.Add && _scroll != null && _anchored && !IsDisableAutoScrollLineUp) {
                _scroll.LineDown();
            }
            // restore selection after Reset
            if(e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex == _lastSelectedIndex) {
                _lastSelectedIndex = -1;    // now index of removed item => invalid, try use SelectedIndex from PropertyChanged when index = -1
            }
            if(e.Action == NotifyCollectionChangedAction.Reset) {
                if(sel >= 0 || _lastSelectedIndex >= 0) {
                    // The larger of the two indices wins: a saved -1 and a tracked 3 restore index
                    // 3.
                    SelectedIndex = Math.Max(sel, _lastSelectedIndex);
                }
            }
            updateCurrent();
            updateLast();
            _freezeAnchored = false;
            CSU.Call(this, OnCollectionChanged, e);
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            if(e.Property == Selector.SelectedIndexProperty) {
                int newIndex = (int)e.NewValue;
                int oldIndex = (int)e.OldValue;
                // A change to -1 keeps the previous index: 2 followed by -1 leaves 2, so a Reset
                // that clears the selection can still restore it.
                _lastSelectedIndex = newIndex != NO_SEL ? newIndex : oldIndex;
            }
            base.OnPropertyChanged(e);
        }
        //
        private void onLoaded(object sender, RoutedEventArgs e) {
            _scroll = ChildrenHelper.FindChild<ScrollViewer>(this);
        }
        //
        private void updateCurrent() {
            object item = SelectedItem;
            // Falls back to the first item when nothing is selected; Current is null only when the
            // list is empty.
            SetValue(currentPropertyKey, (item == null && Items.Count > 0) ? Items[0] : item);
            if(_scroll != null && !_anchored) {
                _scroll.ScrollToHome();
            } 
        }
        private void updateLast() {
            SetValue(lastPropertyKey, Items.Count > 0 ? Items[0] : null);
        }

        //
        private static void onCurrentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var obj = d as ListBoxExt;
            CSU.Call(obj, obj.OnCurrentChanged);
        }
        private static void onLastChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var obj = d as ListBoxExt;
            CSU.Call(obj, obj.OnLastChanged);
        }
        private static void onTraceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var obj = d as ListBoxExt;
            bool val = (bool)e.NewValue;
            if(val) {
                // Clearing the selection raises OnSelectionChanged, which sets IsTrace true again
                // with no further effect.
                obj.SelectedItem = null;// clear selection after set Trace
                obj._lastSelectedIndex = NO_SEL;
                if(obj._scroll != null) {
                    obj._scroll.ScrollToHome();
                }
            }
            obj._anchored = !val;
        }

        //
        public event EventHandler OnCurrentChanged;
        public event EventHandler OnLastChanged;
        public event EventHandler<NotifyCollectionChangedEventArgs> OnCollectionChanged;
    }
}
