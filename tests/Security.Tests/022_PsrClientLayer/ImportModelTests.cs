using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using QuaveVia;
using QuaveVia.PsrService;
using Xunit;
using static QuaveVia.FolderStructureBase;

namespace Security.Tests.PsrClientLayer
{
    /// <summary>
    /// StartImportAsync can't run under Mono: its ProgressTask, ImportCsvModel (Visibility fields) and
    /// the handler session (OrganisationUnitHandler's image cache) hold WPF types. So the rules the
    /// import follows are run here, as the import calls them.
    /// </summary>
    public class ImportModelTests
    {
        private static CsvField Field(string name, AssignmentActionType action, JalrotorContainerItemType itemType = JalrotorContainerItemType.ContainerItemText) =>
            new CsvField { FieldName = name, NewFormAction = action, NewFormFieldItemType = itemType };

        [Fact]
        public void CsvColumnsWithHeaderNamesFollowTheirFieldsActionAndItemType()
        {
            // A data row of a CSV file with a header row: its columns are keyed by the header names.
            // The row binding asks for the session it belongs to; none is open here.
            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            var row = new ListViewColumnBinding
            {
                IsFirstRowHeader = true,
                ColumnArray = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("Title", "Mail"), new KeyValuePair<string, string>("User", "anna"),
                    new KeyValuePair<string, string>("Password", "Säge1"), new KeyValuePair<string, string>("Note", "private"),
                    new KeyValuePair<string, string>("Group", "Web"), new KeyValuePair<string, string>("Department", "Sales")
                }
            };
            CurrentSession.OnSessionIdRequest = previousRequest;
            var fields = new List<CsvField>
            {
                Field("Password", AssignmentActionType.ActionTypeInsert, JalrotorContainerItemType.ContainerItemPassword),
                Field("Note", AssignmentActionType.ActionTypeIgnore),
                Field("Group", AssignmentActionType.ActionTypeInsertAsTag),
                Field("Department", AssignmentActionType.ActionTypeInsertAsOrganisationUnit)
            };
            var tags = new List<FolderStructureTag>();
            var unitNames = new List<string>();

            var items = BaseImportModel.GetColumnItems(row, fields, tags, unitNames);

            Assert.Equal(new[] { "Title", "User", "Password" }, items.Select(i => i.Key.Key));
            Assert.Equal(new[] { "ContainerItemText", "ContainerItemText", "ContainerItemPassword" }, items.Select(i => i.Value.ToString()));
            // The password column is the one item the import saves encrypted.
            Assert.Equal(new[] { false, false, true }, items.Select(i => new JalrotorContainerItem { ContainerItemType = i.Value }.IsEncrypted()));
            Assert.Equal(new[] { "Web" }, tags.Select(t => t.Name));
            Assert.Equal(new[] { "Sales" }, unitNames);
        }

        [Fact]
        public void KeePassFoldersBecomeUnitsUnderTheirParentsUnitOrTagsOrAreSkipped()
        {
            var root = new FolderStructureOrganisationUnit { Name = "Root", SelectedFolderStructureActionType = FolderStructureActionType.CreateAsOrganisationUnit };
            var tagged = new FolderStructureOrganisationUnit { Name = "Web", SelectedFolderStructureActionType = FolderStructureActionType.CreateAsTag };
            var ignored = new FolderStructureOrganisationUnit { Name = "Old", SelectedFolderStructureActionType = FolderStructureActionType.Ignore };
            var leaf = new FolderStructureOrganisationUnit { Name = "Mail", SelectedFolderStructureActionType = FolderStructureActionType.CreateAsOrganisationUnit };
            root.FolderOrganisationUnits.Add(tagged);
            tagged.FolderOrganisationUnits.Add(ignored);
            ignored.FolderOrganisationUnits.Add(leaf);
            var folders = new List<FolderStructureOrganisationUnit> { root, tagged, ignored, leaf };
            var chosenUnit = Guid.NewGuid();
            var added = new List<(string Name, Guid? Parent, Guid Id)>();
            Func<FolderStructureOrganisationUnit, Guid?, Guid> addUnit = (folder, parentId) =>
            {
                added.Add((folder.Group.GroupName, parentId, Guid.NewGuid()));
                return added.Last().Id;
            };

            var tags = new List<FolderStructureTag>();
            var ignoredUnit = BaseImportModel.GetFolderUnit(ignored, folders, chosenUnit, tags, addUnit);
            var leafUnit = BaseImportModel.GetFolderUnit(leaf, folders, chosenUnit, new List<FolderStructureTag>(), addUnit);

            // Each unit is made once, under the unit of its nearest parent imported as unit.
            Assert.Equal(new[] { ("Root", (Guid?)chosenUnit), ("Mail", (Guid?)added[0].Id) }, added.Select(a => (a.Name, a.Parent)));
            Assert.Equal(added[0].Id, ignoredUnit);
            Assert.Equal(added[1].Id, leafUnit);
            Assert.Equal(new[] { "Web" }, tags.Select(t => t.Name));
        }

        [Fact]
        public void OwnerRightIsClearedExceptOnGroupsAndTheRightsStay()
        {
            var right = new JalrotorDataRight { LegitimateId = Guid.NewGuid(), Rights = Rights.RightRead | Rights.RightAppend, OwnerRight = true };
            var groupRight = new JalrotorDataRight { LegitimateId = Guid.NewGuid(), Rights = Rights.RightRead, OwnerRight = true };
            var unknownSession = new SessionId(Guid.NewGuid().ToString());

            // Without a server the save fails; the rule has changed the caller's rights before.
            Assert.ThrowsAny<Exception>(() => RightHelper.ApplyRightsForObject(unknownSession, new JalrotorContainer(), new List<JalrotorDataRight> { right }, ChangeRightsMode.OverwriteRights));
            Assert.ThrowsAny<Exception>(() => RightHelper.ApplyRightsForObject(unknownSession, new JalrotorOrganisationUnitGroup(), new List<JalrotorDataRight> { groupRight }, ChangeRightsMode.OverwriteRights));

            Assert.False(right.OwnerRight);
            Assert.Equal(Rights.RightRead | Rights.RightAppend, right.Rights);
            Assert.True(groupRight.OwnerRight);
        }
    }
}
