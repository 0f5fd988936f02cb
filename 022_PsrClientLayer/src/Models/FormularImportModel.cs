/*
 * Imports form definitions from XML files ending in ".formulars" in the password safe folder and
 * saves each one as a formular container. The constructor resolves the session's formular handler
 * and fills ImportFiles. The caller sets SelectedImportFile and calls StartImport, which runs
 * OnImportRunning on a BackgroundWorker. That run loads the file's Formulars root, builds a
 * ContainerBinding with one item per named Field for each Formular element, and saves it through
 * the handler. Progress and errors are written to ImportLog, and in this code they are added only
 * through RunOnUiThread because the import runs off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    ///     Framework independent of the logic behind the import form.
    /// </summary>
    public class FormularImportModel : PsrModelBase
    {
        /// <summary>
        /// Formular handler of the session passed to the constructor; every imported formular is
        /// saved through it.
        /// </summary>
        private readonly FormularHandler _formularHandler;

        /// <summary>
        ///     Initializes a new instance of the <see cref="FormularImportModel" /> class.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public FormularImportModel(SessionId sessionId)
        {
            _formularHandler = HandlerManager.GetSession(sessionId).FormularHandler;

            // Created before LoadImportFiles so log entries always have a target, even if file
            // loading fails.
            ImportLog = new ObservableCollection<LogEntry>();
            LoadImportFiles();
        }

        /// <summary>
        ///     Gets or sets the import files.
        /// </summary>
        /// <value>
        ///     The import files.
        /// </value>
        public ObservableCollection<ImportFile> ImportFiles { get; set; }

        /// <summary>
        ///     Gets or sets the selected import file.
        /// </summary>
        /// <value>
        ///     The selected import file.
        /// </value>
        public ImportFile SelectedImportFile { get; set; }

        /// <summary>
        ///     Gets or sets the import log.
        /// </summary>
        /// <value>
        ///     The import log.
        /// </value>
        public ObservableCollection<LogEntry> ImportLog { get; set; }

        private void AddLogEntry(string text)
        {
            // Callers run on the background worker, so the add is dispatched through RunOnUiThread
            // rather than done on the calling thread.
            RunOnUiThread(() => { ImportLog.Add(new LogEntry(text)); });
        }

        /// <summary>
        ///     Gets called when the OnImport thread is being started.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void OnImportRunning(object sender, DoWorkEventArgs e)
        {
            // Any exception from reading, parsing or saving is caught and logged here. The worker
            // therefore ends normally and the completed handler still logs the finish and calls
            // back. This includes a null SelectedImportFile.
            try
            {
                AddLogEntry(FormularImportResource.StartImportMessage + " " + SelectedImportFile.FilePath);
                //if the file is empty abort, xml cannot be opened then
                if (System.IO.File.ReadAllText(SelectedImportFile.FilePath) == string.Empty)
                {
                    // An empty file ends the import with only the start and finish entries in the
                    // log.
                    return;
                }

                // When the root element is not named Formulars this is null, and the
                // NullReferenceException raised in Import is caught and logged above.
                XElement element = GetRootNode();
                Import(element);
            }
            catch (Exception e1)
            {
                AddLogEntry(FormularImportResource.ImportError + " " + e1.Message);
            }
        }

        private XElement GetRootNode()
        {
            using (var reader = new XmlTextReader(SelectedImportFile.FilePath))
            {
                // With no resolver, external resources such as DTDs or entities referenced by the
                // file are not fetched.
                reader.XmlResolver = null;
                // Moves the reader onto its first node, for example an XML declaration, before the
                // document is loaded from it.
                reader.Read();
                XDocument xdoc = XDocument.Load(reader);
                return xdoc.Element("Formulars");
            }
        }

        private void Import(XElement element)
        {
            // Only direct children named Formular are imported; any other child of the root is
            // ignored.
            var formularsElement = element.Elements().Where(e => e.Name == "Formular");
            foreach (XElement formularElement in formularsElement)
            {
                // Passed by reference to SaveFormular; its value afterwards is not read here.
                bool isValid = true;
                string name = "";
                string info = "";
                var containerItems = new ObservableCollection<ContainerItemBinding>();
                XElement nameElement = formularElement.Element("Name");
                if (nameElement != null)
                {
                    name = nameElement.Value;
                }

                XElement infoElement = formularElement.Element("Info");
                if (infoElement != null)
                {
                    info = infoElement.Value;
                }

                // A new formular container from the session's container handler, with a missing
                // Name or Info element leaving an empty string.
                var containerBinding = new ContainerBinding(SessionId, Session.ContainerHandler.InitContainer(JalrotorContainerType.ContainerFormular))
                { Container =
                {
                    Name = name,
                    ContainerInfoConfig = info
                } };

                // A Formular without a Fields element is neither saved nor logged.
                XElement fieldsElement = formularElement.Element("Fields");
                if (fieldsElement != null)
                {
                    IEnumerable<XElement> fields = fieldsElement.Elements("Field");

                    foreach (XElement field in fields)
                    {
                        // The Type attribute must exist and must name a JalrotorContainerItemType
                        // member, using case-sensitive parsing, or be a numeric value. Otherwise
                        // the exception ends the whole remaining import, while formulars saved
                        // before it stay saved.
                        var fieldType = (JalrotorContainerItemType)Enum.Parse(typeof(JalrotorContainerItemType), field.Attribute("Type").Value);
                        string fieldName = GetElementValueFromParentElement(field, "Name");
                        // Fields whose Name is missing or whitespace are skipped without a log
                        // entry.
                        if (!string.IsNullOrWhiteSpace(fieldName))
                        {

                            JalrotorContainerItem containerItem = Session.ContainerHandler.InitContainerItem(fieldType);

                            containerItem.Name = fieldName;
                            containerItem.Description = GetElementValueFromParentElement(field, "Description");
                            // Only the exact text "1" gives true; "true" or "yes" give false.
                            containerItem.Mandatory = GetElementValueFromParentElement(field, "Mandatory") == ("1");
                            containerItem.AllowedChars = GetElementValueFromParentElement(field, "AllowedChars");
                            string minLength = GetElementValueFromParentElement(field, "MinLength");
                            string maxLength = GetElementValueFromParentElement(field, "MaxLength");
                            // Missing or blank lengths become 0; non-numeric text throws
                            // FormatException.
                            containerItem.MinLength = !string.IsNullOrWhiteSpace(minLength) ? Convert.ToInt32(minLength) : 0;
                            containerItem.MaxLength = !string.IsNullOrWhiteSpace(maxLength) ? Convert.ToInt32(maxLength) : 0;
                            // Position has no default. A missing element yields "", which
                            // Convert.ToInt32 rejects with a FormatException, ending the import at
                            // this formular.
                            containerItem.Position = Convert.ToInt32(GetElementValueFromParentElement(field, "Position"));
                            containerItem.Regex = GetElementValueFromParentElement(field, "Regex");
                            containerItem.AllowOnlyGeneratedPasswords = GetElementValueFromParentElement(field, "AllowOnlyGeneratedPasswords") == ("1");
                            containerItem.SecretValueRequiredReason = GetElementValueFromParentElement(field, "SecretValueRequiredReason") == "1";

                            containerItems.Add(new ContainerItemBinding(SessionId, containerItem));
                        }
                    }
                    containerBinding.ContainerItems = containerItems;

                    // Saved even when no field had a name, so a formular can be imported with zero
                    // items. The log then reports a count of 0.
                    _formularHandler.SaveFormular(containerBinding, ref isValid);
                    AddLogEntry(string.Format(FormularImportResource.FormularImportSuccess, name, containerItems.Count));
                }

            }
        }

        private string GetElementValueFromParentElement(XElement parentElement, string searchElementName)
        {
            // A missing child yields an empty string, never null, so callers can compare or test
            // it directly.
            return parentElement.Element(searchElementName)?.Value ?? "";
        }

        /// <summary>
        ///     Loads the import files.
        /// </summary>
        public void LoadImportFiles()
        {
            // Each call builds a new collection instead of clearing the old one.
            ImportFiles = new ObservableCollection<ImportFile>();

            // Creating the folder first keeps GetFiles from throwing on a fresh install.
            if (!System.IO.Directory.Exists(ImportExportHelper.PasswordSafeFolder))
            {
                System.IO.Directory.CreateDirectory(ImportExportHelper.PasswordSafeFolder);
            }

            // The extension match ignores case, so "Backup.FORMULARS" is listed. GetFiles with
            // only a path searches the top folder only.
            var files = from file in System.IO.Directory.GetFiles(ImportExportHelper.PasswordSafeFolder)
                        where file.EndsWith(".formulars", StringComparison.InvariantCultureIgnoreCase) //InvariantCultureIgnoreCase
                        select file;
            foreach (string filePath in files)
            {
                var importFile = new ImportFile(filePath);
                ImportFiles.Add(importFile);
            }
        }

        /// <summary>
        ///     Starts the import.
        /// </summary>
        public void StartImport(Action finished)
        {
            var thread = new BackgroundWorker();
            thread.DoWork += OnImportRunning;

            // Declared before assignment so the lambda can refer to itself when unsubscribing.
            RunWorkerCompletedEventHandler runWorkerCompletedHandler = null;
            runWorkerCompletedHandler = (s, e) =>
            {
                // Logged on every run, including empty files and failed imports, because
                // OnImportRunning catches its own errors.
                AddLogEntry(FormularImportResource.ImportFinished);
                thread.DoWork -= OnImportRunning;
                thread.RunWorkerCompleted -= runWorkerCompletedHandler;
                thread.Dispose();
                // When StartImport is called from a UI thread, BackgroundWorker raises
                // RunWorkerCompleted on that thread, so finished runs there.
                finished?.Invoke();
            };

            thread.RunWorkerCompleted += runWorkerCompletedHandler;
            thread.RunWorkerAsync();
        }
    }
}
