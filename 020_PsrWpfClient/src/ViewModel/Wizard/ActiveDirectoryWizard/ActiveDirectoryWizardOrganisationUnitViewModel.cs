/*
 * Wizard page that lets the user choose an organisation unit node and counts as finished only when
 * that node's unit is a JalrotorOrganisationUnitGroup; every assignment of the node and every
 * PageEnter report the result through FinishedAction.
 */
using DevExpress.Mvvm;
using QuaveVia.PsrService;
using BridaTix.Interfaces;
using System;
using System.Linq.Expressions;
using PsrClientLayer.BindingObjects;

namespace PsrWpfClient.ViewModel.Wizard.ActiveDirectoryWizard
{
  public class ActiveDirectoryWizardOrganisationUnitViewModel : ViewModelBase, IBaseWizardPage, IDisposable
  {
    private OrganisationUnitNode _selectedOrganisationUnitNode;

    public OrganisationUnitNode SelectedOrganisationUnitNode
    {
      get => _selectedOrganisationUnitNode;
      set
      {
        _selectedOrganisationUnitNode = value;
        RaisePropertyChanged(() => SelectedOrganisationUnitNode);
        // Completion is reported on every assignment, even when the same node is set again.
        CheckIfPageIsFinished();
      }
    }

    #region IBaseWizardPage

    public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

    public void PageEnter(bool fromPreviousPage)
    {
      CheckIfPageIsFinished();
    }

    public void PageLeave(bool goToPreviousPage)
    {
    }

    public void CheckIfPageIsFinished()
    {
      if (FinishedAction == null)
        return;

      // A null node, a null unit or a unit of any other type makes the pattern match false.
      bool finished = SelectedOrganisationUnitNode?.OrganisationUnit is JalrotorOrganisationUnitGroup;

      FinishedAction(this, finished);
    }

    #endregion

    #region IDisposable

    public void Dispose()
    {
    }

    #endregion
  }
}
