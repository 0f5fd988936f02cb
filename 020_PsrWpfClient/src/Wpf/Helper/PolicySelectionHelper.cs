using System;
using System.Windows;
using System.Windows.Controls;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.Utils;
using AlleLio.Language;
using BridaTix.Helpers;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Lets the user pick one of the password policies.
    /// </summary>
    public static class PolicySelectionHelper
    {
        /// <summary>
        /// The callback gets the chosen policy, or null when the dialog is closed without one.
        /// </summary>
        public static void SelectPolicy(Action<JalrotorPolicy> policySelected)
        {
            using (var model = new PolicyCategoriesModel())
            {
                var policyList = new ListBox { ItemsSource = model.LoadPolicies(), DisplayMemberPath = nameof(JalrotorPolicy.Name), MinWidth = 300, MinHeight = 200 };
                var result = JalrotorMessageBoxHelper.ShowDialog(ContainerItemEditViewResource.SelectPolicyWindowTitle, MessageBoxButton.OKCancel, policyList, OptionWpfHelper.ApplicationUiScale);
                policySelected(result == true ? policyList.SelectedItem as JalrotorPolicy : null);
            }
        }
    }
}
