/*
 * View model for the header of one selected data item: its name, image, timestamp, parent
 * organisation unit, privacy state, trigger configuration, password protection and credential
 * check result. ChangeData sets the cheap values at once and resets every per-item flag.
 * LoadDelayedData then fills the costly values through parallel tasks and sets IsLoaded when they
 * finish or fail. Three session aggregator events are subscribed in the constructor and
 * unsubscribed in DisposeModel. These events keep the image and the credential check in sync with
 * edits made elsewhere. Every handler ignores messages whose id does not match the current Data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PsrClientLib;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;


namespace PsrClientLayer.Models
{
    public class DataHeaderModel : PsrModelBase
    {
        #region Fields

        private JalrotorData _data;
        private bool _showTags;
        private bool _showPasswordProtection;
        private bool _hasPasswordProtection;
        private bool _showCredentialCheckResult;
        private bool _credentialCheckResultLoaded;
        private JalrotorCredentialCheck _credentialCheckResult;
        private string _credentialCheckResultToolTip;
        private bool _loadRights;
        private bool _loadTriggerConfigs;
        private bool _parentOrganisationUnitVisible;
        private bool _loadParentOrganisationUnit;
        private bool _isLoaded;
        private bool _isRightsButtonVisible;
        private bool _showChangeDate;
        private bool _popupImageEnabled;
        private bool _isPrivate;
        private string _dataName;
        private object _dataImage;
        private string _organisationUnitName;
        private ImageSource _organisationUnitImage;
        /// <summary>
        /// Starts as true so that a freshly built header allows picture editing; ChangeData sets it
        /// back to true for every new item.
        /// </summary>
        private bool _allowUserPictureEditing = true;
        private string _timeStamp;
        private SolidColorBrush _timeStampTextColor;
        private TriggerConfigResult _triggerConfigResult;
        private DataImageBinding _imageBinding;

        #endregion

        #region Properties

        /// <summary>
        /// The data header should be loaded in a delayed manner so that the entire interface can be shown first.
        /// The time interval in which the header data is not shown to reduce the loading time of the entire interface.
        /// </summary>
        public const int LoadHeaderDelay = 1000;

        public JalrotorData Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        public bool ShowTags
        {
            get => _showTags;
            set => SetProperty(ref _showTags, value);
        }

        public bool ShowPasswordProtection
        {
            get => _showPasswordProtection;
            set => SetProperty(ref _showPasswordProtection, value);
        }

        public bool HasPasswordProtection
        {
            get => _hasPasswordProtection;
            set => SetProperty(ref _hasPasswordProtection, value);
        }

        public bool ShowCredentialCheckResult
        {
            get => _showCredentialCheckResult;
            set => SetProperty(ref _showCredentialCheckResult, value);
        }

        public bool CredentialCheckResultLoaded
        {
            get => _credentialCheckResultLoaded;
            set => SetProperty(ref _credentialCheckResultLoaded, value);
        }

        public JalrotorCredentialCheck CredentialCheckResult
        {
            get => _credentialCheckResult;
            set => SetProperty(ref _credentialCheckResult, value);
        }

        public string CredentialCheckResultToolTip
        {
            get => _credentialCheckResultToolTip;
            set => SetProperty(ref _credentialCheckResultToolTip, value);
        }

        public bool LoadRights
        {
            get => _loadRights;
            set => SetProperty(ref _loadRights, value);
        }

        public bool LoadTriggerConfigs
        {
            get => _loadTriggerConfigs;
            set => SetProperty(ref _loadTriggerConfigs, value);
        }

        public bool ParentOrganisationUnitVisible
        {
            get => _parentOrganisationUnitVisible;
            set => SetProperty(ref _parentOrganisationUnitVisible, value);
        }

        public bool LoadParentOrganisationUnit
        {
            get => _loadParentOrganisationUnit;
            set => SetProperty(ref _loadParentOrganisationUnit, value);
        }

        public bool IsLoaded
        {
            get => _isLoaded;
            set => SetProperty(ref _isLoaded, value);
        }

        public bool IsRightsButtonVisible
        {
            get => _isRightsButtonVisible;
            set => SetProperty(ref _isRightsButtonVisible, value);
        }

        public bool ShowChangeDate
        {
            get => _showChangeDate;
            set => SetProperty(ref _showChangeDate, value);
        }

        public bool PopupImageEnabled
        {
            get => _popupImageEnabled;
            set => SetProperty(ref _popupImageEnabled, value);
        }

        public bool IsPrivate
        {
            get => _isPrivate;
            set => SetProperty(ref _isPrivate, value);
        }

        public string DataName
        {
            get => _dataName;
            set => SetProperty(ref _dataName, value);
        }

        public object DataImage
        {
            get => _dataImage;
            set => SetProperty(ref _dataImage, value);
        }

        public string OrganisationUnitName
        {
            get => _organisationUnitName;
            set => SetProperty(ref _organisationUnitName, value);
        }

        public ImageSource OrganisationUnitImage
        {
            get => _organisationUnitImage;
            set => SetProperty(ref _organisationUnitImage, value);
        }

        public string Prefix { get; set; }

        public string Suffix { get; set; }

        public bool ResetImageOnChangeData { get; set; }

        /// <summary>
        /// The setter compares by hand and raises PropertyChanged only on a real change, which
        /// matches what SetProperty does for the other properties.
        /// </summary>
        public bool AllowUserPictureEditing
        {
            get => _allowUserPictureEditing;
            set
            {
                if (value == _allowUserPictureEditing)
                    return;
                _allowUserPictureEditing = value;

                OnPropertyChanged(nameof(AllowUserPictureEditing));
            }
        }

        public string TimeStampText
        {
            get => _timeStamp;
            set => SetProperty(ref _timeStamp, value);
        }

        public SolidColorBrush TimeStampTextColor
        {
            get => _timeStampTextColor;
            set => SetProperty(ref _timeStampTextColor, value);
        }

        /// <summary>
        /// Only this class writes it: ChangeData resets it to NoRessourceConfigured, and the
        /// trigger config task in LoadDelayedData sets the loaded value.
        /// </summary>
        public TriggerConfigResult TriggerConfigResult
        {
            get => _triggerConfigResult;
            private set => SetProperty(ref _triggerConfigResult, value);
        }

        public DataImageBinding ImageBinding
        {
            get => _imageBinding;
            // The handler is detached from the old binding before replacement so that a discarded
            // binding can no longer overwrite DataImage. It is then attached to the new one, and a
            // null value simply leaves no subscription.
            set
            {
                if (_imageBinding != null)
                    _imageBinding.PropertyChanged -= ImageBindingPropertyChanged;

                SetProperty(ref _imageBinding, value);

                if (_imageBinding != null)
                    _imageBinding.PropertyChanged += ImageBindingPropertyChanged;
            }
        }

        #endregion

        #region Constructor

        public DataHeaderModel(bool loadAdditionalData)
        {
            // A chained assignment that copies loadAdditionalData into all four load flags.
            // ShowPasswordProtection and ShowCredentialCheckResult stay false unless a caller sets
            // them.
            ShowTags = LoadTriggerConfigs = LoadParentOrganisationUnit = LoadRights = loadAdditionalData;
            CredentialCheckResultLoaded = false;
            ShowChangeDate = true;

            // Each subscription here has a matching unsubscribe in DisposeModel, so the handlers
            // stop receiving events once the model is disposed.
            CurrentSession.Aggregators?.SubscribeEditEvent<PictureBindingObject>(OnPictureChanged);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorCredentialCheck>(OnCredentialCheckChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorCredentialCheck>(OnCredentialCheckRemoved);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the headerModel and image.
        /// </summary>
        public void ChangeData(JalrotorData data)
        {
            // Every per-item state is reset before Data changes, so flags, rights and credential
            // results from the previous item are not shown for the new one. With null data, the
            // header stays in this cleared state.
            AllowUserPictureEditing = true;
            IsLoaded = false;
            ParentOrganisationUnitVisible = false;
            IsRightsButtonVisible = false;
            HasPasswordProtection = false;
            CredentialCheckResult = null;
            CredentialCheckResultLoaded = false;
            TriggerConfigResult = TriggerConfigResult.NoRessourceConfigured;

            Data = data;

            if (data == null)
                return;

            // The image is reloaded only when there is none yet or when ResetImageOnChangeData
            // asks for it. Otherwise the previous image is kept across items.
            if (DataImage == null || ResetImageOnChangeData)
            {
                // User images come from the server asynchronously via UpdateUserImage; all other
                // data types build their image synchronously.
                if (data is JalrotorOrganisationUnitUser)
                    UpdateUserImage();
                else
                    DataImage = data.GetImage();
            }

            // Prefix and suffix are joined with single spaces only when they are non-empty; for
            // example, prefix "Copy", name "Mail" and suffix "(old)" give "Copy Mail (old)".
            DataName = data.ExtendedDataName();
            if (!string.IsNullOrEmpty(Prefix))
                DataName = $"{Prefix} {DataName}";
            if (!string.IsNullOrEmpty(Suffix))
                DataName = $"{DataName} {Suffix}";

            // Formats the item's TimeStamp with the localised "last changed" pattern from the
            // resource file.
            TimeStampText = string.Format(PasswordHeaderViewResource.LastChangedFormat, Data.TimeStamp);
        }

        /// <summary>
        /// Loads all additional data.
        /// </summary>
        /// <param name="data">Data for which the data should be loaded delayed.</param>
        public async void LoadDelayedData(JalrotorData data)
        {
            try
            {
                Data = data;

                // This is an early exit when no item is given or none of the three load flags is
                // set. ShowPasswordProtection and ShowCredentialCheckResult on their own do not
                // get past this check.
                if (Data == null || !(LoadRights || LoadParentOrganisationUnit || LoadTriggerConfigs))
                {
                    IsLoaded = true;

                    return;
                }

                List<Task> delayedLoadTasks = new List<Task>();
                // The id is copied into a local so that the background lambda keeps using this
                // item's id even if Data is replaced while it runs.
                Guid dataId = Data.Id;

                #region LoadParentOrganisationUnit

                if (LoadParentOrganisationUnit)
                {
                    // Both locals are captured by the background lambda below and assigned inside
                    // it.
                    var parentId = Guid.Empty;
                    var showStructureName = false;
                    Task loadParentOrg = Task.Run(() =>
                    {
                        try
                        {
                            ImageSource ouImage;
                            string ouName;
                            // Looks for the first binding of this item whose parent is a user or a
                            // group. That parent's id is taken as the owning organisation unit,
                            // and Guid.Empty stays when none is found.
                            var dataBinding = Session.DataBindingHandler.GetDataBindingByData(dataId)
                                ?.FirstOrDefault(b => b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser ||
                                                      b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup);

                            if (dataBinding != null)
                                parentId = dataBinding.ParentDataId;

                            // A session option chooses between the full organisational structure
                            // path and the unit's plain name as the displayed text.
                            showStructureName = OptionHelper.GetInstance(SessionId)
                                .GetBoolOption("ShowOrganisationalStructurePathInDataHeader");
                            if (parentId == Guid.Empty)
                            {
                                ouImage = null;
                                ouName = null;
                            }
                            else
                            {
                                JalrotorOrganisationUnit organisationUnit =
                                    Session?.OrganisationUnitHandler.GetCachedOrganisationUnit(parentId);

                                if (organisationUnit == null)
                                {
                                    ouImage = null;
                                    ouName = null;
                                }
                                else
                                {
                                    ouImage = organisationUnit.GetImage();
                                    ouName = showStructureName
                                        ? Session?.OrganisationUnitHandler.GetOrganisationUnitStructurePath(
                                            organisationUnit.Id)
                                        : organisationUnit.DataName();
                                    // The visibility flag and the name and image below are set
                                    // through RunOnUiThread, because this code runs on a thread
                                    // pool thread.
                                    RunOnUiThread(() => ParentOrganisationUnitVisible = true);
                                }
                            }

                            RunOnUiThread(() =>
                            {
                                OrganisationUnitImage = ouImage;
                                OrganisationUnitName = ouName;
                            });
                        }
                        catch (Exception exception)
                        {
                            PsrTrace.ReportMessage(null, exception: exception,
                                information: "Exception on LoadDelayeData for DataHeader");
                        }
                    });

                    delayedLoadTasks.Add(loadParentOrg);

                    // Runs on the calling thread right after the background task is queued, with
                    // whatever parentId and showStructureName hold at this moment. It applies the
                    // same empty, uncached and found cases as the task.
                    if (parentId == Guid.Empty)
                    {
                        OrganisationUnitImage = null;
                        OrganisationUnitName = null;
                    }
                    else
                    {
                        JalrotorOrganisationUnit organisationUnit =
                            Session?.OrganisationUnitHandler.GetCachedOrganisationUnit(parentId);

                        if (organisationUnit == null)
                        {
                            OrganisationUnitImage = null;
                            OrganisationUnitName = null;
                        }
                        else
                        {
                            OrganisationUnitImage = organisationUnit.GetImage();
                            OrganisationUnitName = showStructureName
                                ? Session?.OrganisationUnitHandler.GetOrganisationUnitStructurePath(organisationUnit
                                    .Id)
                                : organisationUnit.DataName();

                            ParentOrganisationUnitVisible = true;
                        }
                    }
                }

                #endregion

                #region Rights

                if (LoadRights)
                {
                    // IsPrivate comes from GetRightStatus and the rights button is shown once that
                    // result is available.
                    Task rightsTask = GetRightStatus().ContinueWith(task =>
                    {
                        IsPrivate = task.Result;
                        IsRightsButtonVisible = true;
                    });
                    delayedLoadTasks.Add(rightsTask);
                }

                #endregion

                #region TriggerConfigs

                if (LoadTriggerConfigs)
                {
                    // The continuation stores the result of GetTriggerConfigStatus, which already
                    // maps a null item, a missing session and any exception to
                    // NoRessourceConfigured.
                    Task triggerConfigTask = this.LoadAsync(GetTriggerConfigStatus).ContinueWith(task =>
                    {
                        TriggerConfigResult = task.Result;
                    });

                    delayedLoadTasks.Add(triggerConfigTask);
                }

                #endregion

                #region PasswordHeaderProtection

                if (ShowPasswordProtection)
                {
                    // Only containers with a non-null item list are checked. The header counts as
                    // protected when at least one item is protected for any user in this session.
                    if (data is JalrotorContainer container && container.Items != null)
                    {
                        Task passwordProtectionResult = this.LoadAsync(() => container.Items.Any(i =>
                            i.IsProtectedForAnyUser(SessionId))).ContinueWith(task => { HasPasswordProtection = task.Result; });

                        delayedLoadTasks.Add(passwordProtectionResult);
                    }
                }

                #endregion

                #region CredentialCheckResult

                if (ShowCredentialCheckResult)
                {
                    // Credential checks are loaded only for password containers; other data keeps
                    // the null result and the false loaded flag set by ChangeData.
                    if (data is JalrotorContainer jalrotorContainer && jalrotorContainer.ContainerType == JalrotorContainerType.ContainerPassword)
                    {
                        Task credCheckTask = this.LoadAsync(GetCredentialCheck).ContinueWith(task =>
                        {
                            CredentialCheckResult = task.Result;
                            CredentialCheckResultLoaded = true;
                            // The tooltip follows the result state. A null check or an unlisted
                            // state matches no case and leaves the previous tooltip text
                            // unchanged.
                            switch (CredentialCheckResult?.Result)
                            {
                                case QuaveVia.PsrService.CredentialCheckResult.CredentialCheckResultTrue:
                                    CredentialCheckResultToolTip =
                                        PasswordListViewResource.CredentialCheckResultTrue;
                                    break;
                                case QuaveVia.PsrService.CredentialCheckResult.CredentialCheckResultFalse:
                                    CredentialCheckResultToolTip =
                                        PasswordListViewResource.CredentialCheckResultFalse;
                                    break;
                                case QuaveVia.PsrService.CredentialCheckResult.CredentialCheckResultUnknown:
                                    CredentialCheckResultToolTip =
                                        PasswordListViewResource.CredentialCheckResultUnknown;
                                    break;
                                case QuaveVia.PsrService.CredentialCheckResult.CredentialCheckResultError:
                                    // The error text is followed by a blank line and the check's
                                    // LastError, so the tooltip shows both the message and the
                                    // cause.
                                    CredentialCheckResultToolTip =
                                        PasswordListViewResource.CredentialCheckResultError + ":\r\n\r\n" +
                                        CredentialCheckResult.LastError;
                                    break;
                            }
                        });

                        delayedLoadTasks.Add(credCheckTask);
                    }
                }

                #endregion

                // Waits for every started load. A fault in any task that it rethrows is caught
                // below and reported, and IsLoaded is still set in finally.
                await Task.WhenAll(delayedLoadTasks);
            }
            catch (Exception exception)
            {
                PsrTrace.ReportMessage(null, information: "LoadDelayedData->", exception: exception);
            }
            finally
            {
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Adds the profile picture for basically persons and the data.
        /// </summary>
        /// <param name="fileName">Path of new profile image.</param>
        public void ProfileImageAdd(string fileName)
        {
            // Null, empty or whitespace-only paths are ignored.
            if (string.IsNullOrWhiteSpace(fileName))
                return;

            // The image is stored first and the edit event is published afterwards. Every
            // listening model, this one included via OnPictureChanged, then reloads the picture
            // for this id.
            Session?.OrganisationUnitHandler?.UpdateOrganisationUnitImage(Data.Id, fileName);
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, new PictureBindingObject {DataId = Data.Id});
        }

        /// <summary>
        /// Deletes the profile picture for basically persons and the data.
        /// </summary>
        public void ProfileImageDelete()
        {
            // Without a current item there is no id to delete an image for.
            if (Data == null)
                return;

            Session?.OrganisationUnitHandler?.DeleteOrganisationUnitImage(Data.Id);
            // Publishes the same picture edit event as ProfileImageAdd, so listeners show the
            // item's image state after the deletion.
            PictureBindingObject message = new PictureBindingObject {DataId = Data.Id};
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, message);
        }

        /// <summary>
        /// Checks whether the organisation unit has the master key mode.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public bool HasOrganisationUnitMasterKeyMode(Guid id)
        {
            return Session.OrganisationUnitHandler.HasUserMasterKeyMode(id);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when [picture changed].
        /// </summary>
        /// <param name="pictureBinding">The picture binding.</param>
        private void OnPictureChanged(PictureBindingObject pictureBinding)
        {
            // Reacts only to events for the current item, and only user items reload, because
            // other data types build their image locally.
            if (pictureBinding == null || Data == null || pictureBinding.DataId != Data.Id)
                return;

            if (Data is JalrotorOrganisationUnitUser)
                UpdateUserImage();
        }

        /// <summary>
        /// Called when [credential check removed].
        /// </summary>
        /// <param name="result">The result.</param>
        private void OnCredentialCheckRemoved(JalrotorCredentialCheck result)
        {
            // Removals for other containers are ignored. For a match the result is cleared on the
            // UI thread while CredentialCheckResultLoaded stays true, so the header shows a loaded
            // but empty check.
            if (result == null || Data == null || result.ContainerId != Data.Id) return;

            RunOnUiThread(() =>
            {
                CredentialCheckResult = null;
            });
        }

        /// <summary>
        /// Called when [credential check changed].
        /// </summary>
        /// <param name="result">The result.</param>
        private void OnCredentialCheckChanged(JalrotorCredentialCheck result)
        {
            // Updates from elsewhere for the current container replace the shown result on the UI
            // thread. They also mark it loaded even if LoadDelayedData never fetched it.
            if (result == null || Data == null || result.ContainerId != Data.Id) return;

            RunOnUiThread(() =>
            {
                CredentialCheckResult = result;

                if (!CredentialCheckResultLoaded)
                    CredentialCheckResultLoaded = true;
            });
        }

        /// <summary>
        /// Updates the user image.
        /// </summary>
        private void UpdateUserImage()
        {
            // Needs a current item and a logged-in connection; otherwise DataImage keeps its
            // value.
            if (Data == null || Session?.Connection?.IsLoggedIn != true)
                return;

            // The image is cleared first so that the previous item's picture is not shown while
            // the new one loads.
            DataImage = null;

            Guid dataId = Data.Id;
            // The continuation runs on the synchronisation context of the caller, so DataImage is
            // set on that thread. A faulted fetch is dropped, and so is a result that arrives
            // after Data changed. For example, switching from user A to user B before A's image
            // returns discards A's image because Data.Id no longer equals A's id.
            Task.Run(() => Session?.OrganisationUnitHandler?.GetOrganisationUnitImage(dataId, true))
                .ContinueWith(t =>
                {
                    if (t.IsFaulted || Data?.Id != dataId)
                        return;

                    DataImage = t.Result;
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Gets the right status.
        /// </summary>
        /// <returns></returns>
        private Task<bool> GetRightStatus()
        {
            // A missing item counts as not private.
            if (Data == null)
                return Task.FromResult(false);

            return Task.Run(() =>
            {
                try
                {
                    var dataRights = Session?.RightHandler?.GetLegitimateDataRights(Data.Id, false, false);

                    // Private means every legitimate right belongs to the current user. An empty
                    // list also yields true because All on no elements is true, while a null list,
                    // a missing handler or an exception yield false.
                    return dataRights != null && dataRights.All(item => item.LegitimateId == CurrentSession.User.Id);
                }
                catch (Exception exception)
                {
                    PsrTrace.ReportMessage(null, information: "Exception on GetRightStatus for DataHeader",
                        exception: exception);
                    return false;
                }
            });
        }

        /// <summary>
        /// Gets the trigger config status.
        /// </summary>
        /// <returns></returns>
        private TriggerConfigResult GetTriggerConfigStatus()
        {
            // Returns NoRessourceConfigured for no item, for a null session and on any exception,
            // so callers always get a usable value.
            if (Data == null)
                return TriggerConfigResult.NoRessourceConfigured;

            try
            {
                return Session?.TriggerHandler.DataHasTriggerConfig(Data.Id, Data.DataType()) ??
                       TriggerConfigResult.NoRessourceConfigured;
            }
            catch (Exception exception)
            {
                PsrTrace.ReportMessage(null, information: "Exception on GetTriggerConfigStatus for DataHeader",
                    exception: exception);
                return TriggerConfigResult.NoRessourceConfigured;
            }
        }

        /// <summary>
        /// Gets the credential check.
        /// </summary>
        /// <returns></returns>
        private JalrotorCredentialCheck GetCredentialCheck()
        {
            // Returns null for no item, a null session or any exception; LoadDelayedData then
            // marks the result loaded with no tooltip change.
            if (Data == null)
                return null;

            try
            {
                return Session?.ContainerHandler.GetCredentialCheck(Data.Id);
            }
            catch (Exception exception)
            {
                PsrTrace.ReportMessage(null, information: "Exception on GetCredentialCheck for DataHeader",
                    exception: exception);
                return null;
            }
        }

        /// <summary>
        /// Images the binding property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void ImageBindingPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only changes to ImageIconData matter; other binding properties leave the image
            // untouched.
            if (args.PropertyName != nameof(ImageBinding.ImageIconData))
                return;

            // Falls back to the item's own image when the binding is gone or has no icon data.
            DataImage = ImageBinding?.ImageIconData ?? Data.GetImage();
        }

        /// <summary>
        ///     Disposes the handler.
        /// </summary>
        protected override void DisposeModel()
        {
            // Removes the three handlers added in the constructor so the aggregators no longer
            // call into a disposed model.
            CurrentSession.Aggregators?.UnSubscribeEditEvent<PictureBindingObject>(OnPictureChanged);
            CurrentSession.Aggregators?.UnSubscribeEditEvent<JalrotorCredentialCheck>(OnCredentialCheckChanged);
            CurrentSession.Aggregators?.UnSubscribeRemoveEvent<JalrotorCredentialCheck>(OnCredentialCheckRemoved);
        }

        #endregion
    }
}
