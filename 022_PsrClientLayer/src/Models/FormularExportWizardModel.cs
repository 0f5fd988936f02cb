/*
 * Exports the session's form containers to a single CSV file and builds a preview of that file's
 * layout. The base wizard supplies the containers through GetCount and GetList, fills PreviewItems
 * through RefreshPreview, and hands the chosen containers and a progress task to RunCsvExport.
 * RunCsvExport validates the path, write access, user option and input, then fills a table with
 * one row per container and the six columns fixed by GetImportFields. The items column is
 * flattened by GetContainerItemsString and GetListItemsString on top of the base-class
 * WriteProperty. Items the session may not export are left out and reported on the task, and the
 * finished table is written to the export folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using JalrotorExceptionLib;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using Rights = QuaveVia.PsrService.Rights;

namespace PsrClientLayer.Models
{
    /// <summary>Export formulars as .csv</summary>
    public class FormularExportWizardModel :
        PsrClientLayer.Base.ExportWizardModelBase<JalrotorContainer, ContainerListFilter>
    {
        #region Override base:
        
        public override string ExportFilesDescription =>
            FormularExportWizardViewRessource.ExportFilesDescription;
        
        public override string ExportTaskName => FormularExportWizardViewRessource.FormularExportTaskName;

        /// <summary>
        /// Rebuilds the preview list from scratch on every call, so changing the separator, the
        /// qualifier or the caption setting only needs another call to show its effect; the rows
        /// are literal text and do not read any session data.
        /// </summary>
        public override void RefreshPreview()
        {
            // Clearing first keeps repeated refreshes from stacking rows on top of the previous
            // preview.
            PreviewItems.Clear();

            // The caption row is optional and holds six headers, one for each column that
            // RunCsvExport writes, so its width matches every data row below it.
            if (TakeColumnCaption)
                PreviewItems.Add(TextQualifier
                    + FormularExportWizardViewRessource.PreviewFirstColumnHeader + TextQualifier
                    + this.SelectedSeparator + TextQualifier
                    + FormularExportWizardViewRessource.PreviewSecondColumnHeader + TextQualifier
                    + this.SelectedSeparator + TextQualifier
                    + FormularExportWizardViewRessource.PreviewThirdColumnHeader + TextQualifier
                    + this.SelectedSeparator + TextQualifier
                    + FormularExportWizardViewRessource.PreviewFourthColumnHeader + TextQualifier
                    + this.SelectedSeparator + TextQualifier
                    + FormularExportWizardViewRessource.PreviewFifthColumnHeader + TextQualifier
                    + this.SelectedSeparator + TextQualifier
                    + FormularExportWizardViewRessource.PreviewSixthColumnHeader + TextQualifier);

            // Each data row wraps all six values in TextQualifier and joins them with
            // SelectedSeparator, the same column order as GetImportFields; the fifth value is an
            // empty string and the sixth is one long literal for the items column.
            PreviewItems.Add(TextQualifier +
                             "Internetseite" + TextQualifier + SelectedSeparator + TextQualifier +
                             "Beschreibung von Internetseite" + TextQualifier + SelectedSeparator + TextQualifier +
                             "field:Internetseite" + TextQualifier + SelectedSeparator + TextQualifier +
                             "05.05.2017 10:25" + TextQualifier + SelectedSeparator + TextQualifier +
                             "" + TextQualifier + SelectedSeparator + TextQualifier +
                             "﴾Beschreibung֏ContainerItemText֏False֏֏False֏f506e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏0֏0֏֏False֏f606e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:22֏﴿" +
                             "﴾Benutzername֏ContainerItemUserName֏False֏֏False֏f506e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏1֏0֏֏False֏f706e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:22֏﴿" +
                             "﴾Passwort֏ContainerItemPassword֏False֏֏False֏f506e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏2֏0֏֏False֏f806e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:22֏﴿" +
                             "﴾Internetseite֏ContainerItemUrl֏False֏֏False֏f506e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏3֏0֏֏False֏f906e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:22֏﴿" +
                             "﴾Informationen֏ContainerItemMemo֏False֏֏False֏f506e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏4֏0֏֏False֏fa06e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:22֏﴿" +
                             TextQualifier);

            PreviewItems.Add(TextQualifier +
                             "E-Mail" + TextQualifier + SelectedSeparator + TextQualifier +
                             "Beschreibung von E-Mail" + TextQualifier + SelectedSeparator + TextQualifier +
                             "field:E-Mail-Adresse" + TextQualifier + SelectedSeparator + TextQualifier +
                             "05.05.2017 10:26" + TextQualifier + SelectedSeparator + TextQualifier + "" +
                             TextQualifier + SelectedSeparator + TextQualifier +
                             "﴾Beschreibung֏ContainerItemText֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏0֏0֏֏False֏6707e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:40֏﴿" +
                             "﴾E-Mail-Adresse֏ContainerItemEmail֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏1֏0֏֏False֏6807e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:40֏﴿" +
                             "﴾Benutzername֏ContainerItemUserName֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏2֏0֏֏False֏6907e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:40֏﴿" +
                             "﴾Passwort֏ContainerItemPassword֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏3֏0֏֏False֏6a07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:40֏﴿" +
                             "﴾Kundennummer֏ContainerItemText֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏4֏0֏֏False֏6b07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:40֏﴿" +
                             "﴾Serverdaten֏ContainerItemHeader֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏5֏0֏֏False֏6c07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:40֏﴿" +
                             "﴾POP3-Server֏ContainerItemText֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏6֏0֏֏False֏6d07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:40֏﴿" +
                             "﴾SMTP-Server֏ContainerItemText֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏7֏0֏֏False֏6e07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:41֏﴿" +
                             "﴾IMAP-Server֏ContainerItemText֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏8֏0֏֏False֏6f07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:41֏﴿" +
                             "﴾Sicherheit֏ContainerItemText֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏9֏0֏֏False֏7007e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:41֏﴿" +
                             "﴾Erfordert Authentifizierung֏ContainerItemCheck֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏10֏0֏֏False֏7107e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:41֏﴿" +
                             "﴾Webmail֏ContainerItemUrl֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏11֏0֏֏False֏7207e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:41֏﴿" +
                             "﴾Internetseite֏ContainerItemUrl֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏12֏0֏֏False֏7307e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:41֏﴿" +
                             "﴾Informationen֏ContainerItemMemo֏False֏֏False֏6607e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏13֏0֏֏False֏7407e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 11:35:41֏﴿" +
                             TextQualifier);

            PreviewItems.Add(TextQualifier + "Passwort" + TextQualifier + SelectedSeparator + TextQualifier +
                             "Beschreibung von Passwort" + TextQualifier + SelectedSeparator + TextQualifier +
                             "field:Benutzername" + TextQualifier + SelectedSeparator + TextQualifier +
                             "05.05.2017 10:27" + TextQualifier + SelectedSeparator + TextQualifier + "" +
                             TextQualifier + SelectedSeparator + TextQualifier +
                             "﴾Beschreibung֏ContainerItemText֏False֏֏False֏8b07e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏0֏0֏֏False֏8c07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:24֏﴿" +
                             "﴾Benutzername֏ContainerItemUserName֏False֏֏False֏8b07e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏1֏0֏֏False֏8d07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:24֏﴿" +
                             "﴾Passwort֏ContainerItemPassword֏False֏֏False֏8b07e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏2֏0֏֏False֏8e07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:24֏﴿" +
                             "﴾Informationen֏ContainerItemMemo֏False֏֏False֏8b07e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏3֏0֏֏False֏8f07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:24֏﴿" +
                             TextQualifier);

            PreviewItems.Add(TextQualifier +
                             "Mobilfunkvertrag" + TextQualifier + SelectedSeparator + TextQualifier +
                             "Beschreibung von Mobilfunkvertrag" + TextQualifier + SelectedSeparator + TextQualifier +
                             "field:Kundennummer" + TextQualifier + SelectedSeparator + TextQualifier +
                             "05.05.2017 10:28" + TextQualifier + SelectedSeparator + TextQualifier + "" +
                             TextQualifier + SelectedSeparator + TextQualifier +
                             "﴾Beschreibung֏ContainerItemText֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏0֏0֏֏False֏0807e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Kundennummer֏ContainerItemText֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏1֏0֏֏False֏0907e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Kundenkennung֏ContainerItemUserName֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏2֏0֏֏False֏0a07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Kundenpasswort֏ContainerItemPassword֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏3֏0֏֏False֏0b07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Vertragsdaten֏ContainerItemHeader֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏4֏0֏֏False֏0c07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Handynummer֏ContainerItemPhone֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏5֏0֏֏False֏0d07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾PIN֏ContainerItemPassword֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏6֏0֏֏False֏0e07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾PUK֏ContainerItemPassword֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏7֏0֏֏False֏0f07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Hotline Nummer֏ContainerItemPhone֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏8֏0֏֏False֏1007e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Vertragsabschluss֏ContainerItemDate֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏9֏0֏֏False֏1107e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Vertragsende֏ContainerItemDate֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏10֏0֏֏False֏1207e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Nächstmögliche Kündigung֏ContainerItemDate֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏11֏0֏֏False֏1307e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             "﴾Informationen֏ContainerItemMemo֏False֏֏False֏0707e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏12֏0֏֏False֏1407e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 10:25:23֏﴿" +
                             TextQualifier);

            // Unlike the other rows, the third value here combines two field references with
            // literal text between them.
            PreviewItems.Add(TextQualifier +
                             "WLAN" + TextQualifier + SelectedSeparator + TextQualifier +
                             "Beschreibung von WLAN" + TextQualifier + SelectedSeparator + TextQualifier +
                             "field:Beschreibung|: |field:Netzwerkname (SSID)" + TextQualifier + SelectedSeparator + TextQualifier +
                             "05.05.2017 10:29" + TextQualifier + SelectedSeparator + TextQualifier + "" +
                             TextQualifier + SelectedSeparator + TextQualifier +
                             "﴾Beschreibung֏ContainerItemText֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏0֏0֏֏False֏3a07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Basisstation֏ContainerItemHeader֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏1֏0֏֏False֏3b07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Gerätename֏ContainerItemText֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏2֏0֏֏False֏3c07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Benutzername֏ContainerItemUserName֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏3֏0֏֏False֏3d07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Passwort֏ContainerItemPassword֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏4֏0֏֏False֏3e07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾IP-Adresse֏ContainerItemIp֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏5֏0֏֏False֏3f07e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Netzwerk֏ContainerItemHeader֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏6֏0֏֏False֏4007e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Netzwerkname (SSID)֏ContainerItemText֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏7֏0֏֏False֏4107e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Netzwerkschlüssel֏ContainerItemPassword֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏8֏0֏֏False֏4207e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Authentifizierung֏ContainerItemText֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏9֏0֏֏False֏4307e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Ort des Netzwerks֏ContainerItemText֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏10֏0֏֏False֏4407e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             "﴾Informationen֏ContainerItemMemo֏False֏֏False֏3907e15d-6c31-e711-9c11-305a3a461b05֏ContainerItemDescHighlightNone֏֏֏False֏0֏0֏֏False֏11֏0֏֏False֏4507e15d-6c31-e711-9c11-305a3a461b05֏05.05.2017 13:43:50֏﴿" +
                             TextQualifier);
        }
        
        /// <summary>
        /// Returns 0 when there is no session, so the wizard sees an empty selection instead of
        /// failing on a null session.
        /// </summary>
        protected override int GetCount(ContainerListFilter listFilter)
        {
            return Session?.ContainerHandler.GetContainerCount(JalrotorContainerType.ContainerFormular, listFilter) ?? 0;
        }

        protected override IList<JalrotorContainer> GetList(ContainerListFilter listFilter)
        {
            // Restricts the query to form containers; without a session this returns null rather
            // than an empty list, so callers must allow for null.
            return Session?.ContainerHandler.GetContainerList(
                JalrotorContainerType.ContainerFormular, listFilter, null);
        }

        protected override AlleRo.JalrotorEntityObjectType[] EntityObjectTypes
        {
            get
            {
                // Returns a new one-element array on every read, so callers cannot change a shared
                // instance.
                return new[] { AlleRo.JalrotorEntityObjectType.EntityObjectTypeFormular };
            }
        }
        
        #endregion

        #region Export Logic

        /// <summary>fields from a container that should be exported</summary>
        private static string[] GetImportFields()
        {
            // The order here fixes the column order of the export: Name is column 0 and Items is
            // column 5, and GetCsvColumnHeaders derives its indexes from this array.
            return new[]
            {
                nameof(JalrotorContainer.Name),
                nameof(JalrotorContainer.Description),
                nameof(JalrotorContainer.ContainerInfoConfig),
                nameof(JalrotorContainer.TimeStamp),
                nameof(JalrotorContainer.ValidTimeStamp),
                nameof(JalrotorContainer.Items),
            };
        }

        /// <summary>
        /// Maps each export field name to its column index, for example Name to 0, TimeStamp to 3
        /// and Items to 5; RunCsvExport uses the count for the table width and the keys as header
        /// names.
        /// </summary>
        private static Dictionary<string, int> GetCsvColumnHeaders()
        {
            var importFields = GetImportFields();
            
            // ToDictionary throws on a duplicate key, so adding the same field name twice to
            // GetImportFields would fail here at export time.
            return importFields.ToDictionary(
                d => d,
                d => Array.IndexOf(importFields, d));
        }
        
        /// <summary>gets the containeritems and adds any errors accordingly</summary>
        private List<JalrotorContainerItem> GetContainerItemsWithRightsAndAddErrors(ProgressTask task, JalrotorContainer form)
        {
            // Collects only the items that pass the export-right check; items that fail are
            // reported and left out, they do not stop the container.
            var items = new List<JalrotorContainerItem>();
            
            // The container name is looked up once and reused in every error text for its items.
            var containerName = form.DataName();
            
            foreach (var containerItem in form.Items)
            {
                try
                {
                    // A missing right is raised as an exception so it runs through the same catch
                    // as any other error from CheckRights and is reported the same way.
                    if (!containerItem.CheckRights(SessionId, Rights.RightExport))
                        throw new JalrotorExceptionRight(
                        "VerifyObjectRight: No export right",
                        JalrotorExceptionCode.RIGHT_EXPORT);
                    items.Add(containerItem);
                }
                catch (Exception ex)
                {
                    // The error text names both the container and the field, and the item id is
                    // attached so the task can point at the exact item; the loop then continues
                    // with the next item.
                    var currItemErrorText = string.Format(FormularExportWizardViewRessource.FormularFieldErrorText,
                        containerName, containerItem.DataName());
                    task.AddError(
                        ExceptionHelper.GetExceptionText(ex),
                        currItemErrorText,
                        containerItem.Id);
                }
            }

            // May be empty when no item passes, which GetContainerItemsString turns into an empty
            // cell.
            return items;
        }
        
        /// <summary>
        /// Flattens all items of one container into a single string for the items column; null or
        /// empty input gives an empty string rather than null.
        /// </summary>
        private string GetContainerItemsString(ICollection<JalrotorContainerItem> containerItems)
        {
            if (containerItems == null || containerItems.Count == 0)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();

            // Each item writes 26 properties in a fixed order, so anything that reads this text
            // back depends on that order; inserting or moving a property shifts every value after
            // it.
            foreach (var containerItem in containerItems)
            {
                // Name is the only property written with the first flag set and ValueInt the only
                // one written with the last flag set, which marks where each item's group starts
                // and ends.
                WriteProperty(sb, containerItem.Name, true, false, true);
                WriteProperty(sb, containerItem.ContainerItemType.ToString(), false, false, true);
                WriteProperty(sb, containerItem.AllowOnlyGeneratedPasswords.ToString(), false, false, true);
                WriteProperty(sb, containerItem.AllowedChars, false, false, true);
                WriteProperty(sb, containerItem.CheckPolicy.ToString(), false, false, true);
                WriteProperty(sb, containerItem.ContainerId.ToString(), false, false, true);
                WriteProperty(sb, containerItem.ContainerItemDescHighlightType.ToString(), false, false, true);
                WriteProperty(sb, containerItem.Description, false, false, true);
                // The list values are already text produced by WriteProperty in
                // GetListItemsString, and this is the only property passed false as the final
                // argument.
                WriteProperty(sb, GetListItemsString(containerItem.ListItems), false, false, false);
                WriteProperty(sb, containerItem.Mandatory.ToString(), false, false, true);
                WriteProperty(sb, containerItem.MinLength.ToString(), false, false, true);
                WriteProperty(sb, containerItem.MaxLength.ToString(), false, false, true);
                // A null PolicyId passes null on to WriteProperty instead of a text value.
                WriteProperty(sb, containerItem.PolicyId?.ToString() ?? null, false, false, true);
                WriteProperty(sb, containerItem.NoPermission.ToString(), false, false, true);
                WriteProperty(sb, containerItem.Position.ToString(), false, false, true);
                WriteProperty(sb, containerItem.Quality.ToString(), false, false, true);
                WriteProperty(sb, containerItem.Regex, false, false, true);
                WriteProperty(sb, containerItem.SecretValueRequiredReason.ToString(), false, false, true);
                WriteProperty(sb, containerItem.Id.ToString(), false, false, true);
                // Dates use the current culture, so the same data exported under a different
                // culture setting produces different text.
                WriteProperty(sb, containerItem.TimeStamp.ToString(CultureInfo.CurrentCulture), false, false, true);
                WriteProperty(sb, containerItem.ValidTimeStamp?.ToString(CultureInfo.CurrentCulture), false, false, true);
                WriteProperty(sb, containerItem.Value, false, false, true);
                // The nullable value properties pass null through when unset, leaving it to
                // WriteProperty how an empty value appears.
                WriteProperty(sb, containerItem.ValueBool?.ToString(), false, false, true);
                WriteProperty(sb, containerItem.ValueDate?.ToString(CultureInfo.CurrentCulture), false, false, true);
                WriteProperty(sb, containerItem.ValueDecimal?.ToString(), false, false, true);
                WriteProperty(sb, containerItem.ValueInt?.ToString(), false, true, true);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes the list values as one sequence, with the flags marking the first and last
        /// element; null or empty input gives an empty string.
        /// </summary>
        private string GetListItemsString(IReadOnlyList<string> listItems)
        {
            if (listItems == null || listItems.Count == 0)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();

            // Example: three values give maxIndex 2, so index 0 is first only, index 1 is neither
            // and index 2 is last only; a single value is both first and last.
            var maxIndex = listItems.Count - 1;
            for (int i = 0; i < listItems.Count; i++)
            {
                bool first = i == 0;
                bool last = i == maxIndex;
                
                WriteProperty(sb, listItems[i], first, last, true);
            }

            return sb.ToString();
        }
        
        /// <summary>
        /// Performs the full export: every check runs before any progress is shown, so a failing
        /// precondition throws without writing a file.
        /// </summary>
        protected override void RunCsvExport(IList<JalrotorContainer> items, ProgressTask task)
        {
            // The folder must already exist; nothing here creates it.
            if (!DoesDirectoryExists(ExportPath))
                throw new JalrotorException("Invalid export path!", JalrotorExceptionCode.DIRECTORY_NONEXISTENT);
            
            if (!HasWriteAccessToFolder(ExportPath))
                throw new JalrotorException("Not write access to the export path!",
                    JalrotorExceptionCode.NO_ACCESS_RIGHTS);
            
            // The export option is read from the session's option handler, and a false result
            // stops the export even when the path checks pass.
            if (!Session.OptionHandler.GetBoolOption("UserRightOptionExport", false, true, false))
                throw new JalrotorException("No right to export!", JalrotorExceptionCode.USER_RIGHT_EXPORT);

            // An empty or null selection is rejected explicitly, so a file is never written
            // without data rows.
            if (items == null || items.Count == 0)
            {
                throw new JalrotorException("RunCsvExport - No Items", JalrotorExceptionCode.INVALID_PARAMETER);
            }
            
            task.SetProgressInfo(FormularExportWizardViewRessource.ProgressPrepareFormulars, true);

            // Despite its name this is the field-to-column dictionary, used for both the table
            // width and the lookup of each column index.
            var headersHashSet = GetCsvColumnHeaders();

            // One row per container and one column per export field; cells that are never set stay
            // null.
            var exportData = new string[items.Count, headersHashSet.Count];

            // Shared row counter for the callback below; it must advance exactly once per
            // container so that each container writes into its own row.
            int exportDataIndex = 0;

            task.Foreach(items,
                (container, handle) =>
                {
                    try
                    {
                        // The right is checked on the row's container before any cell is written,
                        // so a refused container leaves its whole row null.
                        if (!items[exportDataIndex].CheckRights(SessionId, Rights.RightExport))
                            throw new JalrotorExceptionRight("VerifyObjectRight: No export right", JalrotorExceptionCode.RIGHT_EXPORT);

                        // The five plain fields are collected as name/value pairs so the loop
                        // below can look up each column by name; timestamps use the current
                        // culture and a missing ValidTimeStamp gives null.
                        var valueTuples = new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>(nameof(JalrotorContainer.Name), container.Name),
                            new Tuple<string, string>(nameof(JalrotorContainer.Description), container.Description),
                            new Tuple<string, string>(nameof(JalrotorContainer.ContainerInfoConfig), container.ContainerInfoConfig),
                            new Tuple<string, string>(nameof(JalrotorContainer.TimeStamp), container.TimeStamp.ToString(CultureInfo.CurrentCulture)),
                            new Tuple<string, string>(nameof(JalrotorContainer.ValidTimeStamp), container.ValidTimeStamp?.ToString(CultureInfo.CurrentCulture))
                        };
                        
                        // Every plain value first has characters outside extended ASCII removed
                        // and then the text qualifier escaped, in that order, before it is stored
                        // in its column.
                        foreach (var tuple in valueTuples)
                        {
                            var jalrotorContainerValue = RemoveNonExtendedAsciiChars(tuple.Item2);
                            jalrotorContainerValue = EscapeTextQualifier(jalrotorContainerValue);
                            
                            exportData[exportDataIndex, headersHashSet[tuple.Item1]] = jalrotorContainerValue;
                        }
                        
                        // Item-level rights are checked separately, so one refused field is
                        // reported and dropped while the rest of the container is still exported.
                        var containerItems = this.GetContainerItemsWithRightsAndAddErrors(
                            task,
                            items[exportDataIndex]);

                        var containerItemsString = GetContainerItemsString(containerItems);
                        // The items text is stored as built and does not pass through the
                        // character filter and escaping applied to the other five columns.
                        exportData[exportDataIndex, headersHashSet[nameof(JalrotorContainer.Items)]] = containerItemsString;
                    }
                    finally
                    {
                        // Advancing in finally keeps the counter aligned with the containers even
                        // when the body throws, so a later container never writes into an earlier
                        // container's row.
                        exportDataIndex++;
                    }
                },
                new ProgressLoopBehaviour<JalrotorContainer>
                {
                    DataNameSelector = container
                        => string.Format(FormularExportWizardViewRessource.FormularErrorText, container.DataName()),
                    DataProgressInfoSelector = container
                        => string.Format(FormularExportWizardViewRessource.ProgressFormularItem, container.DataName())
                },
                false);

            // The dictionary keys become the header names and the table becomes the rows; rows of
            // containers that failed still reach this call with null cells.
            var csvText = GetCsvExportText(headersHashSet.Keys.ToList(), exportData);
            // The file name comes from the resources and is joined to ExportPath with a backslash,
            // so every run writes to the same file name in the chosen folder.
            var exportCsvPath = ExportPath + "\\" + FormularExportWizardViewRessource.CSVExportFilename;
            WriteCsvTextToFile(exportCsvPath, csvText);
        }

        #endregion
    }
}
