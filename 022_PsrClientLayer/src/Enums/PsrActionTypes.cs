using AlleRo;

namespace PsrClientLayer.Enums
{
    /// <summary>
    /// The progress action type that belongs to a data type; types without one give None.
    /// </summary>
    public static class PsrActionTypes
    {
        public static PsrActionType FromMtoEntityObjectType(JalrotorEntityObjectType type)
        {
            switch (type)
            {
                case JalrotorEntityObjectType.EntityObjectTypePassword: return PsrActionType.Password;
                case JalrotorEntityObjectType.EntityObjectTypeFormular: return PsrActionType.Formular;
                case JalrotorEntityObjectType.EntityObjectTypeDocument: return PsrActionType.Document;
                case JalrotorEntityObjectType.EntityObjectTypeRole: return PsrActionType.Role;
                case JalrotorEntityObjectType.EntityObjectTypeUser:
                case JalrotorEntityObjectType.EntityObjectTypeGroup: return PsrActionType.OrganisationUnit;
                case JalrotorEntityObjectType.EntityObjectTypeApplication: return PsrActionType.Application;
                case JalrotorEntityObjectType.EntityObjectTypeTag: return PsrActionType.Tag;
                case JalrotorEntityObjectType.EntityObjectTypePolicy: return PsrActionType.Policy;
                case JalrotorEntityObjectType.EntityObjectTypeReportQueryConfig: return PsrActionType.ReportQuery;
                case JalrotorEntityObjectType.EntityObjectTypeSeal: return PsrActionType.Seal;
                case JalrotorEntityObjectType.EntityObjectTypeSealTemplate: return PsrActionType.SealTemplate;
                case JalrotorEntityObjectType.EntityObjectTypeSystemTask: return PsrActionType.SystemTask;
                case JalrotorEntityObjectType.EntityObjectTypeActiveDirectoryProfile: return PsrActionType.ActiveDirectoryProfile;
                case JalrotorEntityObjectType.EntityObjectPasswordReset: return PsrActionType.PasswordReset;
                case JalrotorEntityObjectType.EntityObjectTriggerAlert: return PsrActionType.Notification;
                default: return PsrActionType.None;
            }
        }
    }
}
