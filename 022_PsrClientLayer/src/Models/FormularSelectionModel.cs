/*
 * Keeps a bindable list of formular containers for selection. The list is seeded from the
 * constructor's list, with its first entry preselected. Session events then keep it in step: adds,
 * edits and removals of formular-type containers, plus formular data-right changes, which refetch
 * the container to decide whether to add, update or drop its binding. Every change to the list or
 * to a binding is dispatched through RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class FormularSelectionModel : Base.PsrModelBase
    {
        public FormularSelectionModel(List<JalrotorContainer> formulars)
        {
            // Subscriptions are made even when the seed list is null. If Aggregators is null,
            // nothing is subscribed and the list never follows later changes.
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorContainer>(
                OnContainerAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorContainer>(
                OnContainerChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorContainer>(
                OnContainerRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(
                OnDataRightsChanged);
            Formulars = new ObservableCollection<ContainerBinding>();
            // A null seed list leaves an empty collection and no selection.
            if (formulars == null)
                return;
            foreach (var jalrotorContainer in formulars)
            {
                var formularBinding = new ContainerBinding(
                    SessionId, jalrotorContainer, null, false, true, false, false, false);
                Formulars.Add(formularBinding);
            }

            // Preselects the first binding, or null when the seed list was empty.
            SelectedFormular = Formulars.FirstOrDefault();
        }

        public ObservableCollection<ContainerBinding> Formulars { get; set; }

        private ContainerBinding _selectedFormular;

        public ContainerBinding SelectedFormular
        {
            get { return _selectedFormular; }
            set { SetProperty(ref _selectedFormular, value, nameof(SelectedFormular)); }
        }

        private void OnContainerAdded(JalrotorContainer newContainer)
        {
            if (newContainer == null || (newContainer.ContainerType != JalrotorContainerType.ContainerFormular))
                return;
            // Bindings added from events use the two-argument ContainerBinding constructor, unlike
            // the seeded ones.
            RunOnUiThread(() => { Formulars.Add(new ContainerBinding(SessionId, newContainer)); });
        }

        private void OnContainerChanged(JalrotorContainer changedContainer)
        {
            if (changedContainer == null || (changedContainer.ContainerType != JalrotorContainerType.ContainerFormular))
                return;
            // The matches are snapshotted with ToList before any UI dispatch. Each binding is
            // updated in place, so a selected binding stays the same object.
            foreach (var container in Formulars
                         .Where(f => f.Container != null && f.Container.Id == changedContainer.Id)
                         .ToList())
                RunOnUiThread(() => { container.SetContainer(changedContainer); });
        }

        private void OnContainerRemoved(JalrotorContainer removedContainer)
        {
            if (removedContainer == null || (removedContainer.ContainerType != JalrotorContainerType.ContainerFormular))
                return;
            RemoveContainerById(removedContainer.Id);
        }

        private void RemoveContainerById(Guid containerId)
        {
            var containerBindings = Formulars.Where(f => f.Container != null && f.Container.Id == containerId).ToList();
            // Every binding with a matching id is removed, since duplicates are possible.
            for (var i = containerBindings.Count - 1; i >= 0; i--)
            {
                // The loop variable is copied because the lambda may run after the loop has moved
                // on. A captured i would then read -1 and index out of range.
                var index = i;
                RunOnUiThread(() => { Formulars.Remove(containerBindings[index]); });
            }
        }

        private void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            // Only formular right changes that carry a real data id are handled.
            if (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeFormular || rightBindingObject.DataId == Guid.Empty)
                return;
            // The container is fetched off the UI thread and the result handled on the calling
            // synchronization context, or on the default scheduler when there is none.
            System.Threading.Tasks.Task.Run(
                    () => Session.ContainerHandler.GetContainer(rightBindingObject.DataId))
                .ContinueWith(task =>
                {
                    // Example: the id is listed and the fetch returns null, so the binding is
                    // dropped. The id is not listed and the fetch returns a container, so
                    // OnContainerAdded runs, which still ignores non-formular types.
                    if (Formulars.Any(f => f.Container.Id == rightBindingObject.DataId))
                    {
                        if (task.Result == null)
                        {
                            RemoveContainerById(rightBindingObject.DataId);
                        }
                        else
                        {
                            OnContainerChanged(task.Result);
                        }
                    }
                    else if (task.Result != null)
                    {
                        OnContainerAdded(task.Result);
                    }
                },
                CurrentContextOrDefaultScheduler());
        }
    }
}
