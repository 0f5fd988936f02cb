using System;
using System.Windows;
using System.Windows.Controls;
using TelneNia.Model;
using PelreTec.Structure;
using PsrOfflineWpfClient.Wpf.Utils;
using AlleLio.Language;
using BridaTix.Helpers;

namespace PsrOfflineWpfClient.Wpf.Helper
{
    /// <summary>
    /// Lets the user pick one of the database's password policies.
    /// </summary>
    public static class PolicySelectionHelper
    {
        /// <summary>
        /// The callback gets the chosen policy, or null when the dialog is closed without one.
        /// </summary>
        public static void SelectPolicy(Action<OmPolicy> policySelected)
        {
            using (var model = new PolicySelectionModel(App.Client.SessionId))
            {
                var policyList = new ListBox { ItemsSource = model.Policies, DisplayMemberPath = nameof(OmPolicy.Name), MinWidth = 300, MinHeight = 200 };
                var result = JalrotorMessageBoxHelper.ShowDialog(ContainerItemEditViewResource.SelectPolicyWindowTitle, MessageBoxButton.OKCancel, policyList, OptionWpfHelper.ApplicationUiScale);
                policySelected(result == true ? policyList.SelectedItem as OmPolicy : null);
            }
        }
    }
}
