/*
 * Contract for a server sync step that counts, collects and syncs items through a loop handle.
 */
namespace JalneRio.SyncToServer
{
    interface ISyncProcess
    {
        System.Type ProcessType { get; }

        void CountItems();
        void CollectItems();
        int RemainingItemsCount();
        void DoSync(PsrClientLayer.Singletons.ILoopHandle<ISyncProcess> handle);
    }
}
