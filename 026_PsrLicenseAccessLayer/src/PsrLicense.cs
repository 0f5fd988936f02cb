/*
 * Serializable license model and its binary formats. The four-argument ToByteArray writes a
 * BinaryFormatter header of PsrLicenseBehaviour and a fixed separator. After them comes the
 * serialized license, encrypted first with a key from the system hash, timed or plain as the
 * header says, then with a public key. The three-argument FromByteArray undoes this with the
 * matching private key and a SystemInfoHash. The two-argument pair keys only a timed layer on a
 * Base64 hash string, with no header.
 */
using System;
using System.Collections.Generic;
using TorsaRo;
using PsrLicenseLib;
using System.Linq;
using JalrotorStringLib;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using JalrotorExceptionLib;


namespace PsrLicenseAccessLayer
{
  /// <summary>
  /// Header kept in plain serialized form ahead of the license: HashTypes chooses which system hash
  /// parts make the key, and TimeHashLifetime, in hours, selects timed encryption when above zero.
  /// </summary>
  [Serializable]
  public class PsrLicenseBehaviour
  {
    public SystemInfoHashTypes HashTypes { get; set; }
    public int TimeHashLifetime { get; set; }
  }

  [Serializable]
  public class PsrLicense
  {
    public string ContainerName { get; set; }
    public string PackageName { get; set; }

    [Obsolete]
    public List<Modules> Modules { get; set; }

    [Obsolete]
    public List<int> IntModules { get; set; }

    public DateTime? ActivateDate { get; set; }
    public DateTime? ExpirationDate { get; set; }
    public DateTime? LizcenseExpirationDate { get; set; }
    public int Lifetime { get; set; }
    public List<Tuple<int, int, List<int>>> LicenseUserLicenses { get; set; }
    [Obsolete]
    public int LicenseCount { get; set; }
    public int ServerCount { get; set; }
    public int ActivatedServerCount { get; set; }
    public bool IsOfflineLicense { get; set; }
    public DateTime Maintenance { get; set; }
    public string CustomerName { get; set; }
    public string CustomerStreet { get; set; }
    public string CustomerZipCode { get; set; }
    public string CustomerPlace { get; set; }
    public string ResellerName { get; set; }
    public string ResellerStreet { get; set; }
    [DataMember]
    public string ResellerPlace { get; set; }
    [DataMember]
    public string ResellerZipCode { get; set; }
    [DataMember]
    public string ResellerPhoneNummer { get; set; }
    [DataMember]
    public string ResellerMail { get; set; }
    [DataMember]
    public string ResellerWebsite { get; set; }

    /// <summary>
    /// hash must equal the bytes of the reader's HashFromTypes(behaviour.HashTypes) string, or
    /// FromByteArray cannot decrypt the inner layer.
    /// </summary>
    public static byte[] ToByteArray(PsrLicenseBehaviour behaviour, PsrLicense lic, byte[] hash, byte[] publicKey)
    {
      var serializer = new BinaryFormatter();
      byte[] behaviourHead;
      using (var memStream = new System.IO.MemoryStream())
      {
        serializer.Serialize(memStream, behaviour);
        behaviourHead = memStream.ToArray();
      }

      var sep = new byte[] { 0x07, 0x03, 0x02, 0x03 };

      byte[] licenseInfo;
      using (var memStream = new System.IO.MemoryStream())
      {
        serializer.Serialize(memStream, lic);
        var rawSerializedLicenseData = memStream.ToArray();
        byte[] encryptedLicenseData;
        // For example, TimeHashLifetime 24 gives a 24-hour TimedEncryption window; 0 or less uses
        // EncryptWithPassword, whose argument order puts the key first.
        if (behaviour.TimeHashLifetime > 0)
        {
          var validTime = new TimeSpan(behaviour.TimeHashLifetime, 0, 0);
          encryptedLicenseData = TimedEncryption.Encrypt(rawSerializedLicenseData, hash, validTime);
        }
        else
        {
          encryptedLicenseData = JalrotorEncryption.EncryptWithPassword(hash, rawSerializedLicenseData);
        }
        licenseInfo = JalrotorEncryption.EncryptWithPublicKey(publicKey, encryptedLicenseData);
      }

      return JalrotorStringFunc.BytesConcat(behaviourHead, sep, licenseInfo);
    }

    /// <summary>
    /// No header here: always a one-hour timed layer keyed on the bytes of the Base64 string
    /// itself, not a decoded hash.
    /// </summary>
    public static byte[] ToByteArray(PsrLicense lic, string base64SystemHash)
    {
      var serializer = new BinaryFormatter();
      using (var memStream = new System.IO.MemoryStream())
      {
        serializer.Serialize(memStream, lic);
        var rawSerializedLicenseData = memStream.ToArray();
        var validTime = new TimeSpan(1, 0, 0);
        return TimedEncryption.Encrypt(rawSerializedLicenseData, JalrotorStringFunc.GetBytes(base64SystemHash), validTime);
      }
    }

    public static PsrLicense FromByteArray(SystemInfoHash sysInfoHash, byte[] arrBytes, byte[] privateKey)
    {
      var serializer = new BinaryFormatter();
      var sep = new byte[] { 0x07, 0x03, 0x02, 0x03 };
      // Only the first two parts are used; fewer than two, or a header that is not a
      // PsrLicenseBehaviour, return null rather than throwing.
      var separatedData = JalrotorStringFunc.BytesSeparate(arrBytes, sep);

      if (separatedData.Length < 2)
      {
        return null;
      }

      PsrLicenseBehaviour behaviour;
      using (var memStream = new System.IO.MemoryStream())
      {
        memStream.Write(separatedData[0], 0, separatedData[0].Length);
        memStream.Seek(0, System.IO.SeekOrigin.Begin);
        behaviour = serializer.Deserialize(memStream) as PsrLicenseBehaviour;
        if (behaviour == null)
        {
          return null;
        }
      }

      using (var memStream = new System.IO.MemoryStream())
      {
        var encryptedData = separatedData[1];
        var decryptedData = JalrotorEncryption.DecryptWithPrivateKey(privateKey, encryptedData);
        if (decryptedData == null)
        {
          throw new JalrotorExceptionLicensing("Could not encrypt license with my private key", JalrotorExceptionCode.CouldNotEncryptLicenseWithMyPrivateKey);
        }

        // Follows the writer's choice from the header: timed decryption when TimeHashLifetime is
        // above zero, else password decryption. Both use the hash built from the header's
        // HashTypes, and a null result raises the hardware-changed exception.
        var decryptedData2 = behaviour.TimeHashLifetime > 0 ? TimedEncryption.Decrypt(decryptedData, JalrotorStringFunc.GetBytes(sysInfoHash.HashFromTypes(behaviour.HashTypes))) : JalrotorEncryption.DecryptWithPassword(JalrotorStringFunc.GetBytes(sysInfoHash.HashFromTypes(behaviour.HashTypes)), decryptedData);

        if (decryptedData2 == null)
        {
          throw new JalrotorExceptionLicensing("Hardware changed, you have to apply for a new license", JalrotorExceptionCode.HardwareChangedApplyForLicense);
        }

        memStream.Write(decryptedData2, 0, decryptedData2.Length);
        memStream.Seek(0, System.IO.SeekOrigin.Begin);
        return serializer.Deserialize(memStream) as PsrLicense;
      }
    }

    public static PsrLicense FromByteArray(byte[] encryptedLicense, string base64SystemHash)
    {
      var serializer = new BinaryFormatter();
      using (var memStream = new System.IO.MemoryStream())
      {
        var encryptedData = encryptedLicense;
        // Timed decryption is tried first, and password decryption only when it returns null, so
        // both layouts keyed on the hash string are read.
        var decryptedData = TimedEncryption.Decrypt(encryptedData, JalrotorStringFunc.GetBytes(base64SystemHash)) ?? JalrotorEncryption.DecryptWithPassword(JalrotorStringFunc.GetBytes(base64SystemHash), encryptedData);

        if (decryptedData == null)
        {
          throw new JalrotorExceptionLicensing("Hardware changed, you have to apply for a new license", JalrotorExceptionCode.HardwareChangedApplyForLicense);
        }

        memStream.Write(decryptedData, 0, decryptedData.Length);
        memStream.Seek(0, System.IO.SeekOrigin.Begin);
        return serializer.Deserialize(memStream) as PsrLicense;
      }
    }

    /// <summary>
    /// Null stays null, and values not defined in Modules are dropped; if only 1 and 2 are defined,
    /// [1, 5, 2] becomes [1, 2] as Modules.
    /// </summary>
    public static List<Modules> ConvertIntegerLicenseModules(List<int> integerModules)
    {
      if (integerModules == null)
      {
        return null;
      }

      return integerModules
          .Where(i => Enum.IsDefined(typeof(Modules), i))
          .Cast<Modules>()
          .ToList();
    }

  }

  /// <summary>
  /// Usage figures sent to GetLicense alongside the system hash.
  /// </summary>
  [Serializable]
  public class PsrLicenseSystemInfo
  {
    public int UserCount { get; set; }
    public int SessionCount { get; set; }
    public float ProcessLoad { get; set; }
    public float ProcessMemory { get; set; }
    /// <summary>
    /// OptionalField lets BinaryFormatter read data written without CustomerVersion, leaving it
    /// null.
    /// </summary>
    [OptionalField]
    public string CustomerVersion;
  }

}
