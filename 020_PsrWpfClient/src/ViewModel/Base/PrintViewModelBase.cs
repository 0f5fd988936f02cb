using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio;
using AlleLio.Language;
using PsrServiceClientLayer;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using PsrWpfClient.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Viewmodel base for content printing.
    /// </summary>
    public abstract class PrintViewModelBase<T, TFilter> : PsrViewModelBase where T : JalrotorData where TFilter : ListFilter
    {
        /// <summary>
        /// Printing model reference.
        /// </summary>
        protected readonly PrintModelBase<T, TFilter> PrintModelBase;

        /// <summary>
        /// Rich edit reference.
        /// </summary>
        public RichEditControl RichEditControl { get; set; }

        /// <summary>
        /// Actual item reference.
        /// </summary>
        public PrintExtendedItemHelper ActualPrintExtendedItem { get; set; }

        /// <summary>
        /// Table reference.
        /// </summary>
        public Table Table { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected PrintViewModelBase(PrintModelBase<T, TFilter> printModelBase) : base(null)
        {
            // Fails at construction so every later PrintModelBase access can assume a model is
            // present.
            PrintModelBase = printModelBase ?? throw new ArgumentNullException("printModelBase");
        }

        /// <summary>
        /// "No items for printing" message.
        /// </summary>
        protected abstract string PrintNoItemsMessage { get; }

        /// <summary>
        /// "No items for tabular printing" message.
        /// </summary>
        protected abstract string PrintNoItemsTabularMessage { get; }

        /// <summary>
        /// "No items for printing" title.
        /// </summary>
        protected abstract string PrintNoItemsTitle { get; }

        /// <summary>
        /// "Printing has errors" message.
        /// </summary>
        public abstract string PrintErrorsTitle { get; }

        /// <summary>
        /// Shows "no items" related message box.
        /// </summary>
        protected void ShowMessagesForNoItems(bool isTabular)
        {
            // The message is picked on the calling thread; only the dialog itself is dispatched to
            // the UI thread.
            var message = isTabular ? PrintNoItemsTabularMessage : PrintNoItemsMessage;
            RunOnUiThread(() =>
            {
                JalrotorMessageBoxHelper.ShowDialog(message, PrintNoItemsTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, OptionWpfHelper.ApplicationUiScale);
            });
        }

        /// <summary>
        /// Tabular print create.
        /// </summary>
        public bool CreateTable()
        {
            var tableHelper = PrintModelBase.TableHelper;
            // Nothing is built when there are no columns or no rows, so RichEditControl and Table
            // keep whatever they held before and the caller gets false.
            if (tableHelper == null || tableHelper.Columns.Count == 0 || tableHelper.Rows.Count == 0)
            {
                return false;
            }
            // Create a rich edit control
            RichEditControl = CreateRichEditControl();
            // All document edits up to the closing EndUpdate are batched. Every path after this
            // point must reach that EndUpdate, or the document stays locked for updates.
            RichEditControl.Document.BeginUpdate();
            // Rich edit - create table view styles
            CreateTableStylesTableView();
            // Rich edit - create header
            CreateHeader();
            // Create a table at the end of the document
            var rowsCount = tableHelper.Rows.Count;
            var columnsCount = tableHelper.Columns.Count;
            // The table is created with one row per data row. FillTable then inserts the
            // column-name row in front of them, so three data rows give a four-row table.
            Table = RichEditControl.Document.Tables.Create(RichEditControl.Document.Selection.Start, rowsCount, columnsCount, AutoFitBehaviorType.FixedColumnWidth);
            Table.BeginUpdate();
            // The table's left padding is copied into the paragraphs' left indent before the
            // padding is set to zero, so text keeps the same offset from the border. Reversing
            // these steps would copy a padding of zero.
            var paragraphs = RichEditControl.Document.BeginUpdateParagraphs(Table.Range);
            paragraphs.LeftIndent = Table.LeftPadding;
            RichEditControl.Document.EndUpdateParagraphs(paragraphs);

            Table.LeftPadding = 0;
            Table.RightPadding = 0;
            // Fill in the table
            FillTable(Table, tableHelper);
            // Set table cells style
            Table.ForEachCell((cell, row, column) =>
            {
                cell.LeftPadding = 0;
                cell.RightPadding = 0;
            });
            // Fixed layout stops the table from resizing columns to fit their content.
            Table.TableLayout = TableLayoutType.Fixed;
            // Complete modifying the table
            Table.EndUpdate();
            // Set styles for the table
            ApplyStylesTableView();
            // Set borders for the table
            ApplyBordersTableView();
            // Rich edit - create footer
            CreateFooter();
            // Complete modifying the RichEditControl document
            RichEditControl.Document.EndUpdate();
            return true;
        }

        /// <summary>
        /// Extended in place of tabular print create.
        /// </summary>
        public bool CreateExtended()
        {
            // An empty item list means no record tables, and the caller gets false.
            var printExtendedHelper = PrintModelBase.PrintExtendedHelper;
            if (printExtendedHelper == null || printExtendedHelper.Items.Count == 0)
            {
                return false;
            }
            // Create a rich edit control
            RichEditControl = CreateRichEditControl();
            RichEditControl.Document.BeginUpdate();
            // Rich edit - create table view styles
            CreateTableStylesExtendedView();
            // Rich edit - create header
            CreateHeader();
            // Create a RichEdit table for every item at the end of the document
            foreach (var item in printExtendedHelper.Items)
            {
                ActualPrintExtendedItem = item;
                // Two columns: the caption in column 0 and the value in column 1. There is one row
                // per cell item here, and FillExtended adds the caption row on top.
                Table = RichEditControl.Document.Tables.Create(RichEditControl.Document.Selection.Start, item.CellItems.Count, 2, AutoFitBehaviorType.FixedColumnWidth);
                Table.TableLayout = TableLayoutType.Fixed;
                Table.BeginUpdate();
                var paragraphs = RichEditControl.Document.BeginUpdateParagraphs(Table.Range);
                paragraphs.LeftIndent = Table.LeftPadding;
                RichEditControl.Document.EndUpdateParagraphs(paragraphs);

                Table.LeftPadding = 0;
                Table.RightPadding = 0;
                // Fill in the table
                FillExtended(Table, item);
                // Set table cells style
                Table.ForEachCell((cell, row, column) =>
                {
                    // This runs after FillExtended has inserted the caption row, so row 0 is that
                    // caption row and is excluded. Only field rows get the fixed caption-column
                    // width.
                    if (column == 0 && row != 0)
                    {
                        cell.PreferredWidth = 500;
                    }

                    cell.LeftPadding = 0;
                    cell.RightPadding = 0;
                });
                // Both cells of the caption row are merged so the record caption spans the full
                // width. This must happen after the caption row has been inserted.
                Table.MergeCells(Table.FirstRow.FirstCell, Table.FirstRow.LastCell);
                foreach (var cell in Table.FirstRow.Cells)
                {
                    cell.BackgroundColor = Color.Gray;
                }
                // Complete modifying the table
                Table.EndUpdate();
                // Set styles for the table
                ApplyStylesExtendedView();
                // Set borders for the table
                ApplyBordersExtendedView();
                // A non-breaking space after each record table keeps it apart from the next
                // record's table, so consecutive records do not join into one table.
                RichEditControl.Document.InsertText(Table.Range.End, '\u00a0'.ToString());
            }
            // Rich edit - create footer
            CreateFooter();
            // Complete modifying the RichEditControl document
            RichEditControl.Document.EndUpdate();
            return true;
        }

        /// <summary>
        /// Creates rich edit control.
        /// </summary>
        private RichEditControl CreateRichEditControl()
        {
            // Open and New are hidden and the ribbon's application button is removed. The user
            // works only on the generated document.
            var result = new RichEditControl { CommandBarStyle = CommandBarStyle.Ribbon };
            result.Options.Behavior.Open = DocumentCapability.Hidden;
            result.Options.Behavior.CreateNew = DocumentCapability.Hidden;
            result.RibbonActions.Add(new DevExpress.Xpf.Bars.UpdateAction { PropertyName = "ShowApplicationButton", Value = false });
            return result;
        }

        /// <summary>
        /// Creates rich edit control header.
        /// </summary>
        private void CreateHeader()
        {
            // The header is written only into the first section.
            var document = RichEditControl.Document.Sections[0].BeginUpdateHeader();

            // Add view header
            var rngType = document.InsertText(document.CreatePosition(0), PrintModelBase.ViewType ?? "");

            // Add header text
            var rng = document.InsertText(rngType.End, $"{'\t'}{Global.ApplicationName}\n");
            // This text goes into the header as separate lines for the database and the module,
            // after the title line.
            document.InsertText(rng.End,
                PrintBaseViewResource.HeaderDatabase + PrintModelBase.DataBaseName + "\n" +
                PrintBaseViewResource.HeaderModule + PrintModelBase.ModuleName + "\n");
            // Only the paragraph holding the view type and application name is formatted. The 8pt
            // size and the tab stop affect that title line, not the database and module lines.
            var paragraphs = document.BeginUpdateParagraphs(document.Paragraphs
                .Get(rng.Start).Range);
            // Set the font of the page title
            paragraphs.Style.FontSize = 8f;
            var tabs = paragraphs.BeginUpdateTabs(false);
            // Add a tab stop at 6.0''
            var tab = new TabInfo
            {
                Alignment = TabAlignmentType.Left,
                Position = DevExpress.Office.Utils.Units.InchesToDocumentsF(6f)
            };
            // With the tab stop at 6 inches, the text after the tab (the application name in the
            // header, the page counter in the footer) starts at that position.
            tabs.Add(tab);
            paragraphs.EndUpdateTabs(tabs);
            // Complete modifying the Paragraphs object
            document.EndUpdateParagraphs(paragraphs);
            // Complete editing the Header
            RichEditControl.Document.Sections[0].EndUpdateHeader(document);
        }

        /// <summary>
        /// Creates rich edit control footer.
        /// </summary>
        private void CreateFooter()
        {
            // Like the header, the footer exists only in the first section.
            var document = RichEditControl.Document.Sections[0].BeginUpdateFooter();

            var rng = document.InsertText(document.CreatePosition(0), PrintModelBase.CreationInformation ?? "");

            // Add footer text
            var rngType = document.InsertText(rng.End, "\t" + PrintBaseViewResource.Page);
            // The fields are appended at the end of the footer, so the line reads: creation info,
            // tab, page label, PAGE, " of ", NUMPAGES.
            document.Fields.Create(document.Range.End, "PAGE");
            document.AppendText(" " + PrintBaseViewResource.Of + " ");
            document.Fields.Create(document.Range.End, "NUMPAGES");
            // The fields are updated so PAGE and NUMPAGES show numbers instead of empty results.
            document.Fields.Update();
            var paragraphs = document.BeginUpdateParagraphs(document.Paragraphs
                .Get(rngType.Start).Range);
            // Set the font of the page title
            paragraphs.Style.FontSize = 8f;
            var tabs = paragraphs.BeginUpdateTabs(false);
            // Add a tab stop at 6.0''
            var tab = new TabInfo
            {
                Alignment = TabAlignmentType.Left,
                Position = DevExpress.Office.Utils.Units.InchesToDocumentsF(6f)
            };
            tabs.Add(tab);
            paragraphs.EndUpdateTabs(tabs);
            // Complete modifying the Paragraphs object
            document.EndUpdateParagraphs(paragraphs);
            // Complete editing the Footer
            RichEditControl.Document.Sections[0].EndUpdateFooter(document);
        }

        /// <summary>
        /// Fills rich edit control table.
        /// </summary>
        private void FillExtended(Table table, PrintExtendedItemHelper item)
        {
            // At this point the table has exactly one row per cell item, so rowIndex maps directly
            // onto item.CellItems. The caption row is added only after this loop.
            for (var rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
            {
                var tableRow = table.Rows[rowIndex];
                var captionCell = tableRow.Cells[0];
                var valueCell = tableRow.Cells[1];
                var captionTableDocument = captionCell.Range.BeginUpdateDocument();
                var captionRange = captionTableDocument.InsertSingleLineText(captionCell.Range.Start,
                    item.CellItems[rowIndex].FieldName);
                var valueTableDocument = valueCell.Range.BeginUpdateDocument();
                var valueRange = captionTableDocument.InsertText(valueCell.Range.Start, item.CellItems[rowIndex].Value);
                captionRange.EndUpdateDocument(captionTableDocument);
                valueRange.EndUpdateDocument(valueTableDocument);
            }
            // Insert into the first row header
            var tableRowNameHeader = table.Rows.InsertBefore(table.FirstRow.Index);
            var tableRowNameHeaderDocument = tableRowNameHeader.Range.BeginUpdateDocument();
            var headerText = item.Caption;
            // When an organisation unit name is set, it is appended in parentheses, so caption "X"
            // with unit "U" becomes "X (U)".
            if (!String.IsNullOrEmpty(item.AssignedOrganisationUnitName))
            {
                headerText = $"{headerText} ({item.AssignedOrganisationUnitName})";
            }
            tableRowNameHeaderDocument.InsertSingleLineText(tableRowNameHeader.Range.Start, headerText).
                EndUpdateDocument(tableRowNameHeaderDocument);
        }
        /// <summary>
        /// Fills rich edit control table.
        /// </summary>
        private void FillTable(Table table, TableHelper tableHelper)
        {
            // The column-name row becomes row 0. Data rows then start at index 1, which is why
            // InsertCellValues reads rowValues[row - 1].
            InsertColumnNameValues(table.Rows.InsertBefore(0), tableHelper.Columns);
            InsertCellValues(table.Rows.ToList(), tableHelper.Rows);
        }

        /// <summary>
        /// Inserts column names and values to the rich edit control table row.
        /// </summary>
        private void InsertColumnNameValues(TableRow row, List<TableColumnHelper> columnValues)
        {
            // The loop runs over the table's cells, so columnValues must have at least as many
            // entries as the table has columns.
            for (var column = 0; column < row.Cells.Count; column++)
            {
                row.Cells[column].BackgroundColor = columnValues[column].BackgroundColor;
                var tableDocument = row.Cells[column].Range.BeginUpdateDocument();
                var text = columnValues[column].Value;
                // This marker value is compared literally, and the column caption is replaced with
                // the localized organisation unit label.
                if (text == "{_d4fed155-4216-404f-be2c-da5d99554880_}")
                {
                    text = PrintBaseViewResource.OrganisationUnit;
                }
                var range = tableDocument.InsertSingleLineText(row.Cells[column].Range.Start, text);
                range.EndUpdateDocument(tableDocument);
            }
        }
        /// <summary>
        /// Inserts cell values to the rich edit control table rows.
        /// </summary>
        private void InsertCellValues(List<TableRow> rows, List<TableRowHelper> rowValues)
        {
            // Starting at 1 skips the column-name row. Table row 1 maps to rowValues[0], and the
            // last table row maps to the last data row.
            for (var row = 1; row < rows.Count; row++)
            {
                if (!rows[row].IsFirst)
                {
                    var tableRow = rows[row];
                    for (var column = 0; column < tableRow.Cells.Count; column++)
                    {
                        var cell = tableRow.Cells[column];
                        // Each data cell takes its background colour from its own cell helper, so
                        // colours can differ per cell.
                        cell.BackgroundColor = rowValues[row - 1].CellItems[column].BackgroundColor;
                        var tableDocument = cell.Range.BeginUpdateDocument();
                        var range = tableDocument.InsertText(cell.Range.Start, rowValues[row - 1].CellItems[column].Value);
                        range.EndUpdateDocument(tableDocument);
                    }
                }
            }
        }
        /// <summary>
        /// Rich edit - create table view styles.
        /// </summary>
        public virtual void CreateTableStylesTableView()
        {
            // Create a table style
            var tableStyle = RichEditControl.Document.TableStyles.CreateNew();
            // The style name "MainStyle" is the key ApplyStylesTableView uses to look the style up
            // again.
            tableStyle.FontName = "Verdana";
            tableStyle.Name = "MainStyle";
            tableStyle.CellBottomPadding = 10;
            tableStyle.CellLeftPadding = 10;
            tableStyle.CellRightPadding = 10;
            tableStyle.CellTopPadding = 10;
            RichEditControl.Document.TableStyles.Add(tableStyle);

            // Create a paragraph style for tables
            var paragraphStyleCaption = RichEditControl.Document.ParagraphStyles.CreateNew();
            // "CaptionStyle" and "FontStyle" are looked up by name when styles are applied.
            // Renaming them here requires the same change there.
            paragraphStyleCaption.Name = "CaptionStyle";
            paragraphStyleCaption.Bold = true;
            // The font size comes from the user's print option for the current session.
            tableStyle.FontSize = OptionHelper.GetInstance(App.Client.SessionId).PrintFontSize;
            paragraphStyleCaption.ForeColor = Color.White;
            RichEditControl.Document.ParagraphStyles.Add(paragraphStyleCaption);

            // Create a paragraph style for the font
            var paragraphStyleFont = RichEditControl.Document.ParagraphStyles.CreateNew();
            paragraphStyleFont.Name = "FontStyle";
            tableStyle.FontSize = OptionHelper.GetInstance(App.Client.SessionId).PrintFontSize;
            paragraphStyleFont.ForeColor = Color.Black;
            RichEditControl.Document.ParagraphStyles.Add(paragraphStyleFont);
        }

        /// <summary>
        /// Rich edit - apply styles to the table view.
        /// </summary>
        public virtual void ApplyStylesTableView()
        {
            // Apply styles for the table
            Table.Style = RichEditControl.Document.TableStyles["MainStyle"];
            // Row 0 holds the column names and gets the caption style. All other rows get the
            // plain font style.
            Table.ForEachCell((cell, row, column) =>
            {
                if (row == 0)
                {
                    // First row setting style
                    RichEditControl.Document.Paragraphs.Get(cell.ContentRange.Start).Style = RichEditControl.Document.ParagraphStyles["CaptionStyle"];
                }
                else
                {
                    // Other rows setting style
                    RichEditControl.Document.Paragraphs.Get(cell.ContentRange.Start).Style = RichEditControl.Document.ParagraphStyles["FontStyle"];
                }
            });
        }

        /// <summary>
        /// Rich edit - apply borders to the table view.
        /// </summary>
        public virtual void ApplyBordersTableView()
        {
            // The outer borders and the inner grid all use a thick line style with a thickness of
            // 1, so every cell is boxed the same way.
            Table.Borders.Bottom.LineThickness = 1;
            Table.Borders.Bottom.LineStyle = TableBorderLineStyle.Thick;
            Table.Borders.Top.LineThickness = 1;
            Table.Borders.Top.LineStyle = TableBorderLineStyle.Thick;
            Table.Borders.Right.LineThickness = 1;
            Table.Borders.Right.LineStyle = TableBorderLineStyle.Thick;
            Table.Borders.Left.LineThickness = 1;
            Table.Borders.Left.LineStyle = TableBorderLineStyle.Thick;

            Table.Borders.InsideHorizontalBorder.LineThickness = 1;
            Table.Borders.InsideHorizontalBorder.LineStyle = TableBorderLineStyle.Thick;

            Table.Borders.InsideVerticalBorder.LineThickness = 1;
            Table.Borders.InsideVerticalBorder.LineStyle = TableBorderLineStyle.Thick;
        }

        /// <summary>
        /// Rich edit - create extended view styles.
        /// </summary>
        public virtual void CreateTableStylesExtendedView()
        {
            // Create a table style
            var tableStyle = RichEditControl.Document.TableStyles.CreateNew();
            tableStyle.FontName = "Verdana";
            // The extended view uses the same style names as the table view, so the shared apply
            // methods can find them.
            tableStyle.Name = "MainStyle";
            tableStyle.CellBottomPadding = 10;
            tableStyle.CellLeftPadding = 10;
            tableStyle.CellRightPadding = 10;
            tableStyle.CellTopPadding = 10;
            RichEditControl.Document.TableStyles.Add(tableStyle);

            // Create a paragraph style for tables
            var paragraphStyleCaption = RichEditControl.Document.ParagraphStyles.CreateNew();
            paragraphStyleCaption.Name = "CaptionStyle";
            tableStyle.FontSize = OptionHelper.GetInstance(App.Client.SessionId).PrintFontSize;
            paragraphStyleCaption.Bold = true;
            paragraphStyleCaption.ForeColor = Color.White;
            RichEditControl.Document.ParagraphStyles.Add(paragraphStyleCaption);

            // Create a paragraph style for the font
            var paragraphStyleFont = RichEditControl.Document.ParagraphStyles.CreateNew();
            paragraphStyleFont.Name = "FontStyle";
            tableStyle.FontSize = OptionHelper.GetInstance(App.Client.SessionId).PrintFontSize;
            paragraphStyleFont.ForeColor = Color.Black;
            RichEditControl.Document.ParagraphStyles.Add(paragraphStyleFont);
        }

        /// <summary>
        /// Rich edit - apply styles to the extended view.
        /// </summary>
        public virtual void ApplyStylesExtendedView()
        {
            // Apply styles for the table
            Table.Style = RichEditControl.Document.TableStyles["MainStyle"];
            // Row 0 is the record caption row and gets the caption style. The field rows below it
            // get the plain font style.
            Table.ForEachCell((cell, row, column) =>
            {
                if (row == 0)
                {
                    // First row setting style
                    RichEditControl.Document.Paragraphs.Get(cell.ContentRange.Start).Style = RichEditControl.Document.ParagraphStyles["CaptionStyle"];
                }
                else
                {
                    // Other rows setting style
                    RichEditControl.Document.Paragraphs.Get(cell.ContentRange.Start).Style = RichEditControl.Document.ParagraphStyles["FontStyle"];
                }
            });
        }

        /// <summary>
        /// Rich edit - apply borders to the extended view.
        /// </summary>
        public virtual void ApplyBordersExtendedView()
        {
            Table.Borders.Bottom.LineThickness = 1;
            Table.Borders.Bottom.LineStyle = TableBorderLineStyle.Thick;
            Table.Borders.Top.LineThickness = 1;
            Table.Borders.Top.LineStyle = TableBorderLineStyle.Thick;
            Table.Borders.Right.LineThickness = 1;
            Table.Borders.Right.LineStyle = TableBorderLineStyle.Thick;
            Table.Borders.Left.LineThickness = 1;
            Table.Borders.Left.LineStyle = TableBorderLineStyle.Thick;

            Table.Borders.InsideHorizontalBorder.LineThickness = 1;
            Table.Borders.InsideHorizontalBorder.LineStyle = TableBorderLineStyle.Thick;

            Table.Borders.InsideVerticalBorder.LineThickness = 1;
            Table.Borders.InsideVerticalBorder.LineStyle = TableBorderLineStyle.Thick;
        }

        /// <summary>
        /// Initializes, modifies and creates printing RichEdit control.
        /// </summary>
        /// <param name="listFilter">Filter.</param>
        /// <param name="isTabular">Is specified list tabular.</param>
        /// <param name="task">Product runner progress task.</param>
        public bool InitializeAndCreateByFilter(TFilter listFilter, bool isTabular, ProgressTask task)
        {
            // The print right is checked outside the try block. Its exception therefore reaches
            // the caller instead of turning into a false result.
            if (!OptionWpfHelper.GetBoolOption("UserRightOptionCanPrint"))
            {
                throw new JalrotorException("No right to print!", JalrotorExceptionCode.ClientInsufficientRightForPrint);
            }
            try
            {
                // Data loading runs on the calling thread, and only the document building is moved
                // to the UI thread, where the WPF control must be created.
                InitializeByFilter(listFilter, isTabular, task);
                RunOnUiThread(() =>
                {
                    if (isTabular)
                        CreateTable();
                    else
                        CreateExtended();
                });
                return true;
            }
            catch (JalrotorException ex)
            {
                // Only an empty server result shows the no-items dialog. Other JalrotorException
                // codes just return false, and other exception types propagate to the caller.
                if (ex.ExceptionCode == JalrotorExceptionCode.ClientServerEmptyResultForPrint)
                {
                    ShowMessagesForNoItems(isTabular);
                }
                return false;
            }
        }

        /// <summary>
        /// Initializes, modifies and creates printing RichEdit control.
        /// </summary>
        /// <param name="items">Items.</param>
        /// <param name="isTabular">Is specified list tabular.</param>
        /// <param name="task">Product runner progress task.</param>
        public bool InitializeAndCreateByItems(IList<T> items, bool isTabular, ProgressTask task)
        {
            // The same right check as for printing by filter, and it is also thrown before any
            // data is loaded.
            if (!OptionWpfHelper.GetBoolOption("UserRightOptionCanPrint"))
            {
                throw new JalrotorException("No right to print!", JalrotorExceptionCode.ClientInsufficientRightForPrint);
            }
            try
            {
                InitializeByItems(items, isTabular, task);
                RunOnUiThread(() =>
                {
                    if (isTabular)
                        CreateTable();
                    else
                        CreateExtended();
                });
                return true;
            }
            catch (JalrotorException ex)
            {
                // An empty result shows the message that matches the chosen print type, tabular or
                // extended.
                if (ex.ExceptionCode == JalrotorExceptionCode.ClientServerEmptyResultForPrint)
                {
                    ShowMessagesForNoItems(isTabular);
                }
                return false;
            }

        }

        /// <summary>
        /// Initialization method for printing by filter.
        /// </summary>
        /// <param name="listFilter">Selections.</param>
        /// <param name="isTabular">Type of printing.</param>
        private void InitializeByFilter(TFilter listFilter, bool isTabular, ProgressTask task)
        {
            // The tabular flag picks which model helper is filled. CreateTable reads TableHelper
            // and CreateExtended reads PrintExtendedHelper, so the flag must match in both steps.
            if (isTabular)
            {
                PrintModelBase.InitializeTableViewByFilter(listFilter, task);
            }
            else
            {
                PrintModelBase.InitializeExtendedViewByFilter(listFilter, task);
            }
        }

        /// <summary>
        /// Initialization method for printing by items.
        /// </summary>
        /// <param name="items">Items.</param>
        /// <param name="isTabular">Type of printing.</param>
        private void InitializeByItems(IList<T> items, bool isTabular, ProgressTask task)
        {
            // The same split as InitializeByFilter, but starting from items already supplied
            // instead of a filter.
            if (isTabular)
            {
                PrintModelBase.InitializeTableViewByItems(items, task);
            }
            else
            {
                PrintModelBase.InitializeExtendedViewByItems(items, task);
            }
        }
    }
}
