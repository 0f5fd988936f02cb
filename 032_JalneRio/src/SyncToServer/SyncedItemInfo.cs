/*
 * Holds results gathered during the sync to the server: server containers handed in through
 * AddNewData and the offline items whose sync failed, which SyncBase adds.
 */
using System;
using System.Collections.Generic;
using PelreTec.Structure;
using System.Linq;
using QuaveVia.PsrService;

namespace JalneRio.SyncToServer
{
    public class SyncedItemInfo
    {
        private readonly List<JalrotorContainer> _newJalrotorContainer;
        public List<JalrotorContainer> NewJalrotorContainers
        {
            // Returns a copy, so callers cannot change the internal list.
            get { return _newJalrotorContainer.ToList(); }
        }

        public List<OmEntityWithStringId> FailedItemsFromSyncToServer;

        public SyncedItemInfo()
        {
            _newJalrotorContainer = new List<JalrotorContainer>();
            FailedItemsFromSyncToServer = new List<OmEntityWithStringId>();
        }

        public void AddNewData(JalrotorData newServerData)
        {
            // A null argument is ignored rather than stored.
            if(newServerData == null)
                return;

            // Only containers are accepted. Any other JalrotorData type throws.
            if(newServerData is JalrotorContainer srvContainer)
            {
                _newJalrotorContainer.Add(srvContainer);
            }
            else
            {
                //Only container can be newer offline than on server
                throw new NotImplementedException();
            }
        }
    }
}
