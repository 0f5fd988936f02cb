/*
 * Recreates a formular and organisation unit tree from an XML file shaped like the export model's
 * output, filling groups with generated demo passwords, on a background worker. OnImportRunning
 * loads the Database root and walks it once per its iteration attribute. Import sends formular
 * elements to ImportFormular and every other element to ImportOrganisationUnit, which adds the
 * group and recurses through Import with the new group id as parent. Formulars created during the
 * run are kept in _importedFormulars so groups can find them by name and later passes skip them.
 * GeneratePasswords saves each password container first and encrypts its password values
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using TorsaRo;
using JalrotorStringLib;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using PsrSsoLib;

namespace PsrClientLayer.Models
{
    public class DevImportModel : PsrModelBase
    {
        /// <summary>
        /// One instance shared by every GetFieldValue call, so picks made in quick succession draw
        /// from a single sequence instead of separately seeded ones.
        /// </summary>
        private readonly Random _random;
        /// <summary>
        /// Formulars created in the current run, matched by Name; reset at the start of each import
        /// and used both to skip duplicates across passes and to resolve a group's formular
        /// attribute.
        /// </summary>
        private List<JalrotorContainer> _importedFormulars;
        public ObservableCollection<ImportFile> ImportFiles { get; set; }
        public ImportFile SelectedImportFile { get; set; }
        public ObservableCollection<LogEntry> ImportLog { get; set; }

        /// <summary>
        /// Turns true as soon as any formular element is processed; from then on, groups without a
        /// formular attribute get no ad hoc formular, no passwords and no imported children.
        /// </summary>
        private bool _formMode;

        public DevImportModel()
        {
            _random = new Random();
            ImportLog = new ObservableCollection<LogEntry>();

            LoadImportFiles();
        }

        /// <summary>
        /// Replaces ImportFiles with a new collection of every file in the password safe folder
        /// whose path ends with .xml (case-sensitive, so .XML files are not listed), creating the
        /// folder first when it does not exist.
        /// </summary>
        public void LoadImportFiles()
        {
            ImportFiles = new ObservableCollection<ImportFile>();

            if(!Directory.Exists(ImportExportHelper.PasswordSafeFolder))
            {
                Directory.CreateDirectory(ImportExportHelper.PasswordSafeFolder);
            }

            foreach (var file in Directory.GetFiles(ImportExportHelper.PasswordSafeFolder).Where(file => file.EndsWith(".xml")))
            {
                var importFile = new ImportFile(file);
                ImportFiles.Add(importFile);
            }
        }

        /// <summary>
        /// The completion handler always logs success because OnImportRunning catches its own
        /// exceptions; it then detaches both handlers and disposes the worker before calling
        /// finished.
        /// </summary>
        public void StartImport(Action finished)
        {
            BackgroundWorker thread = new BackgroundWorker();
            thread.DoWork += OnImportRunning;
            void Handler(object s, RunWorkerCompletedEventArgs e)
            {
                AddLogEntry("Import finished");
                thread.DoWork -= OnImportRunning;
                thread.RunWorkerCompleted -= Handler;
                thread.Dispose();
                finished();
            }

            thread.RunWorkerCompleted += Handler;
            thread.RunWorkerAsync();
        }

        private void OnImportRunning(object sender, DoWorkEventArgs e)
        {
            try
            {
                AddLogEntry("Start importing " + SelectedImportFile.FilePath);

                // Reset per run so formulars and form mode from an earlier import don't carry over
                // into this one.
                _importedFormulars = new List<JalrotorContainer>();
                _formMode = false;

                XElement root = GetRootNode();
                // A missing Database root, a missing iteration attribute or no selected file
                // throws here and is reported through the catch below.
                var iteration = Convert.ToInt32(root.Attribute("iteration").Value);
                // Each pass re-imports the whole tree: with iteration=3, passes 0, 1 and 2 create
                // groups X, X1 and X2 for a group named X, while formulars are created only in
                // pass 0 because later passes find them in _importedFormulars. iteration=0 imports
                // nothing.
                for(int i = 0; i < iteration; i++)
                { 
                    Import(root, i, null);
                }
            }
            catch(Exception exception)
            {
                AddLogEntry("Beim Import ist ein Fehler aufgetreten: " + exception.Message);
            }
        }

        private void AddLogEntry(string text)
        {
            RunOnUiThread(() => ImportLog.Add(new LogEntry(text)));
        }

        protected override void DisposeModel()
        {
            ImportLog.Clear();
            ImportFiles.Clear();
            _importedFormulars?.Clear();
        }

        private XElement GetRootNode()
        {
            using XmlTextReader reader = new XmlTextReader(SelectedImportFile.FilePath);
            // A null resolver keeps the reader from fetching external DTDs or entities the file
            // refers to.
            reader.XmlResolver = null;
            // Advances to the first node before XDocument.Load takes over the reader.
            reader.Read();
            XDocument xDoc = XDocument.Load(reader);

            // Returns null when the root element isn't named Database.
            return xDoc.Element("Database");
        }

        /// <summary>
        /// Elements are handled in document order, so a formular must come before the groups that
        /// reference it; iteration passes through unchanged, and parentId is null only for
        /// top-level groups.
        /// </summary>
        private void Import(XElement element, int iteration, Guid? parentId)
        {
            foreach(var child in element.Elements())
            {
                if(child.Name == "formular")
                { 
                    ImportFormular(child);
                }
                else 
                {
                    ImportOrganisationUnit(child, iteration, parentId);
                }
            }
        }

        private void ImportFormular(XElement e)
        { 
            _formMode = true;
            // versuche formular zu holen aus liste:
            string formName = e.Attribute("name").Value;
            // Skipping known names is what keeps later iteration passes from recreating formulars.
            if(_importedFormulars.FirstOrDefault(f => f.Name == formName) != null)
            {
                return;
            }

            string cInfo = e.Attribute("info").Value;

            // formular anlegen:
            ContainerBinding container = new ContainerBinding(SessionId, Session.ContainerHandler.InitContainer(JalrotorContainerType.ContainerFormular));
            container.Container.Name = formName;
            container.Container.ContainerInfoConfig = cInfo;

            bool saveSuccessful = true;
            ObservableCollection<ContainerItemBinding> items = new ObservableCollection<ContainerItemBinding>();
            foreach(var element in e.Elements())
            {
                // Enum.Parse accepts the numeric value the export writes as well as a member name;
                // an unknown value or missing attribute throws and aborts the whole import.
                JalrotorContainerItemType itemType = (JalrotorContainerItemType)Enum.Parse(typeof(JalrotorContainerItemType), element.Attribute("type").Value);
                string itemName = element.Attribute("name").Value;

                JalrotorContainerItem item = Session.ContainerHandler.InitContainerItem(itemType);
                item.Name = itemName;
                items.Add(new ContainerItemBinding(SessionId, item));
            }
            container.ContainerItems = items;
            // The container returned by SaveFormular, not the local binding, is what groups later
            // look up, so its Id becomes the base container id of generated passwords.
            JalrotorContainer jalrotorContainer = Session.FormularHandler.SaveFormular(container, ref saveSuccessful).Container;

            _importedFormulars.Add(jalrotorContainer);

            if(container.ContainerItems != null)
            {
                AddLogEntry($"Add Formular {formName} with ItemCount {container.ContainerItems.Count}");
            }
        }

        private void ImportOrganisationUnit(XElement e, int iteration, Guid? parentId)
        {
            string groupName = e.Attribute("name").Value;
            // Pass 0 keeps the original name; later passes append the pass number, e.g. Team in
            // pass 2 becomes Team2.
            if(iteration > 0)
            {
                groupName += iteration.ToString();
            }
            // A null parentId creates a top-level group; otherwise the group goes under the group
            // created one level up in this same pass.
            JalrotorOrganisationUnitGroup group = Session.OrganisationUnitHandler.AddOrganisationUnitGroup(new JalrotorOrganisationUnitGroup()
            {
                GroupName = groupName
            }, parentId);
            AddLogEntry(group.GroupName + " hinzugefügt");

            // wenn formular attribut im element existiert
            XAttribute formAttribute = e.Attribute("formular");
            if(formAttribute != null)
            {
                string formularName = formAttribute.Value;

                // check passwordcount
                int len = Convert.ToInt32(e.Attribute("passwords").Value);

                JalrotorContainer baseContainer = _importedFormulars.FirstOrDefault(f => { return f.Name.Equals(formularName); });
                // An unknown formular name returns early, which also skips this group's child
                // elements.
                if(baseContainer == null)
                {
                    return;
                }

                AddLogEntry("Generiere " + len.ToString() + " Passwörter für " + baseContainer.Name);

                // generate Passwords per Formular
                GeneratePasswords(len, baseContainer, group);
            } else 
            {
                // keine passworte im formular-mode gefunden
                if(_formMode)
                {
                    // The group itself is already added, but its passwords and child elements are
                    // not imported.
                    return;
                }
                
                // passworte direkt in Gruppe -> Formular erstellen
                int len = Convert.ToInt32(e.Attribute("passwords").Value);
                // At least one field is created even when fields is 0, so the ad hoc formular is
                // never empty.
                int fieldCount = Math.Max(Convert.ToInt32(e.Attribute("fields").Value), 1);

                // Named after the suffixed group name, so each pass creates its own formular.
                JalrotorContainer container = Session.ContainerHandler.InitContainer(JalrotorContainerType.ContainerFormular);
                container.Name = groupName;

                ObservableCollection<ContainerItemBinding> fieldItems = new ObservableCollection<ContainerItemBinding>();
                // Fields follow the fixed layout of GetFieldName and GetFieldType: fields=3 yields
                // Name (text), Benutzer (email) and Passwort (password).
                for(int i = 0; i < fieldCount; i++)
                {
                    JalrotorContainerItemType itemType = GetFieldType(i);
                    string itemName = GetFieldName(i);

                    JalrotorContainerItem item = Session.ContainerHandler.InitContainerItem(itemType);
                    item.Name = itemName;
                    item.Position = i;
                    fieldItems.Add(new ContainerItemBinding(SessionId, item));
                }

                container.Items = fieldItems.Select(citem => citem.ContainerItem).ToList();

                container = Session.ContainerHandler.AddContainer(container, null, true, true);
                // fieldCount is at least 1 here, so only the password count decides whether
                // passwords are generated.
                if(len > 0 && fieldCount > 0)
                {
                    AddLogEntry("Generiere " + len.ToString() + " Passwörter für " + group.GroupName);
                    GeneratePasswords(len, container, group);
                }
            }

            // get children formulars and iterate over them
            Import(e, iteration, group.Id);
        }

        /// <summary>
        /// Creates amount password containers under the group, each copying the item layout of
        /// baseContainer and filling it with demo values. Non-password items get their value before
        /// saving; password values are held only in passwordValues, with a strength rating on the
        /// item, and are encrypted through GenericRightHandler after SavePassword returns. An
        /// exception stops the remaining passwords for this group but is only logged, so the import
        /// continues.
        /// </summary>
        private void GeneratePasswords(int amount, JalrotorContainer baseContainer, JalrotorOrganisationUnit parentOrganisationUnit)
        {
            try
            {
                PasswordGenerator generator = new PasswordGenerator();

                for(int i = 0; i < amount; i++)
                {
                    // create new container based on formular
                    ContainerBinding container = new ContainerBinding(SessionId, Session.ContainerHandler.InitContainer(JalrotorContainerType.ContainerPassword));
                    container.Container.Items = new List<JalrotorContainerItem>();
                    container.Container.BaseContainerId = baseContainer.Id;

                    // Sized for all items although only password items fill it; index counts
                    // password items only.
                    string[] passwordValues = new string[baseContainer.Items.Count];

                    container.Container.Items.Clear();
                    int index = 0;
                    foreach(var item in baseContainer.Items)
                    {
                        JalrotorContainerItem newItem = Session.ContainerHandler.InitContainerItem(item.ContainerItemType);
                        newItem.Name = item.Name;
                        newItem.Position = item.Position;

                        if(!item.IsPasswordItem())
                        {
                            newItem.Value = GetFieldValue(item.ContainerItemType);
                        }
                        else
                        {
                            passwordValues[index] = GetFieldValue(newItem.ContainerItemType);
                            newItem.Quality = generator.CheckPasswordStrength(passwordValues[index]);
                            index++;
                        }
                        
                        ContainerItemBinding saveItem = new ContainerItemBinding(SessionId, newItem)
                        {
                            ShowPasswordQuality = true
                        };
                        container.ContainerItems.Add(saveItem);
                    }
                    string dummyString = "";
                    container.ConfigurePasswordQuality(true);
                    // The same string is passed for both ref outputs, so it stays empty only if
                    // SavePassword leaves both empty.
                    JalrotorContainer newContainer = Session.PasswordHandler.SavePassword(container, ref dummyString, ref dummyString, true, parentOrganisationUnit.Id, baseContainer.Id, null, default, default).Container;
                    if(dummyString == string.Empty)
                    {
                        // success - no saveResult
                        int passwordIndex = 0;
                        // Values are matched to saved password items by order, so this relies on
                        // the saved container listing its password items in the same order as
                        // baseContainer.
                        foreach(var containerItem in newContainer.Items.Where(d => d.IsPasswordItem()))
                        {
                            using GenericRightHandler handler = new GenericRightHandler(SessionId, containerItem);
                            string value = passwordValues[passwordIndex];
                            handler.EncryptItemValue(JalrotorStringFunc.GetBytes(value));
                            passwordIndex++;
                        }
                    }
                }
            }
            catch(Exception e)
            {
                AddLogEntry("Exception bei GeneratePasswords: " + e.Message);
            }
        }

        /// <summary>
        /// Fixed names for the first four fields, then numbered from one: index 4 gives Feld 5.
        /// </summary>
        private string GetFieldName(int index)
        {
            switch(index)
            {
                case 0:
                    return "Name";
                case 1:
                    return "Benutzer";
                case 2:
                    return "Passwort";
                case 3:
                    return "Internet";
                default:
                    return "Feld " + (index + 1);
            }
        }

        /// <summary>
        /// Pairs with GetFieldName: index 0 and every index from 4 up are text fields.
        /// </summary>
        private JalrotorContainerItemType GetFieldType(int index)
        {
            switch(index)
            {
                case 1:
                    return JalrotorContainerItemType.ContainerItemEmail;
                case 2:
                    return JalrotorContainerItemType.ContainerItemPassword;
                case 3:
                    return JalrotorContainerItemType.ContainerItemUrl;
                default:
                    return JalrotorContainerItemType.ContainerItemText;
            }
        }

        /// <summary>
        /// Picks a random entry from the matching DemoValues array; URLs are lowercased, and any
        /// type other than password, URL or email gets a name value.
        /// </summary>
        private string GetFieldValue(JalrotorContainerItemType type)
        {
            switch(type)
            {
                case JalrotorContainerItemType.ContainerItemPassword:
                    return DemoValues.PasswordValues[_random.Next(DemoValues.PasswordValues.Length)];
                case JalrotorContainerItemType.ContainerItemUrl:
                    return DemoValues.UrlValues[_random.Next(DemoValues.UrlValues.Length)].ToLower();
                case JalrotorContainerItemType.ContainerItemEmail:
                    return DemoValues.MailValues[_random.Next(DemoValues.MailValues.Length)];
                default:
                    return DemoValues.NameValues[_random.Next(DemoValues.NameValues.Length)];
            }
        }

    }

}
