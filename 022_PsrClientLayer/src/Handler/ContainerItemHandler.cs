/*
 * Turns container item type names into display text. It looks up a static string property of
 * HandlerResource named after the enum value and falls back to a missing-option text when there is
 * none.
 */
using AlleLio.Language;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;
using System.Reflection;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Handler class for ContainerItemTypes
    /// </summary>
    internal class ContainerItemHandler : HandlerBase
    {
        /// <inheritdoc />
        public ContainerItemHandler(SessionId sessionId, Connection connection) : base(sessionId, connection) { }

        public string ContainerItemTypeToResource(JalrotorContainerItemType type)
        {
            // The lookup matches the exact enum name.
            var prop = typeof(HandlerResource).GetProperty(type.ToString());
            if (prop == null)
            {
                return OptionResources.OptionNameMissing + ": " + type.ToString();
            }
            else
            {
                return (string)prop.GetValue(null, null);
            }
        }

        public JalrotorContainerItemType StringToContainerItemType(string str)
        {
            // Enum.Parse is case-sensitive here and throws on a null or unknown name. A numeric
            // string such as "5" still parses; its ToString is "5", which leads to the fallback
            // text.
            return (JalrotorContainerItemType)Enum.Parse(typeof(JalrotorContainerItemType), str);
        }

        public string ContainerItemStringToResource(string str)
        {
            var type = StringToContainerItemType(str);
            return ContainerItemTypeToResource(type);
        }
    }
}
