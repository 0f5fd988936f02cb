namespace QuaveVia
{
    public class FolderStructureBase : System.ComponentModel.INotifyPropertyChanged
    {
        private bool _extraCheckBoxChecked; public bool ExtraCheckBoxChecked {get { return _extraCheckBoxChecked; }set { _extraCheckBoxChecked = value; OnPropertyChanged(nameof(ExtraCheckBoxChecked)); }}
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        public class FolderStructureOrganisationUnit : QuaveVia.FolderStructureBase
        {
            private string _name; public string Name {get { return _name; }set { _name = value; OnPropertyChanged(nameof(Name)); }}
            public QuaveVia.PsrService.JalrotorOrganisationUnitGroup Group {get; set;}
            private QuaveVia.FolderStructureActionType _selectedFolderStructureActionType; public QuaveVia.FolderStructureActionType SelectedFolderStructureActionType {get { return _selectedFolderStructureActionType; }set { _selectedFolderStructureActionType = value; OnPropertyChanged(nameof(SelectedFolderStructureActionType)); }}
            
            public int NestingDepth {get; set;}
            public System.Nullable<System.DateTime> ExpiryTime {get; set;}
            public System.Guid ParentNodeId {get; set;}
            public System.Guid NodeId {get; set;}
            public System.Guid NewDataId {get; set;}
            private System.Collections.Generic.List<FolderStructureBase.FolderStructurePassword> _folderPasswords; public System.Collections.Generic.List<FolderStructureBase.FolderStructurePassword> FolderPasswords {get { return _folderPasswords; }set { _folderPasswords = value; OnPropertyChanged(nameof(FolderPasswords)); }}
            private System.Collections.Generic.List<FolderStructureBase.FolderStructureTag> _folderTags; public System.Collections.Generic.List<FolderStructureBase.FolderStructureTag> FolderTags {get { return _folderTags; }set { _folderTags = value; OnPropertyChanged(nameof(FolderTags)); }}
            private System.Collections.ObjectModel.ObservableCollection<FolderStructureBase.FolderStructureOrganisationUnit> _folderOrganisationUnits; public System.Collections.ObjectModel.ObservableCollection<FolderStructureBase.FolderStructureOrganisationUnit> FolderOrganisationUnits {get { return _folderOrganisationUnits; }set { _folderOrganisationUnits = value; OnPropertyChanged(nameof(FolderOrganisationUnits)); }}
            private int _oldId; public int OldId {get { return _oldId; }set { _oldId = value; OnPropertyChanged(nameof(OldId)); }}
            private System.Nullable<int> _oldParentId; public System.Nullable<int> OldParentId {get { return _oldParentId; }set { _oldParentId = value; OnPropertyChanged(nameof(OldParentId)); }}
            private string _description; public string Description {get { return _description; }set { _description = value; OnPropertyChanged(nameof(Description)); }}
            private int _oldChangedUserId; public int OldChangedUserId {get { return _oldChangedUserId; }set { _oldChangedUserId = value; OnPropertyChanged(nameof(OldChangedUserId)); }}
            private byte[] _publicKey; public byte[] PublicKey {get { return _publicKey; }set { _publicKey = value; OnPropertyChanged(nameof(PublicKey)); }}
            private byte[] _privateKey; public byte[] PrivateKey {get { return _privateKey; }set { _privateKey = value; OnPropertyChanged(nameof(PrivateKey)); }}
            private byte[] _clearPrivateKey; public byte[] ClearPrivateKey {get { return _clearPrivateKey; }set { _clearPrivateKey = value; OnPropertyChanged(nameof(ClearPrivateKey)); }}
            public FolderStructureOrganisationUnit()
            {
                FolderPasswords = new System.Collections.Generic.List<FolderStructurePassword>();
                FolderTags = new System.Collections.Generic.List<FolderStructureTag>();
                FolderOrganisationUnits = new System.Collections.ObjectModel.ObservableCollection<FolderStructureOrganisationUnit>();
                NodeId = System.Guid.NewGuid();
            }
            public void ConvertToXml()
            {
                return;
            }
            public void CreateOrganisationUnitGroup()
            {
                Group = new QuaveVia.PsrService.JalrotorOrganisationUnitGroup() { GroupName = Name, ValidTimeStamp = ExpiryTime };
            }
        }
        public class FolderStructureFormular : QuaveVia.FolderStructureBase
        {
            private QuaveVia.PsrService.JalrotorContainer _newFormular; public QuaveVia.PsrService.JalrotorContainer NewFormular {get { return _newFormular; }set { _newFormular = value; OnPropertyChanged(nameof(NewFormular)); }}
        }
        public class FolderStructurePassword : QuaveVia.FolderStructureBase
        {
            private string _name; public string Name {get { return _name; }set { _name = value; OnPropertyChanged(nameof(Name)); }}
            
            public int DataLineIndex {get; set;}
            public System.Guid Id {get; set;}
            public QuaveVia.PsrService.JalrotorContainer SelectedFormular {get; set;}
            private System.Guid _organisationUnitId; public System.Guid OrganisationUnitId {get { return _organisationUnitId; }set { _organisationUnitId = value; OnPropertyChanged(nameof(OrganisationUnitId)); }}
            private System.Nullable<System.DateTime> _expiryTime; public System.Nullable<System.DateTime> ExpiryTime {get { return _expiryTime; }set { _expiryTime = value; OnPropertyChanged(nameof(ExpiryTime)); }}
            private System.Collections.Generic.List<PasswordContainerItemHelper> _passwordContainerItems; public System.Collections.Generic.List<PasswordContainerItemHelper> PasswordContainerItems {get { return _passwordContainerItems; }set { _passwordContainerItems = value; OnPropertyChanged(nameof(PasswordContainerItems)); }}
            private System.Collections.Generic.List<FolderStructureBase.FolderStructureTag> _folderTags; public System.Collections.Generic.List<FolderStructureBase.FolderStructureTag> FolderTags {get { return _folderTags; }set { _folderTags = value; OnPropertyChanged(nameof(FolderTags)); }}
            private System.Collections.ObjectModel.ObservableCollection<FolderStructureBase.FolderStructureHistory> _folderStructureHistories; public System.Collections.ObjectModel.ObservableCollection<FolderStructureBase.FolderStructureHistory> FolderStructureHistories {get { return _folderStructureHistories; }set { _folderStructureHistories = value; OnPropertyChanged(nameof(FolderStructureHistories)); }}
            public FolderStructurePassword()
            {
                FolderTags = new System.Collections.Generic.List<FolderStructureBase.FolderStructureTag>();
            }
            public class PasswordContainerItemHelper
            {
                public PasswordContainerItemHelper(string name, string value, System.Nullable<QuaveVia.PsrService.JalrotorContainerItemType> containerItemType = null)
                {
                    Name = name;
                    Value = value;
                    ContainerItemType = containerItemType;
                }
                
                public string Name {get; set;}
                public System.Nullable<QuaveVia.PsrService.JalrotorContainerItemType> ContainerItemType {get; set;}
                public string Value {get; set;}
            }
        }
        public class FolderStructureHistory : QuaveVia.FolderStructureBase
        {
            public System.Collections.ObjectModel.ObservableCollection<FolderStructurePassword> HistoryEntriesPassword {get; set;}
        }
        public class FolderStructureTag : QuaveVia.FolderStructureBase
        {
            private string _name; public string Name {get { return _name; }set { _name = value; OnPropertyChanged(nameof(Name)); }}
            private int _color; public int Color {get { return _color; }set { _color = value; OnPropertyChanged(nameof(Color)); }}
        }
    }
}

namespace QuaveVia.PsrService
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AdInstruction", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
    [System.SerializableAttribute()]
    public partial class AdInstruction : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AlleRo.AdClass AdClassField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FilterField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<string> SelectedFieldsField;
        public string DisplayName {get; set;}
        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.AdClass AdClass
        {
            get
            {
                return this.AdClassField;
            }
            set
            {
                if ((this.AdClassField.Equals(value) != true))
                {
                    this.AdClassField = value;
                    this.RaisePropertyChanged("AdClass");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Filter
        {
            get
            {
                return this.FilterField;
            }
            set
            {
                if ((object.ReferenceEquals(this.FilterField, value) != true))
                {
                    this.FilterField = value;
                    this.RaisePropertyChanged("Filter");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> SelectedFields
        {
            get
            {
                return this.SelectedFieldsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.SelectedFieldsField, value) != true))
                {
                    this.SelectedFieldsField = value;
                    this.RaisePropertyChanged("SelectedFields");
                }
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BulkLogbookEntry", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.BulkObjekts")]
    [System.SerializableAttribute()]
    public partial class BulkLogbookEntry : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorLogbook LogbookField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OlDatadIdField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OldUserIdField;
        public BulkLogbookEntry Copy()
        {
            return this.MemberwiseClone() as BulkLogbookEntry;
        }
        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorLogbook Logbook
        {
            get
            {
                return this.LogbookField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LogbookField, value) != true))
                {
                    this.LogbookField = value;
                    this.RaisePropertyChanged("Logbook");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OlDatadId
        {
            get
            {
                return this.OlDatadIdField;
            }
            set
            {
                if ((this.OlDatadIdField.Equals(value) != true))
                {
                    this.OlDatadIdField = value;
                    this.RaisePropertyChanged("OlDatadId");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OldUserId
        {
            get
            {
                return this.OldUserIdField;
            }
            set
            {
                if ((this.OldUserIdField.Equals(value) != true))
                {
                    this.OldUserIdField = value;
                    this.RaisePropertyChanged("OldUserId");
                }
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BulkDataRights", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer.BulkObjekts")]
    [System.SerializableAttribute()]
    public partial class BulkDataRights : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> DataIdField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AlleRo.JalrotorEntityObjectType DataObjectTypeField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DataOldIdField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> LegitimateIdField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AlleRo.JalrotorEntityObjectType LegitimateObjectTypeField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LegitimateOldIdField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] RightKeyField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Rights RightsField;
        public BulkDataRights Copy()
        {
            return this.MemberwiseClone() as BulkDataRights;
        }
        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> DataId
        {
            get
            {
                return this.DataIdField;
            }
            set
            {
                if ((this.DataIdField.Equals(value) != true))
                {
                    this.DataIdField = value;
                    this.RaisePropertyChanged("DataId");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorEntityObjectType DataObjectType
        {
            get
            {
                return this.DataObjectTypeField;
            }
            set
            {
                if ((this.DataObjectTypeField.Equals(value) != true))
                {
                    this.DataObjectTypeField = value;
                    this.RaisePropertyChanged("DataObjectType");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataOldId
        {
            get
            {
                return this.DataOldIdField;
            }
            set
            {
                if ((this.DataOldIdField.Equals(value) != true))
                {
                    this.DataOldIdField = value;
                    this.RaisePropertyChanged("DataOldId");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> LegitimateId
        {
            get
            {
                return this.LegitimateIdField;
            }
            set
            {
                if ((this.LegitimateIdField.Equals(value) != true))
                {
                    this.LegitimateIdField = value;
                    this.RaisePropertyChanged("LegitimateId");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorEntityObjectType LegitimateObjectType
        {
            get
            {
                return this.LegitimateObjectTypeField;
            }
            set
            {
                if ((this.LegitimateObjectTypeField.Equals(value) != true))
                {
                    this.LegitimateObjectTypeField = value;
                    this.RaisePropertyChanged("LegitimateObjectType");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LegitimateOldId
        {
            get
            {
                return this.LegitimateOldIdField;
            }
            set
            {
                if ((this.LegitimateOldIdField.Equals(value) != true))
                {
                    this.LegitimateOldIdField = value;
                    this.RaisePropertyChanged("LegitimateOldId");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] RightKey
        {
            get
            {
                return this.RightKeyField;
            }
            set
            {
                if ((object.ReferenceEquals(this.RightKeyField, value) != true))
                {
                    this.RightKeyField = value;
                    this.RaisePropertyChanged("RightKey");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Rights Rights
        {
            get
            {
                return this.RightsField;
            }
            set
            {
                if ((this.RightsField.Equals(value) != true))
                {
                    this.RightsField = value;
                    this.RaisePropertyChanged("Rights");
                }
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
