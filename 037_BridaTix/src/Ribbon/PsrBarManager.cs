/*
 * Builds ribbon items from PsrRibbonItemAttribute descriptions and uses reflection to route their
 * commands to view model members. UpdateBarItems creates a bar item for each attribute name not
 * yet present. Each item's DelegateCommand runs ExecuteMethod and asks CanExecuteMethod, which
 * calls a companion "<MethodName>Enabled" method, whether it may run. Afterwards each split button
 * is restored to the action its view model reports as last used. The constructor registers the
 * split buttons by name, and UpdateSplitButton and SetSplitButtonsState look them up by that name
 * later. Items are tagged with the view model type name so ResetBarItems can remove them, and
 * UpdateCommandCanExecute re-queries command state and then recomputes split-button enablement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Ribbon;
using PrisaRio;
using AlleLio.Language;
using BridaTix.Converters;
using BridaTix.Helpers;

namespace BridaTix.Ribbon
{
    public class PsrBarManager : BarManager
    {
        /// <summary>
        /// Registers nine split buttons with empty popup menus. Only the first four get a glyph and
        /// localized content here. The applications, documents, organisation unit and passwords
        /// buttons start blank and receive content, glyph and command later, when UpdateSplitButton
        /// copies a chosen action onto them.
        /// </summary>
        public PsrBarManager()
        {
            Items.Add(new BarSplitButtonItem { Name = "SplitButtonRights", Glyph = FindResource("ImageRelease") as ImageSource, Content = LanguageHelper.GetStringResourceByName("SplitButtonRights", typeof(RibbonResource)), PopupControl = new PopupMenu(), ActAsDropDown = true });
            Items.Add(new BarSplitButtonItem { Name = "SplitButtonExternalLink", Glyph = FindResource("ImageNewTab") as ImageSource, Content = LanguageHelper.GetStringResourceByName("SplitButtonExternalLink", typeof(RibbonResource)), PopupControl = new PopupMenu(), ActAsDropDown = true });
            Items.Add(new BarSplitButtonItem { Name = "SplitButtonExport", Glyph = FindResource("ImageWizardExportCombi") as ImageSource, Content = LanguageHelper.GetStringResourceByName("SplitButtonExport", typeof(RibbonResource)), PopupControl = new PopupMenu(), ActAsDropDown = true });
            Items.Add(new BarSplitButtonItem { Name = "SplitButtonPrint", Glyph = FindResource("ImagePrintCombi") as ImageSource, Content = LanguageHelper.GetStringResourceByName("SplitButtonPrint", typeof(RibbonResource)), PopupControl = new PopupMenu(), ActAsDropDown = true });
            Items.Add(new BarSplitButtonItem { Name = "SplitButtonApplications", PopupControl = new PopupMenu() });
            Items.Add(new BarSplitButtonItem { Name = "SplitButtonDocuments", PopupControl = new PopupMenu() });
            Items.Add(new BarSplitButtonItem { Name = "SplitButtonOrganisationUnit", PopupControl = new PopupMenu() });
            Items.Add(new BarSplitButtonItem { Name = "SplitButtonLanguage", PopupControl = new PopupMenu(), ActAsDropDown = true });
            Items.Add(new BarSplitButtonItem { Name = "SplitButtonPasswords", PopupControl = new PopupMenu() });
        }

        /// <summary>
        /// Returns null for null, empty or whitespace text so the item gets no shortcut. Otherwise
        /// it parses the text with the WPF KeyGestureConverter, for example "Ctrl+S".
        /// </summary>
        private KeyGesture GetKeyGesture(string keyGesture)
        {
            if (string.IsNullOrWhiteSpace(keyGesture))
            {
                return null;
            }

            var keyGestureConvert = new KeyGestureConverter();
            return keyGestureConvert.ConvertFromString(keyGesture) as KeyGesture;
        }

        /// <summary>
        /// Execute side of Button commands; the DelegateCommand passes in the attribute stored as
        /// CommandParameter. The method is looked up by attr.MethodName among public and non-public
        /// instance methods, but it runs only if it is public or protected (IsFamily). A private or
        /// internal match, or no match, makes the click do nothing.
        /// </summary>
        private void ExecuteMethod(PsrRibbonItemAttribute attr)
        {
            var method = attr.ViewModel.GetType().GetMethod(attr.MethodName,
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

            if (method == null || (!method.IsFamily && !method.IsPublic))
            {
                return;
            }

            var methodParameters = method.GetParameters();
            // Invoke expects null for a parameterless method, so attr.Parameter is forwarded only
            // when the target declares parameters. The array is passed as-is and its length is not
            // checked against the signature here.
            object[] methodParameter = methodParameters.Length != 0 ? attr.Parameter : null;

            // A method that needs arguments but has none configured fails loudly instead of being
            // invoked with null.
            if (methodParameters.Length != 0 && attr.Parameter == null)
            {
                throw new ArgumentNullException(nameof(attr.Parameter), $"{nameof(PsrBarManager)} -> {nameof(ExecuteMethod)} detected an invalid method invocation! The method needs parameters, but there are no parameters set!");
            }

            // Method Invoke
            method.Invoke(attr.ViewModel, methodParameter);

            // The passwords split button keeps its current face after an action runs.
            // UpdateSplitButton can still set it through the last-action restore in
            // UpdateBarItems.
            if (attr.SplitButtonName == "SplitButtonPasswords")
            {
                return;
            }

            UpdateSplitButton(attr);
        }

        /// <summary>
        /// Makes a split button's main part repeat the action just chosen. Text and glyph come from
        /// the attribute. Key gesture, command and command parameter are copied from the action's
        /// own bar item (attr.Name), so clicking the face goes through the same
        /// ExecuteMethod/CanExecuteMethod pair. A null attr, which the restore pass can produce,
        /// returns at the first check.
        /// </summary>
        private void UpdateSplitButton(PsrRibbonItemAttribute attr)
        {
            if (string.IsNullOrEmpty(attr?.SplitButtonName))
            {
                return;
            }

            // Only these four split buttons mirror the last action. Rights, external link, export,
            // print and language keep the glyph and text set in the constructor.
            if (attr.SplitButtonName != "SplitButtonApplications" && attr.SplitButtonName != "SplitButtonDocuments" && attr.SplitButtonName != "SplitButtonOrganisationUnit" && attr.SplitButtonName != "SplitButtonPasswords")
            {
                return;
            }

            var barItem = Items.FirstOrDefault(i => i.Name == attr.SplitButtonName);

            if (barItem == null)
            {
                return;
            }

            // This looks up the action's bar item, not the split button. If it is missing, the
            // split button's command and key gesture become null.
            var splitButtonItem = Items.FirstOrDefault(i => i.Name == attr.Name);

            barItem.Content = LanguageHelper.GetStringResourceByName(attr.LanguageKey, typeof(RibbonResource));
            barItem.Glyph = FindResource(attr.Glyph) as ImageSource;
            barItem.LargeGlyph = barItem.Glyph;
            barItem.KeyGesture = splitButtonItem?.KeyGesture;
            // Example: an action with gesture Ctrl+P but ShowKeyGesture false gets the gesture
            // bound without it being displayed.
            barItem.ShowKeyGesture = splitButtonItem?.KeyGesture != null && attr.ShowKeyGesture;
            barItem.CommandParameter = splitButtonItem?.CommandParameter;
            barItem.Command = splitButtonItem?.Command;
            // Set unconditionally here. A later UpdateCommandCanExecute covering this split button
            // recomputes it in SetSplitButtonsState.
            barItem.IsEnabled = true;
        }

        /// <summary>
        /// Affects only RibbonGalleryBarItem instances. An unknown name or any other item type is
        /// ignored.
        /// </summary>
        public void UpdateGalleryEnabled(string galleryName, bool isEnabled)
        {
            if (string.IsNullOrEmpty(galleryName))
            {
                return;
            }

            var bItem = Items.FirstOrDefault(i => i.Name == galleryName);

            if (!(bItem is RibbonGalleryBarItem))
            {
                return;
            }

            bItem.IsEnabled = isEnabled;
        }

        /// <summary>
        /// CanExecute side of every generated command. For MethodName "Save" it looks for
        /// "SaveEnabled". When that method is missing or not public/protected, the item is always
        /// executable. A null (or non-bool) result hides the item and reports false. True or false
        /// shows the item and returns that value. The key gesture is reassigned on every query.
        /// </summary>
        private bool CanExecuteMethod(PsrRibbonItemAttribute attr)
        {
            var method = attr.ViewModel.GetType().GetMethod(attr.MethodName + "Enabled", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

            if (method == null || (!method.IsFamily && !method.IsPublic))
            {
                return true;
            }

            var methodParameters = method.GetParameters();
            var barItem = Items.FirstOrDefault(b => b.Name == attr.Name);
            // Parameters are passed the same way as in ExecuteMethod, except that a parameterless
            // method gets an empty array.
            bool? isEnabled = method.Invoke(attr.ViewModel, methodParameters.Length != 0 ? attr.Parameter : new object[] { }) as bool?;

            if (isEnabled == null)
            {
                if (barItem != null)
                {
                    barItem.IsVisible = false;
                    barItem.KeyGesture = GetKeyGesture(attr.KeyGesture);
                }

                return false;
            }

            if (barItem != null)
            {
                barItem.IsVisible = true;
                barItem.KeyGesture = GetKeyGesture(attr.KeyGesture);
            }

            return (bool)isEnabled;
        }

        /// <summary>
        /// Works in two passes. The first pass creates one item per attribute whose Name is not yet
        /// in Items, so existing items and later duplicates in the list are left untouched. The
        /// second pass restores, for each distinct split button name, the action the view model
        /// reports as last used.
        /// </summary>
        public void UpdateBarItems(List<PsrRibbonItemAttribute> attributes)
        {
            attributes.ForEach(attr =>
            {
                // Resources and texts are resolved before the duplicate check, so these lookups
                // also run for attributes that are then skipped.
                var glyphImage = !string.IsNullOrWhiteSpace(attr.Glyph) ? FindResource(attr.Glyph) as ImageSource : null;
                var displayText = LanguageHelper.GetStringResourceByName(attr.LanguageKey, typeof(RibbonResource));
                var keyGesture = GetKeyGesture(attr.KeyGesture);
                var nullText = string.IsNullOrWhiteSpace(attr.NullText) ? null : LanguageHelper.GetStringResourceByName(attr.NullText, typeof(RibbonResource));

                if (Items.FirstOrDefault(i => i.Name == attr.Name) != null)
                {
                    return;
                }

                BarItem item = null;

                switch (attr.ItemType)
                {
                    // Button is the only type whose execute delegate calls a view model method.
                    // UseCommandManager decides whether WPF's CommandManager requeries CanExecute
                    // automatically. Otherwise the state changes only through
                    // UpdateCommandCanExecute.
                    case RibbonItemType.Button:

                        item = new BarButtonItem
                        {
                            Name = attr.Name,
                            Content = displayText,
                            Glyph = glyphImage,
                            LargeGlyph = attr.UseLargeGlyph ? glyphImage : null,
                            Tag = attr.ViewModelTypeName,
                            IsVisible = true,
                            CommandParameter = attr,
                            Command = new DelegateCommand<PsrRibbonItemAttribute>(ExecuteMethod, CanExecuteMethod, attr.UseCommandManager),
                            KeyGesture = keyGesture,
                            ShowKeyGesture = keyGesture != null && attr.ShowKeyGesture
                        };

                        break;

                    // The command's execute is a no-op; the checked state travels through the
                    // two-way IsChecked binding set up below. The command serves only to drive
                    // enabled and visible state through CanExecuteMethod.
                    case RibbonItemType.CheckItem:

                        item = new BarCheckItem
                        {
                            Name = attr.Name,
                            Content = displayText,
                            Glyph = glyphImage,
                            LargeGlyph = attr.UseLargeGlyph ? glyphImage : null,
                            Tag = attr.ViewModelTypeName,
                            IsVisible = true,
                            CommandParameter = attr,
                            Command = new DelegateCommand<PsrRibbonItemAttribute>((a) =>
                            {
                                return;
                            }, CanExecuteMethod, attr.UseCommandManager)
                        };

                        break;

                    // Rendered as an edit item with a check editor, so its value binds through
                    // EditValue instead of IsChecked.
                    case RibbonItemType.CheckBox:

                        item = new BarEditItem()
                        {
                            EditSettings = new CheckEditSettings { Content = displayText, NullText = nullText },
                            Name = attr.Name,
                            Glyph = glyphImage,
                            LargeGlyph = attr.UseLargeGlyph ? glyphImage : null,
                            Tag = attr.ViewModelTypeName,
                            IsVisible = true,
                            CommandParameter = attr,
                            EditHorizontalAlignment = HorizontalAlignment.Left,
                            Command = new DelegateCommand<PsrRibbonItemAttribute>((a) =>
                            {
                                return;
                            }, CanExecuteMethod, attr.UseCommandManager)
                        };

                        break;

                    case RibbonItemType.TextEdit:

                        item = new BarEditItem()
                        {
                            EditSettings = new TextEditSettings { NullText = nullText },
                            EditWidth = attr.EditWidth,
                            Name = attr.Name,
                            Glyph = glyphImage,
                            LargeGlyph = attr.UseLargeGlyph ? glyphImage : null,
                            Tag = attr.ViewModelTypeName,
                            IsVisible = true,
                            CommandParameter = attr,
                            Command = new DelegateCommand<PsrRibbonItemAttribute>((a) =>
                            {
                                return;
                            }, CanExecuteMethod, attr.UseCommandManager)
                        };

                        break;

                    // Its EditValue binding is created with IntegerToColorConverter in
                    // SetupBarItemBinding.
                    case RibbonItemType.ColorPicker:

                        item = new BarEditItem()
                        {
                            EditSettings = new PopupColorEditSettings() { Style = FindResource("PopupColorEditSettingsStyle") as Style, NullText = nullText },
                            Name = attr.Name,
                            Glyph = glyphImage,
                            LargeGlyph = attr.UseLargeGlyph ? glyphImage : null,
                            Tag = attr.ViewModelTypeName,
                            IsVisible = true,
                            EditWidth = attr.EditWidth,
                            CommandParameter = attr,
                            Command = new DelegateCommand<PsrRibbonItemAttribute>((a) =>
                            {
                                return;
                            }, CanExecuteMethod, attr.UseCommandManager)
                        };

                        break;

                    // Gets no EditSettings here; UpdateBarItem can supply them later through
                    // CustomEditSettings.
                    case RibbonItemType.CustomEdit:

                        item = new BarEditItem()
                        {
                            Name = attr.Name,
                            Glyph = glyphImage,
                            LargeGlyph = attr.UseLargeGlyph ? glyphImage : null,
                            Tag = attr.ViewModelTypeName,
                            IsVisible = true,
                            EditWidth = attr.EditWidth,
                            CommandParameter = attr,
                            Command = new DelegateCommand<PsrRibbonItemAttribute>((a) =>
                            {
                                return;
                            }, CanExecuteMethod, attr.UseCommandManager)
                        };

                        break;
                }

                // Any ItemType without a case above leaves item null, and nothing is added for it.
                if (item != null)
                {
                    // The DataContext is set before binding so that the MethodName paths resolve
                    // against the view model.
                    item.DataContext = attr.ViewModel;
                    SetupBarItemBinding(item, attr);
                    SetupBarItemToolTip(item, attr);
                    Items.Add(item);
                }
            });

            // Attributes without a split button contribute a null name. Its Where matches those
            // attributes, but no method has a null name, so the pass stops at the check below.
            var splitButtonAttributes = attributes.Select(a => a.SplitButtonName).Distinct();

            splitButtonAttributes.ForEach(split =>
                {
                    // Hier werden die Attribute aufgrund des Namens eines SplitButtons herausgefiltert
                    var splitAttributes = attributes.Where(a => a.SplitButtonName == split).ToList();
                    if (splitAttributes.Count == 0) { return; }

                    // Finde die Methode, die zurückgibt, welche Aktivität zuletzt aufgerufen wurde
                    var splitType = splitAttributes[0].ViewModel.GetType().GetMethods().FirstOrDefault(s => s.Name == split);

                    if (splitType == null) { return; }
                    // A result that is not a string becomes null and ends the restore for this
                    // split button.
                    var savedAction = splitType.Invoke(splitAttributes[0].ViewModel, null) as string;

                    if (string.IsNullOrEmpty(savedAction)) { return; }

                    // If no attribute carries the saved name, item is null and UpdateSplitButton
                    // returns without change.
                    var item = splitAttributes.FirstOrDefault(a => a.Name == savedAction);
                    UpdateSplitButton(item);
                }
            );
        }

        /// <summary>
        /// Glyphs and text change only when the update supplies a non-empty value, but IsVisible
        /// and IsEnabled are always overwritten. When both LanguageResource and DisplayText are
        /// set, DisplayText wins because it is assigned last.
        /// </summary>
        public void UpdateBarItem(string barItemName, UpdateBarItem updateBarItem)
        {
            if (updateBarItem == null)
            {
                return;
            }

            var barItem = Items.FirstOrDefault(i => i.Name == barItemName);

            if (barItem == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(updateBarItem.Glyph))
            {
                barItem.Glyph = FindResource(updateBarItem.Glyph) as ImageSource;
            }

            if (!string.IsNullOrEmpty(updateBarItem.LargeGlyph))
            {
                barItem.LargeGlyph = FindResource(updateBarItem.LargeGlyph) as ImageSource;
            }

            if (!string.IsNullOrEmpty(updateBarItem.LanguageResource))
            {
                barItem.Content = LanguageHelper.GetStringResourceByName(updateBarItem.LanguageResource, typeof(RibbonResource));
            }

            if (!string.IsNullOrEmpty(updateBarItem.DisplayText))
            {
                barItem.Content = updateBarItem.DisplayText;
            }

            barItem.IsVisible = updateBarItem.IsVisible;
            barItem.IsEnabled = updateBarItem.IsEnabled;

            // Falls ein Edit Item angepasst werden soll (z.B. bei einem Edit Item kann ein anderes EditSetting gesetzt werden)
            if (updateBarItem.CustomEditSettings != null)
            {
                // The as-cast yields null for any object that is not a BaseEditSettings, and that
                // null is assigned to the edit item.
                var editSettings = updateBarItem.CustomEditSettings as BaseEditSettings;
                if (barItem is BarEditItem bei)
                {
                    bei.EditSettings = editSettings;
                }
            }
        }

        /// <summary>
        /// Removes every item whose Tag equals the given type name; i-- keeps the index on the
        /// element that moved into the removed slot. Passing null matches untagged items, which
        /// include the constructor's split buttons.
        /// </summary>
        public void ResetBarItems(string viewModelTypeName)
        {
            for (var i = 0; i < Items.Count; i++)
            {
                var item = Items[i];

                if (item.Tag as string != viewModelTypeName)
                {
                    continue;
                }

                Items.Remove(item);
                i--;
            }
        }

        /// <summary>
        /// With no names, every item is re-checked; null entries are skipped. Raising
        /// CanExecuteChanged makes each bar item query CanExecuteMethod again, which updates
        /// visibility as well as enabled state. Exceptions are traced rather than rethrown.
        /// </summary>
        public void UpdateCommandCanExecute(params string[] names)
        {
            try
            {
                if (names == null || names.Length == 0)
                {
                    // Wenn nichts übergeben wird, dann werden alle Items an der Oberfläche überprüft
                    names = Items.Select(i => i.Name).ToArray();
                }

                // Split buttons are re-evaluated only when they are among the requested names.
                var splits = new List<BarSplitButtonItem>();

                foreach (var name in names.Where(n => n != null))
                {
                    var barItem = Items.FirstOrDefault(i => i.Name == name);

                    if (barItem != null)
                    {
                        // Wenn es ein Split Button ist, dann muss der nach der Überprüfung auf aktiv gesetzt werden
                        if (barItem is BarSplitButtonItem bbi)
                        {
                            splits.Add(bbi);
                        }

                        // RaiseCanExecuteChanged() um ICommand zu triggern um bei executen CanExecute zu überprüfen
                        (barItem.Command as DelegateCommand<PsrRibbonItemAttribute>)?.RaiseCanExecuteChanged();
                    }
                }

                // Setzt die Split Buttons auf den richtigen State
                SetSplitButtonsState(splits);
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on UpdateCommandCanExecute", ex, PsrTraceCategories.WpfAndUi);
            }
        }

        /// <summary>
        /// The binding path is attr.MethodName, which for value items names a view model property.
        /// ColorPicker is checked first because it is also a BarEditItem, and Buttons get no
        /// binding.
        /// </summary>
        private void SetupBarItemBinding(BarItem barItem, PsrRibbonItemAttribute attr)
        {
            if (attr.ItemType == RibbonItemType.ColorPicker)
            {
                barItem.SetBinding(BarEditItem.EditValueProperty, new Binding(attr.MethodName) { Mode = BindingMode.TwoWay, Converter = new IntegerToColorConverter() });
            }
            else if (barItem is BarCheckItem)
            {
                barItem.SetBinding(BarCheckItem.IsCheckedProperty, new Binding(attr.MethodName) { Mode = BindingMode.TwoWay });
            }
            else if (barItem is BarEditItem)
            {
                barItem.SetBinding(BarEditItem.EditValueProperty, new Binding(attr.MethodName) { Mode = BindingMode.TwoWay });
            }
        }

        /// <summary>
        /// A static ToolTip text takes precedence. Otherwise a property "&lt;MethodName&gt;ToolTip"
        /// on the view model, for example "SaveToolTip", is bound one-way.
        /// </summary>
        private void SetupBarItemToolTip(BarItem barItem, PsrRibbonItemAttribute attr)
        {
            if (!string.IsNullOrEmpty(attr.ToolTip))
            {
                barItem.ToolTip = attr.ToolTip;
            }
            else if (attr.ViewModel.GetType().GetProperty(attr.MethodName + "ToolTip", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) != null)
            {
                // Wennn Tooltip per Methoden-Binding an die Methode angehängt wird, dann muss auch der DataContext gesetzt werden
                if (barItem.DataContext == null)
                {
                    barItem.DataContext = attr.ViewModel;
                }

                var binding = new Binding(attr.MethodName + "ToolTip")
                {
                    Mode = BindingMode.OneWay
                };

                barItem.SetBinding(FrameworkContentElement.ToolTipProperty, binding);
            }

            if (attr.ToolTipShowOnDisabled)
            {
                ToolTipService.SetShowOnDisabled(barItem, true);
            }
        }

        /// <summary>
        /// A split button ends up enabled when at least one button link in its popup points to an
        /// enabled bar item. An empty popup leaves it disabled, and links that are not button links
        /// are ignored.
        /// </summary>
        private void SetSplitButtonsState(List<BarSplitButtonItem> splitButtons)
        {
            foreach (var splitButton in splitButtons)
            {
                if (!(splitButton.PopupControl is PopupMenu popup))
                {
                    continue;
                }

                var hasEnabledButton = false;

                foreach (var item in popup.ItemLinks)
                {
                    if (!(item is BarButtonItemLink barItemLink))
                    {
                        continue;
                    }

                    var bItem = Items.FirstOrDefault(i => i.Name == barItemLink.BarItemName);

                    if (bItem == null)
                    {
                        splitButton.IsEnabled = true;
                        continue;
                    }

                    if (bItem.IsEnabled)
                    {
                        hasEnabledButton = true;
                    }
                }

                splitButton.IsEnabled = hasEnabledButton;
            }
        }

        /// <summary>
        /// Focuses the editor of the first link of the "SearchItem" edit item when its control can
        /// take focus. The dispatcher call repeats the focus request after work already queued on
        /// the UI thread has run.
        /// </summary>
        public void FocusSearch()
        {
            var searchItemLink = Items?.FirstOrDefault(i => i.Name == "SearchItem") is BarEditItem bei ? bei.Links?.FirstOrDefault() as BarEditItemLink : null;
            if (searchItemLink?.LinkControl?.Focusable == true)
            {
                searchItemLink.LinkControl.Focus();
                Dispatcher.BeginInvoke(new Action(() => searchItemLink.LinkControl.Focus()));
            }
        }
    }
}
