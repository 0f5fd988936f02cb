using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.QuaveVia
{
    public class PsrServiceContractTests
    {
        // The server side of GetContainerList, under the wire names of IPsrService.
        [ServiceContract(Name = "IPsrService")]
        public interface IContainerListService
        {
            [OperationContract(Action = "http://tempuri.org/IPsrService/GetContainerList", ReplyAction = "http://tempuri.org/IPsrService/GetContainerListResponse")]
            List<JalrotorContainer> GetContainerList(JalrotorContainerType containerType, ContainerListFilter filter, PsrBehaviours behaviours);
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class ContainerListService : IContainerListService
        {
            public List<JalrotorContainer> GetContainerList(JalrotorContainerType containerType, ContainerListFilter filter, PsrBehaviours behaviours)
            {
                var search = ((ListFilterGroupContent)filter.FilterGroups[0]).SearchList[0].Search;
                var parent = ((ListFilterGroupOrganisationUnit)filter.FilterGroups[1]).OrganisationUnitFilter.SelectedOrganisationUnitId;
                return new List<JalrotorContainer> {
                    new JalrotorContainer { Id = parent.Value, ContainerType = containerType, Name = search + ":" + filter.PageSize + ":" + behaviours.IncludeBehaviour.Includes.Count }
                };
            }
        }

        [Fact]
        public async Task ContainerListRequestCrossesTheContractAndBack()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var uri = new Uri($"net.tcp://localhost:{port}/psrService/");

            var host = new ServiceHost(new ContainerListService());
            host.AddServiceEndpoint(typeof(IContainerListService), new NetTcpBinding(SecurityMode.None), uri);
            host.Open();
            try
            {
                var parentId = Guid.NewGuid();
                var filter = new ContainerListFilter {
                    ContainerType = JalrotorContainerType.ContainerDocument,
                    PageSize = 50,
                    FilterGroups = new List<ListFilterGroup> {
                        new ListFilterGroupContent { SearchList = new List<ListFilterObjectContent> { new ListFilterObjectContent { Search = "mail", FilterActive = true } } },
                        new ListFilterGroupOrganisationUnit { OrganisationUnitFilter = new ListFilterObjectOrganisationUnit { SelectedOrganisationUnitId = parentId, IncludeSubOrganisationUnit = true } }
                    }
                };
                var client = new PsrServiceClient(new NetTcpBinding(SecurityMode.None), new EndpointAddress(uri));

                var result = client.GetContainerList(JalrotorContainerType.ContainerDocument, filter, new PsrBehaviours(new PsrIncludeBehaviour(default(IncludeData))));
                var resultAsync = await client.GetContainerListAsync(JalrotorContainerType.ContainerPassword, filter, new PsrBehaviours(new PsrIncludeBehaviour()));
                client.Close();

                Assert.Equal(parentId, result.Single().Id);
                Assert.Equal(JalrotorContainerType.ContainerDocument, result[0].ContainerType);
                Assert.Equal("mail:50:1", result[0].Name);
                Assert.Equal(JalrotorContainerType.ContainerPassword, resultAsync.Single().ContainerType);
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void DataGraphKeepsSubclassesAndSharedReferences()
        {
            var user = new JalrotorOrganisationUnitUser { Id = Guid.NewGuid(), UserName = "anna" };
            var container = new JalrotorContainer {
                Id = Guid.NewGuid(),
                ContainerType = JalrotorContainerType.ContainerPassword,
                ChangedOrganisationUnit = user,
                Items = new List<JalrotorContainerItem> { new JalrotorContainerItem { Name = "Name", Value = "Mail account", ContainerItemType = JalrotorContainerItemType.ContainerItemText } },
            };
            container.DataRights = new List<JalrotorDataRight> { new JalrotorDataRight { Data = container, Legitimate = user, Rights = Rights.RightRead } };

            var serializer = new DataContractSerializer(typeof(JalrotorData));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, container);
            stream.Position = 0;
            var read = (JalrotorContainer)serializer.ReadObject(stream);

            Assert.Equal("Mail account", read.DataName());
            Assert.Same(read, read.DataRights[0].Data);
            Assert.Same(read.ChangedOrganisationUnit, read.DataRights[0].Legitimate);
            Assert.Equal("anna", ((JalrotorOrganisationUnitUser)read.DataRights[0].Legitimate).UserName);
        }
    }
}
