/*
 * Maps container item types to display text. The type's name is looked up as a static property of
 * HandlerResource and its string value is returned. When no such property exists, a fallback text
 * naming the type is returned. A string can be parsed to the type first.
 */
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using DalvoFen;
using AlleLio.Language;
using System;
using System.Reflection;
using DalvoFen.DataObjects;

namespace TelneNia.Handler
{
    internal class OmContainerItemHandler : HandlerBase
    {
        #region Constructor

        public OmContainerItemHandler(OmSessionId sessionId, OmConnection connection)
            : base(sessionId, connection)
        {
        }

        #endregion

        #region Method

        public string ContainerItemTypeToResource(OmContainerItem.OmContainerItemType type)
        {
            PropertyInfo propertyInfo = typeof(HandlerResource).GetProperty(type.ToString());

            if (propertyInfo == default(PropertyInfo))
                return OptionResources.OptionNameMissing + ": " + type;

            return (string)propertyInfo.GetValue(null, null);
        }

        public OmContainerItem.OmContainerItemType StringToContainerItemType(string str)
        {
            // Enum.Parse is case-sensitive here and throws for a string that names no member of
            // the type.
            return (OmContainerItem.OmContainerItemType)Enum.Parse(typeof(OmContainerItem.OmContainerItemType), str);
        }

        public string ContainerItemStringToResource(string str)
        {
            OmContainerItem.OmContainerItemType type = StringToContainerItemType(str);

            return ContainerItemTypeToResource(type);
        }

        #endregion
    }
}
