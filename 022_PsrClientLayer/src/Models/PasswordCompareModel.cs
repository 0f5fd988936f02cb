/*
 * Backs a dialog that compares an imported password container with one or more existing database
 * containers. The constructor wraps each database container in a DbPasswordContainerBindingHelper
 * with Ids 1 to n and selects the first. The two Select methods step through these by Id and wrap
 * around at either end. The imported container's name item is made editable and reports edits
 * through NameEditAction. Each of the four action methods stores a DuplicateObjectImportAction in
 * SelectedAction and then invokes CloseAction.
 */
namespace PsrClientLayer.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using BindingObjects;
using Base;
using QuaveVia.PsrService;
using PsrWpfClient.Enums;

public class PasswordCompareModel : PsrBindableBase
{
    private DbPasswordContainerBindingHelper _dbPasswordContainerBinding;

    public DbPasswordContainerBindingHelper DbPasswordContainerBinding
    {
        get => _dbPasswordContainerBinding;
        set
        {
            // IsLastPassword, IsFirstPassword and SelectedPasswordIndex are all derived from the
            // current entry, so their change is announced here too.
            SetProperty(ref _dbPasswordContainerBinding, value);
            OnPropertyChanged(nameof(IsLastPassword));
            OnPropertyChanged(nameof(IsFirstPassword));
            OnPropertyChanged(nameof(SelectedPasswordIndex));
        }
    }
    
    public int DbPasswordContainerBindingListSelectedIndex { get; set; }
    
    private List<DbPasswordContainerBindingHelper> _dbPasswordContainerBindingList;

    public List<DbPasswordContainerBindingHelper> DbPasswordContainerBindingList
    {
        get => _dbPasswordContainerBindingList;
        set
        {
            SetProperty(ref _dbPasswordContainerBindingList, value);
            // MultiplePasswords depends on the list's count.
            OnPropertyChanged(nameof(MultiplePasswords));
        }
    }
    
    private string _databasePasswordHeaderText;

    public string DatabasePasswordHeaderText
    {
        get => _databasePasswordHeaderText;
        set => SetProperty(ref _databasePasswordHeaderText, value);
    }

    private string _importDataHeaderText;

    public string ImportDataHeaderText
    {
        get => _importDataHeaderText;
        set => SetProperty(ref _importDataHeaderText, value);
    }
    
    private Action _closeAction;
    public Action CloseAction
    {
        get => _closeAction;
        set => SetProperty(ref _closeAction, value);
    }

    private ContainerBinding _comparePasswordContainerBinding;
    public ContainerBinding ComparePasswordContainerBinding
    {
        get => _comparePasswordContainerBinding;
        set => SetProperty(ref _comparePasswordContainerBinding, value); 
    }

    private JalrotorOrganisationUnit _parentOrganisationUnit;
    public JalrotorOrganisationUnit ParentOrganisationUnit
    {
        get => _parentOrganisationUnit;
        set => SetProperty(ref _parentOrganisationUnit, value); 
    }

    /// <summary>
    /// The action methods set this just before CloseAction runs. Until then it holds the enum's
    /// default value.
    /// </summary>
    public DuplicateObjectImportAction SelectedAction;
    
    public PasswordCompareModel(List<JalrotorContainer> dbContainerList, JalrotorContainer compareContainer, JalrotorOrganisationUnit parentOrganisationUnit)
    {
        ParentOrganisationUnit = parentOrganisationUnit;
        DbPasswordContainerBindingList = new List<DbPasswordContainerBindingHelper>();
        foreach (var container in dbContainerList)
        {
            var containerBinding = new ContainerBinding(SessionId, container, null, false, true, true, false, false);
            // Each Id is taken from the count before the Add, so three containers get Ids 1, 2 and
            // 3. Navigation relies on this sequence.
            var binding = new DbPasswordContainerBindingHelper()
            {
                ContainerBinding = containerBinding,
                Id = DbPasswordContainerBindingList.Count + 1
            };
            DbPasswordContainerBindingList.Add(binding);
        }
        
        // This is null when no database container was given.
        DbPasswordContainerBinding = DbPasswordContainerBindingList.FirstOrDefault();
        
        ComparePasswordContainerBinding = new (SessionId, compareContainer, null, false, true, true, false, false);
        // Looks for the item whose value, lower-cased, is "name". Without one the constructor
        // stops here, and no name edits are reported.
        var compareContainerNameContainerItemBinding = ComparePasswordContainerBinding.ContainerItems.FirstOrDefault(i => i?.Value?.ToLower() == "name");
        if (compareContainerNameContainerItemBinding == null) return;
        
        
        compareContainerNameContainerItemBinding.IsReadonly = false;
        // The lambda reads NameEditAction only when an edit happens, so the handler can be
        // assigned after construction.
        compareContainerNameContainerItemBinding.ItemValueChanged = () =>
        {
            NameEditAction?.Invoke();
        };
    }

    public bool MultiplePasswords => DbPasswordContainerBindingList.Count > 1;
    
    public bool IsFirstPassword => DbPasswordContainerBindingList.IndexOf(DbPasswordContainerBinding) == 0;
    
    public bool IsLastPassword => DbPasswordContainerBindingList.IndexOf(DbPasswordContainerBinding) == DbPasswordContainerBindingList.Count - 1;

    public string BaseContainerNameDbPassword
    {
        get
        {
            // Returns empty text when the container has no Info.
            if (DbPasswordContainerBinding.ContainerBinding.Container.Info != null)
                return DbPasswordContainerBinding.ContainerBinding.Container.Info.BaseContainerName;
            return string.Empty;
        }
    }
    
    public string BaseContainerNameComparePassword
    {
        get
        {
            if (ComparePasswordContainerBinding.Container.Info != null)
                return ComparePasswordContainerBinding.Container.Info.BaseContainerName;
            return string.Empty;
        }
    }

    public int SelectedPasswordIndex
    {
        get
        {
            if (DbPasswordContainerBindingList == null)
                return 0;
                
            // The index is one-based for display: the first entry gives 1, and an entry missing
            // from the list gives 0.
            return DbPasswordContainerBindingList.IndexOf(DbPasswordContainerBinding) + 1;
        }
    }

    public Action NameEditAction { get; set; }

    public void SelectDbPasswordBeforeActualDbPassword()
    {
        // Steps back by Id and wraps around. With three entries, Id 2 goes to 1, while Id 1 finds
        // no Id 0 and falls back to Id 3.
        var newDbPassword = DbPasswordContainerBindingList.FirstOrDefault(e => e.Id == DbPasswordContainerBinding.Id - 1) ??
                            DbPasswordContainerBindingList.FirstOrDefault(e => e.Id == DbPasswordContainerBindingList.Count);
        DbPasswordContainerBinding = newDbPassword;
    }

    public void OverwriteContainerItems()
    {
        // The choice is stored before CloseAction runs, so it is already in place when closing
        // happens.
        SelectedAction = DuplicateObjectImportAction.ImportActionOverwrite;
        CloseAction?.Invoke();
    }
    
    public void MergeContainerItems()
    {
        SelectedAction = DuplicateObjectImportAction.ImportActionMerge;
        CloseAction?.Invoke();
    }
    
    public void CreateNewContainer()
    {
        SelectedAction = DuplicateObjectImportAction.ImportActionCreateNew;
        CloseAction?.Invoke();
    }
    
    public void IgnoreCompareContainer()
    {
        SelectedAction = DuplicateObjectImportAction.ImportActionIgnore;
        CloseAction?.Invoke();
    }

    public void SelectDbPasswordAfterActualDbPassword()
    {
        var newDbPassword = DbPasswordContainerBindingList.FirstOrDefault(e => e.Id == DbPasswordContainerBinding.Id + 1);
        // Wraps forward. With three entries, Id 3 finds no Id 4 and returns to Id 1.
        newDbPassword ??= DbPasswordContainerBindingList.FirstOrDefault(e => e.Id == 1);
        DbPasswordContainerBinding = newDbPassword;
    }
}
