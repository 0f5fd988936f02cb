using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Dispatcher;
using AlleRo;

namespace QuaveVia.PsrService
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorContainer", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorContainer :JalrotorData {
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorContainer BaseContainerField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.Guid> BaseContainerIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string ContainerInfoConfigField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int ContainerQualityField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorContainerType ContainerTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorCredentialCheck CredentialCheckField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int DocumentCacheDeleteTimeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorDocumentData DocumentDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.Guid> DocumentDataIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string DocumentMetaField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string DocumentParamsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string DocumentPathField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long DocumentSizeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string DocumentTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorContainerInfo InfoField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.List<JalrotorContainerItem> ItemsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string NameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainer BaseContainer
        {
            get {
                return this.BaseContainerField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseContainerField, value) != true)) {
                    this.BaseContainerField = value;
                    this.RaisePropertyChanged("BaseContainer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> BaseContainerId
        {
            get {
                return this.BaseContainerIdField;
            }
            set {
                if (this.BaseContainerIdField.Equals(value) != true) {
                    this.BaseContainerIdField = value;
                    this.RaisePropertyChanged("BaseContainerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ContainerInfoConfig
        {
            get {
                return this.ContainerInfoConfigField;
            }
            set {
                if ((object.ReferenceEquals(this.ContainerInfoConfigField, value) != true)) {
                    this.ContainerInfoConfigField = value;
                    this.RaisePropertyChanged("ContainerInfoConfig");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ContainerQuality
        {
            get {
                return this.ContainerQualityField;
            }
            set {
                if ((this.ContainerQualityField.Equals(value) != true)) {
                    this.ContainerQualityField = value;
                    this.RaisePropertyChanged("ContainerQuality");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainerType ContainerType
        {
            get {
                return this.ContainerTypeField;
            }
            set {
                if ((this.ContainerTypeField.Equals(value) != true)) {
                    this.ContainerTypeField = value;
                    this.RaisePropertyChanged("ContainerType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorCredentialCheck CredentialCheck
        {
            get {
                return this.CredentialCheckField;
            }
            set {
                if ((object.ReferenceEquals(this.CredentialCheckField, value) != true)) {
                    this.CredentialCheckField = value;
                    this.RaisePropertyChanged("CredentialCheck");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DocumentCacheDeleteTime
        {
            get {
                return this.DocumentCacheDeleteTimeField;
            }
            set {
                if ((this.DocumentCacheDeleteTimeField.Equals(value) != true)) {
                    this.DocumentCacheDeleteTimeField = value;
                    this.RaisePropertyChanged("DocumentCacheDeleteTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorDocumentData DocumentData
        {
            get {
                return this.DocumentDataField;
            }
            set {
                if ((object.ReferenceEquals(this.DocumentDataField, value) != true)) {
                    this.DocumentDataField = value;
                    this.RaisePropertyChanged("DocumentData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> DocumentDataId
        {
            get {
                return this.DocumentDataIdField;
            }
            set {
                if (this.DocumentDataIdField.Equals(value) != true) {
                    this.DocumentDataIdField = value;
                    this.RaisePropertyChanged("DocumentDataId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentMeta
        {
            get {
                return this.DocumentMetaField;
            }
            set {
                if ((object.ReferenceEquals(this.DocumentMetaField, value) != true)) {
                    this.DocumentMetaField = value;
                    this.RaisePropertyChanged("DocumentMeta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentParams
        {
            get {
                return this.DocumentParamsField;
            }
            set {
                if ((object.ReferenceEquals(this.DocumentParamsField, value) != true)) {
                    this.DocumentParamsField = value;
                    this.RaisePropertyChanged("DocumentParams");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentPath
        {
            get {
                return this.DocumentPathField;
            }
            set {
                if ((object.ReferenceEquals(this.DocumentPathField, value) != true)) {
                    this.DocumentPathField = value;
                    this.RaisePropertyChanged("DocumentPath");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long DocumentSize
        {
            get {
                return this.DocumentSizeField;
            }
            set {
                if ((this.DocumentSizeField.Equals(value) != true)) {
                    this.DocumentSizeField = value;
                    this.RaisePropertyChanged("DocumentSize");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentType
        {
            get {
                return this.DocumentTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.DocumentTypeField, value) != true)) {
                    this.DocumentTypeField = value;
                    this.RaisePropertyChanged("DocumentType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainerInfo Info
        {
            get {
                return this.InfoField;
            }
            set {
                if ((object.ReferenceEquals(this.InfoField, value) != true)) {
                    this.InfoField = value;
                    this.RaisePropertyChanged("Info");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorContainerItem> Items {
            get {
                return this.ItemsField;
            }
            set {
                if ((object.ReferenceEquals(this.ItemsField, value) != true)) {
                    this.ItemsField = value;
                    this.RaisePropertyChanged("Items");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Liefert EntityObjectType fuer jeweiligen JalrotorContainer
        /// </summary>
        /// <returns>EntityObjectType</returns>
        public override AlleRo.JalrotorEntityObjectType DataType()
        {
            switch (ContainerType)
            {
                case JalrotorContainerType.ContainerPassword:
                    return AlleRo.JalrotorEntityObjectType.EntityObjectTypePassword;
                case JalrotorContainerType.ContainerFormular:
                    return AlleRo.JalrotorEntityObjectType.EntityObjectTypeFormular;
                case JalrotorContainerType.ContainerDocument:
                    return AlleRo.JalrotorEntityObjectType.EntityObjectTypeDocument;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// Liefert den jeweiligen Typnamen des Datencontainers. Z.B. Passwortcontainer => Passwort
        /// </summary>
        /// <returns>Typname</returns>
        public override string DataTypeName()
        {
            switch (ContainerType)
            {
                case JalrotorContainerType.ContainerPassword:
                    return AlleLio.Language.HandlerResource.Password;
                case JalrotorContainerType.ContainerDocument:
                    return AlleLio.Language.HandlerResource.Document;
                default:
                    return AlleLio.Language.HandlerResource.Formular;
            }
        }

        public override string DataName()
        {
            if (ContainerType != JalrotorContainerType.ContainerPassword)
            {
                return Name;
            }
            
            if (Items == null)
            {
                return AlleLio.Language.HandlerResource.NoContainerItem;
            }
            
            // 1. im Container nach Item mit Name "Name" suchen
            string tName = Items.Where(item => item.Name == @"Name")
                .Select(item => item.Value)
                .FirstOrDefault();
            if (!string.IsNullOrEmpty(tName))
            {
                return tName;
            }
            
            // 2. falls nicht vorhanden, dann das erste Textfeld verwenden
            tName = Items.Where(item => item.ContainerItemType == JalrotorContainerItemType.ContainerItemText)
                .Select(item => item.Value)
                .FirstOrDefault();
            if (!string.IsNullOrEmpty(tName))
            {
                return tName;
            }
            
            // 3. falls nicht vorhanden, dann "Kein Name" zurueckgeben
            return AlleLio.Language.HandlerResource.NoPasswordName;
        }

        public override string ExtendedDataName()
        {
            return DataName();
        }

        public override string GetImageName()
        {
            if (ContainerType == JalrotorContainerType.ContainerPassword)
            {
                return "ImagePasswordMulti";
            }

            if (ContainerType == JalrotorContainerType.ContainerFormular)
            {
                return "ImageFormularMulti";
            }

            if (ContainerType == JalrotorContainerType.ContainerDocument)
            {
                return "ImageDocument";
            }
            
            return null;
        }

        public override bool IsModuleObject()
        {
            return true;
        }
        
        /// <summary>
        /// Prueft, ob der Container fuer jeden der angegebenen Typen mindestens ein berechtigtes Element enthaelt.
        /// </summary>
        /// <param name="itemTypes">Typen, nach denen der Container durchsucht werden soll.</param>
        /// <returns>TRUE - falls alle Typen gefunden, sonst FALSE</returns>
        public bool HasAtLeastOneItemOfTypes(params JalrotorContainerItemType[] itemTypes)
        {
            if (Items == null || Items.Count < 1)
            {
                return false;
            }
            
            var res = true;
            foreach (var type in itemTypes)
            {
                if (!Items.Any(i => i.ContainerItemType == type && !i.NoPermission))
                {
                    res = false;
                    break;
                }
            }
            
            return res;
        }
        
        /// <summary>
        /// Liefert die Textbox, welche den Namen des Passwort-Containers beinhaltet
        /// </summary>
        /// <returns>Textbox</returns>
        public JalrotorContainerItem GetNameField()
        {
            if (Items == null || Items.Count < 1)
            {
                return null;
            }
            
            var sortedItems = Items.OrderBy(i => i.Position).ToList();
            var nameField = sortedItems.FirstOrDefault(i => i.Name.ToLower() == "name");
            if (nameField == null)
            {
                nameField = sortedItems.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemText);
            }
            
            return nameField;
        }
    }


    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorPasswordReset", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorPasswordReset : JalrotorData {
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.List<JalrotorPasswordResetScript> ItemsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorPasswordResetTrigger ResetTriggerField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int ResetTriggerExpiredDaysField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorOrganisationUnitUser ResetUserField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Guid ResetUserIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorServerKey ServerKeyField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Guid ServerKeyIdField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorPasswordResetScript> Items {
            get {
                return this.ItemsField;
            }
            set {
                if ((object.ReferenceEquals(this.ItemsField, value) != true)) {
                    this.ItemsField = value;
                    this.RaisePropertyChanged("Items");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorPasswordResetTrigger ResetTrigger
        {
            get {
                return this.ResetTriggerField;
            }
            set {
                if ((this.ResetTriggerField.Equals(value) != true)) {
                    this.ResetTriggerField = value;
                    this.RaisePropertyChanged("ResetTrigger");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ResetTriggerExpiredDays
        {
            get {
                return this.ResetTriggerExpiredDaysField;
            }
            set {
                if ((this.ResetTriggerExpiredDaysField.Equals(value) != true)) {
                    this.ResetTriggerExpiredDaysField = value;
                    this.RaisePropertyChanged("ResetTriggerExpiredDays");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnitUser ResetUser
        {
            get {
                return this.ResetUserField;
            }
            set {
                if ((object.ReferenceEquals(this.ResetUserField, value) != true)) {
                    this.ResetUserField = value;
                    this.RaisePropertyChanged("ResetUser");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ResetUserId
        {
            get {
                return this.ResetUserIdField;
            }
            set {
                if ((this.ResetUserIdField.Equals(value) != true)) {
                    this.ResetUserIdField = value;
                    this.RaisePropertyChanged("ResetUserId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorServerKey ServerKey
        {
            get {
                return this.ServerKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.ServerKeyField, value) != true)) {
                    this.ServerKeyField = value;
                    this.RaisePropertyChanged("ServerKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ServerKeyId
        {
            get {
                return this.ServerKeyIdField;
            }
            set {
                if ((this.ServerKeyIdField.Equals(value) != true)) {
                    this.ServerKeyIdField = value;
                    this.RaisePropertyChanged("ServerKeyId");
                }
            }
        }
        
        /// <summary>
        /// Liefert EntityObjectType fuer PasswordReset.
        /// </summary>
        /// <returns>EntityObjectType</returns>
        public override AlleRo.JalrotorEntityObjectType DataType()
        {
            return AlleRo.JalrotorEntityObjectType.EntityObjectPasswordReset;
        }
        
        /// <summary>
        /// Liefert den Typnamen fuer PasswordReset.
        /// </summary>
        /// <returns>Typname</returns>
        public override string DataTypeName()
        {
            return AlleLio.Language.HandlerResource.PasswordReset;
        }

        public override string DataName()
        {
            return Name;
        }

        public override string ExtendedDataName()
        {
            return DataName();
        }
        public override string GetImageName()
        {
            return "ImagePasswordResetMulti";
        }
        
        public override bool IsModuleObject()
        {
            return true;
        }
        
    }


    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorDataRight", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class JalrotorDataRight : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorData DataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Guid DataIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorEntityState EntityStateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool HasRightKeyField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int HashFuncField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorData LegitimateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Guid LegitimateIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private byte[] LegitimatePublicKeyField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool OwnerRightField;
        
        [System.Runtime.Serialization.OptionalField()]
        private byte[] RightKeyField;
        
        [System.Runtime.Serialization.OptionalField()]
        private Rights RightsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private JalrotorSeal SealField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.Guid> SealIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool SecuredDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private SyncOperation SyncOperationField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.DateTime TimeStampUtcField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Guid TransactionIdField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.DateTime> ValidFromUtcField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.DateTime> ValidToUtcField;

        public System.Nullable<System.DateTime> ValidFrom
        {
            get {
                if (ValidFromUtc == null)
                {
                    return null;
                }

                return ValidFromUtc.GetValueOrDefault().ToLocalTime();
            }
            set {
                var tValidFromUtc = value.CorrectDateTimeKind()?.ToUniversalTime();
                if (ValidFromUtc.Equals(tValidFromUtc) == true)
                {
                    return;
                }
                
                ValidFromUtc = tValidFromUtc;
                RaisePropertyChanged("ValidFrom");
            }
        }
        
        public System.Nullable<System.DateTime> ValidTo {
            get {
                if (ValidToUtc == null)
                {
                    return null;
                }

                return ValidToUtc.GetValueOrDefault().ToLocalTime();
            }
            set {
                var tValidToUtc = value.CorrectDateTimeKind()?.ToUniversalTime();
                if (ValidToUtc.Equals(tValidToUtc) != true)
                {
                    ValidToUtc = tValidToUtc;
                    RaisePropertyChanged("ValidTo");
                }
            }
        }


        [Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Data {
            get {
                return this.DataField;
            }
            set {
                if ((object.ReferenceEquals(this.DataField, value) != true)) {
                    this.DataField = value;
                    this.RaisePropertyChanged("Data");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DataId {
            get {
                return this.DataIdField;
            }
            set {
                if ((this.DataIdField.Equals(value) != true)) {
                    this.DataIdField = value;
                    this.RaisePropertyChanged("DataId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorEntityState EntityState {
            get {
                return this.EntityStateField;
            }
            set {
                if ((this.EntityStateField.Equals(value) != true)) {
                    this.EntityStateField = value;
                    this.RaisePropertyChanged("EntityState");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasRightKey {
            get {
                return this.HasRightKeyField;
            }
            set {
                if ((this.HasRightKeyField.Equals(value) != true)) {
                    this.HasRightKeyField = value;
                    this.RaisePropertyChanged("HasRightKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int HashFunc {
            get {
                return this.HashFuncField;
            }
            set {
                if ((this.HashFuncField.Equals(value) != true)) {
                    this.HashFuncField = value;
                    this.RaisePropertyChanged("HashFunc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Legitimate {
            get {
                return this.LegitimateField;
            }
            set {
                if ((object.ReferenceEquals(this.LegitimateField, value) != true)) {
                    this.LegitimateField = value;
                    this.RaisePropertyChanged("Legitimate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid LegitimateId {
            get {
                return this.LegitimateIdField;
            }
            set {
                if ((this.LegitimateIdField.Equals(value) != true)) {
                    this.LegitimateIdField = value;
                    this.RaisePropertyChanged("LegitimateId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] LegitimatePublicKey {
            get {
                return this.LegitimatePublicKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.LegitimatePublicKeyField, value) != true)) {
                    this.LegitimatePublicKeyField = value;
                    this.RaisePropertyChanged("LegitimatePublicKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OwnerRight {
            get {
                return this.OwnerRightField;
            }
            set {
                if ((this.OwnerRightField.Equals(value) != true)) {
                    this.OwnerRightField = value;
                    this.RaisePropertyChanged("OwnerRight");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] RightKey {
            get {
                return this.RightKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.RightKeyField, value) != true)) {
                    this.RightKeyField = value;
                    this.RaisePropertyChanged("RightKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Rights Rights {
            get {
                return this.RightsField;
            }
            set {
                if ((this.RightsField.Equals(value) != true)) {
                    this.RightsField = value;
                    this.RaisePropertyChanged("Rights");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorSeal Seal {
            get {
                return this.SealField;
            }
            set {
                if ((object.ReferenceEquals(this.SealField, value) != true)) {
                    this.SealField = value;
                    this.RaisePropertyChanged("Seal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> SealId {
            get {
                return this.SealIdField;
            }
            set {
                if ((this.SealIdField.Equals(value) != true)) {
                    this.SealIdField = value;
                    this.RaisePropertyChanged("SealId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SecuredData {
            get {
                return this.SecuredDataField;
            }
            set {
                if ((this.SecuredDataField.Equals(value) != true)) {
                    this.SecuredDataField = value;
                    this.RaisePropertyChanged("SecuredData");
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
        public System.DateTime TimeStampUtc {
            get {
                return this.TimeStampUtcField;
            }
            set {
                if ((this.TimeStampUtcField.Equals(value) != true)) {
                    this.TimeStampUtcField = value;
                    this.RaisePropertyChanged("TimeStampUtc");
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
        public System.Nullable<System.DateTime> ValidFromUtc {
            get {
                return this.ValidFromUtcField;
            }
            set {
                if ((this.ValidFromUtcField.Equals(value) != true)) {
                    this.ValidFromUtcField = value;
                    this.RaisePropertyChanged("ValidFromUtc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ValidToUtc {
            get {
                return this.ValidToUtcField;
            }
            set {
                if ((this.ValidToUtcField.Equals(value) != true)) {
                    this.ValidToUtcField = value;
                    this.RaisePropertyChanged("ValidToUtc");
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
}
