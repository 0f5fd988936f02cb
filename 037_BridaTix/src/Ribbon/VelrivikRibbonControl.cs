using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Xpf.Ribbon;
using AlleLio.Language;
using BridaTix.Controls;
using BridaTix.Helpers;

namespace BridaTix.Ribbon
{
    /// <summary>
    /// Ribbon that shows a contextual page for a view model: the page and groups come from its
    /// PsrRibbonPage attribute, the items from the PsrRibbonItem attributes of its members, built by
    /// the bar manager.
    /// </summary>
    public class VelrivikRibbonControl : JalrotorRibbonControl
    {
        private readonly Dictionary<object, RibbonPage> _contextualPages = new Dictionary<object, RibbonPage>();

        public PsrBarManager BarManager { get; set; }

        public void ShowContextualPage(object viewModel)
        {
            if (viewModel == null || BarManager == null || _contextualPages.ContainsKey(viewModel))
                return;

            var pageAttribute = viewModel.GetType().GetCustomAttribute<PsrRibbonPageAttribute>(true);
            if (pageAttribute == null)
                return;

            var attributes = GetItemAttributes(viewModel);
            if (!string.IsNullOrEmpty(pageAttribute.ViewModelPropertyName))
            {
                var innerViewModel = viewModel.GetType().GetProperty(pageAttribute.ViewModelPropertyName)?.GetValue(viewModel);
                if (innerViewModel != null)
                    attributes.AddRange(GetItemAttributes(innerViewModel));
            }

            BarManager.UpdateBarItems(attributes);

            var page = new RibbonPage { Caption = LanguageHelper.GetStringResourceByName(pageAttribute.PageName, typeof(RibbonResource)) };
            foreach (var groupName in pageAttribute.Groups)
            {
                var group = new RibbonPageGroup { Caption = LanguageHelper.GetStringResourceByName(groupName, typeof(RibbonResource)) };
                foreach (var attribute in attributes.Where(a => a.Group == groupName).OrderBy(a => a.Order))
                {
                    var barItem = BarManager.Items.FirstOrDefault(i => i.Name == attribute.Name);
                    if (barItem != null && !group.Items.Contains(barItem))
                        group.Items.Add(barItem);
                }

                page.Groups.Add(group);
            }

            if (Categories.Count == 0)
                Categories.Add(new RibbonDefaultPageCategory());

            var pages = Categories[0].Pages;
            pages.Insert(System.Math.Min(System.Math.Max(pageAttribute.Order, 0), pages.Count), page);
            _contextualPages[viewModel] = page;

            BarManager.UpdateCommandCanExecute();
        }

        public void HideContextualPage(object viewModel)
        {
            if (viewModel == null || !_contextualPages.TryGetValue(viewModel, out var page))
                return;

            _contextualPages.Remove(viewModel);
            foreach (var category in Categories)
                category.Pages.Remove(page);

            BarManager?.ResetBarItems(viewModel.GetType().FullName);
        }

        public void UpdateGalleryEnabled(string galleryName, bool isEnabled)
        {
            BarManager?.UpdateGalleryEnabled(galleryName, isEnabled);
        }

        private static List<PsrRibbonItemAttribute> GetItemAttributes(object viewModel)
        {
            var attributes = new List<PsrRibbonItemAttribute>();
            foreach (var member in viewModel.GetType().GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                foreach (var attribute in member.GetCustomAttributes<PsrRibbonItemAttribute>(true))
                {
                    attribute.ViewModel = viewModel;
                    attribute.MethodName = member.Name;
                    attribute.ViewModelTypeName = viewModel.GetType().FullName;
                    attributes.Add(attribute);
                }
            }

            return attributes;
        }
    }
}
