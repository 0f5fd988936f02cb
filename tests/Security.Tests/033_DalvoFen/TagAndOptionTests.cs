using System.Collections.Generic;
using System.Linq;
using DalvoFen;
using JalrotorExceptionLib;
using PelreTec.Structure;
using Security.Tests.Offline;
using Xunit;

namespace Security.Tests.DalvoFen
{
    [Collection("OfflineDb"), NoAmbientTransaction]
    public class TagAndOptionTests
    {
        private readonly OfflineDbFixture _db;

        public TagAndOptionTests(OfflineDbFixture db)
        {
            _db = db;
        }

        [OfflineDbFact]
        public void TagsAndFavouritesAreSetAndRemoved()
        {
            OmConnection connection = _db.Connection;
            var tags = connection.TagOperations;
            OmContainer container = ContainerTests.AddPassword(connection, "Tagged");
            OmTag tag = tags.AddOrUpdateTag("private", "mine", 3);
            tags.AddDataTag(tag.Id, container.Id);
            tags.AddDataFavorite(container.Id);

            OmContainer read = connection.ContainerOperations.GetContainer(container.Id);
            Assert.True(read.IsFavorite);
            Assert.Equal(new[] { tag.Id }, read.DataTags.Select(t => t.TagId));
            Assert.Contains(tags.GetTagList(), t => t.Name == "private" && t.Color == 3);
            Assert.Throws<JalrotorExceptionPlausibility>(() => tags.DeleteTag("private"));

            tags.RemoveDataFavorite(container.Id);
            tags.RemoveDataTag(tag.Id, container.Id);
            tags.DeleteTag("private");

            read = connection.ContainerOperations.GetContainer(container.Id);
            Assert.False(read.IsFavorite);
            Assert.Empty(read.DataTags);
            Assert.DoesNotContain(tags.GetTagList(), t => t.Name == "private");
        }

        [OfflineDbFact]
        public void UserOptionOverridesTheGlobalOneAndGroupsAboveTheSecurityLevelAreRefused()
        {
            OmConnection connection = _db.Connection;
            var options = connection.OptionOperations;
            options.UpdateOption<OmOptionBoolean>("SsoAutofill", "Sso", OmOptionGroup.OptionGroupSystem, true, null);
            options.UpdateOption<OmOptionBoolean>("SsoAutofill", "Sso", OmOptionGroup.OptionGroupSystem, false, _db.UserId);
            options.UpdateCollectionOption("Last", "views", "list", null);

            Assert.False(((OmOptionBoolean)options.GetOption("SsoAutofill", connection.User)).ValueBoolean);
            Assert.True(((OmOptionBoolean)options.GetOption("SsoAutofill", null)).ValueBoolean);
            Assert.Equal(new[] { "Last" }, options.GetCollectionOptionList("views"));
            Assert.Equal("list", options.GetCollectionOption("Last", "views").ValueString);
            Assert.Throws<JalrotorExceptionRight>(() => options.UpdateOption<OmOptionBoolean>("Release", "", OmOptionGroup.OptionGroupSecurity2, true, null));
        }

        [OfflineDbFact]
        public void DeletingTheLastCollectionOptionOfAnotherEntryEmptiesTheList()
        {
            var options = _db.Connection.OptionOperations;
            options.UpdateCollectionOption("Old", "reports", "list", _db.Group.Id);

            options.DeleteCollectionOption("Old", "reports", _db.Group.Id);

            Assert.DoesNotContain("Old", options.GetCollectionOptionList("reports") ?? new List<string>());
        }
    }
}
