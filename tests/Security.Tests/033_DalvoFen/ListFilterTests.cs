using System.Linq;
using DalvoFen;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using Security.Tests.Offline;
using Xunit;

namespace Security.Tests.DalvoFen
{
    [Collection("OfflineDb"), NoAmbientTransaction]
    public class ListFilterTests
    {
        private readonly OfflineDbFixture _db;

        public ListFilterTests(OfflineDbFixture db)
        {
            _db = db;
        }

        [OfflineDbFact]
        public void PasswordListIsFilteredByContentTagFavouriteAndOrganisationUnit()
        {
            OmConnection connection = _db.Connection;
            ContainerTests.AddPassword(connection, "ListMail", _db.Group.Id);
            OmContainer bank = ContainerTests.AddPassword(connection, "ListBank");
            OmContainer shop = ContainerTests.AddPassword(connection, "ListShop");
            OmTag work = connection.TagOperations.AddOrUpdateTag("work", null, null);
            connection.TagOperations.AddDataTag(work.Id, shop.Id);
            connection.TagOperations.AddDataFavorite(bank.Id);

            Assert.Equal(new[] { "ListMail" }, List(new ListFilterGroupContent { AndLinkedGroup = true, SearchList = { new ListFilterObjectContent { Search = "istMa", FilterActive = true } } }));
            // Case-insensitive, as the product's databases compare.
            Assert.Equal(new[] { "ListMail" }, List(new ListFilterGroupContent { AndLinkedGroup = true, SearchList = { new ListFilterObjectContent { Search = "listmail", FilterActive = true } } }));
            Assert.Equal(new[] { "ListShop" }, List(new ListFilterGroupTag { AndLinkedGroup = true, TagList = { new ListFilterObjectTag { Tag = work, FilterActive = true } } }));
            Assert.Equal(new[] { "ListBank" }, List(new ListFilterGroupFavourite { AndLinkedGroup = true, FavouriteList = { new ListFilterObjectFavourite { Favourite = true, FilterActive = true } } }));
            Assert.Equal(new[] { "ListMail" }, List(new ListFilterGroupOrganisationUnit
            {
                OrganisationUnitFilter = { SelectedOrganisationUnitId = _db.Group.Id, IncludeSubOrganisationUnit = true, FilterActive = true }
            }));

            connection.TagOperations.RemoveDataFavorite(bank.Id);
        }

        [OfflineDbFact]
        public void ExcludedOrganisationUnitHidesItsRecordsButNotUnboundOnes()
        {
            OmConnection connection = _db.Connection;
            ContainerTests.AddPassword(connection, "ExclInside", _db.UserId);
            ContainerTests.AddPassword(connection, "ExclUnbound");

            string[] listed = List(new ListFilterGroupOrganisationUnit
            {
                OrganisationUnitFilter = { SelectedOrganisationUnitId = _db.UserId, FilterActive = null }
            });

            Assert.Contains("ExclUnbound", listed);
            Assert.DoesNotContain("ExclInside", listed);
        }

        [OfflineDbFact]
        public void ExcludedEntriesHideTheRecordsTheyName()
        {
            OmConnection connection = _db.Connection;
            OmContainer favourite = ContainerTests.AddPassword(connection, "ExclFavourite");
            ContainerTests.AddPassword(connection, "ExclPlain");
            connection.TagOperations.AddDataFavorite(favourite.Id);

            string[] listed = List(new ListFilterGroupFavourite { AndLinkedGroup = true, FavouriteList = { new ListFilterObjectFavourite { Favourite = true, FilterActive = null } } });
            Assert.Contains("ExclPlain", listed);
            Assert.DoesNotContain("ExclFavourite", listed);

            connection.TagOperations.RemoveDataFavorite(favourite.Id);

            OmContainer form = ContainerTests.AddPassword(connection, "ExclForm");
            OmContainer filled = connection.ContainerOperations.CloneContainer(form.Id);
            filled.Items.Single(i => i.Name == "Name").Value = "ExclFilled";
            connection.ContainerOperations.AddContainer(filled, null);

            listed = List(new ListFilterGroupForm { AndLinkedGroup = true, FormFilters = { new ListFilterObjectForm { Form = form, FilterActive = null } } });
            Assert.Contains("ExclForm", listed);
            Assert.DoesNotContain("ExclFilled", listed);

            listed = List(new ListFilterGroupContent { AndLinkedGroup = true, SearchList = { new ListFilterObjectContent { Search = "ExclPla", FilterActive = null } } });
            Assert.Contains("ExclForm", listed);
            Assert.DoesNotContain("ExclPlain", listed);
        }

        private string[] List(ListFilterGroup group)
        {
            var filter = new ContainerListFilter { FilterGroups = { group } };
            return _db.Connection.ContainerOperations.GetContainerList(OmContainerBase.OmContainerType.ContainerPassword, filter)
                .Select(c => c.DataName()).OrderBy(n => n).ToArray();
        }
    }
}
