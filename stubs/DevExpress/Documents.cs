// Stands in for DevExpress (RichEdit, Spreadsheet and PDF viewer controls): the document controls and the document API the print views write with.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using Keys = System.Windows.Forms.Keys;

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml, Doc, OpenDocument }
    public enum RichEditRulerVisibility { Auto, Visible, Hidden }
    public enum DocumentCapability { Default, Disabled, Enabled, Hidden }
    public enum CommandBarStyle { None, Ribbon, Bars }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentPosition
    {
        public DocumentPosition(SubDocument document, int offset)
        {
            Document = document;
            Offset = offset;
        }

        public SubDocument Document { get; }
        public int Offset { get; }
        public int ToInt() => Offset;
    }

    public class DocumentRange
    {
        public DocumentRange(SubDocument document, int start, int length)
        {
            Start = new DocumentPosition(document, start);
            End = new DocumentPosition(document, start + length);
        }

        public DocumentPosition Start { get; }
        public DocumentPosition End { get; }
        public int Length => End.Offset - Start.Offset;
        public SubDocument BeginUpdateDocument() => Start.Document;
        public void EndUpdateDocument(SubDocument document) { }
    }

    /// <summary>The text of a document part (body, header, footer or table cell); text goes in at a position of the part that position belongs to.</summary>
    public class SubDocument
    {
        readonly StringBuilder text = new StringBuilder();
        DocumentRange selection;

        public SubDocument()
        {
            Paragraphs = new ParagraphCollection(this);
        }

        public string Text => text.ToString();
        public int Length => text.Length;
        public DocumentRange Range => CreateRange(0, Length);
        public DocumentRange Selection { get { return selection ?? CreateRange(0, 0); } set { selection = value; } }
        public ParagraphCollection Paragraphs { get; }
        public FieldCollection Fields { get; } = new FieldCollection();

        public DocumentPosition CreatePosition(int offset) => new DocumentPosition(this, offset);
        public DocumentRange CreateRange(int start, int length) => new DocumentRange(this, start, length);
        public DocumentRange CreateRange(DocumentPosition start, int length) => new DocumentRange(this, start.Offset, length);

        public DocumentRange InsertText(DocumentPosition position, string value)
        {
            var document = position.Document;
            var offset = Math.Min(position.Offset, document.text.Length);
            document.text.Insert(offset, value ?? "");
            return document.CreateRange(offset, (value ?? "").Length);
        }

        public DocumentRange InsertSingleLineText(DocumentPosition position, string value) => InsertText(position, (value ?? "").Replace("\r", " ").Replace("\n", " "));
        public DocumentRange AppendText(string value) => InsertText(CreatePosition(Length), value);

        public ParagraphProperties BeginUpdateParagraphs(DocumentRange range) => new ParagraphProperties();
        public void EndUpdateParagraphs(ParagraphProperties properties) { }
        public void BeginUpdate() { }
        public void EndUpdate() { }

        public ISearchResult StartSearch(string searchText, SearchOptions options, SearchDirection direction, DocumentRange range) => new SearchResult(this, searchText, options, range);

        internal void SetText(string value)
        {
            text.Clear().Append(value);
        }

        class SearchResult : ISearchResult
        {
            readonly SubDocument document;
            readonly string searchText;
            readonly SearchOptions options;
            readonly int end;
            int next;

            public SearchResult(SubDocument document, string searchText, SearchOptions options, DocumentRange range)
            {
                this.document = document;
                this.searchText = searchText;
                this.options = options;
                next = range.Start.Offset;
                end = range.End.Offset;
            }

            public DocumentRange CurrentResult { get; private set; }

            public bool FindNext()
            {
                var comparison = options.HasFlag(SearchOptions.CaseSensitive) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                var content = document.Text;
                while (next <= end - searchText.Length && searchText.Length > 0)
                {
                    var found = content.IndexOf(searchText, next, end - next, comparison);
                    if (found < 0)
                        break;
                    next = found + 1;
                    var after = found + searchText.Length;
                    if (options.HasFlag(SearchOptions.WholeWord) && (found > 0 && char.IsLetterOrDigit(content[found - 1]) || after < content.Length && char.IsLetterOrDigit(content[after])))
                        continue;
                    CurrentResult = document.CreateRange(found, searchText.Length);
                    return true;
                }
                CurrentResult = null;
                return false;
            }
        }
    }

    public class Document : SubDocument
    {
        public Document()
        {
            Tables = new TableCollection(this);
        }

        public TableCollection Tables { get; }
        public StyleCollection<TableStyle> TableStyles { get; } = new StyleCollection<TableStyle>();
        public StyleCollection<ParagraphStyle> ParagraphStyles { get; } = new StyleCollection<ParagraphStyle>();
        public List<Section> Sections { get; } = new List<Section> { new Section() };
    }

    public class Section
    {
        readonly SubDocument header = new SubDocument();
        readonly SubDocument footer = new SubDocument();

        public SubDocument BeginUpdateHeader() => header;
        public void EndUpdateHeader(SubDocument document) { }
        public SubDocument BeginUpdateFooter() => footer;
        public void EndUpdateFooter(SubDocument document) { }
    }

    public class FieldCollection : List<string>
    {
        public void Create(DocumentPosition position, string code) => Add(code);
        public void Update() { }
    }

    public class Paragraph
    {
        public DocumentRange Range { get; set; }
        public ParagraphStyle Style { get; set; }
    }

    /// <summary>A part's paragraphs, one per line of its text.</summary>
    public class ParagraphCollection
    {
        readonly SubDocument document;
        readonly Dictionary<int, Paragraph> paragraphs = new Dictionary<int, Paragraph>();

        public ParagraphCollection(SubDocument document)
        {
            this.document = document;
        }

        public Paragraph Get(DocumentPosition position)
        {
            var content = document.Text;
            var offset = Math.Min(position.Offset, content.Length);
            var start = offset == 0 ? 0 : content.LastIndexOf('\n', offset - 1) + 1;
            var end = content.IndexOf('\n', offset);
            if (!paragraphs.TryGetValue(start, out var paragraph))
                paragraphs[start] = paragraph = new Paragraph();
            paragraph.Range = document.CreateRange(start, (end < 0 ? content.Length : end) - start);
            return paragraph;
        }
    }

    public class ParagraphProperties
    {
        public float LeftIndent { get; set; }
        public ParagraphStyle Style { get; set; } = new ParagraphStyle();
        public TabInfoCollection BeginUpdateTabs(bool onlyOwnTabs) => Tabs;
        public void EndUpdateTabs(TabInfoCollection tabs) { }
        TabInfoCollection Tabs { get; } = new TabInfoCollection();
    }

    public enum TabAlignmentType { Left, Center, Right, Decimal }

    public class TabInfo
    {
        public TabAlignmentType Alignment { get; set; }
        public float Position { get; set; }
    }

    public class TabInfoCollection : List<TabInfo> { }

    public abstract class StyleBase
    {
        public string Name { get; set; }
        public string FontName { get; set; }
        public float? FontSize { get; set; }
    }

    public class ParagraphStyle : StyleBase
    {
        public bool? Bold { get; set; }
        public Color? ForeColor { get; set; }
    }

    public class TableStyle : StyleBase
    {
        public float CellTopPadding { get; set; }
        public float CellBottomPadding { get; set; }
        public float CellLeftPadding { get; set; }
        public float CellRightPadding { get; set; }
    }

    public class StyleCollection<T> : List<T> where T : StyleBase, new()
    {
        public T CreateNew() => new T();
        public T this[string name] => this.FirstOrDefault(s => s.Name == name);
    }

    public class TableCollection : List<Table>
    {
        readonly Document document;

        public TableCollection(Document document)
        {
            this.document = document;
        }

        public Table Create(DocumentPosition position, int rowCount, int columnCount, AutoFitBehaviorType autoFitBehavior)
        {
            var table = new Table(new DocumentRange(position.Document, position.Offset, 0), columnCount);
            for (var i = 0; i < rowCount; i++)
                table.Rows.InsertBefore(i);
            Add(table);
            return table;
        }
    }

    public delegate void TableCellProcessorDelegate(TableCell cell, int rowIndex, int cellIndex);

    public enum TableBorderLineStyle { None, Single, Thick, Double, Dotted, Dashed }
    public enum TableLayoutType { Autofit, Fixed }
    public enum AutoFitBehaviorType { AutoFitToContents, AutoFitToWindow, FixedColumnWidth }
    [Flags] public enum SearchOptions { None = 0, CaseSensitive = 1, WholeWord = 2 }
    public enum SearchDirection { Forward, Backward }

    public interface ISearchResult
    {
        DocumentRange CurrentResult { get; }
        bool FindNext();
    }

    public class TableBorder
    {
        public float LineThickness { get; set; }
        public TableBorderLineStyle LineStyle { get; set; }
    }

    public class TableBorders
    {
        public TableBorder Top { get; } = new TableBorder();
        public TableBorder Bottom { get; } = new TableBorder();
        public TableBorder Left { get; } = new TableBorder();
        public TableBorder Right { get; } = new TableBorder();
        public TableBorder InsideHorizontalBorder { get; } = new TableBorder();
        public TableBorder InsideVerticalBorder { get; } = new TableBorder();
    }

    public class Table
    {
        public Table(DocumentRange range, int columnCount)
        {
            Range = range;
            Rows = new TableRowCollection(this, columnCount);
        }

        public DocumentRange Range { get; }
        public TableRowCollection Rows { get; }
        public TableRow FirstRow => Rows.FirstOrDefault();
        public float LeftPadding { get; set; }
        public float RightPadding { get; set; }
        public TableLayoutType TableLayout { get; set; }
        public TableStyle Style { get; set; }
        public TableBorders Borders { get; } = new TableBorders();

        public void BeginUpdate() { }
        public void EndUpdate() { }

        public void ForEachCell(TableCellProcessorDelegate processor)
        {
            foreach (var row in Rows.ToList())
                foreach (var cell in row.Cells.ToList())
                    processor(cell, row.Index, row.Cells.IndexOf(cell));
        }

        /// <summary>Merges the cells of a row from the first to the last into the first.</summary>
        public void MergeCells(TableCell firstCell, TableCell lastCell)
        {
            var cells = firstCell.Row.Cells;
            cells.RemoveRange(cells.IndexOf(firstCell) + 1, cells.IndexOf(lastCell) - cells.IndexOf(firstCell));
        }
    }

    public class TableRowCollection : List<TableRow>
    {
        readonly Table table;
        readonly int columnCount;

        public TableRowCollection(Table table, int columnCount)
        {
            this.table = table;
            this.columnCount = columnCount;
        }

        public TableRow InsertBefore(int rowIndex)
        {
            var row = new TableRow(table, columnCount);
            Insert(rowIndex, row);
            return row;
        }
    }

    public class TableRow
    {
        readonly Table table;
        readonly SubDocument content = new SubDocument();

        public TableRow(Table table, int columnCount)
        {
            this.table = table;
            for (var i = 0; i < columnCount; i++)
                Cells.Add(new TableCell(this));
        }

        public List<TableCell> Cells { get; } = new List<TableCell>();
        public int Index => table.Rows.IndexOf(this);
        public bool IsFirst => Index == 0;
        public TableCell FirstCell => Cells.First();
        public TableCell LastCell => Cells.Last();
        public DocumentRange Range => content.Range;
    }

    public class TableCell
    {
        readonly SubDocument content = new SubDocument();

        public TableCell(TableRow row)
        {
            Row = row;
        }

        public TableRow Row { get; }
        public DocumentRange Range => content.Range;
        public DocumentRange ContentRange => content.Range;
        public float LeftPadding { get; set; }
        public float RightPadding { get; set; }
        public float PreferredWidth { get; set; }
        public Color BackgroundColor { get; set; }
    }
}

namespace DevExpress.Office.Utils
{
    public static class Units
    {
        /// <summary>Documents are measured in 1/300 inch.</summary>
        public static float InchesToDocumentsF(float value) => value * 300f;
    }
}

namespace DevExpress.Xpf.RichEdit
{
    public class PopupMenuShowingEventArgs : RoutedEventArgs
    {
        public PopupMenu Menu { get; } = new PopupMenu();
    }

    public class RulerOptions
    {
        public RichEditRulerVisibility Visibility { get; set; }
    }

    public class BehaviorOptions
    {
        public DocumentCapability Open { get; set; }
        public DocumentCapability CreateNew { get; set; }
    }

    public class RichEditControlOptions
    {
        public RulerOptions HorizontalRuler { get; } = new RulerOptions();
        public RulerOptions VerticalRuler { get; } = new RulerOptions();
        public BehaviorOptions Behavior { get; } = new BehaviorOptions();
    }

    public class DocumentView
    {
        public float ZoomFactor { get; set; } = 1f;
    }

    /// <summary>Shows a document; the stand-in reads plain text only, other formats load as an empty document.</summary>
    public class RichEditControl : Control, IDisposable
    {
        public Document Document { get; } = new Document();
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public DocumentView ActiveView { get; } = new DocumentView();
        public CommandBarStyle CommandBarStyle { get; set; }
        public ObservableCollection<UpdateAction> RibbonActions { get; } = new ObservableCollection<UpdateAction>();
        public bool ReadOnly { get; set; }

        public event EventHandler<PopupMenuShowingEventArgs> PopupMenuShowing;
        public event EventHandler ZoomChanged;

        public void LoadDocument(string fileName) => LoadDocument(fileName, Path.GetExtension(fileName).Equals(".txt", StringComparison.OrdinalIgnoreCase) ? DocumentFormat.PlainText : DocumentFormat.Undefined);

        public void LoadDocument(string fileName, DocumentFormat format)
        {
            using (var stream = File.OpenRead(fileName))
                LoadDocument(stream, format);
        }

        public void LoadDocument(Stream stream, DocumentFormat format)
        {
            Document.SetText(format == DocumentFormat.PlainText ? new StreamReader(stream).ReadToEnd() : "");
        }

        public void RemoveShortcutKey(Keys key, Keys modifier) { }
        public void Dispose() { }
    }
}

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Undefined, Xlsx, Xlsm, Xls, Xlt, Xltx, Xltm, Csv }

    public class Workbook
    {
        public void LoadDocument(string fileName) { }
    }
}

namespace DevExpress.Xpf.Spreadsheet
{
    public class SpreadsheetView
    {
        public float ZoomFactor { get; set; } = 1f;
    }

    /// <summary>Shows a workbook; the stand-in keeps no cell contents.</summary>
    public class SpreadsheetControl : Control
    {
        public DevExpress.Spreadsheet.Workbook Document { get; private set; } = new DevExpress.Spreadsheet.Workbook();
        public SpreadsheetView ActiveView { get; } = new SpreadsheetView();
        public bool ReadOnly { get; set; }
        public int ActiveSheetIndex { get; set; }

        public event EventHandler<DevExpress.Xpf.Spreadsheet.Menu.PopupMenuShowingEventArgs> PopupMenuShowing;
        public event EventHandler ZoomChanged;

        public void LoadDocument(Stream stream, DevExpress.Spreadsheet.DocumentFormat format) { }
        public void CreateNewDocument() => Document = new DevExpress.Spreadsheet.Workbook();
        public void RemoveShortcutKey(Keys key, Keys modifier) { }
    }
}

namespace DevExpress.Xpf.Spreadsheet.Menu
{
    public class PopupMenuShowingEventArgs : RoutedEventArgs
    {
        public PopupMenu Menu { get; } = new PopupMenu();
    }
}

namespace DevExpress.Xpf.PdfViewer
{
    public class PdfThumbnailsViewerSettings : DependencyObject
    {
        public bool HideThumbnailsViewer { get; set; }
    }

    public class TextSearchParameter
    {
        public string Text { get; set; }
        public bool IsCaseSensitive { get; set; }
        public bool WholeWord { get; set; }
    }

    /// <summary>Shows a PDF; the stand-in renders nothing, so text is never found.</summary>
    public class PdfViewerControl : Control
    {
        public PdfViewerControl()
        {
            CloseDocumentCommand = new DevExpress.Mvvm.DelegateCommand(() => DocumentSource = null);
        }

        public bool IsReadOnly { get; set; }
        public CommandBarStyle CommandBarStyle { get; set; }
        public PdfThumbnailsViewerSettings ThumbnailsViewerSettings { get; set; }
        public object DocumentSource { get; set; }
        public double ZoomFactor { get; set; } = 1d;
        public ICommand CloseDocumentCommand { get; }

        public event RoutedEventHandler ZoomChanged;

        public bool FindText(TextSearchParameter parameter) => false;
    }
}
