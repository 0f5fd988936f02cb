/*
 * Prepares a list of document containers for printing, either as a table of name, size, type and
 * path or as an extended view that adds link status, last change, validity, legitimates, tags and
 * an assigned organisation unit. A caller first calls InitializeTableHelper or
 * InitializeExtendedHelper, which store the containers sorted by display name in ContainerList and
 * create the matching helper and ViewType. It then calls the matching Initialize*Data method,
 * which walks ContainerList inside a ProgressTask and fills TableHelper rows or
 * PrintExtendedHelper items. When rights checking is requested, containers lacking print right are
 * collected and returned, and their failure is rethrown into the progress loop.
 */
using JalrotorExceptionLib;
using AlleRo;
using JalrotorStringLib;
using PsrClientLayer.Base;
using AlleLio.Language;
using PrisaRio;
using QuaveVia.PsrService;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio;
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Extensions;

namespace PsrClientLayer.Models
{
  public class DocumentPrintModel : PrintModelBase<JalrotorContainer, ContainerListFilter>
  {
    /// <summary>
    /// Returns silently when the session holds print right on the container; otherwise throws with
    /// code No_Print_Right, which both data-building methods look for to record the container.
    /// </summary>
    private void CheckDocumentContainerRights(JalrotorContainer container)
    {
      if (container.CheckRights(SessionId, Rights.RightPrint))
        return;
      throw new JalrotorExceptionRight("VerifyObjectRight: No print right", JalrotorExceptionCode.No_Print_Right);
    }

    /// <summary>
    /// Returns the id of the first binding, in list order, whose parent is a user or a group. It
    /// returns Guid.Empty for a null document, an empty document id, a missing session or no
    /// matching binding.
    /// </summary>
    private Guid GetParentId(JalrotorContainer document)
    {
      if (document == null || document.Id == Guid.Empty)
        return Guid.Empty;
      // With no session the null-conditional yields null, which leads to Guid.Empty below.
      List<JalrotorDataBinding> dataBindingByData = this.Session?.DataBindingHandler.GetDataBindingByData(document.Id);
      if (dataBindingByData == null)
        return Guid.Empty;
      JalrotorDataBinding mtoDataBinding = dataBindingByData.FirstOrDefault(b =>
      {
        if (b.ParentDataType != JalrotorEntityObjectType.EntityObjectTypeUser)
          return b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup;
        return true;
      });
      return mtoDataBinding == null ? Guid.Empty : mtoDataBinding.ParentDataId;
    }

    /// <summary>
    /// Builds the metadata cells for one container. Last change is always added. Valid-until is
    /// added only when set, and legitimates and tags only when at least one name was produced.
    /// </summary>
    private List<PrintExtendedCellHelper> CreateExtendedDataKeyValueDictionary(JalrotorContainer container)
    {
      List<PrintExtendedCellHelper> extendedCells = new List<PrintExtendedCellHelper>()
      {
        new PrintExtendedCellHelper(PrintBaseViewResource.LastChange, container.TimeStamp.ToString(System.Globalization.CultureInfo.CurrentCulture))
      };
      if (container.ValidTimeStamp.HasValue)
        extendedCells.Add(new PrintExtendedCellHelper(PrintBaseViewResource.ValidUntil, container.ValidTimeStamp.ToString()));
      IEnumerable<JalrotorDataRight> dataRights = RightHelper.GetLegitimateDataRights(this.SessionId, container.Id, false);
      string legitimates = string.Empty;
      foreach (JalrotorDataRight mtoDataRight in dataRights)
      {
        // The separator goes before every entry except the first. For example, two rights give "A;
        // B", with no trailing separator.
        if (legitimates != string.Empty)
          legitimates += "; ";
        // A right whose legitimate object is not loaded but whose id is set shows the raw Guid. A
        // right with a null legitimate and an empty id counts as everyone. For example, one right
        // of each kind gives "<guid>; Everyone".
        if (mtoDataRight.Legitimate == null && mtoDataRight.LegitimateId != Guid.Empty)
          legitimates += mtoDataRight.LegitimateId.ToString();
        else
          legitimates += (mtoDataRight.Legitimate == null ? DataRightViewResource.Everyone : mtoDataRight.Legitimate.ExtendedDataName());
      }
      if (legitimates != string.Empty)
        extendedCells.Add(new PrintExtendedCellHelper(PrintBaseViewResource.Legitimates, legitimates));
      string tagNames = string.Empty;
      foreach (JalrotorDataTag dataTag in container.DataTags)
      {
        TagBinding tagBinding;
        JalrotorTag mtoTag;
        // Tries the session's cached tag list first and falls back to a TagHandler query for this
        // single id. Tags found in neither are skipped without an error.
        if (SingletonTagsList.GetInstance(this.SessionId).TagsList.TryGetValue(dataTag.TagId, out tagBinding) && tagBinding != null)
          mtoTag = tagBinding.Tag;
        else
          mtoTag = this.Session.TagHandler.GetTagsFromTagIds(new List<Guid>()
          {
            dataTag.TagId
          }).FirstOrDefault();
        if (mtoTag != null)
        {
          if (tagNames != string.Empty)
            tagNames += ", ";
          tagNames += mtoTag.DataName();
        }
      }
      if (tagNames != string.Empty)
        extendedCells.Add(new PrintExtendedCellHelper(PrintBaseViewResource.Tags, tagNames));
      return extendedCells;
    }

    /// <summary>
    /// Produces "BaseContainerName: name", or just the name when Info is null or its base name is
    /// empty. For example, "Contracts" and "Offer.pdf" give "Contracts: Offer.pdf".
    /// </summary>
    private string CreateCaption(JalrotorContainer container)
    {
      string caption = string.Empty;
      if (container.Info != null)
        caption += container.Info.BaseContainerName;
      if (caption != string.Empty)
        caption += ": ";
      return caption + container.DataName();
    }

    /// <summary>
    /// Yields 0 when there is no session, because the null-conditional chain ends in null.
    /// </summary>
    protected override int GetCount(ContainerListFilter listFilter)
    {
      return this.Session?.ContainerHandler.GetContainerCount(JalrotorContainerType.ContainerDocument, listFilter) ?? 0;
    }

    protected override JalrotorEntityObjectType[] EntityObjectTypes
    {
      get
      {
        return new JalrotorEntityObjectType[]
        {
          JalrotorEntityObjectType.EntityObjectTypeDocument
        };
      }
    }

    /// <summary>
    /// Set only through InitializeTableHelper or InitializeExtendedHelper, or directly through
    /// ContainerList.
    /// </summary>
    public override IList<JalrotorContainer> ItemList => this.ContainerList;

    public IList<JalrotorContainer> ContainerList { get; set; }

    protected override string PrintErrorsTitle
    {
      get => DocumentPrintViewResource.PrintErrorsTitle;
    }

    public override string DataBaseName => CurrentSession.DatabaseName;

    public override string CreationInformation
    {
      get
      {
        // Uses local time at the moment the property is read, so two reads can differ.
        return $"{DateTime.Now}, {CurrentSession.User.ExtendedDataName()}";
      }
    }

    public override string ViewType { get; set; }

    public override string ModuleName => MainNavigationResource.Documents;

    public override JalrotorEntityObjectType PrintType => JalrotorEntityObjectType.EntityObjectTypeDocument;

    public override List<JalrotorContainer> InitializeTableData(
      bool checkRights,
      ProgressTask task)
    {
      // Returns null, not an empty list, when there is nothing to print; callers must handle both
      // null and a list.
      if (this.ContainerList == null || this.ContainerList.Count == 0)
        return null;
      try
      {
        List<JalrotorContainer> containersWithoutPrintRight = new List<JalrotorContainer>();
        // The selectors give the loop an id, an error text and a progress text for each container.
        task.Foreach(this.ContainerList, (container, handle) =>
        {
          bool rowHasValue = false;
          try
          {
            if (checkRights)
            {
              try
              {
                this.CheckDocumentContainerRights(container);
              }
              catch (JalrotorExceptionRight ex)
              {
                // Records the container, then rethrows so the outer catch hands the failure to the
                // loop handle. The row for this container is never built.
                if (ex.ExceptionCode == JalrotorExceptionCode.No_Print_Right)
                  containersWithoutPrintRight.Add(container);
                throw;
              }
            }
            // Depends on TableHelper having been created by InitializeTableHelper before this
            // runs.
            TableRowHelper row = new TableRowHelper(typeof (JalrotorContainer), this.TableHelper.Columns, container.ContainerType);
            // Cells are found by column name, so a column absent from TableHelper.Columns simply
            // leaves that value out of the row.
            TableCellHelper nameCell = row.CellItems.FirstOrDefault(e => e.ColumnName == DocumentPrintViewResource.TableColumnName);
            if (nameCell != null)
            {
              nameCell.Value = container.Name;
              rowHasValue = true;
            }
            TableCellHelper sizeCell = row.CellItems.FirstOrDefault(e => e.ColumnName == DocumentPrintViewResource.TableColumnDocumentSize);
            if (sizeCell != null)
            {
              sizeCell.Value = JalrotorStringFunc.GetReadableFileSize(container.DocumentSize, true);
              rowHasValue = true;
            }
            TableCellHelper typeCell = row.CellItems.FirstOrDefault(e => e.ColumnName == DocumentPrintViewResource.TableColumnDocumentType);
            if (typeCell != null)
            {
              typeCell.Value = SingletonFileTypeDescription.GetInstance(this.SessionId).GetFileTypeDescription(container.DocumentType);
              rowHasValue = true;
            }
            TableCellHelper pathCell = row.CellItems.FirstOrDefault(e => e.ColumnName == DocumentPrintViewResource.TableColumnDocumentPath);
            if (pathCell != null)
            {
              pathCell.Value = container.DocumentPath;
              rowHasValue = true;
            }
            // A row is kept only if at least one of the four known columns matched. With the
            // columns from InitializeTableHelper, all four match.
            if (!rowHasValue)
              return;
            this.TableHelper.Rows.Add(row);
          }
          catch (Exception ex)
          {
            // Any per-container failure, including a missing print right, is passed to the loop
            // handle instead of escaping the lambda.
            handle.ExceptionHappened(container, ex);
          }
        }, new ProgressLoopBehaviour<JalrotorContainer>()
        {
          DataIdSelector = container => container.Id,
          DataNameSelector = container => string.Format(DocumentPrintViewResource.DocumentErrorText, container.DataName()),
          DataProgressInfoSelector = container => string.Format(DocumentPrintViewResource.ProgressPrepareDocuments, container.DataName())
        });
        return containersWithoutPrintRight;
      }
      catch (Exception ex)
      {
        // Failures that escape the whole loop are traced and then rethrown unchanged.
        PsrTrace.Instance.WriteLine(ex);
        throw;
      }
    }

    public override List<JalrotorContainer> InitializeExtendedData(
      bool checkRights,
      ProgressTask task)
    {
      if (this.ContainerList == null || this.ContainerList.Count == 0)
        return null;
      try
      {
        List<JalrotorContainer> containersWithoutPrintRight = new List<JalrotorContainer>();
        task.Foreach(this.ContainerList, (container, handle) =>
        {
          // Unlike the table path, there is no surrounding catch in this lambda, so the rethrown
          // right exception leaves the lambda and reaches task.Foreach.
          if (checkRights)
          {
            try
            {
              this.CheckDocumentContainerRights(container);
            }
            catch (JalrotorExceptionRight ex)
            {
              if (ex.ExceptionCode == JalrotorExceptionCode.No_Print_Right)
                containersWithoutPrintRight.Add(container);
              throw;
            }
          }
          List<PrintExtendedCellHelper> documentCells = new List<PrintExtendedCellHelper>()
          {
            new PrintExtendedCellHelper(DocumentPrintViewResource.TableColumnName, container.Name),
            new PrintExtendedCellHelper(DocumentPrintViewResource.TableColumnDocumentSize, JalrotorStringFunc.GetReadableFileSize(container.DocumentSize, true)),
            new PrintExtendedCellHelper(DocumentPrintViewResource.TableColumnDocumentType, SingletonFileTypeDescription.GetInstance(this.SessionId).GetFileTypeDescription(container.DocumentType)),
            new PrintExtendedCellHelper(DocumentPrintViewResource.TableColumnDocumentPath, container.DocumentPath)
          };
          Guid? documentDataId = container.DocumentDataId;
          // A document with no stored data id, whether null or Guid.Empty, is reported as a link;
          // any other document is not.
          if (!documentDataId.HasValue || documentDataId.Value == Guid.Empty)
            documentCells.Add(new PrintExtendedCellHelper(DocumentPrintViewResource.TableColumnDocumentIsLink, DocumentPrintViewResource.Yes));
          else
            documentCells.Add(new PrintExtendedCellHelper(DocumentPrintViewResource.TableColumnDocumentIsLink, DocumentPrintViewResource.No));
          List<PrintExtendedCellHelper> extendedDataCells = this.CreateExtendedDataKeyValueDictionary(container);
          Guid parentId = this.GetParentId(container);
          string organisationUnitName = string.Empty;
          // The organisation unit name is looked up only when a user or group binding exists;
          // otherwise it stays empty.
          if (parentId != Guid.Empty)
            organisationUnitName = this.Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentId);
          PrintExtendedItemHelper extendedItemHelper = new PrintExtendedItemHelper(typeof (JalrotorContainer), this.CreateCaption(container), documentCells, extendedDataCells, container.ContainerType)
          {
            AssignedOrganisationUnitName = organisationUnitName
          };
          // Depends on PrintExtendedHelper having been created by InitializeExtendedHelper.
          this.PrintExtendedHelper.Items.Add(extendedItemHelper);
        }, new ProgressLoopBehaviour<JalrotorContainer>()
        {
          DataIdSelector = container => container.Id,
          DataNameSelector = container => string.Format(DocumentPrintViewResource.DocumentErrorText, container.DataName()),
          DataProgressInfoSelector = container => string.Format(DocumentPrintViewResource.ProgressPrepareDocuments, container.DataName())
        });
        return containersWithoutPrintRight;
      }
      catch (Exception ex)
      {
        PsrTrace.Instance.WriteLine(ex);
        throw;
      }
    }

    public override void InitializeTableHelper(IList<JalrotorContainer> containerList)
    {
      // Stores a new list sorted by display name and leaves the caller's list unsorted. A null
      // input keeps ContainerList null, so InitializeTableData returns null. The column indices 0
      // to 3 fix the printed column order.
      this.ContainerList = containerList == null ? null : containerList.OrderBy(p => p.DataName()).ToList();
      this.TableHelper = new TableHelper()
      {
        Columns = new List<TableColumnHelper>()
        {
          new TableColumnHelper(DocumentPrintViewResource.TableColumnName, 0),
          new TableColumnHelper(DocumentPrintViewResource.TableColumnDocumentSize, 1),
          new TableColumnHelper(DocumentPrintViewResource.TableColumnDocumentType, 2),
          new TableColumnHelper(DocumentPrintViewResource.TableColumnDocumentPath, 3)
        }
      };
      this.ViewType = DocumentPrintViewResource.TabularView;
    }

    public override void InitializeExtendedHelper(IList<JalrotorContainer> containerList)
    {
      // Sorts the same way as InitializeTableHelper, and a null input again makes the data method
      // return null.
      this.ContainerList = containerList == null ? null : containerList.OrderBy(p => p.DataName()).ToList();
      this.PrintExtendedHelper = new PrintExtendedHelper();
      this.ViewType = DocumentPrintViewResource.ExtendedView;
    }

    public override void ClearItemsWithoutPermission(IList<JalrotorContainer> data)
    {
      // For each container, replaces Items with a new list that drops entries flagged
      // NoPermission. Containers whose Items is null are left untouched.
      foreach (JalrotorContainer mtoContainer in data)
      {
        if (mtoContainer.Items != null)
          mtoContainer.Items = mtoContainer.Items.Where(x => !x.NoPermission).ToList();
      }
    }
  }
}
