/*
 * Keeps the state behind a data header. ChangeData first hides the parent, the rights button and
 * the tags, then fills what is at hand at once: the entry's image, its name with an optional
 * prefix and suffix, and whether tags show. LoadDelayedData then fetches, off the calling thread,
 * the parent organisation unit and whether only the current user holds rights, and sets IsLoaded
 * at the end. Profile image changes are published as picture edit events, which every instance
 * receives through its constructor subscription and uses to reload a user's image.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using TelneNia.Base;
using TelneNia.BindingObjects;
using TelneNia.Extensions;
using TelneNia.Handler;
using PelreTec.Structure;
using AlleLio.Language;

namespace TelneNia.Model
{
    public class DataHeaderModel : PsrModelBase
    {
        public const int LoadHeaderDelay = 1000;

        #region Fields

        private OmDataEntity _data;
        private bool _dataTagsVisible;
        private bool _showTags;
        private bool _loadRights;
        private bool _parentOrganisationUnitVisible;
        private bool _loadParentOrganisationUnit;
        private bool _isLoaded;
        private bool _isRightsButtonVisible;
        private bool _showChangeDate;
        private bool _popupImageEnabled;
        private bool _isPrivate;
        private string _dataName;
        private ImageSource _dataImage;
        private string _organisationUnitName;
        private ImageSource _organisationUnitImage;

        #endregion

        #region Constructor

        public DataHeaderModel(bool loadAdditionalData, OmSessionId sessionId) : base(sessionId)
        {
            // Default values
            this.LoadParentOrganisationUnit = this.ShowTags = this.LoadRights = loadAdditionalData;
            // The chained assignment before this line gives all three load flags the constructor
            // argument. The change date is shown by default.
            this.ShowChangeDate = true;
            // Every instance subscribes, and OnPictureChanged drops events that carry another data
            // id.
            OfflineSession.Aggregators.SubscribeEditEvent<PictureBindingObject>(this.OnPictureChanged);
        }

        #endregion

        #region Public Methods

        public void ChangeData(OmDataEntity data)
        {
            // These flags are reset before Data is set, so parts loaded for the previous entry
            // stay hidden until LoadDelayedData runs again.
            this.IsLoaded = false;
            this.ParentOrganisationUnitVisible = false;
            this.IsRightsButtonVisible = false;
            this.DataTagsVisible = false;
            this.Data = data;

            // With null data the method stops here, so DataName and DataImage keep the previous
            // entry's values.
            if (data == null)
            {
                return;
            }

            // An image already shown is kept across entries unless ResetImageOnChangeData is set.
            // Users load their image asynchronously; other entries get theirs directly.
            if (this.DataImage == null || this.ResetImageOnChangeData)
            {
                if (data is OmOrganisationUnitUser)
                {
                    this.UpdateUserImage();
                }
                else
                {
                    this.DataImage = data.GetImage();
                }
            }

            this.DataName = data.DataName();
            // A container with a blank name shows a resource text instead.
            if (data is OmContainer && string.IsNullOrWhiteSpace(this.DataName))
            {
                this.DataName = HandlerResource.NoPasswordName;
            }

            // Prefix and suffix are joined with single spaces, so prefix "A", name "B" and suffix
            // "C" give "A B C".
            if (!string.IsNullOrEmpty(this.Prefix))
            {
                this.DataName = $"{this.Prefix} {this.DataName}";
            }

            if (!string.IsNullOrEmpty(this.Suffix))
            {
                this.DataName = $"{this.DataName} {this.Suffix}";
            }

            if (this.ShowTags)
            {
                // The pattern is false for null tags as well as for an empty list.
                this.DataTagsVisible = data.DataTags is { Count: > 0 };
            }
        }

        /// <summary>
        /// As an async void method it cannot be awaited, so IsLoaded is what signals completion.
        /// Code after each await resumes on the caller's synchronization context when there is one.
        /// </summary>
        public async void LoadDelayedData(OmDataEntity data)
        {
            // Set data
            this.Data = data;

            // With no entry, or with neither load flag set, there is nothing to fetch, so IsLoaded
            // is set at once.
            if (this.Data == null || (!this.LoadRights && !this.LoadParentOrganisationUnit))
            {
                // No data to load
                this.IsLoaded = true;
                return;
            }

            // The id is copied, so the background lookups use this entry even if Data changes.
            Guid dataId = this.Data.Id;

            if (this.LoadParentOrganisationUnit)
            {
                // Load the parent organisation unit
                Guid parentId = Guid.Empty;
                await Task.Run(() =>
                {
                    // Only the first data binding is used. Without one, parentId keeps its initial
                    // value.
                    OmDataBinding binding = this.Session.DataBindingHandler.GetDataBindingByData(dataId)?.FirstOrDefault();
                    if (binding != null)
                    {
                        parentId = binding.ParentDataId;
                    }
                });

                // Ignoring userOnly since this organisationUnit is surely a user organisationUnit (at least not a group).
                OmOrganisationUnit parentOrganisationUnit = this.Session.OrganisationUnitHandler
                    .GetCachedOrganisationUnit(parentId);
                // The parent's name and image are shown only when the cache returns a unit.
                if (parentOrganisationUnit != null)
                {
                    this.OrganisationUnitImage = parentOrganisationUnit.GetImage();
                    this.OrganisationUnitName = parentOrganisationUnit.DataName();
                    this.ParentOrganisationUnitVisible = true;
                }
            }

            if (this.LoadRights)
            {
                // IsPrivate is assigned before the button becomes visible, so the button appears
                // with its final state.
                this.IsPrivate = await this.GetRightStatus();
                this.IsRightsButtonVisible = true;
            }

            this.IsLoaded = true;
        }

        /// <summary>
        /// A blank file name does nothing. Otherwise the image is stored, and an edit event makes
        /// every header showing the same id reload its user image, this one included.
        /// </summary>
        public void ProfileImageAdd(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            this.Session.OrganisationUnitHandler.UpdateOrganisationUnitImage(this.Data.Id, fileName);
            OfflineSession.Aggregators.PublishEditEvent(new PictureBindingObject() { DataId = this.Data.Id });
        }

        public void ProfileImageDelete()
        {
            // A null entry does nothing. Otherwise deletion publishes the same event as adding, so
            // headers reload the user image.
            if (this.Data == null)
            {
                return;
            }

            this.Session.OrganisationUnitHandler.DeleteOrganisationUnitImage(this.Data.Id);
            PictureBindingObject bindingObject = new() { DataId = this.Data.Id };

            OfflineSession.Aggregators.PublishEditEvent(bindingObject);
        }

        #endregion

        #region Private Methods

        private void OnPictureChanged(PictureBindingObject pictureBinding)
        {
            if (pictureBinding == null || this.Data == null || pictureBinding.DataId != this.Data.Id)
            {
                // Picture binding is null/not for this model/or doesn't exist as data (mostly on an OnDelete subscription trigger)
                return;
            }

            // Only user entries reload. Other entries keep their image.
            if (this.Data is OmOrganisationUnitUser)
            {
                this.UpdateUserImage();
            }
        }

        private void UpdateUserImage()
        {
            if (this.Data == null)
            {
                return;
            }

            // The image is cleared first, so the old picture is not shown while the new one loads.
            // If the fetch fails, the image stays cleared.
            this.DataImage = null;

            // The fetch runs on a background task, and the result is assigned on the
            // synchronization context current at this call.
            Task.Run(() => this.Session.OrganisationUnitHandler.GetOrganisationUnitImage(this.Data.Id))
                .ContinueWith(t =>
                {
                    if (!t.IsFaulted)
                    {
                        this.DataImage = t.Result;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Returns true when every legitimate right on the entry belongs to the current user. All
        /// is true for an empty sequence, so an entry without rights also counts as private. Null
        /// data gives false.
        /// </summary>
        private Task<bool> GetRightStatus()
        {
            if (this.Data == null)
            {
                return Task.FromResult(false);
            }

            // The id is read before the task starts, so a later change of Data does not affect it.
            Guid dataId = this.Data.Id;
            return Task.Run(() => this.Session.RightHandler.GetLegitimateDataRights(dataId).All(item => item.LegitimateId == this.Session.CurrentUserId));
        }

        #endregion

        #region Properties

        public OmDataEntity Data
        {
            get => this._data;
            set => this.SetProperty(ref this._data, value);
        }

        public bool DataTagsVisible
        {
            get => this._dataTagsVisible;
            set => this.SetProperty(ref this._dataTagsVisible, value);
        }

        public bool ShowTags
        {
            get => this._showTags;
            set => this.SetProperty(ref this._showTags, value);
        }

        public bool LoadRights
        {
            get => this._loadRights;
            set => this.SetProperty(ref this._loadRights, value);
        }

        public bool ParentOrganisationUnitVisible
        {
            get => this._parentOrganisationUnitVisible;
            set => this.SetProperty(ref this._parentOrganisationUnitVisible, value);
        }

        public bool LoadParentOrganisationUnit
        {
            get => this._loadParentOrganisationUnit;
            set => this.SetProperty(ref this._loadParentOrganisationUnit, value);
        }

        public bool IsLoaded
        {
            get => this._isLoaded;
            set => this.SetProperty(ref this._isLoaded, value);
        }

        public bool IsRightsButtonVisible
        {
            get => this._isRightsButtonVisible;
            set => this.SetProperty(ref this._isRightsButtonVisible, value);
        }

        public bool ShowChangeDate
        {
            get => this._showChangeDate;
            set => this.SetProperty(ref this._showChangeDate, value);
        }

        public bool PopupImageEnabled
        {
            get => this._popupImageEnabled;
            set => this.SetProperty(ref this._popupImageEnabled, value);
        }

        public bool IsPrivate
        {
            get => this._isPrivate;
            set => this.SetProperty(ref this._isPrivate, value);
        }

        public string DataName
        {
            get => this._dataName;
            set => this.SetProperty(ref this._dataName, value);
        }

        public ImageSource DataImage
        {
            get => this._dataImage;
            set => this.SetProperty(ref this._dataImage, value);
        }

        public string OrganisationUnitName
        {
            get => this._organisationUnitName;
            set => this.SetProperty(ref this._organisationUnitName, value);
        }

        public ImageSource OrganisationUnitImage
        {
            get => this._organisationUnitImage;
            set => this.SetProperty(ref this._organisationUnitImage, value);
        }

        public string Prefix { get; set; }

        public string Suffix { get; set; }

        /// <summary>
        /// When true, each ChangeData reloads the image. When false, an image already shown is
        /// kept.
        /// </summary>
        public bool ResetImageOnChangeData { get; set; }
        #endregion

        protected override void DisposeModel()
        {
        }
    }
}
