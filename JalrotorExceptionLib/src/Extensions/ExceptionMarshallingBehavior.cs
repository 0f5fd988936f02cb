using System;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace JalrotorExceptionLib.Extensions
{
    /// <summary>
    /// Client endpoint behaviour: a fault whose detail is an exception serialized with the
    /// NetDataContractSerializer is thrown as that exception, so callers can catch the typed
    /// exceptions. Other faults are left as they are.
    /// </summary>
    public class ExceptionMarshallingBehavior : IEndpointBehavior, IClientMessageInspector
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

        public void Validate(ServiceEndpoint endpoint) { }

        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            if (!reply.IsFault)
            {
                return;
            }

            var buffer = reply.CreateBufferedCopy(int.MaxValue);
            reply = buffer.CreateMessage();
            Exception exception = null;
            try
            {
                var fault = MessageFault.CreateFault(buffer.CreateMessage(), int.MaxValue);
                if (fault.HasDetail)
                {
                    exception = fault.GetDetail<object>(new NetDataContractSerializer()) as Exception;
                }
            }
            catch (Exception)
            {
                // Not an exception detail: the fault goes on as a FaultException.
            }

            if (exception != null)
            {
                throw exception;
            }
        }
    }
}
