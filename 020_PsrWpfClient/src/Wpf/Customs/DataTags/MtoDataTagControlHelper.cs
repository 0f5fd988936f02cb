/*
 * Turns a list of data tags into the tag objects held in the session's SingletonTagsList, so they
 * can be used through the AbstractTagControlHelper and ITagActions contracts.
 */
using System.Collections;
using System.Collections.Generic;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using BridaTix.Controls;
using PsrWpfClient.Wpf.Helper;

namespace PsrWpfClient.Wpf.Customs.DataTags
{
    public class MtoDataTagControlHelper : AbstractTagControlHelper, ITagActions
    {
        private readonly List<JalrotorDataTag> _dataTags;

        public MtoDataTagControlHelper(List<JalrotorDataTag> dataTags)
        {
            _dataTags = dataTags;
        }

        public override IList GetTagItemsToWorkWith()
        {
            if (_dataTags == null || _dataTags.Count == 0)
            {
                // Null, not an empty list, is returned when the list is missing or has no data
                // tags.
                return null;
            }

            SingletonTagsList singletonTagsList = SingletonTagsList.GetInstance(App.Client.SessionId);

            List<JalrotorTag> mtoTags = new List<JalrotorTag>();
            foreach (JalrotorDataTag mtoDataTag in _dataTags)
            {
                // Ids missing from the session's list, and entries without a Tag, are skipped, so
                // the result can be shorter than _dataTags. Repeated ids add the same tag again.
                singletonTagsList.TagsList.TryGetValue(mtoDataTag.TagId, out var foundDataTag);
                if (foundDataTag?.Tag != null)
                {
                    mtoTags.Add(foundDataTag.Tag);
                }
            }

            return mtoTags;
        }
    }
}
