/*
 * Edits an application's startup argument string as a list of bindings. The constructor parses the
 * string into Arguments and fills AvailableArguments with two common entries plus one entry per
 * container item type. Each binding receives UpdatePreview as its callback, so changing a
 * binding's value rebuilds StartupArguments from Arguments. Parsing and rendering use three token
 * forms: plain tokens, "{field:X}" for field names, and "{Name}" placeholders for container item
 * types.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Base;
using AlleRo;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class ApplicationEditStartupArgumentsModel : PsrEditModelBase
    {
        private StartupArgumentBinding _selectedAvailableArgument;
        private string _startupArguments;

        public ApplicationEditStartupArgumentsModel(string startupArguments)
        {
            StartupArguments = startupArguments;

            var containerParameters = StringToStartupArgumentBindings(StartupArguments);
            Arguments = new ObservableCollection<StartupArgumentBinding>(containerParameters);

            AvailableArguments = new ObservableCollection<StartupArgumentBinding>();
            SelectedArguments = new AddRangeObservableCollection<StartupArgumentBinding>();

            SetAvailableConfiguration();
        }
        private void SetAvailableConfiguration()
        {
            // The two common entries start with an empty argument; their values are filled in
            // later through the binding.
            AvailableArguments.Add(new StartupArgumentBinding(ApplicationEditStartupArgumentsViewResource.Argument, "", ApplicationEditStartupArgumentsViewResource.Common, UpdatePreview));
            AvailableArguments.Add(new StartupArgumentBinding(ApplicationEditStartupArgumentsViewResource.Fieldname, "", ApplicationEditStartupArgumentsViewResource.Common, UpdatePreview));

            // Each enum value gets its display text from a resource looked up by the enum name.
            // Its argument is the braced placeholder.
            foreach (JalrotorContainerItemType containerItemType in Enum.GetValues(typeof(JalrotorContainerItemType)))
            {
                AvailableArguments.Add(new StartupArgumentBinding(LanguageHelper.GetStringResourceByName(containerItemType.ToString(), typeof(ContainerItemEditViewResource)), GetReadableItemTypePlaceholder(containerItemType), ApplicationEditStartupArgumentsViewResource.ContainerItemType, UpdatePreview));
            }
        }

        private string GetReadableItemTypePlaceholder(JalrotorContainerItemType itemType)
        {
            // An enum value named ContainerItem<Name> becomes the placeholder "{<Name>}".
            return $"{{{itemType.ToString().Replace("ContainerItem", "")}}}";
        }

        private JalrotorContainerItemType? GetItemTypeFromPlaceholder(string placeholder)
        {
            try
            {
                // All braces are stripped and "ContainerItem" is prefixed. Enum.Parse throws for
                // unknown names, which maps to null; a "{field:X}" token, for example, yields
                // null.
                var enumTypeAsString = $"ContainerItem{placeholder.Replace("{", "").Replace("}", "")}";
                return (JalrotorContainerItemType)Enum.Parse(typeof(JalrotorContainerItemType), enumTypeAsString);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Joins the bindings with single spaces, and skips the separator when the text already
        /// ends in a space. Field name bindings are wrapped as "{field:X}", and every other binding
        /// uses ToString, which is its raw argument. For example, an Argument "-a" followed by a
        /// Fieldname "User" gives "-a {field:User}".
        /// </summary>
        public string StartupArgumentBindingsToString(List<StartupArgumentBinding> arguments)
        {
            var preview = "";

            for (var i = 0; i < arguments.Count; i++)
            {
                var argument = arguments[i];

                if (i > 0 && preview.EndsWith(" ") == false)
                {
                    preview += " ";
                }

                // A field name binding is recognised only by comparing its display text with the
                // localized resource string.
                if (argument.DisplayText == ApplicationEditStartupArgumentsViewResource.Fieldname)
                {
                    preview += $"{{field:{argument.StartupArgument}}}";
                }
                else
                {
                    preview += $"{argument}";
                }
            }
            return preview;
        }

        public List<StartupArgumentBinding> StringToStartupArgumentBindings(string startupArguments)
        {
            var containerParameters = new List<StartupArgumentBinding>();

            if (string.IsNullOrWhiteSpace(startupArguments))
            {
                return containerParameters;
            }

            // The string is split on single spaces, so consecutive spaces produce empty tokens.
            // Each empty token becomes an empty Argument binding.
            var split = startupArguments.Split(' ');

            if (split.Length == 0)
            {
                return containerParameters;
            }

            foreach (var argument in split)
            {
                // Any braced token that is not a known item type becomes a field name binding; a
                // "{field:X}" token stores X, any other such token keeps the braces.
                if (argument.StartsWith("{") && argument.EndsWith("}"))
                {
                    var containerItemType = GetItemTypeFromPlaceholder(argument);

                    if (containerItemType == null)
                    {
                        // For "{field:User}" (length 12), Substring(7, 4) gives "User". Other
                        // unknown braced tokens keep their braces.
                        var parameter = new StartupArgumentBinding(ApplicationEditStartupArgumentsViewResource.Fieldname, argument.StartsWith("{field:") ? argument.Substring(7, argument.Length - 8) : argument, ApplicationEditStartupArgumentsViewResource.Common, UpdatePreview);
                        containerParameters.Add(parameter);
                    }
                    else
                    {
                        // Known item types keep the braced placeholder as their argument, so
                        // rendering writes it back unchanged.
                        var parameter = new StartupArgumentBinding(LanguageHelper.GetStringResourceByName(containerItemType.ToString(), typeof(ContainerItemEditViewResource)), argument, ApplicationEditStartupArgumentsViewResource.ContainerItemType, UpdatePreview);
                        containerParameters.Add(parameter);
                    }
                }
                else
                {
                    containerParameters.Add(new StartupArgumentBinding(ApplicationEditStartupArgumentsViewResource.Argument, argument, ApplicationEditStartupArgumentsViewResource.Common, UpdatePreview));
                }
            }
            return containerParameters;
        }

        public void UpdatePreview()
        {
            // An empty argument list renders as an empty string.
            if (Arguments == null || Arguments.Count == 0)
            {
                StartupArguments = String.Empty;
                return;
            }

            StartupArguments = StartupArgumentBindingsToString(Arguments.ToList());
        }

        public ObservableCollection<StartupArgumentBinding> AvailableArguments { get; }

        /// <summary>
        /// Holds the bindings in order; this is the list that UpdatePreview renders.
        /// </summary>
        public ObservableCollection<StartupArgumentBinding> Arguments { get; }

        public StartupArgumentBinding SelectedAvailableArgument
        {
            get => _selectedAvailableArgument;
            set => SetProperty(ref _selectedAvailableArgument, value);
        }

        public AddRangeObservableCollection<StartupArgumentBinding> SelectedArguments { get; }

        public string StartupArguments
        {
            get => _startupArguments;
            set => SetProperty(ref _startupArguments, value);
        }
    }
}
