using System;
using System.Runtime.Serialization;
using System.Text;


namespace PsrLicenseAccessLayer
{
  [DataContract]
  public class LicenseInfo
  {
    [DataMember]
    public Guid Id { get; set; }
    [DataMember]
    public Guid? ParentId { get; set; }
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string Identity { get; set; }
    [DataMember]
    public int MaximumUsers { get; set; }
    [DataMember]
    public int MaximumLightUsers { get; set; }
    [DataMember]
    public int MaximumHighAvailabilityServers { get; set; }
    [DataMember]
    public bool UsableLicense { get; set; }

    /// <summary>
    /// parentId comes last in the parameters though it is stored second; null means the license has
    /// no parent id.
    /// </summary>
    public LicenseInfo(Guid id, string name, string identity, int maximumUsers, int maximumLightUsers,
      int maximumHighAvailabilityServers, bool usableLicense, Guid? parentId)
    {
      Id = id;
      ParentId = parentId;
      Name = name;
      Identity = identity;
      MaximumUsers = maximumUsers;
      MaximumLightUsers = maximumLightUsers;
      MaximumHighAvailabilityServers = maximumHighAvailabilityServers;
      UsableLicense = usableLicense;
    }

    /// <summary>
    /// Writes each field as Name:value followed by one space, trailing space included; a null
    /// ParentId appends nothing, giving for example "ParentId: Name:Main ".
    /// </summary>
    public override string ToString()
    {
      var retVal = new StringBuilder();
      retVal.Append("Id:");
      retVal.Append(Id);
      retVal.Append(' ');
      retVal.Append("ParentId:");
      retVal.Append(ParentId);
      retVal.Append(' ');
      retVal.Append("Name:");
      retVal.Append(Name);
      retVal.Append(' ');
      retVal.Append("Identity:");
      retVal.Append(Identity);
      retVal.Append(' ');
      retVal.Append("MaximumUsers:");
      retVal.Append(MaximumUsers);
      retVal.Append(' ');
      retVal.Append("MaximumLightUsers:");
      retVal.Append(MaximumLightUsers);
      retVal.Append(' ');
      retVal.Append("MaximumHighAvailabilityServers:");
      retVal.Append(MaximumHighAvailabilityServers);
      retVal.Append(' ');
      retVal.Append("UsableLicense:");
      retVal.Append(UsableLicense);
      retVal.Append(' ');

      return retVal.ToString();
    }
  }
}
