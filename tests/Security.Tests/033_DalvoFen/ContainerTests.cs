using System;
using System.Collections.Generic;
using System.Linq;
using DalvoFen;
using ElnoTra;
using JalrotorExceptionLib;
using PelreTec.Structure;
using Security.Tests.Offline;
using Xunit;

namespace Security.Tests.DalvoFen
{
    [Collection("OfflineDb"), NoAmbientTransaction]
    public class ContainerTests
    {
        private readonly OfflineDbFixture _db;

        public ContainerTests(OfflineDbFixture db)
        {
            _db = db;
        }

        /// <summary>
        /// A password container as the client builds it: a name item and a secret item, ids set.
        /// </summary>
        internal static OmContainer AddPassword(OmConnection connection, string name, Guid? organisationUnitId = null)
        {
            var operations = connection.ContainerOperations;
            OmContainer container = operations.InitContainer(OmContainerBase.OmContainerType.ContainerPassword);
            OmContainerItem nameItem = operations.InitContainerItem(OmContainerItem.OmContainerItemType.ContainerItemText);
            nameItem.Name = "Name";
            nameItem.Value = name;
            OmContainerItem secret = operations.InitContainerItem(OmContainerItem.OmContainerItemType.ContainerItemPassword);
            secret.Name = "Password";
            secret.Value = "s3cret-" + name;
            secret.Position = 1;
            container.Items = new List<OmContainerItem> { nameItem, secret };
            return operations.AddContainer(container, organisationUnitId);
        }

        [OfflineDbFact]
        public void PasswordContainerIsAddedReadUpdatedAndDeleted()
        {
            var operations = _db.Connection.ContainerOperations;

            OmContainer added = AddPassword(_db.Connection, "Mail");
            OmContainerItem secret = added.Items.Single(i => i.Name == "Password");
            Assert.Equal("Mail", added.DataName());
            Assert.NotEqual("s3cret-Mail", secret.Value);
            Assert.Equal("s3cret-Mail", operations.GetContainerItemWithSecretValue(secret.Id).Value);

            added.Items.Single(i => i.Name == "Name").Value = "Webmail";
            Assert.Equal("Webmail", operations.UpdateContainer(added).DataName());
            Assert.Equal("s3cret-Mail", operations.GetContainerItemWithSecretValue(secret.Id).Value);

            operations.DeleteContainer(operations.GetContainer(added.Id));
            Assert.Null(operations.GetContainer(added.Id));
            Assert.True(OmDatabase.GetRepository<OmContainer>(_db.Connection).GetSingleWithDeleted(c => c.Id == added.Id).DeletedInOfflineMode);
        }

        [OfflineDbFact]
        public void ContainerSharedForReadingCannotBeDeletedAndOneWithoutRightIsNotShown()
        {
            OmContainer shared = AddSynced("Shared", OmRights.RightRead);
            OmContainer foreign = AddSynced("Foreign", OmRights.None);
            var operations = _db.Connection.ContainerOperations;

            Assert.Equal("Shared", operations.GetContainer(shared.Id).DataName());
            Assert.Throws<JalrotorExceptionRight>(() => operations.DeleteContainer(operations.GetContainer(shared.Id)));
            Assert.Null(operations.GetContainer(foreign.Id));
        }

        [OfflineDbFact]
        public void ContainerClonedFromABaseKeepsItsSecret()
        {
            var operations = _db.Connection.ContainerOperations;
            OmContainer baseContainer = AddPassword(_db.Connection, "CloneBase");

            OmContainer clone = operations.AddContainer(operations.CloneContainer(baseContainer.Id), null);

            OmContainerItem secret = clone.Items.Single(i => i.Name == "Password");
            Assert.Equal("s3cret-CloneBase", operations.GetContainerItemWithSecretValue(secret.Id).Value);
        }

        [OfflineDbFact]
        public void ChangingTheRightOfALegitimateTheUserCannotReadKeepsItsKey()
        {
            OmContainer container = AddPassword(_db.Connection, "KeyKept");
            Guid other = Guid.NewGuid();
            _db.Sync(new OmDataRight { DataId = container.Id, LegitimateId = other, Rights = OmRights.RightRead, RightKey = new byte[] { 1, 2, 3 } });

            _db.Connection.RightOperations.UpdateLegitimateDataRight(container.Id, other, OmRights.RightRead | OmRights.RightWrite);

            OmDataRight stored = OmDatabase.GetRepository<OmDataRight>(_db.Connection).GetSingle(r => r.DataId == container.Id && r.LegitimateId == other);
            Assert.Equal(OmRights.RightRead | OmRights.RightWrite, stored.Rights);
            Assert.Equal(new byte[] { 1, 2, 3 }, stored.RightKey);
        }

        /// <summary>
        /// A container with one item as the sync stores it, with the given right of the user on both.
        /// </summary>
        private OmContainer AddSynced(string name, OmRights rights)
        {
            var container = new OmContainer { ContainerType = OmContainerBase.OmContainerType.ContainerPassword, TimeStamp = DateTime.Now };
            var item = new OmContainerItem(OmContainerItem.OmContainerItemType.ContainerItemText) { Name = "Name", Value = name, ContainerId = container.Id };
            _db.Sync(container);
            _db.Sync(item);
            if (rights != OmRights.None)
            {
                _db.AddRight(container.Id, rights);
                _db.AddRight(item.Id, rights);
            }
            return container;
        }
    }
}
