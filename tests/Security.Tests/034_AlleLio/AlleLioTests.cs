using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlleLio;
using AlleLio.Language;
using JalrotorExceptionLib;
using Xunit;

namespace Security.Tests.AlleLioPart
{
    public class AlleLioTests
    {
        [Fact]
        public void ExceptionTextOfAKnownCodeIsItsResourceText()
        {
            Assert.Equal(ExceptionResource.RightInsufficientRight, ExceptionHelper.GetExceptionText(new JalrotorException("m", JalrotorExceptionCode.RightInsufficientRight)));
            Assert.Equal("RightInsufficientRight", ExceptionHelper.GetExceptionTextByExceptionCode(JalrotorExceptionCode.RightInsufficientRight));
        }

        [Fact]
        public void ExceptionTextOfAnUnknownCodeNamesTheCode()
        {
            Assert.Equal("ExceptionCode 'ACTIVE_DIRECTORY_ROLES_CANT_EDIT' not found:\nm",
                ExceptionHelper.GetExceptionText(new JalrotorException("m", JalrotorExceptionCode.ACTIVE_DIRECTORY_ROLES_CANT_EDIT)));
            Assert.Equal("ExceptionCode 'ACTIVE_DIRECTORY_ROLES_CANT_EDIT' not found",
                ExceptionHelper.GetExceptionTextByExceptionCode(JalrotorExceptionCode.ACTIVE_DIRECTORY_ROLES_CANT_EDIT));
        }

        [Fact]
        public void PlausibilityFieldsListEachFieldUnderTheHeader()
        {
            var ex = new JalrotorExceptionPlausibility("m", JalrotorExceptionCode.PlausibilityFields)
            {
                PlausibilityFields = new List<JalrotorExceptionPlausibilityItem>
                {
                    new JalrotorExceptionPlausibilityItem("free text", JalrotorExceptionCode.ACTIVE_DIRECTORY_ROLES_CANT_EDIT),
                    new JalrotorExceptionPlausibilityItem(null, JalrotorExceptionCode.PasswordIsSealed) { PlausibilityObjectName = "Name" },
                    new JalrotorExceptionPlausibilityItem(null, JalrotorExceptionCode.ACTIVE_DIRECTORY_USERS_CANT_EDIT),
                }
            };
            var nl = Environment.NewLine;
            Assert.Equal("PlausibilityFields\n" + nl + "- free text" + nl + "- PlausibilityField 'Name' PasswordIsSealed", ExceptionHelper.GetExceptionText(ex));
        }

        [Fact]
        public void MailTemplatesAreReadBack()
        {
            Assert.Contains("{PASSWORD}", EmailTemplateHelper.GetEmailTemplate("passwordChanged_en"));
            Assert.Contains("{USERNAME}", EmailTemplateHelper.GetEmailTemplate("passwordChanged_de"));
            Assert.Null(EmailTemplateHelper.GetEmailTemplate("other"));
        }

        [Fact]
        public void EveryResourceClassReadsItsStrings()
        {
            var classes = typeof(ExceptionResource).Assembly.GetTypes().Where(t => t.GetProperty("ResourceManager") != null).ToList();
            Assert.True(classes.Count >= 38);
            foreach (var type in classes)
            {
                var text = type.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(p => p.PropertyType == typeof(string));
                // A class read by key only (its keys are enum names) has no typed strings: read one key through its manager.
                var manager = (System.Resources.ResourceManager)type.GetProperty("ResourceManager").GetValue(null);
                Assert.NotNull(text != null ? text.GetValue(null) : manager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true).Cast<System.Collections.DictionaryEntry>().First().Value);
            }
            Assert.Equal("Running as '{0}'.\nSuccess", DiscoveryServiceResource.User);
            Assert.Equal("Benutzernamenspfad: {0}.\nDer Benutzername muss innerhalb der eigenen Organisationsstruktur eindeutig sein.", DiscoveryServiceResource.User_psr_fullUsername);
        }
    }
}
