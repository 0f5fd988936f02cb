/*
 * Turns service-side Mto objects into the client's Om model through Convert extension overloads.
 * The overload that takes an object-type value uses that value to pick a typed overload. The typed
 * overloads for entity-like objects first run SetOmDataEntityProperties, which also converts any
 * attached data tags through the tag overload. The container overload also runs
 * SetContainerBaseProperties and converts each item through the container-item overload. Every
 * enum conversion shown parses the source member's name rather than its number, so the matching
 * enums must keep the same member names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelreTec.Structure;
using QuaveVia.PsrService;

namespace JalneRio.DataConversion
{
  internal static class MtoToOmExtension
  {
    /// <summary>
    /// Copies the fields that all container kinds share. ContainerType is mapped by name, so a
    /// source type with no member of the same name in the target enum makes Enum.Parse throw
    /// ArgumentException.
    /// </summary>
    private static void SetContainerBaseProperties( MtoContainer src, OmContainerBase dst )
    {
      dst.Name = src.Name;
      dst.Description = src.Description;
      dst.ContainerType = (OmContainerBase.OmContainerType) Enum.Parse( typeof( OmContainerBase.OmContainerType ), src.ContainerType.ToString() );
    }

    /// <summary>
    /// Fills the common entity fields of any Om data entity. DataTags is always replaced by a new
    /// list, so a null source tag list gives an empty list rather than null, and each source tag
    /// becomes a new OmDataTag.
    /// </summary>
    private static void SetOmDataEntityProperties( MtoData src, OmDataEntity dst )
    {
      dst.Id = src.Id;
      dst.TimeStamp = src.TimeStamp;
      dst.ValidTimeStamp = src.ValidTimeStamp;
      dst.ChangedOrganisationUnitId = src.ChangedOrganisationUnitId;
      dst.IsFavorite = src.IsFavorite;
      dst.HasTrigger = src.HasTrigger;
      dst.HasTriggerAlert = src.HasTriggerAlert;
      dst.DataTags = new List<OmDataTag>();
      dst.PublicKey = src.PublicKey;
      if (src.DataTags != null)
        dst.DataTags.AddRange( src.DataTags.Select( t => Convert( t ) ) );
    }

    /// <summary>
    /// Dispatches on the type value the caller passes, not on the object's runtime type. When src
    /// is not of the expected class, the as-cast gives null and the chosen overload throws
    /// NullReferenceException as soon as it reads a field. An unlisted type value throws
    /// ArgumentOutOfRangeException. OrganisationUnit goes only to the user converter.
    /// </summary>
    public static OmDataEntity Convert( this MtoData src, AlleRo.MtoEntityObjectType type )
    {
      switch (type)
      {
        case AlleRo.MtoEntityObjectType.Container:
        // All three values are treated as MtoContainer and produce an OmContainer.
        case AlleRo.MtoEntityObjectType.Folder:
        case AlleRo.MtoEntityObjectType.Weblink:
          return Convert( src as MtoContainer );

        case AlleRo.MtoEntityObjectType.RoleObject:
          return Convert( src as MtoRole );

        case AlleRo.MtoEntityObjectType.OrganisationUnit:
          return Convert( src as MtoOrganisationUnitUser );

        case AlleRo.MtoEntityObjectType.OrganisationUnitGroup:
          return Convert( src as MtoOrganisationUnitGroup );

        case AlleRo.MtoEntityObjectType.ContainerItem:
          return Convert( src as MtoContainerItem );

        case AlleRo.MtoEntityObjectType.Application:
          return Convert( src as MtoApplication );

        case AlleRo.MtoEntityObjectType.Tag:
          return Convert( src as MtoTag );

        default:
          throw new ArgumentOutOfRangeException( nameof( type ), type, null );
      }
    }

    /// <summary>
    /// ApplicationType is mapped by member name; the settings are assigned as they stand, without
    /// conversion.
    /// </summary>
    public static OmApplication Convert( this MtoApplication src )
    {
      OmApplication result = new OmApplication();

      SetOmDataEntityProperties( src, result );

      result.Name = src.Name;
      result.Description = src.Description;
      result.ApplicationType = (OmApplication.OmApplicationType) Enum.Parse( typeof( OmApplication.OmApplicationType ), src.ApplicationType.ToString() );
      result.ApplicationSettings = src.ApplicationSettings;

      return result;
    }

    public static OmContainer Convert( this MtoContainer src )
    {
      OmContainer result = new OmContainer();

      SetOmDataEntityProperties( src, result );
      SetContainerBaseProperties( src, result );

      result.BaseContainerId = src.BaseContainerId;
      // Unlike DataTags, a null Items list stays null; otherwise each item is converted in order
      // by the container-item overload.
      result.Items = src.Items?.Select( i => Convert( i ) ).ToList();

      result.ContainerInfoConfig = src.ContainerInfoConfig;
      result.ContainerQuality = src.ContainerQuality;
      result.DocumentDataId = src.DocumentDataId;
      result.DocumentPath = src.DocumentPath;
      result.DocumentType = src.DocumentType;
      result.DocumentSize = src.DocumentSize;
      result.DocumentMeta = src.DocumentMeta;
      result.DocumentParams = src.DocumentParams;
      result.DocumentCacheDeleteTime = src.DocumentCacheDeleteTime;

      return result;
    }

    public static OmContainerItem Convert( this MtoContainerItem src )
    {
      // The item type is parsed by name and passed to the constructor, so it is supplied before
      // any other field is set.
      OmContainerItem result = new OmContainerItem( (OmContainerItem.OmContainerItemType) Enum.Parse( typeof( OmContainerItem.OmContainerItemType ), src.ContainerItemType.ToString() ) );

      SetOmDataEntityProperties( src, result );

      result.Name = src.Name;
      result.Description = src.Description;
      result.ContainerItemDescHighlightType = (OmContainerItem.OmContainerItemDescHighlight) Enum.Parse( typeof( OmContainerItem.OmContainerItemDescHighlight ), src.ContainerItemDescHighlightType.ToString() );
      result.ValueDate = src.ValueDate;
      result.ValueBool = src.ValueBool;
      result.ValueInt = src.ValueInt;
      result.ValueDecimal = src.ValueDecimal;
      result.Mandatory = src.Mandatory;
      result.Position = src.Position;
      result.MinLength = src.MinLength;
      result.MaxLength = src.MaxLength;
      result.AllowedChars = src.AllowedChars;
      result.Regex = src.Regex;
      result.Quality = src.Quality;
      result.AllowOnlyGeneratedPasswords = src.AllowOnlyGeneratedPasswords;
      result.SecretValueRequiredReason = src.SecretValueRequiredReason;
      result.PolicyId = src.PolicyId;
      result.ContainerId = src.ContainerId;
      result.BaseContainerItemId = src.BaseContainerItemId;
      result.ListItems = src.ListItems;

      // The value is routed by item type. For Textbox it goes only into ValueMemo and Value is
      // null; for Link it goes into both ValueMemo and Value; for any other type it goes only into
      // Value and ValueMemo is null.
      result.ValueMemo = src.ContainerItemType == MtoContainerItemType.Textbox || src.ContainerItemType == MtoContainerItemType.Link ? src.Value : null;
      result.Value = src.ContainerItemType != MtoContainerItemType.Textbox ? src.Value : null;
      result.NoPermission = src.NoPermission;
      result.CheckPolicy = src.CheckPolicy;
      result.OldVersionFieldName = src.OldVersionFieldName;

      return result;
    }

    public static OmDataBinding Convert( this MtoDataBinding src )
    {
      // The constructor takes its arguments by position: data id and type, then parent id and
      // type. The order must match the OmDataBinding constructor.
      return new OmDataBinding( src.DataId, src.DataType, src.ParentDataId, src.ParentDataType );
    }

    /// <summary>
    /// Built directly, without SetOmDataEntityProperties, so only the listed fields are filled.
    /// Rights is mapped by name; if the value is a flags combination, ToString gives
    /// comma-separated names, which Enum.Parse also accepts.
    /// </summary>
    public static OmDataRight Convert( this MtoDataRight src )
    {
      return new OmDataRight()
      {
        LegitimateId = src.LegitimateId,
        DataId = src.DataId,
        LegitimatePublicKey = src.LegitimatePublicKey,
        Rights = (OmRights) Enum.Parse( typeof( OmRights ), src.Rights.ToString() ),
        RightKey = src.RightKey,
        OwnerRight = src.OwnerRight,
        ValidFrom = src.ValidFrom,
        ValidTo = src.ValidTo,
        SecuredData = src.SecuredData,
        HasRightKey = src.HasRightKey
      };
    }

    /// <summary>
    /// Maps one tag link; SetOmDataEntityProperties calls this for every tag on an entity.
    /// </summary>
    public static OmDataTag Convert( this MtoDataTag src )
    {
      return new OmDataTag()
      {
        Id = src.Id,
        DataId = src.DataId,
        TagId = src.TagId,
        OrganisationUnitId = src.OrganisationUnitId
      };
    }

    public static OmDocumentData Convert( this MtoDocumentData src )
    {
      return new OmDocumentData()
      {
        Id = src.Id,
        DocumentData = src.DocumentData
      };
    }

    public static OmOrganisationUnit Convert( this MtoOrganisationUnit src )
    {
      // Chooses by runtime type, testing for the user subclass before the group subclass; any
      // other subclass throws NotImplementedException naming its full type.
      if (src is MtoOrganisationUnitUser srcUser)
        return Convert( srcUser );

      if (src is MtoOrganisationUnitGroup srcGroup)
        return Convert( srcGroup );

      throw new NotImplementedException( $"OU-Type not implemented: {src.GetType().FullName}" );
    }

    public static OmOrganisationUnitUser Convert( this MtoOrganisationUnitUser src )
    {
      OmOrganisationUnitUser result = new OmOrganisationUnitUser();

      SetOmDataEntityProperties( src, result );

      result.Description = src.Description;
      result.Color = src.Color;
      result.FirstName = src.FirstName;
      result.LastName = src.LastName;
      result.UserName = src.UserName;
      result.Initials = src.Initials;
      result.Language = src.Language;
      result.Office = src.Office;
      result.Phone = src.Phone;
      result.Mobilephone = src.Mobilephone;
      result.Mail = src.Mail;
      result.ZipCode = src.ZipCode;
      result.Street = src.Street;
      result.Place = src.Place;
      result.Province = src.Province;
      result.Country = src.Country;
      result.LastLogin = src.LastLogin;
      result.HasToChangePasswordOnNextLogin = src.HasToChangePasswordOnNextLogin;
      result.LastPasswordChange = src.LastPasswordChange;

      return result;
    }

    public static OmOrganisationUnitGroup Convert( this MtoOrganisationUnitGroup src )
    {
      OmOrganisationUnitGroup result = new OmOrganisationUnitGroup();

      SetOmDataEntityProperties( src, result );

      result.Description = src.Description;
      result.Color = src.Color;
      result.GroupName = src.GroupName;

      return result;
    }

    /// <summary>
    /// Built with an initializer instead of the entity helper, so only Id and the listed policy
    /// fields are set; field names, including PasswordLenght, mirror the source type.
    /// </summary>
    public static OmPolicy Convert( this MtoPolicy src )
    {
      return new OmPolicy()
      {
        Id = src.Id,
        Name = src.Name,
        PasswordLenght = src.PasswordLenght,
        UpperCase = src.UpperCase,
        LowerCase = src.LowerCase,
        Numbers = src.Numbers,
        SpecialChars = src.SpecialChars,
        Space = src.Space,
        SimilarChars = src.SimilarChars,
        NotAllowedChars = src.NotAllowedChars,
        SpecialCharList = src.SpecialCharList,
        NotAllowedPasswords = src.NotAllowedPasswords,
        NotAllowedPasswordCount = src.NotAllowedPasswordCount,
        NotAllowedPasswordUsername = src.NotAllowedPasswordUsername,
        Description = src.Description,
        RequiredCategories = src.RequiredCategories,
        MinimumPasswordQuality = src.MinimumPasswordQuality
      };
    }

    /// <summary>
    /// Role and tag follow the entity pattern: the shared entity fields come first, then each
    /// type's own fields.
    /// </summary>
    public static OmRole Convert( this MtoRole src )
    {
      OmRole result = new OmRole();
      SetOmDataEntityProperties( src, result );

      result.RoleName = src.RoleName;
      result.RoleDescription = src.RoleDescription;

      return result;
    }

    public static OmTag Convert( this MtoTag src )
    {
      OmTag result = new OmTag();
      SetOmDataEntityProperties( src, result );

      result.Name = src.Name;
      result.Description = src.Description;
      result.Color = src.Color;
      result.SystemTag = src.SystemTag;
      result.FilterUsageCount = src.FilterUsageCount;
      result.LastFilterUsage = src.LastFilterUsage;

      return result;
    }
  }
}
