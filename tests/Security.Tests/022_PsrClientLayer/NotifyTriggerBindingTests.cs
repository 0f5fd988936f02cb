using System;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class NotifyTriggerBindingTests
    {
        [Fact]
        public void OnlyAChangeFromTheLoadedStateMarksTheTriggerForSaving()
        {
            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            try
            {
                var trigger = new NotifyTriggerBinding(NotifyTriggerReasons.TriggerEdit, "Edit", true, JalrotorNotifyTriggerType.Info, JalrotorEntityObjectType.EntityObjectTypeUnknown, null);
                Assert.False(trigger.IsTriggerSetChanged);
                trigger.IsTriggerSet = false;
                Assert.True(trigger.IsTriggerSetChanged);
                trigger.IsTriggerSet = true;
                Assert.False(trigger.IsTriggerSetChanged);

                // Several items shown at once load as partly on; switching them all on must be saved.
                trigger.IsTriggerSet = null;
                trigger.IsTriggerSetChanged = false;
                trigger.IsTriggerSet = true;
                Assert.True(trigger.IsTriggerSetChanged);
            }
            finally
            {
                CurrentSession.OnSessionIdRequest = previousRequest;
            }
        }
    }
}
