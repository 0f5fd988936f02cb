/*
 * Builds a print view for password containers on top of the generic print view model, adding a
 * monospaced paragraph style and applying it to cells that hold password values. Each Create
 * override first lets the base build its styles, then registers a style named PasswordValueStyle
 * sized from the session's print font option. The matching Apply override looks that style up by
 * name, so the Create call has to run before its Apply. The table view styles the columns listed
 * by the print model and skips the header row. The extended view styles the second cell of each
 * row whose item type is in the model's special-font set.
 */
namespace PsrWpfClient.ViewModel.Passwords
{
	using DevExpress.XtraRichEdit.API.Native;
	using PsrClientLayer.Models;
	using PsrClientLayer.Utils;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using PsrWpfClient.ViewModel.Base;
	using System.Linq;


	public class PasswordPrintViewModel : PrintViewModelBase<JalrotorContainer, ContainerListFilter>
	{
		/// <summary>
		/// Kept as the concrete type so the column index list can be read; the base receives the
		/// same object.
		/// </summary>
		private readonly PasswordPrintModel _passwordPrintModel;

		public PasswordPrintViewModel(PasswordPrintModel passwordPrintModel) :
			base(passwordPrintModel)
		{
			_passwordPrintModel = passwordPrintModel;
		}

		#region Overrides

		public override void CreateTableStylesTableView()
		{
			base.CreateTableStylesTableView();

			var passwordValueStyle = RichEditControl.Document.ParagraphStyles.CreateNew();
			passwordValueStyle.FontName = "Courier New";
			passwordValueStyle.FontSize = (float)OptionHelper.GetInstance(App.Client.SessionId).PrintFontSize;
			passwordValueStyle.Name = "PasswordValueStyle";
			RichEditControl.Document.ParagraphStyles.Add(passwordValueStyle);
		}

		public override void CreateTableStylesExtendedView()
		{
			base.CreateTableStylesExtendedView();

			var passwordValueStyle = RichEditControl.Document.ParagraphStyles.CreateNew();
			passwordValueStyle.FontName = "Courier New";
			passwordValueStyle.FontSize = (float)OptionHelper.GetInstance(App.Client.SessionId).PrintFontSize;
			passwordValueStyle.Name = "PasswordValueStyle";
			RichEditControl.Document.ParagraphStyles.Add(passwordValueStyle);
		}

		protected override string PrintNoItemsMessage => PasswordPrintViewResource.PrintNoPasswordsMessage;

		protected override string PrintNoItemsTabularMessage => PasswordPrintViewResource.PrintNoPasswordsMessage;

		protected override string PrintNoItemsTitle => PasswordPrintViewResource.PrintNoPasswordsTitle;

		public override string PrintErrorsTitle => PasswordPrintViewResource.PrintErrorsTitle;

		public override void ApplyStylesTableView()
		{
			base.ApplyStylesTableView();

			// A null or empty index list means no column holds password values, so the table keeps
			// only the base styles.
			if (_passwordPrintModel.PasswordTableViewColumnIndexes == null ||
				_passwordPrintModel.PasswordTableViewColumnIndexes.Count == 0)
			{
				return;
			}

			foreach (TableRow actualRow in Table.Rows)
			{
				// The first row is the header and keeps its header style.
				if (actualRow.IsFirst)
				{
					continue;
				}

				foreach (var passwordTableViewColumnIndex in _passwordPrintModel.PasswordTableViewColumnIndexes)
				{
					// A null index becomes column 0 through GetValueOrDefault.
					// BeginUpdateParagraphs and EndUpdateParagraphs bracket the style change on
					// the cell's content range.
					ParagraphProperties passwordPp = RichEditControl.Document.BeginUpdateParagraphs(actualRow.Cells[passwordTableViewColumnIndex.GetValueOrDefault()].ContentRange);
					passwordPp.Style = RichEditControl.Document.ParagraphStyles["PasswordValueStyle"];
					RichEditControl.Document.EndUpdateParagraphs(passwordPp);
				}
			}
		}

		public override void ApplyStylesExtendedView()
		{
			base.ApplyStylesExtendedView();

			if (ActualPrintExtendedItem == null ||
				ActualPrintExtendedItem.CellItems.Count == 0)
			{
				return;
			}

			// ForEachCell calls ApplyStyle with each cell and its row and column indexes.
			Table.ForEachCell(ApplyStyle);
		}

		private void ApplyStyle(TableCell cell, int row, int column)
		{
			if (row == 0)
			{
				return;
			}
			// Row 0 is the header, so table row n maps to CellItems[n-1]; for example, table row 3
			// reads CellItems[2].
			PrintExtendedCellHelper actualRow = ActualPrintExtendedItem.CellItems[row - 1];
			// Rows without an item type, or with a type outside SpecialFontContainerItemTypes,
			// keep the base style.
			if (actualRow?.ContainerItemType == null ||
				PasswordPrintModel.SpecialFontContainerItemTypes.All(t => t != actualRow.ContainerItemType))
			{

				return;
			}

			// Only the second cell of the row gets the monospaced style, whichever cell of that
			// row triggered the call.
			ParagraphProperties passwordPp = RichEditControl.Document.BeginUpdateParagraphs(Table.Rows[row].Cells[1].ContentRange);
			passwordPp.Style = RichEditControl.Document.ParagraphStyles["PasswordValueStyle"];
			RichEditControl.Document.EndUpdateParagraphs(passwordPp);
		}

		#endregion Overrides
		public override void Dispose()
		{
		}
	}
}
