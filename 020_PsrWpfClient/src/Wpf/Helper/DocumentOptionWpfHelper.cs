/*
 * Maps each module type to its saved list of tab descriptions held by OptionWpfHelper, and turns
 * those descriptions back into view models. SaveDocument collects the DocumentOption of each open
 * tab and writes the list into the module's property, and LoadDocuments reads the same property
 * back. GetViewModelFromOption then rebuilds a tab's view model by reflection from the type name,
 * constructor signature and stored arguments in an option, swapping in live objects that stored
 * data cannot hold. ClearDocuments deletes stored lists by option key for the signed-in user, and
 * GetLayoutOption derives a per-module layout key name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using System.Reflection;
using PsrWpfClient.ViewModel.Documents;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.ViewModel.Passwords;
using PsrWpfClient.ViewModel.Role;
using PsrWpfClient.ViewModel.Formulars;
using PsrWpfClient.ViewModel.Notifications;
using PsrWpfClient.ViewModel.Logbook;
using PsrWpfClient.ViewModel.Applications;
using PsrWpfClient.ViewModel.PasswordReset;
using BridaTix.Helpers;
using PrisaRio;


namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Holds no state; every member is static and works through OptionWpfHelper's stored options.
    /// </summary>
    public class DocumentOptionWpfHelper
    {
        /// <summary>
        /// Returns the list held in the module's OptionWpfHelper property, the same one
        /// SaveDocument assigns; a module type without a case throws a NullReferenceException that
        /// names the type.
        /// </summary>
        public static List<DocumentOption> LoadDocuments(ModuleType moduleType)
        {
            switch (moduleType)
            {
                case ModuleType.Passwords:
                    return OptionWpfHelper.PasswordModuleLastDocuments;
                case ModuleType.Documents:
                    return OptionWpfHelper.DocumentModuleLastDocuments;
                case ModuleType.OrganisationUnits:
                    return OptionWpfHelper.OrganisationUnitModuleLastDocuments;
                case ModuleType.Roles:
                    return OptionWpfHelper.RoleModuleLastDocuments;
                case ModuleType.Formulars:
                    return OptionWpfHelper.FormularModuleLastDocuments;
                case ModuleType.Notifications:
                    return OptionWpfHelper.NotificationModuleLastDocuments;
                case ModuleType.Logbook:
                    return OptionWpfHelper.LogbookModuleLastDocuments;
                case ModuleType.Applications:
                    return OptionWpfHelper.ApplicationModuleLastDocuments;
                case ModuleType.PasswordReset:
                    return OptionWpfHelper.PasswordResetModuleLastDocuments;
                case ModuleType.DiscoveryService:
                    return OptionWpfHelper.DiscoveryServiceModuleLastDocuments;
                default:
                    throw new NullReferenceException("LoadDocuments=> Unknown-ModuleType: " + moduleType);
            }
            
        }

        /// <summary>
        /// Deletes each stored list by its option key string for the user of the current session,
        /// rather than through the typed properties that LoadDocuments and SaveDocument use.
        /// </summary>
        public static void ClearDocuments()
        {
            OptionWpfHelper.DeleteOption("PasswordModuleLastDocuments", PsrClientLayer.CurrentSession.User.Id);
            OptionWpfHelper.DeleteOption("OrganisationUnitModuleLastDocuments", PsrClientLayer.CurrentSession.User.Id);
            OptionWpfHelper.DeleteOption("RoleModuleLastDocuments", PsrClientLayer.CurrentSession.User.Id);
            OptionWpfHelper.DeleteOption("FormularModuleLastDocuments", PsrClientLayer.CurrentSession.User.Id);
            OptionWpfHelper.DeleteOption("DocumentModuleLastDocuments", PsrClientLayer.CurrentSession.User.Id);
            OptionWpfHelper.DeleteOption("LogbookModuleLastDocuments", PsrClientLayer.CurrentSession.User.Id);
            OptionWpfHelper.DeleteOption("NotificationModuleLastDocuments", PsrClientLayer.CurrentSession.User.Id);
        }
      
        /// <summary>
        /// Rebuilds the view model for a restored tab. It resolves option.ViewModel as a type name,
        /// finds the constructor whose parameter types equal option.ConstructorTypes, fixes up the
        /// stored arguments and invokes it. Returns null when the type or constructor is not found,
        /// when the result is not a PsrViewModelBase, or when any step throws; in the last case the
        /// exception goes to the debug log.
        /// </summary>
        public static PsrViewModelBase GetViewModelFromOption(DocumentOption option, BaseModuleViewModel vm)
        {
            try
            {
                // Type.GetType returns null for a name it cannot resolve, and the null-conditional
                // operator carries that null through to the check below.
                ConstructorInfo constructor = Type.GetType(option.ViewModel)
                            ?.GetConstructor(option.ConstructorTypes.ToArray());
                if (constructor == null)
                {
                    return null;
                }
                // Walks the stored arguments by index and reads the expected type at the same
                // index, so ConstructorTypes must have at least as many entries as
                // ConstructorParameters.
                for (int i = 0; i < option.ConstructorParameters.Count; i++)
                {
                    Type paramType = option.ConstructorTypes[i];
                    object param = option.ConstructorParameters[i];
                    // A Guid argument stored as text is parsed back into a Guid and written into
                    // the option's own list; a malformed string makes the Guid constructor throw,
                    // which ends in the catch below.
                    if (paramType == typeof(Guid) && param is string)
                    {
                        option.ConstructorParameters[i] = new Guid(param as string);
                    }

                    // Any argument typed as one of these module view models is replaced with the
                    // caller's vm, whatever was stored, so the rebuilt view model is tied to the
                    // live module.
                    if (paramType == typeof(PasswordsModuleViewModel)
                        || paramType == typeof(DocumentsModuleViewModel)
                        || paramType == typeof(OrganisationUnitsModuleViewModel)
                        || paramType == typeof(RolesModuleViewModel)
                        || paramType == typeof(FormularsModuleViewModel)
                        || paramType == typeof(NotificationsModuleViewModel)
                        || paramType == typeof(LogbookModuleViewModel)
                        || paramType == typeof(ApplicationsModuleViewModel)
                        || paramType == typeof(PasswordResetModuleViewModel)
                    )
                    {
                        option.ConstructorParameters[i] = vm;
                    }

                    // A MainWindowViewModel parameter receives vm.MainWindowActions instead of the
                    // stored value.
                    if (paramType == typeof(MainWindowViewModel))
                    {
                        option.ConstructorParameters[i] = vm.MainWindowActions;
                    }


                }

                // The argument list was rewritten in place, so after this call the option itself
                // holds the converted Guids and the live references.
                return constructor.Invoke(option.ConstructorParameters.ToArray()) as PsrViewModelBase;
            }
            catch (Exception ex)
            {
                DebugHelper.AddDebugEntry(ex);
            }
            return null;
        }

        /// <summary>
        /// Appends a fixed suffix to the enum name, e.g. ModuleType.Roles gives "RolesPanelLayout".
        /// </summary>
        public static string GetLayoutOption(ModuleType moduleName)
        {
            return moduleName + "PanelLayout";
        }

        /// <summary>
        /// Stores the options of the given tabs as the module's saved list, replacing whatever list
        /// was stored before.
        /// </summary>
        public static void SaveDocument(
                ModuleType moduleType,
                IList<PsrTab> documents)
        {
          
            // Read with false as the fallback. When it is false no tab is collected, yet the empty
            // list is still written below, so the module's saved tabs are cleared.
            bool restoreLastTabs = OptionWpfHelper.GetBoolOption(
                "RestoreLastTabs", false);
            List<DocumentOption> validDocuments =
                new List<DocumentOption>();
            foreach (PsrTab va in documents)
            {
                if (restoreLastTabs)
                {
                    // Tabs with no Content, or whose Content has no Option, are skipped. The
                    // option is the tab content's own object, so the name, headers, active flag
                    // and IsPanel=false written next also change it on the live tab.
                    var option = va.Content?.Option;
                    if (option != null)
                    {
                        option.Name = va.Name;
                        option.DisplayHeader = va.DisplayName;
                        option.DisplayName = va.DisplayName;
                        option.IsPanel = false;
                        option.IsActive = va.IsActive;
                        validDocuments.Add(option);
                    }
                }
            }

            // An unknown module type throws inside this try and is only logged, so nothing is
            // stored and the caller sees no exception.
            try
            {
                switch (moduleType)
                {
                    case ModuleType.Passwords:
                        OptionWpfHelper.PasswordModuleLastDocuments = validDocuments;
                        break;
                    case ModuleType.Documents:
                        OptionWpfHelper.DocumentModuleLastDocuments = validDocuments;
                        break;
                    case ModuleType.OrganisationUnits:
                        OptionWpfHelper.OrganisationUnitModuleLastDocuments = validDocuments;
                        break;
                    case ModuleType.Roles:
                        OptionWpfHelper.RoleModuleLastDocuments = validDocuments;
                        break;
                    case ModuleType.Formulars:
                        OptionWpfHelper.FormularModuleLastDocuments = validDocuments;
                        break;
                    case ModuleType.Notifications:
                        OptionWpfHelper.NotificationModuleLastDocuments = validDocuments;
                        break;
                    case ModuleType.Logbook:
                        OptionWpfHelper.LogbookModuleLastDocuments = validDocuments;
                        break;
                    case ModuleType.Applications:
                        OptionWpfHelper.ApplicationModuleLastDocuments = validDocuments;
                        break;
                    case ModuleType.PasswordReset:
                        OptionWpfHelper.PasswordResetModuleLastDocuments = validDocuments;
                        break;
                    case ModuleType.DiscoveryService:
                        OptionWpfHelper.DiscoveryServiceModuleLastDocuments = validDocuments;
                        break;
                    default:
                        throw new NullReferenceException(
                            "DocumentOptionWpfHelper.SaveDocument=> Unknown-ModuleType: " + moduleType);
                    
                }
            }
            catch (Exception exception)
            {
                // The log entry names the module whose tab list could not be stored.
                DebugHelper.AddDebugEntry(exception, PsrTraceCategories.Data, "Loading tabs for module " + moduleType.ToString());
            }
        }

    }
}
