/*
 * Re-parents template groups when rows are dropped in a DevExpress tree list, and writes the new
 * parent to the database. The Drop handler is attached and detached together with the behavior. It
 * walks each dragged TreeListNode whose content is a TemplateGroupBinding and derives the new
 * parent group from the drop target type, using GetNodeBefore. Each group is then saved through a
 * new TemplateGroupModel.
 */
using System;
using System.Collections;
using System.Linq;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using PsrWpfClient.ExceptionHandling;

namespace PsrWpfClient.Wpf.DragDrop
{
    public class
        TemplateGroupBindingDragDropBehaviors : Behavior<TreeListDragDropManager>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Drop += AssociatedObject_Drop;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Drop -= AssociatedObject_Drop;
        }

        /// <summary>
        /// Returns the node shown just above currentNode among its siblings. That is the parent
        /// when currentNode is the first child, otherwise the previous sibling. It returns null for
        /// a root node or for a node not found among its parent's children.
        /// </summary>
        private TreeListNode GetNodeBefore(TreeListNode currentNode)
        {
            TreeListNode parentNode = currentNode.ParentNode;
            if (parentNode == null) return null;
            TreeListNode prevNode = parentNode;
            foreach (TreeListNode node in parentNode.Nodes)
            {
                if (node == currentNode) return prevNode;
                prevNode = node;
            }

            return null;
        }

        private void AssociatedObject_Drop(object sender, TreeListDropEventArgs dropEventArgs)
        {
            if (dropEventArgs == null)
            {
                return;
            }

            foreach (var i in ((IEnumerable) dropEventArgs.DraggedRows).OfType<TreeListNode>())
            {
                TemplateGroupBinding prevGroup = null;
                TemplateGroupBinding currentGroup = i?.Content as TemplateGroupBinding;
                if (currentGroup != null)
                {
                    switch (dropEventArgs.DropTargetType)
                    {
                        case DropTargetType.InsertRowsAfter:
                            // For an insert after the target, the new parent is the node above the
                            // target. For example, dropping after a third child makes the second
                            // child the parent, and dropping after a first child makes that
                            // child's parent the parent.
                            TreeListNode beforeNode = GetNodeBefore(dropEventArgs.TargetNode);
                            if (beforeNode != null)
                                prevGroup = beforeNode.Content as TemplateGroupBinding;
                            break;
                        case DropTargetType.InsertRowsBefore:
                            TreeListNode parentNode = dropEventArgs.TargetNode.ParentNode;
                            // When the dragged row and the target share a parent, the target
                            // itself becomes the new parent; otherwise the target's parent does.
                            if (parentNode == i.ParentNode) parentNode = dropEventArgs.TargetNode;
                            if (parentNode != null)
                                prevGroup = parentNode.Content as TemplateGroupBinding;
                            break;
                        case DropTargetType.InsertRowsIntoNode:
                            prevGroup = dropEventArgs.TargetNode.Content as TemplateGroupBinding;
                            break;
                        // A drop on the empty data area leaves prevGroup null, which later clears
                        // ParentGroupId and turns the group into a root group.
                        case DropTargetType.DataArea:
                            break;
                        default:
                            // Any other target type ends the whole drop as handled, without saving
                            // any row.
                            dropEventArgs.Handled = true;
                            return;
                    }

                    //Update the database
                    if (currentGroup.TemplateGroup == null) return;
                    try
                    {
                        var db = new TemplateGroupModel(false);
                        if (prevGroup != null)
                        {
                            currentGroup.ParentGroupId = prevGroup.TemplateGroup.Id;
                            db.UpdateTemplateGroup(currentGroup.TemplateGroup);
                        }
                        else
                        {
                            currentGroup.ParentGroupId = null;
                            db.UpdateTemplateGroup(currentGroup.TemplateGroup);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing save is shown to the user, and the loop goes on with the next
                        // dragged row.
                        ExceptionNotificationHelper.ShowMessage(e, true);
                    }
                }
            }

            dropEventArgs.Handled = true;
        }
    }
}
