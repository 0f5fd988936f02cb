/*
 * Base for the client models, giving them task helpers that pass work to AsyncHelper and a lookup
 * of the current user's default organisation unit. The lookup reads a per-user option, parses it
 * as a Guid and resolves it from the organisation unit cache.
 */
using System;
using System.Threading.Tasks;
using AlleRo;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.Base
{
    public abstract class PsrModelBase : BaseErrorCheckedModel
    {

        protected PsrModelBase() { }

        protected PsrModelBase(SessionId sessionId) : base(sessionId)
        {
        }

        public Task<T> LoadAsync<T>(Func<T> method, Action continueWithAction = null, System.Threading.CancellationToken? cancellationToken = null)
        {
            // Passes the function, the optional continuation and the optional token through
            // unchanged.
            return AsyncHelper.LoadFuncAsync(method, continueWithAction, cancellationToken);
        }

        public Task ExecuteFuncAsync(System.Action method, System.Action continueWithAction = null, System.Threading.CancellationToken? cancellationToken = null)
        {
            return AsyncHelper.ExecuteFuncAsync(method, continueWithAction, cancellationToken);
        }
        
        public JalrotorOrganisationUnit GetDefaultOrganisationUnit()
        {
            // Read for the current user; an option that is not a string option becomes null
            // through the as cast.
            var defaultOrgUnitName = Session.OptionHandler.GetOption("DefaultOrganisationUnit", CurrentSession.User, false, true) as JalrotorOptionString;

            // A missing or blank value, or one that is not a Guid, means no default and gives null
            // rather than an exception.
            if (defaultOrgUnitName == null || string.IsNullOrWhiteSpace(defaultOrgUnitName.ValueString))
            {
                return null;
            }

            if (!Guid.TryParse(defaultOrgUnitName.ValueString, out var defaultOrgId))
            {
                return null;
            }

            var orgUnit = Session.OrganisationUnitHandler.GetCachedOrganisationUnit(defaultOrgId);
            // Only a JalrotorOrganisationUnitGroup counts as default; any other unit type or an
            // uncached Id gives null.
            if (!(orgUnit is JalrotorOrganisationUnitGroup))
            {
                return null;
            }

            return orgUnit;
        }
    }
}
