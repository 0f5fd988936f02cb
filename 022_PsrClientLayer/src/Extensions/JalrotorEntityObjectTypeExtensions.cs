using AlleRo;
using PsrClientLayer.Utils;
using System.Windows.Media;

namespace PsrClientLayer.Extensions
{
    public static class JalrotorEntityObjectTypeExtensions
    {
        /// <summary>
        /// The image of an object type, the same one its data objects show (see GetImageName of the
        /// data classes). Null and types without an image give null.
        /// </summary>
        public static string GetImageName(this JalrotorEntityObjectType? objectType)
        {
            switch (objectType)
            {
                case JalrotorEntityObjectType.EntityObjectTypePassword:
                    return "ImagePasswordMulti";
                case JalrotorEntityObjectType.EntityObjectTypeFormular:
                    return "ImageFormularMulti";
                case JalrotorEntityObjectType.EntityObjectTypeDocument:
                    return "ImageDocument";
                case JalrotorEntityObjectType.EntityObjectTypeRole:
                    return "ImageRoleMulti";
                case JalrotorEntityObjectType.EntityObjectTypeUser:
                    return "ImageOrganisationUnitUserMulti";
                case JalrotorEntityObjectType.EntityObjectTypeGroup:
                    return "ImageOrganisationUnitGroupMulti";
                case JalrotorEntityObjectType.EntityObjectTypeSeal:
                    return "ImageSealMulti";
                case JalrotorEntityObjectType.EntityObjectTriggerAlert:
                    return "ImageNotificationMulti";
                case JalrotorEntityObjectType.EntityObjectLogbookEntry:
                    return "ImageLogbookMulti";
                case JalrotorEntityObjectType.EntityObjectTypeContainerItem:
                    return "ImageContainerItemMulti";
                case JalrotorEntityObjectType.EntityObjectTypeActiveDirectoryProfile:
                    return "ImageProfileMulti";
                case JalrotorEntityObjectType.EntityObjectTypeSystemTask:
                    return "ImageSystemTaskMulti";
                case JalrotorEntityObjectType.EntityObjectTypeApplication:
                    return "ImageSsoMulti";
                case JalrotorEntityObjectType.EntityObjectTypeTag:
                    return "ImageTagMulti";
                case JalrotorEntityObjectType.EntityObjectTypePolicy:
                    return "ImagePolicyMulti";
                case JalrotorEntityObjectType.EntityObjectTypeReportQueryConfig:
                    return "ImageReportMulti";
                case JalrotorEntityObjectType.EntityObjectServerKey:
                    return "ImageServerKeyMulti";
                case JalrotorEntityObjectType.EntityObjectPasswordReset:
                    return "ImagePasswordResetMulti";
                case JalrotorEntityObjectType.EntityObjectTypeSealTemplate:
                    return "ImageTemplateSeal";
                case JalrotorEntityObjectType.EntityObjectTypeDiscoveredContainer:
                case JalrotorEntityObjectType.EntityObjectTypeDiscoveredContainerItem:
                    return "ImageDiscoveryMulti";
                default:
                    return null;
            }
        }

        public static ImageSource GetImage(this JalrotorEntityObjectType? objectType)
        {
            var imageName = objectType.GetImageName();
            return imageName == null ? null : ImageResourceHelper.GetImageSource(imageName);
        }

        /// <summary>
        /// The image of the object type in the logbook list.
        /// </summary>
        public static ImageSource GetLogbookImage(this JalrotorEntityObjectType? objectType) => objectType.GetImage();
    }
}
