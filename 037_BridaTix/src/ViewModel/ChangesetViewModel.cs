/*
 * Turns a changeset XML document into the data behind a release-notes window: a window title, a
 * version header with an optional availability date, client and server download links, and four
 * lists of change entries grouped by category. All the work happens once, in the constructor,
 * which reads the `psr` element, picks one language's text per changeset, then splits the entries
 * by category. Each list has a matching flag that is true only when the list is non-empty, so a
 * view can hide empty sections. `CustomHeaderViewModel` carries the header text and icon.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using DevExpress.Mvvm;
using AlleLio.Language;
using BridaTix.BindingObjects;
using BridaTix.Helpers;

namespace BridaTix.ViewModel
{
    public class ChangesetViewModel : ViewModelBase
    {
        /// <summary>
        /// Category text is compared with `==`, so matching is exact and case-sensitive. A
        /// changeset whose category matches none of these four is parsed but ends up in no list.
        /// </summary>
        private const string CategoryNew = "Neu";
        private const string CategoryImprovements = "Verbesserung";
        private const string CategoryChanges = "Änderung";
        private const string CategoryFixed = "Behoben";

        private List<ChangesetBindings> _changesetsFixed;
        private List<ChangesetBindings> _changesetsNew;
        private List<ChangesetBindings> _changesetsImprovements;
        private List<ChangesetBindings> _changesetChanges;

        private CustomHeaderViewModel _versionHeader;

        private bool _changesetFixedVisible;
        private bool _changesetNewVisible;
        private bool _changesetImprovementsVisible;
        private bool _changesetChangesVisible;
        private string _downloadLinkClient;
        private string _downloadLinkServer;

        /// <summary>
        /// `language` selects which child element supplies the entry text. `isWpfClient` is only
        /// stored and exposed.
        /// </summary>
        public ChangesetViewModel(string xml, int? language, bool isWpfClient = false)
        {
            // Set before any parsing, so it holds even when the constructor returns early.
            IsWpfClient = isWpfClient;
            var changesetViewBindings = new List<ChangesetBindings>();
            // Malformed XML makes `XDocument.Parse` throw, and nothing here catches it, so the
            // exception reaches the caller.
            var doc = XDocument.Parse(xml);
            // The `psr` element is accepted either as the root or one level below a `Changesets`
            // root.
            var psrNode = doc.Element("psr");
            if (psrNode == null)
            {
                psrNode = doc.Element("Changesets")
                    ?.Element("psr");
            }

            var clientVersionNode = psrNode?.Element("ClientVersion");
            // Without a `ClientVersion` element the constructor stops here. The lists and
            // `VersionHeader` stay null, `WindowTitle` stays null, and every visibility flag stays
            // false.
            if (clientVersionNode == null)
            {
                return;
            }

            DownloadLinkClient = clientVersionNode.Attribute("link")?.Value;

            var serverVersionNode = psrNode.Element("ServerVersion");
            // Without a `ServerVersion` element the constructor stops after `DownloadLinkClient`
            // has already been set, so only that link is filled.
            if (serverVersionNode == null)
            {
                return;
            }

            DownloadLinkServer = serverVersionNode.Attribute("link")?.Value;

            // A missing `version` attribute gives null, which `string.Format` and the
            // concatenation below render as empty text.
            var version = clientVersionNode.Attribute("version")?.Value;

            WindowTitle = string.Format(ChangesetViewResource.WindowTitle, version);
            version = ChangesetViewResource.VersionHeader + " " + version;

            // `FindResource` throws when the key is not in the application's resources.
            var headerIcon =
                System.Windows.Application.Current.FindResource("ImageV8") as ImageSource;

            DateTime? availableSince = null;
            try
            {
                // The date must match the exact day.month.year hour:minute:second layout under the
                // German culture. Any other layout leaves `availableSince` null, and any exception
                // is logged instead of thrown.
                if (!string.IsNullOrWhiteSpace(clientVersionNode.Attribute("date")?.Value))
                {
                    if (DateTime.TryParseExact(clientVersionNode.Attribute("date")?.Value,
                        "dd.MM.yyyy HH:mm:ss",
                        new CultureInfo("de-DE"),
                        DateTimeStyles.None,
                        out var parsedDate))
                    {
                        availableSince = parsedDate;
                    }
                }
            }
            catch (Exception e)
            {
                DebugHelper.AddDebugEntry(e, $"Could not parse date from update xml");
            }

            // A null `availableSince` is formatted as empty text in `AdditionalHeaderText`.
            VersionHeader = new CustomHeaderViewModel(version, headerIcon)
            {
                AdditionalHeaderText = string.Format(ChangesetViewResource.AvailableSince, availableSince)
            };

            string languageKey;
            // Only the value 7 selects the `German` element; null or any other value selects
            // `English`. There is no fallback: if the chosen element is missing or blank, that
            // changeset is skipped even when the other language has text.
            if (language == 7)
            {
                languageKey = "German";
            }
            else
            {
                languageKey = "English";
            }

            // Each changeset needs non-blank text in the chosen language, a `Category` element and
            // a `ChangesetNumber` element, or it is dropped. For example, three changesets where
            // one lacks `ChangesetNumber` yield two bindings.
            foreach (var changeset in psrNode.Elements("Changeset"))
            {
                var changesetText = changeset.Element(languageKey)
                    ?.Value;

                if (string.IsNullOrWhiteSpace(changesetText))
                {
                    continue;
                }

                var binding = new ChangesetBindings();
                var changesetCategory = changeset.Element("Category")?.Value;
                if (changesetCategory == null)
                {
                    continue;
                }
                binding.Category = changesetCategory;
                var changesetNumber = changeset.Element("ChangesetNumber")?.Value;
                if (changesetNumber == null)
                {
                    continue;
                }

                binding.ChangesetNumber = changesetNumber;
                // The leading dash makes each entry display as a list item.
                binding.ChangesetInformations = "- " + changesetText;

                changesetViewBindings.Add(binding);
            }

            // `Where` keeps document order, so each category list shows its entries in the order
            // they appear in the XML.
            ChangesetsNew = changesetViewBindings.Where(a => a.Category == CategoryNew)
                .ToList();
            ChangesetsImprovements = changesetViewBindings.Where(a => a.Category == CategoryImprovements)
                .ToList();
            ChangesetChanges = changesetViewBindings.Where(a => a.Category == CategoryChanges)
                .ToList();
            ChangesetsFixed = changesetViewBindings.Where(a => a.Category == CategoryFixed)
                .ToList();

            // Each flag mirrors whether its list has entries. For example, two entries with
            // `CategoryNew` and none fixed gives `ChangesetNewVisible` true and
            // `ChangesetFixedVisible` false.
            ChangesetNewVisible = ChangesetsNew.Count > 0;
            ChangesetImprovementsVisible = ChangesetsImprovements.Count > 0;
            ChangesetChangesVisible = ChangesetChanges.Count > 0;
            ChangesetFixedVisible = ChangesetsFixed.Count > 0;
        }

        public List<ChangesetBindings> ChangesetsFixed
        {
            get => _changesetsFixed;
            set => SetProperty(ref _changesetsFixed, value, () => ChangesetsFixed);
        }

        public List<ChangesetBindings> ChangesetsNew
        {
            get => _changesetsNew;
            set => SetProperty(ref _changesetsNew, value, () => ChangesetsNew);
        }

        public List<ChangesetBindings> ChangesetsImprovements
        {
            get => _changesetsImprovements;
            set => SetProperty(ref _changesetsImprovements, value, () => ChangesetsImprovements);
        }

        public List<ChangesetBindings> ChangesetChanges
        {
            get => _changesetChanges;
            set => SetProperty(ref _changesetChanges, value, () => ChangesetChanges);
        }

        public CustomHeaderViewModel VersionHeader
        {
            get => _versionHeader;
            set => SetProperty(ref _versionHeader, value, () => VersionHeader);
        }

        /// <summary>
        /// Plain auto-property with no change notification; it is only written in the constructor.
        /// </summary>
        public string WindowTitle { get; set; }

        public bool ChangesetFixedVisible
        {
            get => _changesetFixedVisible;
            set => SetProperty(ref _changesetFixedVisible, value, () => ChangesetFixedVisible);
        }

        public bool ChangesetNewVisible
        {
            get => _changesetNewVisible;
            set => SetProperty(ref _changesetNewVisible, value, () => ChangesetNewVisible);
        }

        public bool ChangesetImprovementsVisible
        {
            get => _changesetImprovementsVisible;
            set => SetProperty(ref _changesetImprovementsVisible, value, () => ChangesetImprovementsVisible);
        }

        public bool ChangesetChangesVisible
        {
            get => _changesetChangesVisible;
            set => SetProperty(ref _changesetChangesVisible, value, () => ChangesetChangesVisible);
        }

        /// <summary>
        /// Taken from the `link` attribute of `ClientVersion`; null when that attribute is absent.
        /// </summary>
        public string DownloadLinkClient
        {
            get => _downloadLinkClient;
            set => SetProperty(ref _downloadLinkClient, value, () => DownloadLinkClient);
        }
        /// <summary>
        /// Taken from the `link` attribute of `ServerVersion`; stays null when that element or
        /// attribute is missing.
        /// </summary>
        public string DownloadLinkServer
        {
            get => _downloadLinkServer;
            set => SetProperty(ref _downloadLinkServer, value, () => DownloadLinkServer);
        }

        public bool IsWpfClient { get; }
    }
}
