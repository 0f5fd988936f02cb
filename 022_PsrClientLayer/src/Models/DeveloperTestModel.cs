/*
 * Fills the connected backend with generated demo data and lets a developer try single subsystems
 * by hand. Most Create methods loop count times, build one entity with a numbered or random name,
 * and pass it to the matching handler on Session. CreateFormulars instead builds its whole list
 * first and hands it to ProgressbarHelper. Random values come from the shared _rng through
 * GetRandomColorInt and RandomEnum, from local Random instances, from the DemoValues arrays, or
 * from the nested NameGenerator. Other methods print directory and WMI query results to the
 * console, start discovery inside RunProgressTask, and step through the multi-stage login, where
 * EvaluateAuthenticationResult calls itself once per server round trip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.Drawing;
using System.Linq;
using System.Management;
using TorsaRo;
using AlleRo;
using JalrotorStringLib;
using PsrAuthenticationObjectLib.Authentication.Request;
using PsrAuthenticationObjectLib.Authentication.AuthData;
using PsrAuthenticationObjectLib.Authentication.AuthFields;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using PsrAuthenticationObjectLib.Authentication.AuthResult;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PsrKeyLib;
using PsrServiceClientLayer.Service;
using PsrServiceHelperLib;
using QuaveVia.PsrService;
using PsrClientLayer.Handler;
using System.Windows;
using PsrMaintenanceServiceLayer.PsrMaintenanceService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Uses Session, SessionId, CurrentSession and RunProgressTask, which it gets from
    /// PsrModelBase; every data-creating method writes through the handlers that Session exposes.
    /// </summary>
    public class DeveloperTestModel : PsrModelBase
    {
        /// <summary>
        /// Shared by GetRandomColorInt and RandomEnum, which both lock on it, because System.Random
        /// is not thread-safe and concurrent Next calls can corrupt its state. NameGenerator and
        /// CreatePasswords use their own Random instances instead.
        /// </summary>
        readonly Random _rng = new Random();

        /// <summary>
        /// Asks for the ids of organisation units the session may read and throws the string away;
        /// the only visible effect is the handler call itself, which Debugger.Break then lets a
        /// developer inspect in an attached debugger.
        /// </summary>
        public void TestMethod()
        {
            Session.OrganisationUnitHandler.GetOrganisationUnitIdsWithRight(Rights.RightRead).ToString();

            Debugger.Break();
        }

        /// <summary>
        /// Runs the reset handler for exactly one fixed reset id, wrapped in a one-element list
        /// because ExecuteResets takes a list.
        /// </summary>
        void TestExecuteReset()
        {
            var idList = new[] {new Guid("D6C8CFBC-D138-E811-8553-38D547282DF3")};

            Session.PasswordResetHandler.ExecuteResets(idList.ToList());
        }

        /// <summary>
        /// Finds every directory object whose objectClass matches the enum value and walks each
        /// object's properties, writing the multi-valued and single-valued entries to the console.
        /// </summary>
        public void TestAd()
        {
            var klass = AdClass.OrganisationalPerson;

            var path = new DirectoryEntry("");
            // The enum is turned into the LDAP class name by the ToClassString extension, and that
            // string is the only variable part of the filter.
            var objectClass = klass.ToClassString();

            var filter = "(objectClass=" + objectClass + ")";

            // A non-zero PageSize switches on paged searching, and both limits are set to
            // int.MaxValue so the searcher itself places no cap on how many results FindAll
            // gathers.
            var search = new DirectorySearcher(path)
            {
                Filter = filter,
                SizeLimit = int.MaxValue,
                PageSize = int.MaxValue
            };

            var res = search.FindAll();

            foreach (var searchResult in res)
            {
                // SearchResultCollection only implements the non-generic IEnumerable, so foreach
                // yields object and each entry must be cast to SearchResult.
                var foundUserProperties = (SearchResult)searchResult;

                // ResultPropertyCollection enumerates as DictionaryEntry pairs of property name
                // and value collection; OfType both filters and casts them.
                foreach (var keyValue in foundUserProperties.Properties.OfType<DictionaryEntry>())
                {
                    if (keyValue.Key is string)
                    {
                        // The "as" cast gives null for any value that is not a
                        // ResultPropertyValueCollection, and such entries are skipped by the null
                        // check below.
                        var values = keyValue.Value as ResultPropertyValueCollection;

                        if (values != null)
                        {
                            if (values.Count == 1)
                            {
                                var value = values[0];
                            }

                            Console.WriteLine(keyValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the scheduled jobs known to WMI on the local machine, sorted, one per line.
        /// </summary>
        public void TestWmi()
        {
            // The escaped literal is the path \\.\root\cimv2, where "." denotes the local computer
            // and root\cimv2 is the namespace that holds the Win32_ScheduledJob class.
            var wmiScope = new ManagementScope("\\\\.\\root\\cimv2");
            wmiScope.Connect();
            using (var searcher = new ManagementObjectSearcher(wmiScope, new ObjectQuery("Select * from Win32_ScheduledJob")))
            {
                // Requests a shallow enumeration, so results are not gathered recursively from
                // classes derived from the queried one.
                searcher.Options.EnumerateDeep = false;
                using (var objects = searcher.Get())
                {
                    var results = new List<string>();

                    foreach (var obj in objects)
                    {
                        // Each line is the object's class path with its first 22 characters
                        // removed and a comma appended; a path shorter than 22 characters would
                        // make Substring throw ArgumentOutOfRangeException.
                        results.Add(obj.ClassPath.Path.ToString().Substring(22) + ",");
                    }

                    // List<string>.Sort uses the default comparer, which is culture-sensitive, so
                    // the order follows the current culture rather than raw character codes.
                    results.Sort();

                    foreach (var s in results)
                    {
                        Console.WriteLine(s);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the lookup as a progress task; the task parameter of the lambda is not used, and
        /// the whole work happens inside the callback.
        /// </summary>
        public void LoadDiscoveryData()
        {
            RunProgressTask(
                "Load Discovery Data",
                PsrAction.RunDiscoveryService,
                PsrActionType.None,
                task =>
                {
                    // One filter group holding one active search entry; the literal search term
                    // decides which discovered account sources come back.
                    var filter = new ListFilter
                    {
                        FilterGroups = new List<ListFilterGroup> {
                            new ListFilterGroupContent
                            {
                                SearchList = new List<ListFilterObjectContent>
                                {
                                    new ListFilterObjectContent
                                    {
                                        Search = "192.168.150.220",
                                        FilterActive = true
                                    }
                                }
                            }
                        }
                    };

                    // The result is cast element by element to JalrotorDiscoveredContainer, so an
                    // element of another type would throw InvalidCastException partway through the
                    // printing.
                    var result = Session.DiscoveryHandler.GetDiscoveredAccountSources(filter);

                    foreach (var res in result.Cast<JalrotorDiscoveredContainer>())
                    {
                        foreach (var item in res.DiscoveredItems)
                        {
                            Console.WriteLine(item.GetValueAsString());
                        }
                    }
                });
        }

        /// <summary>
        /// Starts a network discovery for the system task named by taskName, using a fixed network
        /// range, credentials and a single WMI instruction.
        /// </summary>
        public void RunDiscovery()
        {
            RunProgressTask(
                "Discover Network",
                PsrAction.RunDiscoveryService,
                PsrActionType.None,
                task =>
                {
                    var taskName = "DiscTest2";

                    // An empty ListFilter fetches every system task; the list is narrowed to
                    // discover-service tasks and the first with the wanted name wins, so with
                    // duplicate names the earlier one in list order is used. Each cast throws if a
                    // list element is not a JalrotorSystemTask.
                    var selectedTask = Session.SystemTaskHandler.GetSystemTaskList(new ListFilter())
                        .Where(x => ((JalrotorSystemTask)x).SystemTaskType == JalrotorSystemTaskType.SystemTaskDiscoverService)
                        .FirstOrDefault(x => ((JalrotorSystemTask)x).Name == taskName);

                    // Without a matching task there is no id to put into DiscoveryTaskId, so the
                    // method stops here with an exception that RunProgressTask receives.
                    if (selectedTask == null)
                    {
                        throw new ArgumentNullException(nameof(selectedTask));
                    }

                    var adress = new NetworkFilterNetworkAddress
                    {
                        Network = System.Net.IPAddress.Parse("192.168.150.0"),
                        Subnetmask = System.Net.IPAddress.Parse("255.255.255.0")
                    };

                    var credentials = new LoginData
                    {
                        Domain = "192.168.150.101",
                        Username = "Mars\\Administrator",
                        Password = "<password>"
                    };

                    var instructions = new List<WmiInstruction>
                    {
                        new WmiInstruction
                        {
                            WmiClass = WmiClass.Win32UserDesktop
                        }
                    };

                    // Ties the run to the selected task's Id and combines ping scanning of the
                    // filtered network, the credentials and the WMI instruction list into one
                    // request.
                    var arguments = new DiscoveryStartArguments
                    {
                        SynchronizeWithDatabase = true,
                        Credentials = credentials,
                        ComputerScanMethods = ComputerScanMethods.ScanPingNetwork,
                        NetworkFilter = adress,
                        WmiInstructions = instructions,
                        DiscoveryTaskId = selectedTask.Id
                    };

                    Session.DiscoveryHandler.RunDiscovery(arguments);
                });
        }

        /// <summary>
        /// Creates count password entries shaped like a template container: every template item is
        /// copied as a new item with a random demo value, and each entry is saved below the same
        /// parent.
        /// </summary>
        public void CreatePasswords(int count)
        {
            // The whole loop sits inside one try, so the first exception stops all remaining
            // iterations; entries already saved stay, and the error is shown in a message box.
            try
            {
                var psrIconGroup = new Guid("80049874-5D9E-E911-A760-00025BC30FEC");
                var parentContainer = new Guid("71059874-5D9E-E911-A760-00025BC30FEC");

                var container = Session.ContainerHandler.GetContainer(parentContainer);

                // If the template container cannot be loaded, nothing is created and the method
                // returns without any message.
                if (container == null)
                    return;

                var rng = new Random();
                var pwGen = new PasswordGenerator();

                for (var i = 0; i < count; i++)
                {
                    // The binding wraps a freshly initialised password container, and the
                    // initializer then sets Container to a new container with an empty Items list,
                    // linked to the template through BaseContainerId.
                    var vm = new ContainerBinding(SessionId, Session.ContainerHandler.InitContainer(JalrotorContainerType.ContainerPassword))
                    {
                        Container = new JalrotorContainer
                        {
                            Items = new List<JalrotorContainerItem>(),
                            BaseContainerId = parentContainer
                        }
                    };

                    // Each copy keeps the template item's type, name and position and points back
                    // to it through BaseContainerItemId, so the new entry has the same field
                    // layout as the template.
                    foreach (var containerItem in container.Items)
                    {
                        var item = Session.ContainerHandler.InitContainerItem(containerItem.ContainerItemType);
                        item.Name = containerItem.Name;
                        item.Position = containerItem.Position;
                        item.BaseContainerItemId = containerItem.Id;

                        // The value is drawn by type, so e-mail and user-name fields get
                        // addresses, URL fields get lower-case URLs and password fields get demo
                        // passwords.
                        var value = GetFieldValue(item.ContainerItemType, rng);

                        // For password fields the value is not stored in item.Value; only its
                        // strength rating goes into Quality, and the plain text travels in the
                        // binding's PasswordValue instead.
                        if (containerItem.IsPasswordItem())
                        {
                            item.Quality = pwGen.CheckPasswordStrength(value);
                        }
                        else
                        {
                            // Non-password fields store a value in the item itself, drawn by a
                            // second call to GetFieldValue with the same type.
                            item.Value = GetFieldValue(item.ContainerItemType, rng);
                        }

                        var itemVm = new ContainerItemBinding(SessionId, item);

                        if (item.IsPasswordItem())
                        {
                            itemVm.PasswordValue = value;
                        }

                        vm.ContainerItems.Add(itemVm);
                    }

                    var errorString = string.Empty;

                    // The same string variable is passed by ref for both error outputs, and the
                    // entry is saved with the fixed icon group, the template's parent container
                    // and an empty list of right templates.
                    Session.PasswordHandler.SavePassword(vm, ref errorString, ref errorString, true, psrIconGroup, parentContainer, new List<DataRightTemplateBinding>(), null, null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Exception at GeneratePasswords: {ex}");
            }
        }

        /// <summary>
        /// Picks a uniformly random entry from the DemoValues array that fits the field type:
        /// Next(Length) yields an index from 0 to Length - 1, so an array of 10 values gives
        /// indexes 0 to 9. An empty array would make Next return 0 and the indexing throw.
        /// </summary>
        string GetFieldValue(JalrotorContainerItemType type, Random random)
        {
            switch (type)
            {
                case JalrotorContainerItemType.ContainerItemPassword:
                    return DemoValues.PasswordValues[random.Next(DemoValues.PasswordValues.Length)];
                case JalrotorContainerItemType.ContainerItemEmail:
                case JalrotorContainerItemType.ContainerItemUserName:
                    // E-mail and user-name fields share the MailValues list, so user names look
                    // like mail addresses.
                    return DemoValues.MailValues[random.Next(DemoValues.MailValues.Length)];
                case JalrotorContainerItemType.ContainerItemUrl:
                    // URLs are lowered with ToLower, which uses the current culture.
                    return DemoValues.UrlValues[random.Next(DemoValues.UrlValues.Length)].ToLower();
            }

            // Every type not listed above, including plain text, falls through to a random name.
            return DemoValues.NameValues[random.Next(DemoValues.NameValues.Length)];
        }

        /// <summary>
        /// Adds count document containers that all carry the same path, size and type metadata;
        /// only the names differ.
        /// </summary>
        public void CreateDocuments(int count)
        {
            for (var i = 0; i < count; i++)
            {
                // Names are 1-based: count 3 gives "Dokument 1", "Dokument 2" and "Dokument 3",
                // and a count of zero or less creates nothing.
                var num = i + 1;
                Session.ContainerHandler.AddContainer(new JalrotorContainer
                {
                    Name = $"Dokument {num}",
                    ContainerType = JalrotorContainerType.ContainerDocument, 
                    DocumentPath = @"C:\SQL Backup\Demo.bak",
                    DocumentSize = 22376448,
                    DocumentType = ".bak"
                });
            }
        }

        /// <summary>
        /// Adds count roles named "Rolle 1" up to "Rolle count".
        /// </summary>
        public void CreateRoles(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var num = i + 1;
                Session.RoleHandler.AddRole(new JalrotorRole
                {
                    RoleName = $"Rolle {num}"
                });
            }
        }

        /// <summary>
        /// Builds count password containers with a fixed five-field layout, then hands the whole
        /// list to ProgressbarHelper, which adds them one by one under a progress display and
        /// returns its list of tuples.
        /// </summary>
        public List<Tuple<string, string, Guid>> CreateFormulars(int count)
        {
            var containerList = new List<JalrotorContainer>();

            // Builds a "D" format string whose width is the number of digits in count, so names
            // sort correctly as text: count 250 gives "D3", and index 7 becomes "007". Unlike the
            // other Create methods, numbering starts at 0, so 250 yields "Formular 000" to
            // "Formular 249".
            var padding = 'D'.ToString() + count.ToString().Length;

            for (var i = 0; i < count; i++)
            {
                var containerName = $"Formular {i.ToString(padding)}";
                // One timestamp is taken per container and shared by the container and all five of
                // its items, so they carry identical times.
                var utcNow = DateTime.Now;

                // The items cover description, user name, password, website and e-mail at
                // positions 0 to 4; no values are set, so the containers are empty forms.
                containerList.Add(new JalrotorContainer
                {
                    Name = containerName,
                    TimeStampUtc = utcNow,
                    ContainerType = JalrotorContainerType.ContainerPassword,
                    Items = new List<JalrotorContainerItem>
                    {
                        new JalrotorContainerItem{ TimeStampUtc = utcNow, ContainerItemType = JalrotorContainerItemType.ContainerItemText, Name = $"Beschreibung", Position = 0 },
                        new JalrotorContainerItem{ TimeStampUtc = utcNow, ContainerItemType = JalrotorContainerItemType.ContainerItemUserName, Name = $"Benutzername", Position = 1 },
                        new JalrotorContainerItem{ TimeStampUtc = utcNow, ContainerItemType = JalrotorContainerItemType.ContainerItemPassword, Name = $"Passwort", Position = 2 },
                        new JalrotorContainerItem{ TimeStampUtc = utcNow, ContainerItemType = JalrotorContainerItemType.ContainerItemUrl, Name = $"Webseite", Position = 3 },
                        new JalrotorContainerItem{ TimeStampUtc = utcNow, ContainerItemType = JalrotorContainerItemType.ContainerItemEmail, Name = $"E-Mail", Position = 4 }
                    }
                });
            }

            // The selectors give the helper each container's display text from its Name, its id
            // from Id, and the work step, which is AddContainer.
            return ProgressbarHelper.RunProgressTaskListAction(
                $"Generierung von {count} Formularen", PsrAction.Edit, PsrActionType.Formular, containerList,
                f => $"{f.Name}",
                f => f.Id,
                f => Session.ContainerHandler.AddContainer(f));
        }

        /// <summary>
        /// Adds count applications of the SSO type, named "Anwendung 1" onward.
        /// </summary>
        public void CreateApplications(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var num = i + 1;
                Session.ApplicationHandler.AddApplication(new JalrotorApplication
                {
                    Name = $"Anwendung {num}",
                    ApplicationType = JalrotorApplicationType.MtoApplicationSso
                });
            }
        }

        /// <summary>
        /// Adds count password reset entries that carry only a 1-based name.
        /// </summary>
        public void CreatePasswordResets(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var num = i + 1;
                Session.PasswordResetHandler.AddPasswordReset(new JalrotorPasswordReset
                {
                    Name = $"Password Reset {num}"
                });
            }
        }

        /// <summary>
        /// Adds count policies that carry only a 1-based name.
        /// </summary>
        public void CreatePolicies(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var num = i + 1;
                Session.PolicyHandler.AddPolicy(new JalrotorPolicy
                {
                    Name = $"Richtlinie {num}"
                });
            }
        }

        /// <summary>
        /// Adds count report query configurations, each with a report type and a report language
        /// drawn independently at random from their enums.
        /// </summary>
        public void CreateReports(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var num = i + 1;
                Session.ReportQueryConfigHandler.AddReportQueryConfig(new JalrotorReportQueryConfig
                {
                    ConfigName = $"Berichtsabfrage {num}",
                    ReportType = RandomEnum<MtoReportTypes>(),
                    ReportLanguage = RandomEnum<PsrResourceLanguages>()
                });
            }
        }

        /// <summary>
        /// Adds count discover-service system tasks with a fixed domain setting.
        /// </summary>
        public void CreateSystemTasks(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var num = i + 1;
                // Each task is scheduled with a one-time interval set one year before
                // DateTime.MaxValue, which places its single run far in the future.
                Session.SystemTaskHandler.AddSystemTask(new SystemTaskDiscoverService
                {
                    Name = $"SystemTask {num}",
                    SystemTaskType = JalrotorSystemTaskType.SystemTaskDiscoverService,
                    Settings = new SystemTaskDiscoverService.TaskSettings
                    {
                        Domain = "192.168.150.101"
                    }
                }, new DraviTro.MtoIntervalOneTime(DateTime.MaxValue.AddYears(-1)));
            }
        }

        /// <summary>
        /// Adds count seal templates, each needing one release and naming the current user as the
        /// only legitimate.
        /// </summary>
        public void CreateSealTemplates(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var num = i + 1;
                Session.SealHandler.AddSealTemplate(new JalrotorSealTemplate
                {
                    Name = $"Siegelvorlage {num}",
                    AllowMultiBreak = count % 2 == 0,
                    RequiredReleases = 1,
                    Legitimates = new List<JalrotorSealTemplateLegitimate>
                    {
                        new JalrotorSealTemplateLegitimate
                        {
                            LegitimateId = CurrentSession.User.Id
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Adds count Active Directory profiles that share one fixed domain, user name and password
        /// and take the current user as master-key user with master-key mode off.
        /// </summary>
        public void CreateActiveDirectoryProfiles(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var num = i + 1;
                Session.ActiveDirectoryHandler.AddActiveDirectoryProfile(new JalrotorActiveDirectoryProfile
                {
                    Name = $"AD-Profil {num}",
                    MasterKeyModus = false,
                    MasterKeyUser = CurrentSession.User,
                    UserDomain = "FENRANO",
                    UserName = "FENRANO\\TestUser",
                    UserPassword = "<password>".GetBytes()
                });
            }
        }

        /// <summary>
        /// Adds count users with random first and last names, a random colour, and a user name
        /// built from both names.
        /// </summary>
        public void CreateUsers(int count)
        {
            var names = new NameGenerator();

            for (var i = 0; i < count; i++)
            {
                // Called without a gender, so each user's first name comes from the male or female
                // list with equal odds.
                var firstName = names.GenerateFirstName();
                var lastName = names.GenerateLastName();

                var user = new JalrotorOrganisationUnitUser
                {
                    FirstName = firstName,
                    LastName = lastName,
                    Color = GetRandomColorInt()
                };

                // The user name joins first and last name with a dot, so "Lena" and "Becker" give
                // "Lena.Becker"; since names are random, repeated user names are possible.
                user.UserName = $"{user.FirstName}.{user.LastName}";

                // The null-conditional operator skips the whole call when Session is null, so no
                // user is added in that case.
                Session?.OrganisationUnitHandler.AddOrganisationUnitUser(user, user.UserName);
            }
        }

        /// <summary>
        /// Creates one top group and, for each index, a customer group holding a fixed subtree, so
        /// count 3 adds 1 + 3 × 10 = 31 groups.
        /// </summary>
        public void CreateOus(int count)
        {
            var allGroups = new JalrotorOrganisationUnitGroup
            {
                GroupName = "Kunden",
                Color = GetRandomColorInt()
            };

            // The handler's return value replaces the local object, so the Id used as parent below
            // is the one the handler returned.
            allGroups = Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(allGroups);

            // Customer names append the 0-based index directly: index 0 gives "Kunde0" with
            // description "Kunde0 description".
            const string ouBaseName = "Kunde";

            for (var i = 0; i < count; i++)
            {
                var customerGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = ouBaseName + i,
                    Description = ouBaseName + i + " description",
                    Color = GetRandomColorInt()
                };

                var archivGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = "Archiv",
                    Color = GetRandomColorInt()
                };

                var ouGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = "Infrastruktur",
                    Color = GetRandomColorInt()
                };

                var fwGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = "Firewall/Security",
                    Color = GetRandomColorInt()
                };

                var swGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = "Switche",
                    Color = GetRandomColorInt()
                };

                var licenseGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = "Lizenzen/Online-Portale",
                    Color = GetRandomColorInt()
                };

                var osGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = "OS & Software",
                    Color = GetRandomColorInt()
                };

                var windowsGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = "Windows",
                    Color = GetRandomColorInt()
                };

                var reportsGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = "Reports",
                    Color = GetRandomColorInt()
                };

                var sonstigesGroup = new JalrotorOrganisationUnitGroup
                {
                    GroupName = "Sonstiges",
                    Color = GetRandomColorInt()
                };

                // Parents must be added before their children, because each child needs the Id the
                // handler returns for its parent; that is why customerGroup, ouGroup and osGroup
                // are reassigned from the handler's results. Firewall and switch groups go below
                // the infrastructure group, Windows below the OS group, and the rest directly
                // below the customer group.
                customerGroup = Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(customerGroup, allGroups.Id);
                Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(archivGroup, customerGroup.Id);
                ouGroup = Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(ouGroup, customerGroup.Id);
                Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(fwGroup, ouGroup.Id);
                Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(swGroup, ouGroup.Id);
                Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(licenseGroup, customerGroup.Id);
                osGroup = Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(osGroup, customerGroup.Id);
                Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(windowsGroup, osGroup.Id);
                Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(reportsGroup, customerGroup.Id);
                Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(sonstigesGroup, customerGroup.Id);
            }
        }
        
        /// <summary>
        /// Adds or updates count tags with zero-padded 0-based names, an empty second argument and
        /// a random colour; count 12 gives "Tag 00" to "Tag 11", the same padding rule as
        /// CreateFormulars.
        /// </summary>
        public void CreateTags(int count)
        {
            var padding = 'D'.ToString() + count.ToString().Length;

            for (var i = 0; i < count; i++)
            {
                var tagName = $"Tag {i.ToString(padding)}";
                Session.TagHandler.AddOrUpdateTag(tagName, string.Empty, GetRandomColorInt());
            }
        }

        /// <summary>
        /// Draws red, green and blue from 0 to 255 inside the lock and packs them with ToArgb into
        /// an int of the form 0xAARRGGBB. FromArgb with three components sets alpha to 255, so the
        /// int is always negative: black gives 0xFF000000, which is -16777216.
        /// </summary>
        int GetRandomColorInt()
        {
            lock (_rng)
            {
                var c = Color.FromArgb(
                    _rng.Next(256),
                    _rng.Next(256),
                    _rng.Next(256));

                return c.ToArgb();
            }
        }

        /// <summary>
        /// Returns a random declared value of enum T. Enum.GetValues throws ArgumentException if T
        /// is not an enum type.
        /// </summary>
        T RandomEnum<T>()
        {
            var type = typeof(T);

            var values = Enum.GetValues(type);

            lock (_rng)
            {
                // The lock covers only the index draw; GetValue returns a boxed value of T, which
                // ChangeType passes on for the cast to T.
                return (T)Convert.ChangeType(values.GetValue(_rng.Next(values.Length)), type);
            }
        }

        #region new auth

        /// <summary>
        /// Runs the new login flow against a local server with a fixed database and user: it opens
        /// a connection, requests the first authenticator, then lets EvaluateAuthenticationResult
        /// handle the answer.
        /// </summary>
        public void TryNewLogin(string pwText)
        {
            // Any exception in the chain, including those thrown deep inside the recursive
            // evaluation, ends the whole attempt and is shown in one message box.
            try
            {
                var psrClientConnection = Connection.CreateConnection(
                    "127.0.0.1",
                    new ClientSideCertificateValidation(false, ClientSideCertificateValidation.Modes.IpAndOrDnsName, "devhost.example"),
                    "sgrdebug",
                    "admin",
                    "WpfClient",
                    bytes => true, null, true);

                // The auth handler and the connection are created once here and passed down
                // unchanged through every step of the flow.
                var authHandler = new AuthHandler(null, psrClientConnection);

                var authReq = CreateCredentialRequest<FirstAuthenticatorRequest>();

                var authRes = authHandler.GetFirstAuthenticator(authReq);

                // No earlier result exists for the first step, so preAuthResult starts as null.
                EvaluateAuthenticationResult(psrClientConnection, pwText, authHandler, authRes, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Creates any request type and fills in the same database and user name as the connection,
        /// so every step of the flow names the same account.
        /// </summary>
        T CreateCredentialRequest<T>() where T: OptionallyAuthenticatedRequest
        {
            // Because the constraint has no new(), the need for a public parameterless constructor
            // is only checked at runtime; Activator throws MissingMethodException if T lacks one.
            var auth = Activator.CreateInstance<T>();

            auth.Database = "sgrdebug";
            auth.Username = "admin";

            return auth;
        }

        /// <summary>
        /// Handles one server answer and calls itself with the next one. The chain ends on
        /// completion, on failure, on a configuration requirement, on a credential requirement of
        /// another kind, or on any other result type, none of which sends a further request.
        /// </summary>
        void EvaluateAuthenticationResult(
            Connection connection,
            string pwTest,
            AuthHandler authHandler,
            AuthenticationResult authResult,
            AuthenticationResult preAuthResult)
        {
            if (authResult is AuthenticationResultCompleted)
            {
                // Storing the session id on the connection is what makes later calls on it
                // authenticated.
                connection.SessionId = authResult.SessionId;
                MessageBox.Show("Login completed\nSessionId: " + authResult.SessionId + "\n");
                return;
            }

            if (authResult is AuthenticationResultLoginFailed)
            {
                MessageBox.Show("Login failed");
                return;
            }

            // Only the first offered credential requirement is used; an empty list is treated as
            // an error and thrown.
            if (authResult is PossibleAuthCredentialRequirements authCredReq)
            {
                if (authCredReq.PossibleAuthenticationCredentialRequirements.Count == 0)
                {
                    throw new Exception("No credentials required....");
                }

                // The "as" cast yields null when the first requirement is not a password-hash
                // requirement; the pattern check below then fails and the method returns without
                // sending anything.
                var credentialReq = authCredReq.PossibleAuthenticationCredentialRequirements[0] as
                    PasswordHashCredentialRequirement;

                if (credentialReq is PasswordHashCredentialRequirement pwHashReq)
                {
                    var auth = CreateCredentialRequest<PasswordHashCredential>();

                    var hashHelper = new PsrKeyHelper();

                    // The password bytes and the salt from the server's requirement are handed to
                    // the helper, and the hash it then yields is sent in place of the password
                    // text.
                    hashHelper.InitializeUserHashForE2EUser(pwTest.GetBytes(), pwHashReq.PasswordSalt);

                    auth.PasswordHash = hashHelper.GetUserHash();

                    // The new result goes through the same evaluation, with the current result
                    // passed along as the previous one.
                    EvaluateAuthenticationResult(connection, pwTest, authHandler,
                        authHandler.Authenticate(auth), authResult);

                    return;
                }
            }
            else if (authResult is PossibleAuthConfigurationRequirements authConfigReq)
            {
                // As with credentials, an empty list throws, and only the first configuration
                // requirement is looked at.
                if (authConfigReq.PossibleAuthenticationConfigurationRequirements.Count == 0)
                {
                    throw new Exception("No configurations required....");
                }

                var autReq = authConfigReq.PossibleAuthenticationConfigurationRequirements[0];

                if (autReq is AuthConfigurationRequirement config)
                {
                    // Each key is looked up again in the same dictionary, so every field is
                    // visited once, and only its Type is printed; no configuration is sent back.
                    foreach (var field in config.RequiredFieldsFromUser.AuthenticationFields.Keys.Select(k => config.RequiredFieldsFromUser.AuthenticationFields[k]))
                    {
                        Console.WriteLine(field.Type);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns random first and last names from fixed lists; each instance owns its own Random,
        /// so CreateUsers makes one generator per call.
        /// </summary>
        class NameGenerator
        {
            private readonly Random _random = new Random();

            /// <summary>
            /// Some names appear more than once in these lists, such as "Julian" here and "Hofmann"
            /// among the last names, which makes them proportionally more likely to be drawn.
            /// </summary>
            private string[] _maleNames = {
                "Leon", "Lukas", "Lucas", "Ben", "Finn", "Fynn", "Jonas", "Paul", "Luis", "Louis", "Maximilian", "Luca", "Luka", "Felix", "Tim",
                "Elias", "Max", "Noah", "Philipp", "Niklas", "Niclas", "Julian", "Moritz", "Jan", "David", "Fabian", "Alexander", "Simon", "Jannik",
                "Yannik", "Yannick", "Yannic", "Tom", "Nico", "Niko", "Jakob", "Jacob", "Erik", "Eric", "Linus", "Florian", "Lennard", "Lennart",
                "Nils", "Niels", "Henry", "Henri", "Nick", "Joel", "Rafael", "Raphael", "Benjamin", "Marlon", "Jonathan", "Hannes", "Jannis", "Janis",
                "Yannis", "Jason", "Anton", "Emil", "Johannes", "Leo", "Mika", "Sebastian", "Dominic", "Dominik", "Daniel", "Adrian", "Vincent",
                "Tobias", "Samuel", "Julius", "Till", "Lenny", "Lenni", "Constantin", "Konstantin", "Timo", "Lennox", "Robin", "Aaron", "Oskar",
                "Oscar", "Colin", "Collin", "Jona", "Jonah", "Justin", "Carl", "Karl", "Leonard", "Joshua", "Ole", "Matteo", "Jamie", "Marvin", "Marwin",
                "John", "Kilian", "Lasse", "Mattis", "Mathis", "Matthis", "Levin", "Marc", "Mark", "Maxim", "Maksim", "Liam", "Gabriel", "Theo", "Bastian",
                "Johann", "Damian", "Noel", "Levi", "Phil", "Justus", "Malte", "Tyler", "Tayler", "Valentin", "Benedikt", "Christian", "Silas",
                "Mats", "Mads", "Lars", "Jeremy", "Michael", "Adney", "Aldo", "Aleyn", "Alford", "Amherst", "Angel", "Anson", "Archibald", "Aries", "Arwen",
                "Astin", "Atley", "Atwell", "Audie", "Avery", "Ayers", "Baker", "Balder", "Ballentine", "Bardalph", "Barker", "Barric", "Bayard", "Bishop",
                "Blaan", "Blackburn", "Blade", "Blaine", "Blaze", "Bramwell", "Brant", "Brawley", "Breri", "Briar", "Brighton", "Broderick", "Bronson",
                "Bryce", "Burdette", "Burle", "Byrd", "Byron", "Cabal", "Cage", "Cahir", "Cavalon", "Cedar", "Chatillon", "Churchill", "Clachas", "Boys",
                "Cleavant", "Cleomenes", "Cloten", "Colson", "Colton", "Crandall", "Cupid", "Curio", "Dacian", "Dack", "Daelen", "Dagonet", "Dailan", "Dakin",
                "Dallin", "Dalton", "Dartmouth", "Dathan", "Dawson", "Dax", "Deandre", "Demarco", "Denton", "Denver", "Denzel", "Derward", "Diamond", "Dickinson",
                "Dillard", "Doane", "Doc", "Draper", "Dugan", "Dunley", "Dunn", "Dunstan", "Dwyer", "Dyson", "Ebony", "Edison", "Edred", "Edwy", "Egbert",
                "Eldwin", "Elgin", "Ellis", "Elwood", "Emmett", "Errol", "Escalus", "Ethelbert", "Ethelred", "Ethelwolf", "Everest", "Ewing", "Falkner", "Falstaff",
                "Farnell", "Farold", "Farran", "Fenton", "Finch", "Fitz", "Fleming", "Flint", "Fox", "Freedom", "Freyr", "Frollo", "Gaines", "Gale", "Gallant",
                "Gamel", "Garfield", "Garrett", "Geary", "Gene", "Gifford", "Gildas", "Gomer", "Graham", "Grand", "Green", "Gremio", "Gresham", "Griffin", "Grover",
                "Grumio", "Guard", "Guildenstern", "Guinness", "Hart", "Haskel", "Heathcliff", "Heaton", "Helmut", "Herring", "Herve", "Hickory", "Houston",
                "Howard", "Howe", "Hoyt", "Hurst", "Huxley", "Indiana", "Innocent", "Jagger", "Jarrell", "Jax", "Jaxon", "Jay", "Jet", "Judson", "Julian", "Kaid",
                "Keane", "Keaton", "Kell", "Kelsey", "Kelvin", "Kennard", "Kenneth", "Kentlee", "Ker", "Kester", "Kestrel", "Kingsley", "Kirby", "Klay", "Knightley",
                "Knowles", "Kody", "Kolby", "Kolton", "Kyler", "Lake", "Langden", "Langston", "Lathrop", "Leighton", "Lensar", "Lex", "Lindell", "Lindsay",
                "Livingston", "Locke", "London", "Lord", "Lowell", "Ludlow", "Luke", "Lusk", "Lyndal", "Lyndall", "Lynn", "Lynton", "Maddox", "Mallin", "Mander",
                "Mansfield", "Markham", "Marland", "Marley", "Marrock", "Marsh", "Marston", "Martin", "Marvin", "Massey", "Matheson", "Maverick", "Maxwell", "Mayer",
                "Melborn", "Melbourne", "Melburn", "Meldon", "Melor", "Merrick", "Merton", "Miles", "Monte", "Montgomery", "Moreland", "Morley", "Morrison", "Myles",
                "Nagel", "Ned", "Nellie", "Nesbit", "Newbury", "Newt", "Nile", "Norman", "Norris", "Northcliff", "Northrop", "Norton"
            };

            private string[] _femaleNames =
            {
                "Mia", "Hannah", "Hanna", "Lena", "Lea", "Leah", "Emma", "Anna", "Leonie", "Lilli", "Lilly", "Lili", "Emily", "Emilie",
                "Lina", "Laura", "Marie", "Sarah", "Sara", "Sofia", "Sophia", "Lara", "Sophie", "Sofie", "Maja", "Maya", "Amelie",
                "Luisa", "Louisa", "Johanna", "Emilia", "Nele", "Neele", "Clara", "Klara", "Leni", "Alina", "Charlotte", "Julia", "Lisa",
                "Zoe", "Zoé", "Pia", "Paula", "Melina", "Finja", "Finnja", "Ida", "Lia", "Liah", "Lya", "Greta", "Jana", "Josephine/ Josefine",
                "Jasmin", "Yasmin", "Lucy", "Lucie", "Victoria", "Viktoria", "Emely", "Emelie", "Katharina", "Fiona", "Stella", "Pauline",
                "Amy", "Antonia", "Mara", "Marah", "Annika", "Nina", "Mathilda", "Matilda", "Helena", "Marlene", "Lotta", "Isabell",
                "Isabel", "Isabelle", "Theresa", "Teresa", "Chiara", "Kiara", "Frieda", "Frida", "Eva", "Maria", "Celine", "Selina",
                "Jule", "Celina", "Vanessa", "Ronja", "Luise", "Louise", "Romy", "Isabella", "Ella", "Franziska", "Elisa", "Magdalena",
                "Carla", "Karla", "Luna", "Sina", "Sinah", "Angelina", "Milena", "Helene", "Merle", "Jolina", "Joelina", "Melissa",
                "Mila", "Nora", "Jette", "Miriam", "Carlotta", "Karlotta", "Elena", "Kim", "Michelle", "Aylin", "Eileen", "Aileen",
                "Ayleen", "Lynn", "Linn", "Mira", "Carolin", "Caroline", "Karoline", "Kimberly", "Kimberley", "Julie", "Alicia", "Kira",
                "Kyra", "Vivien", "Vivienne",


                "Addison", "Alivia", "Allaya", "Amarie", "Amaris", "Annabeth", "Annalynn", "Araminta", "Ardys", "Ashland",
                "Avery", "Bedegrayne", "Bernadette", "Billie", "Birdee", "Bliss", "Brice", "Brittany", "Bryony", "Cameo",
                "Carol", "Chalee", "Christy", "Corky", "Cotovatre", "Courage", "Daelen", "Dana", "Darnell", "Dawn",
                "Delsie", "Denita", "Devon", "Devona", "Diamond", "Divinity", "Duff", "Dustin", "Dusty", "Ellen",
                "Eppie", "Evelyn", "Everilda", "Falynn", "Fanny", "Faren", "Freedom", "Gala", "Galen", "Gardenia",
                "Germain", "Gig", "Gilda", "Giselle", "Githa", "Haiden", "Halston", "Heather", "Henna", "Honey",
                "Iblis", "Idalis", "Ilsa", "Jersey", "Jette", "Jill", "Jo Beth", "Joanna", "Kachelle", "Kade",
                "Kady", "Kaela", "Kalyn", "Kandice", "Karrie", "Karyn", "Katiuscia", "Kempley", "Kenda", "Kennice",
                "Kenyon", "Kiandra", "Kimber", "Kimn", "Kinsey", "Kipling", "Kipp", "Kismet", "Kolton", "Kordell",
                "Kortney", "Kourtney", "Kristal", "Kylar", "Ladawn", "Ladye", "Lainey", "Lajerrica", "Lake", "Lalisa",
                "Landen", "Landon", "Landry", "Laney", "Langley", "Lanna", "Laquetta", "Lari", "Lark", "Laurel",
                "Lavender", "Leane", "LeAnn", "Leanna", "Leanne", "Leanore", "Lee", "Leeann", "Leighanna", "Lexie",
                "Lexis", "Liberty", "Liliana", "Lillian", "Lindley", "Linne", "Liora", "Lisabet", "Liz", "Lizette",
                "Lona", "London", "Loni", "Lorena", "Loretta", "Lovette", "Lynde", "Lyndon", "Lyndsay", "Lynette",
                "Lynley", "Lynna", "Lynton", "Mada", "Maddox", "Madison", "Mae", "Maggie",
                "Mahogany", "Maia", "Maitane", "Maitland", "Malachite", "Mamie", "Manhattan", "Maridel", "Marla", "Marley",
                "Marliss", "Maud", "May", "Merleen", "Mersadize", "Mildred", "Milissa", "Millicent", "Mily", "Mopsa",
                "Mykala", "Nan", "Nautica", "Nelda", "Niki", "Nikole", "Nimue", "Nineve", "Norina", "Ofa",
                "Palmer", "Pansy", "Paris", "Patience", "Patricia", "Peony", "Petunia", "Pixie", "Pleasance", "Polly",
                "Primrose", "Princell", "Providence", "Purity", "Quanah", "Queena", "Quella", "Quinci", "Rae", "Rainbow",
                "Rainelle", "Raleigh"
            };

            private string[] _lastNames =
            {
                "Müller", "Mueller", "Schmidt", "Schneider", "Fischer", "Meyer", "Weber", "Hofmann", "Wagner",
                "Becker", "Schulz", "Schäfer", "Schaefer", "Koch", "Bauer", "Richter", "Klein", "Schröder", "Schroeder",
                "Wolf", "Neumann", "Schwarz", "Schmitz", "Krüger", "Krueger", "Braun", "Zimmermann", "Schmitt", "Lange",
                "Hartmann", "Hofmann", "Krause", "Werner", "Meier", "Schmid", "Schulze", "Lehmann", "Köhler", "Koehler",
                "Maier", "Hermann", "König", "Koenig", "Mayer", "Walter", "Peters", "Möller", "Moeller", "Huber",
                "Kaiser", "Fuchs", "Scholz", "Weiss", "Weiß", "Lang", "Jung", "Hahn", "Keller", "Vogel",
                "Friedrich", "Günther", "Schubert", "Berger", "Frank", "Roth", "Beck", "Winkler", "Lorenz", "Baumann",
                "Albrecht", "Ludwig", "Franke", "Simon", "Böhm", "Schuster", "Schuhmacher", "Kraus", "Winter", "Otto",
                "Krämer", "Stein", "Vogt", "Martin", "Jäger", "Groß", "Sommer", "Brandt", "Haas", "Heinrich",
                "Seidel", "Schreiber", "Schulte", "Graf", "Dietrich", "Ziegler", "Engel", "Kühn", "Kuhn", "Pohl",
                "Horn", "Thomas", "Busch", "Wolff", "Sauer", "Bergmann", "Pfeffer", "Voigt", "Ernst",

                "Abbett", "Abbey", "Abbitt", "Abbot", "Abbott", "Abbs", "Abby", "Abdon", "Able", "Abner", "Abney",
                "Aborn", "Abrahams", "Abram", "Abram", "Ace", "Acey", "Acker", "Ackerley", "Ackerly", "Ackerman",
                "Ackers", "Ackert", "Ackland", "Ackland", "Ackley", "Acklin", "Ackroyd", "Acock", "Acomb", "Acomb",
                "Acors", "Acre", "Acreman", "Acres", "Acton", "Acuff", "Acy", "Adams", "Adcock", "Adcox", "Addams",
                "Adderley", "Adderly", "Addicott", "Addington", "Addy", "Ade", "Ades", "Adey", "Adgate", "Adkins",
                "Adley", "Adney", "Adney", "Adney", "Adrian", "Aduddell", "Adwell", "Adwell", "Ady", "Afton", "Agar",
                "Agard", "Agate", "Age", "Ager", "Agers", "Aguillard", "Ailes", "Ailey", "Ainley", "Ainsley", "Ainslie",
                "Ainsworth", "Airington", "Aiton", "Ake", "Akehurst", "Akerley", "Akers", "Akes", "Akey", "Alan",
                "Alban", "Albert", "Alberts", "Albin", "Alborn", "Albright", "Albro", "Albury", "Alcock", "Alcott",
                "Alday", "Alden", "Alder", "Alder", "Alders", "Aldis", "Aldous", "Aldred", "Aldredge", "Aldrich",
                "Aldridge", "Aldridge", "Ale", "Aleck", "Alewine", "Aley", "Alford", "Alfred", "Alfrey", "Alger",
                "Algood", "Aliff", "Alison", "Alkins", "All", "Allam", "Allanson", "Allcock", "Allcorn", "Allday",
                "Allee", "Allen", "Allender", "Allenson", "Allerton", "Alles", "Alley", "Alleyne", "Allford", "Allgood",
                "Allie", "Alligood", "Allin", "Alling", "Allingham", "Allinson", "Allis", "Allison", "Alliston",
                "Allman", "Allmand", "Allmond", "Allnutt", "Alloway", "Allport", "Allread", "Allred", "Allred", "Alls",
                "Allsbrook", "Allsop", "Allsopp", "Allston", "Allsup", "Allton", "Alltop", "Allum", "Allums", "Allwood",
                "Ally", "Allyn", "Alman", "Almy", "Alred", "Alridge", "Alsbrook", "Alsbury", "Alsip", "Alsobrook",
                "Alsop", "Alston", "Alston", "Alston", "Alsup", "Alton", "Alvey", "Alvin", "Alvis", "Alward", "Alway",
                "Alwin", "Alwood", "Alworth", "Amason", "Amber", "Ambler", "Ambrose", "Ament", "Amerson", "Ames",
                "Amesbury", "Amey", "Amey"
            };

            public NameGenerator()
            {

            }

            /// <summary>
            /// The default Whatever picks a gender at random first; any value that ends up neither
            /// Male nor Female, such as a cast integer, throws ArgumentOutOfRangeException.
            /// </summary>
            public string GenerateFirstName(Gender gender = Gender.Whatever)
            {
                if (gender == Gender.Whatever)
                {
                    // Next(2) returns 0 or 1, which map to Male and Female by their order in the
                    // enum, so Whatever itself can never be chosen here.
                    gender = (Gender)_random.Next(2);
                }

                switch (gender)
                {
                    case Gender.Male:
                        var maleIndex = _random.Next(_maleNames.Length);
                        return _maleNames[maleIndex];
                    case Gender.Female:
                        var femaleIndex = _random.Next(_femaleNames.Length);
                        return _femaleNames[femaleIndex];
                    default:
                        throw new ArgumentOutOfRangeException(nameof(gender), gender, null);
                }
            }

            /// <summary>
            /// Picks a uniformly random entry from the last-name list, independent of the gender
            /// used for the first name.
            /// </summary>
            public string GenerateLastName()
            {
                var index = _random.Next(_lastNames.Length);
                return _lastNames[index];
            }

            /// <summary>
            /// The order matters: Male must be 0 and Female 1 for the random cast in
            /// GenerateFirstName to work, and Whatever, at 2, is reserved as the "pick one for me"
            /// value.
            /// </summary>
            public enum Gender
            {
                Male,
                Female,
                Whatever
            }
        }
    }
}
