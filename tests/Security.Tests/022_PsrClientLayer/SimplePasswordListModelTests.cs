using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using JalrotorExceptionLib;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    /// <summary>
    /// The model's constructor reads the page size from the session's options, and the handler
    /// session can't be built under Mono (its handlers hold WPF types). So the model is made without
    /// its constructor; LoadPasswords sets the unit filter, then fails on the missing session.
    /// </summary>
    public class SimplePasswordListModelTests
    {
        private static ContainerListFilter LoadPasswordsOfUnit(Guid unitId, params ListFilterGroup[] groups)
        {
            var model = (SimplePasswordListModel)FormatterServices.GetUninitializedObject(typeof(SimplePasswordListModel));
            typeof(SimplePasswordListModel).GetField("_organisationUnitId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(model, (Guid?)unitId);
            model.Filter = new ContainerListFilter { FilterGroups = new List<ListFilterGroup>(groups) };

            Assert.Throws<JalrotorSessionIsNullException>(() => model.LoadPasswords());
            return model.Filter;
        }

        [Fact]
        public void AFilterWithoutUnitGroupGetsOneForTheListsUnit()
        {
            var unitId = Guid.NewGuid();

            var filter = LoadPasswordsOfUnit(unitId, new ListFilterGroupContent());

            var unitGroup = Assert.Single(filter.FilterGroups.OfType<ListFilterGroupOrganisationUnit>());
            Assert.Equal(unitId, unitGroup.OrganisationUnitFilter.SelectedOrganisationUnitId);
        }

        [Fact]
        public void AUnitGroupWithoutInnerFilterIsKeptOnce()
        {
            var unitId = Guid.NewGuid();

            var filter = LoadPasswordsOfUnit(unitId, new ListFilterGroupOrganisationUnit());

            var unitGroup = Assert.Single(filter.FilterGroups.OfType<ListFilterGroupOrganisationUnit>());
            Assert.Equal(unitId, unitGroup.OrganisationUnitFilter.SelectedOrganisationUnitId);
        }
    }
}
