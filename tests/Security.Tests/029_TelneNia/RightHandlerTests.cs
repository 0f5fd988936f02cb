using System;
using System.Reflection;
using PelreTec.Structure;
using Security.Tests.Offline;
using TelneNia;
using Xunit;

namespace Security.Tests.TelneNia
{
    /// <summary>
    /// The offline session's right handler (internal, so built by reflection) on alice's offline database.
    /// </summary>
    [Collection("OfflineDb"), NoAmbientTransaction]
    public class RightHandlerTests
    {
        private readonly OfflineDbFixture _db;

        public RightHandlerTests(OfflineDbFixture db)
        {
            _db = db;
        }

        [OfflineDbFact]
        public void CurrentSessionDataRightFindsTheReadRightThatWasAskedFor()
        {
            var container = new OmContainer { ContainerType = OmContainerBase.OmContainerType.ContainerPassword, Name = "Mail account", TimeStamp = DateTime.Now };
            _db.Sync(container);
            _db.AddRight(container.Id, OmRights.RightRead);
            var handlerType = typeof(OmSessionId).Assembly.GetType("TelneNia.Handler.RightHandler");
            var handler = Activator.CreateInstance(handlerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new OmSessionId(Guid.NewGuid().ToString()), _db.Connection }, null);

            var right = (OmDataRight)handlerType.GetMethod("GetCurrentSessionDataRight").Invoke(handler, new object[] { container.Id, OmRights.RightRead });

            Assert.NotNull(right);
            Assert.Equal(_db.UserId, right.LegitimateId);
        }
    }
}
