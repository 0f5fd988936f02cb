using System;
using System.Collections.Generic;
using ElnoTra;
using PelreTec.Structure;
using Security.Tests.Offline;
using Xunit;

namespace Security.Tests.JalneRio
{
    [Collection("OfflineDb"), NoAmbientTransaction]
    public class SyncFromServerTests
    {
        private readonly OfflineDbFixture _db;

        public SyncFromServerTests(OfflineDbFixture db)
        {
            _db = db;
        }

        [OfflineDbFact]
        public void ASecondSyncOfATaggedContainerKeepsOneTagLink()
        {
            var tag = new OmTag { Name = "synced" };
            _db.Sync(tag);
            Guid containerId = Guid.NewGuid(), linkId = Guid.NewGuid();
            for (int sync = 0; sync < 2; sync++)
            {
                var container = new OmContainer { Id = containerId, ContainerType = OmContainerBase.OmContainerType.ContainerPassword, TimeStamp = DateTime.Now };
                container.DataTags = new List<OmDataTag> { new OmDataTag { Id = linkId, DataId = containerId, TagId = tag.Id } };
                _db.Sync(container);
            }

            Assert.Single(OmDatabase.GetRepository<OmDataTag>(_db.Connection).GetList(t => t.DataId == containerId));
        }
    }
}
