using System;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Passwords;

namespace PsrWpfClient.ViewModel.Formulars
{
    /// <summary>
    /// A formular is a container like a password and is edited with the same document.
    /// </summary>
    public class FormularEditViewModel : PasswordEditViewModel
    {
        public FormularEditViewModel(Guid formularId, IDocumentOperations documentOperations) : base(formularId, documentOperations)
        {
        }
    }
}
