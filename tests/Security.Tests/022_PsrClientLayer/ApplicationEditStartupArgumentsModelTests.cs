using System;
using System.Runtime.Serialization;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class ApplicationEditStartupArgumentsModelTests
    {
        [Fact]
        public void StoredFieldTokenComesBackUnchanged()
        {
            // The model's constructor fills collections of WPF-typed bindings, which Mono can't
            // load; the two conversions the editor runs on open and on save need none of them.
            var model = (ApplicationEditStartupArgumentsModel)FormatterServices.GetUninitializedObject(typeof(ApplicationEditStartupArgumentsModel));

            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            try
            {
                var arguments = model.StringToStartupArgumentBindings("/user {field:Login}");

                Assert.Equal("/user {field:Login}", model.StartupArgumentBindingsToString(arguments));
            }
            finally
            {
                CurrentSession.OnSessionIdRequest = previousRequest;
            }
        }
    }
}
