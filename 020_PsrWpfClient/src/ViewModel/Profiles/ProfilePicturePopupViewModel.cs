/*
 * Exposes the image shown in a profile-picture popup and two commands that wrap caller-supplied
 * add and delete actions, keeping no other state.
 */
using System;
using System.Windows.Media;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Profiles;

public class ProfilePicturePopupViewModel : PsrViewModelBase
{
  private ImageSource _profilePictureSource;

  public ProfilePicturePopupViewModel(Action addProfilePicture, Action deleteProfilePicture)
  {
    // A null action leaves its command null, so a view bound to that command gets nothing to run;
    // the two actions are checked independently.
    if (addProfilePicture != null)
      ProfilePictureAddCommand = new PsrDelegateCommand(addProfilePicture);
    if (deleteProfilePicture != null)
      ProfilePictureDeleteCommand = new PsrDelegateCommand(deleteProfilePicture);
  }

  public PsrDelegateCommand ProfilePictureAddCommand { get; }

  public PsrDelegateCommand ProfilePictureDeleteCommand { get; }

  public ImageSource ProfilePictureSource
  {
    get => _profilePictureSource;
    set
    {
      SetProperty(ref this._profilePictureSource, value, () => ProfilePictureSource);
    }
  }

  public override void Dispose()
  {
  }
}
