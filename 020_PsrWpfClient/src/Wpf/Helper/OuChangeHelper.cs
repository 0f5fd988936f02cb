/*
 * Works out the data rights a new item receives from an organisation unit. They come either from a
 * right template, picked by options, a confirmation box or a selection dialog, or from the unit's
 * legitimate data rights as a fallback. GetNewDataRights reads the inheritance option and checks
 * that the unit has template groups. It then picks a template, turns that template's bindings into
 * JalrotorDataRight objects and reports the chosen template back through a ref parameter.
 * CheckIfCanChangeRightsWhileMoving repeats the same option and template checks but shows no
 * dialog and returns only a yes or no.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JalrotorExceptionLib;
using WelroDex;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.Wpf.Helper {
    public static class OuChangeHelper {
        private static ObservableCollection<DataRightTemplateBinding> GetRightTemplates(Guid organisationUnitId,
            AlleRo.JalrotorEntityObjectType objectType, Guid targetId, Guid templateId) {
            // Loads the template's data rights for the target within the unit's hierarchy and
            // wraps each in a binding. The descending sort on the legitimate's runtime type name
            // groups entries by kind and puts entries without a legitimate (a null key) last;
            // entries are then ordered by name inside each group.
            return new ObservableCollection<DataRightTemplateBinding>(TemplateHelper.GetHierarchyDataRightTemplate(App.Client.SessionId, organisationUnitId, objectType,
                    targetId, templateId)
                .Select(t => new DataRightTemplateBinding(t))
                .OrderByDescending(drt => drt.Legitimate?.GetType().ToString())
                .ThenBy(drt => drt.DataName).ToList());
        }

        public static List<JalrotorDataRight> GetNewDataRights(JalrotorOrganisationUnit organisationUnit,
            AlleRo.JalrotorEntityObjectType objectType, Guid targetId)
        {
            // Starts with no preselected template, so options and dialogs decide; the template id
            // the inner call chooses is discarded.
            Guid? selectedTemplateId = null;
            return GetNewDataRights(organisationUnit, objectType, targetId, ref selectedTemplateId);
        }

        /// <summary>
        /// determines DataRights assigned to folder, file, data based on the existence of templates
        /// </summary>
        public static List<JalrotorDataRight> GetNewDataRights(JalrotorOrganisationUnit organisationUnit,
            AlleRo.JalrotorEntityObjectType objectType, Guid targetId, ref Guid? selectedTemplateId)
        {
            if (organisationUnit == null) {
                throw new ArgumentNullException(nameof(organisationUnit));
            }

            // If the option is missing, isNotInheritanceModeStandard is true and
            // isInheritanceModeUser is false, so groups still fall back to legitimate rights and
            // users do not.
            var organisationUnitInheritance = OptionWpfHelper.GetOption("OrganisationUnitInheritance", CurrentSession.User) as MtoOptionList;
            bool isNotInheritanceModeStandard = organisationUnitInheritance?.ValueSelectedItem != OptionListDefaults.OrganisationUnitInheritanceMode.OrganisationUnitInheritanceModeNone.ToString();
            bool isInheritanceModeUser = organisationUnitInheritance?.ValueSelectedItem == OptionListDefaults.OrganisationUnitInheritanceMode.OrganisationUnitInheritanceModeGroup.ToString();
            // With no template group there is nothing to choose from. The result is the unit's
            // legitimate data rights when the inheritance condition holds, otherwise null rather
            // than an empty list.
            if (organisationUnit.GetTemplateGroupCount(App.Client.SessionId) < 1)
            {
                if (organisationUnit is JalrotorOrganisationUnitGroup && isNotInheritanceModeStandard || organisationUnit is JalrotorOrganisationUnitUser && isInheritanceModeUser) {
                    return RightHelper.GetLegitimateDataRights(App.Client.SessionId, organisationUnit.Id).ToList();
                }

                return null;
            }

            ObservableCollection<DataRightTemplateBinding> drTemplateBindings = null;
            var cancel = false;
            bool showPresetsInData = OptionWpfHelper.GetBoolOption("UserRightOptionCanShowPresetsInData", true, true);
            bool selectPresetTemplate = OptionWpfHelper.GetBoolOption("UserRightOptionSelectPresetTemplate", true, true);

            var defaultTemplateId = TemplateHelper.LoadDefault(App.Client.SessionId, organisationUnit.Id, true);
            // With a default template and presets hidden, the default is loaded without asking.
            // Unless a template id was passed in, none of the branches below match this case, so
            // this result is kept.
            if (defaultTemplateId != Guid.Empty && !showPresetsInData)
            {
                drTemplateBindings = GetRightTemplates(organisationUnit.Id, objectType, targetId, defaultTemplateId);
            }

            // A template id passed by the caller takes precedence over the default and skips every
            // dialog.
            if (selectedTemplateId.HasValue) {
                drTemplateBindings = GetRightTemplates(organisationUnit.Id, objectType, targetId, selectedTemplateId.GetValueOrDefault());
            }
            else if (defaultTemplateId != Guid.Empty & showPresetsInData && !selectPresetTemplate) {
                // The default template is announced in an OK/Cancel box, and Cancel sets the flag
                // that becomes a CancelOperation exception below. A blank template name skips the
                // box and uses the default directly.
                var defaultTemplateName = TemplateHelper.GetTemplateGroupById(App.Client.SessionId, defaultTemplateId)?.Name;
                if (!string.IsNullOrWhiteSpace(defaultTemplateName)) {
                    JalrotorMessageBoxHelper.ShowDialog(
                        string.Format(ChangeRightsResource.DefaultTemplateWillBeUsed, defaultTemplateName, organisationUnit.DataName()),
                        JalrotorMessageBoxViewResource.Information, MessageBoxButton.OKCancel, MessageBoxImage.Information, OptionWpfHelper.ApplicationUiScale,
                        null,
                        () => {
                            cancel = true;
                        });
                }

                if (!cancel) {
                    drTemplateBindings = GetRightTemplates(organisationUnit.Id, objectType, targetId, defaultTemplateId);
                }
            }
            else if (defaultTemplateId == Guid.Empty && !showPresetsInData)
            {
                // With no default and presets hidden, legitimate rights are used when the
                // condition holds; otherwise the bindings stay null and the empty check below
                // returns null.
                if (organisationUnit is JalrotorOrganisationUnitGroup && isNotInheritanceModeStandard || organisationUnit is JalrotorOrganisationUnitUser && isInheritanceModeUser) {
                    return RightHelper.GetLegitimateDataRights(App.Client.SessionId, organisationUnit.Id).ToList();
                }
            }
            else if (defaultTemplateId == Guid.Empty || defaultTemplateId != Guid.Empty & showPresetsInData & selectPresetTemplate) {
                // Reached when there is no default and presets are shown, or when there is a
                // default, presets are shown and preset selection is on. ConfirmAction keeps the
                // selected template's bindings, and CancelAction sets the cancel flag and closes
                // the view.
                var vm = new TemplateGroupSelectionViewModel(organisationUnit.Id, objectType, targetId);
                vm.ConfirmAction += () => {
                    drTemplateBindings = vm.CurrentDataRightTemplates;
                };
                vm.CancelAction += () => { cancel = true;
                                           vm.CloseAction?.Invoke(); };
                JalrotorMessageBoxHelper.ShowDialog("", ChangeRightsResource.SelectRightSource, vm);
                vm.Dispose();
            }

            if (cancel) {
                // Cancelling either dialog aborts with an exception instead of returning null, so
                // callers can tell a user abort apart from having no rights.
                throw new JalrotorException("", JalrotorExceptionCode.CancelOperation);
            }

            // A chosen template with no entries is handled as if no template existed.
            if (drTemplateBindings == null || !drTemplateBindings.Any()) {
                if (organisationUnit is JalrotorOrganisationUnitGroup && isNotInheritanceModeStandard || organisationUnit is JalrotorOrganisationUnitUser && isInheritanceModeUser) {
                    return RightHelper.GetLegitimateDataRights(App.Client.SessionId, organisationUnit.Id).ToList();
                }

                return null;
            }

            // Writes back the template group of the first binding, so a later call passing the
            // same variable reuses this template without asking again.
            selectedTemplateId = drTemplateBindings.Select(b => b.TemplateGroupId).FirstOrDefault();
            var tempRights = new List<JalrotorDataRight>();
            foreach (var binding in drTemplateBindings) {
                // Each binding becomes one data right carrying its legitimate, owner flag and
                // rights. The public key is null when the binding has no legitimate.
                tempRights.Add(new JalrotorDataRight {
                    LegitimateId = binding.DataRightTemplate.LegitimateId,
                    OwnerRight = binding.OwnerRight,
                    Rights = binding.DataRightTemplate.Rights,
                    Legitimate = binding.Legitimate,
                    LegitimatePublicKey = binding.Legitimate?.PublicKey
                });
            }

            return tempRights;
        }

        /// <summary>
        /// Applies the same option and template checks as GetNewDataRights without showing
        /// anything. It returns false only where that method would return null before any template
        /// is chosen.
        /// </summary>
        public static bool CheckIfCanChangeRightsWhileMoving(JalrotorOrganisationUnit organisationUnit)
        {
            var organisationUnitInheritance = OptionWpfHelper.GetOption("OrganisationUnitInheritance", CurrentSession.User) as MtoOptionList;
            bool isNotInheritanceModeStandard = organisationUnitInheritance?.ValueSelectedItem != OptionListDefaults.OrganisationUnitInheritanceMode.OrganisationUnitInheritanceModeNone.ToString();
            bool isInheritanceModeUser = organisationUnitInheritance?.ValueSelectedItem == OptionListDefaults.OrganisationUnitInheritanceMode.OrganisationUnitInheritanceModeGroup.ToString();

            if (organisationUnit.GetTemplateGroupCount(App.Client.SessionId) < 1)
            {
                if (organisationUnit is JalrotorOrganisationUnitGroup && isNotInheritanceModeStandard || organisationUnit is JalrotorOrganisationUnitUser && isInheritanceModeUser) {
                    return true;
                }

                return false;
            }

            bool showPresetsInData = OptionWpfHelper.GetBoolOption("UserRightOptionCanShowPresetsInData", true, true);
            var defaultTemplateId = TemplateHelper.LoadDefault(App.Client.SessionId, organisationUnit.Id, true);

            // Any default template is enough here, however GetNewDataRights would then apply it.
            if (defaultTemplateId != Guid.Empty)
            {
                return true;
            }

            if (!showPresetsInData)
            {
                if (organisationUnit is JalrotorOrganisationUnitGroup && isNotInheritanceModeStandard || organisationUnit is JalrotorOrganisationUnitUser && isInheritanceModeUser) {
                    return true;
                }

                return false;
            }

            // Presets are shown and there is no default, so the selection dialog would offer a
            // template.
            return true;
        }
    }
}
