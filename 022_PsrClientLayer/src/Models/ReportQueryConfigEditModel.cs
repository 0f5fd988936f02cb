using System;
using System.Threading.Tasks;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Edits one report query configuration and generates its report. configChanged runs when the
    /// configuration is replaced (loaded, discarded, saved), reportTypeChanged when the report type
    /// changes, openReport with each generated report.
    /// </summary>
    public class ReportQueryConfigEditModel : PsrEditModelBase
    {
        private readonly Guid? _configId;
        private readonly Action _configChanged;
        private readonly Action _reportTypeChanged;
        private readonly Action<ReportResult, string, Guid> _openReport;
        private JalrotorReportQueryConfig _config;
        private bool _isReadonly = true;
        private bool _userCanEdit;
        private bool _isSaving;
        private JalrotorPolicy _selectedPolicy;
        private ReportTypeGrouping _reportTypeGrouping;

        public ReportQueryConfigEditModel(Guid configId, Action configChanged, Action reportTypeChanged, Action<ReportResult, string, Guid> openReport)
            : this((JalrotorReportQueryConfig)null, configChanged, reportTypeChanged, openReport)
        {
            _configId = configId;
            IsNewConfig = configId == Guid.Empty;
        }

        public ReportQueryConfigEditModel(JalrotorReportQueryConfig config, Action configChanged, Action reportTypeChanged, Action<ReportResult, string, Guid> openReport)
        {
            _configChanged = configChanged;
            _reportTypeChanged = reportTypeChanged;
            _openReport = openReport;
            _config = config;
            _configId = config?.Id;
            IsNewConfig = config == null || config.Id == Guid.Empty;
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
        }

        public Action DataRightWriteLost { get; set; }

        public bool IsNewConfig { get; private set; }

        public JalrotorReportQueryConfig Config
        {
            get => _config;
            private set
            {
                SetProperty(ref _config, value);
                OnPropertyChanged(nameof(ReportType));
                OnPropertyChanged(nameof(IsPolicyVisible));
                _configChanged?.Invoke();
            }
        }

        public bool IsReadonly { get => _isReadonly; set => SetProperty(ref _isReadonly, value); }

        public bool UserCanEdit { get => _userCanEdit; private set => SetProperty(ref _userCanEdit, value); }

        public bool IsSaving { get => _isSaving; set => SetProperty(ref _isSaving, value); }

        public MtoReportTypes ReportType
        {
            get => Config?.ReportType ?? default;
            set
            {
                if (Config == null || Config.ReportType == value)
                    return;
                Config.ReportType = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsPolicyVisible));
                _reportTypeChanged?.Invoke();
            }
        }

        /// <summary>
        /// Only the password quality report is measured against a policy (GuidForFilteringPurposes).
        /// </summary>
        public bool IsPolicyVisible => ReportType == MtoReportTypes.PasswordQuality;

        public JalrotorPolicy SelectedPolicy
        {
            get => _selectedPolicy;
            set
            {
                SetProperty(ref _selectedPolicy, value);
                if (Config != null)
                    Config.GuidForFilteringPurposes = value?.Id;
            }
        }

        public ReportTypeGrouping ReportTypeGrouping { get => _reportTypeGrouping; private set => SetProperty(ref _reportTypeGrouping, value); }

        public void Initialize()
        {
            if (!IsNewConfig && _configId.HasValue)
                _config = Session.ReportQueryConfigHandler.GetReportQueryConfig(_configId.Value);
            else if (_config == null)
                _config = new JalrotorReportQueryConfig { ReportType = MtoReportTypes.PasswordListing, ValidTimeStamp = DateTime.Now.AddYears(1) };
            if (_config == null)
                return;

            if (_config.GuidForFilteringPurposes.HasValue)
                _selectedPolicy = Session.PolicyHandler.GetPolicy(_config.GuidForFilteringPurposes.Value);
            UserCanEdit = IsNewConfig || _config.CheckRights(SessionId, Rights.RightWrite);
            IsReadonly = !(IsNewConfig && UserCanEdit);
            Config = _config;
        }

        public void EditConfig()
        {
            if (UserCanEdit)
                IsReadonly = false;
        }

        /// <summary>
        /// Gives the configuration the default filter of the objects its report type lists.
        /// </summary>
        public void SetFilterProperty()
        {
            if (Config == null)
                return;
            var handler = Session.ListFilterHandler;
            var name = ReportType.ToString();
            if (name.StartsWith("Document"))
                Config.Filter = handler.GetContainerListFilter(JalrotorContainerType.ContainerDocument, true);
            else if (name.StartsWith("Role"))
                Config.Filter = handler.GetRoleListFilter(true);
            else if (name.StartsWith("User") || name.StartsWith("OrganisationUnit") || name.StartsWith("InactiveUser"))
                Config.Filter = handler.GetOrganisationUnitListFilter(true);
            else
                Config.Filter = handler.GetContainerListFilter(JalrotorContainerType.ContainerPassword, true);
        }

        public void LoadAvailableReportGroupTypes(bool reload)
        {
            if (reload || ReportTypeGrouping == null)
                ReportTypeGrouping = Session.ReportHandler.GetPossibleGroupingForReport(ReportType);
        }

        public void SaveConfig()
        {
            if (IsNewConfig)
            {
                var added = Session.ReportQueryConfigHandler.AddReportQueryConfig(Config);
                IsNewConfig = false;
                Config = added;
            }
            else
            {
                Session.ReportQueryConfigHandler.UpdateReportQueryConfig(Config);
            }

            IsReadonly = true;
        }

        public void Discard()
        {
            IsReadonly = true;
            if (IsNewConfig || Config == null)
                return;
            Config = Session.ReportQueryConfigHandler.GetReportQueryConfig(Config.Id);
        }

        public bool UserCanAddTag() => Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag");

        public Task GenerateReportWithProgress()
        {
            var config = Config;
            return RunProgressTask(config.DataName(), PsrAction.CreateReport, PsrActionType.ReportQuery,
                task => _openReport?.Invoke(Session.ReportHandler.GenerateReport(config), config.DataName(), config.Id));
        }

        private void OnDataRightsChanged(DataRightChangedEvent rightBinding)
        {
            if (Config == null || IsNewConfig || rightBinding.DataId != Config.Id)
                return;

            UserCanEdit = Config.CheckRights(SessionId, Rights.RightWrite);
            if (!UserCanEdit)
            {
                IsReadonly = true;
                DataRightWriteLost?.Invoke();
            }
        }
    }
}
