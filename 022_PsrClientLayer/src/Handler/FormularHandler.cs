/*
 * Validates, stores and edits form containers and their text items, using the session's
 * ContainerHandler and PasswordHandler. SaveFormular checks the name, the item count, at least one
 * text item and the item names. It then sets item positions and either updates an existing
 * container or adds a new one, telling the caller through the ref flag. The other methods change
 * the item collection in memory or copy per-item rights onto the bindings. InitializeHandlerLinks
 * must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using JalrotorClipboardLib;
using JalrotorExceptionLib;

namespace PsrClientLayer.Handler
{
    internal class FormularHandler : HandlerBase
    {
        private ContainerHandler _containerHandler;

        public FormularHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
        {

        }

        public override void InitializeHandlerLinks()
        {
            base.InitializeHandlerLinks();
            _containerHandler = HandlerManager.GetSession(SessionId).ContainerHandler;
        }

        /// <summary>
        /// A null formular returns null. Validation errors throw JalrotorExceptionPlausibility
        /// before anything is sent.
        /// </summary>
        public ContainerBinding SaveFormular(ContainerBinding formular, ref bool isNewFormular)
        {
            if (formular == null) return null;
            // A missing item collection becomes an empty one, which then fails the
            // at-least-one-item check below.
            if (formular.ContainerItems == null) formular.ContainerItems = new System.Collections.ObjectModel.ObservableCollection<ContainerItemBinding>();

            // Check for required fields
            if (string.IsNullOrWhiteSpace(formular.Container.Name)) throw new JalrotorExceptionPlausibility("The container name must not be empty.", JalrotorExceptionCode.MtoExceptionPlausibilityContainerNameMustNotBeEmpty);
            if (formular.Container.Name.Length > 255) throw new JalrotorExceptionPlausibility("The container name must not exceed the length of 255 characters.", JalrotorExceptionCode.MtoExceptionPlausibilityContainerNameTooLong);
            if (!formular.ContainerItems.Any()) throw new JalrotorExceptionPlausibility("The formular have to contain at least one item.", JalrotorExceptionCode.MtoExceptionPlausibilityFormularNeedsToContainFields);
            if (formular.ContainerItems.All(i => i.ContainerItem.ContainerItemType != JalrotorContainerItemType.ContainerItemText)) throw new JalrotorExceptionPlausibility("The formular have to contain at least one item of type text.", JalrotorExceptionCode.MtoExceptionPlausibilityNeedsToContainTextField);

            // Items marked NoPermission are not checked for name length or emptiness.
            foreach (var containerItem in formular.ContainerItems.Where(i => !i.ContainerItem.NoPermission))
            {
                if (string.IsNullOrWhiteSpace(containerItem.ContainerItem.Name)) throw new JalrotorExceptionPlausibility("The name of a container item must not be empty.", JalrotorExceptionCode.MtoExceptionPlausibilityContainerItemNameMustNotBeEmpty);
                if (containerItem.ContainerItem.Name.Length > 50) throw new JalrotorExceptionPlausibility("The name of a container item must not exceed the length of 50 characters.", JalrotorExceptionCode.MtoExceptionPlausibilityContainerItemNameTooLong);
            }

            // Set JalrotorContainerItem DataId
            formular.Container.Items = formular.ContainerItems.Select(i => i.ContainerItem).ToList();

            // Positions are set on the container after Items has been rebuilt, so they cover the
            // current item list.
            HandlerManager.GetSession(SessionId).PasswordHandler.SetItemPosition(formular.Container);

            // A non-empty Id marks a stored container that needs an update; an empty Id means it
            // is added.
            if (formular.Container.Id != Guid.Empty)
            {
                formular.Container.TimeStamp = System.DateTime.Now;
                // Names are collected before the update, while new items still have an empty Id.
                // They are then passed on so that parent rights can be added for those items.
                var addedContainerRights = formular.ContainerItems.Where(i => i.ContainerItem.Id == Guid.Empty).Select(i => i.ContainerItem.Name).ToList();
                var container = _containerHandler.UpdateContainer(formular.Container);
                formular.SetContainer(container);
                HandlerManager.GetSession(SessionId).ContainerHandler.AddParentRightsForNewContainerItems(formular.Container, addedContainerRights);
            }
            else
            {
                formular.Container.TimeStamp = System.DateTime.Now;
                var container = _containerHandler.AddContainer(formular.Container);
                formular.SetContainer(container);
                // The flag is cleared only on this add path; on the update path it keeps the
                // caller's value.
                isNewFormular = false;
            }

            // Runs on both paths, so every item counts as unchanged after a successful save.
            foreach (var item in formular.ContainerItems)
            {
                item.HasChanged = false;
            }

            return formular;
        }

        /// <summary>
        /// Returns the formular unchanged when deletedField is null. Removing an item not in the
        /// collection also leaves it unchanged.
        /// </summary>
        public ContainerBinding DeleteFormularItem(ContainerBinding formular, ContainerItemBinding deletedField)
        {
            if (deletedField == null) return formular;
            if (deletedField.ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemText)
            {
                // Keeps at least one text item. With two text items the count is 2, so one is
                // removed; with one it stays.
                if (formular.ContainerItems.Count(e => e.ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemText) <= 1) return formular; // Limit is 1 Text per formular
            }

            formular.ContainerItems.Remove(deletedField);

            return formular;
        }

        public ContainerBinding AddFormularItem(ContainerBinding formular)
        {
            // New items are always of text type, and they are added to the binding only, not
            // stored.
            var containerItem = _containerHandler.InitContainerItem(JalrotorContainerItemType.ContainerItemText);

            formular.ContainerItems.Add(new ContainerItemBinding(SessionId, containerItem, null));

            return formular;
        }

        public ContainerBinding SetItemRights(ContainerBinding formular)
        {
            // Items whose rights come back null keep their current item rights.
            for (var i = formular.ContainerItems.Count - 1; i >= 0; i--)
            {
                var rights = formular.ContainerItems[i].ContainerItem.GetRights(SessionId);

                if (rights != null)
                {
                    // The value is cast to the Rights flags, so write and delete are tested
                    // independently.
                    var write = ((Rights)rights).HasFlag(Rights.RightWrite);
                    var delete = ((Rights)rights).HasFlag(Rights.RightDelete);
                    formular.ContainerItems[i].SetItemRights(write, delete);
                    formular.ContainerItems[i].UpdateItemRights();
                }
            }
            return formular;
        }
    }
}
