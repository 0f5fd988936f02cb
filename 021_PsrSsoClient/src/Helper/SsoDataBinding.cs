/*
 * Pairs a JalrotorData item with the name of its database for data binding. Name is recomputed
 * from Data through DataName on every read.
 */
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrSsoClient.Helper
{
    public class SsoDataBinding : PsrBindableBase
    {
        public SsoDataBinding(JalrotorData data, string databaseName)
        {
            Data = data;
            DatabaseName = databaseName;
        }

        public string Name => Data.DataName();

        public JalrotorData Data { get; private set; }
        public string DatabaseName { get; private set; }
    }
}
