/*
 * Edits a password reset script entity through bindable properties. The constructor reads the
 * script's type, credential container and named parameters into per-type fields, and SetData
 * writes those fields back into the entity's parameter list. Each script type has its own fields
 * (host names, ports, service or task names), while the custom type edits free lists of parameters
 * and switches instead. Setting SelectedScriptType resets every per-type field to empty or to its
 * default port, so values must be loaded after the type is set, as the constructor does. Assigning
 * a credential container reruns validation of whether one is present and whether it grants read
 * right through the session's handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Edits stay in this model's fields and collections until SetData copies them into
    /// PasswordResetScript.
    /// </summary>
    public class PasswordResetScriptEditModel : PsrEditModelBase
    {
        /// <summary>
        /// Five script types share the key "HostName". They do not clash because SetData starts a
        /// new parameter list and fills it only for the selected type, so one list never holds two
        /// host names.
        /// </summary>
        public const string ScheduledTaskHostNameParam = "HostName";
        public const string ScheduledTaskTaskNameParam = "TaskName";
        public const string ResetWindowsUserHostNameParam = "HostName";
        public const string ResetUnixUserHostNameParam = "HostName";
        public const string ResetAdUserHostNameParam = "HostName";
        public const string MsSqlHostNameParam = "HostName";
        public const string ServiceHostNameParam = "HostName";
        
        public const string ServiceServiceNameParam = "ServiceName";
        /// <summary>
        /// Ports are saved as text under these keys and parsed back with Convert.ToInt32 when the
        /// model is built.
        /// </summary>
        public const string MsSqlPortParam = "SQLPort";
        public const string UnixSshPortParam = "Port";

        /// <summary>
        /// These defaults are applied whenever the script type is set. They remain in place when
        /// the loaded parameters have no port entry.
        /// </summary>
        public const int MsSqlDefaultPort = 1433;
        public const int UnixSshDefaultPort = 22;
     

        public PasswordResetScriptEditModel(JalrotorPasswordResetScript passwordResetScript)
        {
            PasswordResetScript = passwordResetScript;
            // The type setter runs SelectedScriptTypeChanged, which blanks all per-type fields and
            // sets the ports to 1433 and 22. This assignment must come before the loads below, or
            // they would be wiped.
            SelectedScriptType = PasswordResetScript.ScriptType;
            // This goes through the property setter, so the container check in CheckPlausibility
            // already runs during construction.
            CredentialContainer = PasswordResetScript.CredentialsContainer;

            ScriptSwitches = new AddRangeObservableCollection<ScriptSwitch>();
            ScriptParams = new AddRangeObservableCollection<MtoPasswordResetScriptParameter>();
            // GetValueFromScriptItems reads this list without a null check, so the list is made
            // non-null before any lookup.
            if (PasswordResetScript.ScriptParams == null)
            {
                PasswordResetScript.ScriptParams = new List<MtoPasswordResetScriptParameter>();
            }


            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptWindowsUser)
            {
                ResetWindowUserHostName = GetValueFromScriptItems(ResetWindowsUserHostNameParam);
            }
            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptUnixUser)
            {
                ResetUnixUserHostName = GetValueFromScriptItems(ResetUnixUserHostNameParam);

                // A missing port leaves the default 22 from the type reset. A stored "2222"
                // becomes 2222, while a non-numeric string makes Convert.ToInt32 throw a
                // FormatException.
                var val = GetValueFromScriptItems(UnixSshPortParam);
                if (val != null)
                {
                    UnixSshPort = Convert.ToInt32(val);
                }
            }
            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptAdUser)
            {
                ResetAdUserHostName = GetValueFromScriptItems(ResetAdUserHostNameParam);
            }
            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptMsSqlUser)
            {
                // The MS SQL instance name is kept under the shared host name key.
                MsSqlInstanceName = GetValueFromScriptItems(MsSqlHostNameParam);
                // As with the SSH port, a missing entry keeps 1433; for example, "1434" becomes
                // 1434.
                var val = GetValueFromScriptItems(MsSqlPortParam);
                if (val != null)
                {
                    MsSqlPort = Convert.ToInt32(val);
                }
            }

            // Custom scripts are edited through the observable collections. The stored parameters
            // are added to ScriptParams, and each stored switch string is wrapped in a
            // ScriptSwitch for binding.
            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptCustom)
            {
                if (PasswordResetScript.ScriptParams is not null)
                {
                    ScriptParams.AddRange(PasswordResetScript.ScriptParams);
                }

                if (PasswordResetScript.ScriptSwitchs is not null)
                {
                    foreach (var scriptSwitch in PasswordResetScript.ScriptSwitchs)
                    {
                        ScriptSwitches.Add(new ScriptSwitch
                        {
                            Value = scriptSwitch
                        });
                    }
                }
            }

            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptService)
            {
                ServiceHostName = GetValueFromScriptItems(ServiceHostNameParam);
                ServiceServiceName = GetValueFromScriptItems(ServiceServiceNameParam);
            }

            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptScheduledTask)
            {
                ScheduledTaskHostName = GetValueFromScriptItems(ScheduledTaskHostNameParam);
                ScheduledTaskTaskName = GetValueFromScriptItems(ScheduledTaskTaskNameParam);
            }
        }

        /// <summary>
        /// Keeps the model and the entity in step, and the CredentialContainer setter reruns
        /// validation. On null, both references are cleared, but CredentialsContainerId is left
        /// unchanged because the method returns before that line.
        /// </summary>
        public void SetCredentialContainer(JalrotorContainer password)
        {
            CredentialContainer = password;
            PasswordResetScript.CredentialsContainer = password;

            if (password is null)
            {
                return;
            }
            PasswordResetScript.CredentialsContainerId = password.Id;
        }

        /// <summary>
        /// Writes the edited fields back into PasswordResetScript. For each type, a parameter is
        /// added under its key, or an existing one with that name receives the current value. Port
        /// integers are converted to text.
        /// </summary>
        public void SetData()
        {
            PasswordResetScript.ScriptType = SelectedScriptType;
            // Starting from a new list drops parameters from any previously selected type, so only
            // the current type's keys are saved.
            PasswordResetScript.ScriptParams = new List<MtoPasswordResetScriptParameter>();

            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptWindowsUser)
            {
                var hostNameScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == ResetWindowsUserHostNameParam);
                if (hostNameScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = ResetWindowsUserHostNameParam,
                        Value = ResetWindowUserHostName
                    });    
                }
                else
                {
                    hostNameScript.Value = ResetWindowUserHostName;
                }
            }
            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptUnixUser)
            {
                var hostNameScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == ResetUnixUserHostNameParam);
                if (hostNameScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = ResetUnixUserHostNameParam,
                        Value = ResetUnixUserHostName
                    });    
                }
                else
                {
                    hostNameScript.Value = ResetUnixUserHostName;
                }

                // The port is saved as text; for example, 22 becomes "22", which the constructor
                // parses back into an int.
                var unixPortScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == UnixSshPortParam);
                if (unixPortScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = UnixSshPortParam,
                        Value = UnixSshPort.ToString()
                    });    
                }
                else
                {
                    unixPortScript.Value = UnixSshPort.ToString();
                }
            }
            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptAdUser)
            {
                var hostNameScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == ResetAdUserHostNameParam);
                if (hostNameScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = ResetAdUserHostNameParam,
                        Value = ResetAdUserHostName
                    });    
                }
                else
                {
                    hostNameScript.Value = ResetAdUserHostName;
                }
            }
            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptMsSqlUser)
            {

                // Both entries are looked up before anything is added. Missing ones are then added
                // with the current values, and found ones are updated, so each key ends up holding
                // the model's value.
                var hostNameScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == MsSqlHostNameParam);
                var msSqlPortScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == MsSqlPortParam);
                if (hostNameScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = MsSqlHostNameParam,
                        Value = MsSqlInstanceName
                    });    
                }
                if (msSqlPortScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = MsSqlPortParam,
                        Value = MsSqlPort.ToString()
                    });    
                }
                if (hostNameScript is not null)
                {
                    hostNameScript.Value = MsSqlInstanceName;
                }
                if (msSqlPortScript is not null)
                {
                    msSqlPortScript.Value = MsSqlPort.ToString();
                }
            }

            // Custom scripts replace the stored parameters and switches wholesale with the
            // contents of the bound collections. The lists are created when absent and emptied
            // otherwise before copying.
            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptCustom)
            {
                if (PasswordResetScript.ScriptParams is null)
                {
                    PasswordResetScript.ScriptParams = new List<MtoPasswordResetScriptParameter>();
                }
                else
                {
                    PasswordResetScript.ScriptParams.Clear();
                }
                PasswordResetScript.ScriptParams.AddRange(ScriptParams);

                if (PasswordResetScript.ScriptSwitchs is null)
                {
                    PasswordResetScript.ScriptSwitchs = new List<string>();
                }
                else
                {
                    PasswordResetScript.ScriptSwitchs.Clear();
                }
                // Only each ScriptSwitch's Value string is stored, in collection order.
                PasswordResetScript.ScriptSwitchs.AddRange(ScriptSwitches.Select(s=>s.Value));

            }

            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptService)
            {
                // Same lookup, add and update pattern as the MS SQL branch, keyed by host name and
                // service name.
                var hostNameScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == ServiceHostNameParam);
                var serviceNameScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == ServiceServiceNameParam);
                if (hostNameScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = ServiceHostNameParam,
                        Value = ServiceHostName
                    });    
                }
                if (serviceNameScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = ServiceServiceNameParam,
                        Value = ServiceServiceName
                    });    
                }
                if (hostNameScript is not null)
                {
                    hostNameScript.Value = ServiceHostName;
                }
                if (serviceNameScript is not null)
                {
                    serviceNameScript.Value = ServiceServiceName;
                }
            }
            if (SelectedScriptType == MtoPasswordResetScriptType.PasswordResetScriptScheduledTask)
            {
                // Same pattern again, keyed by host name and task name.
                var hostNameScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == ScheduledTaskHostNameParam);
                var taskNameScript = PasswordResetScript.ScriptParams.FirstOrDefault(e => e.Name == ScheduledTaskTaskNameParam);
                if (hostNameScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = ScheduledTaskHostNameParam,
                        Value = ScheduledTaskHostName
                    });    
                }
                if (taskNameScript is null)
                {
                    PasswordResetScript.ScriptParams.Add(new MtoPasswordResetScriptParameter
                    {
                        Name = ScheduledTaskTaskNameParam,
                        Value = ScheduledTaskTaskName
                    });    
                }
                if (hostNameScript is not null)
                {
                    hostNameScript.Value = ScheduledTaskHostName;
                }
                if (taskNameScript is not null)
                {
                    taskNameScript.Value = ScheduledTaskTaskName;
                }
            }

            // Runs after every type branch, including custom, and trims surrounding whitespace
            // from each string value; for example, "  srv01 " becomes "srv01". Null and non-string
            // values are left as they are.
            foreach (var paramItem in PasswordResetScript.ScriptParams)
            {
                if (paramItem.Value is not null)
                {
                    if (paramItem.Value is string strItem)
                    {
                        paramItem.Value = strItem.Trim();
                    }    
                }
            }
        }

        /// <summary>
        /// Switch list shown for custom scripts. The constructor fills it, and SetData copies the
        /// Value strings back.
        /// </summary>
        public AddRangeObservableCollection<ScriptSwitch> ScriptSwitches { get; }
        

        /// <summary>
        /// Parameter list shown for custom scripts. SetData copies its items into the entity's
        /// list.
        /// </summary>
        public AddRangeObservableCollection<MtoPasswordResetScriptParameter> ScriptParams { get; }

        private MtoPasswordResetScriptParameter _selectedScriptParam;
        public MtoPasswordResetScriptParameter SelectedScriptParam
        {
            get => _selectedScriptParam;
            set => SetProperty(ref _selectedScriptParam, value);
        }

        private ScriptSwitch _selectedScriptSwitch;
        public ScriptSwitch SelectedScriptSwitch
        {
            get => _selectedScriptSwitch;
            set => SetProperty(ref _selectedScriptSwitch, value);
        }

        private JalrotorPasswordResetScript _passwordResetScript;
        public JalrotorPasswordResetScript PasswordResetScript
        {
            get => _passwordResetScript;
            set => SetProperty(ref _passwordResetScript, value);
        }


        private JalrotorContainer _credentialContainer;
        public JalrotorContainer CredentialContainer
        {
            get => _credentialContainer;
            // After storing the value, the setter validates the container and then raises the
            // CredentialContainer change notification again, once the error state has been
            // updated.
            set
            {
                SetProperty(ref _credentialContainer, value);
                CheckPlausibility();
                OnPropertyChanged(nameof(CredentialContainer));
            }
        }

        private string _resetWindowUserHostName;

        public string ResetWindowUserHostName
        {
            get => _resetWindowUserHostName;
            set => SetProperty(ref _resetWindowUserHostName, value);
        }

        private string _resetUnixUserHostName;
        public string ResetUnixUserHostName
        {
            get => _resetUnixUserHostName;
            set => SetProperty(ref _resetUnixUserHostName, value);
        }

        private string _resetAdUserHostName;
        public string ResetAdUserHostName
        {
            get => _resetAdUserHostName;
            set => SetProperty(ref _resetAdUserHostName, value);
        }

        private Dictionary<MtoPasswordResetScriptType, string> _scriptTypes;
        /// <summary>
        /// Built on the first read and cached afterwards. It maps every enum value to the display
        /// text found in PasswordResetScriptEditViewResource under the enum member's name.
        /// </summary>
        public Dictionary<MtoPasswordResetScriptType, string> ScriptTypes
        {
            get
            {
                if (_scriptTypes is not null)
                {
                    return _scriptTypes;
                }

                _scriptTypes = new Dictionary<MtoPasswordResetScriptType, string>();
                var allScriptTypes = ((MtoPasswordResetScriptType[])Enum.GetValues(typeof(MtoPasswordResetScriptType)));
                foreach (var scriptType in allScriptTypes)
                {
                    _scriptTypes.Add(scriptType, LanguageHelper.GetStringResourceByName(scriptType.ToString(),
                        typeof(PasswordResetScriptEditViewResource), null));
                }

                return _scriptTypes;
            }
        }

        private MtoPasswordResetScriptType _selectedScriptType;
        public MtoPasswordResetScriptType SelectedScriptType
        {
            get => _selectedScriptType;
            // SelectedScriptTypeChanged runs on every assignment, even when the value is
            // unchanged, so setting the type again still clears values already entered.
            set
            {
                SetProperty(ref _selectedScriptType, value);
                SelectedScriptTypeChanged();
            }
        }

        private int _unixSshPort;

        public int UnixSshPort
        {
            get => _unixSshPort;
            set => SetProperty(ref _unixSshPort, value);
        }


        private int _msSqlPort;

        public int MsSqlPort
        {
            get => _msSqlPort;
            set => SetProperty(ref _msSqlPort, value);
        }


        private string _msSqlInstanceName;

        public string MsSqlInstanceName
        {
            get => _msSqlInstanceName;
            set => SetProperty(ref _msSqlInstanceName, value);
        }



        private string _serviceHostName;

        public string ServiceHostName
        {
            get => _serviceHostName;
            set => SetProperty(ref _serviceHostName, value);
        }

        private string _serviceServiceName;

        public string ServiceServiceName
        {
            get => _serviceServiceName;
            set => SetProperty(ref _serviceServiceName, value);
        }



        private string _scheduledTaskHostName;

        public string ScheduledTaskHostName
        {
            get => _scheduledTaskHostName;
            set => SetProperty(ref _scheduledTaskHostName, value);
        }

        private string _scheduledTaskTaskName;

        public string ScheduledTaskTaskName
        {
            get => _scheduledTaskTaskName;
            set => SetProperty(ref _scheduledTaskTaskName, value);
        }

        /// <summary>
        /// Blanks every per-type field, not only the fields of the new type, and restores the
        /// default ports 1433 and 22.
        /// </summary>
        private void SelectedScriptTypeChanged()
        {
            ResetAdUserHostName = string.Empty;
            ResetWindowUserHostName = string.Empty;
            MsSqlInstanceName = string.Empty;
            MsSqlPort = MsSqlDefaultPort;
            ResetUnixUserHostName = string.Empty;
            UnixSshPort = UnixSshDefaultPort;
            ServiceHostName = string.Empty;
            ServiceServiceName = string.Empty;
            ScheduledTaskHostName = string.Empty;
            ScheduledTaskTaskName = string.Empty;
        }

        /// <summary>
        /// Returns the Value of the first parameter whose Name equals paramName exactly (ordinal,
        /// case-sensitive), or null when no parameter has that name. The result is dynamic so
        /// callers can pass it to Convert.ToInt32 or assign it to string properties.
        /// </summary>
        private dynamic GetValueFromScriptItems(string paramName)
        {
            return PasswordResetScript.ScriptParams.FirstOrDefault(i => i.Name == paramName)?.Value;
        }

        /// <summary>
        /// Validates only the credential container, but first clears the errors of all properties.
        /// It records an error when no container is set. Otherwise it asks the current session's
        /// password reset handler whether the container and its items grant read right, and adds an
        /// error if they do not.
        /// </summary>
        private void CheckPlausibility()
        {
            ClearErrorsForAllProperties();
            // When a container is set, null is passed as the message.
            AddError(CredentialContainer == null ? ExceptionResource.PasswordResetNoCredentialsContainerId : null, nameof(CredentialContainer));

            if (CredentialContainer == null)
                return;

            if(!HandlerManager.GetSession(SessionId).PasswordResetHandler.ContainerAndItemsHaveRight(CredentialContainer, Rights.RightRead))
                AddError(ExceptionResource.PasswordResetNoPasswordRight, nameof(CredentialContainer));
        }
    }
}
