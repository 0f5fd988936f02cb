/*
 * Writes the current database's formulars and organisation unit tree to a timestamped XML file in
 * the password safe folder, doing the work on a background worker. CreateXmlDocument builds a
 * Database root, appends one formular element per formular container, then walks the group tree
 * recursively through AddOrganisationUnit. For each group it records only the number of its
 * passwords, the field count of the first one and that one's base formular name, never password
 * values. Progress lines reach ExportLog through the UI thread. The layout is what the import
 * model reads back: formulars before groups and an iteration attribute on the root.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using PsrSsoLib;
using System.Xml;

namespace PsrClientLayer.Models
{
    public class DevExportModel : PsrModelBase
    {
        /// <summary>
        /// Bound progress messages; only modified on the UI thread via AddLogEntry, because the
        /// export itself runs on a worker thread.
        /// </summary>
        public ObservableCollection<LogEntry> ExportLog { get; set; }

        public DevExportModel()
        {
            ExportLog = new ObservableCollection<LogEntry>();
        }

        /// <summary>
        /// Returns at once; finished is invoked from RunWorkerCompleted once the export ends,
        /// whether it failed or not. An exception thrown anywhere in CreateXmlDocument arrives
        /// there as e.Error and is logged by its message instead of propagating.
        /// </summary>
        public void StartExport(Action finished)
        {
            BackgroundWorker thread = new BackgroundWorker();
            thread.DoWork += OnExportRunning;
            thread.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    AddLogEntry("Export failed: " + e.Error.Message);
                }
                else
                {
                    AddLogEntry("Export finished");
                }
                finished();
            };
            thread.RunWorkerAsync();
        }

        private void OnExportRunning(object sender, DoWorkEventArgs e)
        {
            CreateXmlDocument();
        }

        private void AddLogEntry(string text)
        {
            // Marshals the add onto the UI thread, since callers run on the background worker.
            RunOnUiThread(() => ExportLog.Add(new LogEntry(text)));
        }

        private void CreateXmlDocument()
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("Database");

            // The importer reads this value as the number of passes over the file; the export
            // always writes 1, so a single pass reproduces the tree with unchanged names.
            XmlAttribute iterationAttribute = document.CreateAttribute("iteration");
            iterationAttribute.InnerText = "1";
            root.Attributes.Append(iterationAttribute);
            document.AppendChild(root);

            // Formulars are appended before any group so that, on import, they are created and
            // registered by name before groups refer to them through their formular attribute.
            List<JalrotorContainer> systemFormils = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, new ContainerListFilter(), null);
            foreach(JalrotorContainer jalrotorContainer in systemFormils)
            {
                root.AppendChild(AddFormular(document, jalrotorContainer));
            }

            // Only root groups are fetched here; AddOrganisationUnit descends into subgroups
            // itself.
            List<JalrotorOrganisationUnitGroup> groups = Session.OrganisationUnitHandler.GetOrganisationUnitGroupRootList(new ListFilter());
            foreach(var group in groups)
            {
                root.AppendChild(AddOrganisationUnit(document, group));
            }

            // The file name combines a 24-hour time, the AM/PM designator and the database name,
            // so two exports of the same database within one minute resolve to the same path.
            document.Save(ImportExportHelper.PasswordSafeFolder + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyy-MM-dd HHmmtt") + "_" + CurrentSession.DatabaseName + ".xml");
        }

        /// <summary>
        /// Builds one item element per group and recurses into its subgroups, so nesting in the XML
        /// mirrors the group hierarchy; each level costs one server query for subgroups plus one
        /// for passwords.
        /// </summary>
        private XmlElement AddOrganisationUnit(XmlDocument doc, JalrotorOrganisationUnitGroup group)
        {
            AddLogEntry("Exportiere Gruppe " + group.GroupName);

            XmlElement ouNode = doc.CreateElement("item");

            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            nameAttribute.InnerText = group.GroupName;
            ouNode.Attributes.Append(nameAttribute);

            AppendPasswordAttributes(doc, ouNode, group.Id);
            
            // haben wir Untergruppen?
            List<JalrotorOrganisationUnitGroup> subGroups = Session.OrganisationUnitHandler.GetOrganisationUnitGroupList(CreateOrganisationUnitGroupFilter(group.Id));
            foreach(var subGroup in subGroups)
            {
                ouNode.AppendChild(AddOrganisationUnit(doc, subGroup));
            }

            return ouNode;
        }

        private XmlElement AddFormular(XmlDocument doc, JalrotorContainer formular)
        {
            AddLogEntry("Exportiere Formular " + formular.Name);
            XmlElement formularNode = doc.CreateElement("formular");
            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            nameAttribute.InnerText = formular.Name;
            XmlAttribute infoAttribute = doc.CreateAttribute("info");
            infoAttribute.InnerText = formular.ContainerInfoConfig;

            formularNode.Attributes.Append(nameAttribute);
            formularNode.Attributes.Append(infoAttribute);
            
            foreach(var containerItem in formular.Items)
            {
                XmlElement item = doc.CreateElement("item");
                XmlAttribute itemNameAttribute = doc.CreateAttribute("name");
                itemNameAttribute.InnerText = containerItem.Name;
                XmlAttribute itemTypeAttribute = doc.CreateAttribute("type");
                // Cast to int so the XML holds the enum's numeric value; the importer's Enum.Parse
                // accepts this numeric string.
                itemTypeAttribute.InnerText = Convert.ToString((int)containerItem.ContainerItemType);

                item.Attributes.Append(itemNameAttribute);
                item.Attributes.Append(itemTypeAttribute);

                formularNode.AppendChild(item);
            }

            return formularNode;
        }

        /// <summary>
        /// Summarises the group's password containers as attributes instead of exporting them:
        /// formular is added only when the first password has a non-empty base formular name, while
        /// passwords and fields are always added and fall back to 0 when the list is null or empty.
        /// Example: three passwords whose first entry has four items give passwords="3" fields="4".
        /// </summary>
        private void AppendPasswordAttributes(XmlDocument doc, XmlElement element, Guid groupId)
        {
            // Passworte der Gruppe holen
            var list = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, CreateContainerListFilter(groupId), null);

            // Anzahl Passworte in Gruppe holen
            int passwordCount = list?.Count ?? 0;

            // Base-Formular-Name des ersten Eintrags holen
            string formularName = "";
            if (list != null && list.FirstOrDefault() is { } first)
            {
                formularName = first.Info.BaseContainerName;
            }

            // Passwort-Attribut zur Gruppe hinzufügen
            if (!string.IsNullOrEmpty(formularName))
            {
                XmlAttribute attribute = doc.CreateAttribute("formular");
                attribute.InnerText = formularName;
                element.Attributes.Append(attribute);
            }
            
            XmlAttribute passwordsAttribute = doc.CreateAttribute("passwords");
            passwordsAttribute.InnerText = Convert.ToString(passwordCount);

            // Felder im ersten Eintrag finden
            int fieldCount = 0;
            // fields reflects only the first password's item count, even if later passwords in the
            // group differ.
            if (list != null && list.FirstOrDefault() is { } second)
            {
                fieldCount = second.Items?.Count ?? 0;
            }

            // Felder-Attribut zur Gruppe hinzufügen
            XmlAttribute fieldsAttribute = doc.CreateAttribute("fields");
            fieldsAttribute.InnerText = Convert.ToString(fieldCount);

            element.Attributes.Append(passwordsAttribute);
            element.Attributes.Append(fieldsAttribute);
        }

        /// <summary>
        /// Filter limiting results to the organisation unit with the given id; AddOrganisationUnit
        /// uses it to list that group's subgroups.
        /// </summary>
        private ListFilter CreateOrganisationUnitGroupFilter(Guid id)
        {
            return new ListFilter()
            {
                FilterGroups = new List<ListFilterGroup>
                {
                    new ListFilterGroupOrganisationUnit()
                    {
                        OrganisationUnitFilter = new ListFilterObjectOrganisationUnit()
                        {
                            FilterActive = true, 
                            SelectedOrganisationUnitId = id,
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Same organisation unit restriction, typed for container queries, so
        /// AppendPasswordAttributes fetches only the passwords of one group.
        /// </summary>
        private ContainerListFilter CreateContainerListFilter(Guid id)
        {
            return new ContainerListFilter()
            {
                FilterGroups = new List<ListFilterGroup>
                {
                    new ListFilterGroupOrganisationUnit()
                    {
                        OrganisationUnitFilter = new ListFilterObjectOrganisationUnit()
                        {
                            FilterActive = true,
                            SelectedOrganisationUnitId = id,
                        }
                    }
                }
            };
        }
    }
}
