/*
 * Holds one application entry with a name, description, type and settings text, and each property
 * setter passes through the base SetProperty. Overrides of the base entity members turn these
 * values into display text, an image key and a type label chosen by ApplicationType. They also
 * build a name search expression and a field-by-field equality check. GetSettings turns the stored
 * settings text back into an object of a type the caller picks.
 */
using AlleRo;
using Newtonsoft.Json;
using AlleLio.Language;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;

namespace PelreTec.Structure
{
    public class OmApplication : OmDataEntity
    {
        private string _name;
        private string _description;
        private OmApplicationType _applicationType;
        private string _applicationSettings;

        /// <summary>
        /// Indexed and capped at 255 characters; DataName, ExtendedDataName, TypedDataName and the
        /// content search all read this value.
        /// </summary>
        [Index]
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty(ref _name, value);
            }
        }

        [System.ComponentModel.DataAnnotations.MaxLength]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, value);
            }
        }

        public OmApplicationType ApplicationType
        {
            get
            {
                return _applicationType;
            }
            set
            {
                SetProperty(ref _applicationType, value);
            }
        }

        /// <summary>
        /// Stored as an ntext column with no length cap, and marked JsonProperty so JSON
        /// serialization includes it; GetSettings reads it back as JSON.
        /// </summary>
        [Column(TypeName = "ntext")]
        [System.ComponentModel.DataAnnotations.MaxLength]
        [JsonProperty]
        public string ApplicationSettings
        {
            get
            {
                return _applicationSettings;
            }
            set
            {
                SetProperty(ref _applicationSettings, value);
            }
        }

        public override JalrotorEntityObjectType DataType() => JalrotorEntityObjectType.EntityObjectTypeApplication;
        public override string DataName() => Name;
        /// <summary>
        /// string.Format renders a null Name as an empty string, so this returns the bare resource
        /// template rather than throwing.
        /// </summary>
        public override string TypedDataName()
        {
            return string.Format(INamedObjectViewResource.OmApplication, Name);
        }
        /// <summary>
        /// Each of the five enum members has a branch; only a value outside the enum, such as an
        /// int cast, reaches the final null.
        /// </summary>
        public override string GetImageName()
        {
            if (ApplicationType == OmApplicationType.JalrotorApplicationRdp)
            {
                return "ImageRemoteDesktop";
            }
            if (ApplicationType == OmApplicationType.JalrotorApplicationSso)
            {
                return "ImageSsoMulti";
            }
            if (ApplicationType == OmApplicationType.JalrotorApplicationSsh)
            {
                return "ImageSshMulti";
            }
            if (ApplicationType == OmApplicationType.JalrotorApplicationWeb)
            {
                return "ImageCloud";
            }
            if (ApplicationType == OmApplicationType.JalrotorApplicationSaml)
            {
                return "ImageSamlMulti";
            }
            return null;
        }
        /// <summary>
        /// An unmatched type yields an empty string here, while GetImageName yields null for the
        /// same case.
        /// </summary>
        public override string DataTypeName()
        {
            switch (ApplicationType)
            {
                case OmApplicationType.JalrotorApplicationRdp:
                return HandlerResource.JalrotorApplicationRdp;
                case OmApplicationType.JalrotorApplicationSsh:
                return HandlerResource.JalrotorApplicationSsh;
                case OmApplicationType.JalrotorApplicationSso:
                return HandlerResource.JalrotorApplicationSso;
                case OmApplicationType.JalrotorApplicationWeb:
                return HandlerResource.JalrotorApplicationWeb;
                case OmApplicationType.JalrotorApplicationSaml:
                return HandlerResource.JalrotorApplicationSaml;
            }
            return string.Empty;
        }
        public override string ExtendedDataName() => DataName();

        /// <summary>
        /// Builds d =&gt; (d as OmApplication).Name.Contains(search), with the search text embedded
        /// as a constant. Compiled and run in memory, an element that is not an OmApplication or
        /// has a null Name raises NullReferenceException.
        /// </summary>
        public override Expression<Func<T, bool>> ContentSearchExpression<T>(string search)
        {
            ParameterExpression parm = Expression.Parameter(typeof(T), "d");
            return Expression.Lambda<Func<T, bool>>(
                Expression.Call(
                    Expression.Property(Expression.TypeAs(parm, typeof(OmApplication)), typeof(OmApplication).GetMethod("get_Name", new Type[] { })),
                    typeof(string).GetMethod("Contains", new Type[] { typeof(string) }),
                    Expression.Constant(search)),
                parm);
        }

        /// <summary>
        /// Deserializes ApplicationSettings again on every call, with no cache, so changes to the
        /// returned object are not written back to the string.
        /// </summary>
        public T GetSettings<T>() where T : IJalrotorSerializeable
        {
            return MtoSerializationLib.JsonSerializer.DeserializeObject<T>(ApplicationSettings);
        }


        /// <summary>
        /// CompareBase runs first and decides on its own fields; then the four own fields are
        /// checked with value equality, where two nulls count as equal.
        /// </summary>
        public override bool Compare(OmDataEntity otherData)
        {
            if (!CompareBase(otherData))
            {
                return false;
            }
            OmApplication otherApplication = otherData as OmApplication;
            if (otherApplication == null)
            {
                return false;
            }
            if (Name != otherApplication.Name)
            {
                return false;
            }
            if (Description != otherApplication.Description)
            {
                return false;
            }
            if (ApplicationType != otherApplication.ApplicationType)
            {
                return false;
            }
            if (ApplicationSettings != otherApplication.ApplicationSettings)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Members are numbered 0 to 4 in declaration order, so reordering changes their numeric
        /// values, and default(OmApplicationType) is JalrotorApplicationSso.
        /// </summary>
        public enum OmApplicationType
        {
            JalrotorApplicationSso,
            JalrotorApplicationRdp,
            JalrotorApplicationSsh,
            JalrotorApplicationWeb,
            JalrotorApplicationSaml,
        }

    }
}
