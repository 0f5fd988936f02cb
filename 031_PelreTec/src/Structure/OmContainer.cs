/*
 * Holds one stored container, whose ContainerType from the base marks it as a password entry, a
 * document or a form. It refers to an optional parent container and an optional document data
 * record through nullable ids, each paired with a navigation property, and it has a list of items.
 * For password containers, the display name comes from the item values, and so does the content
 * search, which leaves out secret item types. Other container types use Name and the base search
 * instead. The nested OmContainerInfo and OmContainerInfoField types describe a container's
 * structure as a list of typed fields.
 */
using AlleRo;
using Newtonsoft.Json;
using AlleLio.Language;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace PelreTec.Structure
{
    public class OmContainer : OmContainerBase
    {
        /// <summary>
        /// Nullable ids: null means no parent container or no document record; BaseContainer and
        /// DocumentData are linked to them through ForeignKey attributes.
        /// </summary>
        private Guid? _baseContainerId;
        private string _containerInfoConfig;
        private int _containerQuality;
        private OmContainerInfo _info;
        private Guid? _documentDataId;
        private string _documentPath;
        private string _documentType;
        private long _documentSize;
        private string _documentMeta;
        private string _documentParams;
        private int _documentCacheDeleteTime;
        private OmContainer _baseContainer;
        private List<OmContainerItem> _items;
        private OmDocumentData _documentData;

        [Index]
        public Guid? BaseContainerId
        {
            get
            {
                return _baseContainerId;
            }
            set
            {
                SetProperty(ref _baseContainerId, value);
            }
        }

        /// <summary>
        /// Unbounded text column; nothing in this class reads or writes it apart from Compare,
        /// which does not check it.
        /// </summary>
        [MaxLength]
        public string ContainerInfoConfig
        {
            get
            {
                return _containerInfoConfig;
            }
            set
            {
                SetProperty(ref _containerInfoConfig, value);
            }
        }

        /// <summary>
        /// NotMapped, so the value exists only on the object in memory and is never written to the
        /// table.
        /// </summary>
        [NotMapped]
        public int ContainerQuality
        {
            get
            {
                return _containerQuality;
            }
            set
            {
                SetProperty(ref _containerQuality, value);
            }
        }

        /// <summary>
        /// Both NotMapped and JsonIgnore: the structure is neither stored in the table nor included
        /// in JSON output, so it is lost when the object is reloaded or serialized.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public OmContainerInfo Info
        {
            get
            {
                return _info;
            }
            set
            {
                SetProperty(ref _info, value);
            }
        }
        #region Document
        [Index]
        /// <summary>
        /// Container ID als interne Referenz vom Repository genutzt.
        /// Die DocumentDataId sollte nicht auf ObservebleObjectbasierten Objecten identisch sein.
        /// Neues Document => neues Object
        /// </summary>
        public Guid? DocumentDataId
        {
            get
            {
                return _documentDataId;
            }
            set
            {
                SetProperty(ref _documentDataId, value);
            }
        }
        [Index]

        [MaxLength(450)]
        /// <summary>
        /// Container Path zum Dokument
        /// </summary>
        public string DocumentPath
        {
            get
            {
                return _documentPath;
            }
            set
            {
                SetProperty(ref _documentPath, value);
            }
        }

        [MaxLength(10)]
        /// <summary>
        /// Container Typ des Dokument (pdf, word, xls, ...)
        /// </summary>
        public string DocumentType
        {
            get
            {
                return _documentType;
            }
            set
            {
                SetProperty(ref _documentType, value);
            }
        }

        /// <summary>
        /// Container Quell-Größe 
        /// </summary>
        public long DocumentSize
        {
            get
            {
                return _documentSize;
            }
            set
            {
                SetProperty(ref _documentSize, value);
            }
        }

        [MaxLength]
        /// <summary>
        /// Container Autor
        /// </summary>
        public string DocumentMeta
        {
            get
            {
                return _documentMeta;
            }
            set
            {
                SetProperty(ref _documentMeta, value);
            }
        }

        [MaxLength(200)]
        /// <summary>
        /// Container Metadaten
        /// </summary>
        public string DocumentParams
        {
            get
            {
                return _documentParams;
            }
            set
            {
                SetProperty(ref _documentParams, value);
            }
        }

        /// <summary>
        /// Container Zeit bis das Dokument aus dem Cache gelöscht wird <para /> 
        /// Wenn -1 wird es nie gelöscht <para />
        /// Wenn 0 wird es beim Schließen des Fenster gelöscht <para />
        /// Sonst Zeit in Sekunden
        /// </summary>
        public int DocumentCacheDeleteTime
        {
            // A freshly constructed container has the int default 0, which falls in the
            // delete-on-window-close case rather than the never-delete case (-1).
            get
            {
                return _documentCacheDeleteTime;
            }
            set
            {
                SetProperty(ref _documentCacheDeleteTime, value);
            }
        }
        #endregion

        /// <summary>
        /// Navigation to the parent container through BaseContainerId; JsonIgnore keeps only the id
        /// in JSON, and virtual lets Entity Framework override it with a loading proxy.
        /// </summary>
        [ForeignKey("BaseContainerId")]
        [JsonIgnore]
        public virtual OmContainer BaseContainer
        {
            get
            {
                return _baseContainer;
            }
            set
            {
                SetProperty(ref _baseContainer, value);
            }
        }

        /// <summary>
        /// The foreign key ContainerId sits on OmContainerItem; the list stays null until it is
        /// loaded or assigned, which DataName and TypedDataName check before reading it.
        /// </summary>
        [ForeignKey("ContainerId")]
        [JsonIgnore]
        public virtual List<OmContainerItem> Items
        {
            get
            {
                return _items;
            }
            set
            {
                SetProperty(ref _items, value);
            }
        }

        /// <summary>
        /// Navigation to the stored document content through DocumentDataId, left out of JSON
        /// output.
        /// </summary>
        [ForeignKey("DocumentDataId")]
        [JsonIgnore]
        /// <summary>
        /// Document als Daten
        /// </summary>
        public virtual OmDocumentData DocumentData
        {
            get
            {
                return _documentData;
            }
            set
            {
                SetProperty(ref _documentData, value);
            }
        }

        /// <summary>
        /// Non-password containers return Name. Password containers use the value of the first item
        /// named "Name", then the value of the first text item, then a fallback resource. Example:
        /// the items are Name="User" (text, "alice") and Name="Name" ("Mail"), so the result is
        /// "Mail". If the "Name" item's value is empty, the result is "alice".
        /// </summary>
        public override string DataName()
        {
            if (ContainerType != OmContainerType.ContainerPassword)
            {
                return Name;
            }
            if (Items == null)
            {
                return HandlerResource.NoContainerItem;
            }
            // Only the first item named "Name" is considered; a later item with the same name and
            // a non-empty value is never reached.
            string name = Items.Where(item => item.Name == "Name").Select(item => item.Value).FirstOrDefault();
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            name = Items.Where(item => item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText).Select(item => item.Value).FirstOrDefault();
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            return HandlerResource.NoPasswordName;
        }

        /// <summary>
        /// Follows the same lookup as DataName, but only a name found in the items is wrapped in
        /// the OmContainer template; Name and the two fallback resources are returned unformatted.
        /// </summary>
        public override string TypedDataName()
        {
            if (ContainerType != OmContainerType.ContainerPassword)
            {
                return Name;
            }
            if (Items == null)
            {
                return HandlerResource.NoContainerItem;
            }
            string name = Items.Where(item => item.Name == "Name").Select(item => item.Value).FirstOrDefault();
            if (!string.IsNullOrEmpty(name))
            {
                return string.Format(INamedObjectViewResource.OmContainer, name);
            }
            name = Items.Where(item => item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText).Select(item => item.Value).FirstOrDefault();
            if (!string.IsNullOrEmpty(name))
            {
                return string.Format(INamedObjectViewResource.OmContainer, name);
            }
            return HandlerResource.NoPasswordName;
        }

        /// <summary>
        /// Any type other than password or document, forms included, falls through to the Formular
        /// label.
        /// </summary>
        public override string DataTypeName()
        {
            switch (ContainerType)
            {
                case OmContainerType.ContainerPassword:
                return HandlerResource.Password;
                case OmContainerType.ContainerDocument:
                return HandlerResource.Document;
            }
            return HandlerResource.Formular;
        }
        public override string ExtendedDataName() => DataName();

        /// <summary>
        /// Password containers have no name of their own: they are searched in the values of their
        /// items that are not secrets.
        /// </summary>
        public override System.Linq.Expressions.Expression<Func<T, bool>> ContentSearchExpression<T>(string search)
        {
            // The branch depends on this instance's ContainerType at the time the expression is
            // built, not on each searched element, so the returned predicate applies to every row
            // it filters.
            if (ContainerType != OmContainerType.ContainerPassword)
            {
                return base.ContentSearchExpression<T>(search);
            }
            // Matches when any item is not flagged DeletedInOfflineMode, is neither of the two
            // password item types, and has a Value containing the search text, so secret values
            // never produce a hit.
            System.Linq.Expressions.Expression<Func<OmContainer, bool>> items = c => c.Items.Any(i => !i.DeletedInOfflineMode
                && i.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemPassword
                && i.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo && i.Value.Contains(search));
            // Wraps the OmContainer predicate as d => items(d as OmContainer) with an Invoke node,
            // so that it fits the generic Func<T, bool> signature the override must return.
            var parm = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
            return System.Linq.Expressions.Expression.Lambda<Func<T, bool>>(
                System.Linq.Expressions.Expression.Invoke(items, System.Linq.Expressions.Expression.TypeAs(parm, typeof(OmContainer))), parm);
        }

        /// <summary>
        /// Returns null for any ContainerType other than the three listed.
        /// </summary>
        public override string GetImageName()
        {
            if (ContainerType == OmContainerType.ContainerPassword)
            {
                return "ImagePasswordMulti";
            }
            if (ContainerType == OmContainerType.ContainerFormular)
            {
                return "ImageFormularMulti";
            }
            if (ContainerType == OmContainerType.ContainerDocument)
            {
                return "ImageDocument";
            }
            return null;
        }
        /// <summary>
        /// After CompareBase, only the parent id and the document fields are checked;
        /// ContainerInfoConfig, ContainerQuality, Info and Items do not affect the result beyond
        /// whatever CompareBase checks.
        /// </summary>
        public override bool Compare(OmDataEntity otherData)
        {
            if (!CompareBase(otherData))
            {
                return false;
            }
            OmContainer otherContainer = otherData as OmContainer;
            if (otherContainer == null)
            {
                return false;
            }
            if (BaseContainerId != otherContainer.BaseContainerId)
            {
                return false;
            }
            if (DocumentDataId != otherContainer.DocumentDataId)
            {
                return false;
            }
            if (DocumentPath != otherContainer.DocumentPath)
            {
                return false;
            }
            if (DocumentType != otherContainer.DocumentType)
            {
                return false;
            }
            if (DocumentSize != otherContainer.DocumentSize)
            {
                return false;
            }
            if (DocumentMeta != otherContainer.DocumentMeta)
            {
                return false;
            }
            if (DocumentParams != otherContainer.DocumentParams)
            {
                return false;
            }
            if (DocumentCacheDeleteTime != otherContainer.DocumentCacheDeleteTime)
            {
                return false;
            }
            return true;
        }

        #region Structure
        /// <summary>
        /// Struktur des Containers
        /// </summary>
        public class OmContainerInfo : OmEntityINPC
        {
            /// <summary>
            /// Plain backing fields raised through SetProperty; all stay null until they are
            /// assigned.
            /// </summary>
            private string _baseContainerName;
            private string _containerName;
            private string _containerInfo;
            private List<OmContainerInfoField> _containerInfoFields;

            /// <summary>
            /// Base container name like mimeType or formular
            /// </summary>
            public string BaseContainerName
            {
                get
                {
                    return _baseContainerName;
                }
                set
                {
                    SetProperty(ref _baseContainerName, value);
                }
            }

            /// <summary>
            /// Container name like Facebook
            /// </summary>
            public string ContainerName
            {
                get
                {
                    return _containerName;
                }
                set
                {
                    SetProperty(ref _containerName, value);
                }
            }

            /// <summary>
            /// Container info like some important data or notes
            /// </summary>
            public string ContainerInfo
            {
                get
                {
                    return _containerInfo;
                }
                set
                {
                    SetProperty(ref _containerInfo, value);
                }
            }

            /// <summary>
            /// Info Liste
            /// </summary>
            public List<OmContainerInfoField> ContainerInfoFields
            {
                // Returns the same list instance that was assigned, so adding to or removing from
                // it changes the contents in place without going through SetProperty.
                get
                {
                    return _containerInfoFields;
                }
                set
                {
                    SetProperty(ref _containerInfoFields, value);
                }
            }
        }

        /// <summary>
        /// Containerfeld als Struktur
        /// </summary>
        public class OmContainerInfoField : OmEntityINPC
        {
            private OmContainerInfoFieldType _fieldType;
            private string _text;
            private string _value;
            private DateTime? _valueDate;
            /// <summary>
            /// Non-nullable, so an unassigned field has Guid.Empty rather than null.
            /// </summary>
            private Guid _containerId;

            /// <summary>
            /// Feldtyp des ContainerInfoField
            /// </summary>
            public OmContainerInfoFieldType FieldType
            {
                get
                {
                    return _fieldType;
                }
                set
                {
                    SetProperty(ref _fieldType, value);
                }
            }

            /// <summary>
            /// Feldbeschreibung des ContainerInfoField
            /// </summary>
            public string Text
            {
                get
                {
                    return _text;
                }
                set
                {
                    SetProperty(ref _text, value);
                }
            }

            /// <summary>
            /// Wert des ContainerInfoField
            /// </summary>
            public string Value
            {
                get
                {
                    return _value;
                }
                set
                {
                    SetProperty(ref _value, value);
                }
            }

            /// <summary>
            /// Datumswert des ContainerInfoField
            /// </summary>
            public DateTime? ValueDate
            {
                get
                {
                    return _valueDate;
                }
                set
                {
                    // The assigned value goes through CorrectDateTimeKindLocal before SetProperty,
                    // so both the change check and the stored value use that method's result, not
                    // the raw argument.
                    SetProperty(ref _valueDate, value.CorrectDateTimeKindLocal());
                }
            }

            /// <summary>
            /// Zugeordnete Container-Id
            /// </summary>
            public Guid ContainerId
            {
                get
                {
                    return _containerId;
                }
                set
                {
                    SetProperty(ref _containerId, value);
                }
            }

            /// <summary>
            /// Feldtyp
            /// </summary>
            public enum OmContainerInfoFieldType
            {
                /// <summary>
                /// Numbered from 0 in declaration order, so a new field's default FieldType is
                /// InfoFieldTypeText, and reordering the members changes their numeric values.
                /// </summary>
                InfoFieldTypeText,
                InfoFieldTypeUrl,
                InfoFieldTypeEmail,
                InfoFieldTypePhone,
                InfoFieldTypeRdp,
                InfoFieldTypeFtp,
                InfoFieldTypeDate,
                InfoFieldTypeSsh,
                InfoFieldTypeSso,
                InfoFieldTypeIp,
                InfoFieldTypeHtml,
                InfoFieldTypeCommand,
            }
        }
        #endregion  
    }
}
