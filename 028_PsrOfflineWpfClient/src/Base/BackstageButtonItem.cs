/*
 * A backstage entry holding a caption and a DelegateCommand; both are set only in the constructor
 * and cannot change afterwards.
 */
using DevExpress.Mvvm;

namespace PsrOfflineWpfClient.Base
{
    public class BackstageButtonItem : BackstageItem
    {
        public BackstageButtonItem(string displayString, DelegateCommand command)
        {
            DisplayString = displayString;
            Command = command;
        }

        public string DisplayString { get; }
        public DelegateCommand Command { get; }
    }
}
