/*
 * Adds or removes tags on a data object through the session's tag handler and then mirrors the
 * change on the object in memory. Each tag is sent on its own, and failures go into the caller's
 * errors list instead of being thrown, so one failing tag does not stop the rest. The local update
 * and the edit event run on the UI thread.
 */
using AlleRo;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;

namespace PsrClientLayer.Base
{
    /// <summary>
    /// logic class for list controls like CredentialList.
    /// </summary>
    public abstract class PsrDataListModelBase : PsrModelBase
    {

        public void AddDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
            // A null dataTags counts as empty; the list is materialized once because it is
            // enumerated again inside the UI callback.
            var dTags = dataTags?.ToList() ?? new List<JalrotorDataTag>();
            foreach (var dataTag in dTags)
            {
                try
                {
                    Session?.TagHandler.AddDataTag(dataTag.TagId, dataTag.DataId);
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                }
            }
            RunOnUiThread(() =>
            {
                // Only tags whose TagId is not already present are added; when editedDataObject or
                // its DataTags is null the comparison is not true and nothing is added, yet the
                // edit event is still published.
                foreach (var dataTag in dTags.Where(dt => editedDataObject?.DataTags?.All(t => t.TagId != dt.TagId) == true))
                {
                    editedDataObject.DataTags.Add(dataTag);
                }
                CurrentSession.Aggregators?.PublishEditEvent(SessionId, editedDataObject);
            });
        }

        public void RemoveDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
            var dTags = dataTags?.ToList() ?? new List<JalrotorDataTag>();
            foreach (var dataTag in dTags)
            {
                try
                {
                    Session?.TagHandler.RemoveDataTag(dataTag.TagId, dataTag.DataId);
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                }
            }
            RunOnUiThread(() =>
            {
                // Replaces DataTags with a new list lacking every given TagId; as in AddDataTags,
                // the local list follows dTags, not which handler calls succeeded.
                editedDataObject.DataTags = editedDataObject.DataTags.Where(dt =>
                    !dTags.Select(d => d.TagId).Contains(dt.TagId)).ToList();
                CurrentSession.Aggregators?.PublishEditEvent(SessionId, editedDataObject);
            });
        }
        protected PsrDataListModelBase() { }
    }
}
