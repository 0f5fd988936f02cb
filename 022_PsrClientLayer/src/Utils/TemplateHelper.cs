/*
 * Static shortcuts for template queries. Each method looks up the session's handlers through
 * HandlerManager.GetSession and passes its arguments straight to that session's TemplateHandler,
 * returning the result unchanged.
 */
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using AlleRo;

namespace PsrClientLayer.Utils
{
    public static class TemplateHelper
    {
        public static IEnumerable<JalrotorDataRightTemplate> GetHierarchyDataRightTemplate(SessionId sessionId, Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return HandlerManager.GetSession(sessionId).TemplateHandler.GetHierarchyDataRightTemplate(dataId, dataType, targetId, templateGroupId);
        }

        public static IEnumerable<JalrotorTemplateGroup> GetTemplateGroupList(SessionId sessionId, Guid? organisationUnitId)
        {
            // The handler's second argument is always passed as false here, so callers of this
            // wrapper cannot set it.
            return HandlerManager.GetSession(sessionId).TemplateHandler.GetTemplateGroupList(organisationUnitId, false);
        }

        public static Guid LoadDefault(SessionId sessionId, Guid organisationUnitId, bool ignoreParents = false)
        {
            return HandlerManager.GetSession(sessionId).TemplateHandler.GetDefaultOrganisationUnitTemplateGroupId(organisationUnitId, ignoreParents);
        }

        public static JalrotorTemplateGroup GetTemplateGroupById (SessionId sessionId, Guid templateGroupId)
        {
            return HandlerManager.GetSession(sessionId).TemplateHandler.GetTemplateGroupById(templateGroupId);
        }
    }
}
