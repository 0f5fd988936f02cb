using System.Collections.Generic;
using PsrSsoClient.Helper;
using PsrSsoLib.BrowserExtensions;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrSsoClient
{
    public class TemplatesHelperTests
    {
        [Fact]
        public void TemplatesTravelAsWebApplicationsNamedAfterTheHost()
        {
            var templates = new List<FillScript>
            {
                new FillScript { Url = "https://login.example.com/signin?x=1", Title = "Sign in" },
                new FillScript { Url = "no url at all, just a text that is longer than forty-nine chars" }
            };

            List<JalrotorApplication> applications = TemplatesHelper.FillScriptToApplications(templates);

            Assert.Equal("login.example.com", applications[0].Name);
            Assert.Equal(JalrotorApplicationType.MtoApplicationWeb, applications[0].ApplicationType);
            Assert.Equal(49, applications[1].Name.Length);
            List<FillScript> back = TemplatesHelper.ApplicationsToFillScript(applications);
            Assert.Equal(2, back.Count);
            Assert.Equal("Sign in", back[0].Title);
            Assert.Equal(templates[1].Url, back[1].Url);
        }
    }
}
