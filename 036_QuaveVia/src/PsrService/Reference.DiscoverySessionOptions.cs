namespace QuaveVia.PsrService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorDiscoveredAccountSource", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorDiscoveredAccountSourceOnComputer))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorDiscoveredContainer))]
    public abstract class JalrotorDiscoveredAccountSource : JalrotorData {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorContainer ConnectedContainerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> ConnectedContainerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorPasswordResetScript ConnectedPasswordResetScriptField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> ConnectedPasswordResetScriptIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorContainer CredentialContainerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> CredentialContainerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AlleRo.JalrotorDiscoveredAccountSourceType DiscoveredTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsResetableField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ResetImportance ResetImportanceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool TransferedToContainerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool TransferedToPasswordResetField;
        
        public override bool IsModuleObject() {
            return true;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainer ConnectedContainer {
            get {
                return this.ConnectedContainerField;
            }
            set {
                if ((object.ReferenceEquals(this.ConnectedContainerField, value) != true)) {
                    this.ConnectedContainerField = value;
                    this.RaisePropertyChanged("ConnectedContainer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> ConnectedContainerId {
            get {
                return this.ConnectedContainerIdField;
            }
            set {
                if ((this.ConnectedContainerIdField.Equals(value) != true)) {
                    this.ConnectedContainerIdField = value;
                    this.RaisePropertyChanged("ConnectedContainerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorPasswordResetScript ConnectedPasswordResetScript {
            get {
                return this.ConnectedPasswordResetScriptField;
            }
            set {
                if ((object.ReferenceEquals(this.ConnectedPasswordResetScriptField, value) != true)) {
                    this.ConnectedPasswordResetScriptField = value;
                    this.RaisePropertyChanged("ConnectedPasswordResetScript");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> ConnectedPasswordResetScriptId {
            get {
                return this.ConnectedPasswordResetScriptIdField;
            }
            set {
                if ((this.ConnectedPasswordResetScriptIdField.Equals(value) != true)) {
                    this.ConnectedPasswordResetScriptIdField = value;
                    this.RaisePropertyChanged("ConnectedPasswordResetScriptId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainer CredentialContainer {
            get {
                return this.CredentialContainerField;
            }
            set {
                if ((object.ReferenceEquals(this.CredentialContainerField, value) != true)) {
                    this.CredentialContainerField = value;
                    this.RaisePropertyChanged("CredentialContainer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> CredentialContainerId {
            get {
                return this.CredentialContainerIdField;
            }
            set {
                if ((this.CredentialContainerIdField.Equals(value) != true)) {
                    this.CredentialContainerIdField = value;
                    this.RaisePropertyChanged("CredentialContainerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorDiscoveredAccountSourceType DiscoveredType {
            get {
                return this.DiscoveredTypeField;
            }
            set {
                if ((this.DiscoveredTypeField.Equals(value) != true)) {
                    this.DiscoveredTypeField = value;
                    this.RaisePropertyChanged("DiscoveredType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsResetable {
            get {
                return this.IsResetableField;
            }
            set {
                if ((this.IsResetableField.Equals(value) != true)) {
                    this.IsResetableField = value;
                    this.RaisePropertyChanged("IsResetable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ResetImportance ResetImportance {
            get {
                return this.ResetImportanceField;
            }
            set {
                if ((this.ResetImportanceField.Equals(value) != true)) {
                    this.ResetImportanceField = value;
                    this.RaisePropertyChanged("ResetImportance");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TransferedToContainer {
            get {
                return this.TransferedToContainerField;
            }
            set {
                if ((this.TransferedToContainerField.Equals(value) != true)) {
                    this.TransferedToContainerField = value;
                    this.RaisePropertyChanged("TransferedToContainer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TransferedToPasswordReset {
            get {
                return this.TransferedToPasswordResetField;
            }
            set {
                if ((this.TransferedToPasswordResetField.Equals(value) != true)) {
                    this.TransferedToPasswordResetField = value;
                    this.RaisePropertyChanged("TransferedToPasswordReset");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorDiscoveredAccountSourceOnComputer", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorDiscoveredContainer))]
    public abstract class JalrotorDiscoveredAccountSourceOnComputer : JalrotorDiscoveredAccountSource {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorDiscoveredComputer ComputerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ComputerIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorDiscoveredComputer Computer {
            get {
                return this.ComputerField;
            }
            set {
                if ((object.ReferenceEquals(this.ComputerField, value) != true)) {
                    this.ComputerField = value;
                    this.RaisePropertyChanged("Computer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ComputerId {
            get {
                return this.ComputerIdField;
            }
            set {
                if ((this.ComputerIdField.Equals(value) != true)) {
                    this.ComputerIdField = value;
                    this.RaisePropertyChanged("ComputerId");
                }
            }
        }
    }

    /// <summary>
    /// Container for ad accounts, new ou entry and groups
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorDiscoveredContainer", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorDiscoveredContainer : JalrotorDiscoveredAccountSourceOnComputer {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<JalrotorDiscoveredContainerItem> DiscoveredItemsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SourceIdField;
        
        /// <summary>
        /// return the data type of the object
        /// </summary>
        public override AlleRo.JalrotorEntityObjectType DataType() {
            return AlleRo.JalrotorEntityObjectType.EntityObjectTypeDiscoveredContainer;
        }
        
        /// <summary>
        /// return the extended data name for extra search
        /// </summary>
        public override string ExtendedDataName() {
            return DataName();
        }
        
        /// <summary>
        /// Returns the name of the image used for the tree view
        /// </summary>
        public override string GetImageName() {
            return "ImageDiscoveryMulti";
        }
        
        /// <summary>
        /// return the data type name for the export
        /// </summary>
        public override string DataTypeName() {
            return AlleLio.Language.HandlerResource.DiscoveredAdWindowsUser;
        }
        
        /// <summary>
        /// return the name of the object
        /// </summary>
        public override string DataName() {
            JalrotorDiscoveredContainerItem item;
            if ((DiscoveredItems == null)) {
                return null;
            }
            string propName = null;
            if ((DiscoveredType == AlleRo.JalrotorDiscoveredAccountSourceType.ActiveDirectoryUser)) {
                propName = "DisplayName";
            }
            else {
                if ((DiscoveredType == AlleRo.JalrotorDiscoveredAccountSourceType.ActiveDirectoryWindowsGroup)) {
                    propName = "psr_fullUsername";
                }
                else {
                    if ((DiscoveredType == AlleRo.JalrotorDiscoveredAccountSourceType.WindowsUser)) {
                        propName = "Caption";
                    }
                }
            }
            if ((propName == null)) {
                item = System.Linq.Enumerable.FirstOrDefault(DiscoveredItems, (JalrotorDiscoveredContainerItem x) => (x.Name.ToUpper() == "NAME"));
                if ((item != null)) {
                    propName = item.Name;
                }
                else {
                    item = System.Linq.Enumerable.FirstOrDefault(DiscoveredItems, (JalrotorDiscoveredContainerItem x) => (x.Name.ToUpper() == "CAPTION"));
                    if ((item != null)) {
                        propName = item.Name;
                    }
                    else {
                        item = System.Linq.Enumerable.FirstOrDefault(DiscoveredItems, (JalrotorDiscoveredContainerItem x) => (x.Name.ToUpper().Contains("NAME")));
                        if ((item != null)) {
                            propName = item.Name;
                        }
                    }
                }
            }
            if ((propName != null)) {
                JalrotorDiscoveredContainerItem valueItem = System.Linq.Enumerable.FirstOrDefault(DiscoveredItems, (JalrotorDiscoveredContainerItem x) => (x.Name == propName));
                if ((valueItem == null)) {
                    return "";
                }
                return valueItem.SerializedValue ?? "";
            }
            return SourceId;
        }
        
        public override int GetHashCode() {
            return this.Id.GetHashCode();
        }
        
        public override bool Equals(object obj) {
            JalrotorDiscoveredContainer other = (obj as JalrotorDiscoveredContainer);
            if ((other == null)) {
                return false;
            }
            return (this.Id == other.Id);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorDiscoveredContainerItem> DiscoveredItems {
            get {
                return this.DiscoveredItemsField;
            }
            set {
                if ((object.ReferenceEquals(this.DiscoveredItemsField, value) != true)) {
                    this.DiscoveredItemsField = value;
                    this.RaisePropertyChanged("DiscoveredItems");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceId {
            get {
                return this.SourceIdField;
            }
            set {
                if ((object.ReferenceEquals(this.SourceIdField, value) != true)) {
                    this.SourceIdField = value;
                    this.RaisePropertyChanged("SourceId");
                }
            }
        }
    }

    /// <summary>
    /// Session contains user informations after an successfull login and is needed to invoke server methods.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorSession", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class JalrotorSession : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientComputerNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientIpAdressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ClientLatencyMsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientUserField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ExpirationTimeUtcField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ForkedSessionExpirationTimeUtcField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsAuthenticatedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsCurrentSessionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsForkedSessionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LoginTimeUtcField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SyncOperation SyncOperationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid TransactionIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorOrganisationUnitUser UserField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid UserIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorOrganisationUnitUserType UserTypeField;

        /// <summary>
        /// Expiration time in local format.
        /// </summary>
        public System.DateTime ExpirationTime {
            get {
                return this.ExpirationTimeUtc.ToLocalTime();
            }
            set {
                System.DateTime utc = AlleRo.HelperExtensions.CorrectDateTimeKind(value).ToUniversalTime();
                if (this.ExpirationTimeUtc.Equals(utc)) {
                    return;
                }
                this.ExpirationTimeUtc = utc;
                this.RaisePropertyChanged("ExpirationTime");
            }
        }
        
        /// <summary>
        /// Login time of the user in local format.
        /// </summary>
        public System.DateTime LoginTime {
            get {
                return this.LoginTimeUtc.ToLocalTime();
            }
            set {
                System.DateTime utc = AlleRo.HelperExtensions.CorrectDateTimeKind(value).ToUniversalTime();
                if (this.LoginTimeUtc.Equals(utc)) {
                    return;
                }
                this.LoginTimeUtc = utc;
                this.RaisePropertyChanged("LoginTime");
            }
        }
        
        /// <summary>
        /// Returns true if the connection has expired.
        /// </summary>
        public bool Expired {
            get {
                return (System.DateTime.Now > this.ExpirationTime);
            }
        }
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Name of the client computer
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientComputerName {
            get {
                return this.ClientComputerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientComputerNameField, value) != true)) {
                    this.ClientComputerNameField = value;
                    this.RaisePropertyChanged("ClientComputerName");
                }
            }
        }
        
        /// <summary>
        /// Ip adress
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientIpAdress {
            get {
                return this.ClientIpAdressField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientIpAdressField, value) != true)) {
                    this.ClientIpAdressField = value;
                    this.RaisePropertyChanged("ClientIpAdress");
                }
            }
        }
        
        /// <summary>
        /// Latency time in ms
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ClientLatencyMs {
            get {
                return this.ClientLatencyMsField;
            }
            set {
                if ((this.ClientLatencyMsField.Equals(value) != true)) {
                    this.ClientLatencyMsField = value;
                    this.RaisePropertyChanged("ClientLatencyMs");
                }
            }
        }
        
        /// <summary>
        /// Type of the client
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientType {
            get {
                return this.ClientTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientTypeField, value) != true)) {
                    this.ClientTypeField = value;
                    this.RaisePropertyChanged("ClientType");
                }
            }
        }
        
        /// <summary>
        /// User that has been authenticated against the client computer (ModuleService) or client pc from where the psr client has started.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientUser {
            get {
                return this.ClientUserField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientUserField, value) != true)) {
                    this.ClientUserField = value;
                    this.RaisePropertyChanged("ClientUser");
                }
            }
        }
        
        /// <summary>
        /// Version of the client
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientVersion {
            get {
                return this.ClientVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientVersionField, value) != true)) {
                    this.ClientVersionField = value;
                    this.RaisePropertyChanged("ClientVersion");
                }
            }
        }

        /// <summary>
        /// Expiration time in UTC format.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ExpirationTimeUtc {
            get {
                return this.ExpirationTimeUtcField;
            }
            set {
                if ((this.ExpirationTimeUtcField.Equals(value) != true)) {
                    this.ExpirationTimeUtcField = value;
                    this.RaisePropertyChanged("ExpirationTimeUtc");
                }
            }
        }
        
        /// <summary>
        /// Session expiration time of the parent session (if IsForkedSession is true otherwise this is null)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ForkedSessionExpirationTimeUtc {
            get {
                return this.ForkedSessionExpirationTimeUtcField;
            }
            set {
                if ((this.ForkedSessionExpirationTimeUtcField.Equals(value) != true)) {
                    this.ForkedSessionExpirationTimeUtcField = value;
                    this.RaisePropertyChanged("ForkedSessionExpirationTimeUtc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// Is the user connected to psr server and session is valid
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsAuthenticated {
            get {
                return this.IsAuthenticatedField;
            }
            set {
                if ((this.IsAuthenticatedField.Equals(value) != true)) {
                    this.IsAuthenticatedField = value;
                    this.RaisePropertyChanged("IsAuthenticated");
                }
            }
        }
        
        /// <summary>
        /// Indicates if this session is the current client session
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCurrentSession {
            get {
                return this.IsCurrentSessionField;
            }
            set {
                if ((this.IsCurrentSessionField.Equals(value) != true)) {
                    this.IsCurrentSessionField = value;
                    this.RaisePropertyChanged("IsCurrentSession");
                }
            }
        }
        
        /// <summary>
        /// If true, this session is a temporary session that is forked from parent session (TransactionID is the transaction id of the parent session)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsForkedSession {
            get {
                return this.IsForkedSessionField;
            }
            set {
                if ((this.IsForkedSessionField.Equals(value) != true)) {
                    this.IsForkedSessionField = value;
                    this.RaisePropertyChanged("IsForkedSession");
                }
            }
        }
        
        /// <summary>
        /// Login time of the user in utc format.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LoginTimeUtc {
            get {
                return this.LoginTimeUtcField;
            }
            set {
                if ((this.LoginTimeUtcField.Equals(value) != true)) {
                    this.LoginTimeUtcField = value;
                    this.RaisePropertyChanged("LoginTimeUtc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SyncOperation SyncOperation {
            get {
                return this.SyncOperationField;
            }
            set {
                if ((this.SyncOperationField.Equals(value) != true)) {
                    this.SyncOperationField = value;
                    this.RaisePropertyChanged("SyncOperation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TransactionId {
            get {
                return this.TransactionIdField;
            }
            set {
                if ((this.TransactionIdField.Equals(value) != true)) {
                    this.TransactionIdField = value;
                    this.RaisePropertyChanged("TransactionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnitUser User {
            get {
                return this.UserField;
            }
            set {
                if ((object.ReferenceEquals(this.UserField, value) != true)) {
                    this.UserField = value;
                    this.RaisePropertyChanged("User");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid UserId {
            get {
                return this.UserIdField;
            }
            set {
                if ((this.UserIdField.Equals(value) != true)) {
                    this.UserIdField = value;
                    this.RaisePropertyChanged("UserId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnitUserType UserType {
            get {
                return this.UserTypeField;
            }
            set {
                if ((this.UserTypeField.Equals(value) != true)) {
                    this.UserTypeField = value;
                    this.RaisePropertyChanged("UserType");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionOperation", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.Const", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OptionOperationNone))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OptionOperationAdded))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OptionOperationAddedIfNotExists))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OptionOperationDeleted))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OptionOperationEditValue))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OptionOperationUpdateCategory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OptionOperationUpdateGroup))]
    public abstract class OptionOperation : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        public abstract string Description {
            get;
        }

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionOperationNone", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.Const", IsReference=true)]
    public class OptionOperationNone : OptionOperation {
        public override string Description {
            get {
                return "";
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionOperationAdded", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.Const", IsReference=true)]
    public class OptionOperationAdded : OptionOperation {
        public override string Description {
            get {
                return AlleLio.Language.OptionResources.OptionOperationAdded;
            }
        }
    }

    /// <summary>
    /// Der Wert wird nur hinzugefügt, wenn er vorher noch nicht existiert.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionOperationAddedIfNotExists", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.Const", IsReference=true)]
    public class OptionOperationAddedIfNotExists : OptionOperation {
        public override string Description {
            get {
                return AlleLio.Language.OptionResources.OptionOperationAddedIfNotExists;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionOperationDeleted", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.Const", IsReference=true)]
    public class OptionOperationDeleted : OptionOperation {
        public override string Description {
            get {
                return AlleLio.Language.OptionResources.OptionOperationDeleted;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionOperationEditValue", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.Const", IsReference=true)]
    public class OptionOperationEditValue : OptionOperation {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EditValueField;
        
        public override string Description {
            get {
                return string.Format(AlleLio.Language.OptionResources.OptionOperationEditValue, EditValue);
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EditValue {
            get {
                return this.EditValueField;
            }
            set {
                if ((object.ReferenceEquals(this.EditValueField, value) != true)) {
                    this.EditValueField = value;
                    this.RaisePropertyChanged("EditValue");
                }
            }
        }
    }
    
    /// <summary>
    /// Category muss neu gesetzt werden.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionOperationUpdateCategory", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.Const", IsReference=true)]
    public class OptionOperationUpdateCategory : OptionOperation {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CategoryField;
        
        public override string Description {
            get {
                return string.Format(AlleLio.Language.OptionResources.OptionOperationUpdateCategory, Category);
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Category {
            get {
                return this.CategoryField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryField, value) != true)) {
                    this.CategoryField = value;
                    this.RaisePropertyChanged("Category");
                }
            }
        }
    }

    /// <summary>
    /// Group muss neu gesetzt werden.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionOperationUpdateGroup", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.Const", IsReference=true)]
    public class OptionOperationUpdateGroup : OptionOperation {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int GroupField;
        
        public override string Description {
            get {
                return string.Format(AlleLio.Language.OptionResources.OptionOperationUpdateGroup, Group);
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Group {
            get {
                return this.GroupField;
            }
            set {
                if ((this.GroupField.Equals(value) != true)) {
                    this.GroupField = value;
                    this.RaisePropertyChanged("Group");
                }
            }
        }
    }
}
