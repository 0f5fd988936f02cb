using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using AlleRo;
using JalneRio;
using JalneRio.SyncToServer;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using Security.Tests.PsrServiceClientLayer;
using Xunit;

namespace Security.Tests.JalneRio
{
    public class SyncToServerTests
    {
        [ServiceContract(Name = "IPsrService")]
        public interface ITemplateHost
        {
            [OperationContract(Action = "http://tempuri.org/IPsrService/GetDefaultOrganisationUnitTemplateGroupId", ReplyAction = "http://tempuri.org/IPsrService/GetDefaultOrganisationUnitTemplateGroupIdResponse")]
            Guid GetDefaultOrganisationUnitTemplateGroupId(Guid organisationUnitId, bool ignoreParents);

            [OperationContract(Action = "http://tempuri.org/IPsrService/GetHierarchyDataTagTemplate", ReplyAction = "http://tempuri.org/IPsrService/GetHierarchyDataTagTemplateResponse")]
            List<JalrotorDataTagTemplate> GetHierarchyDataTagTemplate(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId);

            [OperationContract(Action = "http://tempuri.org/IPsrService/GetHierarchyDataRightTemplate", ReplyAction = "http://tempuri.org/IPsrService/GetHierarchyDataRightTemplateResponse")]
            List<JalrotorDataRightTemplate> GetHierarchyDataRightTemplate(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId);

            [OperationContract(Action = "http://tempuri.org/IPsrService/GetOption", ReplyAction = "http://tempuri.org/IPsrService/GetOptionResponse")]
            JalrotorOption GetOption(string name, JalrotorData data);

            [OperationContract(Action = "http://tempuri.org/IPsrService/RemoveCurrentOrganisationUnitFromRights", ReplyAction = "http://tempuri.org/IPsrService/RemoveCurrentOrganisationUnitFromRightsResponse")]
            void RemoveCurrentOrganisationUnitFromRights(Guid dataId);

            [OperationContract(Action = "http://tempuri.org/IPsrService/CloseSession", ReplyAction = "http://tempuri.org/IPsrService/CloseSessionResponse")]
            void CloseSession();
        }

        /// <summary>
        /// Notes the unit that each template lookup asks for; holds no templates and no options.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class TemplateHost : ITemplateHost
        {
            public readonly List<Guid> AskedUnitIds = new List<Guid>();

            public Guid GetDefaultOrganisationUnitTemplateGroupId(Guid organisationUnitId, bool ignoreParents)
            {
                AskedUnitIds.Add(organisationUnitId);
                return Guid.Empty;
            }

            public List<JalrotorDataTagTemplate> GetHierarchyDataTagTemplate(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
            {
                AskedUnitIds.Add(dataId);
                return new List<JalrotorDataTagTemplate>();
            }

            public List<JalrotorDataRightTemplate> GetHierarchyDataRightTemplate(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
            {
                AskedUnitIds.Add(dataId);
                return new List<JalrotorDataRightTemplate>();
            }

            public JalrotorOption GetOption(string name, JalrotorData data)
            {
                return null;
            }

            public void RemoveCurrentOrganisationUnitFromRights(Guid dataId)
            {
            }

            public void CloseSession()
            {
            }
        }

        /// <summary>
        /// Registers, as the current session, a HandlerSession holding only the handlers that applying
        /// templates uses: its constructor builds every handler, and some hold WPF types that Mono cannot load.
        /// </summary>
        private static void WithSession(Connection connection, Action<SessionId> use)
        {
            var sessionId = new SessionId(Guid.NewGuid().ToString());
            var assembly = typeof(SessionId).Assembly;
            var sessionType = assembly.GetType("PsrClientLayer.Handler.HandlerSession");
            var session = FormatterServices.GetUninitializedObject(sessionType);
            TestConnection.Set(sessionType, session, "<SessionId>k__BackingField", sessionId);
            TestConnection.Set(sessionType, session, "<Connection>k__BackingField", connection);
            foreach (var handler in new[] { "TemplateHandler", "RightHandler", "OptionHandler" })
                TestConnection.Set(sessionType, session, $"<{handler}>k__BackingField",
                    Activator.CreateInstance(assembly.GetType("PsrClientLayer.Handler." + handler), sessionId, connection));
            var sessions = (System.Collections.IDictionary)assembly.GetType("PsrClientLayer.Handler.HandlerManager")
                .GetField("IdToSession", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var previousRequest = CurrentSession.OnSessionIdRequest;
            sessions.Add(sessionId.Id, session);
            CurrentSession.OnSessionIdRequest = () => sessionId;
            try
            {
                use(sessionId);
            }
            finally
            {
                CurrentSession.OnSessionIdRequest = previousRequest;
                sessions.Remove(sessionId.Id);
            }
        }

        [Fact]
        public void AnUploadedContainerWithLoadedParentBindingsTakesTheTemplatesOfItsUnit()
        {
            var host = new TemplateHost();
            var unitId = Guid.NewGuid();
            var container = new JalrotorContainer { Id = Guid.NewGuid(), ContainerType = JalrotorContainerType.ContainerPassword };
            container.ParentDataBindings = new List<JalrotorDataBinding> { new JalrotorDataBinding { DataId = container.Id, ParentDataId = unitId } };
            var info = new SyncedItemInfo();
            info.AddNewData(container);

            TestConnection.Served<ITemplateHost, bool>(host, connection =>
            {
                WithSession(connection, sessionId => new OfflineModeSync().EditDataAfterSyncToServer(sessionId, info));
                return true;
            });

            Assert.Equal(new[] { unitId, unitId, unitId }, host.AskedUnitIds);
        }
    }
}
