/*
 * Turns a KeePass XML export into a tree of organisation units whose passwords carry ordered field
 * items, an optional tag and a history. The constructor creates the shared collections, sets the
 * field names used to pick out standard entry fields and calls LoadData.
 * GetFoldersFromKeePassXmlData then reads Document from KeePassFile/Root.
 * ConvertKeePassXmlDataToOuStructure handles one Group: it recurses into child groups and turns
 * each Entry into a password with PasswordGotEntry and PasswordHasTag, while
 * PasswordGotHistoryEntry parses the entries under History. Results collect in
 * FolderStructureOrganisationUnits, whose top-level units then get their nesting depth.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static QuaveVia.FolderStructureBase;
using System.Drawing;
using System.Security.Policy;
using JalrotorExceptionLib;
using QuaveVia;
using System.Collections.ObjectModel;

namespace PsrClientLayer.Utils
{
    public class ImportFolderStructureKeePassXml : ImportFolderStructureBase
    {

        #region Constants KeePass

        /// <summary>
        /// Element names matched against the KeePass XML, plus the literal False that turns expiry
        /// off. ConstExpiryTime also names the item under which each password stores its expiry.
        /// </summary>
        public const string ConstExpiryTime = "ExpiryTime";
        public const string ConstKeePassFile = "KeePassFile";
        public const string ConstRoot = "Root";
        public const string ConstGroup = "Group";
        public const string ConstTags = "Tags";
        public const string ConstBackgroundColor = "BackgroundColor";
        public const string ConstBinary = "Binary";

        // Password
        public const string ConstKey = "Key";
        public const string ConstValue = "Value";
        public const string ConstRef = "Ref";
        public const string ConstTimes = "Times";
        public const string ConstExpires = "Expires";
        public const string ConstBinaries = "Binaries";
        public const string ConstMeta = "Meta";
        public const string ConstEntry = "Entry";
        public const string ConstName = "Name";
        public const string ConstId = "ID";
        public const string ConstString = "String";
        public const string ConstFalse = "False";
        public const string ConstHistory = "History";

        #endregion

        public Dictionary<Guid, Guid> PasswordTempGuidConnection;

        public ImportFolderStructureKeePassXml(string dataPath, System.Text.Encoding encoding)
        {
            // For a missing file the constructor returns before creating any collection or calling
            // LoadData, so it assigns none of this class's data.
            if (!File.Exists(dataPath)) return;
            FolderDictionary = new Dictionary<string, string>();
            FolderStructureOrganisationUnits = new List<FolderStructureOrganisationUnit>();
            PasswordTempGuidConnection = new Dictionary<Guid, Guid>();
            SetFormularKeyValues();
            LoadData(dataPath, encoding);
        }

        public string KeyValueUrl { get; set; }
        public string KeyValueTitle { get; set; }
        public string KeyValueUserName { get; set; }
        public string KeyValuePassword { get; set; }
        public string KeyValueNotes { get; set; }
        public string KeyValueExpiryTime { get; set; }

        /// <summary>
        /// These are the standard KeePass String keys. PasswordGotEntry compares them with ==, an
        /// exact, case-sensitive match, so a key such as username is treated as a custom field.
        /// </summary>
        private void SetFormularKeyValues()
        {
            KeyValueUrl = "URL";
            KeyValueTitle = "Title";
            KeyValueUserName = "UserName";
            KeyValuePassword = "Password";
            KeyValueNotes = "Notes";
            KeyValueExpiryTime = ConstExpiryTime;
        }

        /// <summary>
        /// One static generator supplies the random colour of every tag created by any instance.
        /// </summary>
        private static readonly Random ColorRandom = new Random();

        #region Password KeePass

        /// <summary>
        /// Fills password from one Entry element and returns true only when at least one String
        /// child has a non-blank Key. The caller discards the password when this returns false,
        /// although its items, expiry and history have already been written to it.
        /// </summary>
        private bool PasswordGotEntry(XElement groupNode, FolderStructurePassword password)
        {
            if (groupNode == null)
            {
                return false;
            }

            // For History
            var historyCollection = new ObservableCollection<FolderStructurePassword>();


            // Password
            string resultKey = "";
            string resultValue = "";
            var hasKeyValuePair = false;

            // Expiry is read only when Times/Expires is not the literal False and Times/ExpiryTime
            // exists, so a missing Expires element counts as expiring. For example, Expires True
            // with an ExpiryTime element yields that element's text, while Expires False leaves
            // the empty string.
            var groupNodeTimes = groupNode.Element(ConstTimes);
            var groupNodeTimesExpires = "";
            var groupNodeExpires = groupNodeTimes?.Element(ConstExpires);
            if (groupNodeExpires != null)
            {
                groupNodeTimesExpires = groupNodeExpires.Value;
            }
            var groupNodeTimesExpiryTime = "";
            var expiryTimeElement = groupNodeTimes?.Element(ConstExpiryTime);
            if (groupNodeTimesExpires != ConstFalse & expiryTimeElement != null)
            {
                groupNodeTimesExpiryTime = expiryTimeElement.Value;
            }

            if (groupNodeTimesExpiryTime != "")
            {
                // When TryParse rejects the text, expiryDate is DateTime.MinValue and is still
                // assigned.
                DateTime.TryParse(groupNodeTimesExpiryTime, out var expiryDate);
                password.ExpiryTime = expiryDate;
            }


            var passwordContainerItemList = new List<FolderStructurePassword.PasswordContainerItemHelper>();

            foreach (var entryInEntry in groupNode.Elements().Where(e => e.Name == ConstString))
            {
                var passwordKeyElement = entryInEntry.Element(ConstKey);
                var passwordValueElement = entryInEntry.Element(ConstValue);
                if (passwordKeyElement != null)
                {
                    resultKey = passwordKeyElement.Value;
                }

                if (passwordValueElement != null)
                {
                    resultValue = passwordValueElement.Value;
                }
                if (!string.IsNullOrWhiteSpace(resultKey))
                {
                    hasKeyValuePair = true;
                    passwordContainerItemList.Add(new FolderStructurePassword.PasswordContainerItemHelper(resultKey, resultValue));
                }
            }
            // An ExpiryTime item is always appended, empty when there is no expiry. Since
            // KeyValueExpiryTime equals ConstExpiryTime, the lookup below always finds an
            // ExpiryTime item.
            passwordContainerItemList.Add(new FolderStructurePassword.PasswordContainerItemHelper(ConstExpiryTime, groupNodeTimesExpiryTime));


            // Known fields move to the front in the order Title, UserName, Password, URL,
            // ExpiryTime, Notes, and the remaining items follow in document order. FirstOrDefault
            // takes only the first item with each name, so a second String with the key Title
            // stays among the trailing items.
            var title = passwordContainerItemList.FirstOrDefault(e => e.Name == KeyValueTitle);
            var userName = passwordContainerItemList.FirstOrDefault(e => e.Name == KeyValueUserName);
            var passwordItem = passwordContainerItemList.FirstOrDefault(e => e.Name == KeyValuePassword);
            var url = passwordContainerItemList.FirstOrDefault(e => e.Name == KeyValueUrl);
            var notes = passwordContainerItemList.FirstOrDefault(e => e.Name == KeyValueNotes);
            var expiryTime = passwordContainerItemList.FirstOrDefault(e => e.Name == KeyValueExpiryTime);

            if (title?.Name != null)
            {
                passwordContainerItemList.Remove(title);
                password.PasswordContainerItems.Add(title);
            }
            if (userName?.Name != null)
            {
                passwordContainerItemList.Remove(userName);
                password.PasswordContainerItems.Add(userName);
            }
            if (passwordItem?.Name != null)
            {
                passwordContainerItemList.Remove(passwordItem);
                password.PasswordContainerItems.Add(passwordItem);
            }
            if (url?.Name != null)
            {
                passwordContainerItemList.Remove(url);
                password.PasswordContainerItems.Add(url);
            }
            if (expiryTime?.Name != null)
            {
                passwordContainerItemList.Remove(expiryTime);
                password.PasswordContainerItems.Add(expiryTime);
            }
            if (notes?.Name != null)
            {
                passwordContainerItemList.Remove(notes);
                password.PasswordContainerItems.Add(notes);
            }
            foreach (var item in passwordContainerItemList)
            {
                password.PasswordContainerItems.Add(item);
            }
            passwordContainerItemList.Clear();

            // History
            foreach (var historyEntryInEntry in groupNode.Elements().Where(e => e.Name == ConstHistory).SelectMany(h => h.Elements(ConstEntry)))
            {
                var newHistoryContainerItemList =
                    PasswordGotHistoryEntry(historyEntryInEntry, new FolderStructurePassword()
                    {
                        PasswordContainerItems = new List<FolderStructurePassword.PasswordContainerItemHelper>()
                    });

                if (newHistoryContainerItemList != null)
                {
                    historyCollection.Add(newHistoryContainerItemList);
                }
            }

            // Exactly one FolderStructureHistory is added per call, holding all parsed history
            // entries, even when there are none.
            password.FolderStructureHistories.Add(new FolderStructureHistory() { HistoryEntriesPassword = historyCollection });

            return hasKeyValuePair;
        }

        /// <summary>
        /// Parses one historical Entry, putting the ExpiryTime item first and the String items
        /// after it in document order. It does not reorder fields the way PasswordGotEntry does and
        /// does not report whether any key was found. Returns the filled password, or null for a
        /// null element.
        /// </summary>
        private FolderStructurePassword PasswordGotHistoryEntry(XElement groupNode, FolderStructurePassword password)
        {
            // Password
            string resultKey = "";
            string resultValue = "";

            if (groupNode == null)
            {
                return null;
            }

            var groupNodeTimes = groupNode.Element(ConstTimes);
            var groupNodeTimesExpires = "";
            var groupNodeExpires = groupNodeTimes?.Element(ConstExpires);
            if (groupNodeExpires != null)
            {
                groupNodeTimesExpires = groupNodeExpires.Value;
            }
            var groupNodeTimesExpiryTime = "";
            var expiryTimeElement = groupNodeTimes?.Element(ConstExpiryTime);
            if (groupNodeTimesExpires != ConstFalse & expiryTimeElement != null)
            {
                groupNodeTimesExpiryTime = expiryTimeElement.Value;
            }

            if (groupNodeTimesExpiryTime != "")
            {
                DateTime.TryParse(groupNodeTimesExpiryTime, out var expiryTime);
                password.ExpiryTime = expiryTime;
            }

            password.PasswordContainerItems.Add(new FolderStructurePassword.PasswordContainerItemHelper(ConstExpiryTime, groupNodeTimesExpiryTime));

            foreach (var entryInEntry in groupNode.Elements().Where(e => e.Name == ConstString))
            {
                var passwordKeyElement = entryInEntry.Element(ConstKey);
                var passwordValueElement = entryInEntry.Element(ConstValue);
                if (passwordKeyElement != null)
                {
                    resultKey = passwordKeyElement.Value;
                }

                if (passwordValueElement != null)
                {
                    resultValue = passwordValueElement.Value;
                }

                if (!string.IsNullOrWhiteSpace(resultKey))
                {
                    password.PasswordContainerItems.Add(new FolderStructurePassword.PasswordContainerItemHelper(resultKey, resultValue));
                }
            }

            return password;
        }

        #endregion


        #region ou KeePass

        /// <summary>
        /// Builds the unit for one Group and attaches it to parentOu, or to
        /// FolderStructureOrganisationUnits when parentOu is null, then recurses into child Group
        /// elements with the new unit as parent. A group with a missing or blank Name returns
        /// early, which drops its entries and every group nested in it.
        /// </summary>
        private void ConvertKeePassXmlDataToOuStructure(XElement groupNode, FolderStructureOrganisationUnit parentOu = null)
        {
            var name = "";
            var groupNames = groupNode.Element(ConstName);

            var groupNodeTimes = groupNode.Element(ConstTimes);
            var groupNodeTimesExpires = "";
            var groupNodeExpires = groupNodeTimes?.Element(ConstExpires);
            if (groupNodeExpires != null)
            {
                groupNodeTimesExpires = groupNodeExpires.Value;
            }
            var groupNodeTimesExpiryTime = "";
            var expiryTimeElement = groupNodeTimes?.Element(ConstExpiryTime);
            if (groupNodeTimesExpires != ConstFalse & expiryTimeElement != null)
            {
                groupNodeTimesExpiryTime = expiryTimeElement.Value;
            }


            if (groupNames != null)
            {
                name = groupNames.Value;
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            var enumerableGroup = groupNode.Elements(ConstGroup);

            var ouEntry = new FolderStructureOrganisationUnit
            {
                Name = name
            };

            if (groupNodeTimesExpiryTime != "")
            {
                // As for passwords, expiry text that cannot be parsed sets ExpiryTime to
                // DateTime.MinValue.
                DateTime.TryParse(groupNodeTimesExpiryTime, out var expiryTime);
                ouEntry.ExpiryTime = expiryTime;
            }

            var folderPassword = new FolderStructurePassword();

            // The predicate creates a fresh password, stores it in the captured folderPassword and
            // lets PasswordGotEntry fill it, which filters out entries with no keyed String.
            // Because the query is lazy, the predicate for an entry runs just before the body sees
            // that entry, so folderPassword in the body belongs to the same entryNode.
            // Materialising the query first, for example with ToList, would leave every iteration
            // holding the last entry's password.
            foreach (var entryNode in groupNode.Elements().Where(e => e.Name == ConstEntry).Where(e =>
            {
                var entryElement = e;
                var newFolderPassword = folderPassword = new FolderStructurePassword()
                {
                    Id = Guid.NewGuid(),
                    PasswordContainerItems = new List<FolderStructurePassword.PasswordContainerItemHelper>(),
                    FolderStructureHistories = new ObservableCollection<FolderStructureHistory>()
                };
                return PasswordGotEntry(entryElement, newFolderPassword);
            }))
            {
                var tag = new FolderStructureTag();
                // Tags is read from the Entry element itself. An entry gets at most one tag, added
                // only when that text is non-blank.
                if (PasswordHasTag(entryNode, tag))
                {
                    folderPassword.FolderTags.Add(tag);
                }

                ouEntry.FolderPasswords.Add(folderPassword);
            }

            // Picks the unit's import action from two user rights. Neither right gives Ignore,
            // only the organisation-unit-group right gives CreateAsOrganisationUnit, and the tag
            // right alone or both rights give CreateAsTag.
            if (!Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag") && !Session.OptionHandler.GetBoolOption("UserRightOptionCanAddOrganisationUnitGroup"))
            {
                ouEntry.SelectedFolderStructureActionType = FolderStructureActionType.Ignore;
            }
            else if (!Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag"))
            {
                ouEntry.SelectedFolderStructureActionType = FolderStructureActionType.CreateAsOrganisationUnit;
            }
            else if (!Session.OptionHandler.GetBoolOption("UserRightOptionCanAddOrganisationUnitGroup"))
            {
                ouEntry.SelectedFolderStructureActionType = FolderStructureActionType.CreateAsTag;
            }
            else if (Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag") && Session.OptionHandler.GetBoolOption("UserRightOptionCanAddOrganisationUnitGroup"))
            {
                ouEntry.SelectedFolderStructureActionType = FolderStructureActionType.CreateAsTag;
            }



            if (parentOu == null)
            {
                FolderStructureOrganisationUnits.Add(ouEntry);
            }
            else
            {
                parentOu.FolderOrganisationUnits.Add(ouEntry);
            }

            foreach (var groupEntry in enumerableGroup)
            {
                ConvertKeePassXmlDataToOuStructure(groupEntry, ouEntry);
            }
        }

        /// <summary>
        /// The whole Tags text becomes a single tag name, without splitting. A colour with alpha
        /// 255 and random channels from 0 to 255 is drawn on every call, even when no tag results.
        /// For example, red 255, green 0, blue 0 gives a ToArgb value of -65536.
        /// </summary>
        private bool PasswordHasTag(XElement groupNode, FolderStructureTag tag)
        {
            var nodeStringValue = groupNode.Element(ConstTags)?.Value;
            var hasTag = groupNode.Element(ConstBackgroundColor)?.Value;
            var rgbColor = Color.FromArgb(ColorRandom.Next(256), ColorRandom.Next(256), ColorRandom.Next(256));
            if (string.IsNullOrWhiteSpace(nodeStringValue))
            {
                return false;
            }

            tag.Name = nodeStringValue;
            tag.Color = rgbColor.ToArgb();

            return true;
        }

        /// <summary>
        /// Runs after the constructor has loaded Document, and changes nothing when
        /// KeePassFile/Root is missing. Only Group children of Root are walked, so Entry elements
        /// directly under Root are not imported. FolderStructureOrganisationUnits is not cleared
        /// here, so a second call appends the groups again.
        /// </summary>
        public void GetFoldersFromKeePassXmlData()
        {
            var xmlData = Document.Element(ConstKeePassFile)?.Element(ConstRoot);
            if (xmlData == null)
            {
                return;
            }

            foreach (var nestedGroupNode in xmlData.Elements().Where(e => e.Name == ConstGroup))
            {
                ConvertKeePassXmlDataToOuStructure(nestedGroupNode);
            }

            foreach (var ou in FolderStructureOrganisationUnits)
            {
                ou.NestingDepth = 1;
                SetGroupNestingDepth(ou);
            }
        }

        #endregion
    }
}
