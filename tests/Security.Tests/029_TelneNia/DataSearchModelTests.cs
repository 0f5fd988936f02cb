using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlleRo;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using Security.Tests.Offline;
using TelneNia;
using TelneNia.Model;
using Xunit;

namespace Security.Tests.TelneNia
{
    /// <summary>
    /// The offline session holds WPF image types, so the model's search is followed down to 033's queries that it calls.
    /// </summary>
    [Collection("OfflineDb"), NoAmbientTransaction]
    public class DataSearchModelTests
    {
        private readonly OfflineDbFixture _db;

        public DataSearchModelTests(OfflineDbFixture db)
        {
            _db = db;
        }

        [OfflineDbFact]
        public void UserRoleAndApplicationQueriesTakeTheSearchFilter()
        {
            var model = new DataSearchModel(new OmSessionId(Guid.NewGuid().ToString()), new List<JalrotorEntityObjectType> { JalrotorEntityObjectType.EntityObjectTypeUser });
            var field = model.SearchListFilter.FilterGroups.OfType<ListFilterGroupContent>().Single().SearchList.Single();
            field.Search = "alice";
            field.FilterActive = true;

            Assert.Equal(new[] { "alice" }, _db.Connection.OrganisationOperations.GetOrganisationUnitUserList(model.SearchListFilter).Select(u => u.DataName()));
            Assert.Empty(_db.Connection.RoleOperations.GetRoleList(model.SearchListFilter));
            Assert.Empty(_db.Connection.ApplicationOperations.GetApplicationList(model.SearchListFilter));
        }

        [OfflineDbFact]
        public void FormQueryFindsTheMatchingFormAndNoneForOtherText()
        {
            var form = new OmContainer { ContainerType = OmContainerBase.OmContainerType.ContainerFormular, Name = "Travel form", TimeStamp = DateTime.Now };
            _db.Sync(form);
            _db.AddRight(form.Id, OmRights.RightRead);
            var model = new DataSearchModel(new OmSessionId(Guid.NewGuid().ToString()), new List<JalrotorEntityObjectType> { JalrotorEntityObjectType.EntityObjectTypeFormular });
            var field = model.SearchListFilter.FilterGroups.OfType<ListFilterGroupContent>().Single().SearchList.Single();
            field.FilterActive = true;
            var filter = (ContainerListFilter)typeof(DataSearchModel).GetMethod("ContainerSearchFilter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(model, null);
            string[] Forms(string search)
            {
                field.Search = search;
                return _db.Connection.ContainerOperations.GetContainerList(OmContainerBase.OmContainerType.ContainerFormular, filter).Select(c => c.DataName()).ToArray();
            }

            Assert.Equal(new[] { "Travel form" }, Forms("vel fo"));
            Assert.Empty(Forms("Holiday"));
        }
    }
}
